using System.ComponentModel;
using TalvoNix.UnitConversionServices;

namespace TalvoNix.JobServices
{
	/// <summary>An object that carries costs by cost category (resources, add-ons, expenses).</summary>
	public interface ICostItem
	{
		/// <summary>The unit cost of each cost category (by category index), in the displayed currency and unit; scale -1 is all scales.</summary>
		double[] GetDisplayedUnitCosts(int scale);

		/// <summary>The total cost of each cost category (by category index), in the displayed currency; scale -1 is all scales.</summary>
		double[] GetDisplayedTotalCosts(int scale);
	}

	/// <summary>An object that can be quoted and awarded (resources).</summary>
	public interface IQuoteable
	{
		bool IsDeleted { get; }
		double GetDisplayedTotalCostValue(double storedValue);
		double GetDisplayedUnitCostValue(double storedValue);
		double GetDisplayedUnitCostValue(UnitQuantity value);
		UnitOfMeasure DisplayedUnitOfMeasure { get; }
	}

	/// <summary>A record dialog of quoteable objects that shows the page of a cost source.</summary>
	public interface IQuoteableRecordDialog
	{
		void SetSelectedCostSourceTab(CostSource costSource);
	}

	/// <summary>Marks the factory of IQuoteable objects.</summary>
	public interface IQuoteableFactory
	{
	}

	/// <summary>A line of a quote that can be awarded to an IQuoteable.</summary>
	public interface IQuoteItem
	{
	}

	/// <summary>Marks a factory whose objects are a fixed, predefined set.</summary>
	public interface IStaticFactory
	{
	}

	/// <summary>Marks a factory whose objects carry nothing but their description.</summary>
	public interface IBareBonesFactory
	{
	}

	/// <summary>Marks the factories of resource groups and their members.</summary>
	public interface IGroupFactory
	{
	}

	/// <summary>Where a job's benchmark data come from; the job properties dialog edits its filters.</summary>
	public partial interface IBenchmarkDataSource
	{
		PropertyDescriptorCollection GetCostItemMatchingColumns();
		PropertyDescriptorCollection GetAccountMatchingColumns();
		PropertyDescriptorCollection GetJobFilterColumns();
		void Authenticate();
	}
}

namespace TalvoNix.JobServices.GUI
{
	/// <summary>A register dialog that adds columns of its own to the factory's.</summary>
	public interface ICustomRegisterDialog
	{
		bool IsCustomColumn(BusinessObjectFactory factory, string columnName);
	}
}
