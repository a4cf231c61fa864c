using System.Collections;
using System.Windows.Forms;
using TalvoNix.JobServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// Joins action consumers to the commands of the grids they serve.
	/// </summary>
	public static partial class ActionManager
	{
		/// <summary>
		/// The consumer has its say on the commands of the register controller that shows the view.
		/// </summary>
		public static void AddActionConsumer(IActionConsumer consumer, GridViewEx view, RegisterController controller)
		{
			controller.AddActionConsumer(consumer);
		}
	}
}

namespace TalvoNix.JobServices.GUI
{
	/// <summary>
	/// An action asked about in a register: the job, the grid view and its selected objects.
	/// </summary>
	public partial class BusinessObjectActionEventArgs : ActionEventArgs
	{
		public BusinessObjectActionEventArgs(Form parentForm, Job job, GridViewEx view, ArrayList selectedBusinessObjects)
			: base(parentForm)
		{
			Job = job;
			View = view;
			SelectedBusinessObjects = selectedBusinessObjects;
		}

		public Job Job { get; private set; }
		public GridViewEx View { get; private set; }
		public ArrayList SelectedBusinessObjects { get; private set; }

		public ArrayList SelectedObjects
		{
			get { return SelectedBusinessObjects; }
		}

		public int SelectedObjectCount
		{
			get { return (SelectedBusinessObjects == null ? 0 : SelectedBusinessObjects.Count); }
		}

		public bool IsEmptySelection
		{
			get { return SelectedObjectCount == 0; }
		}

		/// <summary>The view the action was asked about in.</summary>
		public GridViewEx ActualView
		{
			get { return View; }
		}

		/// <summary>The grid of the view; null when the action was not asked about in a grid.</summary>
		public GridControlEx Grid
		{
			get { return (View == null ? null : View.GridControlEx); }
		}

		/// <summary>The jobs the action works on: the job.</summary>
		public Job[] JobArray
		{
			get { return new Job[] { Job }; }
		}
	}

	/// <summary>A dialog that shows a factory's objects of a job.</summary>
	public interface IRegisterDialog
	{
		void Init(Job job, BusinessObjectFactory factory);
	}
}
