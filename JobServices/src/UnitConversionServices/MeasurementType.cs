using System;
using System.Data;
using System.Linq;
using TalvoNix.JobServices;

namespace TalvoNix.UnitConversionServices
{
	/// <summary>
	/// What a unit of measure measures ("Length", "Liquid Volume", ...); its units convert by their factors.
	/// </summary>
	public class MeasurementType : BusinessObject
	{
		protected internal MeasurementType()
		{
		}

		protected internal MeasurementType(Job job, object[] columnValues, MeasurementTypeFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("Name", SqlDbType.NVarChar, 50, IsUnique = true, IsDisplayField = true)]
		public string Name
		{
			get { return GetColumnString("Name"); }
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class MeasurementTypeFactory : BusinessObjectFactory
	{
		private static readonly MeasurementTypeFactory mInstance = new MeasurementTypeFactory();

		private MeasurementTypeFactory()
		{
		}

		public static MeasurementTypeFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new MeasurementType(), "MeasurementTypes");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new MeasurementType(job, columnValues, this);
		}

		public MeasurementType GetMeasurementType(Job job, Guid uid)
		{
			return (MeasurementType)GetBusinessObject(job, uid);
		}
	}

	public partial class UnitOfMeasure
	{
		private const string kLumpSumName = "Lump Sum";
		private const string kLumpSumAbbreviation = "LS";

		public MeasurementType MeasurementType
		{
			get { return MeasurementTypeFactory.GetFactory().GetMeasurementType(mJob, MeasurementTypeUID); }
		}

		/// <summary>True for the unit of a lump sum: the whole of something, not a count or a measure.</summary>
		public bool IsLumpSum
		{
			get { return IsNameLumpSum(Name); }
		}

		/// <summary>True when a unit of this name is the lump-sum unit.</summary>
		public static bool IsNameLumpSum(string name)
		{
			return String.Equals(name, kLumpSumName, StringComparison.OrdinalIgnoreCase) || String.Equals(name, kLumpSumAbbreviation, StringComparison.OrdinalIgnoreCase);
		}
	}

	public partial class UnitOfMeasureFactory
	{
		/// <summary>The job's unit of the name; null when it has none.</summary>
		public UnitOfMeasure GetUnitOfMeasure(Job job, string name)
		{
			return (UnitOfMeasure)GetBusinessObject(job, "Name", name);
		}

		/// <summary>The base unit (factor 1) of the job's measurement type of the name; null when it has none.</summary>
		public UnitOfMeasure GetBaseUnitOfMeasure(Job job, string measurementTypeName)
		{
			return GetBusinessObjects(job).OfType<UnitOfMeasure>().FirstOrDefault(u => u.Factor == 1.0 && u.MeasurementType != null && u.MeasurementType.Name == measurementTypeName);
		}
	}
}
