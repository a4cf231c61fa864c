using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Prints a window as it looks on screen: its picture, scaled to fit PrintSize (and the page),
	/// on one page of the default printer, or shows that page in a print preview (drawn here, so
	/// the preview needs no printer).
	/// </summary>
	public class PrintForm
	{
		private readonly Form mForm;
		private Bitmap mImage;

		public PrintForm(Form form)
		{
			mForm = form;
			PrintSize = form.ClientSize;
		}

		/// <summary>The size the window's picture is printed at (hundredths of an inch), kept within the page.</summary>
		public Size PrintSize { get; set; }

		public void Print()
		{
			using (PrintDocument document = CreateDocument())
			{
				document.Print();
			}
		}

		/// <summary>Shows the page, as a letter page with inch margins, in a preview window whose Print button prints it.</summary>
		public void PrintPreview()
		{
			Rectangle pageBounds = new Rectangle(0, 0, 850, 1100);
			using (Bitmap page = new Bitmap(pageBounds.Width, pageBounds.Height))
			using (Form preview = new Form { Text = "Print Preview", Size = new Size(900, 700), StartPosition = FormStartPosition.CenterParent })
			{
				using (Graphics graphics = Graphics.FromImage(page))
				{
					graphics.Clear(Color.White);
					HandleBeginPrint(this, new PrintEventArgs());
					HandlePrintPage(this, new PrintPageEventArgs(graphics, new Rectangle(100, 100, 650, 900), pageBounds, null));
					mImage.Dispose();
				}
				ToolStrip tools = new ToolStrip();
				tools.Items.Add("Print...", null, (s, e) => Print());
				tools.Items.Add("Close", null, (s, e) => preview.Close());
				Panel pages = new Panel { Dock = DockStyle.Fill, AutoScroll = true, BackColor = SystemColors.AppWorkspace };
				pages.Controls.Add(new PictureBox { Image = page, SizeMode = PictureBoxSizeMode.AutoSize, Location = new Point(10, 10) });
				preview.Controls.Add(pages);
				preview.Controls.Add(tools);
				preview.ShowDialog(mForm);
			}
		}

		private PrintDocument CreateDocument()
		{
			PrintDocument document = new PrintDocument();
			document.DocumentName = mForm.Text;
			document.BeginPrint += HandleBeginPrint;
			document.PrintPage += HandlePrintPage;
			document.EndPrint += (s, e) => mImage.Dispose();
			return document;
		}

		/// <summary>Each printing (the preview's, then the printer's) takes the window's picture as it is then.</summary>
		private void HandleBeginPrint(object sender, PrintEventArgs e)
		{
			Rectangle bounds = new Rectangle(Point.Empty, mForm.ClientSize);
			mImage = new Bitmap(Math.Max(1, bounds.Width), Math.Max(1, bounds.Height));
			mForm.DrawToBitmap(mImage, bounds);
			DrawControls(mForm, Point.Empty);
		}

		/// <summary>
		/// Draws each shown control of the parent (and those inside it) at its place on the picture:
		/// Mono's DrawToBitmap of a window leaves its controls out.
		/// </summary>
		private void DrawControls(Control parent, Point offset)
		{
			foreach (Control control in parent.Controls)
			{
				if (!control.Visible || control.Width <= 0 || control.Height <= 0)
				{
					continue;
				}
				Point location = new Point(offset.X + control.Left, offset.Y + control.Top);
				using (Bitmap picture = new Bitmap(control.Width, control.Height))
				using (Graphics graphics = Graphics.FromImage(mImage))
				{
					control.DrawToBitmap(picture, new Rectangle(Point.Empty, control.Size));
					graphics.DrawImage(picture, location);
				}
				DrawControls(control, location);
			}
		}

		private void HandlePrintPage(object sender, PrintPageEventArgs e)
		{
			Rectangle margins = e.MarginBounds;
			double scale = Math.Min(Math.Min((double)PrintSize.Width / mImage.Width, (double)PrintSize.Height / mImage.Height),
				Math.Min((double)margins.Width / mImage.Width, (double)margins.Height / mImage.Height));
			e.Graphics.DrawImage(mImage, margins.Left, margins.Top, (float)(mImage.Width * scale), (float)(mImage.Height * scale));
			e.HasMorePages = false;
		}
	}
}
