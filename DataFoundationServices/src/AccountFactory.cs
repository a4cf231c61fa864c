using System;
using System.Collections;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using TalvoNix.DataFoundationServices.GUI;
using TalvoNix.JobServices;
using static TalvoNix.CommonStrings.Tokens;
using Tokens = TalvoNix.CommonStrings.Tokens;
using TalvoNix.DataAccess;
using TalvoNix.UnitConversionServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;


namespace TalvoNix.DataFoundationServices
{
	#region Account Factory

	/// <summary>
	/// A factory that creates and deals with Accounts
	/// </summary>
	public class AccountFactory : BusinessObjectFactory, IMergeableFactory
	{
		public const string kFactoryName = "TalvoNix.DataFoundationServices.AccountFactory";

		#region Instance Fields

		/// <summary>
		/// Delegate that is passed when the factory is constructed.  This delegate is used to calculate the account quantity.
		/// </summary>
		public delegate Quantity CalculateAccountQuantityHandler(Account account, UnitOfMeasure accountUnit,
			string accountyQuantityColumnName, out bool hasMismatchedUnits);
		public delegate void ValidateAccountHierarchyEventHandler(object sender, ValidatingAccountHierarchyEventArgs args);
		/// <summary>
		/// Raised once a job is ready; a handler that sets Cancel turns the account hierarchy off
		/// for that job.
		/// </summary>
		public ValidateAccountHierarchyEventHandler ValidatingAccountHierarchy;

		/// <summary>
		/// Keyed by Job; holds the account level to use for new accounts and for loaded rows whose
		/// level is missing or zero.
		/// </summary>
		private Hashtable mCurrentAccountLevels = new Hashtable();
		/// <summary>
		/// Jobs whose hierarchy update was put off because a batch was running; EndBatchOperationEx
		/// performs it.
		/// </summary>
		private HashSet<Job> mJobsToUpdateHierarchy = new HashSet<Job>();
		private HashSet<Job> mJobsWithDisabledHierarchy = new HashSet<Job>();
		/// <summary>
		/// Jobs whose saved state said the hierarchy was off; consumed once by HandlePostJobReady.
		/// </summary>
		private HashSet<Job> mJobsLoadingWithDisabledHierarchy = new HashSet<Job>();
		/// <summary>
		/// Per job and account: index 0 asks for a quantity recalculation, index 1 for an
		/// IsUtilized recalculation.
		/// </summary>
		private Dictionary<Job, Dictionary<Account, bool[]>> mPendingUtilizationUpdates = new Dictionary<Job, Dictionary<Account, bool[]>>();

		#endregion // Instance Fields

		#region Static Fields

		private static readonly AccountFactory mInstance = new AccountFactory();
		/// <summary>
		/// Read lazily from the application setting on first use, then replaced whenever the
		/// separator is changed.
		/// </summary>
		private static string mHierarchySeparator = null;

		#endregion // Static Fields




		#region Nested Classes

		/// <summary>
		/// Passed to ValidatingAccountHierarchy handlers; Cancel disables the hierarchy and Errors
		/// fills the message details.
		/// </summary>
		public class ValidatingAccountHierarchyEventArgs
		{
			public Job Job { get; private set; }
			public bool Cancel { get; set; }
			public List<string> Errors { get; private set; }

			public ValidatingAccountHierarchyEventArgs(Job job)
			{
				Job = job;
				Cancel = false;
				Errors = new List<string>();
			}
		}


		protected class GetCommand : GetBusinessObjectCommand
		{
			public GetCommand(string code)
			{
				mColumnValues["Code"] = code;
			}
		}

		protected class CreateCommand : CreateBusinessObjectCommand
		{
			Job mJob;
			string mCode;
			string mDescription;
			double mQuantity;
			UnitOfMeasure mUm;
			Currency mCurrency;
			string mLaborIndex;
			int mAccountLevel;

			public CreateCommand(Job job, string code, string description, double quantity, UnitOfMeasure um,
				Currency currency, string laborIndex, int accountLevel)
			{
				mJob = job;
				mCode = code;
				mDescription = description;
				mQuantity = quantity;
				mUm = um;
				mCurrency = currency;
				mLaborIndex = laborIndex;
				mAccountLevel = accountLevel;
			}

			public override BusinessObject NewBusinessObject(BusinessObjectFactory factory)
			{
				return new Account(mJob, mCode, mDescription, mQuantity, mUm, mCurrency, mAccountLevel, (AccountFactory)factory);
			}

