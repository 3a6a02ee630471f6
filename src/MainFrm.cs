using System;
using System.Collections;
using System.Windows.Forms;

namespace Rags
{
    /// <summary>
    /// The main window: a menu, the list of the current game's elements (Program.DATA) and, beside
    /// it, the tabs where the action editor and the map are docked.
    /// </summary>
    public sealed class MainFrm : Form
    {
        private System.ComponentModel.IContainer components = null;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuExit;
        private SplitContainer splitMain;
        public TreeView tvElements;
        public TabControl tabWork;

        public MainFrm()
        {
            InitializeComponent();
            RefreshElements();
        }

        /// <summary>
        /// Lists the player, rooms, objects, characters, timers and quick-menu items of
        /// Program.DATA, each node tagged with its element.
        /// </summary>
        public void RefreshElements()
        {
            Game game = Program.DATA;
            tvElements.BeginUpdate();
            tvElements.Nodes.Clear();
            TreeNode player = tvElements.Nodes.Add("Player");
            player.Tag = game.ThePlayer;
            AddElements("Rooms", game.RoomList, delegate(object o) { return ((Room)o).Name; });
            AddElements("Objects", game.ObjectList, delegate(object o) { return ((GameObject)o).name; });
            AddElements("Characters", game.CharacterList, delegate(object o) { return ((Character)o).Charname; });
            AddElements("Timers", game.TimerList, delegate(object o) { return ((Timer)o).Name; });
            AddElements("Quick Menu", game.QuickCommands, delegate(object o) { return ((QuickMenuItem)o).Name; });
            tvElements.ExpandAll();
            tvElements.EndUpdate();
        }

        private void AddElements(string title, ArrayList elements, Converter<object, string> name)
        {
            TreeNode group = tvElements.Nodes.Add(title);
            foreach (object element in elements)
            {
                group.Nodes.Add(name(element)).Tag = element;
            }
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            Close();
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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.tvElements = new System.Windows.Forms.TreeView();
            this.tabWork = new System.Windows.Forms.TabControl();
            this.menuStrip1.SuspendLayout();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile});
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.TabIndex = 0;
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Text = "&File";
            // 
            // mnuExit
            // 
            this.mnuExit.Name = "mnuExit";
            this.mnuExit.Text = "E&xit";
            this.mnuExit.Click += new System.EventHandler(this.mnuExit_Click);
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Name = "splitMain";
            this.splitMain.Size = new System.Drawing.Size(1000, 676);
            this.splitMain.SplitterDistance = 240;
            this.splitMain.Panel1.Controls.Add(this.tvElements);
            this.splitMain.Panel2.Controls.Add(this.tabWork);
            this.splitMain.TabIndex = 1;
            // 
            // tvElements
            // 
            this.tvElements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvElements.HideSelection = false;
            this.tvElements.Name = "tvElements";
            this.tvElements.TabIndex = 0;
            // 
            // tabWork
            // 
            this.tabWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabWork.Name = "tabWork";
            this.tabWork.TabIndex = 0;
            // 
            // MainFrm
            // 
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Rags";
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            this.splitMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
