using System;
using System.Collections;
using System.Data;
using System.Linq;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// A tag users give to records of a register field (Tag1..Tag3): a code and a description, kept
	/// with the register and field it belongs to.
	/// </summary>
	[Serializable]
	public class UserTag : BusinessObject
	{
		protected internal UserTag()
		{
		}

		protected internal UserTag(Job job, string code, UserTagFactory factory)
			: base(job, factory)
		{
			SetColumnValueDirect("Code", code);
		}

		protected internal UserTag(Job job, object[] columnValues, UserTagFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("Code", SqlDbType.NVarChar, 50, HumanReadableIndex = 0, IsDisplayField = true)]
		public string Code
		{
			get { return GetColumnString("Code"); }
			set { SetColumnValueDirect("Code", value); }
		}

		[DatabaseColumn(kDescription, SqlDbType.NVarChar, 255, HumanReadableIndex = 1)]
		public string Description
		{
			get { return GetColumnString(kDescription); }
			set { SetColumnValueDirect(kDescription, value); }
		}

		/// <summary>The register (factory record) the tag belongs to.</summary>
		[DatabaseColumn("RegisterUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid RegisterUID
		{
			get { return GetColumnGuid("RegisterUID"); }
			set { SetSafeDbGuidDirect("RegisterUID", value); }
		}

		/// <summary>The field of the register the tag is used in.</summary>
		[DatabaseColumn("FieldUID", SqlDbType.UniqueIdentifier, 16)]
		public Guid FieldUID
		{
			get { return GetColumnGuid("FieldUID"); }
			set { SetSafeDbGuidDirect("FieldUID", value); }
		}

		public override string ToString()
		{
			return Code;
		}
	}

	public partial class UserTagFactory : BusinessObjectFactory
	{
		private static readonly UserTagFactory mInstance = new UserTagFactory();

		private UserTagFactory()
		{
		}

		public static UserTagFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new UserTag(), "UserTags");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new UserTag(job, columnValues, this);
		}

		private class CreateCommand : CreateBusinessObjectCommand
		{
			private readonly Job mJob;
			private readonly string mCode;

			public CreateCommand(Job job, string code)
			{
				mJob = job;
				mCode = code;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new UserTag(mJob, mCode, (UserTagFactory)factory);
			}
		}

		/// <summary>A new tag; several tags may share a code (each register field has its own).</summary>
		public UserTag CreateUserTag(Job job, string code)
		{
			return (UserTag)CreateBusinessObject(job, new CreateCommand(job, code), new GetBusinessObjectCommand());
		}

		public UserTag GetUserTag(Job job, Guid uid)
		{
			return (UserTag)GetBusinessObject(job, uid);
		}
	}

	/// <summary>A group of resources that are quoted together.</summary>
	[Serializable]
	public class QuoteGroupTag : BareDescription
	{
		protected internal QuoteGroupTag()
		{
		}

		protected internal QuoteGroupTag(Job job, object[] columnValues, QuoteGroupTagFactory factory)
			: base(job, columnValues, factory)
		{
		}

		/// <summary>How many records of the job use the group.</summary>
		[DatabaseColumn("UtilizationCount", SqlDbType.Int, 4, IsReadOnly = true, HumanReadableIndex = 1)]
		public int UtilizationCount
		{
			get { return GetColumnInt("UtilizationCount"); }
			set { SetColumnValueDirect("UtilizationCount", value); }
		}

		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			return QuoteGroupTagFactory.GetFactory().GetQuoteGroupTag(job, Description);
		}
	}

	public class QuoteGroupTagFactory : BareDescriptionFactory
	{
		private static readonly QuoteGroupTagFactory mInstance = new QuoteGroupTagFactory();

		private QuoteGroupTagFactory()
		{
		}

		public static QuoteGroupTagFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new QuoteGroupTag(), "QuoteGroupTags");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new QuoteGroupTag(job, columnValues, this);
		}

		public QuoteGroupTag GetQuoteGroupTag(Job job, Guid uid)
		{
			return (QuoteGroupTag)GetBusinessObject(job, uid);
		}

		public QuoteGroupTag GetQuoteGroupTag(Job job, string description)
		{
			return (QuoteGroupTag)GetBusinessObject(job, kDescription, description);
		}

		/// <summary>
		/// A record of the factory moved from one quote group to another (either may be empty):
		/// the groups' utilization counts follow.
		/// </summary>
		public void UpdateUtilization(BusinessObjectFactory factory, Job oldJob, Guid oldQuoteGroupUID, Job newJob, Guid newQuoteGroupUID)
		{
			if (oldJob == newJob && oldQuoteGroupUID == newQuoteGroupUID)
			{
				return;
			}
			QuoteGroupTag oldGroup = (oldJob == null || oldQuoteGroupUID == Guid.Empty) ? null : GetQuoteGroupTag(oldJob, oldQuoteGroupUID);
			if (oldGroup != null && oldGroup.UtilizationCount > 0)
			{
				oldGroup.UtilizationCount = oldGroup.UtilizationCount - 1;
			}
			QuoteGroupTag newGroup = (newJob == null || newQuoteGroupUID == Guid.Empty) ? null : GetQuoteGroupTag(newJob, newQuoteGroupUID);
			if (newGroup != null)
			{
				newGroup.UtilizationCount = newGroup.UtilizationCount + 1;
			}
		}
	}
}