			public override string AlreadyExistsExceptionMessage(BusinessObject businessObject)
			{
				// Null message, so creating a code that already exists raises no "already exists"
				// text from this command.
				return null;
			}
		}

		#endregion // Nested Classes




		#region Constructors

		private AccountFactory()
		{
		}

		#endregion // Constructors




		#region Methods

		public static void Initialize()
		{
			mInstance.Init(new Account(), "Accounts");
			// Lets a disabled hierarchy be carried into the job state written for a new user.
			ModifiedJobStateLoader.ModifiedJobStateCreated += HandleModifiedJobStateCreated;
		}

		#endregion // Methods




		#region Static Methods

		/// <summary>
		/// Gets the one instance of this factory.  Don't be confused into thinking that this is some type of singleton. 
		/// It is not.  Because there can be multiple jobs open, there can be and are multiple instances of this factory.  
		/// </summary>
		/// <returns></returns>
		public static AccountFactory GetFactory()
		{
			return mInstance;
		}

		#endregion // Static Methods




		#region Instance Methods
		#region >> Event-related methods <<

		public static event EventHandler<IsMoveAllowedEventArgs> IsMoveAllowed;
		public event CalculateAccountQuantityHandler CalculateAccountQuantity;

		#endregion // >> Event-related methods <<

		#region >> Parent-Child Methods <<

		public override Type GetRegisterDialogType()
		{
			return typeof(AccountRegisterDialog);
		}

		public override Type GetRegisterDialogTypeForEditing()
		{
			return Type.GetType("TalvoNix.MainInterface.GUI.FoundationDataDialog, " + Tokens.FoldersAndFiles.EstimateAssemblyName);
		}

		#endregion // >> Parent-Child Methods <<

		#region >> BusinessObject Misc Methods <<

		/// <summary>
		/// Create a new account that is filled with all the appropriate default values. 
		/// </summary>
		/// <returns>Guaranteed not to be null</returns>
		protected override BusinessObject CreateDefaultBusinessObject(Job job)
		{
			// Find out the starting values for all the fields
			UnitOfMeasure um = UnitOfMeasureFactory.GetFactory().GetEachUM(job);
			Currency crn = CurrencyFactory.GetFactory().GetDefaultCurrency(job);
			// Falls back to level 0 when SetCurrentAccountLevel was never called for this job.
			int accountLevel = (mCurrentAccountLevels.Contains(job) ? (int)mCurrentAccountLevels[job] : 0);

			string code = null;
			string description = null;
			double quantity = 0.0;
			string laborIndex = null;

			// Create the account.
			return CreateAccount(job, code, description, quantity, um, crn, laborIndex, accountLevel);
		}

		public override bool IsDataCopiedToNewJobs
		{
			get
			{
				// There is a one-time process that handles the copying of the data needed.
				return true;
			}
		}

		public override bool HasDisplayLevels
		{
			get
			{
				// The definition of this factory is by levels
				return true;
			}
		}

		#endregion // >> BusinessObject Misc Methods <<

		#region >> Create & Get Methods <<

		public Account CreateAccount(Job job, string code, string description, double quantity, UnitOfMeasure um,
			Currency currency, string laborIndex, int accountLevel)
		{
			// The GetCommand is keyed on the same code, so the lookup and the new account match.
			return (Account)CreateBusinessObject(job,
				new CreateCommand(job, code, description, quantity, um, currency, laborIndex, accountLevel),
				new GetCommand(code));
		}

		public Account CreateAccount(Job job, string code, string description, UnitOfMeasure um,
			Currency currency, string laborIndex, int accountLevel)
		{
			return CreateAccount(job, code, description, 0, um, currency, laborIndex, accountLevel);
		}

		public Account GetAccount(Job job, string code)
		{
			return (Account)GetBusinessObject(job, "Code", code);
		}

		public Account GetAccount(Job job, Guid UID)
		{
			return (Account)GetBusinessObject(job, UID);
		}

		public void SetCurrentAccountLevel(Job job, int accountLevel)
		{
			mCurrentAccountLevels[job] = accountLevel;
		}

		#endregion // >> GET & CREATE METHODS <<

