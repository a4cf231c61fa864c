using System;
using System.Data;
using System.Linq;
using TalvoNix.JobServices;

namespace TalvoNix.PayItemServices
{
	/// <summary>A named setting of a job kept for an owner (a dialog, a filter), as text and data (table ProposalSettings).</summary>
	public class ProposalSetting : BusinessObject
	{
		public ProposalSetting()
		{
		}

		protected internal ProposalSetting(Job job, BusinessObjectFactory factory)
			: base(job, factory)
		{
		}

		protected internal ProposalSetting(Job job, object[] columnValues, BusinessObjectFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("Owner", SqlDbType.NVarChar, 255)]
		public string Owner
		{
			get { return GetColumnString("Owner"); }
			set { SetColumnValueDirect("Owner", value); }
		}

		[DatabaseColumn("Name", SqlDbType.NVarChar, 255)]
		public string Name
		{
			get { return GetColumnString("Name"); }
			set { SetColumnValueDirect("Name", value); }
		}

		[DatabaseColumn("Value", SqlDbType.NVarChar, 4000)]
		public string Value
		{
			get { return GetColumnString("Value"); }
			set { SetColumnValueDirect("Value", value); }
		}

		/// <summary>The setting's data kept whole (e.g. a dialog's saved data set); null when none.</summary>
		[DatabaseColumn("Image", SqlDbType.Image, 16)]
		public byte[] Image
		{
			get { return GetColumnValue("Image") as byte[]; }
			set { SetColumnValueDirect("Image", value); }
		}
	}

	public class ProposalSettingFactory : BusinessObjectFactory
	{
		private static readonly ProposalSettingFactory mInstance = new ProposalSettingFactory();

		private ProposalSettingFactory()
		{
		}

		public static ProposalSettingFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new ProposalSetting(), "ProposalSettings");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new ProposalSetting(job, columnValues, this);
		}

		private ProposalSetting Find(Job job, string owner, string name)
		{
			return GetBusinessObjects(job, "Owner", owner).Cast<ProposalSetting>().FirstOrDefault(s => s.Name == name);
		}

		/// <summary>The owner's setting of that name; null when the job has none.</summary>
		public string GetSetting(Job job, string owner, string name)
		{
			ProposalSetting setting = Find(job, owner, name);
			return (setting == null ? null : setting.Value);
		}

		/// <summary>Keeps the owner's setting of that name (made on first save).</summary>
		public void SaveSetting(Job job, string owner, string name, string value)
		{
			SaveSetting(job, owner, name, value, null);
		}

		/// <summary>Keeps the owner's setting of that name with its data (made on first save).</summary>
		public void SaveSetting(Job job, string owner, string name, string value, byte[] image)
		{
			ProposalSetting setting = Find(job, owner, name);
			if (setting == null)
			{
				setting = new ProposalSetting(job, this);
				setting.Owner = owner;
				setting.Name = name;
			}
			setting.Value = value;
			setting.Image = image;
		}

		/// <summary>The data of the owner's setting of that name; null when the job has none.</summary>
		public byte[] GetImage(Job job, string owner, string name)
		{
			ProposalSetting setting = Find(job, owner, name);
			return (setting == null ? null : setting.Image);
		}
	}
}
