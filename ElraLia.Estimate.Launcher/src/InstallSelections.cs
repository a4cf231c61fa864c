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
		Primavera,
		APIService,
		APIHandler,
		APIWebServices,
		SOAIntegration,
		DataProviderService,
		SAPIntegration,
		TimesheetCollector,
		TimesheetSyncHandler
	}
}
