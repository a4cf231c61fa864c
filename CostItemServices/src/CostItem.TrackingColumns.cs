using System;
using System.Data;
using TalvoNix.JobServices;

namespace TalvoNix.CostItemServices
{
	/// <summary>
	/// The stored columns of a cost item that its progress item shows as its own (unit, currency, pay
	/// quantity, code, schedule ID, cost segment, user tags).
	/// </summary>
	public partial class CostItem
	{
		[DatabaseColumn("UnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory", IsUnitOfMeasureColumn = true)]
		public override Guid UnitOfMeasureUID
		{
			get { return GetColumnGuid("UnitOfMeasureUID"); }
		}

		[DatabaseColumn("AlternateUnitOfMeasureUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.UnitOfMeasureFactory")]
		public override Guid AlternateUnitOfMeasureUID
		{
			get { return GetColumnGuid("AlternateUnitOfMeasureUID"); }
		}

		[DatabaseColumn("CurrencyUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.UnitConversionServices.CurrencyFactory", IsCurrencyColumn = true)]
		public override Guid CurrencyUID
		{
			get { return GetColumnGuid("CurrencyUID"); }
		}

		[DatabaseColumn("Code", SqlDbType.NVarChar, 255)]
		public string Code => GetColumnString("Code");

		[DatabaseColumn("ScheduleID", SqlDbType.NVarChar, 255)]
		public string ScheduleID => GetColumnString("ScheduleID");

		[DatabaseColumn("CostSegmentUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid CostSegmentUID => GetColumnGuid("CostSegmentUID");

		[DatabaseColumn("UserTag1UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag1UID => GetColumnGuid("UserTag1UID");

		[DatabaseColumn("UserTag2UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag2UID => GetColumnGuid("UserTag2UID");

		[DatabaseColumn("UserTag3UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag3UID => GetColumnGuid("UserTag3UID");

		[DatabaseColumn("UserTag4UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag4UID => GetColumnGuid("UserTag4UID");

		[DatabaseColumn("UserTag5UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag5UID => GetColumnGuid("UserTag5UID");

		[DatabaseColumn("UserTag6UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag6UID => GetColumnGuid("UserTag6UID");

		[DatabaseColumn("UserTag7UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag7UID => GetColumnGuid("UserTag7UID");

		[DatabaseColumn("UserTag8UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag8UID => GetColumnGuid("UserTag8UID");

		[DatabaseColumn("UserTag9UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag9UID => GetColumnGuid("UserTag9UID");

		[DatabaseColumn("UserTag10UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag10UID => GetColumnGuid("UserTag10UID");

		[DatabaseColumn("UserTag11UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag11UID => GetColumnGuid("UserTag11UID");

		[DatabaseColumn("UserTag12UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag12UID => GetColumnGuid("UserTag12UID");

		[DatabaseColumn("UserTag13UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag13UID => GetColumnGuid("UserTag13UID");

		[DatabaseColumn("UserTag14UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag14UID => GetColumnGuid("UserTag14UID");

		[DatabaseColumn("UserTag15UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag15UID => GetColumnGuid("UserTag15UID");

		[DatabaseColumn("UserTag16UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag16UID => GetColumnGuid("UserTag16UID");

		[DatabaseColumn("UserTag17UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag17UID => GetColumnGuid("UserTag17UID");

		[DatabaseColumn("UserTag18UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag18UID => GetColumnGuid("UserTag18UID");

		[DatabaseColumn("UserTag19UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag19UID => GetColumnGuid("UserTag19UID");

		[DatabaseColumn("UserTag20UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag20UID => GetColumnGuid("UserTag20UID");

		[DatabaseColumn("UserTag21UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag21UID => GetColumnGuid("UserTag21UID");

		[DatabaseColumn("UserTag22UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag22UID => GetColumnGuid("UserTag22UID");

		[DatabaseColumn("UserTag23UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag23UID => GetColumnGuid("UserTag23UID");

		[DatabaseColumn("UserTag24UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag24UID => GetColumnGuid("UserTag24UID");

		[DatabaseColumn("UserTag25UID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.UserTagFactory")]
		public Guid UserTag25UID => GetColumnGuid("UserTag25UID");
	}
}
