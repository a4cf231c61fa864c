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

		/// <summary>Fills the editor's list again, asking the filter and the handlers anew (a bound editor's binding does the same on each update).</summary>
		public void RefreshDataSource()
		{
			Fill();
		}

		private bool IsFilterFit(JobServices.BusinessObject bo)
		{
			return AskFilterFitHandlers(bo, IsKept(bo));
		}

		/// <summary>Whether the editor offers the object, after the filter-fit handlers had their say on isFit.</summary>
		internal bool AskFilterFitHandlers(JobServices.BusinessObject bo, bool isFit)
		{
			FilterFitEventArgs args = new FilterFitEventArgs(bo, isFit);
			mFilterFitHandlers?.Invoke(this, args);
			return args.IsFilterFit;
		}
	}
}
