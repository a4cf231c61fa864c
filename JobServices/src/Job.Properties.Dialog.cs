using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using TalvoNix.DataAccess;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobServices
{
	public partial class Job
	{
		private static Type mRecordDialogType;

		/// <summary>The dialog that shows a job's properties (the resource part sets it as it starts).</summary>
		public static void SetRecordDialogType(Type recordDialogType)
		{
			mRecordDialogType = recordDialogType;
		}

		public override Type GetRecordDialogType()
		{
			return mRecordDialogType;
		}

		/// <summary>The version of the product that last saved the job.</summary>
		[DatabaseColumn("AppVersion", SqlDbType.NVarChar, 50, IsDatabaseColumn = false, IsReadOnly = true)]
		public string AppVersion
		{
			get { return OriginalVersionNumber; }
		}
	}

	public partial class JobFactory
	{
		public delegate void JobLoadedEventHandler(Job job, CompleteJobState jobState);

		/// <summary>Raised once every factory has been told a job is loaded, before its objects are made.</summary>
		public event JobLoadedEventHandler JobLoaded;

		private readonly ArrayList mResourceReviewInfo = new ArrayList();

		internal void OnJobLoaded(Job job, CompleteJobState jobState)
		{
			JobLoaded?.Invoke(job, jobState);
		}

		/// <summary>
		/// Notes resources a load-time upgrade could not recalculate (each row: job code, resource
		/// code, and the keys the user should check), for the user to review.
		/// </summary>
		public void AddResourceReviewInfo(ArrayList rows)
		{
			lock (mResourceReviewInfo)
			{
				foreach (object row in rows)
				{
					mResourceReviewInfo.Add(row);
					LogManager.Log(Level.Info, "Resource to review: {0}", String.Join(", ", ((IEnumerable)row).Cast<object>()));
				}
			}
		}

		/// <summary>
		/// Saves the jobs the user edited: a loaded job with all its data, a job that is not loaded
		/// by writing its row into its file. A job that cannot be saved is reported to the user.
		/// </summary>
		public void SaveJobsFromGUI(ArrayList jobs)
		{
			Cursor current = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				foreach (Job job in jobs)
				{
					try
					{
						if (job.IsLoaded)
						{
							SaveJob(job);
						}
						else
						{
							SaveJobRow(job);
						}
					}
					catch (Exception ex)
					{
						ErrorHandler.Instance.HandleException(ex);
					}
				}
			}
			finally
			{
				Cursor.Current = current;
			}
		}

		/// <summary>Writes the row of a job that is not loaded into its file; its other tables stay as they are.</summary>
		private void SaveJobRow(Job job)
		{
			DataSet data = DataAccessManager.LoadDataSet(job.Code);
			if (data == null)
			{
				throw new DataException(String.Format(UIContent.JobDataHasNoJobRow, job.Code));
			}
			FillJobRow(data, job);
			DataAccessManager.SaveDataSet(data);
			job.ClearDirty();
		}
	}
}
