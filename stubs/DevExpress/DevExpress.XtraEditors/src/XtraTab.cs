// Stand-in for DevExpress.XtraTab (DevExpress WinForms), written from the callers in this tree: not DevExpress code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraTab
{
	public class TabPageChangedEventArgs : EventArgs
	{
		public TabPageChangedEventArgs(XtraTabPage prevPage, XtraTabPage page)
		{
			PrevPage = prevPage;
			Page = page;
		}

		public XtraTabPage PrevPage { get; private set; }
		public XtraTabPage Page { get; private set; }
	}

	public delegate void TabPageChangedEventHandler(object sender, TabPageChangedEventArgs e);

	/// <summary>A page of an XtraTabControl; PageVisible hides its tab without removing it.</summary>
	public partial class XtraTabPage : Panel
	{
		private bool mPageVisible = true;

		public XtraTabPage()
		{
			Dock = DockStyle.Fill;
		}

		internal XtraTabControl TabControl;

		/// <summary>The index of the page's image in its tab control's images; -1 for none.</summary>
		public int ImageIndex { get; set; } = -1;

		public bool PageVisible
		{
			get { return mPageVisible; }
			set
			{
				if (mPageVisible != value)
				{
					mPageVisible = value;
					TabControl?.LayoutTabs();
				}
			}
		}

		public override string Text
		{
			get { return base.Text; }
			set { base.Text = value; TabControl?.LayoutTabs(); }
		}
	}

	public class XtraTabPageCollection : IEnumerable<XtraTabPage>
	{
		private readonly List<XtraTabPage> mPages = new List<XtraTabPage>();
		private readonly XtraTabControl mOwner;

		internal XtraTabPageCollection(XtraTabControl owner)
		{
			mOwner = owner;
		}

		public XtraTabPage this[int index]
		{
			get { return mPages[index]; }
		}

		public int Count
		{
			get { return mPages.Count; }
		}

		public void Add(XtraTabPage page)
		{
			Insert(mPages.Count, page);
		}

		public void Insert(int index, XtraTabPage page)
		{
			mPages.Insert(index, page);
			page.TabControl = mOwner;
			mOwner.PagesChanged(page, true);
		}

		public void Remove(XtraTabPage page)
		{
			if (mPages.Remove(page))
			{
				page.TabControl = null;
				mOwner.PagesChanged(page, false);
			}
		}

		public bool Contains(XtraTabPage page)
		{
			return mPages.Contains(page);
		}

		public int IndexOf(XtraTabPage page)
		{
			return mPages.IndexOf(page);
		}

		public IEnumerator<XtraTabPage> GetEnumerator()
		{
			return mPages.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mPages.GetEnumerator();
		}
	}

	/// <summary>Tabs along the top (one button per visible page) over the selected page.</summary>
	public class XtraTabControl : Control
	{
		private readonly XtraTabPageCollection mTabPages;
		private readonly FlowLayoutPanel mHeader = new FlowLayoutPanel();
		private readonly Panel mBody = new Panel();
		private XtraTabPage mSelectedTabPage;

		public XtraTabControl()
		{
			mTabPages = new XtraTabPageCollection(this);
			mHeader.Dock = DockStyle.Top;
			mHeader.Height = 26;
			mHeader.WrapContents = false;
			mBody.Dock = DockStyle.Fill;
			Controls.Add(mBody);
			Controls.Add(mHeader);
			Size = new Size(300, 200);
		}

		public event TabPageChangedEventHandler SelectedPageChanged;

		public XtraTabPageCollection TabPages
		{
			get { return mTabPages; }
		}

		public XtraTabPage SelectedTabPage
		{
			get { return mSelectedTabPage; }
			set
			{
				if (mSelectedTabPage == value || (value != null && !mTabPages.Contains(value)))
				{
					return;
				}
				XtraTabPage previous = mSelectedTabPage;
				mSelectedTabPage = value;
				mBody.Controls.Clear();
				if (value != null)
				{
					mBody.Controls.Add(value);
				}
				LayoutTabs();
				SelectedPageChanged?.Invoke(this, new TabPageChangedEventArgs(previous, value));
			}
		}

		public int SelectedTabPageIndex
		{
			get { return mSelectedTabPage == null ? -1 : mTabPages.IndexOf(mSelectedTabPage); }
			set { SelectedTabPage = value >= 0 && value < mTabPages.Count ? mTabPages[value] : null; }
		}

		internal void PagesChanged(XtraTabPage page, bool added)
		{
			if (added && mSelectedTabPage == null)
			{
				SelectedTabPage = page;
			}
			else if (!added && page == mSelectedTabPage)
			{
				XtraTabPage next = null;
				foreach (XtraTabPage candidate in mTabPages)
				{
					if (candidate.PageVisible)
					{
						next = candidate;
						break;
					}
				}
				mSelectedTabPage = null;
				mBody.Controls.Clear();
				SelectedTabPage = next;
			}
			LayoutTabs();
		}

		internal void LayoutTabs()
		{
			mHeader.Controls.Clear();
			foreach (XtraTabPage page in mTabPages)
			{
				if (!page.PageVisible)
				{
					continue;
				}
				Button tab = new Button();
				tab.AutoSize = true;
				tab.Text = page.Text;
				tab.FlatStyle = FlatStyle.Flat;
				tab.Margin = new Padding(0, 2, 2, 0);
				tab.BackColor = page == mSelectedTabPage ? SystemColors.Window : SystemColors.Control;
				XtraTabPage target = page;
				tab.Click += (s, e) => SelectedTabPage = target;
				mHeader.Controls.Add(tab);
			}
		}
	}
}
