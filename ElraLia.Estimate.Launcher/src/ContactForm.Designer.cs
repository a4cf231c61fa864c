namespace ElraLia.Estimate.Launcher
{
  partial class ContactForm
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ContactForm));
      this.tlpContact = new System.Windows.Forms.TableLayoutPanel();
      this.labelCompanyName = new System.Windows.Forms.Label();
      this.labelAddress2 = new System.Windows.Forms.Label();
      this.labelAddress1 = new System.Windows.Forms.Label();
      this.linkSupportEmail = new System.Windows.Forms.LinkLabel();
      this.linkWebsite = new System.Windows.Forms.LinkLabel();
      this.labelPhone = new System.Windows.Forms.Label();
      this.tlpContact.SuspendLayout();
      this.SuspendLayout();
      //
      // tlpContact
      //
      this.tlpContact.BackColor = System.Drawing.Color.Transparent;
      this.tlpContact.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tlpContact.BackgroundImage")));
      this.tlpContact.ColumnCount = 3;
      this.tlpContact.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
      this.tlpContact.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpContact.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 64F));
      this.tlpContact.Controls.Add(this.labelCompanyName, 1, 1);
      this.tlpContact.Controls.Add(this.labelAddress2, 1, 4);
      this.tlpContact.Controls.Add(this.labelAddress1, 1, 3);
      this.tlpContact.Controls.Add(this.linkSupportEmail, 1, 9);
      this.tlpContact.Controls.Add(this.linkWebsite, 1, 8);
      this.tlpContact.Controls.Add(this.labelPhone, 1, 6);
      this.tlpContact.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tlpContact.Location = new System.Drawing.Point(0, 0);
      this.tlpContact.Name = "tlpContact";
      this.tlpContact.RowCount = 12;
      this.tlpContact.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 112F));
      this.tlpContact.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpContact.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
      this.tlpContact.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpContact.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpContact.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
      this.tlpContact.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpContact.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
      this.tlpContact.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpContact.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tlpContact.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tlpContact.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 16F));
      this.tlpContact.Size = new System.Drawing.Size(484, 259);
      this.tlpContact.TabIndex = 0;
      //
      // labelCompanyName
      //
      this.labelCompanyName.AutoSize = true;
      this.labelCompanyName.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelCompanyName.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelCompanyName.Location = new System.Drawing.Point(67, 112);
      this.labelCompanyName.Name = "labelCompanyName";
      this.labelCompanyName.Size = new System.Drawing.Size(350, 18);
      this.labelCompanyName.TabIndex = 0;
      this.labelCompanyName.Text = "ElraLia, Inc.";
      this.labelCompanyName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // labelAddress2
      //
      this.labelAddress2.AutoSize = true;
      this.labelAddress2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelAddress2.Location = new System.Drawing.Point(67, 159);
      this.labelAddress2.Name = "labelAddress2";
      this.labelAddress2.Size = new System.Drawing.Size(350, 13);
      this.labelAddress2.TabIndex = 0;
      this.labelAddress2.Text = "Springfield, ST 00000";
      this.labelAddress2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // labelAddress1
      //
      this.labelAddress1.AutoSize = true;
      this.labelAddress1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelAddress1.Location = new System.Drawing.Point(67, 146);
      this.labelAddress1.Name = "labelAddress1";
      this.labelAddress1.Size = new System.Drawing.Size(350, 13);
      this.labelAddress1.TabIndex = 0;
      this.labelAddress1.Text = "100 Main St, Suite 1";
      this.labelAddress1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // linkSupportEmail
      //
      this.linkSupportEmail.AutoSize = true;
      this.linkSupportEmail.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
      this.linkSupportEmail.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(80)))), ((int)(((byte)(129)))));
      this.linkSupportEmail.Location = new System.Drawing.Point(67, 230);
      this.linkSupportEmail.Name = "linkSupportEmail";
      this.linkSupportEmail.Size = new System.Drawing.Size(107, 13);
      this.linkSupportEmail.TabIndex = 1;
      this.linkSupportEmail.TabStop = true;
      this.linkSupportEmail.Tag = "";
      this.linkSupportEmail.Text = "support@vendor.example";
      this.linkSupportEmail.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.linkSupportEmail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSupportEmail_LinkClicked);
      //
      // linkWebsite
      //
      this.linkWebsite.AutoSize = true;
      this.linkWebsite.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
      this.linkWebsite.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(11)))), ((int)(((byte)(80)))), ((int)(((byte)(129)))));
      this.linkWebsite.Location = new System.Drawing.Point(67, 217);
      this.linkWebsite.Name = "linkWebsite";
      this.linkWebsite.Size = new System.Drawing.Size(119, 13);
      this.linkWebsite.TabIndex = 1;
      this.linkWebsite.TabStop = true;
      this.linkWebsite.Tag = "";
      this.linkWebsite.Text = "http://www.vendor.example";
      this.linkWebsite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.linkWebsite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkWebsite_LinkClicked);
      //
      // labelPhone
      //
      this.labelPhone.AutoSize = true;
      this.labelPhone.Location = new System.Drawing.Point(67, 188);
      this.labelPhone.Name = "labelPhone";
      this.labelPhone.Size = new System.Drawing.Size(88, 13);
      this.labelPhone.TabIndex = 0;
      this.labelPhone.Text = "+1-555-010-0100";
      this.labelPhone.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      //
      // ContactForm
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
      this.ClientSize = new System.Drawing.Size(484, 259);
      this.ControlBox = false;
      this.Controls.Add(this.tlpContact);
      this.DoubleBuffered = true;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ContactForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.tlpContact.ResumeLayout(false);
      this.tlpContact.PerformLayout();
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.TableLayoutPanel tlpContact;
    private System.Windows.Forms.Label labelCompanyName;
    private System.Windows.Forms.Label labelAddress1;
    private System.Windows.Forms.Label labelAddress2;
    private System.Windows.Forms.Label labelPhone;
    private System.Windows.Forms.LinkLabel linkWebsite;
    private System.Windows.Forms.LinkLabel linkSupportEmail;
  }
}