		#region >> Load & Init Methods <<
		protected override BusinessObject CreateExistingBusinessObject(Job job, object[] columnValues)
		{
			// Check that the account level exists in the user's view of JobSpace
			int accountLevelColumn = (int)mColumnValueIndices["AccountLevel"];
			object level = columnValues[accountLevelColumn];
			// A missing or zero level is replaced by the job's current level, or 1 when none was
			// set.
			if (level == null || (int)level == 0)
			{
				level = mCurrentAccountLevels.Contains(job) ? mCurrentAccountLevels[job] : 1;
			}
			columnValues[accountLevelColumn] = level;

			return new Account(job, columnValues, this);
		}

		public override void PostJobLoaded(Job job)
		{
			base.PostJobLoaded(job);
			// Parents must be derived before IsUtilized is recalculated, so the refresh runs after
			// the base load.
			RefreshIsUtilized(job);
		}

		public void RefreshIsUtilized(Job job)
		{
			using (new BatchHelper(job, this))
			{
				// Runs inside the batch, so the hierarchy is rebuilt before any account
				// recalculates its use.
				UpdateHierarchyInternal(job);
				foreach (Account account in GetBusinessObjects(job))
				{
					account.CalculateIsUtilized(false);
				}
			}
		}

		public override void HandlePostJobReady(Job job)
		{
			// Check if hierarchy should be disabled
			bool disableHierarchy = false;
			if (mJobsLoadingWithDisabledHierarchy.Contains(job))
			{
				disableHierarchy = true;
				mJobsLoadingWithDisabledHierarchy.Remove(job);
			}
			// The event is raised only when handlers exist, but a job loaded with the hierarchy
			// off is disabled even without any.
			if (disableHierarchy || ValidatingAccountHierarchy != null)
			{
				ValidatingAccountHierarchyEventArgs e = new ValidatingAccountHierarchyEventArgs(job);
				if (ValidatingAccountHierarchy != null)
				{
					ValidatingAccountHierarchy(this, e);
					if (e.Cancel)
					{
						disableHierarchy = true;
					}
				}
				if (disableHierarchy)
				{
					// Disable this feature
					mJobsWithDisabledHierarchy.Add(job);
					// With the job now in the disabled set, this clears every ParentUID and
					// recalculates use without a hierarchy.
					RefreshIsUtilized(job);

					// Alert user
					if (UIHelper.IsUserInteractionAllowed)
					{
						string tmpTitle = UIContent.Attention;
						// The message differs depending on whether a handler cancelled or the
						// saved state disabled the hierarchy.
						string tmpMainMsg = string.Format(e.Cancel ? UIContent.ErrorAccountHierarchyDisabled : UIContent.ErrorAccountHierarchyDisabledReloadJob, job.ReadableCode);
						string tmpDetailsMsg = (e.Errors.Count == 0 ? null : string.Join("\n\n", e.Errors.ToArray()));
						ErrorHandler.Instance.ShowError(tmpTitle, tmpMainMsg, tmpDetailsMsg);
					}
				}
			}
		}

		public override void HandleJobClosing(Job job)
		{
			mJobsWithDisabledHierarchy.Remove(job);
			mJobsLoadingWithDisabledHierarchy.Remove(job);
			mCurrentAccountLevels.Remove(job);
			base.HandleJobClosing(job);
		}
		#endregion // >> Load & Init Methods <<

		#region >> Actions <<

		protected override List<BusinessObject> PreCreateBusinessObjects(Job job, ArrayList defaultParents,
			string columnName, ref object proposedValue, out bool aborted)
		{
			// Only code edits can change the hierarchy, so other columns skip the move check.
			if (columnName == "Code" && !OnIsMoveAllowed(job, null, proposedValue as string))
			{
				aborted = true;
				return null;
			}

			return base.PreCreateBusinessObjects(job, defaultParents, columnName, ref proposedValue, out aborted);
		}

		protected override bool PreInsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects,
			InsertActionFlags action, Hashtable userResponses)
		{
			// A single disallowed code rejects the whole insert.
			if (objects != null && objects.OfType<Account>().Any(x => !OnIsMoveAllowed(job, null, x.Code)))
			{
				return false;
			}

			return base.PreInsertBusinessObjects(job, parentObjects, objects, action, userResponses);
		}

