using TalvoNix.JobServices;

namespace TalvoNix.ResourceServices
{    
	/// <summary>
	/// Interface used for Equipment Resources.
	/// </summary>
	public interface IEquipmentResource
	{
		/// <summary>
		/// Gets or sets the fuel consumption.
		/// </summary>
		/// <value>The fuel consumption.</value>
		Quantity FuelConsumption { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is non hourly period enabled.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is non hourly period enabled; otherwise, <c>false</c>.
		/// </value>
		bool IsNonHourlyPeriodEnabled { get; set; }

		/// <summary>
		/// Gets or sets the type of the period.
		/// </summary>
		/// <value>The type of the period.</value>
		int PeriodTypeId { get; set; }

		/// <summary>
		/// Gets or sets the amount per period.
		/// </summary>
		/// <value>The amount per period.</value>
		double AmountPerPeriod { get; set; }

		/// <summary>
		/// Gets or sets the hours per year.
		/// </summary>
		/// <value>The hours per year.</value>
		double HoursPerYear { get; set; }

		/// <summary>
		/// Gets or sets the hours per month.
		/// </summary>
		/// <value>The hours per month.</value>
		double HoursPerMonth { get; set; }

		/// <summary>
		/// Gets or sets the hours per week.
		/// </summary>
		/// <value>The hours per week.</value>
		double HoursPerWeek { get; set; }

		/// <summary>
		/// Gets or sets the hours per day.
		/// </summary>
		/// <value>The hours per day.</value>
		double HoursPerDay { get; set; }

		/// <summary>
		/// Gets the utilized years.
		/// </summary>
		/// <value>The utilized years.</value>
		double UtilizedYears { get; }

		/// <summary>
		/// Gets the utilized months.
		/// </summary>
		/// <value>The utilized months.</value>
		double UtilizedMonths { get; }

		/// <summary>
		/// Gets the utilized weeks.
		/// </summary>
		/// <value>The utilized weeks.</value>
		double UtilizedWeeks { get; }

		/// <summary>
		/// Gets the utilized days.
		/// </summary>
		/// <value>The utilized days.</value>
		double UtilizedDays { get; }

		/// <summary>
		/// Calcs the equipment costs.
		/// </summary>
		void CalcEquipmentCosts();

		/// <summary>
		/// Determines whether cost category is period type aware to the specified cat.
		/// </summary>
		/// <param name="cat">The cat.</param>
		/// <returns>true if cost category is period type aware; otherwise, false.</returns>
		bool IsPeriodTypeAwareCategory(CostCategory cat);
	}
}
