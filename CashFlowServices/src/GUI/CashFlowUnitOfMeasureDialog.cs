/*
 * Lets the user pick a unit of measure for a job: a lookup controller bound to lkupUM starts on
 * the given default unit, lists only units of the given measurement type sorted by Name, and
 * SelectedUM returns its current choice.
 */
using TalvoNix.UnitConversionServices;
using TalvoNix.JobServices;
using TalvoNix.DataAccess;
using TalvoNix.UserInterface;

namespace TalvoNix.CashFlowServices.GUI
{
	internal class CashFlowUnitOfMeasureDialog : CashFlowUnitOfMeasureForm
	{
		private BusinessObjectLookUpController mBoluc;

		public CashFlowUnitOfMeasureDialog(
			Job job, MeasurementType measurementType, UnitOfMeasure defaultUM)
		{
			mBoluc = new BusinessObjectLookUpController(job,
				UnitOfMeasureFactory.GetFactory(), defaultUM, lkupUM, false);

			string column = "Name";

			Filter filter = new Filter();
            // The filter compares MeasurementTypeUID against the type's UID.
            filter.AddCondition("MeasurementTypeUID", Condition.OperatorType.IsEqual, measurementType.UID);

			mBoluc.SetFilterAndSort(filter, column);
		}

		public UnitOfMeasure SelectedUM
		{
			get { return (UnitOfMeasure)mBoluc.SelectedValue; }
		}
	}
}
