using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.UserInterface;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>The labour rates import of the Resources register in a job that had an import before.</summary>
	public class LabourImportAgainTests
	{
		/// <summary>Import Labour Rates from Excel: the dialog opens the workbook and imports; the messages that follow are answered.</summary>
		private static void Import(ResourceRegisterDialog register, string path, List<string> messages, System.Action<ImportLaborExcelDialog> opened)
		{
			UiDriver.Run(() => ResourceCommandTests.Command(register.resourceRegisterControl.gridLabor, "ImportLaborExcel").PerformClick(),
				form =>
				{
					ImportLaborExcelDialog dialog = form as ImportLaborExcelDialog;
					if (dialog == null)
					{
						return false;
					}
					dialog.txtPath.Text = path;
					dialog.btnOpen.PerformClick();
					opened(dialog);
					dialog.btnImport.PerformClick();
					return true;
				},
				UiDriver.AnswerMessageBox(messages, System.Windows.Forms.DialogResult.OK));
		}

		[Fact]
		public void SecondImport_OfAWorkbookWithoutAStartDate_ListsNoSheet_AndSaysNoneIsSelected()
		{
			Job job = UIFixture.NewJob("UILabourAgain");
			string path = Path.Combine(Path.GetTempPath(), "TalvoNix.LabourRatesFirst.xlsx");
			string undated = Path.Combine(Path.GetTempPath(), "TalvoNix.LabourRatesUndated.xlsx");
			ResourceCommandTests.WriteLabourRates(path);
			using (XLWorkbook workbook = new XLWorkbook(path))
			{
				workbook.Worksheet(1).Cell(4, 1).Clear();
				workbook.SaveAs(undated);
			}
			List<string> messages = new List<string>();
			int rowsListed = -1;

			using (ResourceRegisterDialog register = ResourceCommandTests.OpenRegister<ResourceRegisterDialog>(job, ResourceFactory.GetFactory()))
			{
				Import(register, path, messages, dialog => { });
				messages.Clear();
				Import(register, undated, messages, dialog => rowsListed = dialog.gridSheets.PrimaryView.RowCount);
			}

			Assert.Equal(0, rowsListed);
			Assert.Contains(UIContent.ImportLaborExcelErrorNoSheetsSelected, Assert.Single(messages));
			job.Close();
		}

		[Fact]
		public void Import_WithTheIncludeBoxOfTheOnlySheetCleared_SaysNoneIsSelected()
		{
			Job job = UIFixture.NewJob("UILabourCleared");
			string path = Path.Combine(Path.GetTempPath(), "TalvoNix.LabourRatesCleared.xlsx");
			ResourceCommandTests.WriteLabourRates(path);
			List<string> messages = new List<string>();

			using (ResourceRegisterDialog register = ResourceCommandTests.OpenRegister<ResourceRegisterDialog>(job, ResourceFactory.GetFactory()))
			{
				// The user clears the sheet's Include box (its editor posts the value as it changes), then clicks the next cell.
				Import(register, path, messages, dialog =>
				{
					DataGridView grid = dialog.gridSheets.Controls.OfType<DataGridView>().Single();
					grid.CurrentCell = grid[0, 0];
					grid.BeginEdit(false);
					((IDataGridViewEditingCell)grid.CurrentCell).EditingCellFormattedValue = false;
					grid.NotifyCurrentCellDirty(true);
					grid.CurrentCell = grid[1, 0];
				});
			}

			Assert.Contains(UIContent.ImportLaborExcelErrorNoSheetsSelected, Assert.Single(messages));
			job.Close();
		}
	}
}
