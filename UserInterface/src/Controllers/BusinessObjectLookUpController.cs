using System;
using System.Collections;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Fills a look-up editor with a factory's objects of a job (by their UID, shown by their text)
	/// and reports the chosen one.
	/// </summary>
	public partial class BusinessObjectLookUpController
	{
		public delegate void CustomPopupRequestHandler(BusinessObjectLookUpController sender);

		/// <summary>The editor's popup is asked for while IsPickRegister holds; the handler shows its own.</summary>
		public event CustomPopupRequestHandler CustomPopupRequest;
		public event BusinessObjectChangedEventHandler BusinessObjectChanged;

		private Job mJob;
		private BusinessObjectFactory mFactory;
		private LookUpEdit mLookUpEdit;
		private RepositoryItemLookUpEdit mRepositoryItem;
		private readonly bool mIsNullAllowed;
		private readonly string mDisplayColumnName;
		private Filter mRowFilter;

		public BusinessObjectLookUpController(Job job, BusinessObjectFactory factory, BusinessObject selected, LookUpEdit lookUpEdit, bool isNullAllowed)
			: this(job, factory, selected, lookUpEdit, isNullAllowed, null, null)
		{
		}

		public BusinessObjectLookUpController(Job job, BusinessObjectFactory factory, BusinessObject selected, LookUpEdit lookUpEdit, bool isNullAllowed,
			string displayColumnName, string emptyText)
		{
			mJob = job;
			mFactory = factory;
			mLookUpEdit = lookUpEdit;
			mRepositoryItem = lookUpEdit.Properties;
			mIsNullAllowed = isNullAllowed;
			mDisplayColumnName = displayColumnName;
			Fill();
			mLookUpEdit.EditValue = (selected == null ? null : (object)selected.UID);
			mLookUpEdit.EditValueChanged += HandleEditValueChanged;
			mLookUpEdit.Click += HandleClick;
		}

		/// <summary>The editor of a grid column: each row picks one of the factory's objects.</summary>
		public BusinessObjectLookUpController(Job job, BusinessObjectFactory factory, GridView view, RegisterController controller, RepositoryItemLookUpEdit repositoryItem, bool isNullAllowed)
		{
			mJob = job;
			mFactory = factory;
			mRepositoryItem = repositoryItem;
			mIsNullAllowed = isNullAllowed;
			Fill();
		}

		public bool IsPickRegister { get; set; }

		public bool CanDisplayNewButton { get; set; } = true;

		/// <summary>Only objects that the filter keeps are offered.</summary>
		public Filter RowFilter
		{
			get { return mRowFilter; }
			set
			{
				mRowFilter = value;
				Fill();
			}
		}

		public BusinessObject SelectedValue
		{
			get
			{
				object value = (mLookUpEdit == null ? null : mLookUpEdit.EditValue);
				return (value is Guid ? mFactory.GetBusinessObject(mJob, (Guid)value) : null);
			}
			set
			{
				if (mLookUpEdit != null)
				{
					mLookUpEdit.EditValue = (value == null ? null : (object)value.UID);
				}
			}
		}

		public void HDDispose()
		{
			if (mLookUpEdit != null)
			{
				mLookUpEdit.EditValueChanged -= HandleEditValueChanged;
				mLookUpEdit.Click -= HandleClick;
			}
			mLookUpEdit = null;
			mRepositoryItem = null;
			mJob = null;
		}

		private void Fill()
		{
			if (mRepositoryItem == null || mJob == null)
			{
				return;
			}
			ArrayList items = new ArrayList();
			if (mIsNullAllowed)
			{
				items.Add(new LookUpItem(null, string.Empty));
			}
			foreach (BusinessObject bo in Sort(mFactory.GetBusinessObjects(mJob).Cast<BusinessObject>().Where(IsFilterFit)))
			{
				string text = (mDisplayColumnName == null ? bo.ToString() : bo.GetColumnValueText(mDisplayColumnName));
				items.Add(new LookUpItem(bo.UID, text));
			}
			mRepositoryItem.DataSource = items;
			mRepositoryItem.ValueMember = "Value";
			mRepositoryItem.DisplayMember = "Text";
		}

		private bool IsKept(BusinessObject bo)
		{
			if (mRowFilter == null || mRowFilter.Conditions.Count == 0)
			{
				return true;
			}
			bool kept = false;
			foreach (Condition condition in mRowFilter.Conditions)
			{
				object value = bo.Factory.GetColumnInfo(condition.FieldName) == null ? null : bo.GetColumnValueText(condition.FieldName);
				if (Equals(value, Convert.ToString(condition.FilterValue)))
				{
					kept = true;
				}
			}
			return kept;
		}

		private void HandleEditValueChanged(object sender, EventArgs e)
		{
			BusinessObjectChanged?.Invoke(this, SelectedValue);
		}

		private void HandleClick(object sender, EventArgs e)
		{
			if (IsPickRegister && CustomPopupRequest != null)
			{
				CustomPopupRequest(this);
			}
		}

		/// <summary>A row of the editor's list.</summary>
		public class LookUpItem
		{
			public LookUpItem(object value, string text)
			{
				Value = value;
				Text = text;
			}

			public object Value { get; private set; }
			public string Text { get; private set; }
		}
	}
}
