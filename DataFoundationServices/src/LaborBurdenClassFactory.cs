using System;
using TalvoNix.DataFoundationServices.GUI;
using TalvoNix.JobServices;
using static TalvoNix.CommonStrings.Tokens;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;


namespace TalvoNix.DataFoundationServices
{
	#region LaborBurdenClassFactory

	/// <summary>
	/// A factory that will create and hold LaborBurdenClasss
	/// </summary>
	public class LaborBurdenClassFactory : BusinessObjectFactory
	{
		#region Static Fields

		/// <summary>
		/// One shared instance, returned by GetFactory.
		/// </summary>
		private static readonly LaborBurdenClassFactory mInstance = new LaborBurdenClassFactory();

		#endregion // Static Fields




		#region Nested Classes

		protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand(string code)
			{
				// Lookups and the uniqueness check use only the code.
				mColumnValues["Code"] = code;
			}
		}

		protected class CreateCommand : CreateBusinessObjectCommand
		{
			Job mJob;
			string mCode;
			string mDescription;
			double mAddOnRatePercent;
			string mGroupCode;

			public CreateCommand(Job job, string code, string description, double addOnRatePercent, string groupCode)
			{
				mJob = job;
				mCode = code;
				mDescription = description;
				mAddOnRatePercent = addOnRatePercent;
				mGroupCode = groupCode;

			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new LaborBurdenClass(mJob, mCode, mDescription, mAddOnRatePercent, mGroupCode, (LaborBurdenClassFactory)factory);
			}
		}

		#endregion // Nested Classes




		#region Constructors


		/// <summary>
		/// Constructor
		/// </summary>
		private LaborBurdenClassFactory()
		{
		}

		#endregion // Constructors




		#region Methods

		/// <summary>
		/// Initialize the factory
		/// </summary>
		public static void Initialize()
		{
			mInstance.Init(new LaborBurdenClass(), "LaborBurdenClasses");
		}



		#endregion // Methods




		#region Static Methods
		/// <summary>
		/// Gets the one instance of this factory.  Don't be confused into thinking that this is some type of singleton.
		/// It is not.  Because there can be multiple jobs open, there can be and are multiple instances of this factory.
		/// </summary>
		/// <returns></returns>
		public static LaborBurdenClassFactory GetFactory()
		{
			return mInstance;
		}

		#endregion // Static Methods




		#region Instance Methods

		#region >> Misc Methods <<
		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			// Find out the starting values for all the fields
			string code = "";
			string description = "";
			// New classes default to an add-on rate of 1 with empty code, description and group.
			double addOnRatePercent = 1;
			string groupCode = "";


			// Create the LaborBurdenClass.
			return CreateLaborBurdenClass(job, code, description, addOnRatePercent, groupCode);
		}
		#endregion // Misc Methods

		#region >> Get & Create Methods <<

		public LaborBurdenClass CreateLaborBurdenClass(Job job, string code, string description, double addOnRatePercent,
			string groupCode)
		{
			// The GetCommand uses the same code as the new object, so both find the same record.
			return (LaborBurdenClass)CreateBusinessObject(job,
				new CreateCommand(job, code, description, addOnRatePercent, groupCode), new GetCommand(code));
		}

		public LaborBurdenClass GetLaborBurdenClass(Job job, string code)
		{
			// Looks up by a GetCommand on Code, while Account lookups pass the column name
			// directly.
			return (LaborBurdenClass)GetBusinessObject(job, new GetCommand(code));
		}

		public LaborBurdenClass GetLaborBurdenClass(Job job, Guid UID)
		{
			return (LaborBurdenClass)GetBusinessObject(job, UID);
		}

		#endregion // >> Get & Create Methods <<

		#region >> Laoding & Unloading Methods <<

		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			return new LaborBurdenClass(job, columnValues, this);
		}
		#endregion // >> Laoding & Unloading Methods <<

		#region >> Clone & Serialization Methods <<

		#endregion // >> Clone & Serialization Methods <<

		#endregion // Instance Methods
	}
	#endregion // LaborBurdenClassFactory
}
