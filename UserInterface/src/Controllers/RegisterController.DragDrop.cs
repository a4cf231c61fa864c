using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;
using TalvoNix.JobServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Drag and drop of a register's objects: the selected rows are dragged as an ArrayList
	/// (DragDropHelper.kDataFormat); a drop inserts the dragged objects through the register's factory
	/// under the register's record objects: moved within the job when the factory allows it and Ctrl
	/// is not held, else copied (the drop effect the user sees is the action asked for).
	/// </summary>
	public class RegisterDragHelper
	{
		private readonly RegisterController mController;
		private readonly DataGridView mRows;
		private Rectangle mDragBox = Rectangle.Empty;

		/// <summary>Lets the register change the drop effect the factory allows.</summary>
		public event DragDropHelper.ModifyDragActionEventHandler ModifyDragAction;

		/// <summary>Raised once a drop has inserted the objects.</summary>
		public event EventHandler AfterDragDrop;

		internal RegisterDragHelper(RegisterController controller)
		{
			mController = controller;
			mRows = controller.GridControl.Controls.OfType<DataGridView>().FirstOrDefault();
			if (mRows != null)
			{
				mRows.AllowDrop = true;
				mRows.MouseDown += HandleMouseDown;
				mRows.MouseMove += HandleMouseMove;
				mRows.DragOver += HandleDragOver;
				mRows.DragDrop += HandleDragDrop;
			}
		}

		internal void Detach()
		{
			if (mRows != null)
			{
				mRows.MouseDown -= HandleMouseDown;
				mRows.MouseMove -= HandleMouseMove;
				mRows.DragOver -= HandleDragOver;
				mRows.DragDrop -= HandleDragDrop;
			}
		}

		private void HandleMouseDown(object sender, MouseEventArgs e)
		{
			Size dragSize = SystemInformation.DragSize;
			mDragBox = (e.Button == MouseButtons.Left && mRows.HitTest(e.X, e.Y).RowIndex >= 0
				? new Rectangle(new Point(e.X - dragSize.Width / 2, e.Y - dragSize.Height / 2), dragSize)
				: Rectangle.Empty);
		}

		private void HandleMouseMove(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == 0 || mDragBox == Rectangle.Empty || mDragBox.Contains(e.X, e.Y))
			{
				return;
			}
			mDragBox = Rectangle.Empty;
			ArrayList selected = mController.GetSelectedBusinessObjects();
			if (selected.Count > 0)
			{
				mRows.DoDragDrop(new DataObject(DragDropHelper.kDataFormat, selected), DragDropEffects.Copy | DragDropEffects.Move);
			}
		}

		/// <summary>The object of the row under the point (screen co-ordinates); null when there is none.</summary>
		private BusinessObject GetDestination(int x, int y)
		{
			Point point = mRows.PointToClient(new Point(x, y));
			int row = mRows.HitTest(point.X, point.Y).RowIndex;
			return (row < 0 ? null : mController.View.GetRow(row) as BusinessObject);
		}

		/// <summary>The effect a drop of the objects would have: none, a move (same job, no Ctrl) or a copy.</summary>
		private DragDropEffects GetDropEffect(DragEventArgs e, BusinessObject source, BusinessObject destination)
		{
			if (source == null || source.IsDeleted)
			{
				return DragDropEffects.None;
			}
			BusinessObjectFactory.InsertActionFlags allowed = mController.Factory.GetAllowedInsertAction(mController.Job, source, destination);
			bool isSameJob = source.JobAttachedTo == mController.Job;
			if (isSameJob && !DragDropHelper.IsControlHeld(e.KeyState) && DragDropHelper.IsActionActive(BusinessObjectFactory.InsertActionFlags.Move, allowed))
			{
				return DragDropEffects.Move;
			}
			if (allowed != BusinessObjectFactory.InsertActionFlags.NotAllowed)
			{
				return DragDropEffects.Copy;
			}
			return DragDropEffects.None;
		}

		private void HandleDragOver(object sender, DragEventArgs e)
		{
			BusinessObject source = DragDropHelper.GetFirstObjectFromArgs(e) as BusinessObject;
			BusinessObject destination = GetDestination(e.X, e.Y);
			e.Effect = GetDropEffect(e, source, destination) & e.AllowedEffect;
			if (e.Effect != DragDropEffects.None)
			{
				ModifyDragAction?.Invoke(this, e, mController.Factory, source, destination);
			}
		}

		private void HandleDragDrop(object sender, DragEventArgs e)
		{
			ArrayList objects = DragDropHelper.GetArrayListFromArgs(e);
			if (objects.Count == 0 || e.Effect == DragDropEffects.None)
			{
				return;
			}
			DragDropData data = new DragDropData
			{
				Job = mController.Job,
				ParentBusinessObjects = (mController.RecordBusinessObjects == null ? new ArrayList() : new ArrayList(mController.RecordBusinessObjects)),
				BusinessObjects = objects,
				InsertAction = (e.Effect == DragDropEffects.Move ? BusinessObjectFactory.InsertActionFlags.Move : BusinessObjectFactory.InsertActionFlags.Copy),
			};
			try
			{
				mController.Factory.ProcessDragDrop(data);
			}
			catch (BusinessObjectException exception)
			{
				ErrorHandler.Instance.ShowError(exception.Message);
			}
			mController.RefreshObjects();
			AfterDragDrop?.Invoke(this, EventArgs.Empty);
		}
	}

	public partial class RegisterController
	{
		/// <summary>Tells whether a column of an object is read only in this register (readOnly comes in as the object says).</summary>
		public delegate void BusinessObjectReadOnlyEventHandler(BusinessObject businessObject, ColumnInfo info, ref bool readOnly);

		private RegisterDragHelper mDragHelper;
		private DecimalPrecisionController mDecimalPrecisionController;
		private BusinessObjectReadOnlyEventHandler mReadOnlyHandlers;
		private BusinessObjectFactory[] mDetailFactories = new BusinessObjectFactory[0];
		private readonly Dictionary<string, BusinessObjectLookUpController> mLookUpControllers = new Dictionary<string, BusinessObjectLookUpController>();

		/// <summary>
		/// A register of the first factory's objects; the other factories' objects are their details.
		/// </summary>
		public RegisterController(Job job, Control parent, BusinessObjectFactory[] factories, GridControlEx grid,
			ArrayList recordBusinessObjects, bool isReadOnly, string filterColumnName, object filterValue)
			: this(job, parent, factories[0], grid, recordBusinessObjects, isReadOnly, filterColumnName, filterValue)
		{
			mDetailFactories = factories.Skip(1).ToArray();
		}

		/// <summary>A register of all the first factory's objects (New and Delete offered); the other factories' objects are their details.</summary>
		public RegisterController(Job job, Control parent, BusinessObjectFactory[] factories, GridControlEx grid)
			: this(job, parent, factories, grid, null, false, null, null)
		{
		}

		/// <summary>A register of all the first factory's objects; the other factories' objects are their details.</summary>
		public RegisterController(Job job, Control parent, BusinessObjectFactory[] factories, GridControlEx grid, ArrayList recordBusinessObjects, bool isReadOnly)
			: this(job, parent, factories, grid, recordBusinessObjects, isReadOnly, null, null)
		{
		}

		/// <summary>The drag and drop of the register's rows (set going when first asked for).</summary>
		public RegisterDragHelper DragHelper
		{
			get { return mDragHelper ?? (mDragHelper = new RegisterDragHelper(this)); }
		}

		/// <summary>The number formats of the register's columns.</summary>
		public DecimalPrecisionController DecimalPrecisionController
		{
			get { return mDecimalPrecisionController ?? (mDecimalPrecisionController = new DecimalPrecisionController()); }
		}

		/// <summary>Whether the grid offers a row for typing a new object.</summary>
		public bool AllowNewItemRow
		{
			get { return View.OptionsView.NewItemRowPosition != DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.None; }
			set { View.OptionsView.NewItemRowPosition = (value ? DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom : DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.None); }
		}

		/// <summary>True once a saved view was loaded into the register's grid.</summary>
		public bool IsSavedViewLoaded
		{
			get { return mGrid.SavedViewManager.IsSavedViewLoaded; }
		}

		/// <summary>
		/// Adds a rule that can make columns of objects read only in this register (asked as a cell's
		/// editor opens).
		/// </summary>
		public void AddBusinessObjectReadOnlyHandler(BusinessObjectReadOnlyEventHandler handler)
		{
			mReadOnlyHandlers += handler;
		}

		/// <summary>
		/// The selected objects; with includeFocused, the focused one when none is selected; with
		/// includeDetails, the selected objects' details (the detail factories' objects that name them) too.
		/// </summary>
		public ArrayList GetSelectedBusinessObjects(bool includeFocused, bool includeDetails)
		{
			ArrayList selected = new ArrayList(View.GetSelectedRows().Select(h => View.GetRow(h)).OfType<BusinessObject>().ToList());
			if (includeFocused && selected.Count == 0 && View.GetFocusedRow() is BusinessObject)
			{
				selected.Add(View.GetFocusedRow());
			}
			if (includeDetails)
			{
				foreach (BusinessObject bo in selected.Cast<BusinessObject>().ToList())
				{
					foreach (BusinessObjectFactory detailFactory in mDetailFactories)
					{
						foreach (ColumnInfo info in detailFactory.ColumnInfos.Where(i => i.ReferencedFactory == mFactory))
						{
							selected.AddRange(detailFactory.GetBusinessObjects(mJob, info.mColumnName, bo.UID));
						}
					}
				}
			}
			return selected;
		}

		/// <summary>
		/// The look-up of the column of the view: each row picks one of the objects the column refers to
		/// (made, and set as the column's editor, when first asked for).
		/// </summary>
		public BusinessObjectLookUpController GetBoluc(GridView view, BusinessObjectFactory factory, string columnName)
		{
			BusinessObjectLookUpController controller;
			if (mLookUpControllers.TryGetValue(columnName, out controller))
			{
				return controller;
			}
			ColumnInfo info = factory.GetColumnInfo(columnName);
			if (info == null || info.Factory == null)
			{
				return null;
			}
			RepositoryItemLookUpEdit editor = new RepositoryItemLookUpEdit();
			DevExpress.XtraGrid.Columns.GridColumn column = view.Columns[columnName];
			if (column != null)
			{
				column.ColumnEdit = editor;
			}
			controller = new BusinessObjectLookUpController(mJob, info.Factory, view, this, editor, info.IsNullAllowed);
			mLookUpControllers[columnName] = controller;
			return controller;
		}

		/// <summary>Lets go of the register's handlers (the factory's, the look-ups', the drag and drop's).</summary>
		public void HDDispose()
		{
			mFactory.RemoveBusinessObjectsChangedEventHandler(mJob, mChangedHandler);
			foreach (BusinessObjectLookUpController controller in mLookUpControllers.Values)
			{
				controller.HDDispose();
			}
			mLookUpControllers.Clear();
			if (mDragHelper != null)
			{
				mDragHelper.Detach();
			}
			mReadOnlyHandlers = null;
		}
	}
}
