namespace TalvoNix.ResourceServices
{
	/// <summary>
	/// Which billing figure of a wage scale the user entered (the others follow from it); stored in
	/// the resource's BillingInfoDriver1..3 columns.
	/// </summary>
	public enum BillingInfoDrivers
	{
		None = 0,
		ChargeRate = 1,
		BillingRate = 2,
		Rate = BillingRate,
		Markup = 3,
		PercentMarkup = 4,
		MarkupPercent = PercentMarkup,
		BillingMarkup = Markup,
		BillingMarkupPercent = PercentMarkup,
	}
}
