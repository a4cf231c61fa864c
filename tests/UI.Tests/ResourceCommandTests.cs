using System;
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
	/// <summary>
	/// The commands of 006's registers (the consumers' actions and the labour rates import) as the
	/// user chooses them in the windows Estimate.exe opens; the modal windows they open are answered
	/// as a user would.
	/// </summary>
	public class ResourceCommandTests
	{
		internal static Job[] Jobs(Job job)
		{
			return new[] { job };
		}

		internal static Resource CreateResource(Job job, string code)
		{
			return (Resource)BusinessObjectFactory.RequestWork(Jobs(job), ResourceFactory.GetFactory(), "CreateResource", true, job, code, LaborResource.ResourceTypeID);
		}

		internal static T OpenRegister<T>(Job job, BusinessObjectFactory factory) where T : Form
		{
			T register = (T)DialogManager.CreateRegisterDialog(job, factory, typeof(T));
			register.Show();
			Application.DoEvents();
			return register;
		}

		/// <summary>The register's command of the action (on the bar of the grid).</summary>
		internal static ToolStripItem Command(GridControlEx grid, string identifier)
		{
			return grid.Controls.OfType<ToolStrip>().Single().Items[identifier];
		}

		private static void Focus(GridControlEx grid, object row)
		{
			GridViewEx view = grid.PrimaryView;
			for (int i = 0; i < view.RowCount; i++)
			{
				if (view.GetRow(view.GetVisibleRowHandle(i)) == row)
				{
					view.ClearSelection();
					view.FocusedRowHandle = view.GetVisibleRowHandle(i);
					view.SelectRow(view.FocusedRowHandle);
				}
			}
		}

		/// <summary>Picks the object in the register of type T that comes up in selection mode, with OK.</summary>
		private static Func<Form, bool> Pick<T>(object row) where T : HDBaseForm
		{
			return form =>
			{
				T register = form as T;
				if (register == null || !register.IsSelectionModeActive)
				{
					return false;
				}
				Focus(register.GridView.GridControlEx, row);
				((Button)register.Controls.Find("btnOK", true).Single()).PerformClick();
				return true;
			};
		}

		/// <summary>
		/// A workbook of one craft in the layout the import reads: craft, location and dates in A2:A5,
		/// "ID" in C38 and below it three sections (wage scales) of the crafts' codes, descriptions and
		/// rates from column F (base wage, FICA, ...).
		/// </summary>
		internal static void WriteLabourRates(string path)
		{
			using (XLWorkbook workbook = new XLWorkbook())
			{
				IXLWorksheet sheet = workbook.AddWorksheet("Carpenters 2026");
				sheet.Cell(2, 1).Value = "Carpenter";
				sheet.Cell(3, 1).Value = "Springfield";
				sheet.Cell(4, 1).Value = new DateTime(2026, 1, 1);
				sheet.Cell(5, 1).Value = new DateTime(2026, 12, 31);
				sheet.Cell(38, 3).Value = "ID";
				for (int section = 0; section < 3; section++)
				{
					int row = 39 + 3 * section;
					sheet.Cell(row, 3).Value = "CARP";
					sheet.Cell(row, 4).Value = "Carpenter";
					sheet.Cell(row + 1, 3).Value = "FORE";
					sheet.Cell(row + 1, 4).Value = "Foreman";
					for (int column = 6; column <= 20; column++)
					{
						sheet.Cell(row, column).Value = (column == 6 ? 30 + 3 * section : column == 7 ? 2.5 : 0);
						sheet.Cell(row + 1, column).Value = (column == 6 ? 40 + 4 * section : 0);
					}
				}
				workbook.SaveAs(path);
			}
		}

		[Fact]
		public void LabourRatesImport_ReadsTheWorkbook_AndSetsTheRatesOfTheJobsLabourResources()
		{
			Job job = UIFixture.NewJob("UILabourImport");
			string path = Path.Combine(Path.GetTempPath(), "TalvoNix.LabourRates.xlsx");
			WriteLabourRates(path);
			List<string> messages = new List<string>();

			using (ResourceRegisterDialog register = OpenRegister<ResourceRegisterDialog>(job, ResourceFactory.GetFactory()))
			{
				UiDriver.Run(() => Command(register.resourceRegisterControl.gridLabor, "ImportLaborExcel").PerformClick(),
					form =>
					{
						ImportLaborExcelDialog dialog = form as ImportLaborExcelDialog;
						if (dialog == null)
						{
							return false;
						}
						dialog.txtPath.Text = path;
						dialog.btnOpen.PerformClick();
						dialog.btnImport.PerformClick();
						return true;
					},
					UiDriver.AnswerMessageBox(messages, DialogResult.OK));
			}

			Resource carpenter = (Resource)ResourceFactory.GetFactory().GetBusinessObject(job, "Code", "CARP");
			Assert.IsType<LaborResource>(carpenter);
			Assert.Equal("Carpenter", carpenter.Description);
			Assert.Equal(30.0, carpenter.GetUnitCost(1, CostCategoryManager.GetCostCategoryIndex("Labor Base")).StoredValue);
			Assert.Equal(2.5, carpenter.GetUnitCost(1, CostCategoryManager.GetCostCategoryIndex("FICA")).StoredValue);
			Assert.Equal(36.0, carpenter.GetUnitCost(3, CostCategoryManager.GetCostCategoryIndex("Labor Base")).StoredValue);
			Assert.Single(messages);
			job.Close();
		}

		/// <summary>Import Labour Rates from Excel of the whole workbook; then the weights dialog of a craft of two sheets, when one is given.</summary>
		private static void ImportLabourRates(ResourceRegisterDialog register, string path, List<string> messages, params string[] weights)
		{
			List<Func<Form, bool>> steps = new List<Func<Form, bool>>();
			steps.Add(form =>
			{
				ImportLaborExcelDialog dialog = form as ImportLaborExcelDialog;
				if (dialog == null)
				{
					return false;
				}
				dialog.txtPath.Text = path;
				dialog.btnOpen.PerformClick();
				dialog.btnImport.PerformClick();
				return true;
			});
			if (weights.Length > 0)
			{
				steps.Add(form =>
				{
					ImportLaborMergeDialog dialog = form as ImportLaborMergeDialog;
					if (dialog == null)
					{
						return false;
					}
					for (int i = 0; i < weights.Length; i++)
					{
						dialog.mTextBoxes[i].Text = weights[i];
					}
					dialog.btnOk.PerformClick();
					return true;
				});
			}
			steps.Add(UiDriver.AnswerMessageBox(messages, DialogResult.OK));
			UiDriver.Run(() => Command(register.resourceRegisterControl.gridLabor, "ImportLaborExcel").PerformClick(), steps.ToArray());
		}

		private static double LabourBase(Job job, string code, int scale)
		{
			Resource resource = (Resource)ResourceFactory.GetFactory().GetBusinessObject(job, "Code", code);
			return resource.GetUnitCost(scale, CostCategoryManager.GetCostCategoryIndex("Labor Base")).StoredValue;
		}

		[Fact]
		public void LabourRatesImport_OfASheetOfTwoWageScales_EndsAtItsLastCode()
		{
			Job job = UIFixture.NewJob("UILabourTwoScales");
			string path = Path.Combine(Path.GetTempPath(), "TalvoNix.LabourRatesTwoScales.xlsx");
			WriteLabourRates(path);
			using (XLWorkbook workbook = new XLWorkbook(path))
			{
				workbook.Worksheet(1).Rows(45, 46).Clear();
				workbook.Save();
			}
			List<string> messages = new List<string>();

			using (ResourceRegisterDialog register = OpenRegister<ResourceRegisterDialog>(job, ResourceFactory.GetFactory()))
			{
				ImportLabourRates(register, path, messages);
			}

			Assert.Equal(30.0, LabourBase(job, "CARP", 1));
			Assert.Equal(33.0, LabourBase(job, "CARP", 2));
			Assert.Equal(44.0, LabourBase(job, "FORE", 2));
			Assert.Contains(UIContent.ImportLaborExcelMessageFinished, Assert.Single(messages));
			job.Close();
		}

		[Fact]
		public void LabourRatesImport_WithASheetThatHasNoIdRow_ImportsTheOtherSheet()
		{
			Job job = UIFixture.NewJob("UILabourNoId");
			string path = Path.Combine(Path.GetTempPath(), "TalvoNix.LabourRatesNoId.xlsx");
			WriteLabourRates(path);
			using (XLWorkbook workbook = new XLWorkbook(path))
			{
				IXLWorksheet notes = workbook.AddWorksheet("Labourers 2026");
				notes.Cell(2, 1).Value = "Labourer";
				notes.Cell(3, 1).Value = "Springfield";
				notes.Cell(4, 1).Value = new DateTime(2026, 1, 1);
				notes.Cell(5, 1).Value = new DateTime(2026, 12, 31);
				notes.Cell(40, 3).Value = "Rates to follow";
				workbook.Save();
			}
			List<string> messages = new List<string>();

			using (ResourceRegisterDialog register = OpenRegister<ResourceRegisterDialog>(job, ResourceFactory.GetFactory()))
			{
				ImportLabourRates(register, path, messages);
			}

			Assert.Equal(30.0, LabourBase(job, "CARP", 1));
			Assert.Contains(UIContent.ImportLaborExcelMessageFinished, Assert.Single(messages));
			job.Close();
		}

		[Fact]
		public void LabourRatesImport_MergingTwoSheetsOfACraft_GivesACodeOfOneSheetThatSheetsRates()
		{
			Job job = UIFixture.NewJob("UILabourMerge");
			string path = Path.Combine(Path.GetTempPath(), "TalvoNix.LabourRatesMerge.xlsx");
			WriteLabourRates(path);
			using (XLWorkbook workbook = new XLWorkbook(path))
			{
				// The second agreement of the craft lists only the carpenter, at 50 in each scale.
				IXLWorksheet second = workbook.Worksheet(1).CopyTo("Carpenters 2026 B");
				for (int section = 0; section < 3; section++)
				{
					second.Cell(39 + 3 * section, 6).Value = 50;
					second.Row(40 + 3 * section).Clear();
				}
				workbook.Save();
			}
			List<string> messages = new List<string>();

			using (ResourceRegisterDialog register = OpenRegister<ResourceRegisterDialog>(job, ResourceFactory.GetFactory()))
			{
				ImportLabourRates(register, path, messages, "60", "40");
			}

			Assert.Equal(38.0, LabourBase(job, "CARP", 1), 6);
			Assert.Equal(40.0, LabourBase(job, "FORE", 1), 6);
			Assert.Equal(48.0, LabourBase(job, "FORE", 3), 6);
			job.Close();
		}

		[Fact]
		public void EmployeesRegister_Deactivate_MakesTheSelectedEmployeeInactive()
		{
			Job job = UIFixture.NewJob("UIEmployees");
			ActualResource employee = (ActualResource)BusinessObjectFactory.RequestWork(Jobs(job), ActualResourceFactory.GetFactory(), "CreateActualResource", true,
				job, ActualResourceTypes.Employee, "E1", "Pat", CreateResource(job, "CARP"));
			List<string> messages = new List<string>();

			using (ActualResourceRegisterDialog register = OpenRegister<ActualResourceRegisterDialog>(job, ActualResourceFactory.GetFactory()))
			{
				Focus(register.gridEmployees, employee);
				Assert.False(Command(register.gridEmployees, "EditActivate").Enabled);
				UiDriver.Run(() => Command(register.gridEmployees, "EditDeactivate").PerformClick(), UiDriver.AnswerMessageBox(messages, DialogResult.Yes));
				// The work was queued on the business-object thread; a waited request runs after it.
				BusinessObjectFactory.RequestWork(Jobs(job), ActualResourceFactory.GetFactory(), "GetBusinessObjectsCount", true, job);
			}

			Assert.False(employee.IsActive);
			job.Close();
		}

		[Fact]
		public void ResourcesRegister_CopyToResourceFile_PutsTheResourceInThePickedFile()
		{
			Job job = UIFixture.NewJob("UIResourceFile");
			Resource carpenter = CreateResource(job, "CARP");
			ResourceFile file = (ResourceFile)BusinessObjectFactory.RequestWork(Jobs(job), ResourceFileFactory.GetFactory(), "CreateResourceFile", true, job, "Carpentry");

			using (ResourceRegisterDialog register = OpenRegister<ResourceRegisterDialog>(job, ResourceFactory.GetFactory()))
			{
				Focus(register.resourceRegisterControl.gridAll, carpenter);
				UiDriver.Run(() => Command(register.resourceRegisterControl.gridAll, "CopyToResourceFile").PerformClick(), Pick<ResourceFileRegisterDialog>(file));
			}

			// In its own job the resource is its own copy: it is put in the file.
			Assert.Equal(file, carpenter.ResourceFile);
			job.Close();
		}

		/// <summary>Crews > Insert Resource... shows the Resources register in selection mode; its pick becomes a member.</summary>
		[Fact]
		public void CrewsRegister_InsertResource_MakesThePickedResourceAMemberOfTheCrew()
		{
			Job job = UIFixture.NewJob("UICrews");
			Resource carpenter = CreateResource(job, "CARP");
			ResourceAssembly crew = (ResourceAssembly)BusinessObjectFactory.RequestWork(Jobs(job), ResourceAssemblyFactory.GetFactory(), "CreateResourceAssembly", true, job, "CREW1");

			using (ResourceAssemblyRegisterDialog register = OpenRegister<ResourceAssemblyRegisterDialog>(job, ResourceAssemblyFactory.GetFactory()))
			{
				Focus(register.grid, crew);
				UiDriver.Run(() => Command(register.grid, "InsertResource").PerformClick(), Pick<ResourceRegisterDialog>(carpenter));
			}

			Assert.Equal(carpenter, ((ResourceAssemblyMember)crew.Members.Cast<object>().Single()).GetResource());
			job.Close();
		}
	}
}
