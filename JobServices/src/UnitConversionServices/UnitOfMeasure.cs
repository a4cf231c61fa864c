using System;
using System.Data;
using System.Linq;
using TalvoNix.JobServices;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.UnitConversionServices
{
	/// <summary>
	/// A unit of measure of a job ("Each", "m", "ft", ...). Units of one measurement type convert by
	/// their factors.
	/// </summary>
	public partial class UnitOfMeasure : BusinessObject
	{
		public const string kUID = "UID";
		public const string kUnitOfMeasureUID = "UnitOfMeasureUID";
		public const string kAlternateUnitOfMeasureUID = "AlternateUnitOfMeasureUID";

		protected internal UnitOfMeasure()
		{
		}

		protected internal UnitOfMeasure(Job job, object[] columnValues, UnitOfMeasureFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("Name", SqlDbType.NVarChar, 50, IsUnique = true, IsDisplayField = true)]
		public string Name
		{
			get { return GetColumnString("Name"); }
		}

		/// <summary>The job's unit of the same name (what a copy into that job refers to).</summary>
		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			return mFactory.GetBusinessObject(job, "Name", Name);
		}

		[DatabaseColumn("DefaultAlternateUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public Guid DefaultAlternateUID
		{
			get { return GetColumnGuid("DefaultAlternateUID"); }
		}

		/// <summary>The unit a new object takes as alternate when it takes this unit.</summary>
		public UnitOfMeasure DefaultAlternate
		{
			get { return ((UnitOfMeasureFactory)mFactory).GetUnitOfMeasure(mJob, DefaultAlternateUID); }
		}

		/// <summary>True for a count unit (each, lot) rather than a unit of a measurement type.</summary>
		[DatabaseColumn("IsUnitType", SqlDbType.Bit, 1)]
		public bool IsUnitType
		{
			get { return GetColumnBool("IsUnitType"); }
		}

		[DatabaseColumn("MeasurementTypeUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid MeasurementTypeUID
		{
			get { return GetColumnGuid("MeasurementTypeUID"); }
		}

		/// <summary>Size of the unit relative to the base unit of its measurement type.</summary>
		[DatabaseColumn("Factor", SqlDbType.Float, 8)]
		public double Factor
		{
			get { return GetColumnDouble("Factor"); }
		}

		/// <summary>True for the job's unit "Each".</summary>
		public bool IsEach
		{
			get { return this == ((UnitOfMeasureFactory)mFactory).GetEachUM(mJob); }
		}

		/// <summary>True for the job's unit "Hour".</summary>
		public bool IsHour
		{
			get { return this == ((UnitOfMeasureFactory)mFactory).GetHourUM(mJob); }
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public partial class UnitOfMeasureFactory : BusinessObjectFactory
	{
		public const string kFactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory";
		private const string kEachName = "Each";
		private const string kHourName = "Hour";

		private static readonly UnitOfMeasureFactory mInstance = new UnitOfMeasureFactory();

		private UnitOfMeasureFactory()
		{
		}

		public static UnitOfMeasureFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new UnitOfMeasure(), "UnitsOfMeasure");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new UnitOfMeasure(job, columnValues, this);
		}

		public UnitOfMeasure GetUnitOfMeasure(Job job, Guid uid)
		{
			return (UnitOfMeasure)GetBusinessObject(job, uid);
		}

		/// <summary>The job's unit "Each".</summary>
		public UnitOfMeasure GetEachUM(Job job)
		{
			return (UnitOfMeasure)GetBusinessObject(job, "Name", kEachName);
		}

		/// <summary>The job's unit "Hour".</summary>
		public UnitOfMeasure GetHourUM(Job job)
		{
			return (UnitOfMeasure)GetBusinessObject(job, "Name", kHourName);
		}
	}
}
