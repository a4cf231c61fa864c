using System.Linq;
using System.Windows.Forms;
using TalvoNix.DataAccess;
using TalvoNix.DataFoundationServices;
using TalvoNix.JobServices;
using TalvoNix.JobServices.GUI;
using TalvoNix.UserInterface;
using Xunit;

namespace TalvoNix.Tests
{
	/// <summary>The filters a window puts on a register's columns, and its cells typed in place.</summary>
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

		[Fact]
		public void CollapsibleCodeCell_LeftWithoutTyping_KeepsItsCode_AndATypedCodeIsKept()
		{
			Job job = UIFixture.NewJob("UICodeCell");
			StandardRegisterDialog register = UIFixture.OpenRegister(job, AccountFactory.GetFactory());
			Account kept = AddAccount(register, "100");
			Account typed = AddAccount(register, "200");
			GridViewEx view = register.RegisterController.View;
			DataGridView grid = register.gridControl.Controls.OfType<DataGridView>().Single();
			int code = grid.Columns.Cast<DataGridViewColumn>().Single(c => c.HeaderText == view.Columns.ColumnByFieldName("Code").Caption).Index;
			int keptRow = Enumerable.Range(0, view.RowCount).Single(i => view.GetRow(i) == kept);

			// The editor starts from the code, not the shown text (the level's indentation and marker), which the other rows keep.
			grid.CurrentCell = grid[code, keptRow];
			Assert.True(grid.BeginEdit(true));
			Assert.Equal("100", grid.EditingControl.Text);
			Assert.Equal("  200", grid[code, 1 - keptRow].FormattedValue);
			Assert.True(grid.EndEdit());
			grid.CurrentCell = grid[code, 1 - keptRow];
			Assert.True(grid.BeginEdit(true));
			grid.EditingControl.Text = "250";
			Assert.True(grid.EndEdit());
			Assert.Equal("100", kept.Code);
			Assert.Equal("250", typed.Code);
			register.Close();
			job.Close();
		}
	}
}
