using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TalvoNix.CommonLogging;
using TalvoNix.CommonStrings;
using TalvoNix.DataAccess;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.PayItemServices;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;

namespace TalvoNix.JobProgressServices
{
	/// <summary>
	/// Provides publishing and unpublishing methods that interact with the Timesheet Warehouse.
	/// </summary>
	public class TimesheetPublisher
	{
		/// <summary>
		/// Shows the list of jobs and lets the user choose which jobs to publish to the Timesheet Warehouse, then publishes them.
		/// </summary>
		public static void PublishToWarehouse( Form actionParentForm )
		{
			Job sessionJob = JobFactory.LibraryJob;
			if( sessionJob != null )
			{
				JobRegisterDialog.SummaryOfPurpose = UIContent.TimesheetPublisherPromptSelectJob;
				try
				{
					JobRegisterDialog reg = ( JobRegisterDialog )DialogManager.Instance.ShowSelectionRegisterDialog(
						( Job )BidMaster.Instance,
						JobFactory.GetFactory(), true, actionParentForm );

					if( reg != null && !reg.Cancelled && 0 < reg.SelectedRows.Length )
					{
						// With more than one job selected, the user must confirm first; declining
						// publishes nothing.
						if( reg.SelectedRows.Length > 1 && !BusinessObjectManager.Instance.GetConfirmationFromUser( "ConfirmPublishMultipleJobs", UIContent.PublishMultipleJobs, null, false, true ) )
						{
							return;
						}

						//save once before starting
						bool endSave = ( sessionJob.IsLoaded == false ) || sessionJob.IsJobDirty;
						sessionJob.Save( endSave );
						List<string> errorMessages = new List<string>();
						List<string> upgradeRequired = new List<string>();
						ArrayList publishedJobs = new ArrayList();

						foreach( Job selectedJob in reg.SelectedRows )
						{
							string jobCode = selectedJob.Code;
							Guid jobUID = selectedJob.UID;
							// A job that needs an upgrade is skipped and reported at the end
							// instead of being published.
							if( selectedJob.IsUpgradeNeeded )
							{
								upgradeRequired.Add( jobCode );
								continue;
							}

							if( selectedJob.IsLoaded )
							{
								bool saveJob = false;
								// A dirty job is saved only if the user answers Yes; otherwise its
								// stored state is what gets published.
								if( selectedJob.IsJobDirty )
								{
									if( Utility.MessageBoxShow( actionParentForm, string.Format( UIContent.TimesheetPublishToWarehouseJobDirty, jobCode ), UIContent.WarningMessage, MessageBoxButtons.YesNo ) == DialogResult.Yes )
									{
										saveJob = true;
									}
								}

								// Offering change tracking requires the Professional module and a
								// job that can track but is not yet tracking.
								if( SecurityManager.Instance.HasModule( ModuleFlags.Professional ) )
								{
									if( selectedJob.CanTrackChanges && !selectedJob.IsTrackingChanges )
									{
										//job is not tracking changes
										if( DialogResult.Yes == Utility.MessageBoxShow( actionParentForm, string.Format( UIContent.TimesheetPublishToWarehouseJobNotTrackingChanges, jobCode ),
											UIContent.TimesheetPublisherPromptTrackChanges, MessageBoxButtons.YesNo ) )
										{
											AddCutLogFactory.GetFactory().SetTrackingChanges( selectedJob, true );
										}
									}
								}

								// The save comes after tracking may have been switched on, so that
								// change is saved with it.
								if( saveJob )
								{
									selectedJob.Save( true );
								}
							}

							bool canPublish = true;
							bool refreshExistingTimesheets = false;

							// The status supplies both the conflict flags and the resource codes
							// already in the warehouse for this job.
							PublishedJobStatus status = TimesheetServer.Instance.GetJobStatus( jobCode, jobUID, true );

							// A job-code conflict blocks publishing this job, but the loop
							// continues with the rest.
							if( status.IsJobCodeConflict )
							{
								canPublish = false;
								Utility.MessageBoxShow( actionParentForm,
									string.Format( UIContent.TimesheetPublishToWarehouseJobExists, jobCode, jobCode ),
									UIContent.WarningMessage, MessageBoxButtons.OK );
							}
							else if( status.IsTimesheetExistForJobCode )
							{

								using( TimesheetsExistJobForm tsExistJob = new TimesheetsExistJobForm( jobCode, true ) )
								{
									if( tsExistJob.ShowDialog( actionParentForm ) == DialogResult.OK )
									{
										// Existing timesheets are refreshed only when the user
										// confirms the dialog with refresh selected; cancelling
										// still lets the job publish.
										refreshExistingTimesheets = tsExistJob.IsRefreshSelected;
									}
								}
								DialogManager.Instance.RefreshMainMdiWindow();

							}

							if( canPublish )
							{
								Dictionary<string, string> resourceCodeHash = ( Dictionary<string, string> )BusinessObjectFactory.RequestWork( new Job[ 0 ], typeof( TimesheetPublisher ), "GetResourceDescriptionsByCodeDirect", true, true,
									"Get Resource Codes", jobCode );

								string[] oldResources = status.ResourceCodes;
								Dictionary<string, string> newResourceCodes = new Dictionary<string, string>();

								foreach( KeyValuePair<string, string> resourceInfo in resourceCodeHash )
								{
									// Array.BinarySearch needs oldResources sorted with the same
									// ordering as the keys; any code missing from it is a resource
									// the warehouse has not seen for this job.
									if( Array.BinarySearch( oldResources, resourceInfo.Key ) < 0 )
									{
										newResourceCodes[ resourceInfo.Key ] = resourceInfo.Value;
									}
								}

								// New resources must be accepted by the user; cancelling that
								// dialog skips this job.
								if( newResourceCodes.Count > 0 )
								{
									using( PublishJobExtraResourcesForm form = new PublishJobExtraResourcesForm( jobCode, newResourceCodes ) )
									{
										canPublish = ( form.ShowDialog( actionParentForm ) == DialogResult.OK );
									}
								}
							}

							if( canPublish )
							{
								// Tracking by account publishes accounts; otherwise cost items are
								// published, optionally keyed by phase code.
								bool useAccounts = selectedJob.IsTrackingByAccount;
								bool isUsingPhaseCodes = selectedJob.IsUsingPhaseCodes;
								ArrayList allItems = null;
								if( useAccounts )
								{
									allItems = ( ArrayList ) BusinessObjectFactory.RequestWork( new Job[ 0 ], typeof( TimesheetPublisher ), "GetAccountPhaseCodesDirect", true, true,
										"Get Phase Codes", jobCode );
								}
								else
								{
									allItems = ( ArrayList ) BusinessObjectFactory.RequestWork( new Job[ 0 ], typeof( TimesheetPublisher ), "GetCostItemPhaseCodesDirect", true, true,
										"Get Phase Codes", jobCode, isUsingPhaseCodes );
								}

								// A job with no accounts or cost items is not published and is
								// reported as an error instead.
								if( allItems != null && 0 < allItems.Count )
								{
									PublishedJobFactory.PublishedJobInfo info = new PublishedJobFactory.PublishedJobInfo();
									info.Code = jobCode;
									info.Description = selectedJob.Description;
									info.IsTrackingByAccount = useAccounts;
									info.IsUsingPhaseCodes = isUsingPhaseCodes;
									info.UID = jobUID;
									info.PublishedCostItemInfos = allItems;
									info.PublishedCurrencyInfos = ( ArrayList ) BusinessObjectFactory.RequestWork( new Job[ 0 ], typeof( TimesheetPublisher ), "GetCurrenciesDirect", true, true,
										"Get Currencies", jobCode );
									info.RefreshExistingTimesheets = refreshExistingTimesheets;
									publishedJobs.Add( info );
								}
								else
								{
									errorMessages.Add( string.Format( UIContent.TimesheetPublishToWarehouseJobNoItems, jobCode, useAccounts ?
										UIContent.TimesheetPublisherNoAccounts : UIContent.TimesheetPublisherNoCostItems ) );
								}
							} //canPublish

						} //each selected job

						if( upgradeRequired.Count > 0 )
						{
							upgradeRequired.Sort();
							foreach( string jobWithError in upgradeRequired )
							{
								// Each insert goes to index 0, so these messages come before the
								// no-items messages and end up in reverse sorted order: sorted
								// codes A, B, C appear as C, B, A.
								errorMessages.Insert( 0, string.Format( UIContent.JobUpgradeRequired, jobWithError, CommonStrings.Tokens.Components.ProductNameEstimate ) );
							}
						}

						// All gathered jobs go to the warehouse in a single call, after every
						// per-job prompt is done.
						if( publishedJobs.Count > 0 )
						{
							TimesheetServer.Instance.PublishJobs( publishedJobs );

							//save the library job, since publishing the job can change job classifications
							endSave = ( sessionJob.IsLoaded == false ) || sessionJob.IsJobDirty;
							sessionJob.Save( endSave );

							//BID-16191 - send a notification request to the host warehouse, if running, that one or more resources have changed in the local job
							TimesheetServer.Instance.RefreshHistoricTimesheets( publishedJobs );

							//BID-1247 We need to get the warehouse to update the list of published jobs (used in system actions, for example)
							BusinessObjectRequestManager.BeginSendJobsPublishedNotification( publishedJobs );
						}

						if( errorMessages.Count > 0 )
						{
							// Upgrade and no-item messages are shown together, one per line.
							string msg = string.Join( Environment.NewLine, errorMessages );
							ErrorHandler.Instance.ShowError( UIContent.Error, UIContent.TimesheetPublishToWarehouseJobNoItemsError, msg );
						}
					}
				}
				catch( Exception exc )
				{
					LogManager.Log( exc );
					ErrorHandler.Instance.ShowError( UIContent.OperationAborted, UIContent.TimesheetPublishToWarehouseException, exc.Message );
				}
				finally
				{
					// The purpose text is a static on the dialog, so it is reset on every exit
					// path, including the early return.
					JobRegisterDialog.SummaryOfPurpose = string.Empty;
				}
			}
		} //PublishToWarehouse

