using System;
using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// A lookup record known by its description only (areas, wage zones, categories, files, ...).
	/// </summary>
	[Serializable]
	public class BareDescription : BusinessObject
	{
		protected BareDescription()
		{
		}

		protected BareDescription(Job job, string description, BareDescriptionFactory factory)
			: base(job, factory)
		{
			SetColumnValueDirect(kDescription, description);
		}

		protected BareDescription(Job job, object[] columnValues, BareDescriptionFactory factory)
			: base(job, columnValues, factory)
		{
		}

		/// <summary>The job's record of the same description (what a copy into that job refers to).</summary>
		public override BusinessObject GetLikeInstance(Job job, BusinessObject parent)
		{
			return ((BareDescriptionFactory)mFactory).GetBareDescription(job, Description);
		}

		[DatabaseColumn(kDescription, SqlDbType.NVarChar, 255, HumanReadableIndex = 0, IsDisplayField = true, IsUnique = true, IsUniqueDescriptor = true)]
		public virtual string Description
		{
			get { return GetColumnString(kDescription); }
			set { SetColumnValueDirect(kDescription, value); }
		}

		public override int CompareTo(object obj)
		{
			BareDescription that = obj as BareDescription;
			return (that == null ? base.CompareTo(obj) : string.Compare(Description, that.Description, StringComparison.CurrentCulture));
		}

		public override string ToString()
		{
			return Description;
		}
	}

	/// <summary>
	/// The factory of description-only records: objects are found and created by their description.
	/// </summary>
	public abstract partial class BareDescriptionFactory : BusinessObjectFactory
	{
		public const string kDescription = BusinessObject.kDescription;

		public class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand(string description)
			{
				mColumnValues[kDescription] = description;
			}
		}

		public abstract class CreateCommand : CreateBusinessObjectCommand
		{
			private Job mJob;
			private string mDescription;

			protected CreateCommand(Job job, string description)
			{
				mJob = job;
				mDescription = description;
			}

			protected Job GetJob()
			{
				return mJob;
			}

			protected string GetDescription()
			{
				return mDescription;
			}
		}
	}
}