		/// <summary>
		/// Checks whether giving an account (null for a new one) the proposed code would move it
		/// under a parent or adopt children, and asks IsMoveAllowed handlers.
		/// </summary>
		internal bool OnIsMoveAllowed(Job job, Account account, string proposedCode)
		{
			// Short-circuit: hierarchies disabled
			string separator = GetHierarchySeparator(job);
			if (string.IsNullOrEmpty(separator))
			{
				return true;
			}

			// Short-circuit: no proposed change
			if (proposedCode == null)
			{
				return true;
			}

			// Short-circuit: proposed code is an existing account                                   
			if (GetAccount(job, proposedCode) != null)
			{
				// A code that already exists changes no parent or child links, so nothing needs
				// checking.
				return true;
			}

			// Determine possible new parent
			List<ITrackable> proposedParents = new List<ITrackable>();
			int lastSeparatorIndex = -1;
			lastSeparatorIndex = proposedCode.LastIndexOf(separator);
			if (lastSeparatorIndex > -1)
			{
				// Example with separator ".": "10.20.30" gives parent code "10.20".
				string proposedParentCode = proposedCode.Substring(0, lastSeparatorIndex);
				Account proposedParent = GetAccount(job, proposedParentCode);
				if (proposedParent != null)
				{
					proposedParents.Add(proposedParent);

					// If the account is to be moved to a parent account, check that this is allowed by the user
					if (account != null)
					{
						List<ITrackable> tempAccounts = new List<ITrackable>();
						tempAccounts.Add(account);
						if (!OnIsMoveAllowed(job, job, tempAccounts, proposedParents))
						{
							return false;
						}
					}
				}
			}

			// Determine possible children
			string childPrefix = proposedCode + separator;
			List<ITrackable> proposedChildren = (from x in GetBusinessObjects(job).OfType<Account>()
												 let childCode = x.Code
												 where childCode.Length > childPrefix.Length
													&& childCode.Substring(0, childPrefix.Length) == childPrefix
													&& childCode.IndexOf(separator, childPrefix.Length) < 0
												 select (ITrackable)x).ToList();
			if (proposedChildren.Count > 0)
			{
				// Need to sort in order to ensure existing children order is kept in order
				proposedChildren.Sort();

				// If the account is to be moved to a child account, check that this is allowed by the user
				if (account != null)
				{
					List<ITrackable> tempAccounts = new List<ITrackable>();
					tempAccounts.Add(account);
					if (!OnIsMoveAllowed(job, job, proposedChildren, tempAccounts))
					{
						return false;
					}
				}

				// If the account is to be added/re-parented with children, check that this is allowed by the user
				if (proposedParents.Count > 0 && !OnIsMoveAllowed(job, job, proposedChildren, proposedParents))
				{
					return false;
				}
			}

			// All checked out
			return true;
		}

		/// <summary>
		/// With no handlers attached every move is allowed; errors are shown only when the user can
		/// interact.
		/// </summary>
		internal bool OnIsMoveAllowed(Job srcJob, Job dstJob, IEnumerable<ITrackable> accounts, IEnumerable<ITrackable> parents)
		{
			if (IsMoveAllowed != null)
			{
				IsMoveAllowedEventArgs e = new IsMoveAllowedEventArgs(this, srcJob, dstJob, accounts, parents);
				IsMoveAllowed(this, e);

				// Validate move
				if (!e.IsAllowed)
				{
					if (UIHelper.IsUserInteractionAllowed && e.ErrorMessages.Any())
					{
						ErrorHandler.Instance.ShowError(UIContent.CommonValidation, string.Join("\n\n", e.ErrorMessages));
					}
					return false;
				}
			}
			return true;
		}

		internal void CacheUtilizationUpdated(Account account, bool recalcQuantity, bool recalcIsUtilized)
		{
			// A call with both flags false records nothing, so no empty entry is created.
			if (!(recalcQuantity || recalcIsUtilized))
			{
				return;
			}

			// mPendingUtilizationUpdates[job][account] => {flagRecalcQty, flagRecalcIsUtilized}
			Dictionary<Account, bool[]> jobUpdates;
			if (!mPendingUtilizationUpdates.TryGetValue(account.JobAttachedTo, out jobUpdates))
			{
				jobUpdates = new Dictionary<Account, bool[]>();
				mPendingUtilizationUpdates.Add(account.JobAttachedTo, jobUpdates);
			}

			bool[] accountUpdates;
			if (!jobUpdates.TryGetValue(account, out accountUpdates))
			{
				accountUpdates = new bool[2];
				jobUpdates.Add(account, accountUpdates);
			}

			// Note that setting the flag to TRUE is not the same as overriding the flag to FALSE.
			// The value of accountUpdates[x] between all attached delegates should be the result 
			// of a logical OR between all the values set.
			if (recalcQuantity)
			{
				accountUpdates[0] = true;
			}
			if (recalcIsUtilized)
			{
				accountUpdates[1] = true;
			}
		}

