namespace TalvoNix.ServiceProviders.CostAccountDetailXmlImport
{
    partial class TrackingDetailOptionsControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TrackingDetailOptionsControl));
            this.rbAddNew = new System.Windows.Forms.RadioButton();
            this.rbOverwrite = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rbAddNew
            // 
            resources.ApplyResources(this.rbAddNew, "rbAddNew");
            this.rbAddNew.Name = "rbAddNew";
            this.rbAddNew.UseVisualStyleBackColor = false;
            // 
            // rbOverwrite
            // 
            this.rbOverwrite.Checked = true;
            resources.ApplyResources(this.rbOverwrite, "rbOverwrite");
            this.rbOverwrite.Name = "rbOverwrite";
            this.rbOverwrite.TabStop = true;
            this.rbOverwrite.UseVisualStyleBackColor = false;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.rbOverwrite);
            this.groupBox1.Controls.Add(this.rbAddNew);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // TrackingDetailOptionsControl
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.groupBox1);
            this.MinimumSize = new System.Drawing.Size(460, 140);
            this.Name = "TrackingDetailOptionsControl";
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public System.Windows.Forms.RadioButton rbAddNew;
        public System.Windows.Forms.RadioButton rbOverwrite;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox groupBox1;


    }
}
