using System.Linq;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>The filters a window puts on a register's columns.</summary>
	public class RegisterFilterTests
	{
		private static Account AddAccount(StandardRegisterDialog register, string code)
		{
			Account account = (Account)register.RegisterController.CreateNewBusinessObject();
			account.SetColumnValue("Code", code, -1, true, false);
			return account;
		}

		[Fact]
		public void ColumnFilter_ShowsOnlyMatchingRows_AndClearUserFilterShowsAllAgain()
		{
			Job job = UIFixture.NewJob("UIColumnFilter");
			StandardRegisterDialog register = UIFixture.OpenRegister(job, AccountFactory.GetFactory());
			AddAccount(register, "100");
			AddAccount(register, "200");
			GridViewEx view = register.RegisterController.View;

			Filter filter = new Filter();
			filter.AddCondition("Code", Condition.OperatorType.Equal, "200");
			view.Columns.ColumnByFieldName("Code").FilterInfo = new ColumnFilterInfoEx(filter);
			Assert.Equal(new[] { "200" }, register.RegisterController.GetShownBusinessObjects().Cast<Account>().Select(a => a.Code).ToArray());

			// A filter on a column the factory does not hold is left to the window's own handler.
			Filter foreign = new Filter();
			foreign.AddCondition("FilterByResource", Condition.OperatorType.Contains, "X");
			view.Columns.ColumnByFieldName("Description").FilterInfo = new ColumnFilterInfoEx(foreign);
			Assert.Equal(1, view.RowCount);

			register.gridControl.ClearUserFilter(view);
			Assert.Equal(2, view.RowCount);
			register.Close();
			job.Close();
		}
	}
}