		#region Calls to other threads

		#region Get Cost Item Phase Codes Direct

		/// <summary>
		/// Requested as work by the publisher; hands the actual database access to the data layer.
		/// </summary>
		/// <returns></returns>
		static ArrayList GetCostItemPhaseCodesDirect( string jobCode, bool isUsingPhaseCodes )
		{
			return ( ArrayList ) DataAccessManager.RequestDatabaseWork( typeof( TimesheetPublisher ), "GetCostItemPhaseCodesDirectWork", new object[] { jobCode, isUsingPhaseCodes } );
		} //GetCostItemPhaseCodesDirect

		static ArrayList GetAccountPhaseCodesDirect( string jobCode )
		{
			return ( ArrayList ) DataAccessManager.RequestDatabaseWork( typeof( TimesheetPublisher ), "GetAccountPhaseCodesDirectWork", new object[] { jobCode } );
		} //GetAccountPhaseCodesDirect

		static ArrayList GetCurrenciesDirect( string jobCode )
		{
			return ( ArrayList ) DataAccessManager.RequestDatabaseWork( typeof( TimesheetPublisher ), "GetCurrenciesDirectWork", new object[] { jobCode } );
		} //GetCurrenciesDirect


		#endregion

		/// <summary>
		/// Makes the actual call to the database to retrieve all the cost items published to the warehouse.
		/// </summary>
		/// <param name="jobCode">The job code to which the connection should be made.</param>
		/// <returns>An ArrayList of CostItemInfo's that describe every cost item.</returns>
		static ArrayList GetCostItemPhaseCodesDirectWork( string jobCode, bool isUsingPhaseCodes )
		{
			ArrayList rateIndices = new ArrayList();
			ArrayList allItems = new ArrayList();

			// The connection is always returned through CloseDatabaseConnection in the finally
			// block.
			SqlConnection conn = DataAccessManager.GetDatabaseConnection( jobCode, true, false );
			try
			{
				string whereClause = "";
				string jobOrderBy = "CI.HiddenSort";
				// With phase codes, items without a phase code are left out and the rows are
				// ordered by phase code; otherwise they are ordered by HiddenSort.
				if( isUsingPhaseCodes )
				{
					whereClause = "CI.PhaseCode IS NOT NULL AND";
					jobOrderBy = "CI.PhaseCode";
				}
				using( SqlCommand command = DataAccessManager.CreateSqlCommand( string.Format( "SELECT CI.WbsCode,CI.PhaseCode,CI.DefaultAccountUID,CI.PayItemUID,CI.Start,CI.EarlyStart,CI.LateStart,CI.ActualStart,CI.Description," +
					"CI.TakeoffQuantity,CI.LaborEquipmentTotalCost,BI.CurrentTotalCost,BI.CurrentManHours,BI.CurrentUnitCost,BI.CurrentQuantity,CI.UnitOfMeasureUID,CI.UID," +
					"CI.UserTag1UID,CI.UserTag2UID,CI.UserTag3UID,CI.UserTag4UID,CI.UserTag5UID,CI.UserTag6UID,CI.UserTag7UID,CI.UserTag8UID,CI.UserTag9UID,CI.UserTag10UID," +
					"CI.UserTag11UID,CI.UserTag12UID,CI.UserTag13UID,CI.UserTag14UID,CI.UserTag15UID,CI.CurrencyUID,CI.HiddenSort FROM CostItems CI LEFT OUTER JOIN CostItemBudgetItems BI ON CI.UID=BI.CostItemUID " +
					"WHERE {0} IsCBSItem = 1 AND PredefinedID <> 1 ORDER BY {1}", whereClause, jobOrderBy ), conn ) )
				{
					using( SqlDataReader reader = command.ExecuteReader() )
					{
						while( reader.Read() )
						{
							PublishedJobFactory.PublishedCostItemInfo info = new PublishedJobFactory.PublishedCostItemInfo();
							int i = 0;
							// The index i must advance in exactly the order of the SELECT column
							// list; adding, removing or moving a column shifts every value read
							// after it.
							info.WbsCode = DataAccessManager.GetSafeDbString( reader.GetValue( i++ ) );
							string phaseCode = DataAccessManager.GetSafeDbString( reader.GetValue( i++ ) );
							if( isUsingPhaseCodes )
							{
								info.PhaseCode = phaseCode;
							}
							else
							{
								// Without phase codes, the WBS code is used as the phase code.
								info.PhaseCode = info.WbsCode;
							}
							info.AccountCode = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.PayItemNumber = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.StartDate = GetDate( reader.GetValue( i++ ) );
							info.EarlyStartDate = GetDate( reader.GetValue( i++ ) );
							info.LateStartDate = GetDate( reader.GetValue( i++ ) );
							info.ActualStartDate = GetDate( reader.GetValue( i++ ) );
							info.Description = DataAccessManager.GetSafeDbString( reader.GetValue( i++ ) );
							info.IsCostItem = true;
							info.PlannedQuantity = DataAccessManager.GetSafeDbDouble( reader.GetValue( i++ ) );
							info.PlannedLaborEquipmentTotalCost = DataAccessManager.GetSafeDbDouble( reader.GetValue( i++ ) );
							info.CurrentBudgetTotalCost = DataAccessManager.GetSafeDbDouble( reader.GetValue( i++ ) );
							info.CurrentBudgetManHours = DataAccessManager.GetSafeDbDouble( reader.GetValue( i++ ) );
							info.CurrentBudgetUnitCost = DataAccessManager.GetSafeDbDouble( reader.GetValue( i++ ) );
							info.CurrentBudgetQuantity = DataAccessManager.GetSafeDbDouble( reader.GetValue( i++ ) );
							// The unit-of-measure UID goes into rateIndices rather than onto the
							// item, so rateIndices[n] belongs to allItems[n]; both lists must grow
							// together, one entry per row.
							rateIndices.Add( DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ) );
							info.ItemUID = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) );
							info.Tag1 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag2 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag3 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag4 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag5 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag6 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag7 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag8 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag9 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag10 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag11 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag12 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag13 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag14 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Tag15 = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							info.Currency = DataAccessManager.GetSafeDbGuid( reader.GetValue( i++ ) ).ToString();
							// With phase codes, the query orders by PhaseCode and the last column
							// is HiddenSort, so HiddenSort2 keeps the original order within a
							// phase code. Without them, both sort keys are the HiddenSort value.
							if( isUsingPhaseCodes ) //BID-9790 implemented Grid ProgressSortOption for warehouse job
							{
								info.HiddenSort = info.PhaseCode;
								info.HiddenSort2 = DataAccessManager.GetSafeDbString( reader.GetValue( i++ ) );
							}
							else
							{
								info.HiddenSort = DataAccessManager.GetSafeDbString( reader.GetValue( i++ ) );
								info.HiddenSort2 = info.HiddenSort;
							}

							allItems.Add( info );
						} //read all rows
						// The reader must be closed before the lookups below run further commands
						// on the same connection.
						reader.Close();
					}
				}

