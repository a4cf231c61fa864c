namespace ElraLia.Estimate.Launcher
{
	/// <summary>
	/// A component ticked on SelectionForm, one per install box that Begin Installation reads.
	/// </summary>
	public enum InstallSelections
	{
		ClientNetwork,
		ServerService,
		LicenseServer,
		NetworkClientPortal,
		ClientStandalone,
		InfoMine,
		OnCenter,
		Richardson,
		RSMeans,
		APIService,
		DataProviderService,
		SAPIntegration,
		TimesheetCollector,
		TimesheetSyncHandler
	}
}
