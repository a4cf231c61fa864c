using System;
using System.Data;
using System.Linq;

namespace TalvoNix.JobServices
{
	/// <summary>A register of a job as user tags name it: the table of its factory.</summary>
	[Serializable]
	public class Factory : BusinessObject
	{
		protected internal Factory()
		{
		}

		protected internal Factory(Job job, object[] columnValues, FactoryFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("TableName", SqlDbType.NVarChar, 128, IsDisplayField = true)]
		public string TableName
		{
			get { return GetColumnString("TableName"); }
		}

		public override string ToString()
		{
			return TableName;
		}
	}

	public class FactoryFactory : BusinessObjectFactory
	{
		private static readonly FactoryFactory mInstance = new FactoryFactory();

		private FactoryFactory()
		{
		}

		public static FactoryFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new Factory(), "Factories");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new Factory(job, columnValues, this);
		}

		/// <summary>The job's register of the table; null when the job names none.</summary>
		public Factory GetFactory(Job job, string tableName)
		{
			return (Factory)GetBusinessObject(job, "TableName", tableName);
		}
	}

	/// <summary>A field of a register as user tags name it.</summary>
	[Serializable]
	public class Field : BusinessObject
	{
		protected internal Field()
		{
		}

		protected internal Field(Job job, object[] columnValues, FieldFactory factory)
			: base(job, columnValues, factory)
		{
		}

		[DatabaseColumn("FactoryUID", SqlDbType.UniqueIdentifier, 16, FactoryName = "TalvoNix.JobServices.FactoryFactory")]
		public Guid FactoryUID
		{
			get { return GetColumnGuid("FactoryUID"); }
		}

		[DatabaseColumn("Name", SqlDbType.NVarChar, 128, IsDisplayField = true)]
		public string Name
		{
			get { return GetColumnString("Name"); }
		}

		public override string ToString()
		{
			return Name;
		}
	}

	public class FieldFactory : BusinessObjectFactory
	{
		private static readonly FieldFactory mInstance = new FieldFactory();

		private FieldFactory()
		{
		}

		public static FieldFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new Field(), "Fields");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new Field(job, columnValues, this);
		}

		/// <summary>The field of the register; null when the job names none.</summary>
		public Field GetField(Job job, Guid factoryUID, string name)
		{
			return GetBusinessObjects(job, "FactoryUID", factoryUID).OfType<Field>().FirstOrDefault(f => f.Name == name);
		}
	}

	public partial class UserTagFactory
	{
		/// <summary>The tag of the code used in the field of the register of the table; null when there is none.</summary>
		public UserTag GetUserTag(Job job, string code, string tableName, string fieldName)
		{
			Factory register = FactoryFactory.GetFactory().GetFactory(job, tableName);
			Field field = (register == null ? null : FieldFactory.GetFactory().GetField(job, register.UID, fieldName));
			if (field == null)
			{
				return null;
			}
			return GetBusinessObjects(job, "Code", code).OfType<UserTag>().FirstOrDefault(t => t.RegisterUID == register.UID && t.FieldUID == field.UID);
		}
	}
}
