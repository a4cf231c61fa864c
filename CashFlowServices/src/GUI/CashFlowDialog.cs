/*
 * Shows one job's cash-flow chart in a Windows Forms dialog, filtered by a cost item range and a
 * date range, and lets the user change display options, print the chart and export its values to
 * an Excel workbook. Init wires the controls and business-object events, restores the saved ranges
 * from per-user proposal settings, creates a CashFlowCalculator and calls RefreshChart.
 * RefreshChart asks the calculator for a report, GenerateXYValues turns it into period-end dates
 * (mXValues) and one Y array per enabled series (mYValuesTable), and DrawChart builds a chart
 * series from each stored array before the axis intervals and labels are set. Every data or
 * configuration change notification ends in RefreshChart, which moves itself onto the UI thread
 * and merges repeated background requests into one. HDDispose removes the handlers that Init
 * attaches, so the two lists must be changed together.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.Drawing.Printing;
using System.IO;
using TalvoNix.CashFlowServices;
using TalvoNix.DataAccess;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.JobServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using TalvoNix.ResourceServices;
using TalvoNix.SecurityServices;
using TalvoNix.CommonStrings;
using System.Windows.Forms.DataVisualization.Charting;
using TalvoNix.CostItemServices;
using TalvoNix.UnitConversionServices;
using TalvoNix.PayItemServices;
using TalvoNix.JobProgressServices;
using TalvoNix.ActiveDirectoryServices;

namespace TalvoNix.CashFlowServices.GUI
{
	/// <summary>
	/// The dialog holds the chart state for a single job. OnLoad, the event handlers and HDDispose
	/// all read fields that only Init assigns, so Init has to run before the form is loaded or
	/// disposed.
	/// </summary>
	public class CashFlowDialog : TalvoNix.UserInterface.CashFlowForm
	{
		/// <summary>
		/// Order matters here: options, page settings, the lookup controllers and the calculator
		/// must all exist before RefreshChart runs, because RefreshChart reads each of them. The
		/// schedule check and its user prompt come only after the first chart is drawn.
		/// </summary>
		public void Init( Job job )
		{
			// All later axis, cursor and position settings go through this one cached area.
			mChartArea = mChart.ChartAreas[ "Default" ];
			mJob = job;
			// The single-element array is the form RequestWork and RequestWorkOnProperty take in
			// HandleCostSourceChanged.
			mJobArray = new Job[] { job };

			// The last used options seed the chart. HandleDisplaySettings replaces this object,
			// and RefreshChart and GenerateXYValues can change some of its values in place.
			mOptions = CashFlowOptions.LoadPrevious();

			btnZoomReset.Click += new EventHandler( btnZoomReset_Click );
			btnJobProperties.Click += new EventHandler( HandleJobProperties );
			btnDisplaySettings.Click += new EventHandler( HandleDisplaySettings );
			btnTable.Click += new EventHandler( HandleTable );
			// All three print commands share one handler, which tells them apart by the action
			// identifier.
			foreach( string identifier in new[] { "PrintReport", "PreviewReport", "PageSetup" } )
			{
				ActionManager.AddActionHandler( identifier, HandlePrintAction );
			}

			mJob = job;
			CostItem financeCost =
				CostItemFactory.GetFactory().GetCostItemFromPredefinedId( mJob, CostItem.PredefinedItemIds.FinanceCost );
			// The plug source is assumed when the job has no finance cost item, which matches how
			// RefreshChart sets the radio buttons.
			rbUsePlug.Checked = ( financeCost == null || financeCost.CostSource.IsPlug );
			rbUseCash.Checked = !rbUsePlug.Checked;
			// The handler is attached only after the initial Checked values are set, so this setup
			// does not request any cost source work.
			rbUseCash.CheckedChanged += new EventHandler( HandleCostSourceChanged );
			cbIncludeFinance.CheckedChanged += new EventHandler( cbIncludeFinance_CheckedChanged );

			// The owner key joins a fixed prefix with the current user's preference name. Because
			// every GetSetting and SaveSetting call also passes mJob, the saved ranges are kept
			// per user and per job.
			mProposalOwner = "CashFlowForm!" + DirectoryEntryInfo.CurrentUserNameForPreferences;
			mDlgPrint = new PrintDialog();
			Utility.ConfigurePrintDialog( mDlgPrint );

			CostItem startItem = null;
			// A missing or whitespace-only code leaves startItem null, so the lookup starts with
			// no selection. The end item below is handled the same way.
			string startWbs = ProposalSettingFactory.GetFactory().GetSetting( mJob, mProposalOwner, "WbsCodeStart" );
			if( startWbs != null && startWbs.Trim().Length > 0 )
			{
				startItem = CostItemFactory.GetFactory().GetCostItem( mJob, startWbs );
			}
			CostItem endItem = null;
			string endWbs = ProposalSettingFactory.GetFactory().GetSetting( mJob, mProposalOwner, "WbsCodeEnd" );
			if( endWbs != null && endWbs.Trim().Length > 0 )
			{
				endItem = CostItemFactory.GetFactory().GetCostItem( mJob, endWbs );
			}

			// One instance of each delegate is shared by both lookups and kept in a field, so
			// HDDispose can remove exactly these instances.
			mCustomPopupRequestHandler = new BusinessObjectLookUpController.CustomPopupRequestHandler( HandleCustomPopupRequest );
			mCostItemRangeChanged = new BusinessObjectChangedEventHandler( CostItemRangeChanged );
			mCostItemRangeStartBoluc = new BusinessObjectLookUpController( mJob,
				CostItemFactory.GetFactory(), startItem, lkupCostItemRangeStart, true );
			mCostItemRangeStartBoluc.CanDisplayNewButton = false;
			mCostItemRangeStartBoluc.IsPickRegister = true;
			mCostItemRangeStartBoluc.CustomPopupRequest += mCustomPopupRequestHandler;
			mCostItemRangeStartBoluc.BusinessObjectChanged += mCostItemRangeChanged;
			// HandleCustomDisplayText shows the description of predefined cost items in place of
			// the editor's default text.
			lkupCostItemRangeStart.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler( HandleCustomDisplayText );

			mCostItemRangeEndBoluc = new BusinessObjectLookUpController( mJob,
				CostItemFactory.GetFactory(), endItem, lkupCostItemRangeEnd, true );
			mCostItemRangeEndBoluc.CanDisplayNewButton = false;
			mCostItemRangeEndBoluc.IsPickRegister = true;
			mCostItemRangeEndBoluc.CustomPopupRequest += mCustomPopupRequestHandler;
			mCostItemRangeEndBoluc.BusinessObjectChanged += mCostItemRangeChanged;
			lkupCostItemRangeEnd.CustomDisplayText += new DevExpress.XtraEditors.Controls.CustomDisplayTextEventHandler( HandleCustomDisplayText );

			// Both lookups share one Filter and one sort column. The filter keeps only CBS items
			// and excludes the item whose PredefinedID is WBSTopLevel.
			string columnToSort = "HiddenSort";
			Filter topLevelOnly = new Filter();
			topLevelOnly.AddCondition( "PredefinedID", Condition.OperatorType.NotEqual, (int)CostItem.PredefinedItemIds.WBSTopLevel );
			topLevelOnly.AddCondition( "IsCBSItem", Condition.OperatorType.Equal, true );
			mCostItemRangeStartBoluc.SetFilterAndSort( topLevelOnly, columnToSort );
			mCostItemRangeEndBoluc.SetFilterAndSort( topLevelOnly, columnToSort );

			// DateEditValueChanged saves the dates in the invariant "d" format and ParseDate reads
			// them back the same way. DateTime.MinValue means the setting is missing or
			// unparsable, and in that case the editor is left as it is.
			string startDate = ProposalSettingFactory.GetFactory().GetSetting( mJob, mProposalOwner, "StartDate" );
			DateTime startDateTime = ParseDate( startDate );
			if( startDateTime != DateTime.MinValue )
			{
				deRangeStart.DateTime = startDateTime;
			}
			string endDate = ProposalSettingFactory.GetFactory().GetSetting( mJob, mProposalOwner, "EndDate" );
			DateTime endDateTime = ParseDate( endDate );
			if( endDateTime != DateTime.MinValue )
			{
				deRangeEnd.DateTime = endDateTime;
			}
			// ShowClear lets the user empty a bound. DateRangeStart and DateRangeEnd treat an
			// empty editor as "no bound".
			deRangeStart.Properties.ShowClear = true;
			deRangeEnd.Properties.ShowClear = true;
			// The handler is tied to Validated, not to every edit, so a refresh and save happen
			// once the editor's value has been validated.
			deRangeStart.Validated += new EventHandler( DateEditValueChanged );
			deRangeEnd.Validated += new EventHandler( DateEditValueChanged );

			// Each subscription is kept in a field so HDDispose can unsubscribe the same delegate
			// instance. Progress items, cost curve points and resources all share
			// HandleBusinessObjectsChanged.
			mJobUpdatedHandler = new BusinessObjectUpdatedEventHandler( HandleJobUpdated );
			mJob.BusinessObjectUpdated += mJobUpdatedHandler;
			mCostItemsChangedHandler = new BusinessObjectFactory.BusinessObjectsChangedEventHandler( HandleCostItemsChanged );
			CostItemFactory.GetFactory().AddBusinessObjectsChangedEventHandler( mJob, mCostItemsChangedHandler );
			mProgressItemsChangedHandler = new BusinessObjectFactory.BusinessObjectsChangedEventHandler( HandleBusinessObjectsChanged );
			ProgressItemFactory.GetFactory().AddBusinessObjectsChangedEventHandler( mJob, mProgressItemsChangedHandler );
			mCostCurvePointsChangedHandler = new BusinessObjectFactory.BusinessObjectsChangedEventHandler( HandleBusinessObjectsChanged );
			CostCurvePointFactory.GetFactory().AddBusinessObjectsChangedEventHandler( mJob, mCostCurvePointsChangedHandler );
			mResourcesChangedHandler = new BusinessObjectFactory.BusinessObjectsChangedEventHandler( HandleBusinessObjectsChanged );
			ResourceFactory.GetFactory().AddBusinessObjectsChangedEventHandler( mJob, mResourcesChangedHandler );
			mCurrenciesUpdatedHandler = new BusinessObjectFactory.BusinessObjectsUpdatedEventHandler( HandleCurrenciesUpdated );
			CurrencyFactory.GetFactory().AddBusinessObjectsUpdatedEventHandler( mJob, mCurrenciesUpdatedHandler );

			// Display currency and unit-of-measure view changes alter the converted values and
			// labels, so both trigger a refresh.
			mCurrentDisplayCurrencyChangedHandler = HandleCurrentDisplayCurrencyChanged;
			AppConfiguration.Instance.CurrentDisplayCurrencyChanged += mCurrentDisplayCurrencyChangedHandler;
			mUnitOfMeasureViewModeUpdatedHandler = HandleUnitOfMeasureViewModeUpdated;
			AppConfiguration.Instance.UnitOfMeasureViewModeUpdated += mUnitOfMeasureViewModeUpdatedHandler;

			// User cursors and range selection on both axes let the user zoom by dragging.
			// SetYIntervals later decides whether the Y cursor follows the primary or the
			// secondary axis.
			mChartArea.CursorX.IsUserEnabled = true;
			mChartArea.CursorX.IsUserSelectionEnabled = true;
			mChartArea.CursorY.IsUserEnabled = true;
			mChartArea.CursorY.IsUserSelectionEnabled = true;

			// Auto-fit is off so the 45-degree angle stays fixed. The height is a percentage of
			// the chart control, which leaves room for the titles and legend.
			mChartArea.AxisX.LabelAutoFitStyle = LabelAutoFitStyles.None;
			mChartArea.AxisX.LabelStyle.Angle = 45;
			mChartArea.Position.Height = 78;

			mChartArea.AxisY2.LabelAutoFitStyle = LabelAutoFitStyles.None;
			// The secondary Y axis carries resource quantities and uses the application's quantity
			// precision. For example, a precision of 2 gives the format "N2".
			mChartArea.AxisY2.LabelStyle.Format = "N" + AppConfiguration.Instance.QuantityPrecision;
			mChartArea.AxisY2.LineColor = Color.DimGray;
			mChartArea.AxisY2.MajorGrid.LineColor = Color.DimGray;
			mChartArea.AxisY2.MajorGrid.LineDashStyle = ChartDashStyle.Dot;
			mChartArea.AxisY2.MajorTickMark.LineColor = Color.DimGray;
			mChartArea.AxisY2.MinorGrid.LineColor = Color.Gainsboro;
			mChartArea.AxisY2.MinorGrid.LineDashStyle = ChartDashStyle.Dot;
			mChartArea.AxisY2.MinorTickMark.LineColor = Color.Gainsboro;
			mChartArea.AxisY2.MinorTickMark.LineDashStyle = ChartDashStyle.Dot;
			mChartArea.AxisY2.TitleFont = new System.Drawing.Font( "Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ( (byte)( 0 ) ) );

			mChart.MouseMove += new MouseEventHandler( mChart_MouseMove );
			mChart.AxisViewChanged += mChart_AxisViewChanged;
			// PrintDocument_PrintPage draws the title block and footer around the chart on every
			// printed page.
			mChart.Printing.PrintDocument.PrintPage += new PrintPageEventHandler( PrintDocument_PrintPage );

			// Saved paper, margin and orientation preferences are applied before any print,
			// preview or page setup action can run.
			LoadPageSettings();

			// RefreshChart calls mCalculator.GenerateReport, so the calculator must exist before
			// the first refresh.
			mCalculator = new CashFlowCalculator( job );

			RefreshChart();

			// Validate Schedule
			bool unscheduledItems = false;
			// Array.BinarySearch needs this array sorted in ascending order. A negative result
			// means the item's PredefinedID is not in the list, so any id added here must keep the
			// order.
			int[] predefinedIds = { 1, 8, 9, 10 };
			foreach( CostItem costItem in CostItemFactory.GetFactory().GetBusinessObjects( job ) )
			{
				// Only items that are active, connected, have a nonzero total cost and have an id
				// outside the list are checked. The first one that is unscheduled or has an empty
				// early start ends the scan, so the user sees one prompt however many items
				// qualify.
				if( !costItem.IsSuspended && !costItem.IsDisconnected
					&& costItem.TotalCost != 0
					&& Array.BinarySearch( predefinedIds, costItem.PredefinedID ) < 0 )
				{
					if( !costItem.IsScheduled || costItem.EarlyStart == DataAccessManager.EmptyDateTime )
					{
						unscheduledItems = true;
						break;
					}
				}
			}

			if( unscheduledItems )
			{
				BusinessObjectManager.Instance.GetConfirmationFromUser( "CashFlowUnscheduledCostItems",
					string.Format( UIContent.CashFlowUnscheduledCostItems, Tokens.Components.ProductNameEstimate ), null,
					false, true, true );
			}

			// The zoom hint is passed the form as its owner, and Environment.NewLine fills the
			// line break in the resource text.
			BubbleHelp.Show( "CashFlowInitZoomChange",
				string.Format( UIContent.CashFlowInitZoomChange,
				Environment.NewLine ), this, false, true );

			// The caption hook is attached last, after mJob is set, so it can always add job
			// details.
			mCaptionController.CustomizeFormCaption += mCaptionController_CustomizeFormCaption;
		}

		/// <summary>
		/// Adds the job's readable code and description to the proposed caption. With no job it
		/// returns null and leaves that case to the caption controller.
		/// </summary>
		private string mCaptionController_CustomizeFormCaption( CaptionController sender, Form form, string proposedCaption )
		{
			if( !( mJob is null ) )
			{
				return CaptionController.AddJobInfoToCaption( proposedCaption, mJob.ReadableCode, mJob.Description );
			}
			else
			{
				return null;
			}
		}

		#region Event Handling

		/// <summary>
		/// Both range lookups share this handler, and the sender decides which controller's
		/// selection is read. Items with PredefinedID 0, and an empty selection, keep the editor's
		/// own text.
		/// </summary>
		private void HandleCustomDisplayText( object sender, DevExpress.XtraEditors.Controls.CustomDisplayTextEventArgs e )
		{
			CostItem ci = ( sender == lkupCostItemRangeStart ?
				mCostItemRangeStartBoluc : mCostItemRangeEndBoluc ).SelectedValue as CostItem;

			if( ci != null && ci.PredefinedID != 0 )
			{
				e.DisplayText = ci.Description;
			}
		}

		/// <summary>
		/// Rebuilds the whole chart from the current ranges and options. It returns quietly once
		/// the form is disposed, and when called from a background thread it only schedules itself
		/// on the UI thread.
		/// </summary>
		private void RefreshChart()
		{
			if( IsDisposed )
			{
				return;
			}

			// Off the UI thread, at most one BeginInvoke is queued while mIsRefreshChartInvoked is
			// set under mLock. For example, three cost item notifications that arrive before the
			// UI thread runs lead to a single redraw.
			if( InvokeRequired )
			{
				// BeginInvoke needs a window handle, so a request that arrives before the handle
				// exists is dropped.
				if( IsHandleCreated )
				{
					lock( mLock )
					{
						if( !mIsRefreshChartInvoked )
						{
							mIsRefreshChartInvoked = true;
							BeginInvoke( new MethodInvoker( RefreshChart ) );
						}
					}
				}
				return;
			}
			else
			{
				// The flag is cleared at the start of the UI-thread run, so changes that arrive
				// while this refresh is working schedule another one.
				lock( mLock )
				{
					mIsRefreshChartInvoked = false;
				}
			}

			// The finance checkbox and cost source radio buttons follow whether a finance cost
			// item exists. Without one, both radio buttons are disabled and plug is selected.
			CostItem curve = CostItemFactory.GetFactory().GetCostItemFromPredefinedId( mJob, CostItem.PredefinedItemIds.FinanceCost );
			cbIncludeFinance.Checked = ( curve != null );
			rbUsePlug.Enabled = ( curve != null );
			rbUseCash.Enabled = ( curve != null );
			rbUsePlug.Checked = ( curve == null || curve.CostSource.IsPlug );
			rbUseCash.Checked = !rbUsePlug.Checked;

			PBSItem pbsItem =
				PBSItemFactory.GetFactory().GetPBSItem( mJob, PBSItemFactory.PredefinedID.FinanceCost );
			if( pbsItem != null )
			{
				cbIncludeFinance.Text = string.Format( UIContent.CashFlowIncludeFinanceCost, pbsItem.Description );
			}
			// BeginInit is paired with EndInit in the finally block, so the chart leaves its init
			// state after early returns and exceptions as well.
			try
			{
				mChart.BeginInit();

				using( new WaitCursor() )
				{
					// A lookup with no selection passes null for that end of the cost item range.
					mCalculator.GenerateReport( (CostItem)mCostItemRangeStartBoluc.SelectedValue,
						(CostItem)mCostItemRangeEndBoluc.SelectedValue, mOptions );
				}

				// When CheckForUMConflict reports a conflict among the selected resource groups,
				// both quantity chart types are turned off. This changes mOptions itself, so the
				// change lasts for later refreshes.
				if( mOptions.Resources )
				{
					if( ( mOptions.ChartTypeResourceQuantity > 0 )
						|| ( mOptions.ChartTypeResourceAsBuiltQuantity > 0 ) )
					{
						if( ResourceGroupInfo.CheckForUMConflict( mOptions.SelectedResourceGroups ) )
						{
							mOptions.ChartTypeResourceQuantity = 0;
							mOptions.ChartTypeResourceAsBuiltQuantity = 0;
						}
					}
				}

				// An empty start day from the calculator means the job has no schedule. The user
				// is alerted and the chart is hidden without drawing.
				if( mCalculator.mStartDay.Equals( DataAccessManager.EmptyDateTime ) )
				{
					CashFlowController.AlertNotScheduled( mJob );

					mChart.Visible = false;
					return;
				}

				// The display currency is read before the titles and Y values, because
				// UpdateFinanceCostTitle, GenerateXYValues and DrawChart all use mCurrency.
				mCurrency = CurrencyFactory.GetFactory().GetDisplayCurrency( mJob, true );
				UpdateFinanceCostTitle();
				UpdateScheduleTitle();

				mChart.Series.Clear();

				// StoreYValues only ever sets these flags, so they are cleared before every
				// regeneration.
				mBeyondMaxValue = false;
				mBeyondMinValue = false;
				GenerateXYValues();
				// An empty table means no series is enabled in the options, so the chart is
				// hidden.
				if( mYValuesTable.Values.Count == 0 )
				{
					mChart.Visible = false;
					return;
				}
				mChart.Visible = true;
				DrawChart();
				// Recalculating after the series are added gives the axes limits that match the
				// new data.
				mChartArea.RecalculateAxesScale();

				// Values clamped to the limits in StoreYValues lead to a single warning per
				// refresh, not one per series.
				if( mBeyondMaxValue || mBeyondMinValue )
				{
					Utility.MessageBoxShow( this, UIContent.CashFlowSeriesInvalidRange, UIContent.Attention );
				}
			}
			// Prior to the addition of a try-catch block, the user would see a message box with a .NET exception right when the form
			// opened. There was no other information, and the dialog was not informative. This now allows an exception to be
			// logged while providing a more user-friendly message box.
			catch( Exception e )
			{
				// The exception is logged and then passed to the shared error handler, and the
				// chart is hidden so it does not show stale data.
				LogManager.Log( e );
				ErrorHandler.Instance.HandleException( e );
				mChart.Visible = false;
			}
			finally
			{
				mChart.EndInit();
			}
		}

		/// <summary>
		/// Builds the X axis as one period-end date for each period between the calculator's actual
		/// start and end days, narrowed by the date range, and then one Y array per enabled series.
		/// The period type can be coarsened when there would be too many points.
		/// </summary>
		private void GenerateXYValues()
		{
			DateTime actualStartDay = mCalculator.mActualStartDay;
			DateTime actualEndDay = mCalculator.mActualEndDay;
			DateTime startRange = DateRangeStart;
			DateTime endRange = DateRangeEnd;
			// A range bound is used only when it lies inside the calculator's span, and the end
			// bound is checked against the already narrowed start. For example, with a span of 1
			// Jan to 31 Dec, a start of 1 Mar and an end of 15 Feb, the start moves to 1 Mar and
			// the end stays 31 Dec.
			if( !startRange.Equals( DataAccessManager.EmptyDateTime )
					&& startRange >= actualStartDay && startRange <= actualEndDay )
			{
				actualStartDay = startRange;
			}
			if( !endRange.Equals( DataAccessManager.EmptyDateTime )
					&& endRange >= actualStartDay && endRange <= actualEndDay )
			{
				actualEndDay = endRange;
			}

			List<CashFlowPeriodType> allowedPeriodTypes = CashFlowOptionsDialog.GetAllowedPeriodTypes( mJob );
			// A saved period type this job does not allow is replaced in mOptions by the first
			// allowed type.
			if( allowedPeriodTypes.IndexOf( (CashFlowPeriodType)mOptions.PeriodType ) < 0 )
			{
				mOptions.PeriodType = (int)allowedPeriodTypes[ 0 ];
			}

			string periodChangedMessage = null;
			// The count includes both ends, so a start and end on the same day gives 1.
			int dayCount = actualEndDay.Subtract( actualStartDay ).Days + 1;
			DateTime cursor = actualStartDay;
			List<DateTime> xValuesList = new List<DateTime>();

			if( mOptions.PeriodType == (int)CashFlowPeriodType.Day )
			{
				// A one-day job still gets two daily points: the start day and the day after it.
				int length = Math.Max( dayCount, 2 ); // Ensure there are at least 2 dates.
				// More than Int16.MaxValue days switches to weeks. Because the checks below run in
				// sequence, the Week block then builds the list in the same call.
				if( length > Int16.MaxValue )
				{
					// (Daily) Period type is too small, narrowing down to Week.
					mOptions.PeriodType = (int)CashFlowPeriodType.Week;
					periodChangedMessage = UIContent.CashFlowPeriodChangedToWeek;
				}
				else
				{
					for( int i = 0; i < length; i++ )
					{
						xValuesList.Add( cursor );
						cursor = cursor.AddDays( 1 );
					}
				}
			}

			if( mOptions.PeriodType == (int)CashFlowPeriodType.Week )
			{
				// DayOfWeek runs from Sunday as 0 to Saturday as 6, so 6 minus the day moves to
				// the Saturday that ends the first week. For example, a Wednesday (3) moves ahead
				// 3 days. The loop then adds Saturdays until the first Saturday on or after the
				// end day has been added.
				int dayOfWeek = (int)actualStartDay.DayOfWeek;
				DateTime cursorTmp = actualStartDay.AddDays( 6 - dayOfWeek );
				// Ensure there are at least 2 dates.
				while( actualEndDay.Subtract( cursorTmp ).Days > -7 || xValuesList.Count < 2 )
				{
					xValuesList.Add( cursorTmp );
					cursorTmp = cursorTmp.AddDays( 7 );
				}

				// Too many weeks clears the list and falls through to the Month block.
				if( xValuesList.Count > Int16.MaxValue )
				{
					// (Weekly) Period type is too small, narrowing down to Month.
					xValuesList.Clear();
					mOptions.PeriodType = (int)CashFlowPeriodType.Month;
					periodChangedMessage = UIContent.CashFlowPeriodChangedToMonth;
				}
			}

			if( mOptions.PeriodType == (int)CashFlowPeriodType.Month )
			{
				// The cursor starts on the first of the start month. Each pass moves it ahead one
				// month and records the day before, which is the month's last day. For example, 15
				// Jan to 10 Mar gives 31 Jan, the last day of Feb, and 31 Mar.
				cursor = new DateTime( actualStartDay.Year, actualStartDay.Month, 1 );
				// Ensure there are at least 2 dates.
				while( actualEndDay.Subtract( cursor ).Days >= 0 || xValuesList.Count < 2 )
				{
					cursor = cursor.AddMonths( 1 );
					xValuesList.Add( cursor.AddDays( -1 ) );
				}

				// Month is the last coarsening step, so too many months shows an error with the
				// span and hides the chart.
				if( xValuesList.Count > Int16.MaxValue )
				{
					Utility.MessageBoxShow( string.Format( UIContent.CashFlowRangeTooLarge,
						actualStartDay.ToShortDateString(), actualEndDay.ToShortDateString() ) );
					// Month type is too small, ERROR
					mChart.Visible = false;
					return;
				}
			}

			if( mOptions.PeriodType == (int)CashFlowPeriodType.Quarter )
			{
				// The cursor starts on the first day of the start day's quarter; for example, May
				// gives (4 / 3) * 3 + 1 = April. The do-while always adds at least one quarter
				// end. For example, 10 May to 20 Aug gives 30 Jun and 30 Sep.
				cursor = new DateTime( actualStartDay.Year, ( ( actualStartDay.Month - 1 ) / 3 ) * 3 + 1, 1 );
				do
				{
					cursor = cursor.AddMonths( 3 );
					xValuesList.Add( cursor.AddDays( -1 ) );
				} while( cursor < actualEndDay );
			}

			if( mOptions.PeriodType == (int)CashFlowPeriodType.Year )
			{
				// One 31 December is added for each calendar year the span touches, so a span
				// within a single year gives one value.
				for( int year = actualStartDay.Year; year <= actualEndDay.Year; year++ )
				{
					xValuesList.Add( new DateTime( year, 12, 31 ) );
				}
			}

			// Ensure there are at least 2 dates (by adding 1 at the beginning).
			if( xValuesList.Count == 1 )
			{
				// A single period end, which is possible for a quarter or a year, gets an earlier
				// date put in front. That date comes from GetPeriodEndDate with the start day and
				// an offset of -1, so the chart always has two X values.
				xValuesList.Insert( 0,
					PeriodQuantityUtil.GetPeriodEndDate(
					(CashFlowPeriodType)mOptions.PeriodType, actualStartDay, -1 ) );
			}

			DateTime[] xValues = xValuesList.ToArray();
			// Any case that still leaves fewer than two dates, such as a period type none of the
			// blocks above handled, shows a message and hides the chart.
			if( xValues.Length < 2 )
			{
				Utility.MessageBoxShow( UIContent.CashFlowTwoDatesRequired );
				// Something wrong, ERROR
				mChart.Visible = false;
				return;
			}

			// The coarsening message is shown only once the X values are known to be usable.
			if( periodChangedMessage != null )
			{
				Utility.MessageBoxShow( periodChangedMessage );
			}

			//format currency
			ICurrency currency = mCurrency;
			var yValuesTableLocal = new Dictionary<string, double[]>();
			// Cost and revenue series are passed the currency so their values are converted for
			// display. Disabled options store nothing, so the table holds only enabled series, and
			// DrawChart and the export rely on that.
			StoreYValues( yValuesTableLocal, SeriesNames.EarnedCost, xValues, mCalculator.mEarnedCost, mOptions.EarnedCost, currency );
			StoreYValues( yValuesTableLocal, SeriesNames.EarnedRevenue, xValues, mCalculator.mEarnedRevenue, mOptions.EarnedRevenue, currency );
			StoreYValues( yValuesTableLocal, SeriesNames.CashCost, xValues, mCalculator.mCashCost, mOptions.CashCost, currency );
			StoreYValues( yValuesTableLocal, SeriesNames.CashRevenue, xValues, mCalculator.mCashRevenue, mOptions.CashRevenue, currency );
			StoreYValues( yValuesTableLocal, SeriesNames.CashFlow, xValues, mCalculator.mCashFlow, mOptions.CashFlow, currency );
			StoreYValues( yValuesTableLocal, SeriesNames.FinanceCost, xValues, mCalculator.mFinanceCost, mOptions.FinanceCost, currency );
			StoreYValues( yValuesTableLocal, SeriesNames.AsBuiltCost, xValues, mCalculator.mAsBuiltCost, mOptions.AsBuiltCost, currency );
			StoreYValues( yValuesTableLocal, SeriesNames.PlannedCostToDate, xValues, mCalculator.mPlannedCostToDate, mOptions.PlannedCostToDate, currency );

			// There are always ten cost categories. The index chooses the option flag and also
			// becomes the series name suffix, and the matching loop in DrawChart uses the same
			// suffix.
			for( int i = 0; i < 10; i++ )
			{
				StoreYValues( yValuesTableLocal, SeriesNames.CostCategoryEarnedPrefix + i.ToString(),
					xValues, mCalculator.mEarnedCostByCategory[ i ], mOptions.CategoryOptions[ i ], currency );
				StoreYValues( yValuesTableLocal, SeriesNames.CostCategoryAsBuiltPrefix + i.ToString(),
					xValues, mCalculator.mAsBuiltCostByCategory[ i ], mOptions.CategoryOptionsAsBuilt[ i ], currency );
				StoreYValues( yValuesTableLocal, SeriesNames.CostCategoryPlannedPrefix + i.ToString(),
					xValues, mCalculator.mPlannedCostByCategory[ i ], mOptions.CategoryOptionsPlanned[ i ], currency );
			}

			if( mOptions.Resources )
			{
				// Resource arrays are indexed by position in SelectedResourceGroups, the same
				// order DrawChart uses for labels and colors. Quantity series get no currency and
				// stay in their own units.
				for( int i = 0; i < mOptions.SelectedResourceGroups.Count; i++ )
				{
					if( mOptions.ChartTypeResourceQuantity > 0 )
					{
						StoreYValues( yValuesTableLocal, "ResourceQuantity" + i.ToString(),
							xValues, mCalculator.mResourceQuantities[ i ], true );
					}
					if( mOptions.ChartTypeResourceCost > 0 )
					{
						StoreYValues( yValuesTableLocal, "ResourceCost" + i.ToString(),
							xValues, mCalculator.mResourceCosts[ i ], true, currency );
					}
					if( mOptions.ChartTypeResourceAsBuiltQuantity > 0 )
					{
						StoreYValues( yValuesTableLocal, "ResourceAsBuiltQuantity" + i.ToString(),
							xValues, mCalculator.mResourceAsBuiltQuantities[ i ], true );
					}
					if( mOptions.ChartTypeResourceAsBuiltCost > 0 )
					{
						StoreYValues( yValuesTableLocal, "ResourceAsBuiltCost" + i.ToString(),
							xValues, mCalculator.mResourceAsBuiltCosts[ i ], true, currency );
					}
				}
			}

			// Don't modify local table until no exceptions could occur!
			mYValuesTable = yValuesTableLocal;
			// mXValues and mYValuesTable are replaced together, so every stored Y array has the
			// same length as mXValues when series are bound or exported.
			mXValues = xValues;
		}

		/// <summary>
		/// Converts a stored cost into the given display currency through CurrencyValue.
		/// </summary>
		private double GetDisplayCostValue( double value, ICurrency currency )
		{
			return CurrencyValue.GetDisplayValue( value, currency );
		}

		/// <summary>
		/// The calculator arrays hold one value per day, counted from mStartDay, and each X value
		/// is turned into such a day index. Resource series add up the daily values since the
		/// previous X value, while every other series takes the value on the period-end day.
		/// Results are clamped to mYMinValue and mYMaxValue.
		/// </summary>
		private void StoreYValues( Dictionary<string, double[]> table, string seriesName,
			DateTime[] xValues, double[] rawYValues, bool enabled, ICurrency currency = null )
		{
			if( !enabled )
			{
				return;
			}

			int actualEndIndex = mCalculator.mActualEndIndex;
			double[] yValues = new double[ xValues.Length ];

			if( currency != null )
			{
				// The conversion works on a copy, so the calculator's own arrays keep their raw
				// values for later series and refreshes.
				rawYValues = (double[])rawYValues.Clone();
				for( int i = 0; i < rawYValues.Length; i++ )
				{
					rawYValues[ i ] = GetDisplayCostValue( rawYValues[ i ], currency );
				}
			}

			// lastIndex starts one day before the range start, or at -1 when there is no range, so
			// the first resource bucket begins on the range start. For example, with mStartDay 1
			// Jan and a range start of 11 Jan, lastIndex is 9 and the sum starts at index 10.
			int lastIndex = DateRangeStart == DataAccessManager.EmptyDateTime ?
				-1 : DateRangeStart.Subtract( mCalculator.mStartDay ).Days - 1;
			for( int i = 0; i < xValues.Length; i++ )
			{
				int curIndex = xValues[ i ].Subtract( mCalculator.mStartDay ).Days;
				if( seriesName.StartsWith( "Resource" ) )
				{
					// With weekly X values at day indexes 6 and 13, the second bucket sums indexes
					// 7 to 13. The end is capped at the array's last index, and when start is
					// greater than end the bucket stays 0.
					int start = lastIndex < 0 ? 0 : ( lastIndex + 1 );
					int end = Math.Min( curIndex, rawYValues.Length - 1 );
					for( int j = start; j <= end; j++ )
					{
						yValues[ i ] += rawYValues[ j ];
					}
				}
				else
				{
					// An X value before the start day, such as a prepended earlier period, gives
					// 0. Indexes past mActualEndIndex repeat the value at that index, so a month
					// end after the job's end shows the final figure.
					yValues[ i ] = curIndex < 0 ? 0 : rawYValues[ Math.Min( actualEndIndex, curIndex ) ];
				}
				lastIndex = curIndex;

				// Clamped values set flags that RefreshChart turns into a single warning.
				if( yValues[ i ] > mYMaxValue )
				{
					yValues[ i ] = mYMaxValue;
					mBeyondMaxValue = true;
				}
				if( yValues[ i ] < mYMinValue )
				{
					yValues[ i ] = mYMinValue;
					mBeyondMinValue = true;
				}
			}

			// Storing under an existing name replaces that series' values.
			table[ seriesName ] = yValues;
		}

		/// <summary>
		/// Creates one chart series for each name present in mYValuesTable. Names not in the table
		/// make ConfigureSeries do nothing, so disabled series are skipped here. Afterwards it
		/// turns on the secondary axis and the X margin as needed and resets the axis views.
		/// </summary>
		private void DrawChart()
		{
			// Cumulative
			ConfigureSeries( SeriesNames.EarnedCost, null, mOptions.SeriesColors[ 0 ] );
			ConfigureSeries( SeriesNames.EarnedRevenue, null, mOptions.SeriesColors[ 1 ] );
			ConfigureSeries( SeriesNames.CashCost, null, mOptions.SeriesColors[ 2 ] );
			ConfigureSeries( SeriesNames.CashRevenue, null, mOptions.SeriesColors[ 3 ] );
			ConfigureSeries( SeriesNames.CashFlow, null, mOptions.SeriesColors[ 4 ] );
			ConfigureSeries( SeriesNames.FinanceCost, null, mOptions.SeriesColors[ 5 ] );

			ConfigureSeries( SeriesNames.AsBuiltCost, null, mOptions.SeriesColors[ 6 ] );
			ConfigureSeries( SeriesNames.PlannedCostToDate, null, mOptions.SeriesColors[ 7 ] );

			// GetCostCategories must return at least ten entries, because both the caption and the
			// index below read from it.
			CostCategory[] costCategories =
				CashFlowCalculator.GetCostCategories();
			for( int i = 0; i < 10; i++ )
			{
				ConfigureSeries( SeriesNames.CostCategoryEarnedPrefix + i.ToString(),
					SeriesNames.GetEarnedCategoryCaption( costCategories[ i ] ), mOptions.CategoryColors[ i ] );
				ConfigureSeries( SeriesNames.CostCategoryAsBuiltPrefix + i.ToString(),
					SeriesNames.GetAsBuiltCategoryCaption( costCategories[ i ] ), mOptions.CategoryColorsAsBuilt[ i ] );
				ConfigureSeries( SeriesNames.CostCategoryPlannedPrefix + i.ToString(),
					SeriesNames.GetPlannedCategoryCaption( costCategories[ i ] ), mOptions.CategoryColorsPlanned[ i ] );
			}

			// hasHour turns on the secondary Y axis whenever a quantity chart type is selected,
			// because only quantity series are drawn against that axis.
			bool hasHour = false;
			if( mOptions.Resources )
			{
				if( mOptions.ChartTypeResourceQuantity > 0 )
				{
					for( int i = 0; i < mOptions.SelectedResourceGroups.Count; i++ )
					{
						UnitOfMeasure um = mOptions.SelectedResourceGroups[ i ].DisplayedUnitOfMeasure;
						// The legend shows the group's value with its displayed unit, or "?" when
						// the group has no unit.
						string end = mOptions.SelectedResourceGroups[ i ].DisplayValue + " (" + ( um == null ? "?" : um.Name ) + ")";
						ConfigureSeries( "ResourceQuantity" + i.ToString(),
							end, mOptions.SelectedResourceGroups[ i ].QuantityColor );
					}
					hasHour = true;
				}
				if( mOptions.ChartTypeResourceCost > 0 )
				{
					// Resource cost legends show the currency symbol of the display currency.
					NumberFormatInfo formatInfo = CurrencyUtils.CreateCurrencyFormatProvider( mCurrency ) as NumberFormatInfo;
					for( int i = 0; i < mOptions.SelectedResourceGroups.Count; i++ )
					{
						string label = string.Format( "{0} ({1})",
							mOptions.SelectedResourceGroups[ i ].DisplayValue, formatInfo.CurrencySymbol );
						ConfigureSeries( "ResourceCost" + i.ToString(),
							label, mOptions.SelectedResourceGroups[ i ].CostColor );
					}
				}

				// As-built quantity and cost series are drawn only when the grouping field
				// supports them. Their arrays may still be in the table, but with no chart series
				// they are left out of the export as well, because the export walks mChart.Series.
				if( mOptions.ChartTypeResourceAsBuiltQuantity > 0
					&& ResourceGroupInfo.CanHaveAsBuiltQuantity( mOptions.ResourceGroupFieldName ) )
				{
					for( int i = 0; i < mOptions.SelectedResourceGroups.Count; i++ )
					{
						UnitOfMeasure um = mOptions.SelectedResourceGroups[ i ].DisplayedUnitOfMeasure;
						string end = mOptions.SelectedResourceGroups[ i ].DisplayValue + " (" + ( um == null ? "?" : um.Name ) + ")";
						ConfigureSeries( "ResourceAsBuiltQuantity" + i.ToString(),
							end, mOptions.SelectedResourceGroups[ i ].AsBuiltQuantityColor );
					}
					hasHour = true;
				}
				if( mOptions.ChartTypeResourceAsBuiltCost > 0
					&& ResourceGroupInfo.CanHaveAsBuiltCost( mOptions.ResourceGroupFieldName ) )
				{
					NumberFormatInfo formatInfo = CurrencyUtils.CreateCurrencyFormatProvider( mCurrency ) as NumberFormatInfo;
					for( int i = 0; i < mOptions.SelectedResourceGroups.Count; i++ )
					{
						string label = string.Format( "{0} ({1})",
							mOptions.SelectedResourceGroups[ i ].DisplayValue, formatInfo.CurrencySymbol );
						ConfigureSeries( "ResourceAsBuiltCost" + i.ToString(),
							label, mOptions.SelectedResourceGroups[ i ].AsBuiltCostColor );
					}
				}
			}
			mChartArea.AxisY2.Enabled = hasHour ? AxisEnabled.True : AxisEnabled.False;

			// The X axis margin is turned on only when an enabled column or stacked column series
			// exists, so the columns at both ends are not drawn against the axis edges.
			bool columnChartFound = false;
			foreach( Series series in mChart.Series )
			{
				if( series.Enabled )
				{
					if( series.ChartType == SeriesChartType.Column ||
						series.ChartType == SeriesChartType.StackedColumn )
					{
						columnChartFound = true;
						break;
					}
				}
			}

			mChartArea.AxisX.IsMarginVisible = columnChartFound;
			// A null event argument marks this as a full reset after a redraw, not a user zoom,
			// and SetYIntervals branches on that.
			mChart_AxisViewChanged( this, null );
		}

		/// <summary>
		/// Runs after a user zoom or scroll and after every DrawChart. Setting the Y limits to NaN
		/// hands them back to automatic scaling, and the recalculation gives SetYIntervals fresh
		/// limits to read.
		/// </summary>
		private void mChart_AxisViewChanged( object sender, ViewEventArgs e )
		{
			// Reset the axes.
			mChartArea.AxisY.Maximum = double.NaN;
			mChartArea.AxisY.Minimum = double.NaN;
			mChartArea.AxisY2.Maximum = double.NaN;
			mChartArea.AxisY2.Minimum = double.NaN;
			mChartArea.RecalculateAxesScale();

			SetYIntervals( e );
			SetXIntervals();
		}

		/// <summary>
		/// Keeps the secondary quantity axis lined up with the primary cost axis by a scale factor
		/// of 1, 2 or 5 times a power of ten, and decides which Y axis is zoomable. When e is null
		/// all limits and intervals are set; when e is not null only the secondary view follows a
		/// primary zoom or scroll.
		/// </summary>
		private void SetYIntervals( ViewEventArgs e )
		{
			Axis y = mChartArea.AxisY;
			Axis y2 = mChartArea.AxisY2;

			// This flag describes the primary axis: it is true when that axis has a real maximum
			// and a range other than all zero.
			bool y2IsValid = !double.IsNaN( y.Maximum ) && ( y.Maximum != 0 || y.Minimum != 0 );
			bool shouldHaveY2 = mOptions.ChartTypeResourceQuantity > 0 || mOptions.ChartTypeResourceAsBuiltQuantity > 0;

			if( mOptions.Resources && shouldHaveY2 && ( y2.Enabled == AxisEnabled.True ) )
			{
				// Alignment only applies when the secondary axis has a nonzero range.
				if( y2.Maximum != 0 || y2.Minimum != 0 )
				{
					// Handle the case where the Y-Values are all zero. We have to bletcherously change the Y-Axis scales (to
					// ourselves maintain control), and deal with manually selecting intervals for major, minor, and gridlines.
					if( y2IsValid == false )
					{
						// With no usable primary range, for example when all cost values are zero,
						// the secondary axis becomes the interactive one. It gets its own grid,
						// scrollbar, zoom and Y cursor, and its minor interval is half the major
						// interval.
						if( e == null )
						{
							y2.MajorGrid.Enabled = true;
							y2.MinorGrid.Enabled = true;
							y2.ScrollBar.Enabled = true;
							y2.Maximum = double.NaN;
							y2.Minimum = double.NaN;
							y2.LabelStyle.Interval = double.NaN;
							y2.MajorGrid.Interval = double.NaN;
							y2.MajorTickMark.Interval = double.NaN;
							mChartArea.RecalculateAxesScale();
							y.ScaleView.Zoomable = false;
							y2.ScaleView.Zoomable = true;
							mChartArea.CursorY.AxisType = AxisType.Secondary;
							mChartArea.CursorY.IsUserSelectionEnabled = true;
							mChartArea.CursorY.IsUserEnabled = true;
							double tickMarks2 = y2.MajorGrid.Interval / 2;
							if( tickMarks2 != 0 )
							{
								y2.MinorGrid.Interval = tickMarks2;
								y2.MinorTickMark.Interval = tickMarks2;
							}
							mChartArea.CursorY.Interval = y2.MinorGrid.Interval;
						}
					}
					else
					{
						if( e == null )
						{
							// When the negative side is larger, the primary range is made
							// symmetric. For example, a minimum of -800 and a maximum of 300
							// become -800 and 800. The secondary axis gets the same treatment, so
							// both axes have zero in the same place.
							if( Math.Abs( y.Maximum ) < Math.Abs( y.Minimum ) )
							{
								double max = y.Minimum;
								y.Maximum = Math.Abs( max );
								y.Minimum = max;
								mChartArea.RecalculateAxesScale();
							}
							if( Math.Abs( y2.Maximum ) < Math.Abs( y2.Minimum ) )
							{
								double max = y2.Minimum;
								y2.Maximum = Math.Abs( max );
								y2.Minimum = max;
								mChartArea.RecalculateAxesScale();
							}
						}

						double y1Scale = y.Maximum;
						double y2Scale = y2.Maximum;

						// Results in an integer power of 10.
						double newScale = Math.Pow( 10, Math.Floor( Math.Log10( y1Scale / y2Scale ) ) );
						double scale = y1Scale / newScale;
						if( scale >= 5 * y2Scale )
						{
							newScale *= 5;
						}
						else if( scale >= 2 * y2Scale )
						{
							newScale *= 2;
						}

						if( e == null )
						{
							// The secondary limits and tick interval are derived from the primary
							// axis, so its labels sit on the primary gridlines; for example, a
							// 10000 interval becomes 50. Its own grid and scrollbar are turned off
							// because the primary axis draws them.
							y2.Maximum = y.Maximum / newScale;
							y2.Minimum = y.Minimum / newScale;

							y2.MajorGrid.Enabled = false;
							y2.MinorGrid.Enabled = false;
							y2.ScrollBar.Enabled = false;
							double interval = y.MajorGrid.Interval / newScale;
							y2.MajorTickMark.Interval = interval;
							y2.LabelStyle.Interval = interval;
						}
						else
						{
							// A zoom or scroll on the primary axis is copied to the secondary
							// view, divided by the same factor; for example, position 20000
							// becomes 100.
							if( e.Axis == y )
							{
								y2.ScaleView.Position = e.NewPosition / newScale;
								if( !double.IsNaN( e.NewSize ) )
								{
									y2.ScaleView.Size = e.NewSize / newScale;
								}
							}
						}
					}
				}
			}

			// On a full redraw with a usable primary range, the primary axis becomes the zoomable
			// axis that carries the cursor. Its minor interval is half the major interval, and it
			// gets currency labels.
			if( y2IsValid && ( e == null ) )
			{
				y.ScaleView.Zoomable = true;
				y2.ScaleView.Zoomable = false;
				mChartArea.CursorY.AxisType = AxisType.Primary;
				mChartArea.CursorY.IsUserSelectionEnabled = true;
				mChartArea.CursorY.IsUserEnabled = true;
				double tickMarks = y.MajorGrid.Interval / 2;
				if( tickMarks != 0 )
				{
					y.MinorGrid.Interval = tickMarks;
					y.MinorTickMark.Interval = tickMarks;
				}
				mChartArea.CursorY.Interval = y.MinorGrid.Interval;
				SetCustomYLabels();
			}
		}

		/// <summary>
		/// Replaces the primary Y labels with one currency-formatted label for each major gridline
		/// from the minimum to the maximum. Each label spans one interval on either side of its
		/// value.
		/// </summary>
		private void SetCustomYLabels()
		{
			Axis y = mChartArea.AxisY;

			mChartArea.AxisY.CustomLabels.Clear();
			for( double value = y.Minimum; value <= y.Maximum; value += y.MajorGrid.Interval )
			{
				string value2 = DecimalPrecisionController.FormatValue( DecimalPrecision.Normal,
					FieldFormat.Currency, mCurrency, value );
				CustomLabel cl1 = new CustomLabel( value - y.MajorGrid.Interval, value + y.MajorGrid.Interval,
					value2, 0, LabelMarkStyle.None, GridTickTypes.All );
				mChartArea.AxisY.CustomLabels.Add( cl1 );
			}
		}

		/// <summary>
		/// Resets the X zoom when the current view falls outside the axis limits, for example after
		/// the data shrank. It then picks a labeling scheme from the period type and the visible
		/// width in days.
		/// </summary>
		private void SetXIntervals()
		{
			Axis x = mChartArea.AxisX;
			double viewMin = x.ScaleView.ViewMinimum;
			if( x.ScaleView.ViewMaximum > x.Maximum || viewMin < x.Minimum )
			{
				x.ScaleView.Size = double.NaN;
				x.ScaleView.Position = double.NaN;
			}
			double viewSize = x.ScaleView.Size;
			if( double.IsNaN( viewSize ) )
			{
				// On a date axis the width is measured in days, and the extra 1 counts both end
				// dates.
				viewSize = x.Maximum - x.Minimum + 1; // Entire range.
			}

			// Every interval is first returned to automatic, so settings from an earlier period
			// type or zoom level do not carry over into this scheme.
			x.CustomLabels.Clear();
			x.MajorGrid.Interval = double.NaN;
			x.MajorGrid.IntervalType = DateTimeIntervalType.NotSet;
			x.MajorTickMark.Interval = double.NaN;
			x.MajorTickMark.IntervalType = DateTimeIntervalType.NotSet;
			x.MinorGrid.Interval = double.NaN;
			x.MinorGrid.IntervalType = DateTimeIntervalType.NotSet;
			x.MinorTickMark.Interval = double.NaN;
			x.MinorTickMark.IntervalType = DateTimeIntervalType.NotSet;
			x.LabelStyle.Interval = double.NaN;
			x.LabelStyle.IntervalType = DateTimeIntervalType.NotSet;

			if( mOptions.PeriodType != (int)CashFlowPeriodType.Day )
			{
				// Non-daily period types always get one custom label per X value, thinned to about
				// MaxLabels.
				SetCustomXLabels( mXValues );
			}
			else
			{
				// If we aren't to MaxLabel's on the screen, show all labels.
				if( viewSize < MaxLabels )
				{
					// Fewer than MaxLabels days are visible, so every day is labeled.
					x.Interval = 1;
					x.IntervalType = DateTimeIntervalType.Days;
					x.IntervalOffset = 0;
					x.IntervalOffsetType = DateTimeIntervalType.Days;
				}
				else if( viewSize < MaxLabels * 7 )
				{
					// Up to seven times MaxLabels days get weekly labels offset by six days, with
					// a daily minor grid and daily ticks.
					x.Interval = 1;
					x.IntervalType = DateTimeIntervalType.Weeks;
					x.IntervalOffset = 6;
					x.IntervalOffsetType = DateTimeIntervalType.Days;

					// The labels for gridlines and tick marks are misaligned.
					x.MinorGrid.Interval = 1;
					x.MinorGrid.IntervalType = DateTimeIntervalType.Days;
					x.MinorTickMark.Interval = 1;
					x.MinorTickMark.IntervalType = DateTimeIntervalType.Days;
				}
				else
				{
					// Limit the X-Axis labels to Saturdays.
					ArrayList saturdays = new ArrayList();
					// Wider daily views label only the Saturdays in mXValues, and SetCustomXLabels
					// thins them further.
					for( int i = 0; i < mXValues.Length; i++ )
					{
						if( mXValues[ i ].DayOfWeek == DayOfWeek.Saturday )
						{
							saturdays.Add( mXValues[ i ] );
						}
					}
					SetCustomXLabels( (DateTime[])saturdays.ToArray( typeof( DateTime ) ) );
				}
			}
		}

		// If there are too many points on the graph, only display enough X-Axis labels to fit on the screen
		// (equal to the value of MaxLabels).
		static int MaxLabels = 25;
		/// <summary>
		/// Labels every everyN-th date, with everyN = 1 + count / MaxLabels; for example, 60 dates
		/// give everyN 3 and 20 labels. Each label is centred on its date and spans half the gap to
		/// the next label on each side. The list must hold more than everyN dates, which means at
		/// least two.
		/// </summary>
		private void SetCustomXLabels( DateTime[] xValues )
		{
			int everyN = 1 + xValues.Length / MaxLabels;
			double half = 0.5 * ( xValues[ everyN ].ToOADate() - xValues[ 0 ].ToOADate() );
			for( int i = 0; i < xValues.Length; i += everyN )
			{
				DateTime xd = xValues[ i ];
				CustomLabel cl = new CustomLabel( xd.ToOADate() - half, xd.ToOADate() + half,
					xd.ToString( "d" ), 0, LabelMarkStyle.None, GridTickTypes.All );
				mChartArea.AxisX.CustomLabels.Add( cl );
			}
		}

		/// <summary>
		/// Adds a chart series for a name that has stored Y values, and does nothing when the name
		/// is absent. The caption defaults to the SeriesNames caption. Chart type, axis, stacking
		/// group and dash style are chosen from the name's prefix, and the points are bound to
		/// mXValues.
		/// </summary>
		public void ConfigureSeries( string seriesName, string caption, System.Drawing.Color color )
		{
			double[] yValues;
			mYValuesTable.TryGetValue( seriesName, out yValues );
			if( yValues == null )
			{
				return;
			}
			if( caption == null )
			{
				caption = SeriesNames.GetCaption( seriesName );
			}

			Series series =
				new Series( seriesName );
			series.XValueType = ChartValueType.DateTime;
			mChart.Series.Add( series );

			series.Color = color;
			series.BorderColor = color;
			series.LegendText = caption;
			series.BorderWidth = 3;

			string stackedGroupName = null;

			if( seriesName.StartsWith( "CostCategory" ) )
			{
				series.ChartType = SeriesChartType.Line;
			}
			else if( seriesName.StartsWith( "ResourceQuantity" ) )
			{
				series.YAxisType = AxisType.Secondary;
				// Quantity series keep this unit-precision tooltip, because mChart_MouseMove skips
				// them and does not replace it with currency text.
				series.ToolTip = "#LEGENDTEXT\r\n#VALX\r\n#VALY{N" + AppConfiguration.Instance.QuantityPrecision + "}";
				series.ChartType = GetSeriesChartType( mOptions.ChartTypeResourceQuantity );
				// Each resource kind gets its own stacking group, so quantities, costs and their
				// as-built variants stack separately and not on top of each other.
				stackedGroupName = "ResourceQuantity";
			}
			else if( seriesName.StartsWith( "ResourceCost" ) )
			{
				series.ChartType = GetSeriesChartType( mOptions.ChartTypeResourceCost );
				stackedGroupName = "ResourceCost";
			}
			else if( seriesName.StartsWith( "ResourceAsBuiltQuantity" ) )
			{
				series.YAxisType = AxisType.Secondary;
				series.ToolTip = "#LEGENDTEXT\r\n#VALX\r\n#VALY{N" + AppConfiguration.Instance.QuantityPrecision + "}";
				series.ChartType = GetSeriesChartType( mOptions.ChartTypeResourceAsBuiltQuantity );
				stackedGroupName = "ResourceAsBuiltQuantity";
			}
			else if( seriesName.StartsWith( "ResourceAsBuiltCost" ) )
			{
				series.ChartType = GetSeriesChartType( mOptions.ChartTypeResourceAsBuiltCost );
				stackedGroupName = "ResourceAsBuiltCost";
				series.BorderDashStyle = ChartDashStyle.Dash;
			}
			else if( seriesName == "Cash Flow" )
			{
				// Only a series whose key matches this literal exactly is drawn as columns; every
				// other name falls to the line branch.
				series.ChartType = SeriesChartType.Column;
			}
			else
			{
				series.ChartType = SeriesChartType.Line;

				if( seriesName.StartsWith( "Earned " ) )
				{
					// Names starting with "Earned " and a space are drawn dotted.
					series.BorderDashStyle = ChartDashStyle.Dot;
				}
			}

			if( series.ChartType == SeriesChartType.StackedColumn ||
				series.ChartType == SeriesChartType.StackedArea )
			{
				// Stacked series get no border, so their segments are not outlined.
				series.BorderWidth = 0;
			}

			// This dash or dot setting overrides the earlier choices. The check is greater than 0,
			// so the word has to appear after the start of the name.
			if( series.Name.IndexOf( "AsBuilt" ) > 0 )
			{
				series.BorderDashStyle = ChartDashStyle.Dash;
			}
			else if( series.Name.IndexOf( "Planned" ) > 0 )
			{
				series.BorderDashStyle = ChartDashStyle.Dot;
			}

			string customProperties = "";
			// Columns take half of the space between neighbouring points.
			customProperties = "PointWidth=0.5";
			if( stackedGroupName != null )
			{
				customProperties = customProperties += "," + "StackedGroupName=" + stackedGroupName;
			}
			series.CustomProperties = customProperties;
			series.Enabled = true;

			// Every stored array was sized to mXValues, so the X and Y counts always match when
			// bound.
			series.Points.DataBindXY( mXValues, yValues );
		}

		/// <summary>
		/// Unknown option values fall back to a line chart.
		/// </summary>
		private SeriesChartType GetSeriesChartType( int chartTypeOption )
		{
			switch( (CashFlowOptions.ChartType)chartTypeOption )
			{
				case CashFlowOptions.ChartType.Line:
					return SeriesChartType.Line;
				case CashFlowOptions.ChartType.Column:
					return SeriesChartType.Column;
				case CashFlowOptions.ChartType.StackedArea:
					return SeriesChartType.StackedArea;
				case CashFlowOptions.ChartType.StackedColumn:
					return SeriesChartType.StackedColumn;
				default:
					return SeriesChartType.Line;
			}
		}

		/// <summary>
		/// Shows the calculator's finance total in the first title, converted to the display
		/// currency with two decimals. The title is empty when the finance cost series is turned
		/// off.
		/// </summary>
		private void UpdateFinanceCostTitle()
		{
			ICurrency currency = mCurrency;
			IFormatProvider formatProvider;
			string formatString = DecimalPrecisionController.GetFormatString( 2,
				FieldFormat.Currency, currency, out formatProvider );
			double cost = GetDisplayCostValue( mCalculator.mFinanceTotal, currency );
			mChart.Titles[ 0 ].Text = mOptions.FinanceCost ? string.Format( "{0}: {1}",
				UIContent.CashFlowFinanceCost, string.Format( formatProvider, formatString, cost ) ) : string.Empty;
		}

		/// <summary>
		/// The second title shows the label alone when the schedule was never updated, and
		/// otherwise the local date and time of the last update.
		/// </summary>
		private void UpdateScheduleTitle()
		{
			DateTime d = mJob.ScheduleLastUpdated;
			if( d.Equals( DataAccessManager.EmptyDateTime ) )
			{
				mChart.Titles[ 1 ].Text =
					string.Format( "{0}: ", UIContent.CashFlowScheduleLastUpdated );
			}
			else
			{
				mChart.Titles[ 1 ].Text = string.Format( "{0}: {1} {2}",
					UIContent.CashFlowScheduleLastUpdated,
					mJob.ScheduleLastUpdated.ToLocalTime().ToShortDateString(),
					mJob.ScheduleLastUpdated.ToLocalTime().ToShortTimeString() );
			}
		}

		/// <summary>
		/// Hit-tests the current mouse position. Over a data point of a cost series it shows the
		/// legend text, date and currency value. Quantity series are skipped so their own tooltip
		/// stays, and anything else clears the tooltip.
		/// </summary>
		private void mChart_MouseMove( object sender, MouseEventArgs e )
		{
			Point ptLoc = MousePosition;
			ptLoc = mChart.PointToClient( ptLoc );
			HitTestResult htr = mChart.HitTest( ptLoc.X, ptLoc.Y, ChartElementType.DataPoint );
			if( htr.ChartElementType == ChartElementType.DataPoint &&
				!htr.Series.Name.StartsWith( "ResourceQuantity" ) &&
				!htr.Series.Name.StartsWith( "ResourceAsBuiltQuantity" ) )
			{
				DataPoint point = htr.Series.Points[ htr.PointIndex ];
				if( point.YValues.Length > 0 )
				{
					double value = point.YValues[ 0 ];
					string s1 = DecimalPrecisionController.FormatValue( DecimalPrecision.Normal,
						FieldFormat.Currency, mCurrency, value );

					string toolTip = string.Format( "{0}\r\n{1}\r\n{2}",
						htr.Series.LegendText, DateTime.FromOADate( point.XValue ).ToShortDateString(), s1 );

					ManagedToolTip.SetToolTip( mChart, toolTip );
					return;
				}
			}
			ManagedToolTip.SetToolTip( mChart, null );
		}

		/// <summary>
		/// NaN sizes and positions restore the full view on all three axes. The refresh then
		/// redraws the chart and recalculates the intervals for the reset view.
		/// </summary>
		private void btnZoomReset_Click( object sender, EventArgs e )
		{
			mChart.SuspendLayout();

			// Reset the axes.
			mChartArea.AxisX.ScaleView.Size = double.NaN;
			mChartArea.AxisX.ScaleView.Position = double.NaN;
			mChartArea.AxisY.ScaleView.Size = double.NaN;
			mChartArea.AxisY.ScaleView.Position = double.NaN;
			mChartArea.AxisY2.ScaleView.Size = double.NaN;
			mChartArea.AxisY2.ScaleView.Position = double.NaN;

			RefreshChart();
			mChart.ResumeLayout( true );
		}

		/// <summary>
		/// Saves both dates in the invariant short date format so ParseDate can read them back in
		/// any user culture, and an empty editor saves an empty string. When reading the editors
		/// throws, nothing is refreshed or saved.
		/// </summary>
		private void DateEditValueChanged( object sender, EventArgs e )
		{
			bool settingFailed = true;
			string startDate = "";
			string endDate = "";
			try
			{
				if( deRangeStart.EditValue != null )
				{
					startDate = ( (DateTime)deRangeStart.DateTime ).ToString( "d", CultureInfo.InvariantCulture );
				}
				if( deRangeEnd.EditValue != null )
				{
					endDate = ( (DateTime)deRangeEnd.DateTime ).ToString( "d", CultureInfo.InvariantCulture );
				}
				settingFailed = false;
			}
			catch { }

			if( !settingFailed )
			{
				RefreshChart();

				ProposalSettingFactory.GetFactory().SaveSetting( mJob, mProposalOwner,
													"StartDate", startDate );
				ProposalSettingFactory.GetFactory().SaveSetting( mJob, mProposalOwner,
													"EndDate", endDate );
			}
		}

		/// <summary>
		/// A year of 1 means the editor is empty. That case, and any exception, gives
		/// EmptyDateTime, which callers read as no bound.
		/// </summary>
		private DateTime DateRangeStart
		{
			get
			{
				DateTime startRange = DataAccessManager.EmptyDateTime;
				try
				{
					if( ( (DateTime)deRangeStart.DateTime ).Year != 1 )
					{
						startRange = (DateTime)deRangeStart.DateTime;
					}
				}
				catch { }
				return startRange;
			}
		}

		/// <summary>
		/// Same rules as DateRangeStart, applied to the end editor.
		/// </summary>
		private DateTime DateRangeEnd
		{
			get
			{
				DateTime endRange = DataAccessManager.EmptyDateTime;
				try
				{
					if( ( (DateTime)deRangeEnd.DateTime ).Year != 1 )
					{
						endRange = (DateTime)deRangeEnd.DateTime;
					}
				}
				catch { }
				return endRange;
			}
		}

		/// <summary>
		/// Redraws first and then saves both codes. An empty selection is saved as an empty string,
		/// which Init reads as no item.
		/// </summary>
		private void CostItemRangeChanged( object sender, BusinessObject newValue )
		{
			RefreshChart();

			ProposalSettingFactory.GetFactory().SaveSetting( mJob, mProposalOwner,
				"WbsCodeStart", mCostItemRangeStartBoluc.SelectedValue == null ?
				"" : ( (CostItem)mCostItemRangeStartBoluc.SelectedValue ).WbsCode );

			ProposalSettingFactory.GetFactory().SaveSetting( mJob, mProposalOwner,
				"WbsCodeEnd", mCostItemRangeEndBoluc.SelectedValue == null ?
				"" : ( (CostItem)mCostItemRangeEndBoluc.SelectedValue ).WbsCode );
		}

		/// <summary>
		/// Remembers which lookup asked, so the later selection goes back to that one. The register
		/// is shown through GuiThreadInvoker, not inside the popup request, and its delegate is
		/// created only once.
		/// </summary>
		private void HandleCustomPopupRequest( BusinessObjectLookUpController controller )
		{
			mController = controller;

			if( mShowPickRegisterHandler == null )
			{
				mShowPickRegisterHandler = new ShowPickRegisterEventHandler( ShowPickRegister );
			}
			GuiThreadInvoker.BeginInvoke( mShowPickRegisterHandler, controller.RowFilter );
		}

		private delegate void ShowPickRegisterEventHandler( Filter filter );
		/// <summary>
		/// The register's selection and cancel state go to HandleSelectionFinished once
		/// ShowSelectionRegisterDialog returns.
		/// </summary>
		private void ShowPickRegister( Filter filter )
		{
			HDBaseForm picForm = DialogManager.Instance.ShowSelectionRegisterDialog(
				mJob, CostItemFactory.GetFactory(), false, this, filter );
			HandleSelectionFinished( picForm, picForm.SelectedRows, picForm.Cancelled );
		}

		/// <summary>
		/// The first selected row becomes the value of the lookup that opened the register. A
		/// cancel or an empty selection changes nothing.
		/// </summary>
		private void HandleSelectionFinished( HDBaseForm register,
			IEditableObject[] selectedRows, bool cancelled )
		{
			if( !cancelled && selectedRows != null && selectedRows.Length > 0 )
			{
				BusinessObject boSelected = (BusinessObject)selectedRows[ 0 ];
				mController.SelectedValue = boSelected;
			}
		}

		/// <summary>
		/// Checking the box recreates the predefined finance cost item under the root cost item.
		/// Unchecking deletes it only after VerifyCanBeDeleted passes; a refusal checks the box
		/// again and shows the message unless the exception is silent.
		/// </summary>
		private void cbIncludeFinance_CheckedChanged( object sender, EventArgs e )
		{
			if( cbIncludeFinance.Checked )
			{
				CostItemFactory.GetFactory().ReproducePredefinedCostItem( mJob, CostItem.PredefinedItemIds.FinanceCost,
					CostItemFactory.GetFactory().GetRootCostItem( mJob ) );
			}
			else if( !cbIncludeFinance.Checked )
			{
				CostItem financeCostItem =
					CostItemFactory.GetFactory().GetCostItemFromPredefinedId( mJob, CostItem.PredefinedItemIds.FinanceCost );

				if( financeCostItem != null )
				{
					try
					{
						financeCostItem.VerifyCanBeDeleted();
						CostItemFactory.GetFactory().DeletePredefinedCostItem( mJob, CostItem.PredefinedItemIds.FinanceCost );
					}
					catch( BusinessObjectDeleteException exception )
					{
						cbIncludeFinance.Checked = true;
						if( !exception.IsSilent )
						{
							ErrorHandler.Instance.ShowError( UIContent.Attention, exception.Message, exception.DetailedMessage );
						}
					}
				}
			}
		}

		/// <summary>
		/// With no finance cost item only plug is possible, so choosing cash flips back to plug.
		/// Otherwise work is requested only when the chosen source differs from the current one: a
		/// plug source uses the ChangeToPlug work, and any other source sets the CostSource
		/// property.
		/// </summary>
		private void HandleCostSourceChanged( object sender, EventArgs e )
		{
			CostItem financeCost =
				CostItemFactory.GetFactory().GetCostItemFromPredefinedId( mJob, CostItem.PredefinedItemIds.FinanceCost );
			if( financeCost == null )
			{
				if( rbUseCash.Checked )
				{
					rbUsePlug.Checked = true;
				}
			}
			else
			{
				string newCostSource = rbUsePlug.Checked ? "Plug" : "Detail";
				if( newCostSource != financeCost.CostSource.Description )
				{
					CostSource cs = CostSourceFactory.GetFactory().GetCostSource( mJob, newCostSource );
					if( cs.IsPlug )
					{
						BusinessObjectFactory.RequestWork( mJobArray,
							financeCost, "ChangeToPlug", true );
					}
					else
					{
						BusinessObjectFactory.RequestWorkOnProperty( mJobArray,
							financeCost, "CostSource", true, cs );
					}
				}
			}
		}

		/// <summary>
		/// Stops early when no printer is installed. Print shows the configured print dialog for
		/// the chart's document before printing. Page setup saves orientation, paper kind, paper
		/// source kind and margins, using the keys LoadPageSettings reads back.
		/// </summary>
		private void HandlePrintAction( object sender, ActionEventArgs e )
		{
			if( PrinterSettings.InstalledPrinters == null || PrinterSettings.InstalledPrinters.Count == 0 )
			{
				Utility.MessageBoxShow( UIContent.NoPrintersInstalled );
				return;
			}

			if( e.Action.Identifier == "PrintReport" )
			{
				mDlgPrint.Document = mChart.Printing.PrintDocument;
				if( mDlgPrint.ShowDialog() == DialogResult.OK )
				{
					mChart.Printing.PrintDocument.Print();
				}
			}
			else if( e.Action.Identifier == "PreviewReport" )
			{
				mChart.Printing.PrintPreview();
			}
			else if( e.Action.Identifier == "PageSetup" )
			{
				mChart.Printing.PageSetup();
				UserPreferences.SaveUserPreference( "CashFlowForm.Landscape", mChart.Printing.PrintDocument.DefaultPageSettings.Landscape.ToString() );
				UserPreferences.SaveUserPreference( "CashFlowForm.PaperKind", ( (int)( mChart.Printing.PrintDocument.DefaultPageSettings.PaperSize.Kind ) ).ToString() );
				UserPreferences.SaveUserPreference( "CashFlowForm.PaperSourceKind", ( (int)( mChart.Printing.PrintDocument.DefaultPageSettings.PaperSource.Kind ) ).ToString() );
				// Margins are saved as "left|right|top|bottom" in hundredths of an inch, for
				// example "100|100|100|100".
				String margins = mChart.Printing.PrintDocument.DefaultPageSettings.Margins.Left + "|" +
								 mChart.Printing.PrintDocument.DefaultPageSettings.Margins.Right + "|" +
								 mChart.Printing.PrintDocument.DefaultPageSettings.Margins.Top + "|" +
								 mChart.Printing.PrintDocument.DefaultPageSettings.Margins.Bottom;
				UserPreferences.SaveUserPreference( "CashFlowForm.Margins", margins );
			}
		}

		/// <summary>
		/// Applies saved print preferences, with landscape as the default. Margins are used only
		/// when all four parts are present. Paper size and source are matched by kind against what
		/// the current printer offers, and an unmatched kind keeps the printer default.
		/// </summary>
		private void LoadPageSettings()
		{
			bool landscape = true;
			string str = UserPreferences.GetUserPreference( "CashFlowForm.Landscape" );
			if( str != null && str.Length > 0 )
			{
				landscape = Convert.ToBoolean( str );
			}
			mChart.Printing.PrintDocument.DefaultPageSettings.Landscape = landscape;

			str = UserPreferences.GetUserPreference( "CashFlowForm.Margins" );
			if( str != null && str.Length > 0 )
			{
				string[] parts = str.Split( '|' );
				if( parts.Length == 4 )
				{
					mChart.Printing.PrintDocument.DefaultPageSettings.Margins.Left = Convert.ToInt32( parts[ 0 ] );
					mChart.Printing.PrintDocument.DefaultPageSettings.Margins.Right = Convert.ToInt32( parts[ 1 ] );
					mChart.Printing.PrintDocument.DefaultPageSettings.Margins.Top = Convert.ToInt32( parts[ 2 ] );
					mChart.Printing.PrintDocument.DefaultPageSettings.Margins.Bottom = Convert.ToInt32( parts[ 3 ] );
				}
			}

			str = UserPreferences.GetUserPreference( "CashFlowForm.PaperKind" );
			if( str != null && str.Length > 0 )
			{
				PaperKind val = (PaperKind)Convert.ToInt32( str );
				foreach( PaperSize size in mChart.Printing.PrintDocument.DefaultPageSettings.PrinterSettings.PaperSizes )
				{
					if( size.Kind == val )
					{
						mChart.Printing.PrintDocument.DefaultPageSettings.PaperSize = size;
						break;
					}
				}
			}

			str = UserPreferences.GetUserPreference( "CashFlowForm.PaperSourceKind" );
			if( str != null && str.Length > 0 )
			{
				PaperSourceKind val = (PaperSourceKind)Convert.ToInt32( str );
				foreach( PaperSource source in mChart.Printing.PrintDocument.DefaultPageSettings.PrinterSettings.PaperSources )
				{
					if( source.Kind == val )
					{
						mChart.Printing.PrintDocument.DefaultPageSettings.PaperSource = source;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Draws the title, company name and job line at fixed heights near the top of the page,
		/// the chart inside the margin bounds, and a footer at the bottom margin. The footer always
		/// reads page 1 of 1 because the chart prints on a single page.
		/// </summary>
		private void PrintDocument_PrintPage( object sender, PrintPageEventArgs e )
		{
			// The job line is the readable code alone when the description is blank, and otherwise
			// the code and description joined by " -- ".
			string wbs = mJob.Description == null || mJob.Description.Trim().Length == 0 ?
								mJob.ReadableCode : ( mJob.ReadableCode + " -- " + mJob.Description );
			DateTime now = DateTime.Now;
			string dateTime = string.Format( UIContent.DateAtTime, now.ToString( "d" ), now.ToString( "t" ) );

			Font titleFont = new Font( FontFamily.GenericSansSerif.Name, 10, FontStyle.Bold );
			string chartTitle;
			if( !mOptions.UseCustomTitle )
			{
				chartTitle = UIContent.CashFlowPrintTitle;
			}
			else
			{
				chartTitle = mOptions.CustomTitle ?? "";
			}
			string companyName = SecurityManager.Instance.CompanyName;
			string left3 = wbs;
			Font footerFont = new Font( FontFamily.GenericSansSerif.Name, 6, FontStyle.Bold );
			string versionInfo = dateTime + "  " + AppConfiguration.DisplayVersion;
			string copyright = UIContent.HDCopyright;
			string pagesFooter = string.Format( UIContent.PageXofY, 1, 1 );

			Rectangle bounds = e.MarginBounds;

			StringFormat leftAlign, centerAlign, rightAlign;
			leftAlign = (StringFormat)StringFormat.GenericDefault.Clone();
			leftAlign.Alignment = StringAlignment.Near;
			centerAlign = (StringFormat)StringFormat.GenericDefault.Clone();
			centerAlign.Alignment = StringAlignment.Center;
			rightAlign = (StringFormat)StringFormat.GenericDefault.Clone();
			rightAlign.Alignment = StringAlignment.Far;

			// Title
			float chartTitleBase = ( bounds.Left + bounds.Right ) / 2f;
			e.Graphics.DrawString( chartTitle, titleFont, Brushes.Black, chartTitleBase, 40, centerAlign );
			e.Graphics.DrawString( companyName, titleFont, Brushes.Black, bounds.Left, 60 );
			e.Graphics.DrawString( left3, titleFont, Brushes.Black, bounds.Left, 75 );

			// Chart
			mChart.Printing.PrintPaint( e.Graphics, bounds );

			// Footer
			e.Graphics.DrawString( versionInfo, footerFont, Brushes.Black, bounds.Left, bounds.Bottom, leftAlign );
			e.Graphics.DrawString( copyright, footerFont, Brushes.Black, chartTitleBase, bounds.Bottom, centerAlign );
			e.Graphics.DrawString( pagesFooter, footerFont, Brushes.Black, bounds.Right, bounds.Bottom, rightAlign );
		}

		/// <summary>
		/// Returns DateTime.MinValue for null, empty or unparsable input, and Init skips the editor
		/// in that case.
		/// </summary>
		private DateTime ParseDate( string dateString )
		{
			DateTime parseResult = DateTime.MinValue;
			try
			{
				if( !string.IsNullOrEmpty( dateString ) )
				{
					parseResult = DateTime.Parse( dateString, CultureInfo.InvariantCulture );
				}
			}
			catch { }
			return parseResult;
		}

		/// <summary>
		/// Opens the job's record dialog and, when a child action destination for the cash flow tab
		/// is registered, selects that tab.
		/// </summary>
		private void HandleJobProperties( object sender, EventArgs e )
		{
			ArrayList critsArray = new ArrayList();
			critsArray.Add( mJob );
			Form form = (Form)DialogManager.Instance.ShowRecordDialog( BidMaster.Instance, critsArray, false, false );
			if( form != null )
			{
				ChildActionDestination cad = ActionDestinationRepository.Instance.GetChildActionDestination(
					typeof( JobPropertiesDialog ), "tabpgCashFlow" );
				if( cad != null )
				{
					cad.Select( form );
				}
			}
		}

		/// <summary>
		/// The options are replaced and the chart redrawn only when the dialog returns OK with
		/// options set.
		/// </summary>
		private void HandleDisplaySettings( object sender, EventArgs e )
		{
			using( CashFlowOptionsDialog dlg = new CashFlowOptionsDialog( mJob, mOptions ) )
			{
				if( DialogResult.OK == dlg.ShowDialog() && dlg.Options != null )
				{
					mOptions = dlg.Options;
					RefreshChart();
				}
			}
		}

		private void HandleTable( object sender, EventArgs e )
		{
			ExportToExcel();
		}

		/// <summary>
		/// Asks for a file name and writes a sheet with a block of heading rows, two blank rows, a
		/// header row and one row per X value. The file is opened afterwards only when every step
		/// succeeded.
		/// </summary>
		private void ExportToExcel()
		{
			string filename = "CashFlowExport.xlsx";
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.FileName = filename;
			dlg.Filter = $"{UIContent.FileDescriptionExcelSpreadsheets} (*.xlsx)|*.xlsx|{UIContent.FileDescriptionAllFiles} (*.*)|*.*";
			dlg.Title = UIContent.ExportSpreadsheet;
			DialogResult result = dlg.ShowDialog( this );
			if( DialogResult.OK != result )
			{
				return;
			}
			filename = dlg.FileName;


			// Setup Columns...

			List<string> enabledSeriesNames = new List<string>();

			using( new WaitCursor() )
			{
				var fileHandler = DevExpress.Export.Xl.XlExport.CreateExporter( DevExpress.Export.Xl.XlDocumentFormat.Xlsx );

				FileStream documentFile = null;
				bool fileCreated = false;
				try
				{
					try
					{
						// A file that cannot be created, for example because it is open elsewhere,
						// shows a message and ends the export.
						documentFile = new FileStream( filename, FileMode.Create, FileAccess.ReadWrite );
					}
					catch( IOException )
					{
						ErrorHandler.Instance.ShowError( UIContent.CashFlowExportErrorFileIsOpen, null );
						return;
					}

					using( var document = fileHandler.CreateDocument( documentFile ) )
					{
						document.Options.Culture = CultureInfo.CurrentCulture;

						using( var sheet = document.CreateSheet() )
						{
							sheet.Name = "Cash Flow Export";
							// CreateColumns fills enabledSeriesNames with the same filter
							// CreateHeaderRow uses, so header cells and data columns stay in the
							// same order.
							CreateColumns( sheet, enabledSeriesNames );

							using( new ThreadCultureHelper( true ) )
							{
								// Header

								AddCustomHeadings( sheet, UIContent.CashFlowExcelJobCode, mJob.ReadableCode );
								AddCustomHeadings( sheet, UIContent.CashFlowExcelCostItemRangeStart,
									( (CostItem)mCostItemRangeStartBoluc.SelectedValue )?.WbsCode );
								AddCustomHeadings( sheet, UIContent.CashFlowExcelCostItemRangeEnd,
									( (CostItem)mCostItemRangeEndBoluc.SelectedValue )?.WbsCode );

								AddCustomHeadings( sheet, UIContent.CashFlowExcelDateRangeStart,
									DateRangeStart != DataAccessManager.EmptyDateTime ?
									DateRangeStart.ToString( "d" ) : string.Empty );
								AddCustomHeadings( sheet, UIContent.CashFlowExcelDateRangeEnd,
									DateRangeEnd != DataAccessManager.EmptyDateTime ?
									DateRangeEnd.ToString( "d" ) : string.Empty );
								AddCustomHeadings( sheet, UIContent.CashFlowExcelDateGenerated,
									DateTime.Now.ToString( "F" ) );

								// Two blank rows separate the heading block from the data table.
								AddCustomHeadings( sheet, string.Empty, string.Empty );
								AddCustomHeadings( sheet, string.Empty, string.Empty );

								// Data..

								CreateHeaderRow( sheet );

								ExportData( sheet, enabledSeriesNames );
								// Setting fileCreated only after all data is written makes the
								// finally block open only complete files.
								fileCreated = true;
								return;
							}
						}
					}
				}
				finally
				{
					// The sheet and document are disposed when the return leaves their using
					// blocks, and the stream is closed before the file is handed to Process.Start.
					documentFile?.Dispose();
					if( fileCreated )
					{
						Process.Start( filename );
					}
				}
			}
		}

		/// <summary>
		/// The first column holds dates and is 30 characters wide. Each enabled chart series with
		/// stored values adds a 20-character column, and its name is appended to enabledSeriesNames
		/// in the same order.
		/// </summary>
		private void CreateColumns( DevExpress.Export.Xl.IXlSheet sheet, List<string> enabledSeriesNames )
		{
			var dateColumn = sheet.CreateColumn();
			{
				dateColumn.WidthInCharacters = 30;
			}
			dateColumn.Dispose();

			foreach( Series series in mChart.Series )
			{
				if( series.Enabled )
				{
					string seriesName = series.Name;
					if( mYValuesTable.ContainsKey( seriesName ) )
					{
						enabledSeriesNames.Add( seriesName );

						var column = sheet.CreateColumn();
						{
							column.WidthInCharacters = 20;
						}
						column.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Writes one heading row with a label cell and a value cell.
		/// </summary>
		private void AddCustomHeadings(
			DevExpress.Export.Xl.IXlSheet sheet, string label, string value )
		{
			var row = sheet.CreateRow();
			{
				var col = row.CreateCell();
				{
					col.Value = label;
				}
				col.Dispose();

				var col2 = row.CreateCell();
				{
					col2.Value = value;
				}
				col2.Dispose();
			}
			row.Dispose();
		}

		/// <summary>
		/// Writes the data table's header: a bold, wrapped, shaded row 40 pixels high, with a Date
		/// cell and the legend text of each exported series.
		/// </summary>
		private void CreateHeaderRow( DevExpress.Export.Xl.IXlSheet sheet )
		{
			var cellFormatHeading = new DevExpress.Export.Xl.XlCellFormatting();
			{
				cellFormatHeading.Font = DevExpress.Export.Xl.XlFont.BodyFont();
				cellFormatHeading.Font.Bold = true;
				cellFormatHeading.Alignment = new DevExpress.Export.Xl.XlCellAlignment() { WrapText = true };
				cellFormatHeading.Fill = DevExpress.Export.Xl.XlFill.SolidFill(
					DevExpress.Export.Xl.XlColor.FromTheme( DevExpress.Export.Xl.XlThemeColor.Light2, 0 ) );
			}

			var row = sheet.CreateRow();
			{
				row.HeightInPixels = 40;

				var colHeader = row.CreateCell();
				{
					colHeader.Value = UIContent.CashFlowExcelDate;
					colHeader.ApplyFormatting( cellFormatHeading );
				}
				colHeader.Dispose();

				foreach( Series series in mChart.Series )
				{
					if( series.Enabled )
					{
						string seriesName = series.Name;
						if( mYValuesTable.ContainsKey( seriesName ) )
						{
							var col = row.CreateCell();
							{
								col.Value = series.LegendText;
								col.ApplyFormatting( cellFormatHeading );
							}
							col.Dispose();
						}
					}
				}
			}
			row.Dispose();
		}

		/// <summary>
		/// Writes one row per X value. The date is stored as an OLE automation number with long
		/// date formatting, followed by that period's values in enabledSeriesNames order. These are
		/// the clamped, display-converted values from mYValuesTable. The progress dialog is always
		/// closed in the finally block.
		/// </summary>
		private void ExportData( DevExpress.Export.Xl.IXlSheet sheet, List<string> enabledSeriesNames )
		{
			ProgressBarDialog.Instance.Init( mXValues.Length, UIContent.CashFlowExcelProgressBarInit );

			try
			{
				for( int i = 0; i < mXValues.Length; i++ )
				{
					ProgressBarDialog.Instance.Step( mXValues[ i ].ToString( "D" ) );

					var dataRow = sheet.CreateRow();
					{
						var dateCol = dataRow.CreateCell();
						{
							dateCol.Value = mXValues[ i ].ToOADate();
							dateCol.Formatting = CellFormatting( "D" );
						}
						dateCol.Dispose();

						for( int j = 0; j < enabledSeriesNames.Count; j++ )
						{
							var cellCol = dataRow.CreateCell();
							{
								cellCol.Value = mYValuesTable[ enabledSeriesNames[ j ] ][ i ];
							}
							cellCol.Dispose();
						}
					}
					dataRow.Dispose();
				}
			}
			finally
			{
				ProgressBarDialog.Instance.WorkCompleted();
			}
		}

		/// <summary>
		/// Returns cell formatting built from a .NET format string, such as "D" for a long date.
		/// </summary>
		private DevExpress.Export.Xl.XlCellFormatting CellFormatting( string cellFormat )
		{
			var cellFormatting = new DevExpress.Export.Xl.XlCellFormatting();
			cellFormatting.Font = DevExpress.Export.Xl.XlFont.BodyFont();
			return DevExpress.Export.Xl.XlCellFormatting.FromNetFormat( cellFormat, true );
		}

		#endregion

		#region Business Object Event Handling

		/// <summary>
		/// Every data notification handler ends in RefreshChart, which moves the work to the UI
		/// thread when needed and merges bursts of notifications.
		/// </summary>
		private void HandleJobUpdated( BusinessObjectUpdatedEventArgs arg )
		{
			RefreshChart();
		}

		private void HandleCostItemsChanged( BusinessObjectsChangedEventArgs arg )
		{
			RefreshChart();
		}

		private void HandleBusinessObjectsChanged( BusinessObjectsChangedEventArgs arg )
		{
			RefreshChart();
		}

		private void HandleCurrentDisplayCurrencyChanged( object sender, CurrentDisplayCurrencyChangedEventArgs e )
		{
			// Display currency changes for other jobs are ignored.
			if( e.JobCode != mJob?.Code )
			{
				return;
			}
			RefreshChart();
		}

		private void HandleUnitOfMeasureViewModeUpdated( object sender, UnitOfMeasureViewModeUpdatedEventArgs e )
		{
			RefreshChart();
		}

		/// <summary>
		/// Redraws once when any updated currency changed its Code, and ignores other property
		/// updates.
		/// </summary>
		private void HandleCurrenciesUpdated( BusinessObjectsUpdatedEventArgs e )
		{
			foreach( object obj in e.UpdatedArgsList )
			{
				BusinessObjectUpdatedEventArgs e2 = (BusinessObjectUpdatedEventArgs)obj;
				if( e2.Contains( "Code" ) )
				{
					RefreshChart();
					break;
				}
			}
		}

		#endregion

		#region Superclass Overrides

		/// <summary>
		/// Job tracking is notified only when the job has progress items, and the flag records that
		/// a matching close notification is owed.
		/// </summary>
		protected override void OnLoad( EventArgs e )
		{
			if( ProgressItemFactory.GetFactory().GetBusinessObjectsCount( mJob ) > 0 )
			{
				ProgressItemFactory.GetFactory().HandleJobTrackingFormOpened( mJob );
				mWasJobTrackingActivated = true;
			}
			base.OnLoad( e );
		}

		protected override void OnClosing( CancelEventArgs e )
		{
			// The base class runs first so the close can still be cancelled; the tracking close is
			// sent only when the form really closes and the open notification was sent.
			base.OnClosing( e );

			if( !e.Cancel && mWasJobTrackingActivated )
			{
				ProgressItemFactory.GetFactory().HandleJobTrackingFormClosed( mJob );
			}
		}

		/// <summary>
		/// Removes every subscription Init made, using the stored delegate instances, before the
		/// base disposal runs.
		/// </summary>
		public override void HDDispose()
		{
			mJob.BusinessObjectUpdated -= mJobUpdatedHandler;
			CostItemFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler( mJob, mCostItemsChangedHandler );
			ProgressItemFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler( mJob, mProgressItemsChangedHandler );
			CostCurvePointFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler( mJob, mCostCurvePointsChangedHandler );
			ResourceFactory.GetFactory().RemoveBusinessObjectsChangedEventHandler( mJob, mResourcesChangedHandler );
			CurrencyFactory.GetFactory().RemoveBusinessObjectsUpdatedEventHandler( mJob, mCurrenciesUpdatedHandler );

			AppConfiguration.Instance.CurrentDisplayCurrencyChanged -= mCurrentDisplayCurrencyChangedHandler;
			AppConfiguration.Instance.UnitOfMeasureViewModeUpdated -= mUnitOfMeasureViewModeUpdatedHandler;
			mCostItemRangeStartBoluc.BusinessObjectChanged -= mCostItemRangeChanged;
			mCostItemRangeEndBoluc.BusinessObjectChanged -= mCostItemRangeChanged;
			mCostItemRangeStartBoluc.CustomPopupRequest -= mCustomPopupRequestHandler;
			mCostItemRangeEndBoluc.CustomPopupRequest -= mCustomPopupRequestHandler;
			base.HDDispose();
		}

		#endregion

		#region Fields

		private Job mJob;
		private Job[] mJobArray;
		/// <summary>
		/// Holds the report arrays that GenerateXYValues and the titles read. Each refresh
		/// regenerates the report, but the calculator instance stays the same.
		/// </summary>
		private CashFlowCalculator mCalculator;
		private CashFlowOptions mOptions;
		private ICurrency mCurrency;

		/// <summary>
		/// Period-end dates shared by series binding, axis labeling and the Excel export. They are
		/// replaced only together with mYValuesTable.
		/// </summary>
		private DateTime[] mXValues;
		/// <summary>
		/// Y arrays keyed by series name, each the same length as mXValues, and holding only
		/// enabled series.
		/// </summary>
		private Dictionary<string, double[]> mYValuesTable;

		private BusinessObjectLookUpController mCostItemRangeStartBoluc;
		private BusinessObjectLookUpController mCostItemRangeEndBoluc;
		private BusinessObjectChangedEventHandler mCostItemRangeChanged;
		private BusinessObjectLookUpController.CustomPopupRequestHandler mCustomPopupRequestHandler;
		/// <summary>
		/// Per-user key for the saved cost item and date ranges.
		/// </summary>
		private string mProposalOwner;
		private PrintDialog mDlgPrint;
		private BusinessObjectUpdatedEventHandler mJobUpdatedHandler;
		private BusinessObjectFactory.BusinessObjectsChangedEventHandler mCostItemsChangedHandler;
		private BusinessObjectFactory.BusinessObjectsChangedEventHandler mProgressItemsChangedHandler;
		private BusinessObjectFactory.BusinessObjectsChangedEventHandler mCostCurvePointsChangedHandler;
		private BusinessObjectFactory.BusinessObjectsChangedEventHandler mResourcesChangedHandler;
		private BusinessObjectFactory.BusinessObjectsUpdatedEventHandler mCurrenciesUpdatedHandler;
		private EventHandler<CurrentDisplayCurrencyChangedEventArgs> mCurrentDisplayCurrencyChangedHandler;
		private EventHandler<UnitOfMeasureViewModeUpdatedEventArgs> mUnitOfMeasureViewModeUpdatedHandler;
		/// <summary>
		/// Guards mIsRefreshChartInvoked between background threads and the UI thread.
		/// </summary>
		private object mLock = new object();
		/// <summary>
		/// True while a UI-thread RefreshChart is queued and not yet started.
		/// </summary>
		private bool mIsRefreshChartInvoked;
		private bool mBeyondMaxValue;
		private bool mBeyondMinValue;
		private double mYMaxValue = Math.Pow( 10, 27 ); //SQL Server real type holds about 7 significant digits of accuracy. 10^27 is chosen to fit in any SQL real type without loss of precision.
		private double mYMinValue = -Math.Pow( 10, 27 ); //SQL Server real type holds about 7 significant digits of accuracy.
		private ChartArea mChartArea;
		private CashFlowDialog.ShowPickRegisterEventHandler mShowPickRegisterHandler;
		/// <summary>
		/// The lookup that last asked for the pick register; HandleSelectionFinished writes the
		/// chosen item into it.
		/// </summary>
		private BusinessObjectLookUpController mController;
		/// <summary>
		/// Set in OnLoad when the open notification was sent, so OnClosing sends the matching close
		/// notification.
		/// </summary>
		private bool mWasJobTrackingActivated;

		#endregion
	}
}
