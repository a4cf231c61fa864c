using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.ResourceServices;
using TalvoNix.ResourceServices.GUI;
using TalvoNix.UserInterface;
using Xunit;
using static TalvoNix.Tests.ResourceCommandTests;
using static TalvoNix.Tests.UIFixture;

namespace TalvoNix.Tests
{
	/// <summary>
	/// The filter, view and copy commands of 006's Resources, Crews and Contacts windows (each
	/// window's Actions menu), chosen as the user chooses them in the windows Estimate.exe opens.
	/// </summary>
	public class RegisterActionTests
	{
		private static ResourceAssembly CreateCrew(Job job, string code, Resource member)
		{
			ResourceAssembly crew = (ResourceAssembly)BusinessObjectFactory.RequestWork(Jobs(job), ResourceAssemblyFactory.GetFactory(), "CreateResourceAssembly", true, job, code);
			if (member != null)
			{
				BusinessObjectFactory.RequestWork(Jobs(job), ResourceAssemblyMemberFactory.GetFactory(), "CreateResourceAssemblyMember", true, job, member.UID, crew);
			}
			return crew;
		}

		private static Contact CreateContact(Job job, string lastName)
		{
			Contact contact = (Contact)BusinessObjectFactory.RequestWork(Jobs(job), ContactFactory.GetFactory(), "CreateContact", true, job, null);
			contact.LastName = lastName;
			return contact;
		}

		/// <summary>The column's values of the rows the grid shows, in order.</summary>
		private static string[] Shown(GridControlEx grid, string columnName = "Code")
		{
			GridViewEx view = grid.PrimaryView;
			return Enumerable.Range(0, view.RowCount).Select(i => Convert.ToString(((BusinessObject)view.GetRow(view.GetVisibleRowHandle(i))).GetColumnValue(columnName))).OrderBy(s => s).ToArray();
		}

		/// <summary>Picks the object in the filter dialog's look-up, with OK.</summary>
		private static Func<Form, bool> PickInFilterDialog(BusinessObject bo)
		{
			return form =>
			{
				if (!(form is FilterByResourceForm) && !(form is FilterByQuoteGroupForm))
				{
					return false;
				}
				AllControls(form).OfType<LookUpEdit>().Single().EditValue = bo.UID;
				((Button)form.Controls.Find("btnOK", true).Single()).PerformClick();
				return true;
			};
		}

		private static IEnumerable<Control> AllControls(Control control)
		{
			return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(AllControls(c)));
		}

		/// <summary>Checks the object of that code in the copy dialog, with OK.</summary>
		private static Func<Form, bool> CopyChecked(string code)
		{
			return form =>
			{
				JobServices.GUI.CopyBusinessObjectsDialog dialog = form as JobServices.GUI.CopyBusinessObjectsDialog;
				if (dialog == null)
				{
					return false;
				}
				dialog.lvwObjects.Items.Cast<ListViewItem>().Single(item => Equals(((BusinessObject)item.Tag).GetColumnValue("Code"), code)).Checked = true;
				dialog.btnOK.PerformClick();
				return true;
			};
		}

		/// <summary>Types the job's code in the prompt for the job to copy from, with OK.</summary>
		private static Func<Form, bool> SourceJob(string code)
		{
			return form =>
			{
				ComboBox combo = form.Controls.OfType<ComboBox>().FirstOrDefault();
				if (combo == null)
				{
					return false;
				}
				combo.Text = code;
				form.Controls.OfType<Button>().Single().PerformClick();
				return true;
			};
		}

