// Stand-in for DevExpress.XtraPrinting (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;

namespace DevExpress.XtraPrinting
{
	/// <summary>Holds the document a link builds: its bricks in document units (1/300 inch), the page
	/// breaks, and the bricks repeated at the foot of every page. It splits the bricks into pages and
	/// draws a page onto any Graphics.</summary>
	public class PrintingSystem : Component
	{
		private readonly BrickGraphics mGraph;
		internal readonly List<Brick> mDetailBricks = new List<Brick>();
		internal readonly List<Brick> mFooterBricks = new List<Brick>();
		private readonly List<float> mPageBreaks = new List<float>();
		private List<List<Brick>> mPages = new List<List<Brick>>();
		private List<float> mPageTops = new List<float>();

		public PrintingSystem()
		{
			mGraph = new BrickGraphics(this);
			mGraph.Target = mDetailBricks;
		}

		public BrickGraphics Graph
		{
			get { return mGraph; }
		}

		internal bool Landscape;
		internal PaperKind PaperKind = PaperKind.Letter;
		internal Margins Margins = new Margins(100, 100, 100, 100);

		/// <summary>Paper size in hundredths of an inch, turned for landscape.</summary>
		internal SizeF PaperSizeInHundredths
		{
			get
			{
				SizeF size = PaperKind == PaperKind.A4 ? new SizeF(827, 1169) : PaperKind == PaperKind.Legal ? new SizeF(850, 1400) : new SizeF(850, 1100);
				return Landscape ? new SizeF(size.Height, size.Width) : size;
			}
		}

		internal SizeF ClientPageSizeInHundredths
		{
			get
			{
				SizeF paper = PaperSizeInHundredths;
				return new SizeF(paper.Width - Margins.Left - Margins.Right, paper.Height - Margins.Top - Margins.Bottom);
			}
		}

		/// <summary>Starts a new page at the given position of the graphics' page unit.</summary>
		public void InsertPageBreak(float position)
		{
			mPageBreaks.Add(position * 300f / BrickGraphics.UnitsPerInch(mGraph.PageUnit));
		}

		internal void Clear()
		{
			mDetailBricks.Clear();
			mFooterBricks.Clear();
			mPageBreaks.Clear();
			mPages.Clear();
			mPageTops.Clear();
		}

		private float FooterHeight
		{
			get
			{
				float height = 0;
				foreach (Brick brick in mFooterBricks)
				{
					height = Math.Max(height, brick.Rect.Bottom);
				}
				return height;
			}
		}

		/// <summary>Splits the bricks into pages: a page ends at a page break, or before the first brick
		/// that would run past the printable height.</summary>
		internal void Paginate()
		{
			float usable = ClientPageSizeInHundredths.Height * 3f - FooterHeight;
			List<Brick> bricks = new List<Brick>(mDetailBricks);
			bricks.Sort((a, b) => a.Rect.Top.CompareTo(b.Rect.Top));
			List<float> breaks = new List<float>(mPageBreaks);
			breaks.Sort();
			mPages = new List<List<Brick>>();
			mPageTops = new List<float>();
			float top = 0;
			int nextBreak = 0;
			List<Brick> page = new List<Brick>();
			foreach (Brick brick in bricks)
			{
				bool newPage = false;
				float newTop = top;
				while (nextBreak < breaks.Count && brick.Rect.Top >= breaks[nextBreak])
				{
					newTop = breaks[nextBreak++];
					newPage = true;
				}
				if (!newPage && brick.Rect.Bottom - top > usable && brick.Rect.Top > top)
				{
					newTop = brick.Rect.Top;
					newPage = true;
				}
				if (newPage)
				{
					if (page.Count > 0)
					{
						mPages.Add(page);
						mPageTops.Add(top);
						page = new List<Brick>();
					}
					top = newTop;
				}
				page.Add(brick);
			}
			mPages.Add(page);
			mPageTops.Add(top);
		}

		public int PageCount
		{
			get { return mPages.Count; }
		}

		/// <summary>Draws a page (0-based) on a graphics whose origin is the paper's top left corner. It
		/// draws in the graphics' pixels, scaling document units by its resolution.</summary>
		internal void DrawPage(Graphics graphics, int pageIndex)
		{
			GraphicsUnit unit = graphics.PageUnit;
			graphics.PageUnit = GraphicsUnit.Pixel;
			float scale = graphics.DpiX / 300f;
			float left = Margins.Left * 3f;
			float top = Margins.Top * 3f;
			float pageTop = mPageTops[pageIndex];
			foreach (Brick brick in mPages[pageIndex])
			{
				RectangleF rect = brick.Rect;
				rect.Offset(left, top - pageTop);
				brick.Draw(graphics, Scale(rect, scale), scale, pageIndex + 1, mPages.Count);
			}
			SizeF client = ClientPageSizeInHundredths;
			float footerTop = top + client.Height * 3f - FooterHeight;
			foreach (Brick brick in mFooterBricks)
			{
				RectangleF rect = brick.Rect;
				PageInfoBrick info = brick as PageInfoBrick;
				if (info != null && info.AutoWidth)
				{
					rect = new RectangleF(0, rect.Y, client.Width * 3f, rect.Height);
					StringAlignment alignment = info.Alignment == BrickAlignment.Center ? StringAlignment.Center : info.Alignment == BrickAlignment.Far ? StringAlignment.Far : StringAlignment.Near;
					info.mStringFormat = (info.mStringFormat ?? new BrickStringFormat(0)).ChangeAlignment(alignment);
				}
				rect.Offset(left, footerTop);
				brick.Draw(graphics, Scale(rect, scale), scale, pageIndex + 1, mPages.Count);
			}
			graphics.PageUnit = unit;
		}

