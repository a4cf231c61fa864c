namespace TalvoNix.UserInterface
{
	/// <summary>A view that shows business objects (a register's grid view).</summary>
	public interface IHDObjectView
	{
	}

	public delegate void BusinessObjectViewUpdatedEventHandler(IHDObjectView view);

	/// <summary>
	/// Tells the register's dialog that the view's objects were read again (e.g. after objects of
	/// the factory were created, changed or deleted).
	/// </summary>
	public partial class GridViewEx : IHDObjectView
	{
		public event BusinessObjectViewUpdatedEventHandler BusinessObjectViewUpdated;

		public void OnBusinessObjectViewUpdated()
		{
			BusinessObjectViewUpdated?.Invoke(this);
		}
	}
}
