using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.SecurityServices;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Shows a factory's objects of a job in a grid (all of them, or those whose filter column
	/// holds the filter value) with the commands New, Open and Delete; the factory's action
	/// consumer and the added consumers decide which commands are shown and enabled.
	/// </summary>
	public partial class RegisterController
	{
		public delegate BusinessObject NewBusinessObjectRequestHandler(RegisterController sender, BusinessObjectFactory factory, ArrayList defaultParents);
		public delegate void OpenBusinessObjectsRequestEventHandler(object sender, ArrayList businessObjects, bool isNew);

		/// <summary>When handled, the handler opens the selected objects instead of the standard record dialog.</summary>
		public event OpenBusinessObjectsRequestEventHandler OpenBusinessObjectsRequest;

		public static readonly SecurityServices.Action kNewAction = new SecurityServices.Action("EditNew");
		public static readonly SecurityServices.Action kOpenAction = new SecurityServices.Action("EditOpen");
		public static readonly SecurityServices.Action kDeleteAction = new SecurityServices.Action("EditDelete");

		private readonly Job mJob;
		private readonly Control mParent;
		private readonly BusinessObjectFactory mFactory;
		private readonly GridControlEx mGrid;
		private readonly bool mIsReadOnly;
		private readonly BusinessObjectList mList;
		private readonly ToolStrip mToolStrip = new ToolStrip();
		private readonly Dictionary<ToolStripItem, SecurityServices.Action> mActions = new Dictionary<ToolStripItem, SecurityServices.Action>();
		private readonly List<IActionConsumer> mConsumers = new List<IActionConsumer>();
		private readonly UndoController mUndoController = new UndoController();
		private readonly BusinessObjectFactory.BusinessObjectsChangedEventHandler mChangedHandler;
		private ArrayList mRecordBusinessObjects;
		private string mFilterColumnName;
		private object mFilterValue;

		public RegisterController(Job job, Control parent, BusinessObjectFactory factory, GridControlEx grid)
			: this(job, parent, factory, grid, null, false, null, null)
		{
		}

		/// <summary>
		/// recordBusinessObjects are the parents new objects are made under; a read-only register
		/// offers no New and Delete.
		/// </summary>
		public RegisterController(Job job, Control parent, BusinessObjectFactory factory, GridControlEx grid,
			ArrayList recordBusinessObjects, bool isReadOnly, string filterColumnName, object filterValue)
		{
			mJob = job;
			mParent = parent;
			mFactory = factory;
			mGrid = grid;
			mIsReadOnly = isReadOnly;
			mRecordBusinessObjects = recordBusinessObjects;
			mFilterColumnName = filterColumnName;
			mFilterValue = NormalizeFilterValue(filterValue);
			RegisterLiveController(this);

			mList = new BusinessObjectList(factory, mUndoController);
			GridViewEx view = grid.PrimaryView;
			// The cells that the register and its objects don't hold read-only are edited in place.
			view.OptionsBehavior.Editable = !isReadOnly;
			view.ShowingEditor += HandleShowingEditor;
			view.OptionsView.ColumnAutoWidth = false;
			view.OptionsSelection.MultiSelect = true;
			// A register that makes new objects offers its new-item row unless its window turns it off.
			AllowNewItemRow = !isReadOnly;
			view.Columns.Clear();
			grid.DataSource = mList;
			view.Columns.Clear();
			view.BeginUpdate();
			foreach (ColumnPropertyDescriptor property in mList.ShownProperties)
			{
				DevExpress.XtraGrid.Columns.GridColumn column = view.Columns.AddField(property.Name);
				column.Caption = property.DisplayName;
				column.Width = Math.Max(60, 7 * property.DisplayName.Length + 16);
				column.ColumnEdit = GetDefaultEditor(grid, property.Info) ?? column.ColumnEdit;
			}
			view.EndUpdate();
			view.FocusedRowChanged += (s, e) => UpdateActions();

			mToolStrip.Dock = DockStyle.Top;
			mToolStrip.GripStyle = ToolStripGripStyle.Hidden;
			if (!isReadOnly)
			{
				AddAction(kNewAction, "New", (s, e) => CreateNewBusinessObjectAndOpen());
			}
			AddAction(kOpenAction, "Open", (s, e) => OpenSelectedBusinessObjects());
			if (!isReadOnly)
			{
				AddAction(kDeleteAction, "Delete", (s, e) => DeleteSelectedBusinessObjects());
			}
			grid.Controls.Add(mToolStrip);

			mConsumers.Add(factory.ActionConsumer);
			mChangedHandler = HandleBusinessObjectsChanged;
			factory.AddBusinessObjectsChangedEventHandler(job, mChangedHandler);
			grid.Disposed += (s, e) => factory.RemoveBusinessObjectsChangedEventHandler(job, mChangedHandler);
			RefreshObjects();
		}

		/// <summary>Asked for the object New makes; by default the factory makes one under the record's objects.</summary>
		public event NewBusinessObjectRequestHandler NewBusinessObjectRequest;

		public Job Job
		{
			get { return mJob; }
		}

		public BusinessObjectFactory Factory
		{
			get { return mFactory; }
		}

		public GridControlEx GridControl
		{
			get { return mGrid; }
		}

		public GridViewEx View
		{
			get { return mGrid.PrimaryView; }
		}

		private GridCellStyleController mStyleController;

		/// <summary>Shows the register's cells in their display styles (made when first asked for).</summary>
		public GridCellStyleController StyleController
		{
			get { return mStyleController ?? (mStyleController = new GridCellStyleController(mGrid)); }
		}

		public Form ParentForm
		{
			get { return mParent as Form ?? mParent.FindForm(); }
		}

		public UndoController UndoController
		{
			get { return mUndoController; }
		}

		/// <summary>The objects of the record the register belongs to: the parents of new objects.</summary>
		public ArrayList RecordBusinessObjects
		{
			get { return mRecordBusinessObjects; }
			set { mRecordBusinessObjects = value; }
		}

		/// <summary>
		/// Shows only the objects whose column holds the value (a business object stands for its
		/// UID); no value shows none.
		/// </summary>
		public void SetDefaultFilter(string columnName, object value)
		{
			mFilterColumnName = columnName;
			mFilterValue = NormalizeFilterValue(value);
			RefreshObjects();
		}

		private static object NormalizeFilterValue(object value)
		{
			return (value is BusinessObject ? ((BusinessObject)value).UID : value);
		}

		/// <summary>The objects the grid shows, in its order.</summary>
		public ArrayList GetShownBusinessObjects()
		{
			ArrayList shown = new ArrayList();
			for (int i = 0; i < View.RowCount; i++)
			{
				shown.Add(View.GetRow(View.GetVisibleRowHandle(i)));
			}
			return shown;
		}

		/// <summary>The selected objects; the focused one when none is selected.</summary>
		public ArrayList GetSelectedBusinessObjects()
		{
			ArrayList selected = new ArrayList(View.GetSelectedRows().Select(h => View.GetRow(h)).OfType<BusinessObject>().ToList());
			if (selected.Count == 0 && View.GetFocusedRow() is BusinessObject)
			{
				selected.Add(View.GetFocusedRow());
			}
			return selected;
		}

		/// <summary>Reads the job's objects of the factory again.</summary>
		public void RefreshObjects()
		{
			object focused = View.GetFocusedRow();
			IEnumerable<BusinessObject> objects;
			if (mFilterColumnName == null)
			{
				objects = mFactory.GetBusinessObjects(mJob).Cast<BusinessObject>();
			}
			else if (mFilterValue == null)
			{
				objects = new BusinessObject[0];
			}
			else
			{
				objects = mFactory.GetBusinessObjects(mJob, mFilterColumnName, mFilterValue).Cast<BusinessObject>();
			}
			mList.SetObjects(objects.Where(bo => !bo.IsDeleted));
			if (focused != null)
			{
				FocusBusinessObject((BusinessObject)focused);
			}
			View.OnBusinessObjectViewUpdated();
			UpdateActions();
		}

		private void FocusBusinessObject(BusinessObject bo)
		{
			int index = mList.IndexOf(bo);
			int handle = (index < 0 ? DevExpress.XtraGrid.GridControl.InvalidRowHandle : View.GetRowHandle(index));
			if (View.IsValidRowHandle(handle))
			{
				View.ClearSelection();
				View.FocusedRowHandle = handle;
				View.SelectRow(handle);
			}
		}

		private void HandleBusinessObjectsChanged(BusinessObjectsChangedEventArgs e)
		{
			if (mGrid.IsDisposed)
			{
				return;
			}
			if (GuiThreadInvoker.InvokeRequired)
			{
				GuiThreadInvoker.BeginInvoke(new MethodInvoker(RefreshObjects));
			}
			else
			{
				RefreshObjects();
			}
		}

		#region Actions

		/// <summary>Adds a command to the register's bar.</summary>
		public void AddAction(SecurityServices.Action action, string text, EventHandler handler)
		{
			ToolStripButton button = new ToolStripButton(text);
			button.Name = action.Identifier;
			button.Click += handler;
			button.Click += (s, e) => UpdateActions();
			mToolStrip.Items.Add(button);
			mActions[button] = action;
		}

		/// <summary>
		/// Adds the action of the register's window with the identifier to the register's bar, run
		/// by the consumer's handler of that name (a method (object, BusinessObjectActionEventArgs),
		/// as the action consumers have) on the register's selection: when the command is chosen, or
		/// when the window's ActionManager.DoAction runs the action while the register's grid has the
		/// focus. The consumer has its say on the command with the register's other consumers.
		/// </summary>
		public void AddAction(string identifier, string text, IActionConsumer consumer, string handlerName)
		{
			SecurityServices.Action action = ActionRepository.Instance.GetAction(ParentForm.GetType(), identifier);
			EventHandler<BusinessObjectActionEventArgs> handler = (EventHandler<BusinessObjectActionEventArgs>)Delegate.CreateDelegate(
				typeof(EventHandler<BusinessObjectActionEventArgs>), consumer, handlerName);
			EventHandler<ActionEventArgs> executeHandler = (s, e) =>
			{
				BusinessObjectActionEventArgs args = e as BusinessObjectActionEventArgs;
				if (args == null && e.ParentForm == ParentForm && mGrid.ContainsFocus)
				{
					args = CreateActionEventArgs();
					args.Action = e.Action;
				}
				if (args != null && args.Controller == this)
				{
					handler(s, args);
				}
			};
			action.ExecuteHandler += executeHandler;
			mGrid.Disposed += (s, e) => action.ExecuteHandler -= executeHandler;
			AddAction(action, text, (s, e) =>
			{
				if (IsActionEnabled(action))
				{
					action.Execute(CreateActionEventArgs());
				}
			});
			AddActionConsumer(consumer);
		}

		public void AddActionConsumer(IActionConsumer consumer)
		{
			if (!mConsumers.Contains(consumer))
			{
				mConsumers.Add(consumer);
			}
			UpdateActions();
		}

		public BusinessObjectActionEventArgs CreateActionEventArgs()
		{
			return new BusinessObjectActionEventArgs(ParentForm, mJob, View, GetSelectedBusinessObjects()) { Controller = this };
		}

		/// <summary>True when every consumer shows the action and lets it be used.</summary>
		public bool IsActionEnabled(SecurityServices.Action action)
		{
			BusinessObjectActionEventArgs args = CreateActionEventArgs();
			args.Action = action;
			if (!mConsumers.All(c => c.IsActionVisible(action, args) && c.IsActionEnabled(action, args)))
			{
				return false;
			}
			if (action == kOpenAction || action == kDeleteAction)
			{
				return args.SelectedBusinessObjects.Count > 0;
			}
			return true;
		}

		/// <summary>Shows and enables the commands as the consumers say.</summary>
		public void UpdateActions()
		{
			BusinessObjectActionEventArgs args = CreateActionEventArgs();
			foreach (KeyValuePair<ToolStripItem, SecurityServices.Action> pair in mActions)
			{
				bool isVisible = mConsumers.All(c => c.IsActionVisible(pair.Value, args)) && ActionManager.RaiseIsActionVisible(pair.Value, args);
				pair.Key.Available = isVisible;
				pair.Key.Enabled = isVisible && IsActionEnabled(pair.Value);
			}
		}

		#endregion

		#region New, open, delete

		/// <summary>
		/// Makes a new object (through NewBusinessObjectRequest, or the factory under the record's
		/// objects) and shows it; null when none is made.
		/// </summary>
		public BusinessObject CreateNewBusinessObject()
		{
			if (!IsActionEnabled(kNewAction))
			{
				return null;
			}
			ArrayList parents = (mRecordBusinessObjects == null ? new ArrayList() : new ArrayList(mRecordBusinessObjects));
			BusinessObject created;
			try
			{
				if (NewBusinessObjectRequest != null)
				{
					created = NewBusinessObjectRequest(this, mFactory, parents);
				}
				else
				{
					List<BusinessObject> list = mFactory.InsertNewObjects(mJob, parents, null, null, false);
					created = (list == null ? null : list.FirstOrDefault());
				}
			}
			catch (DataAccess.DataAccessException exception)
			{
				// The factory refuses the new object (e.g. one with the same key exists).
				ErrorHandler.Instance.ShowError(exception.Message);
				return null;
			}
			if (created != null)
			{
				mUndoController.RecordCreated(created);
				RefreshObjects();
				FocusBusinessObject(created);
			}
			return created;
		}

		/// <summary>
		/// Makes a new object and opens its record dialog; cancelling the dialog deletes the object.
		/// </summary>
		public BusinessObject CreateNewBusinessObjectAndOpen()
		{
			BusinessObject created = CreateNewBusinessObject();
			if (created != null && created.GetRecordDialogType() != null)
			{
				if (DialogManager.ShowRecordDialog(mJob, new ArrayList { created }, ParentForm, null) != DialogResult.OK && !created.IsDeleted)
				{
					created.Delete(this, true);
				}
				RefreshObjects();
			}
			return created;
		}

		/// <summary>Opens the record dialog of the selected objects; Previous and Next step through the rows.</summary>
		public void OpenSelectedBusinessObjects()
		{
			ArrayList selected = GetSelectedBusinessObjects();
			if (selected.Count == 0)
			{
				return;
			}
			if (OpenBusinessObjectsRequest != null)
			{
				OpenBusinessObjectsRequest(this, selected, false);
				RefreshObjects();
				return;
			}
			if (((BusinessObject)selected[0]).GetRecordDialogType() == null)
			{
				return;
			}
			DialogManager.ShowRecordDialog(mJob, selected, ParentForm, (selected.Count == 1 ? GetShownBusinessObjects() : null));
			RefreshObjects();
		}

		/// <summary>
		/// Deletes the selected objects; one that may not be deleted stays, and the user is told why.
		/// </summary>
		public void DeleteSelectedBusinessObjects()
		{
			if (!IsActionEnabled(kDeleteAction))
			{
				return;
			}
			foreach (BusinessObject bo in GetSelectedBusinessObjects())
			{
				try
				{
					bo.Delete();
				}
				catch (BusinessObjectDeleteException exception)
				{
					ErrorHandler.Instance.ShowError(exception.Title ?? UIContent.Attention, exception.Message, null);
				}
			}
			RefreshObjects();
		}

		#endregion
	}
}
