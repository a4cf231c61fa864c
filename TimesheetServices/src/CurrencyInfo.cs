using System;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.TimesheetServices
{
	/// <summary>
	/// A currency that downloaded timesheets use and the job lacks: what is shown of it while the
	/// user decides whether to download anyway.
	/// </summary>
	public class CurrencyInfo : ICurrency
	{
		public CurrencyInfo(ICurrency currency)
		{
			UID = currency.UID;
			Name = currency.Name;
			ConversionRate = currency.ConversionRate;
		}

		public Guid UID { get; private set; }

		public string Name { get; private set; }

		public double ConversionRate { get; private set; }

		public override string ToString()
		{
			return Name;
		}
	}
}
