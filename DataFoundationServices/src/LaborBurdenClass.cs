using System;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices.GUI;
using TalvoNix.JobServices;
using static TalvoNix.CommonStrings.Tokens;

namespace TalvoNix.DataFoundationServices
{
	#region LaborBurdenClass object

	/// <summary>
	/// A labor burden class with a code, description, add-on rate percent and group code.
	/// </summary>
	public class LaborBurdenClass : BusinessObject
	{
		#region Constructors

		///<summary>
		///</summary>
		protected internal LaborBurdenClass()
		{
		}

		/// <summary>
		/// Creates a new LaborBurdenClass.
		/// </summary>
		/// <param name="job">the job attached to</param>
		/// <param name="code">Code</param>
		/// <param name="description">Description</param>
		/// <param name="addOnRatePercent"></param>
		/// <param name="groupCode"></param>
		protected internal LaborBurdenClass(Job job, string code, string description, double addOnRatePercent, string groupCode,
			LaborBurdenClassFactory factory) :
			base(job, factory)
		{
			// Values are written straight into the column store by these direct sets.
			SetColumnValueDirect("Code", code);
			SetColumnValueDirect("Description", description);
			SetColumnValueDirect("AddOnRatePercent", addOnRatePercent);
			SetColumnValueDirect("GroupCode", groupCode);
		}

		/// <summary>
		/// Creates a new LaborBurdenClass with the column values passed in.
		/// </summary>
		/// <param name="job">The job hold this LaborBurdenClass</param>
		/// <param name="columnValues">the column values that should be on the laborBurdenClass</param>
		/// <param name="factory">the factory that created this LaborBurdenClass</param>
		protected internal LaborBurdenClass(Job job, object[] columnValues, LaborBurdenClassFactory factory)
			: base(job, columnValues, factory)
		{
		}

		/// <summary>
		/// DEFAULT CONSTRUCTOR
		/// </summary>
		/// <param name="job">the job attached to</param>
		protected internal LaborBurdenClass(Job job, LaborBurdenClassFactory factory) :
			base(job, factory)
		{
		}

		#endregion // Constructors

		#region Fields
		#endregion

		#region Methods

		#region >>Parent-Child Methods

		public override Type GetRecordDialogType()
		{
			return typeof(LaborBurdenClassRecordDialog);
		}

		#endregion //Parent-Child Methods
		#endregion // Methods

        /// <summary>
        /// Code is unique, limited to 50 characters and is the field shown for this object.
        /// </summary>
        [TalvoNix.JobServices.DatabaseColumn("Code", System.Data.SqlDbType.NVarChar, 50, HumanReadableIndex = 0, IsDisplayField = true, IsUnique = true)]
        public string Code {
            get {
                return this.GetColumnString("Code");
            }
            set {
                this.SetColumnValueDirect("Code", value);
            }
        }
        
        [TalvoNix.JobServices.DatabaseColumn("Description", System.Data.SqlDbType.NVarChar, 400, HumanReadableIndex = 1)]
        public string Description {
            get {
                return this.GetColumnString("Description");
            }
            set {
                this.SetColumnValueDirect("Description", value);
            }
        }
        
        /// <summary>
        /// Stored as a SQL float; no range is enforced here.
        /// </summary>
        [TalvoNix.JobServices.DatabaseColumn("AddOnRatePercent", System.Data.SqlDbType.Float, 8, HumanReadableIndex = 2)]
        public double AddOnRatePercent {
            get {
                return this.GetColumnDouble("AddOnRatePercent");
            }
            set {
                this.SetColumnValueDirect("AddOnRatePercent", value);
            }
        }
        
        /// <summary>
        /// GroupCode is free text of up to 50 characters and is not checked against any other table
        /// here.
        /// </summary>
        [TalvoNix.JobServices.DatabaseColumn("GroupCode", System.Data.SqlDbType.NVarChar, 50, HumanReadableIndex = 3)]
        public string GroupCode {
            get {
                return this.GetColumnString("GroupCode");
            }
            set {
                this.SetColumnValueDirect("GroupCode", value);
            }
        }
	}
	// Ends BusinessObject




	#endregion // LaborBurdenClass object

}