		protected override void EndBatchOperationEx(Job job)
		{
			if (mJobsToUpdateHierarchy.Contains(job))
			{
				// Removed before the update runs, so its own nested batch does not schedule the
				// job again.
				mJobsToUpdateHierarchy.Remove(job);
				UpdateHierarchyInternal(job);
			}

			// Apply any pending utilization updates
			Dictionary<Account, bool[]> jobUpdates;
			if (mPendingUtilizationUpdates.TryGetValue(job, out jobUpdates))
			{
				// Taken out of the dictionary first, so updates cached during the inner batch go
				// into a fresh entry.
				mPendingUtilizationUpdates.Remove(job);
				using (new BatchHelper(job, this))
				{
					// Update accounts in descending order
					foreach (KeyValuePair<Account, bool[]> jobUpdate in jobUpdates.OrderByDescending(x => x.Key))
					{
						Account account = jobUpdate.Key;
						bool needsUpdateQty = jobUpdate.Value[0];
						bool needsUpdateIsUtilized = jobUpdate.Value[1];
						account.OnUtilizationUpdatedInternal(needsUpdateQty, needsUpdateIsUtilized);
					}
				}
			}
		}

		public override bool IsAllowedToCloneRelation(Job job, BusinessObject bo, BusinessObject existingParent,
			string columnName)
		{
			// Break account-level hierarchies
			if (columnName == "ParentUID" || columnName == "BudgetItemUID")
			{
				return false;
			}

			return base.IsAllowedToCloneRelation(job, bo, existingParent, columnName);
		}

		#endregion // >> Actions <<

		#region >> Hierarchies <<

		public static bool IsHierarchyEnabled(Job job)
		{
			return !mInstance.mJobsWithDisabledHierarchy.Contains(job);
		}

		public static string GetHierarchySeparator()
		{
			return GetHierarchySeparator(null);
		}

		public static string GetHierarchySeparator(Job job)
		{
			// A job with the hierarchy disabled gets null, which callers treat as no hierarchy; a
			// null job ignores the disabled set.
			return ((job != null && !IsHierarchyEnabled(job)) ? null : (mHierarchySeparator ?? (mHierarchySeparator = Utility.AccountHierarchySeparator)));
		}

		public static void SetHierarchySeparator(string separator)
		{
			// Acquire a lock in order to do a mass update of all accounts in accessible jobs
			bool requestAccepted = RequestJobLock(BidMaster.StaticCode, BidMaster.StaticUID,
				UIContent.JobFactoryLockReasonUpdateAccountHierarchySeparator, false);
			if (!requestAccepted)
			{
				string errorMsg = string.Format(UIContent.JobFactoryErrorUpdateAccountCodeHierarchyUsersInSystem, Components.ProductNameEstimate);
				ErrorHandler.Instance.ShowError(errorMsg, null);
				return;
			}

			try
			{
				// Only update when there is a difference
				if (separator == GetHierarchySeparator())
				{
					// The early return still releases the lock, because the finally block runs.
					return;
				}
				
				// Save new setting
				Utility.SaveApplicationSetting(new ApplicationSetting()
				{
					Category = "Account Codes",
					Name = "AccountHierarchySeparator",
					Setting = separator
				});

				// Notify all jobs
				BusinessObjectRequestManager.RequestWork(null, GetFactory(),
					"HandleHierarchySeparatorChangedWork", null, separator ?? String.Empty);
			}
			catch (Exception e)
			{
				LogManager.Log(e);
			}
			finally
			{
				UnlockJob(BidMaster.StaticCode);
			}
		}

		private void HandleHierarchySeparatorChangedWork(string separator)
		{
			// Sets the cached separator before rebuilding every loaded job.
			mHierarchySeparator = separator;

			// Update hierarchy for all accounts (unless the hierarchy is disabled in a certain job)
			foreach (Job job in JobFactory.GetFactory().GetLoadedJobs())
			{
				UpdateHierarchyInternal(job);
			}
		}

