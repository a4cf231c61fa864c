using System;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// The secondary unit of measure of an object, seen as an object of its own: its unit columns are
	/// the owner's SecondaryUnitOfMeasureUID and AlternateSecondaryUnitOfMeasureUID. It is not stored.
	/// </summary>
	public class SecondaryUnit : BusinessObject
	{
		private BusinessObject mOwner;

		protected internal SecondaryUnit()
		{
		}

		internal SecondaryUnit(BusinessObject owner, SecondaryUnitFactory factory)
		{
			mOwner = owner;
			mJob = owner.JobAttachedTo;
			mFactory = factory;
			mCurrentColumnValues = new object[] { Guid.NewGuid(), null, null };
		}

		[DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false, IsUnitOfMeasureColumn = true,
			FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public override Guid UnitOfMeasureUID
		{
			get { return mOwner.GetColumnGuid("SecondaryUnitOfMeasureUID"); }
			set { mOwner.SetSafeDbGuidDirect("SecondaryUnitOfMeasureUID", value); }
		}

		[DatabaseColumn("AlternateUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, IsDatabaseColumn = false,
			FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public override Guid AlternateUnitOfMeasureUID
		{
			get { return mOwner.GetColumnGuid("AlternateSecondaryUnitOfMeasureUID"); }
			set { mOwner.SetSafeDbGuidDirect("AlternateSecondaryUnitOfMeasureUID", value); }
		}
	}

	public class SecondaryUnitFactory : BusinessObjectFactory
	{
		private static readonly SecondaryUnitFactory mInstance = new SecondaryUnitFactory();

		private SecondaryUnitFactory()
		{
		}

		public static SecondaryUnitFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new SecondaryUnit(), "SecondaryUnits");
		}

		public SecondaryUnit CreateSecondaryUnit(BusinessObject owner)
		{
			return new SecondaryUnit(owner, this);
		}
	}
}
