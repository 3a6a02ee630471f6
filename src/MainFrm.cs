/*
 * The editor's main window over the shared game held in Program.DATA. RefreshElements rebuilds the
 * element tree, resets the action editor and replaces the map; selecting a node then shows that
 * element's description and points the action editor at it. The File menu creates, opens and saves
 * the game database, exports and imports XML through Game.GetXMLData and Game.SetXMLData, and
 * writes or reads the whole Game with BinaryFormatter. The Game menu validates, upgrades, renames
 * and restores quick-menu defaults. Handlers that replace Program.DATA, import into it, upgrade it
 * or restore its defaults call RefreshElements afterwards, so the tree, editor and map show the
 * game as it now is.
 */
using System;
using System.Collections;
using System.Drawing;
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
        private ToolStripMenuItem mnuGame;
        private ToolStripMenuItem mnuNewGame;
        private ToolStripMenuItem mnuOpenGame;
        private ToolStripMenuItem mnuSave;
        private ToolStripMenuItem mnuExportXml;
        private ToolStripMenuItem mnuImportXml;
        private ToolStripMenuItem mnuSaveGameFile;
        private ToolStripMenuItem mnuOpenGameFile;
        private ToolStripMenuItem mnuValidate;
        private ToolStripMenuItem mnuUpgrade;
        private ToolStripMenuItem mnuRename;
        private ToolStripMenuItem mnuRestoreDefaults;
        private SplitContainer splitMain;
        public TreeView tvElements;
        public TabControl tabWork;
        private TabPage tabActions;
        public ActionControl actionControl1;
        private TabPage tabMap;
        /// <summary>
        /// ShowMap disposes and replaces this control on each refresh, so a reference to it kept
        /// from before a refresh points to a disposed control.
        /// </summary>
        public MapCntrl mapRooms;
        public RichTextBox rtDescription;

        public MainFrm()
        {
            InitializeComponent();
            // RefreshElements reads Program.DATA at once, so a game must be in place before the
            // form is built; it also needs the controls that InitializeComponent creates.
            RefreshElements();
        }

        /// <summary>
        /// Lists the player, rooms, objects, characters, timers and quick-menu items of
        /// Program.DATA, each node tagged with its element.
        /// </summary>
        public void RefreshElements()
        {
            Game game = Program.DATA;
            // No element is picked in the new list, so the editor and the description box show
            // nothing of the game shown before, and the editor's tree stays off until a pick.
            rtDescription.Clear();
            // Leaving the command panel relabels its command from the selected node, so the focus
            // leaves the editor while that node is still selected.
            ActiveControl = tvElements;
            actionControl1.tvActionsConditions.SelectedNode = null;
            actionControl1.tvActionsConditions.Nodes.Clear();
            // The step lists are filled when a check's or command's type changes, so the type
            // combos are filled anew and lose their choice: the first check or command of this
            // game that is shown fills them from this game.
            Command.PopulateComboWithCommands(actionControl1.cbCommandStep1, true);
            Condition.PopulateComboWithConditions(actionControl1.cbConditionStep1, true);
            actionControl1.tvActionsConditions.Enabled = false;
            actionControl1.updateControlState();
            tvElements.BeginUpdate();
            tvElements.Nodes.Clear();
            // The player node sits at the top level, outside any group, and carries the Player
            // itself as its Tag, which both selection handlers test with is.
            TreeNode player = tvElements.Nodes.Add("Player");
            player.Tag = game.ThePlayer;
            // Group title nodes get no Tag. Selecting one gives a null element, which matches no
            // is test: the description box is cleared and left empty, and the action editor keeps
            // what it showed.
            AddElements("Rooms", game.RoomList, delegate(object o) { return ((Room)o).Name; });
            AddElements("Objects", game.ObjectList, delegate(object o) { return ((GameObject)o).name; });
            AddElements("Characters", game.CharacterList, delegate(object o) { return ((Character)o).Charname; });
            AddElements("Timers", game.TimerList, delegate(object o) { return ((Timer)o).Name; });
            AddElements("Quick Menu", game.QuickCommands, delegate(object o) { return ((QuickMenuItem)o).Name; });
            tvElements.ExpandAll();
            tvElements.EndUpdate();
            ShowMap();
        }

        /// <summary>
        /// Puts a new map of Program.DATA on the Map tab: MapCntrl lays out its rooms once, when it
        /// loads, and it can lay them out only from the player's starting room.
        /// </summary>
        private void ShowMap()
        {
            // On the first call, from the constructor, InitializeComponent has created no map and
            // mapRooms is null; later calls remove the old map from the tab and dispose it before
            // making a new one.
            if (mapRooms != null)
            {
                tabMap.Controls.Remove(mapRooms);
                mapRooms.Dispose();
            }
            mapRooms = new MapCntrl();
            mapRooms.Dock = DockStyle.Fill;
            if (Program.DATA.ThePlayer.StartingRoom != null)
            {
                // TheGame is set before the control is added to the tab, so it is already there by
                // the time the control can load and lay out its rooms.
                mapRooms.TheGame = Program.DATA;
            }
            tabMap.Controls.Add(mapRooms);
        }

        /// <summary>
        /// Shows the selected element's description, after the game's text replacements, in the box
        /// under the list. Timers and quick-menu items have none.
        /// </summary>
        private void tvElements_AfterSelect(object sender, TreeViewEventArgs e)
        {
            object element = e.Node.Tag;
            string description = string.Empty;
            if (element is Player)
                description = ((Player)element).Description;
            else if (element is Room)
                description = ((Room)element).Description;
            else if (element is GameObject)
                description = ((GameObject)element).description;
            else if (element is Character)
                description = ((Character)element).Description;
            Game game = Program.DATA;
            rtDescription.Clear();
            // The local copy is passed by ref instead of Program.DATA, so a callee that reassigns
            // its ref parameter changes only the local, not the shared game; the same holds in
            // tvElements_PickForActions.
            TextHandlers.AddTextToRTF(ref rtDescription, ref game, description, Color.Black, FontStyle.Regular);
        }

        /// <summary>
        /// Each title node is added even for an empty list, so all five groups always appear. The
        /// converter casts every element, so a list holding any other type throws
        /// InvalidCastException.
        /// </summary>
        private void AddElements(string title, ArrayList elements, Converter<object, string> name)
        {
            TreeNode group = tvElements.Nodes.Add(title);
            foreach (object element in elements)
            {
                group.Nodes.Add(name(element)).Tag = element;
            }
        }

        /// <summary>
        /// Points the action editor at the element picked in the list and shows its actions. The
        /// group titles carry no element and leave the editor as it is.
        /// </summary>
        private void tvElements_PickForActions(object sender, TreeViewEventArgs e)
        {
            object element = e.Node.Tag;
            ActionControl.PageType pt;
            string name;
            // Rooms, objects and quick-menu items are identified by their id as a string,
            // characters and timers by their names, and the player by an empty string.
            if (element is Player) { pt = ActionControl.PageType.player; name = string.Empty; }
            else if (element is Room) { pt = ActionControl.PageType.room; name = ((Room)element).UniqueID.ToString(); }
            else if (element is GameObject) { pt = ActionControl.PageType.objects; name = ((GameObject)element).UniqueIdentifier.ToString(); }
            else if (element is Character) { pt = ActionControl.PageType.characters; name = ((Character)element).Charname; }
            else if (element is Timer) { pt = ActionControl.PageType.timers; name = ((Timer)element).Name; }
            else if (element is QuickMenuItem) { pt = ActionControl.PageType.quickcommand; name = ((QuickMenuItem)element).UniqueID.ToString(); }
            else return;
            Game game = Program.DATA;
            actionControl1.SetGameObject(ref game);
            actionControl1.SetPageType(pt);
            actionControl1.SetObjectName(name);
            actionControl1.RefreshActions();
            // Any pick of an element switches to the Actions tab, even while the Map tab is
            // showing.
            tabWork.SelectedTab = tabActions;
        }

        private void mnuNewGame_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Game database (*.sdf)|*.sdf|All files (*.*)|*.*";
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            // The database file is created before Program.DATA is replaced, so if CreateDatabase
            // throws, the current game stays in place.
            Game game = new Game();
            game.CreateDatabase(dlg.FileName);
            Program.DATA = game;
            RefreshElements();
        }

        private void mnuOpenGame_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Game database (*.sdf)|*.sdf|All files (*.*)|*.*";
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            // The game loads on a worker thread; its wait dialog closes when the load is done.
            Program.DATA = new Game(dlg.FileName);
            // Until the wait dialog closes, Program.DATA already holds the new game while the
            // tree, editor and map still show the previous one.
            Program.DATA.tempwaitdlg.FormClosed += delegate { RefreshElements(); };
        }

        private void mnuSave_Click(object sender, EventArgs e)
        {
            // A game that has no database file yet gets one first, as New game makes it.
            if (Game.DBName == string.Empty)
            {
                SaveFileDialog dlg = new SaveFileDialog();
                dlg.Filter = "Game database (*.sdf)|*.sdf|All files (*.*)|*.*";
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                Program.DATA.CreateDatabase(dlg.FileName);
            }
            // UpdateDatabase runs after CreateDatabase too, not only for a game that already had a
            // file. Cancelling the file dialog returns before anything is written.
            Program.DATA.UpdateDatabase();
        }

        private void mnuExportXml_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            System.Text.StringBuilder doc = new System.Text.StringBuilder();
            // All eight flags are true, so every list is written. The text has no XML declaration;
            // WriteAllText writes UTF-8, which XmlDocument.Load assumes when there is none, so the
            // file can be imported again.
            Program.DATA.GetXMLData(ref doc, true, true, true, true, true, true, true, true);
            System.IO.File.WriteAllText(dlg.FileName, doc.ToString());
        }

        private void mnuImportXml_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "XML files (*.xml)|*.xml|All files (*.*)|*.*";
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            // The game's sections are the children of the RagsGame element, which Game.SetXMLData
            // merges into the current game.
            System.Xml.XmlNode doc = new System.Xml.XmlDocument();
            try
            {
                ((System.Xml.XmlDocument)doc).Load(dlg.FileName);
                System.Xml.XmlNode gamenode = Game.GetXMLSection(ref doc, "RagsGame");
                if (gamenode == null)
                {
                    MessageBox.Show(this, "The file holds no RagsGame section, so nothing was imported.");
                    // This return skips the RefreshElements below; a failed import still reaches
                    // it through the catch.
                    return;
                }
                // SetXMLData applies sections in order, so if one throws, say a BGMusicRepeat that
                // is neither True nor False, the sections before it stay merged and the error is
                // shown.
                Program.DATA.SetXMLData(ref gamenode);
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Unable to import " + dlg.FileName + ": " + ex.Message);
            }
            RefreshElements();
        }

        private void mnuSaveGameFile_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "All files (*.*)|*.*";
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            // FileMode.Create empties an existing file first. Every object reachable from the game
            // must be marked [Serializable], as GamePicture is, or Serialize throws
            // SerializationException.
            using (System.IO.FileStream fs = new System.IO.FileStream(dlg.FileName, System.IO.FileMode.Create))
            {
                new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(fs, Program.DATA);
            }
        }

        private void mnuOpenGameFile_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "All files (*.*)|*.*";
            if (dlg.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                using (System.IO.FileStream fs = System.IO.File.OpenRead(dlg.FileName))
                {
                    // Static fields such as Game.DBName are not in the stream, so they keep their
                    // values from before the open. If reading fails, Program.DATA is left as it
                    // was and the tree is refreshed from it.
                    Program.DATA = (Game)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(fs);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "Unable to open " + dlg.FileName + ": " + ex.Message);
            }
            RefreshElements();
        }

        private void mnuValidate_Click(object sender, EventArgs e)
        {
            string report = Program.DATA.ValidateCommandsAndConditions();
            MessageBox.Show(this, report.Length > 0 ? report : "No problems were found.", "Validate");
        }

        private void mnuUpgrade_Click(object sender, EventArgs e)
        {
            Program.DATA.CorrectCommandAndConditions();
            RefreshElements();
            MessageBox.Show(this, "The old content of the game has been upgraded.", "Upgrade old content");
        }

        private void mnuRename_Click(object sender, EventArgs e)
        {
            // Both dialogs are built before either is shown and are disposed together. The second
            // one shows only if the first returns OK with text; its own text may be empty and is
            // still passed on.
            using (GetNameFrm oldname = new GetNameFrm("Name to replace:", ref Program.DATA))
            using (GetNameFrm newname = new GetNameFrm("Replace it with:", ref Program.DATA))
            {
                if (oldname.ShowDialog(this) == DialogResult.OK && oldname.txtEntry.Text != "" && newname.ShowDialog(this) == DialogResult.OK)
                {
                    Program.DATA.RefactorObject(oldname.txtEntry.Text, newname.txtEntry.Text);
                }
            }
        }

        private void mnuRestoreDefaults_Click(object sender, EventArgs e)
        {
            // QuickCommands is passed by ref, so RestoreDefaults may replace the list object
            // itself; RefreshElements then reads it from the game afresh.
            Game.RestoreDefaults(ref Program.DATA.QuickCommands);
            RefreshElements();
        }

        private void mnuExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null in this form, so only base.Dispose runs here; it disposes the
            // child controls, including the current map.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Both AfterSelect handlers go on tvElements, the description handler first; the Map tab
        /// is added empty, and its map comes from ShowMap.
        /// </summary>
        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGame = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuNewGame = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpenGame = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSave = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExportXml = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuImportXml = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSaveGameFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuOpenGameFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuValidate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuUpgrade = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRename = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRestoreDefaults = new System.Windows.Forms.ToolStripMenuItem();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.tvElements = new System.Windows.Forms.TreeView();
            this.tabWork = new System.Windows.Forms.TabControl();
            this.tabActions = new System.Windows.Forms.TabPage();
            this.actionControl1 = new Rags.ActionControl();
            this.tabMap = new System.Windows.Forms.TabPage();
            this.rtDescription = new System.Windows.Forms.RichTextBox();
            this.menuStrip1.SuspendLayout();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuGame});
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.TabIndex = 0;
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuNewGame,
            this.mnuOpenGame,
            this.mnuSave,
            this.mnuExportXml,
            this.mnuImportXml,
            this.mnuSaveGameFile,
            this.mnuOpenGameFile,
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
            // mnuNewGame
            // 
            this.mnuNewGame.Name = "mnuNewGame";
            this.mnuNewGame.Text = "New game…";
            this.mnuNewGame.Click += new System.EventHandler(this.mnuNewGame_Click);
            // 
            // mnuOpenGame
            // 
            this.mnuOpenGame.Name = "mnuOpenGame";
            this.mnuOpenGame.Text = "Open game…";
            this.mnuOpenGame.Click += new System.EventHandler(this.mnuOpenGame_Click);
            // 
            // mnuSave
            // 
            this.mnuSave.Name = "mnuSave";
            this.mnuSave.Text = "Save";
            this.mnuSave.Click += new System.EventHandler(this.mnuSave_Click);
            // 
            // mnuExportXml
            // 
            this.mnuExportXml.Name = "mnuExportXml";
            this.mnuExportXml.Text = "Export XML…";
            this.mnuExportXml.Click += new System.EventHandler(this.mnuExportXml_Click);
            // 
            // mnuImportXml
            // 
            this.mnuImportXml.Name = "mnuImportXml";
            this.mnuImportXml.Text = "Import XML…";
            this.mnuImportXml.Click += new System.EventHandler(this.mnuImportXml_Click);
            // 
            // mnuSaveGameFile
            // 
            this.mnuSaveGameFile.Name = "mnuSaveGameFile";
            this.mnuSaveGameFile.Text = "Save game file…";
            this.mnuSaveGameFile.Click += new System.EventHandler(this.mnuSaveGameFile_Click);
            // 
            // mnuOpenGameFile
            // 
            this.mnuOpenGameFile.Name = "mnuOpenGameFile";
            this.mnuOpenGameFile.Text = "Open game file…";
            this.mnuOpenGameFile.Click += new System.EventHandler(this.mnuOpenGameFile_Click);
            // 
            // mnuValidate
            // 
            this.mnuValidate.Name = "mnuValidate";
            this.mnuValidate.Text = "Validate";
            this.mnuValidate.Click += new System.EventHandler(this.mnuValidate_Click);
            // 
            // mnuUpgrade
            // 
            this.mnuUpgrade.Name = "mnuUpgrade";
            this.mnuUpgrade.Text = "Upgrade old content";
            this.mnuUpgrade.Click += new System.EventHandler(this.mnuUpgrade_Click);
            // 
            // mnuRename
            // 
            this.mnuRename.Name = "mnuRename";
            this.mnuRename.Text = "Rename…";
            this.mnuRename.Click += new System.EventHandler(this.mnuRename_Click);
            // 
            // mnuRestoreDefaults
            // 
            this.mnuRestoreDefaults.Name = "mnuRestoreDefaults";
            this.mnuRestoreDefaults.Text = "Restore quick-menu defaults";
            this.mnuRestoreDefaults.Click += new System.EventHandler(this.mnuRestoreDefaults_Click);
            // 
            // mnuGame
            // 
            this.mnuGame.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuValidate,
            this.mnuUpgrade,
            this.mnuRename,
            this.mnuRestoreDefaults});
            this.mnuGame.Name = "mnuGame";
            this.mnuGame.Text = "&Game";
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Name = "splitMain";
            this.splitMain.Size = new System.Drawing.Size(1000, 676);
            this.splitMain.SplitterDistance = 240;
            this.splitMain.Panel1.Controls.Add(this.tvElements);
            this.splitMain.Panel1.Controls.Add(this.rtDescription);
            this.splitMain.Panel2.Controls.Add(this.tabWork);
            this.splitMain.TabIndex = 1;
            // 
            // tvElements
            // 
            this.tvElements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tvElements.HideSelection = false;
            this.tvElements.Name = "tvElements";
            this.tvElements.TabIndex = 0;
            this.tvElements.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvElements_AfterSelect);
            this.tvElements.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvElements_PickForActions);
            // 
            // rtDescription
            // 
            this.rtDescription.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.rtDescription.Height = 200;
            this.rtDescription.Name = "rtDescription";
            this.rtDescription.ReadOnly = true;
            this.rtDescription.TabIndex = 1;
            // 
            // tabWork
            // 
            this.tabWork.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabWork.Name = "tabWork";
            this.tabWork.TabIndex = 0;
            this.tabWork.Controls.Add(this.tabActions);
            // 
            // tabActions
            // 
            this.tabActions.Name = "tabActions";
            this.tabActions.Text = "Actions";
            this.tabActions.Controls.Add(this.actionControl1);
            // 
            // actionControl1
            // 
            this.actionControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.actionControl1.Name = "actionControl1";
            this.tabWork.Controls.Add(this.tabMap);
            // 
            // tabMap
            // 
            this.tabMap.Name = "tabMap";
            this.tabMap.Text = "Map";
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
