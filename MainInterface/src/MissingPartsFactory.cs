using System;
using System.Data;
using TalvoNix.JobServices;

namespace TalvoNix.MainInterface
{
	/// <summary>
	/// The tables of the parts that are not in this build (account utilizations, alternates), which
	/// 011's and 006's objects look up by table name: each holds just the columns they read, and the
	/// jobs hold no rows of them.
	/// </summary>
	public class MissingPartsFactory : BusinessObjectFactory
	{
		private MissingPartsFactory()
		{
		}

		public static void InitializeAll()
		{
			new MissingPartsFactory().Init(new AccountRow(), "AccountUtilizations");
			new MissingPartsFactory().Init(new AlternateRow(), "Alternates");
		}

		private class AccountRow : BusinessObject
		{
			[DatabaseColumn("AccountUID", SqlDbType.UniqueIdentifier, 16)]
			public Guid AccountUID => GetColumnGuid("AccountUID");
		}

		private class AlternateRow : BusinessObject
		{
			[DatabaseColumn("Description", SqlDbType.NVarChar, 255, HumanReadableIndex = 0)]
			public string Description => GetColumnString("Description");

			[DatabaseColumn("IsActive", SqlDbType.Bit, 1, HumanReadableIndex = 1)]
			public bool IsActive => GetColumnBool("IsActive");
		}
	}
}