		[Fact]
		public void ResourcesRegister_Filters_ShowTheMatchingResources_AndClearShowsAllAgain()
		{
			Job job = UIFixture.NewJob("UIResourceFilters");
			Resource used = CreateResource(job, "USED");
			CreateResource(job, "IDLE");
			used.UtilizationCount = (Quantity)used.CreateViewDependentValue("UtilizationCount", 8.0, ViewDependentValueType.StoredValue);
			List<string> messages = new List<string>();

			using (ResourceRegisterDialog register = OpenRegister<ResourceRegisterDialog>(job, ResourceFactory.GetFactory()))
			{
				GridControlEx grid = register.resourceRegisterControl.gridAll;
				UiDriver.Run(() => ChooseAction(register, "FilterUtilized"), UiDriver.AnswerMessageBox(messages, DialogResult.OK));
				Assert.Equal(new[] { "USED" }, Shown(grid));
				UiDriver.Run(() => ChooseAction(register, "FilterNotUtilized"), UiDriver.AnswerMessageBox(messages, DialogResult.OK));
				Assert.Equal(new[] { "IDLE" }, Shown(grid));
				ChooseAction(register, "FilterClear");
				Assert.Equal(new[] { "IDLE", "USED" }, Shown(grid));
				// No resource has cells linked to a spreadsheet in this build.
				UiDriver.Run(() => ChooseAction(register, "FilterHasExcelLinks"), UiDriver.AnswerMessageBox(messages, DialogResult.OK));
				Assert.Empty(Shown(grid));
				ChooseAction(register, "FilterClear");
				Assert.Equal(2, Shown(grid).Length);
			}
			job.Close();
		}

		[Fact]
		public void ResourcesRegister_CostDetailsAndUtilization_OpenTheirRegistersOfTheJob()
		{
			Job job = UIFixture.NewJob("UIResourceViews");
			using (ResourceRegisterDialog register = OpenRegister<ResourceRegisterDialog>(job, ResourceFactory.GetFactory()))
			{
				ChooseAction(register, "CostDetails");
				ChooseAction(register, "Utilization");
			}
			foreach (BusinessObjectFactory factory in new[] { ResourceCostFactory.GetFactory(), BusinessObjectManager.Instance.GetFactory(DataModelID.EmploymentCosts) })
			{
				Form opened = DialogManager.Instance.GetRegisterDialog(job, factory);
				Assert.True(opened != null && opened.Visible, factory.TableName);
				opened.Close();
			}
			job.Close();
		}

		[Fact]
		public void ResourcesRegister_CopyToLibraryAndFromJob_CopyTheCheckedResource()
		{
			Job source = UIFixture.NewJob("UIResourceSource");
			CreateResource(source, "FROMJOB");
			// The job copied from is not open: the command loads it.
			source.Save();
			source.Close();
			Job job = UIFixture.NewJob("UIResourceCopies");
			CreateResource(job, "TOLIB");

			using (ResourceRegisterDialog register = OpenRegister<ResourceRegisterDialog>(job, ResourceFactory.GetFactory()))
			{
				UiDriver.Run(() => ChooseAction(register, "CopyToLibrary"), CopyChecked("TOLIB"));
				UiDriver.Run(() => ChooseAction(register, "ImportResourcesFrom"), SourceJob(source.Code), CopyChecked("FROMJOB"));
			}

			// The copies keep their unit and currency (those of the same name in the job they are copied to).
			foreach (Resource copy in new[] { ResourceFactory.GetFactory().GetBusinessObject(JobFactory.LibraryJob, "Code", "TOLIB"), ResourceFactory.GetFactory().GetBusinessObject(job, "Code", "FROMJOB") })
			{
				Assert.Equal("Hour", copy.UnitOfMeasure.Name);
				Assert.NotEqual(Guid.Empty, copy.CurrencyUID);
			}
			Assert.False(JobFactory.GetFactory().IsLoaded(source.Code));
			job.Close();
		}

		[Fact]
		public void CrewsRegister_FilterByResource_ShowsTheCrewsWithTheResource_AndClearShowsAllAgain()
		{
			Job job = UIFixture.NewJob("UICrewFilters");
			Resource carpenter = CreateResource(job, "CARP");
			CreateCrew(job, "FRAMING", carpenter);
			CreateCrew(job, "CLEANUP", null);

			using (ResourceAssemblyRegisterDialog register = OpenRegister<ResourceAssemblyRegisterDialog>(job, ResourceAssemblyFactory.GetFactory()))
			{
				UiDriver.Run(() => ChooseAction(register, "FilterByResource"), PickInFilterDialog(carpenter));
				Assert.Equal(new[] { "FRAMING" }, Shown(register.grid));
				ChooseAction(register, "FilterClear");
				Assert.Equal(new[] { "CLEANUP", "FRAMING" }, Shown(register.grid));
			}
			job.Close();
		}

