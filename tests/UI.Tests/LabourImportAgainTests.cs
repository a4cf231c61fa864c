using System.Collections.Generic;
using System.IO;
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
	}
}
