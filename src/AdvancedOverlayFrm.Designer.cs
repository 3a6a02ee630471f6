namespace Rags
{
    public sealed partial class AdvancedOverlayFrm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.chkUseEnhancedGraphics = new System.Windows.Forms.CheckBox();
            this.lblBackgroundColor = new System.Windows.Forms.Label();
            this.btnBackgroundColor = new System.Windows.Forms.Button();
            this.lblOpacity = new System.Windows.Forms.Label();
            this.nudOpacity = new System.Windows.Forms.NumericUpDown();
            this.lblTextColor = new System.Windows.Forms.Label();
            this.btnTextColor = new System.Windows.Forms.Button();
            this.lblFont = new System.Windows.Forms.Label();
            this.btnFont = new System.Windows.Forms.Button();
            this.lblImage = new System.Windows.Forms.Label();
            this.cbImage = new System.Windows.Forms.ComboBox();
            this.lblNewImage = new System.Windows.Forms.Label();
            this.cbNewImage = new System.Windows.Forms.ComboBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.fontDialog1 = new System.Windows.Forms.FontDialog();
            ((System.ComponentModel.ISupportInitialize)(this.nudOpacity)).BeginInit();
            this.SuspendLayout();
            // 
            // chkUseEnhancedGraphics
            // 
            this.chkUseEnhancedGraphics.AutoSize = true;
            this.chkUseEnhancedGraphics.Location = new System.Drawing.Point(12, 12);
            this.chkUseEnhancedGraphics.Name = "chkUseEnhancedGraphics";
            this.chkUseEnhancedGraphics.Size = new System.Drawing.Size(140, 17);
            this.chkUseEnhancedGraphics.TabIndex = 0;
            this.chkUseEnhancedGraphics.Text = "Use enhanced graphics";
            // 
            // lblBackgroundColor
            // 
            this.lblBackgroundColor.AutoSize = true;
            this.lblBackgroundColor.Location = new System.Drawing.Point(12, 45);
            this.lblBackgroundColor.Name = "lblBackgroundColor";
            this.lblBackgroundColor.Size = new System.Drawing.Size(100, 13);
            this.lblBackgroundColor.TabIndex = 1;
            this.lblBackgroundColor.Text = "Background color:";
            // 
            // btnBackgroundColor
            // 
            this.btnBackgroundColor.Location = new System.Drawing.Point(130, 40);
            this.btnBackgroundColor.Name = "btnBackgroundColor";
            this.btnBackgroundColor.Size = new System.Drawing.Size(160, 23);
            this.btnBackgroundColor.TabIndex = 2;
            this.btnBackgroundColor.Text = "";
            this.btnBackgroundColor.Click += new System.EventHandler(this.btnBackgroundColor_Click);
            // 
            // lblOpacity
            // 
            this.lblOpacity.AutoSize = true;
            this.lblOpacity.Location = new System.Drawing.Point(12, 73);
            this.lblOpacity.Name = "lblOpacity";
            this.lblOpacity.Size = new System.Drawing.Size(100, 13);
            this.lblOpacity.TabIndex = 3;
            this.lblOpacity.Text = "Background opacity:";
            // 
            // nudOpacity
            // 
            this.nudOpacity.Location = new System.Drawing.Point(130, 70);
            this.nudOpacity.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.nudOpacity.Name = "nudOpacity";
            this.nudOpacity.Size = new System.Drawing.Size(60, 20);
            this.nudOpacity.TabIndex = 4;
            // 
            // lblTextColor
            // 
            this.lblTextColor.AutoSize = true;
            this.lblTextColor.Location = new System.Drawing.Point(12, 101);
            this.lblTextColor.Name = "lblTextColor";
            this.lblTextColor.Size = new System.Drawing.Size(100, 13);
            this.lblTextColor.TabIndex = 5;
            this.lblTextColor.Text = "Text color:";
            // 
            // btnTextColor
            // 
            this.btnTextColor.Location = new System.Drawing.Point(130, 96);
            this.btnTextColor.Name = "btnTextColor";
            this.btnTextColor.Size = new System.Drawing.Size(160, 23);
            this.btnTextColor.TabIndex = 6;
            this.btnTextColor.Text = "";
            this.btnTextColor.Click += new System.EventHandler(this.btnTextColor_Click);
            // 
            // lblFont
            // 
            this.lblFont.AutoSize = true;
            this.lblFont.Location = new System.Drawing.Point(12, 129);
            this.lblFont.Name = "lblFont";
            this.lblFont.Size = new System.Drawing.Size(100, 13);
            this.lblFont.TabIndex = 7;
            this.lblFont.Text = "Font:";
            // 
            // btnFont
            // 
            this.btnFont.Location = new System.Drawing.Point(130, 124);
            this.btnFont.Name = "btnFont";
            this.btnFont.Size = new System.Drawing.Size(160, 23);
            this.btnFont.TabIndex = 8;
            this.btnFont.Text = "";
            this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
            // 
            // lblImage
            // 
            this.lblImage.AutoSize = true;
            this.lblImage.Location = new System.Drawing.Point(12, 157);
            this.lblImage.Name = "lblImage";
            this.lblImage.Size = new System.Drawing.Size(100, 13);
            this.lblImage.TabIndex = 9;
            this.lblImage.Text = "Image:";
            // 
            // cbImage
            // 
            this.cbImage.FormattingEnabled = true;
            this.cbImage.Location = new System.Drawing.Point(130, 153);
            this.cbImage.Name = "cbImage";
            this.cbImage.Size = new System.Drawing.Size(160, 21);
            this.cbImage.TabIndex = 10;
            // 
            // lblNewImage
            // 
            this.lblNewImage.AutoSize = true;
            this.lblNewImage.Location = new System.Drawing.Point(12, 185);
            this.lblNewImage.Name = "lblNewImage";
            this.lblNewImage.Size = new System.Drawing.Size(100, 13);
            this.lblNewImage.TabIndex = 11;
            this.lblNewImage.Text = "New image:";
            // 
            // cbNewImage
            // 
            this.cbNewImage.FormattingEnabled = true;
            this.cbNewImage.Location = new System.Drawing.Point(130, 181);
            this.cbNewImage.Name = "cbNewImage";
            this.cbNewImage.Size = new System.Drawing.Size(160, 21);
            this.cbNewImage.TabIndex = 12;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(134, 218);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 13;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(215, 218);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 14;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            // 
            // AdvancedOverlayFrm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(302, 253);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.cbNewImage);
            this.Controls.Add(this.lblNewImage);
            this.Controls.Add(this.cbImage);
            this.Controls.Add(this.lblImage);
            this.Controls.Add(this.btnFont);
            this.Controls.Add(this.lblFont);
            this.Controls.Add(this.btnTextColor);
            this.Controls.Add(this.lblTextColor);
            this.Controls.Add(this.nudOpacity);
            this.Controls.Add(this.lblOpacity);
            this.Controls.Add(this.btnBackgroundColor);
            this.Controls.Add(this.lblBackgroundColor);
            this.Controls.Add(this.chkUseEnhancedGraphics);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AdvancedOverlayFrm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Advanced Input Overlay";
            ((System.ComponentModel.ISupportInitialize)(this.nudOpacity)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox chkUseEnhancedGraphics;
        private System.Windows.Forms.Label lblBackgroundColor;
        private System.Windows.Forms.Button btnBackgroundColor;
        private System.Windows.Forms.Label lblOpacity;
        private System.Windows.Forms.NumericUpDown nudOpacity;
        private System.Windows.Forms.Label lblTextColor;
        private System.Windows.Forms.Button btnTextColor;
        private System.Windows.Forms.Label lblFont;
        private System.Windows.Forms.Button btnFont;
        private System.Windows.Forms.Label lblImage;
        private System.Windows.Forms.ComboBox cbImage;
        private System.Windows.Forms.Label lblNewImage;
        private System.Windows.Forms.ComboBox cbNewImage;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.FontDialog fontDialog1;
    }
}