		private static void HandleModifiedJobStateCreated(Job job, ModifiedJobState state, bool isForNewUser)
		{
			// Store hierarchy setting in modified job state of jobs that are loaded or loading
			// (loading jobs require this because their modified job state has been created before
			// JobFactory loads the data, thus it won't contain the flag)
			if (isForNewUser && job.IsLoaded && !IsHierarchyEnabled(job))
			{
				state.SetAdditionalData("IsAccountHierarchyEnabled", false);
			}
		}

		protected override void HandleJobLoadedEx(Job job, CompleteJobState jobState)
		{
			// Only an explicit false counts; a missing value leaves the hierarchy on.
			if (false.Equals(jobState.GetAdditionalData("IsAccountHierarchyEnabled")))
			{
				mJobsLoadingWithDisabledHierarchy.Add(job);
			}
		}

		internal bool IsUpdateHierarchyPending(Job job)
		{
			return mJobsToUpdateHierarchy.Contains(job);
		}

		internal void UpdateHierarchy(Job job)
		{
			if (IsBatchOperationInProgress(job))
			{
				// Wait until EndBatchOperation
				mJobsToUpdateHierarchy.Add(job);
			}
			else
			{
				// Update now
				UpdateHierarchyInternal(job);
			}
		}

		private void UpdateHierarchyInternal(Job job)
		{
			string separator = GetHierarchySeparator(job);
			using (new BatchHelper(job, this))
			{
				List<Account> accounts = GetBusinessObjects(job).OfType<Account>().ToList();
				for (int i = 0; i < accounts.Count; i++)
				{
					Account account = accounts[i];
					string code = account.Code;

					int lastSeparatorIndex = (string.IsNullOrEmpty(separator) ? -1 : code.LastIndexOf(separator));
					// An index of 0 means the code starts with the separator, which gives no
					// parent, same as no separator at all.
					if (lastSeparatorIndex < 1)
					{
						account.ParentUID = Guid.Empty;
					}
					else
					{
						string parentCode = code.Substring(0, lastSeparatorIndex);
						Account parentAccount = GetAccount(job, parentCode);
						// A parent code with no matching account leaves the account at top level.
						account.ParentUID = (parentAccount == null) ? Guid.Empty : parentAccount.UID;
					}

					// Now update hidden sort column
					account.HiddenSort = HiddenSortHelper.GetNonNumericSortableCode(code, separator);
				}
			}
		}

		public Account GetParentAccount(Job job, string code)
		{
			// The parent to fill in is the account whose code falls to the left of the lastSeparator
			// (i.e., the code string from the beginning to the char just before lastSeparator)
			Account parent = null;
			string hierarchySeparator = GetHierarchySeparator(job);
			int lastSeparator = (string.IsNullOrEmpty(hierarchySeparator) ? -1 : code.LastIndexOf(hierarchySeparator));
			// Same rule as UpdateHierarchyInternal: a separator at index 0 gives no parent.
			if (lastSeparator > 0)
			{
				// Code has a parent at the level to the left of the hierarchy separator
				string parentCode = code.Substring(0, lastSeparator);

				// Return that account
				parent = GetAccount(job, parentCode);
			}

			return parent;
		}

		internal Quantity OnCalculateAccountQuantity(Account account, UnitOfMeasure accountUnit,
			string accountyQuantityColumnName, out bool hasMismatchedUnits)
		{
			// Throws if no handler is attached to CalculateAccountQuantity.
			return CalculateAccountQuantity(account, accountUnit, accountyQuantityColumnName, out hasMismatchedUnits);
		}

		#endregion // >> Hierarchies <<

		#region >> Cloning & Serialization <<

		/// <summary>
		/// Gets the type of operations allowed by the factory for the specified (source, target) combination.
		/// Returns <see langword="InsertActionFlags.None" /> otherwise.
		/// </summary>
		/// <param name="job">The <see cref="Job" /> object containing the objectcs to be cloned/referenced.</param>
		/// <param name="source">The source object.</param>
		/// <param name="dest">The destination object.</param>
		/// <returns></returns>
		/// <seealso cref="InsertActionFlags"/>
		public override InsertActionFlags GetAllowedInsertAction(Job job, object source, object dest)
		{
			InsertActionFlags action = InsertActionFlags.None;
			if (source is Account)
			{
				// Same job means reference; a different job means clone.
				if (((Account)source).JobAttachedTo == job)
				{
					// Default action when both source and target are in the same job is referencing
					action = InsertActionFlags.ByReference;
				}
				else
				{
					// Default action when source and target come from different jobs is cloning
					action = InsertActionFlags.Clone;
				}

				// IMPORTANT: Deep-copying should never happen in Account factory (money, money...)
			}

			return action;
		}

