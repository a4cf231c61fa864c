using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;

namespace TalvoNix.UserInterface
{
	/// <summary>
	/// The layout of the supplier default record dialog.
	/// </summary>
	public class DefaultSellerSettingRecordForm : RecordForm
	{
		public Button btnPrev;
		public LookUpEditEx lkupResource;
		public TextBox txtResourceDescription;
		public LookUpEditEx lkupUM;
		public LookUpEditEx lkupQuoteGroup;
		public LookUpEditEx lkupDefaultQuotedPrice;
		public TextBox txtSellerListPrice;
		public TextBox txtSellerAdjustmentPercent;
		public TextBox txtSellerProductReference;
		public TextBox txtSellerProductDescription;
		public LookUpEditEx lkupResourceFile;
		public LookUpEditEx lkupGeographicArea;
		public LookUpEditEx lkupOrganizationalCategory;
		public LookUpEditEx lkupWageZone;
		public LookUpEditEx lkupTag1;
		public LookUpEditEx lkupTag2;
		public LookUpEditEx lkupTag3;

		public DefaultSellerSettingRecordForm()
		{
			btnPrev = new Button();
			btnPrev.Name = "btnPrev";
			btnPrev.Text = "Prev";
			btnPrev.AutoSize = true;
			lkupResource = new LookUpEditEx();
			lkupResource.Name = "lkupResource";
			lkupResource.Width = 260;
			txtResourceDescription = new TextBox();
			txtResourceDescription.Name = "txtResourceDescription";
			txtResourceDescription.Width = 260;
			lkupUM = new LookUpEditEx();
			lkupUM.Name = "lkupUM";
			lkupUM.Width = 260;
			lkupQuoteGroup = new LookUpEditEx();
			lkupQuoteGroup.Name = "lkupQuoteGroup";
			lkupQuoteGroup.Width = 260;
			lkupDefaultQuotedPrice = new LookUpEditEx();
			lkupDefaultQuotedPrice.Name = "lkupDefaultQuotedPrice";
			lkupDefaultQuotedPrice.Width = 260;
			txtSellerListPrice = new TextBox();
			txtSellerListPrice.Name = "txtSellerListPrice";
			txtSellerListPrice.Width = 260;
			txtSellerAdjustmentPercent = new TextBox();
			txtSellerAdjustmentPercent.Name = "txtSellerAdjustmentPercent";
			txtSellerAdjustmentPercent.Width = 260;
			txtSellerProductReference = new TextBox();
			txtSellerProductReference.Name = "txtSellerProductReference";
			txtSellerProductReference.Width = 260;
			txtSellerProductDescription = new TextBox();
			txtSellerProductDescription.Name = "txtSellerProductDescription";
			txtSellerProductDescription.Width = 260;
			lkupResourceFile = new LookUpEditEx();
			lkupResourceFile.Name = "lkupResourceFile";
			lkupResourceFile.Width = 260;
			lkupGeographicArea = new LookUpEditEx();
			lkupGeographicArea.Name = "lkupGeographicArea";
			lkupGeographicArea.Width = 260;
			lkupOrganizationalCategory = new LookUpEditEx();
			lkupOrganizationalCategory.Name = "lkupOrganizationalCategory";
			lkupOrganizationalCategory.Width = 260;
			lkupWageZone = new LookUpEditEx();
			lkupWageZone.Name = "lkupWageZone";
			lkupWageZone.Width = 260;
			lkupTag1 = new LookUpEditEx();
			lkupTag1.Name = "lkupTag1";
			lkupTag1.Width = 260;
			lkupTag2 = new LookUpEditEx();
			lkupTag2.Name = "lkupTag2";
			lkupTag2.Width = 260;
			lkupTag3 = new LookUpEditEx();
			lkupTag3.Name = "lkupTag3";
			lkupTag3.Width = 260;
			AddField(null, btnPrev);
			AddField(NewLabel("Resource:"), lkupResource);
			AddField(NewLabel("Resource Description:"), txtResourceDescription);
			AddField(NewLabel("UM:"), lkupUM);
			AddField(NewLabel("Quote Group:"), lkupQuoteGroup);
			AddField(NewLabel("Default Quoted Price:"), lkupDefaultQuotedPrice);
			AddField(NewLabel("Seller List Price:"), txtSellerListPrice);
			AddField(NewLabel("Seller Adjustment Percent:"), txtSellerAdjustmentPercent);
			AddField(NewLabel("Seller Product Reference:"), txtSellerProductReference);
			AddField(NewLabel("Seller Product Description:"), txtSellerProductDescription);
			AddField(NewLabel("Resource File:"), lkupResourceFile);
			AddField(NewLabel("Geographic Area:"), lkupGeographicArea);
			AddField(NewLabel("Organizational Category:"), lkupOrganizationalCategory);
			AddField(NewLabel("Wage Zone:"), lkupWageZone);
			AddField(NewLabel("Tag1:"), lkupTag1);
			AddField(NewLabel("Tag2:"), lkupTag2);
			AddField(NewLabel("Tag3:"), lkupTag3);
		}
	}
}
