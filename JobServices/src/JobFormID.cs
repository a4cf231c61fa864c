using System.Data;

namespace TalvoNix.JobServices
{
	/// <summary>
	/// The form a job's records came from: the operating unit and the number of its form.
	/// </summary>
	public class JobFormID
	{
		public JobFormID(string operatingUnitName, int formID)
		{
			OperatingUnitName = operatingUnitName;
			FormID = formID;
		}

		public string OperatingUnitName { get; private set; }

		public int FormID { get; private set; }
	}

	public partial class Job
	{
		[DatabaseColumn("OriginatingOperatingUnitName", SqlDbType.NVarChar, 100)]
		public string OriginatingOperatingUnitName
		{
			get { return GetColumnString("OriginatingOperatingUnitName"); }
			set { SetColumnValueDirect("OriginatingOperatingUnitName", value); }
		}

		[DatabaseColumn("OriginatingFormNumber", SqlDbType.Int, 4)]
		public int OriginatingFormNumber
		{
			get { return GetColumnInt("OriginatingFormNumber"); }
			set { SetColumnValueDirect("OriginatingFormNumber", value); }
		}

		/// <summary>The form the job's timesheets are filled in on (printed as unit and number).</summary>
		public JobFormID OriginatingFormID
		{
			get { return new JobFormID(OriginatingOperatingUnitName, OriginatingFormNumber); }
		}
	}
}