		private static RectangleF Scale(RectangleF rect, float scale)
		{
			return new RectangleF(rect.X * scale, rect.Y * scale, rect.Width * scale, rect.Height * scale);
		}

		/// <summary>Shows the pages in a preview window with a Print button.</summary>
		internal void ShowPreview()
		{
			using (PreviewForm form = new PreviewForm(this))
			{
				form.ShowDialog();
			}
		}

		internal void Print()
		{
			PrintDocument document = new PrintDocument();
			document.DefaultPageSettings.Landscape = Landscape;
			document.DefaultPageSettings.Margins = Margins;
			int page = 0;
			document.PrintPage += (s, e) =>
			{
				e.Graphics.TranslateTransform(-e.PageSettings.HardMarginX, -e.PageSettings.HardMarginY);
				DrawPage(e.Graphics, page++);
				e.HasMorePages = page < PageCount;
			};
			using (PrintDialog dialog = new PrintDialog())
			{
				dialog.Document = document;
				if (dialog.ShowDialog() == DialogResult.OK)
				{
					document.Print();
				}
			}
		}

		/// <summary>Each page drawn on a bitmap, one under the other.</summary>
		private class PreviewForm : Form
		{
			private const float kDpi = 96f;

			public PreviewForm(PrintingSystem printingSystem)
			{
				Text = "Print Preview";
				Size = new Size(900, 700);
				StartPosition = FormStartPosition.CenterScreen;
				ToolStrip tools = new ToolStrip();
				tools.Items.Add("Print...", null, (s, e) => printingSystem.Print());
				tools.Items.Add("Close", null, (s, e) => Close());
				tools.Items.Add(new ToolStripLabel(string.Format("{0} page(s)", printingSystem.PageCount)));
				FlowLayoutPanel pages = new FlowLayoutPanel();
				pages.Dock = DockStyle.Fill;
				pages.AutoScroll = true;
				pages.FlowDirection = FlowDirection.TopDown;
				pages.WrapContents = false;
				pages.BackColor = SystemColors.AppWorkspace;
				SizeF paper = printingSystem.PaperSizeInHundredths;
				for (int i = 0; i < printingSystem.PageCount; i++)
				{
					Bitmap bitmap = new Bitmap((int)(paper.Width * kDpi / 100f), (int)(paper.Height * kDpi / 100f));
					bitmap.SetResolution(kDpi, kDpi);
					using (Graphics graphics = Graphics.FromImage(bitmap))
					{
						graphics.Clear(Color.White);
						printingSystem.DrawPage(graphics, i);
					}
					PictureBox picture = new PictureBox();
					picture.Image = bitmap;
					picture.SizeMode = PictureBoxSizeMode.AutoSize;
					picture.Margin = new Padding(10);
					pages.Controls.Add(picture);
				}
				Controls.Add(pages);
				Controls.Add(tools);
			}
		}
	}

	/// <summary>Builds a document into a printing system through overridable Create* sections.</summary>
	public class Link : Component
	{
		protected PrintingSystem ps;

		public Link()
		{
		}

		public Link(IContainer container) : this()
		{
			container.Add(this);
		}

		public Link(PrintingSystem printingSystem) : this()
		{
			ps = printingSystem;
		}

		public bool Landscape { get; set; }
		public PaperKind PaperKind { get; set; } = PaperKind.Letter;
		public Margins Margins { get; set; } = new Margins(100, 100, 100, 100);

		/// <summary>Clears the printing system and draws every section into it: report header, detail
		/// header, detail, detail footer and report footer in turn down the document, and the inner page
		/// footer at the foot of every page.</summary>
		public virtual void CreateDocument(PrintingSystem printingSystem)
		{
			ps = printingSystem;
			ps.Clear();
			ps.Landscape = Landscape;
			ps.PaperKind = PaperKind;
			ps.Margins = Margins;
			BrickGraphics graph = ps.Graph;
			graph.Target = ps.mFooterBricks;
			CreateInnerPageFooter(graph);
			graph.Target = ps.mDetailBricks;
			CreateReportHeader(graph);
			CreateDetailHeader(graph);
			CreateDetail(graph);
			CreateDetailFooter(graph);
			CreateReportFooter(graph);
			ps.Paginate();
		}

		protected virtual void CreateReportHeader(BrickGraphics graph)
		{
		}

		protected virtual void CreateDetailHeader(BrickGraphics graph)
		{
		}

		protected virtual void CreateDetail(BrickGraphics graph)
		{
		}

		protected virtual void CreateDetailFooter(BrickGraphics graph)
		{
		}

		protected virtual void CreateReportFooter(BrickGraphics graph)
		{
		}

		protected virtual void CreateInnerPageFooter(BrickGraphics graph)
		{
		}

		/// <summary>Shows the built document in a preview window.</summary>
		public void ShowRibbonPreviewDialog(UserLookAndFeel lookAndFeel)
		{
			if (ps == null)
			{
				ps = new PrintingSystem();
				CreateDocument(ps);
			}
			ps.ShowPreview();
		}
	}
}
