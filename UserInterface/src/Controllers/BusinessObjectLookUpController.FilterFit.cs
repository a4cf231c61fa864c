namespace TalvoNix.UserInterface
{
	public partial class BusinessObjectLookUpController
	{
		private FilterFitEventHandler mFilterFitHandlers;

		/// <summary>The handler is asked for each object whether the editor offers it (after RowFilter).</summary>
		public void AddFilterFitHandler(FilterFitEventHandler handler)
		{
			mFilterFitHandlers += handler;
		}

		public void RemoveFilterFitHandler(FilterFitEventHandler handler)
		{
			mFilterFitHandlers -= handler;
		}

		/// <summary>Fills the editor's list again, asking the filter and the handlers anew.</summary>
		public void RefreshDataSource()
		{
			Fill();
		}

		private bool IsFilterFit(JobServices.BusinessObject bo)
		{
			FilterFitEventArgs args = new FilterFitEventArgs(bo, IsKept(bo));
			mFilterFitHandlers?.Invoke(this, args);
			return args.IsFilterFit;
		}
	}
}
