using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the crew (resource assembly) record dialog: the crew and its members.
	/// </summary>
	public class ResourceAssemblyRecordForm : RecordForm
	{
		public TabControlEx tabControl;
		public TabPageEx tpAssemblyDetails;
		public GridControlEx grid;
		public TextBox txtCode;
		public TextBox txtDescription;
		public TextBox txtQuantity;
		public LookUpEditEx lkupUnitOfMeasure;
		public LookUpEditEx lkupOrganizationalCategory;
		public LookUpEditEx lkupWageZone;
		public Label lblManCount;
		public Label lblEquipCount;
		public LookUpEditEx lkupGeographicArea;
		public LookUpEditEx lkupResourceFile;
		public LookUpEditEx lkupTag1;
		public Label lblTag1;
		public LookUpEditEx lkupTag2;
		public Label lblTag2;
		public LookUpEditEx lkupTag3;
		public Label lblTag3;
		public Label lblUnitCost;
		public LookUpEditEx lkupCurrency;
		public TextBox txtLastChangedBy;
		public TextBox txtLastChangedOn;
		public TextBox txtNotes;
		public TreeListEx treeCosts;

		public ResourceAssemblyRecordForm()
		{
			tabControl = new TabControlEx();
			tabControl.Name = "tabControl";
			tabControl.Size = new Size(520, 200);
			txtCode = new TextBox();
			txtCode.Name = "txtCode";
			txtCode.Width = 260;
			txtDescription = new TextBox();
			txtDescription.Name = "txtDescription";
			txtDescription.Width = 260;
			txtQuantity = new TextBox();
			txtQuantity.Name = "txtQuantity";
			txtQuantity.Width = 260;
			lkupUnitOfMeasure = new LookUpEditEx();
			lkupUnitOfMeasure.Name = "lkupUnitOfMeasure";
			lkupUnitOfMeasure.Width = 260;
			lkupOrganizationalCategory = new LookUpEditEx();
			lkupOrganizationalCategory.Name = "lkupOrganizationalCategory";
			lkupOrganizationalCategory.Width = 260;
			lkupWageZone = new LookUpEditEx();
			lkupWageZone.Name = "lkupWageZone";
			lkupWageZone.Width = 260;
			lblManCount = new Label();
			lblManCount.Name = "lblManCount";
			lblManCount.Text = "Man Count";
			lblManCount.AutoSize = true;
			lblEquipCount = new Label();
			lblEquipCount.Name = "lblEquipCount";
			lblEquipCount.Text = "Equip Count";
			lblEquipCount.AutoSize = true;
			lkupGeographicArea = new LookUpEditEx();
			lkupGeographicArea.Name = "lkupGeographicArea";
			lkupGeographicArea.Width = 260;
			lkupResourceFile = new LookUpEditEx();
			lkupResourceFile.Name = "lkupResourceFile";
			lkupResourceFile.Width = 260;
			lkupTag1 = new LookUpEditEx();
			lkupTag1.Name = "lkupTag1";
			lkupTag1.Width = 260;
			lblTag1 = new Label();
			lblTag1.Name = "lblTag1";
			lblTag1.Text = "Tag1";
			lblTag1.AutoSize = true;
			lkupTag2 = new LookUpEditEx();
			lkupTag2.Name = "lkupTag2";
			lkupTag2.Width = 260;
			lblTag2 = new Label();
			lblTag2.Name = "lblTag2";
			lblTag2.Text = "Tag2";
			lblTag2.AutoSize = true;
			lkupTag3 = new LookUpEditEx();
			lkupTag3.Name = "lkupTag3";
			lkupTag3.Width = 260;
			lblTag3 = new Label();
			lblTag3.Name = "lblTag3";
			lblTag3.Text = "Tag3";
			lblTag3.AutoSize = true;
			lblUnitCost = new Label();
			lblUnitCost.Name = "lblUnitCost";
			lblUnitCost.Text = "Unit Cost";
			lblUnitCost.AutoSize = true;
			lkupCurrency = new LookUpEditEx();
			lkupCurrency.Name = "lkupCurrency";
			lkupCurrency.Width = 260;
			txtLastChangedBy = new TextBox();
			txtLastChangedBy.Name = "txtLastChangedBy";
			txtLastChangedBy.Width = 260;
			txtLastChangedOn = new TextBox();
			txtLastChangedOn.Name = "txtLastChangedOn";
			txtLastChangedOn.Width = 260;
			txtNotes = new TextBox();
			txtNotes.Name = "txtNotes";
			txtNotes.Width = 260;
			treeCosts = new TreeListEx();
			treeCosts.Name = "treeCosts";
			treeCosts.Size = new Size(520, 200);
			tpAssemblyDetails = new TabPageEx();
			tpAssemblyDetails.Name = "tpAssemblyDetails";
			tpAssemblyDetails.Text = "Details";
			tabControl.TabPages.Add(tpAssemblyDetails);
			AddField(null, tabControl);
			grid = new GridControlEx();
			grid.Name = "grid";
			grid.Size = new Size(520, 200);
			AddField(null, grid);
			AddField(NewLabel("Code:"), txtCode);
			AddField(NewLabel("Description:"), txtDescription);
			AddField(NewLabel("Quantity:"), txtQuantity);
			AddField(NewLabel("Unit Of Measure:"), lkupUnitOfMeasure);
			AddField(NewLabel("Organizational Category:"), lkupOrganizationalCategory);
			AddField(NewLabel("Wage Zone:"), lkupWageZone);
			AddField(null, lblManCount);
			AddField(null, lblEquipCount);
			AddField(NewLabel("Geographic Area:"), lkupGeographicArea);
			AddField(NewLabel("Resource File:"), lkupResourceFile);
			AddField(lblTag1, lkupTag1);
			AddField(lblTag2, lkupTag2);
			AddField(lblTag3, lkupTag3);
			AddField(null, lblUnitCost);
			AddField(NewLabel("Currency:"), lkupCurrency);
			AddField(NewLabel("Last Changed By:"), txtLastChangedBy);
			AddField(NewLabel("Last Changed On:"), txtLastChangedOn);
			AddField(NewLabel("Notes:"), txtNotes);
			AddField(null, treeCosts);
		}
	}
}