		public override ArrayList ProcessDragDrop(DragDropData dragDropData)
		{
			return InsertBusinessObjects(
				dragDropData.Job,
				dragDropData.ParentBusinessObjects,
				dragDropData.BusinessObjects,
				dragDropData.InsertAction,
				false);
		}

		protected override ArrayList InsertBusinessObjects(Job job, ArrayList parentObjects, ArrayList objects,
			InsertActionFlags action, Hashtable userResponses)
		{
			object dstObject = null;

			// Clone objects
			ArrayList sequentialAccounts = new ArrayList();
			// Grouping the clones in one batch lets the pending hierarchy and use updates run once
			// at the end.
			BeginBatchOperation(job);
			foreach (object srcItem in objects)
			{
				// Only accounts are supported in this operation
				if (srcItem is Account)
				{
					// Clone: Copy/paste account object to destination job
					dstObject = ((Account)srcItem).CloneTo(job, ((action & InsertActionFlags.Clone) > 0));

					if (dstObject != null)
					{
						sequentialAccounts.Add(dstObject);
					}
				}
			}
			EndBatchOperation(job);

			// Return list
			return sequentialAccounts;
		}

		#endregion // >> Cloning & Serialization <<

		#region >> UI Methods <<
		#endregion // >> UI Methods <<

		#region >> Import/Export Section <<
		#endregion // >> Import/IXport Section <<

		#region >> Properties <<

		public override bool MultipleBusinessObjectsUsePrimaryKey
		{
			get
			{
				return true;
			}
		}

		#endregion // >> Properties <<


		protected override void UpgradeData(Job job, string originalVersionNumber, bool isInternalRelease, DataTable table)
		{
			#region 2004.1 Upgrade
			// Because of some very poor setting of the unit of measure, it is possible that the unit 
			// of measure is null when it should have some value.  So reupdate the value.
			if (BidBuildVersion.IsVersionOlder(originalVersionNumber, "2004.1"))
			{
				// Looked up at most once, on the first row that lacks a unit.
				Guid UM_EACH_UID = Guid.Empty;
				DataTable ums = table.DataSet.Tables["UnitsOfMeasure"];
				string defaultUMColumnName = UnitOfMeasureColumnName;
				string defaultAltUMColumnName = AlternateUnitOfMeasureColumnName;
				// pre-2004.1, Units were stored via UID, After converting them to Unit Codes, the datatable column name changed.
				string storedUMColumnName = GetStoredUnitOfMeasureColumnName(originalVersionNumber); 

				if (!table.Columns.Contains(storedUMColumnName))
				{
					storedUMColumnName = null;
				}

				foreach (DataRow row in table.Rows)
				{
					if (row.RowState != DataRowState.Detached && row.RowState != DataRowState.Deleted)
					{
						#region Model-Based Checking
						Guid UM_UID = DataAccessManager.GetSafeDbGuid(row[defaultUMColumnName]);
						if (UM_UID == Guid.Empty)
						{
							if (UM_EACH_UID == Guid.Empty)
							{
								// Throws if the UnitsOfMeasure table has no row named 'Each'.
								UM_EACH_UID = (Guid) ums.Select("Name='Each'")[0]["UID"];
							}
							UM_UID = UM_EACH_UID;

							row[defaultUMColumnName] = UM_UID;
							// A missing main unit resets the alternate unit to the same value.
							row[defaultAltUMColumnName] = UM_UID;
						}
						if (DataAccessManager.GetSafeDbGuid(row[defaultAltUMColumnName]) == Guid.Empty)
						{
							// A row with a unit but no alternate takes that unit's default
							// alternate.
							row[defaultAltUMColumnName] = (Guid)ums.Select("UID='" + UM_UID + "'")[0]["DefaultAlternateUID"];
						}
						if (storedUMColumnName != null)
						{
							if (DataAccessManager.GetSafeDbGuid(row[storedUMColumnName]) == Guid.Empty)
							{
								row[storedUMColumnName] = UM_UID;
							}
						}
						#endregion
					}
				}
			}
			#endregion
		}
		#endregion // Instance Methods
	}

	#endregion // Account Factory
}
