using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TalvoNix.NetworkServices.Common;
using TalvoNix.UserInterface;

namespace TalvoNix.JobServices
{
	public abstract partial class BusinessObjectFactory
	{
		/// <summary>Held by the business-object thread while it runs a request, and by LockBusinessObjectThread.</summary>
		internal static readonly object mBusinessObjectThreadLock = new object();

		/// <summary>
		/// Keeps the business-object thread from running requests until UnlockBusinessObjectThread,
		/// so that the caller reads the objects in one consistent state.
		/// </summary>
		public static void LockBusinessObjectThread()
		{
			Monitor.Enter(mBusinessObjectThreadLock);
		}

		public static void UnlockBusinessObjectThread()
		{
			Monitor.Exit(mBusinessObjectThreadLock);
		}

		/// <summary>
		/// Runs a request made by BusinessObjectRequestManager.CreateWorkRequest (or GetWorkRequest)
		/// on the business-object thread, waits for it and gives the method's result (e.g. the request
		/// that takes the work back).
		/// </summary>
		public static dynamic RequestWorkCommon(IRequest request)
		{
			return BusinessObjectRequestManager.SendRequestCommon(request, null, null);
		}

		/// <summary>
		/// A request (not yet sent) to run the named method of the target, or of a type for a static
		/// method, with the arguments for the jobs; mutatedJobs are the jobs it changes (null: the jobs).
		/// </summary>
		public static IRequest GetWorkRequest(Job[] jobs, object targetOrType, string methodName, bool isLogged, bool isUndoSupported, bool isInLibraryJob,
			bool preExecute, string taskName, Job[] mutatedJobs, params object[] args)
		{
			return BusinessObjectRequestManager.CreateWorkRequest(jobs, mutatedJobs ?? jobs, targetOrType, methodName, isLogged, isUndoSupported, isInLibraryJob,
				preExecute, taskName, args);
		}

		/// <summary>
		/// Sets the column of each object to the value as an edit from the input source would (the
		/// objects' rules apply; objects holding the column read-only, or refusing the value, keep
		/// theirs). Gives the request that puts the old values back; isCalculationChanged tells whether
		/// any value changed.
		/// </summary>
		public IRequest ProcessDataColumnEvent(ArrayList businessObjects, string columnName, object value, InputSource inputSource, out bool isCalculationChanged)
		{
			isCalculationChanged = false;
			ArrayList changedObjects = new ArrayList();
			ArrayList oldValues = new ArrayList();
			foreach (BusinessObject bo in businessObjects)
			{
				if (bo.IsDeleted || bo.IsColumnReadOnly(columnName, inputSource))
				{
					continue;
				}
				object proposedValue = value;
				ValidationResult validationResult = new ValidationResult();
				if (!bo.PreProcessDataColumnEvent(columnName, inputSource, ref proposedValue, ref validationResult))
				{
					if (validationResult != null && validationResult.ErrorText != null)
					{
						ErrorHandler.Instance.ShowError(UIContent.CommonValidation, validationResult.ErrorText, null);
					}
					continue;
				}
				ColumnInfo info = GetColumnInfo(columnName);
				object oldValue = bo.GetPropertyValue(info);
				bo.SetColumnValue(columnName, proposedValue, -1, true, false);
				changedObjects.Add(bo);
				oldValues.Add(oldValue);
				isCalculationChanged |= !Equals(oldValue, bo.GetPropertyValue(info));
			}
			Job[] jobs = changedObjects.Cast<BusinessObject>().Select(bo => bo.JobAttachedTo).Distinct().ToArray();
			return BusinessObjectRequestManager.CreateWorkRequest(jobs, jobs, typeof(BusinessObjectFactory), "RestoreColumnValues", false, true, false, false,
				"Undo " + columnName, changedObjects, columnName, oldValues.ToArray());
		}

		private static void RestoreColumnValues(ArrayList businessObjects, string columnName, object[] oldValues)
		{
			for (int i = 0; i < businessObjects.Count; i++)
			{
				BusinessObject bo = (BusinessObject)businessObjects[i];
				if (!bo.IsDeleted)
				{
					bo.SetColumnValue(columnName, oldValues[i], -1, true, false);
				}
			}
		}

		/// <summary>The name of the relation from the parent factory's objects to the child factory's objects by the child's column.</summary>
		public static string BuildDataRelationName(BusinessObjectFactory parentFactory, BusinessObjectFactory childFactory, string childColumnName)
		{
			return String.Format("{0}_{1}_{2}", parentFactory.TableName, childFactory.TableName, childColumnName);
		}

		/// <summary>The columns shown to the user, in their human-readable order.</summary>
		public ColumnInfo[] ReadableColumns
		{
			get { return ColumnInfos.Where(info => info.HumanReadableIndex >= 0).OrderBy(info => info.HumanReadableIndex).ToArray(); }
		}

		/// <summary>The values the column offers (e.g. the choices of a combo box); null when it offers none.</summary>
		public object[] GetPredefinedValues(string columnName)
		{
			return GetPredefinedValuesInternal(columnName);
		}

		/// <summary>The values the column offers for the objects (choices that depend on another of their columns).</summary>
		public virtual object[] GetPredefinedValues(string columnName, ArrayList businessObjects)
		{
			return GetPredefinedValuesInternal(columnName);
		}
	}

	public partial class BusinessObjectsChangedEventArgs
	{
		/// <summary>
		/// The objects whose update touched any of the columns (any column when none are given);
		/// with a factory, only that factory's objects.
		/// </summary>
		public IEnumerable<BusinessObject> GetAffectedBusinessObjects(string[] columnNames, BusinessObjectFactory factory)
		{
			return UpdatedArgsList
				.Where(args => columnNames == null || columnNames.Length == 0 || args.IsChanged(columnNames))
				.Select(args => args.UpdatedObject)
				.Where(bo => bo != null && (factory == null || bo.Factory == factory))
				.Distinct();
		}
	}
}
