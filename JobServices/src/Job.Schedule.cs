using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TalvoNix.UnitConversionServices;

namespace TalvoNix.JobServices
{
	/// <summary>The server instance and database of a schedule (e.g. a Primavera database) and the login to it.</summary>
	public interface IScheduleLogin
	{
		string ScheduleServerInstanceName { get; }
		string DatabaseName { get; }
		string UserName { get; }
		string Password { get; }
	}

	/// <summary>A scheduling program the job's cost items can be sent to.</summary>
	public interface IScheduleIntegrator
	{
		/// <summary>True when the scheduler uses the schedule options beyond the basic ones (logins, tags, resources).</summary>
		bool HasExtendedOptions { get; }

		/// <summary>The activity codes of the schedule database that the job's schedule tags may map to.</summary>
		string[] GetScheduleTagChoices(IScheduleLogin login);
	}

	/// <summary>The job's schedule settings: the scheduler, its login, and the schedule tags.</summary>
	public partial class Job
	{
		[DatabaseColumn("Schedule", SqlDbType.NVarChar, 50, UsePredefinedValues = true)]
		public string Schedule { get { return GetColumnString("Schedule"); } set { SetColumnValueDirect("Schedule", value); } }

		/// <summary>True: the job uses one of the library's predefined logins (ScheduleLoginUID); false: its own.</summary>
		[DatabaseColumn("IsScheduleLoginPredefined", SqlDbType.Bit, 1)]
		public bool IsScheduleLoginPredefined { get { return GetColumnBool("IsScheduleLoginPredefined"); } set { SetColumnValueDirect("IsScheduleLoginPredefined", value); } }

		[DatabaseColumn("ScheduleLoginUID", SqlDbType.UniqueIdentifier, 16, FactoryName = ScheduleLoginFactory.kFactoryName)]
		public Guid ScheduleLoginUID { get { return GetColumnGuid("ScheduleLoginUID"); } set { SetColumnValueDirect("ScheduleLoginUID", ConvertGuid(value)); } }

		[DatabaseColumn("ScheduleServerInstanceName", SqlDbType.NVarChar, 128, UsePredefinedValues = true)]
		public string ScheduleServerInstanceName { get { return GetColumnString("ScheduleServerInstanceName"); } set { SetColumnValueDirect("ScheduleServerInstanceName", value); } }

		[DatabaseColumn("ScheduleDatabase", SqlDbType.NVarChar, 128, UsePredefinedValues = true)]
		public string ScheduleDatabase { get { return GetColumnString("ScheduleDatabase"); } set { SetColumnValueDirect("ScheduleDatabase", value); } }

		[DatabaseColumn("ScheduleUserName", SqlDbType.NVarChar, 128)]
		public string ScheduleUserName { get { return GetColumnString("ScheduleUserName"); } set { SetColumnValueDirect("ScheduleUserName", value); } }

		[DatabaseColumn("SchedulePassword", SqlDbType.NVarChar, 128)]
		public string SchedulePassword { get { return GetColumnString("SchedulePassword"); } set { SetColumnValueDirect("SchedulePassword", value); } }

		[DatabaseColumn("ScheduleCurrencyUID", SqlDbType.UniqueIdentifier, 16, FactoryName = CurrencyFactory.kFactoryName)]
		public Guid ScheduleCurrencyUID { get { return GetColumnGuid("ScheduleCurrencyUID"); } set { SetColumnValueDirect("ScheduleCurrencyUID", ConvertGuid(value)); } }

		/// <summary>The name of the currency the schedule's costs are in; the job's default currency when none is chosen.</summary>
		[DatabaseColumn("ScheduleCurrencyName", SqlDbType.NVarChar, 50, IsDatabaseColumn = false, IsReadOnly = true)]
		public string ScheduleCurrencyName
		{
			get
			{
				if (!IsLoaded)
				{
					return DefaultCurrencyName;
				}
				Currency currency = (ScheduleCurrencyUID == Guid.Empty ? null : CurrencyFactory.GetFactory().GetCurrency(this, ScheduleCurrencyUID));
				return (currency == null ? DefaultCurrencyName : currency.Name);
			}
		}

