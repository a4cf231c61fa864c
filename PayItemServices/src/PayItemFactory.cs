using System;
using TalvoNix.JobServices;

namespace TalvoNix.PayItemServices
{
	/// <summary>
	/// Creates and holds the pay items of each job (table PayItems).
	/// </summary>
	public partial class PayItemFactory : BusinessObjectFactory
	{
		private static readonly PayItemFactory mInstance = new PayItemFactory();

		private PayItemFactory()
		{
		}

		public static PayItemFactory GetFactory()
		{
			return mInstance;
		}

		public static void Initialize()
		{
			mInstance.Init(new PayItem(), "PayItems");
		}

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new PayItem(job, columnValues, this);
		}
	}
}
