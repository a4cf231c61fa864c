using System;
using System.Collections;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.NetworkServices.Common;
using TalvoNix.SecurityServices;
using TalvoNix.UserInterface;
using TalvoNix.UtilityServices.Configuration;
using Action = TalvoNix.SecurityServices.Action;

namespace TalvoNix.JobProgressServices.GUI
{
	/// <summary>
	/// Class for managing the UI state of the actions related to this BusinessObject.
	/// </summary>
	public class ProgressItemPlugForecastFactoryActionConsumer : BusinessObjectFactoryActionConsumer
	{
		public ProgressItemPlugForecastFactoryActionConsumer(ProgressItemPlugForecastFactory factory) : base(factory)
		{ }

		public override bool IsActionVisible(Action action, ActionEventArgs e)
		{
			bool visible = base.IsActionVisible(action, e);
			if (visible)
			{
				// These actions are hidden, not just disabled, so they never show up for plug
				// forecasts.
				if (action.Identifier == "EditCut" ||
					action.Identifier == "EditNew" ||
					action.Identifier == "EditDelete")
				{
					// PlugForecasts can't be added, deleted, or cut/pasted into
					visible = false;
				}
				else if (action.Identifier == "SetAsForecastDriver")
				{
					visible = IsSetAsForecastDriverAllowed((BusinessObjectActionEventArgs)e);
				}
			}
			return visible;
		}

		public override bool IsActionEnabled(Action action, ActionEventArgs e)
		{
			bool enabled = base.IsActionEnabled(action, e);
			if (enabled)
			{
				BusinessObjectActionEventArgs boae = (BusinessObjectActionEventArgs)e;
				if (action.Identifier == "EditPaste")
				{
					// Paste needs a grid with block selection; without a grid it is always
					// disabled.
					if (boae.Grid == null || !boae.Grid.IsBlockSelectEnabled)
					{
						enabled = false;
					}
				}
			}
			return enabled;
		}

		protected virtual void HandleSetAsForecastDriver(object sender, BusinessObjectActionEventArgs e)
		{
			// No need to do anything if we don't have a selected column or a datasource
			if (e.ActualView == null || e.ActualView.FocusedColumn == null)
			{
				return;
			}
			try
			{
				if (this.IsSetAsForecastDriverAllowed(e))
				{
					BusinessObjectFactory.RequestWork(e.JobArray,
										typeof(ProgressItemPlugForecastFactoryActionConsumer),
										"SetAsForecastDriverWork",
										true,
										e.SelectedObjects,
										e.ActualView.FocusedColumn.FieldName);
				}
			}
			catch (Exception exception)
			{
				LogManager.Log(exception);
				ErrorHandler.Instance.HandleException(exception);
			}
		}


		// This work method is called from HandleSetAsForecastDriver asynchronously in this class.
		private static void SetAsForecastDriverWork(ArrayList plugForecasts, String selectedField)
		{
			// HD.23302 we need to ensure the given field is set as the forecast driver via method
			// SetPropertyOnBusinessObject.
			ColumnInfo colInfo = ProgressItemPlugForecastFactory.GetFactory().GetColumnInfo(selectedField);
			foreach (ProgressItemPlugForecast plugForecast in plugForecasts)
			{
				// The flag is set only for the duration of the set call and cleared after each
				// item. Reading the value and writing the same value back goes through
				// SetPropertyOnBusinessObject, so the selected field becomes the driver while the
				// amount stays the same.
				plugForecast.mKeepLastEdited = true;
				object value = colInfo.GetPropertyFromBusinessObject(plugForecast);
				colInfo.SetPropertyOnBusinessObject(plugForecast, value);
				plugForecast.mKeepLastEdited = false;
			}
		}

		private bool IsSetAsForecastDriverAllowed(BusinessObjectActionEventArgs e)
		{
			// No need to do anything if we don't have a selected column or a datasource
			if (e.ActualView == null || e.ActualView.FocusedColumn == null || e.ActualView.SelectedRowsCount == 0)
				return false;

			// Verify the focused column is a "forecast field"
			if (!ProgressItemPlugForecast.IsEditableForcastField(e.ActualView.FocusedColumn.FieldName))
			{
				return false;
			}

			return true;
		}
	}
}