		[DatabaseColumn("ScheduleTag1", SqlDbType.NVarChar, 100)]
		public string ScheduleTag1 { get { return GetColumnString("ScheduleTag1"); } set { SetColumnValueDirect("ScheduleTag1", value); } }

		[DatabaseColumn("ScheduleTag2", SqlDbType.NVarChar, 100)]
		public string ScheduleTag2 { get { return GetColumnString("ScheduleTag2"); } set { SetColumnValueDirect("ScheduleTag2", value); } }

		[DatabaseColumn("ScheduleTag3", SqlDbType.NVarChar, 100)]
		public string ScheduleTag3 { get { return GetColumnString("ScheduleTag3"); } set { SetColumnValueDirect("ScheduleTag3", value); } }

		[DatabaseColumn("ScheduleTag4", SqlDbType.NVarChar, 100)]
		public string ScheduleTag4 { get { return GetColumnString("ScheduleTag4"); } set { SetColumnValueDirect("ScheduleTag4", value); } }

		[DatabaseColumn("ScheduleTag5", SqlDbType.NVarChar, 100)]
		public string ScheduleTag5 { get { return GetColumnString("ScheduleTag5"); } set { SetColumnValueDirect("ScheduleTag5", value); } }

		/// <summary>
		/// The login the job's schedule uses: the library's predefined login it names, or the job's
		/// own instance, database, user and password.
		/// </summary>
		public IScheduleLogin GetScheduleLogin()
		{
			if (IsScheduleLoginPredefined)
			{
				Job library = JobFactory.LibraryJob;
				ScheduleLogin login = (library == null || ScheduleLoginUID == Guid.Empty ? null : (ScheduleLogin)ScheduleLoginFactory.GetFactory().GetBusinessObject(library, ScheduleLoginUID));
				if (login != null)
				{
					return login;
				}
			}
			return new JobScheduleLogin(ScheduleServerInstanceName, ScheduleDatabase, ScheduleUserName, SchedulePassword);
		}

		/// <summary>
		/// A schedule tag choice picked for a tag field is kept as the value it stands for. The tracking mode
		/// (IsTrackingByAccount) changes only when the parts holding tracking data allow it.
		/// </summary>
		public override bool PreProcessDataColumnEvent(string columnName, InputSource inputSource, ref object proposedValue, ref UserInterface.ValidationResult validationResult)
		{
			if (proposedValue is PrimaveraScheduleHelper.ScheduleTagChoice)
			{
				proposedValue = ((PrimaveraScheduleHelper.ScheduleTagChoice)proposedValue).Value;
			}
			if (columnName == "IsTrackingByAccount" && proposedValue is bool && (bool)proposedValue != IsTrackingByAccount
				&& !JobFactory.GetFactory().GetIsJobTrackingModePossible(this, (bool)proposedValue))
			{
				validationResult.AddError(columnName, mFactory.GetColumnInfo(columnName).mCaption, UserInterface.UIContent.JobTrackingModeNotPossible);
				return false;
			}
			return base.PreProcessDataColumnEvent(columnName, inputSource, ref proposedValue, ref validationResult);
		}

		/// <summary>The job's own schedule login.</summary>
		private class JobScheduleLogin : IScheduleLogin
		{
			public JobScheduleLogin(string instanceName, string databaseName, string userName, string password)
			{
				ScheduleServerInstanceName = instanceName;
				DatabaseName = databaseName;
				UserName = userName;
				Password = password;
			}

			public string ScheduleServerInstanceName { get; private set; }
			public string DatabaseName { get; private set; }
			public string UserName { get; private set; }
			public string Password { get; private set; }
		}
	}

	public partial class JobFactory
	{
		/// <summary>The scheduler of that name: none, as no part of this product supplies a scheduler.</summary>
		public IScheduleIntegrator GetScheduler(string name)
		{
			return null;
		}

		internal string[] GetSchedulerNames()
		{
			return new string[0];
		}
	}
}
