/*
 * A picker dialog whose list its caller fills: when shown with ShowDialog, OK, Enter or a
 * double-click on an entry closes it with OK, and Cancel or Escape closes it with Cancel.
 */
namespace Rags
{
    /// <summary>
    /// Lists the variables that its caller fills into lbVariables; the caller reads the picked
    /// entry from lbVariables.SelectedItem when the dialog closes with OK.
    /// </summary>
    public sealed class InsertVariableFrm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components = null;
        public System.Windows.Forms.ListBox lbVariables;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;

        public InsertVariableFrm()
        {
            InitializeComponent();
        }

        private void lbVariables_DoubleClick(object sender, System.EventArgs e)
        {
            // Setting DialogResult closes a dialog shown with ShowDialog, so this check keeps the
            // dialog open when a double-click finds nothing selected.
            if (lbVariables.SelectedItem != null)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lbVariables = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbVariables
            // 
            this.lbVariables.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbVariables.Location = new System.Drawing.Point(12, 12);
            this.lbVariables.Name = "lbVariables";
            this.lbVariables.Size = new System.Drawing.Size(260, 238);
            this.lbVariables.TabIndex = 0;
            this.lbVariables.DoubleClick += new System.EventHandler(this.lbVariables_DoubleClick);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(116, 260);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(197, 260);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // InsertVariableFrm
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(284, 295);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.lbVariables);
            this.Name = "InsertVariableFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Insert Variable";
            this.ResumeLayout(false);
        }

        #endregion
    }
}