		[Fact]
		public void CrewsRegister_CopyToLibraryAndFromJob_CopyTheCheckedCrew()
		{
			Job source = UIFixture.NewJob("UICrewSource");
			CreateCrew(source, "FROMJOBCREW", CreateResource(source, "MEMBER"));
			source.Save();
			source.Close();
			Job job = UIFixture.NewJob("UICrewCopies");
			Resource member = CreateResource(job, "MEMBER");
			CreateCrew(job, "TOLIBCREW", member);
			// The member's resource, not in the library, rolls up to a roll-up under another.
			foreach (string code in new[] { "A", "A.1" })
			{
				using (new BatchHelper(job, QuantityRollUpFactory.GetFactory()))
				{
					QuantityRollUp rollUp = QuantityRollUpFactory.GetFactory().CreateQuantityRollUp(job);
					rollUp.Code = code;
					member.QuantityRollUpUID = rollUp.UID;
				}
			}

			using (ResourceAssemblyRegisterDialog register = OpenRegister<ResourceAssemblyRegisterDialog>(job, ResourceAssemblyFactory.GetFactory()))
			{
				UiDriver.Run(() => ChooseAction(register, "CopyToLibrary"), CopyChecked("TOLIBCREW"));
				UiDriver.Run(() => ChooseAction(register, "CopyFromJob"), SourceJob(source.Code), CopyChecked("FROMJOBCREW"));
			}

			// A copied member is the resource of the same code in the job it is copied to, copied there with its
			// roll-up but not the roll-up's parent (parent links are never copied).
			ResourceAssembly copy = (ResourceAssembly)ResourceAssemblyFactory.GetFactory().GetBusinessObject(JobFactory.LibraryJob, "Code", "TOLIBCREW");
			Resource copied = ((ResourceAssemblyMember)copy.Members.Cast<object>().Single()).GetResource();
			Assert.Equal("MEMBER", copied.Code);
			Assert.Equal(JobFactory.LibraryJob, copied.JobAttachedTo);
			Assert.Equal("A.1", copied.QuantityRollUp.Code);
			Assert.Null(QuantityRollUpFactory.GetFactory().GetQuantityRollUp(JobFactory.LibraryJob, "A"));
			copy = (ResourceAssembly)ResourceAssemblyFactory.GetFactory().GetBusinessObject(job, "Code", "FROMJOBCREW");
			Assert.Same(member, ((ResourceAssemblyMember)copy.Members.Cast<object>().Single()).GetResource());
			job.Close();
		}

		[Fact]
		public void ContactsRegister_FilterByResourceAndByQuoteGroup_ShowTheirSellers_AndClearShowsAllAgain()
		{
			// A quote group is read from the job's file (this build makes none).
			UIFixture.NewJob("UIContactFilters").Save();
			JobFactory.GetFactory().GetJob("UIContactFilters").Close();
			DataSet data = DataAccessManager.LoadDataSet("UIContactFilters");
			DataRow group = data.Tables[QuoteGroupTagFactory.GetFactory().TableName].Rows.Add();
			group["UID"] = Guid.NewGuid();
			group["Description"] = "Concrete";
			DataAccessManager.SaveDataSet(data);
			Job job = UIFixture.NewJob("UIContactFilters");
			QuoteGroupTag concrete = QuoteGroupTagFactory.GetFactory().GetQuoteGroupTag(job, "Concrete");
			Resource carpenter = CreateResource(job, "CARP");
			Contact framer = CreateContact(job, "Framer");
			Contact supplier = CreateContact(job, "Supplier");
			DefaultSellerSettingFactory.GetFactory().CreateDefaultSellerSetting(job, framer, carpenter);
			DefaultSellerSettingFactory.GetFactory().CreateDefaultSellerSetting(job, supplier, concrete);

			using (ContactRegisterDialog register = OpenRegister<ContactRegisterDialog>(job, ContactFactory.GetFactory()))
			{
				UiDriver.Run(() => ChooseAction(register, "FilterByResource"), PickInFilterDialog(carpenter));
				Assert.Equal(new[] { "Framer" }, Shown(register.gridControl, "LastName"));
				ChooseAction(register, "FilterClear");
				UiDriver.Run(() => ChooseAction(register, "FilterByQuoteGroup"), PickInFilterDialog(concrete));
				Assert.Equal(new[] { "Supplier" }, Shown(register.gridControl, "LastName"));
				ChooseAction(register, "FilterClear");
				Assert.Equal(new[] { "Framer", "Supplier" }, Shown(register.gridControl, "LastName"));
			}
			job.Close();
		}
	}
}
