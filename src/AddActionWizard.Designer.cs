namespace Rags {
    public sealed class AddActionWizard : System.Windows.Forms.Form {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Panel tabPanel;
        private System.Windows.Forms.TabControl TheTabCtrl;
        private System.Windows.Forms.TabPage AddActionPage;
        private System.Windows.Forms.TabPage AddTransitionPage;
        private System.Windows.Forms.Button OKButton;
        private System.Windows.Forms.Button CancelButton;
        private System.Windows.Forms.Button ApplyButton;
        private System.Windows.Forms.Label AddActionLabel1;

        public AddActionWizard() {
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddActionWizard));
			this.tabPanel = new System.Windows.Forms.Panel();
			this.TheTabCtrl = new System.Windows.Forms.TabControl();
			this.AddActionPage = new System.Windows.Forms.TabPage();
			this.AddActionLabel1 = new System.Windows.Forms.Label();
			this.AddTransitionPage = new System.Windows.Forms.TabPage();
			this.OKButton = new System.Windows.Forms.Button();
			this.ApplyButton = new System.Windows.Forms.Button();
			this.CancelButton = new System.Windows.Forms.Button();
			this.tabPanel.SuspendLayout();
			this.TheTabCtrl.SuspendLayout();
			this.AddActionPage.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabPanel
			// 
			this.tabPanel.Controls.Add(this.TheTabCtrl);
			this.tabPanel.Location = new System.Drawing.Point(-3, 0);
			this.tabPanel.Name = "tabPanel";
			this.tabPanel.Size = new System.Drawing.Size(559, 378);
			this.tabPanel.TabIndex = 0;
			// 
			// TheTabCtrl
			// 
			this.TheTabCtrl.Alignment = System.Windows.Forms.TabAlignment.Bottom;
			this.TheTabCtrl.Controls.Add(this.AddActionPage);
			this.TheTabCtrl.Controls.Add(this.AddTransitionPage);
			this.TheTabCtrl.Cursor = System.Windows.Forms.Cursors.Default;
			this.TheTabCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TheTabCtrl.Location = new System.Drawing.Point(0, 0);
			this.TheTabCtrl.Multiline = true;
			this.TheTabCtrl.Name = "TheTabCtrl";
			this.TheTabCtrl.SelectedIndex = 0;
			this.TheTabCtrl.Size = new System.Drawing.Size(559, 378);
			this.TheTabCtrl.TabIndex = 1;
			// 
			// AddActionPage
			// 
			this.AddActionPage.Controls.Add(this.AddActionLabel1);
			this.AddActionPage.Location = new System.Drawing.Point(4, 4);
			this.AddActionPage.Name = "AddActionPage";
			this.AddActionPage.Padding = new System.Windows.Forms.Padding(3);
			this.AddActionPage.Size = new System.Drawing.Size(551, 352);
			this.AddActionPage.TabIndex = 0;
			this.AddActionPage.Text = "Action";
			this.AddActionPage.UseVisualStyleBackColor = true;
			// 
			// AddActionLabel1
			// 
			this.AddActionLabel1.AutoSize = true;
			this.AddActionLabel1.Location = new System.Drawing.Point(11, 5);
			this.AddActionLabel1.Name = "AddActionLabel1";
			this.AddActionLabel1.Size = new System.Drawing.Size(332, 13);
			this.AddActionLabel1.TabIndex = 0;
			this.AddActionLabel1.Text = "Adding an action would continue here.  There is nothing here yet.";
			// 
			// AddTransitionPage
			// 
			this.AddTransitionPage.Location = new System.Drawing.Point(4, 4);
			this.AddTransitionPage.Name = "AddTransitionPage";
			this.AddTransitionPage.Padding = new System.Windows.Forms.Padding(3);
			this.AddTransitionPage.Size = new System.Drawing.Size(551, 352);
			this.AddTransitionPage.TabIndex = 1;
			this.AddTransitionPage.Text = "Transition";
			this.AddTransitionPage.UseVisualStyleBackColor = true;
			// 
			// OKButton
			// 
			this.OKButton.Location = new System.Drawing.Point(216, 384);
			this.OKButton.Name = "OKButton";
			this.OKButton.Size = new System.Drawing.Size(66, 23);
			this.OKButton.TabIndex = 1;
			this.OKButton.Text = "OK";
			this.OKButton.UseVisualStyleBackColor = true;
			// 
			// ApplyButton
			// 
			this.ApplyButton.Location = new System.Drawing.Point(288, 384);
			this.ApplyButton.Name = "ApplyButton";
			this.ApplyButton.Size = new System.Drawing.Size(66, 23);
			this.ApplyButton.TabIndex = 2;
			this.ApplyButton.Text = "Apply";
			this.ApplyButton.UseVisualStyleBackColor = true;
			// 
			// CancelButton
			// 
			this.CancelButton.Location = new System.Drawing.Point(478, 384);
			this.CancelButton.Name = "CancelButton";
			this.CancelButton.Size = new System.Drawing.Size(66, 23);
			this.CancelButton.TabIndex = 3;
			this.CancelButton.Text = "Cancel";
			this.CancelButton.UseVisualStyleBackColor = true;
			this.CancelButton.Click += new System.EventHandler(this.cancel_Click);
			// 
			// AddActionWizard
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(556, 412);
			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.ApplyButton);
			this.Controls.Add(this.OKButton);
			this.Controls.Add(this.tabPanel);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "AddActionWizard";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Add Action";
			this.tabPanel.ResumeLayout(false);
			this.TheTabCtrl.ResumeLayout(false);
			this.AddActionPage.ResumeLayout(false);
			this.AddActionPage.PerformLayout();
			this.ResumeLayout(false);

        }

		private void cancel_Click(object sender, System.EventArgs e) {
			this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		}
	}
}
