using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Prints a window as it looks on screen: its picture, scaled to fit PrintSize (and the page),
	/// on one page of the default printer, or shows that page in a print preview.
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

		public void PrintPreview()
		{
			using (PrintDocument document = CreateDocument())
			using (PrintPreviewDialog preview = new PrintPreviewDialog())
			{
				preview.Document = document;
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
