/*
 * Sets up the action editor panel and holds the context it edits against. The constructor builds
 * the designer controls, fills the command and condition pickers, and hides the second pane of
 * splitContainer6. The formats in ActionControl.ClipboardFormats.cs give actions, conditions and commands their own
 * registered clipboard types. The setter methods only store the game, page type and object name
 * that the host passes in; they do not refresh any control.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using TachyonLabs.SharpSpell;
using System.ComponentModel;
using Microsoft.JScript;

namespace Rags
{
    public sealed partial class ActionControl : UserControl
    {
        #region Private Fields
        private Misspelling currentMisspelling;
        private ComboBox cbLastClicked;
        private object objCurrent;
        private bool bTreeDragArmed;
        private Game CurrentGame;
        private PageType objPageType;
        private bool bActionChoiceDragArmed;
        private bool bCommandChoiceDragArmed;
        private ArrayList alItems;
        private IContainer components;
        private GroupBox groupBox1;
        private GroupBox groupBox2;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private GroupBox groupBox3;
        private RadioButton radioButton3;
        private RadioButton radioButton4;
        private RadioButton radioButton5;
        private RadioButton radioButton6;
        private RadioButton radioButton7;
        private CheckBox chkFailOnFirst;
        public TreeView tvActionsConditions;
        private GroupBox groupBox4;
        private Label label1;
        private Label label2;
        private TextBox textBox1;
        private TextBox textBox2;
        private Label label3;
        private ComboBox cbConditionStep3;
        private Label label4;
        private ComboBox cbConditionStep2;
        private Label label5;
        public ComboBox cbConditionStep1;
        private GroupBox groupBox5;
        private TextBox textBox3;
        private Label label6;
        private Label label7;
        private Label label8;
        private ComboBox cbCommandStep3;
        private Label label9;
        private ComboBox cbCommandStep2;
        private Label label10;
        public ComboBox cbCommandStep1;
        private TextBox textBox4;
        private Label label11;
        private ContextMenuStrip contextMenuStrip1;
        private ContextMenuStrip contextMenuStrip2;
        private ToolStripMenuItem toolStripMenuItem1;
        private ToolStripMenuItem toolStripMenuItem2;
        private ContextMenuStrip contextMenuStrip3;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem toolStripMenuItem4;
        private ImageList imageList1;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        private Button button1;
        private ListBox listBox1;
        private Button button2;
        private Label label12;
        private ContextMenuStrip contextMenuStrip4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripMenuItem toolStripMenuItem6;
        private ToolStripMenuItem toolStripMenuItem7;
        private Label label13;
        private ListBox listBox2;
        private Button button3;
        private Button button4;
        private GroupBox groupBox6;
        private Button button5;
        private ListBox listBox3;
        private RadioButton radioButton8;
        private ComboBox comboBox1;
        private ComboBox comboBox2;
        private Button button6;
        private Button button7;
        private RadioButton radioButton9;
        private TreeView tvCommands;
        private SplitContainer splitContainer6;
        private Button btnEditSource;
        private ToolTip toolTip1;
        private Label label14;
        private TextBox textBox5;
        private Button button8;
        private TachyonLabs.SharpSpell.UI.SharpSpellLive sharpSpellLive1;
        private Button button9;
        private Button button10;
        private Label label15;
        private TextBox textBox6;
        /// <summary>
        /// Set when the control is created, so it holds the construction time until other code
        /// assigns it.
        /// </summary>
        private DateTime dtLastComboClick = DateTime.Now;
        /// <summary>
        /// Starts as an empty string rather than null, so it stays non-null unless SetObjectName is
        /// given null.
        /// </summary>
        private string strObjName = string.Empty;
        #endregion

        #region Constructors
		public ActionControl ()
		{
			// Must run before the calls below, because they fill the combo boxes and tree view
			// that InitializeComponent creates; before it those fields are null.
			InitializeComponent ();
			// load controls with data
			Command.PopulateComboWithCommands (cbCommandStep1, true);
			Command.PopulateTreeViewWithCommands (tvCommands);
			Condition.PopulateComboWithConditions (cbConditionStep1, true);
			// With Panel2 collapsed, Panel1 fills the whole split container when the panel first
			// opens.
			splitContainer6.Panel2Collapsed = true;

			// The tooltip text comes from EncodedStrings, looked up by its numeric key.
			toolTip1.SetToolTip (btnEditSource, EncodedStrings.Get (17519));
		}
        #endregion

        #region Public Fields
        #endregion

        #region Utility Functions
		/// <summary>
		/// Only the reference is stored. The method never assigns to CurGame, so the caller's
		/// variable is left unchanged despite the ref modifier.
		/// </summary>
		public void SetGameObject (ref Game CurGame)
		{
			CurrentGame = CurGame;
		}

		/// <summary>
		/// Overwrites any earlier page type; no control is updated here.
		/// </summary>
		public void SetPageType (PageType pt)
		{
			objPageType = pt;
		}

		/// <summary>
		/// Replaces the empty default; passing null stores null.
		/// </summary>
		public void SetObjectName (string name)
		{
			strObjName = name;
		}
        #endregion
    }
}