				//now look up foreign references that need an extra select statement
				using( SqlCommand payItemLookupCommand = DataAccessManager.CreateSqlCommand( "SELECT LineID FROM PayItems WHERE UID=@UID", conn ) )
				{
					// One parameterised command per table is created once and reused for every
					// item.
					payItemLookupCommand.Parameters.Add( "@UID", SqlDbType.UniqueIdentifier, 16 );
					using( SqlCommand currencyLookupCommand = DataAccessManager.CreateSqlCommand( "SELECT Code FROM Accounts WHERE UID=@UID", conn ) )
					{
						currencyLookupCommand.Parameters.Add( "@UID", SqlDbType.UniqueIdentifier, 16 );
						using( SqlCommand umLookupCommand = DataAccessManager.CreateSqlCommand( "SELECT Name FROM Currencies WHERE UID=@UID", conn ) )
						{
							umLookupCommand.Parameters.Add( "@UID", SqlDbType.UniqueIdentifier, 16 );
							using( SqlCommand tagLookupCommand = DataAccessManager.CreateSqlCommand( "SELECT Code FROM UserTags WHERE UID=@UID", conn ) )
							{
								tagLookupCommand.Parameters.Add( "@UID", SqlDbType.UniqueIdentifier, 16 );
								int rateIndex = 0;
								foreach( PublishedJobFactory.PublishedCostItemInfo entry in allItems )
								{
									// This must run while PayItemNumber still holds the pay item's
									// GUID text, because the next line replaces it with the
									// looked-up LineID.
									entry.IsTimeAndExpensesItem = IsTimeExpensesItem( conn, new Guid( entry.PayItemNumber ) );
									entry.PayItemNumber = LookUpForeignObject( payItemLookupCommand, entry.PayItemNumber );
									entry.AccountCode = LookUpForeignObject( currencyLookupCommand, entry.AccountCode );
									entry.Currency = LookUpForeignObject( umLookupCommand, entry.Currency );
									double factor;
									// rateIndex walks rateIndices in step with allItems. The
									// factor is 1 when the item has no unit or no matching row.
									// For quantity 120 and factor 12, the quantity becomes 10 and
									// a unit cost of 5 becomes 60, so the total cost is unchanged.
									entry.PlannedUM = LookUpUnitOfMeasure( conn, ( Guid ) rateIndices[ rateIndex++ ], out factor );
									entry.PlannedQuantity /= factor;
									entry.CurrentBudgetQuantity /= factor;
									entry.CurrentBudgetUnitCost *= factor;
									entry.Tag1 = LookUpForeignObject( tagLookupCommand, entry.Tag1 );
									entry.Tag2 = LookUpForeignObject( tagLookupCommand, entry.Tag2 );
									entry.Tag3 = LookUpForeignObject( tagLookupCommand, entry.Tag3 );
									entry.Tag4 = LookUpForeignObject( tagLookupCommand, entry.Tag4 );
									entry.Tag5 = LookUpForeignObject( tagLookupCommand, entry.Tag5 );
									entry.Tag6 = LookUpForeignObject( tagLookupCommand, entry.Tag6 );
									entry.Tag7 = LookUpForeignObject( tagLookupCommand, entry.Tag7 );
									entry.Tag8 = LookUpForeignObject( tagLookupCommand, entry.Tag8 );
									entry.Tag9 = LookUpForeignObject( tagLookupCommand, entry.Tag9 );
									entry.Tag10 = LookUpForeignObject( tagLookupCommand, entry.Tag10 );
									entry.Tag11 = LookUpForeignObject( tagLookupCommand, entry.Tag11 );
									entry.Tag12 = LookUpForeignObject( tagLookupCommand, entry.Tag12 );
									entry.Tag13 = LookUpForeignObject( tagLookupCommand, entry.Tag13 );
									entry.Tag14 = LookUpForeignObject( tagLookupCommand, entry.Tag14 );
									entry.Tag15 = LookUpForeignObject( tagLookupCommand, entry.Tag15 );
								} //each item
							}
						}
					}
				}
			}
			finally
			{
				DataAccessManager.CloseDatabaseConnection( conn );
			}

			return allItems;
		} //GetCostItemPhaseCodesDirectWork

		/// <summary>
		/// Takes a command that has provide a SELECT Name FROM Table WHERE UID=@UID command
		/// and a GUID that should be supplied to the command. If the GUID is not valid
		/// it returns the empty string. Otherwise it loads the command with the GUID and returns
		/// its result (which is expected to be a string).
		/// </summary>
		/// <param name="command">An SQL command specifying a query to the item with the GUID.</param>
		/// <param name="keyAsString">A GUID that is the key to send to the command.</param>
		/// <returns></returns>
		static string LookUpForeignObject( SqlCommand command, string keyAsString )
		{
			// keyAsString must be GUID text; new Guid throws on anything else, which aborts the
			// whole read. Empty-GUID text yields an empty result.
			Guid foreignKey = new Guid( keyAsString );
			return LookUpForeignObject( command, foreignKey );
		} //end LookupForeignObject( command, keyAsString )

		/// <summary>
		/// Takes a command that has provide a SELECT Name FROM Table WHERE UID=@UID command
		/// and a GUID that should be supplied to the command. If the GUID is not valid
		/// it returns the empty string. Otherwise it loads the command with the GUID and returns
		/// its result (which is expected to be a string).
		/// </summary>
		/// <param name="command">An SQL command specifying a query to the item with the GUID.</param>
		/// <param name="key">A GUID that is the key to send to the command.</param>
		/// <returns></returns>
		static string LookUpForeignObject( SqlCommand command, Guid key )
		{
			string foreignValue = string.Empty;
			if( key != Guid.Empty )
			{
				// The command is reused for many keys, so only the single parameter's value is
				// replaced each time.
				command.Parameters[ 0 ].Value = key;
				using( SqlDataReader reader = command.ExecuteReader() )
				{
					// When no row matches, an empty string is returned rather than an error.
					if( reader.Read() )
					{
						foreignValue = DataAccessManager.GetSafeDbString( reader.GetValue( 0 ) );
					}
				}
			}
			return foreignValue;
		} //end LookupForeignObject( command, key )

		/// <summary>
		/// Takes the connection and the unit of measure's UID and returns the unit's name, passing back its factor.
		/// </summary>
		/// <returns></returns>
		static string LookUpUnitOfMeasure( SqlConnection conn, Guid unitOfMeasureUID, out double factor )
		{
			string umName = string.Empty;
			factor = 1;
			if( unitOfMeasureUID != Guid.Empty )
			{
				using( SqlCommand unitLookupCommand = DataAccessManager.CreateSqlCommand( "SELECT Name, Factor FROM UnitsOfMeasure WHERE UID=@UID", conn ) )
				{
					unitLookupCommand.Parameters.Add( "@UID", SqlDbType.UniqueIdentifier, 16 );
					unitLookupCommand.Parameters[ 0 ].Value = unitOfMeasureUID;
					using( SqlDataReader reader = unitLookupCommand.ExecuteReader() )
					{
						if( reader.Read() )
						{
							umName = DataAccessManager.GetSafeDbString( reader.GetValue( 0 ) );
							factor = DataAccessManager.GetSafeDbDouble( reader.GetValue( 1 ) );
						}
					}
				}
			}

			return umName;
		} //LookUpUnitOfMeasure

		/// <summary>
		/// Takes a database connection and the parameters to a command and returns whether the payitem is a time and expenses item or not.
		/// </summary>
		/// <returns></returns>
		static bool IsTimeExpensesItem( SqlConnection conn, Guid payItemUID )
		{
			// Only pay items whose payment method's TypeName equals the time-and-expenses type
			// name count; a missing pay item, method or row all give false.
			if( payItemUID != Guid.Empty )
			{
				Guid payMethodUID = Guid.Empty;
				using( SqlCommand payLookupCommand = DataAccessManager.CreateSqlCommand( "SELECT PaymentMethodUID FROM PayItems WHERE UID=@UID", conn ) )
				{
					payLookupCommand.Parameters.Add( "@UID", SqlDbType.UniqueIdentifier, 16 );
					payLookupCommand.Parameters[ 0 ].Value = payItemUID;
					using( SqlDataReader reader = payLookupCommand.ExecuteReader() )
					{
						if( reader.Read() )
						{
							payMethodUID = DataAccessManager.GetSafeDbGuid( reader.GetValue( 0 ) );
						}
					}
				}
				if( payMethodUID != Guid.Empty )
				{
					using( SqlCommand paymentLookupMethodCommand = DataAccessManager.CreateSqlCommand( "SELECT TypeName FROM PaymentMethod WHERE UID=@UID", conn ) )
					{
						paymentLookupMethodCommand.Parameters.Add( "@UID", SqlDbType.UniqueIdentifier, 16 );
						paymentLookupMethodCommand.Parameters[ 0 ].Value = payMethodUID;
						using( SqlDataReader reader = paymentLookupMethodCommand.ExecuteReader() )
						{
							if( reader.Read() )
							{
								return object.Equals( DataAccessManager.GetSafeDbString( reader.GetValue( 0 ) ), PaymentMethod.TimeAndExpensesTypeName );
							}
						}
					}
				}
			}
			return false;
		} //IsTimeExpensesItem

		/// <summary>
		/// Makes the actual call to the database to retrieve all the accounts published to the warehouse.
		/// </summary>
		/// <param name="jobCode">The job code to which the connection should be made.</param>
		/// <returns>An ArrayList of CostItemInfo's that describe every account.</returns>
		static ArrayList GetAccountPhaseCodesDirectWork( string jobCode )
		{
			ArrayList rateIndices = new ArrayList();
			ArrayList allItems = new ArrayList();

			SqlConnection conn = DataAccessManager.GetDatabaseConnection( jobCode, true, false );
			try
			{
				using( SqlCommand command = DataAccessManager.CreateSqlCommand(
					"SELECT A.Code,A.Description,A.Quantity,A.UnitOfMeasureUID,A.UID,A.UserTag1UID,A.UserTag2UID,A.UserTag3UID,A.CurrencyUID," +
					"BI.CurrentTotalCost,BI.CurrentManHours,BI.CurrentUnitCost,BI.CurrentQuantity " +
					"FROM Accounts A LEFT OUTER JOIN AccountBudgetItems BI ON A.UID=BI.AccountUID " +
					"ORDER BY A.Code" , conn ) )
				{
					using( SqlDataReader reader = command.ExecuteReader() )
					{
						while( reader.Read() )
						{
							PublishedJobFactory.PublishedCostItemInfo info = new PublishedJobFactory.PublishedCostItemInfo();
							// For an account, its code serves as WBS code, phase code and account
							// code.
							info.WbsCode = info.PhaseCode = info.AccountCode = DataAccessManager.GetSafeDbString( reader.GetValue( 0 ) );
							info.PayItemNumber = string.Empty;
							info.Description = DataAccessManager.GetSafeDbString( reader.GetValue( 1 ) );
							info.IsCostItem = false;
							info.IsTimeAndExpensesItem = false;
							info.PlannedQuantity = DataAccessManager.GetSafeDbDouble( reader.GetValue( 2 ) );
							info.PlannedLaborEquipmentTotalCost = 0;
							rateIndices.Add( DataAccessManager.GetSafeDbGuid( reader.GetValue( 3 ) ) );
							info.ItemUID = DataAccessManager.GetSafeDbGuid( reader.GetValue( 4 ) );
							info.Tag1 = DataAccessManager.GetSafeDbGuid( reader.GetValue( 5 ) ).ToString();
							info.Tag2 = DataAccessManager.GetSafeDbGuid( reader.GetValue( 6 ) ).ToString();
							info.Tag3 = DataAccessManager.GetSafeDbGuid( reader.GetValue( 7 ) ).ToString();
							// Accounts carry only three tags, so tags 4 to 15 are blanked rather
							// than left unset.
							info.Tag4 = info.Tag5 = info.Tag6 = info.Tag7 = info.Tag8 = info.Tag9 = info.Tag10 = info.Tag11 = info.Tag12 = info.Tag13 = info.Tag14 = info.Tag15 = string.Empty;
							info.Currency = DataAccessManager.GetSafeDbGuid( reader.GetValue( 8 ) ).ToString();
							info.CurrentBudgetTotalCost = DataAccessManager.GetSafeDbDouble( reader.GetValue( 9 ) );
							info.CurrentBudgetManHours = DataAccessManager.GetSafeDbDouble( reader.GetValue( 10 ) );
							info.CurrentBudgetUnitCost = DataAccessManager.GetSafeDbDouble( reader.GetValue( 11 ) );
							info.CurrentBudgetQuantity = DataAccessManager.GetSafeDbDouble( reader.GetValue( 12 ) );
							info.HiddenSort = info.PhaseCode;

							allItems.Add( info );
						} //read all rows
						// The reader is closed before the per-item lookups reuse this connection.
						reader.Close();
					}
				}

				//now look up foreign references that need an extra select statement
				using( SqlCommand currencyLookupCommand = DataAccessManager.CreateSqlCommand( "SELECT Name FROM Currencies WHERE UID=@UID", conn ) )
				{
					currencyLookupCommand.Parameters.Add( "@UID", SqlDbType.UniqueIdentifier, 16 );
					using( SqlCommand tagLookupCommand = DataAccessManager.CreateSqlCommand( "SELECT Code FROM UserTags WHERE UID=@UID", conn ) )
					{
						tagLookupCommand.Parameters.Add( "@UID", SqlDbType.UniqueIdentifier, 16 );
						int rateIndex = 0;
						foreach( PublishedJobFactory.PublishedCostItemInfo entry in allItems )
						{
							entry.Currency = LookUpForeignObject( currencyLookupCommand, entry.Currency );
							double factor;
							entry.PlannedUM = LookUpUnitOfMeasure( conn, ( Guid ) rateIndices[ rateIndex++ ], out factor );
							// The planned and budget quantities and the budget unit cost are
							// scaled here, as for cost items.
							entry.PlannedQuantity /= factor;
							entry.CurrentBudgetQuantity /= factor;
							entry.CurrentBudgetUnitCost *= factor;
							entry.Tag1 = LookUpForeignObject( tagLookupCommand, entry.Tag1 );
							entry.Tag2 = LookUpForeignObject( tagLookupCommand, entry.Tag2 );
							entry.Tag3 = LookUpForeignObject( tagLookupCommand, entry.Tag3 );
							// Labour and equipment cost for an account is the sum over leaf,
							// non-suspended cost items whose default account is this one, keyed by
							// the account's UID. It stays 0 when none match.
							using( SqlCommand leLookupCommand = DataAccessManager.CreateSqlCommand( "SELECT LaborEquipmentTotalCost FROM CostItems WHERE IsLeaf = 1 AND IsSuspended = 0 " +
								"AND DefaultAccountUID = @UID", conn ) )
							{
								leLookupCommand.Parameters.Add( "@UID", SqlDbType.UniqueIdentifier, 16 );
								leLookupCommand.Parameters[ 0 ].Value = entry.ItemUID;
								using( SqlDataReader reader = leLookupCommand.ExecuteReader() )
								{
									while( reader.Read() )
									{
										entry.PlannedLaborEquipmentTotalCost += DataAccessManager.GetSafeDbDouble( reader.GetValue( 0 ) );
									}
								}
							}
						} //each item
					}
				}
			}
			finally
			{
				DataAccessManager.CloseDatabaseConnection( conn );
			}

			return allItems;
		} //GetAccountPhaseCodesDirectWork

		static ArrayList GetCurrenciesDirectWork( string jobCode )
		{
			SqlConnection conn = DataAccessManager.GetDatabaseConnection( jobCode, true, false );

			try
			{
				using( SqlCommand command = DataAccessManager.CreateSqlCommand( "SELECT Name,Code,ConversionRate,DecimalSeparator,DigitGroupingSeparator,PositiveValuePattern," +
					"NegativeValuePattern,DigitGroupSize FROM Currencies ORDER BY Name", conn ) )
				{
					using( SqlDataReader reader = command.ExecuteReader() )
					{
						// Rows come back ordered by name.
						ArrayList allItems = new ArrayList();
						while( reader.Read() )
						{
							PublishedJobFactory.PublishedCurrencyInfo info = new PublishedJobFactory.PublishedCurrencyInfo();
							info.Name = DataAccessManager.GetSafeDbString( reader.GetValue( 0 ) );
							info.Code = DataAccessManager.GetSafeDbString( reader.GetValue( 1 ) );
							info.ConversionRate = DataAccessManager.GetSafeDbDouble( reader.GetValue( 2 ) );
							info.DecimalSeparator = DataAccessManager.GetSafeDbString( reader.GetValue( 3 ) );
							info.DigitGroupingSeparator = DataAccessManager.GetSafeDbString( reader.GetValue( 4 ) );
							info.PositiveValuePattern = DataAccessManager.GetSafeDbInt( reader.GetValue( 5 ) );
							info.NegativeValuePattern = DataAccessManager.GetSafeDbInt( reader.GetValue( 6 ) );
							info.DigitGroupSize = DataAccessManager.GetSafeDbInt( reader.GetValue( 7 ) );

							allItems.Add( info );
						} //read all rows
						return allItems;
					}
				}
			}
			finally
			{
				DataAccessManager.CloseDatabaseConnection( conn );
			}
		} //GetCurrenciesDirectWork

		/// <summary>
		/// Get a list of all the resources in the given job, gathering a code+description dictionary of information.
		/// </summary>
		/// <param name="jobCode"></param>
		/// <returns></returns>
		static Dictionary<string, string> GetResourceDescriptionsByCodeDirect( string jobCode )
		{
			return ( Dictionary<string, string> ) DataAccessManager.RequestDatabaseWork( typeof( TimesheetPublisher ), "GetResourceDescriptionsByCodeDirectWork", new object[] { jobCode } );
		} //GetResourceDescriptionsByCodeDirect

		/// <summary>
		/// get a list of all the resources in the given job, gathering a code+description dictionary of information.
		/// </summary>
		/// <param name="jobCode"></param>
		/// <returns></returns>
		static Dictionary<string, string> GetResourceDescriptionsByCodeDirectWork( string jobCode )
		{
			Dictionary<string, string> resourceDescriptionsByCode = new Dictionary<string, string>();

			SqlConnection conn = DataAccessManager.GetDatabaseConnection( jobCode, true, false );
			try
			{
				using( SqlCommand command = DataAccessManager.CreateSqlCommand( "SELECT Code, Description FROM Resources ORDER BY Code", conn ) )
				{
					using( SqlDataReader reader = command.ExecuteReader() )
					{
						while( reader.Read() )
						{
							string resourceCode = DataAccessManager.GetSafeDbString( reader.GetValue( 0 ) );
							string resourceDescription = DataAccessManager.GetSafeDbString( reader.GetValue( 1 ) );
							// Later duplicates of a code overwrite earlier ones, so each code
							// appears once.
							resourceDescriptionsByCode[ resourceCode ] = resourceDescription;
						}
					}
				}
			}
			finally
			{
				DataAccessManager.CloseDatabaseConnection( conn );
			}

			return resourceDescriptionsByCode;

		} //GetResourceDescriptionsByCodeDirectWork

		#endregion

		#region UnpublishFromWarehouse and related helpers

		/// <summary>
		/// Display a list of jobs from the Warehouse and unpublish the selected ones
		/// </summary>
		public static void UnpublishFromWarehouse()
		{
			Job libraryJob = JobFactory.LibraryJob;
			if( libraryJob == null ) return;

			ArrayList publishedJobs = PublishedJobFactory.GetFactory().GetBusinessObjects( libraryJob );
			// When nothing is published, a warning is shown and nothing else happens.
			if( ShowMessageIfNoPublishedJobs( publishedJobs ) ) return;

			var jobsToUnpublish = GetJobsToUnpublishFromUser( publishedJobs );
			UnpublishSelectedJobs( publishedJobs, jobsToUnpublish, libraryJob );
		}

		/// <summary>
		/// Returns the codes of the given published jobs in sorted order.
		/// </summary>
		/// <param name="publishedJobs">The published jobs whose codes are wanted.</param>
		/// <returns>The sorted job codes.</returns>
		static IEnumerable<string> GetSortedJobCodes( IEnumerable publishedJobs )
		{
			var jobsToUnpublish = publishedJobs.Cast<PublishedJob>().Select(j => j.Code).ToList();
			jobsToUnpublish.Sort();
			return jobsToUnpublish;
		}

		/// <summary>
		/// Presents a dialog allowing the user to select a set of jobs to unpublish.
		/// The jobs will be displayed in sorted order.
		/// </summary>
		/// <param name="publishedJobs">The jobs that are candidates for unpublishing.</param>
		/// <returns>The jobs selected by the user to be unpublished.</returns>
		static IList<string> GetJobsToUnpublishFromUser( IEnumerable publishedJobs )
		{
			// Selection registers are hidden so they do not sit over this modal dialog.
			Utility.OnHideAllSelectionRegisters();
			List<string> jobsSelectedByUser = new List<string>();
			using( CheckListBoxDialog dlg = new CheckListBoxDialog( true, UIContent.TimesheetWarehouseRemoveJobCodes ) )
			{
				dlg.AddWarningMessage( UIContent.TimesheetWarehouseRemoveJobsPrompt, UIContent.TimesheetWarehouseRemoveJobsWarning, 50 );
				var jobCodes = GetSortedJobCodes(publishedJobs);
				dlg.CreateUncheckedList( jobCodes );
				if( dlg.ShowDialog( ActiveMdiParent ) == DialogResult.OK )
				{
					jobsSelectedByUser.AddRange( dlg.chkListJob.CheckedItems.Cast<string>() );
				}
			}

			DialogManager.Instance.RefreshMainMdiWindow();
			return jobsSelectedByUser;
		}

		/// <summary>
		/// Build a hash of published jobs with their short code as the key
		/// </summary>
		/// <param name="publishedJobs">The published jobs to be indexed.</param>
		/// <returns>A collection of those published jobs indexed by their job code.</returns>
		static Hashtable GetPublishedJobsByCode( ArrayList publishedJobs )
		{
			Hashtable publishedJobsByCode = new Hashtable( publishedJobs.Count );
			foreach( PublishedJob job in publishedJobs )
			{
				// A repeated code keeps the last job seen with it.
				publishedJobsByCode[ job.Code ] = job;
			}
			return publishedJobsByCode;
		}

		/// <summary>
		/// Returns true if the jobs are null or empty, and shows a warning message.
		/// </summary>
		/// <param name="publishedJobs">Jobs to check.</param>
		/// <returns>True if no jobs. False if job list is present and has more jobs.</returns>
		static bool ShowMessageIfNoPublishedJobs( ICollection publishedJobs )
		{
			if( publishedJobs != null && publishedJobs.Count > 0 ) return false;

			Utility.MessageBoxShow( ActiveMdiParent, UIContent.TimesheetPublisherNoPublishedJobs, UIContent.WarningMessage, MessageBoxButtons.OK );
			return true;
		}

		/// <summary>
		/// Unpublish a set of jobs from the Timesheet Warehouse.
		/// </summary>
		/// <param name="publishedJobs">The jobs currently published to the Warehouse.</param>
		/// <param name="jobsToUnpublish">The job code(s) of the job(s) to remove.</param>
		/// <param name="libraryJob">The library job (used to call methods in the Warehouse).</param>
		static void UnpublishSelectedJobs( ArrayList publishedJobs, ICollection<string> jobsToUnpublish, Job libraryJob )
		{
			// An empty selection, including a cancelled dialog, does nothing.
			if( jobsToUnpublish.Count <= 0 ) return;

			// If timesheets exist for any chosen code, everything stops unless the user answers
			// Yes.
			if( TimesheetServer.Instance.IsTimesheetExistForJobCode( jobsToUnpublish.ToArray() ) &&
				Utility.MessageBoxShow( ActiveMdiParent, UIContent.TimesheetWarehouseRemoveJobsTimesheetsExist,
				UIContent.WarningMessage, MessageBoxButtons.YesNo ) != DialogResult.Yes )
			{
				return; ;
			}

			//BID-13282 combining the unpublish and the save into one call (originated by web) (also BID-15606)
			BusinessObjectRequestManager.RequestWork( new[] { libraryJob }, typeof( TimesheetServer ), "UnpublishJobsWork",
				"Remove Job Codes from Timesheet Warehouse", libraryJob, jobsToUnpublish );

			// The library job is saved after the removal request.
			bool endSave = ( libraryJob.IsLoaded == false ) || libraryJob.IsJobDirty;
			libraryJob.Save( endSave );

			//BID-12391 Warehouse does not automatically refresh job with which unpublished
			Hashtable publishedJobsByCode = GetPublishedJobsByCode( publishedJobs );
			ArrayList unpublishedJobs = new ArrayList( jobsToUnpublish.Count );
			foreach( string jobCode in jobsToUnpublish )
			{
				// Every chosen code came from this same list, so each lookup finds its job.
				PublishedJob job = ( PublishedJob ) publishedJobsByCode[ jobCode ];
				PublishedJobFactory.PublishedJobInfo info = new PublishedJobFactory.PublishedJobInfo();
				info.UID = job.JobUID;
				info.Code = job.Code;
				info.Description = job.Description;
				unpublishedJobs.Add( info );
			}
			// The notification carries only UID, code and description for each removed job.
			BusinessObjectRequestManager.BeginSendJobsUnpublishedNotification( unpublishedJobs );
			publishedJobsByCode.Clear();
			publishedJobsByCode = null;
		}

		#endregion Unpublish from warehouse and helpers.

		#region Helpers

		/// <summary>
		/// Returns a date time object based on the object passed in.
		/// This method handles null objects and convert direct to a date/time.
		/// </summary>
		/// <param name="date">Object representing a DateTime object.</param>
		/// <returns>A DateTime object equal to the value of the specified object. If the passed object is invalid you get back an empty date - DataAccessManager.EmptyDateTime.</returns>
		static DateTime GetDate( object date )
		{
			DateTime result = DataAccessManager.EmptyDateTime;
			// DBNull, null and the empty-date marker all map to the empty-date marker. Any other
			// value must already be a DateTime or the cast throws.
			if( date != null && !Convert.IsDBNull( date ) && !date.Equals( DataAccessManager.EmptyDateTime ) )
			{
				result = ( DateTime ) date;
			}
			return result;
		}

		static Form ActiveMdiParent
		{
			get
			{
				return DialogManager.Instance.ActiveMdiParent;
			}
		}

		#endregion
	} //TimesheetPublisher
}
