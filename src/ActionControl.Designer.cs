namespace Rags
{
	public sealed partial class ActionControl
	{
		private System.Windows.Forms.Label lblCommandStep2;
		private System.Windows.Forms.Label lblCommandStep3;
		private System.Windows.Forms.Label lblCommandStep4;
		private System.Windows.Forms.Label lblCommandText;
		private System.Windows.Forms.Label lblInputCaption;
		private System.Windows.Forms.Label lblInputPrompt;
		private System.Windows.Forms.Label lblInputHint;
		private System.Windows.Forms.TextBox txtCommandStep4;
		private System.Windows.Forms.TextBox txtCommandText;
		private System.Windows.Forms.TextBox txtInputCaption;
		private System.Windows.Forms.TextBox txtInputPrompt;
		private System.Windows.Forms.ComboBox cbCommandStep4;
		private System.Windows.Forms.Label lblConditionMember1;
		private System.Windows.Forms.Label lblConditionMember2;
		private System.Windows.Forms.ComboBox cbConditionValue1;
		private System.Windows.Forms.ComboBox cbConditionValue2;
		private System.Windows.Forms.Label cbConditionValue3;
		private System.Windows.Forms.TextBox cbConditionValue4;
		private System.Windows.Forms.ComboBox cbUseCustomValue1;
		private System.Windows.Forms.TextBox tbConditionStep4;
		private System.Windows.Forms.CheckBox cbActive;
		private System.Windows.Forms.TextBox tbOverrideName;
		private System.Windows.Forms.TextBox txCustomChoicePopupTitle;
		private System.Windows.Forms.GroupBox groupActions;
		private System.Windows.Forms.Button button13;
		private System.Windows.Forms.Button button14;
		private System.Windows.Forms.Button button16;
		private System.Windows.Forms.Button btnEditAction;
		private System.Windows.Forms.Button buttonAddNewItem;
		private System.Windows.Forms.Button buttonDelSelected;
		private System.Windows.Forms.Button btSaveStringTable;

		/// <summary>
		/// Places a control inside its parent at a fixed spot.
		/// </summary>
		private static void Put(System.Windows.Forms.Control parent, System.Windows.Forms.Control c, int x, int y, int w, int h)
		{
			c.Location = new System.Drawing.Point(x, y);
			c.Size = new System.Drawing.Size(w, h);
			parent.Controls.Add(c);
		}

		/// <summary>
		/// A plain square of one colour for the tree's image list.
		/// </summary>
		private static System.Drawing.Bitmap Square(System.Drawing.Color color)
		{
			System.Drawing.Bitmap b = new System.Drawing.Bitmap(16, 16);
			using (System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(b))
			{
				g.Clear(System.Drawing.Color.Transparent);
				using (System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(color))
					g.FillRectangle(brush, 2, 2, 12, 12);
			}
			return b;
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.tvActionsConditions = new System.Windows.Forms.TreeView();
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			// action panel
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.cbActive = new System.Windows.Forms.CheckBox();
			this.chkFailOnFirst = new System.Windows.Forms.CheckBox();
			this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.radioButton3 = new System.Windows.Forms.RadioButton();
			this.radioButton4 = new System.Windows.Forms.RadioButton();
			this.radioButton5 = new System.Windows.Forms.RadioButton();
			this.radioButton6 = new System.Windows.Forms.RadioButton();
			this.radioButton7 = new System.Windows.Forms.RadioButton();
			this.radioButton8 = new System.Windows.Forms.RadioButton();
			this.radioButton9 = new System.Windows.Forms.RadioButton();
			this.groupBox6 = new System.Windows.Forms.GroupBox();
			this.radioButton1 = new System.Windows.Forms.RadioButton();
			this.radioButton2 = new System.Windows.Forms.RadioButton();
			this.groupActions = new System.Windows.Forms.GroupBox();
			this.listBox2 = new System.Windows.Forms.ListBox();
			this.label13 = new System.Windows.Forms.Label();
			this.txCustomChoicePopupTitle = new System.Windows.Forms.TextBox();
			this.button16 = new System.Windows.Forms.Button();
			this.button14 = new System.Windows.Forms.Button();
			this.button13 = new System.Windows.Forms.Button();
			this.label14 = new System.Windows.Forms.Label();
			this.tbOverrideName = new System.Windows.Forms.TextBox();
			this.btnEditAction = new System.Windows.Forms.Button();
			// condition panel
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.textBox1 = new System.Windows.Forms.TextBox();
			this.listBox3 = new System.Windows.Forms.ListBox();
			this.button2 = new System.Windows.Forms.Button();
			this.button1 = new System.Windows.Forms.Button();
			this.button3 = new System.Windows.Forms.Button();
			this.label5 = new System.Windows.Forms.Label();
			this.cbConditionStep1 = new System.Windows.Forms.ComboBox();
			this.label12 = new System.Windows.Forms.Label();
			this.cbConditionStep2 = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cbConditionStep3 = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.tbConditionStep4 = new System.Windows.Forms.TextBox();
			this.textBox2 = new System.Windows.Forms.TextBox();
			this.button4 = new System.Windows.Forms.Button();
			this.button7 = new System.Windows.Forms.Button();
			// ConditionChanged lays out the check's rows under these names: they are the step
			// rows the step handlers write into the Check (step 2, step 3 and the value).
			this.lblConditionMember1 = this.label12;
			this.cbConditionValue1 = this.cbConditionStep2;
			this.lblConditionMember2 = this.label3;
			this.cbConditionValue2 = this.cbConditionStep3;
			this.cbConditionValue3 = this.label2;
			this.cbConditionValue4 = this.tbConditionStep4;
			this.cbUseCustomValue1 = new System.Windows.Forms.ComboBox();
			// command panel
			this.groupBox5 = new System.Windows.Forms.GroupBox();
			this.splitContainer6 = new System.Windows.Forms.SplitContainer();
			this.label10 = new System.Windows.Forms.Label();
			this.cbCommandStep1 = new System.Windows.Forms.ComboBox();
			this.button9 = new System.Windows.Forms.Button();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.tvCommands = new System.Windows.Forms.TreeView();
			this.lblCommandStep2 = new System.Windows.Forms.Label();
			this.cbCommandStep2 = new System.Windows.Forms.ComboBox();
			this.lblCommandStep3 = new System.Windows.Forms.Label();
			this.cbCommandStep3 = new System.Windows.Forms.ComboBox();
			this.lblCommandStep4 = new System.Windows.Forms.Label();
			this.txtCommandStep4 = new System.Windows.Forms.TextBox();
			this.cbCommandStep4 = new System.Windows.Forms.ComboBox();
			this.lblCommandText = new System.Windows.Forms.Label();
			this.txtCommandText = new System.Windows.Forms.TextBox();
			this.lblInputCaption = new System.Windows.Forms.Label();
			this.txtInputCaption = new System.Windows.Forms.TextBox();
			this.lblInputPrompt = new System.Windows.Forms.Label();
			this.txtInputPrompt = new System.Windows.Forms.TextBox();
			this.lblInputHint = new System.Windows.Forms.Label();
			this.button5 = new System.Windows.Forms.Button();
			this.button6 = new System.Windows.Forms.Button();
			this.button8 = new System.Windows.Forms.Button();
			this.button10 = new System.Windows.Forms.Button();
			this.btnEditSource = new System.Windows.Forms.Button();
			this.label4 = new System.Windows.Forms.Label();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.buttonAddNewItem = new System.Windows.Forms.Button();
			this.buttonDelSelected = new System.Windows.Forms.Button();
			this.btSaveStringTable = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// imageList1: plain squares at the indexes the tree uses (0 action, 1 check, 2 condition,
			// 3 command, 4 fail, 5 pass)
			// 
			this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
			this.imageList1.Images.Add(Square(System.Drawing.Color.DarkBlue));
			this.imageList1.Images.Add(Square(System.Drawing.Color.Green));
			this.imageList1.Images.Add(Square(System.Drawing.Color.DarkOrange));
			this.imageList1.Images.Add(Square(System.Drawing.Color.Gold));
			this.imageList1.Images.Add(Square(System.Drawing.Color.Red));
			this.imageList1.Images.Add(Square(System.Drawing.Color.LimeGreen));
			// 
			// contextMenuStrip1: each entry's text is the key QuickMenuItem_Click hands to
			// RunMenuEntry; RemoveCommand goes to removeCommand
			// 
			this.toolStripMenuItem1.Text = "NewAction";
			this.toolStripMenuItem2.Text = "RemoveAction";
			this.toolStripMenuItem3.Text = "AddCondition";
			this.toolStripMenuItem4.Text = "RemoveCondition";
			this.toolStripMenuItem5.Text = "AddPassCommand";
			this.toolStripMenuItem6.Text = "AddFailCommand";
			this.toolStripMenuItem7.Text = "RemoveCommand";
			this.toolStripMenuItem1.Click += new System.EventHandler(this.QuickMenuItem_Click);
			this.toolStripMenuItem2.Click += new System.EventHandler(this.QuickMenuItem_Click);
			this.toolStripMenuItem3.Click += new System.EventHandler(this.QuickMenuItem_Click);
			this.toolStripMenuItem4.Click += new System.EventHandler(this.QuickMenuItem_Click);
			this.toolStripMenuItem5.Click += new System.EventHandler(this.QuickMenuItem_Click);
			this.toolStripMenuItem6.Click += new System.EventHandler(this.QuickMenuItem_Click);
			this.toolStripMenuItem7.Click += new System.EventHandler(this.removeCommand);
			this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
			this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.toolStripMenuItem1,
				this.toolStripMenuItem2,
				new System.Windows.Forms.ToolStripMenuItem("CopyAction", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripMenuItem("PasteAction", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripMenuItem("QuickCommands", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripMenuItem("Copy all actions", null, delegate { this.cloneProg(); }),
				new System.Windows.Forms.ToolStripMenuItem("Paste all actions", null, delegate { this.BeforeChangeAction(); this.pasteProg(); }),
				new System.Windows.Forms.ToolStripSeparator(),
				this.toolStripMenuItem3,
				this.toolStripMenuItem4,
				new System.Windows.Forms.ToolStripMenuItem("CopyCondition", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripMenuItem("PasteCondition", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripSeparator(),
				this.toolStripMenuItem5,
				this.toolStripMenuItem6,
				this.toolStripMenuItem7,
				new System.Windows.Forms.ToolStripMenuItem("CopyCommand", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripMenuItem("PasteCommand", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripMenuItem("EditCommand", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripSeparator(),
				new System.Windows.Forms.ToolStripMenuItem("Examine", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripMenuItem("Openable", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripMenuItem("Wearable", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripMenuItem("Lockable", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripMenuItem("Carryable", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripMenuItem("Encumbrance", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripMenuItem("Wizard", null, new System.EventHandler(this.addActionWizard_Click)),
				new System.Windows.Forms.ToolStripSeparator(),
				new System.Windows.Forms.ToolStripMenuItem("ExpandAll", null, new System.EventHandler(this.QuickMenuItem_Click)),
				new System.Windows.Forms.ToolStripMenuItem("CollapseAll", null, new System.EventHandler(this.QuickMenuItem_Click))});
			// 
			// splitContainer1: the tree on the left, the editor panels on the right
			// 
			this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer1.Size = new System.Drawing.Size(760, 520);
			this.splitContainer1.SplitterDistance = 330;
			this.splitContainer1.Panel1.Controls.Add(this.tvActionsConditions);
			this.splitContainer1.Panel2.Controls.Add(this.groupBox5);
			this.splitContainer1.Panel2.Controls.Add(this.groupBox4);
			this.splitContainer1.Panel2.Controls.Add(this.groupBox2);
			// 
			// tvActionsConditions
			// 
			this.tvActionsConditions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tvActionsConditions.HideSelection = false;
			this.tvActionsConditions.ImageList = this.imageList1;
			this.tvActionsConditions.ContextMenuStrip = this.contextMenuStrip1;
			this.tvActionsConditions.AllowDrop = true;
			this.tvActionsConditions.Name = "tvActionsConditions";
			this.tvActionsConditions.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tvActionsConditions_KeyDown);
			this.tvActionsConditions.DragEnter += new System.Windows.Forms.DragEventHandler(this.tvActionsConditions_DragEnter);
			this.tvActionsConditions.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvActionsConditions_DragDrop);
			this.tvActionsConditions.DragDrop += new System.Windows.Forms.DragEventHandler(this.tvActionsConditions_DragMoved);
			this.tvActionsConditions.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tvActionsConditions_MouseDown);
			this.tvActionsConditions.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tvActionsConditions_MouseMove);
			this.tvActionsConditions.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tvActionsConditions_MouseUp);
			this.tvActionsConditions.AfterLabelEdit += new System.Windows.Forms.NodeLabelEditEventHandler(this.tvActionsConditions_AfterLabelEdit);
			this.tvActionsConditions.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvActionsConditions_Click);
			this.tvActionsConditions.NodeMouseClick += new System.Windows.Forms.TreeNodeMouseClickEventHandler(this.tvActionsConditions_NodeMouseClick);
			// 
			// groupBox2: the selected action
			// 
			this.groupBox2.Text = "Action";
			this.groupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox2.Visible = false;
			this.cbActive.Text = "Active";
			Put(this.groupBox2, this.cbActive, 10, 20, 120, 22);
			this.cbActive.CheckedChanged += new System.EventHandler(this.cbActive_CheckedChanged);
			this.chkFailOnFirst.Text = "Fail on first condition";
			Put(this.groupBox2, this.chkFailOnFirst, 140, 20, 200, 22);
			this.chkFailOnFirst.CheckedChanged += new System.EventHandler(this.chkFailOnFirst_CheckedChanged);
			this.groupBox3.Text = "Input type";
			Put(this.groupBox2, this.groupBox3, 10, 48, 180, 200);
			this.radioButton3.Text = "None";
			this.radioButton4.Text = "Character";
			this.radioButton5.Text = "Object or character";
			this.radioButton6.Text = "Text";
			this.radioButton7.Text = "Object";
			this.radioButton8.Text = "Custom";
			this.radioButton9.Text = "Inventory";
			System.Windows.Forms.RadioButton[] inputTypes = new System.Windows.Forms.RadioButton[] {
				this.radioButton3, this.radioButton4, this.radioButton5, this.radioButton6,
				this.radioButton7, this.radioButton8, this.radioButton9 };
			for (int i = 0; i < inputTypes.Length; i++)
			{
				Put(this.groupBox3, inputTypes[i], 10, 20 + i * 25, 160, 22);
				inputTypes[i].CheckedChanged += new System.EventHandler(this.rbInputType_CheckedChanged);
			}
			this.radioButton8.CheckedChanged += new System.EventHandler(this.radCommandCustomChoice_CheckedChanged);
			this.groupBox6.Text = "Choices";
			Put(this.groupBox2, this.groupBox6, 200, 48, 180, 70);
			this.radioButton1.Text = "Episodic";
			Put(this.groupBox6, this.radioButton1, 10, 18, 160, 22);
			this.radioButton1.CheckedChanged += new System.EventHandler(this.rbEpisodic_CheckedChanged);
			this.radioButton2.Text = "Steps";
			Put(this.groupBox6, this.radioButton2, 10, 42, 160, 22);
			this.radioButton2.CheckedChanged += new System.EventHandler(this.rbSteps_CheckedChanged);
			this.groupActions.Text = "Custom choices";
			Put(this.groupBox2, this.groupActions, 10, 256, 370, 190);
			this.label13.Text = "Popup title";
			Put(this.groupActions, this.label13, 10, 20, 80, 20);
			Put(this.groupActions, this.txCustomChoicePopupTitle, 95, 18, 260, 22);
			this.txCustomChoicePopupTitle.TextChanged += new System.EventHandler(this.txCustomChoicePopupTitle_TextChanged);
			this.listBox2.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBox2.AllowDrop = true;
			Put(this.groupActions, this.listBox2, 10, 46, 250, 130);
			this.listBox2.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbActionChoices_MouseDown);
			this.listBox2.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbActionChoices_MouseMove);
			this.listBox2.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbActionChoices_MouseUp);
			this.listBox2.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbActionChoices_DragEnter);
			this.listBox2.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbActionChoices_DragDrop);
			this.button16.Text = "Add";
			Put(this.groupActions, this.button16, 270, 46, 85, 25);
			this.button16.Click += new System.EventHandler(this.cmdAddActionChoice_Click);
			this.button14.Text = "Remove";
			Put(this.groupActions, this.button14, 270, 76, 85, 25);
			this.button14.Click += new System.EventHandler(this.cmdRemActionChoice_Click);
			this.button13.Text = "Rename";
			Put(this.groupActions, this.button13, 270, 106, 85, 25);
			this.button13.Click += new System.EventHandler(this.cmdRenameActionChoice_Click);
			this.label14.Text = "Override name";
			Put(this.groupBox2, this.label14, 200, 128, 180, 20);
			Put(this.groupBox2, this.tbOverrideName, 200, 150, 180, 22);
			this.tbOverrideName.TextChanged += new System.EventHandler(this.tbOverrideName_TextChanged);
			this.btnEditAction.Text = "Input overlay...";
			Put(this.groupBox2, this.btnEditAction, 200, 180, 180, 25);
			this.btnEditAction.Click += new System.EventHandler(this.buttonAdvancedOverlay_Click);
			// 
			// groupBox4: the selected condition
			// 
			this.groupBox4.Text = "Condition";
			this.groupBox4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox4.Visible = false;
			this.label1.Text = "Name";
			Put(this.groupBox4, this.label1, 10, 22, 90, 20);
			Put(this.groupBox4, this.textBox1, 105, 20, 260, 22);
			this.textBox1.TextChanged += new System.EventHandler(this.cond_name_changed);
			Put(this.groupBox4, this.listBox3, 10, 48, 260, 80);
			this.listBox3.SelectedIndexChanged += new System.EventHandler(this.listBox3_SelectedIndexChanged);
			this.button2.Text = "Add And";
			Put(this.groupBox4, this.button2, 280, 48, 85, 25);
			this.button2.Click += new System.EventHandler(this.cmdAddAndCheck_Click);
			this.button1.Text = "Add Or";
			Put(this.groupBox4, this.button1, 280, 76, 85, 25);
			this.button1.Click += new System.EventHandler(this.cmdAddOrCheck_Click);
			this.button3.Text = "Remove";
			Put(this.groupBox4, this.button3, 280, 104, 85, 25);
			this.button3.Click += new System.EventHandler(this.cmdRemCheck_Click);
			this.label5.Text = "Check";
			Put(this.groupBox4, this.label5, 10, 140, 90, 20);
			this.cbConditionStep1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			Put(this.groupBox4, this.cbConditionStep1, 105, 138, 260, 22);
			this.cbConditionStep1.SelectedIndexChanged += new System.EventHandler(this.cbConditionStep1_SelectedIndexChanged);
			this.cbConditionStep1.SelectedIndexChanged += new System.EventHandler(this.cbConditionStep1_ValidateChoice);
			this.cbConditionStep1.SelectedIndexChanged += new System.EventHandler(this.cbConditionStep1_FillComparisons);
			this.cbConditionStep1.SelectedIndexChanged += new System.EventHandler(this.UpdateConArgsAfterConditionStep1Changed);
			this.label12.Text = "Step 2";
			Put(this.groupBox4, this.label12, 10, 168, 90, 20);
			Put(this.groupBox4, this.cbConditionStep2, 105, 166, 260, 22);
			this.cbConditionStep2.SelectedIndexChanged += new System.EventHandler(this.cbConditionStep2_SelectedIndexChanged);
			this.cbConditionStep2.SelectedIndexChanged += new System.EventHandler(this.cbConditionStep1_FillComparisons);
			this.cbConditionStep2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InsertVariable_KeyDown);
			this.label3.Text = "Step 3";
			Put(this.groupBox4, this.label3, 10, 196, 90, 20);
			Put(this.groupBox4, this.cbConditionStep3, 105, 194, 260, 22);
			this.cbConditionStep3.SelectedIndexChanged += new System.EventHandler(this.cbConditionStep3_SelectedIndexChanged);
			this.cbConditionStep3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InsertVariable_KeyDown);
			this.label2.Text = "Value";
			Put(this.groupBox4, this.label2, 10, 224, 90, 20);
			Put(this.groupBox4, this.tbConditionStep4, 105, 222, 260, 22);
			this.tbConditionStep4.TextChanged += new System.EventHandler(this.tbConditionStep4_TextChanged);
			this.tbConditionStep4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InsertVariable_KeyDown);
			Put(this.groupBox4, this.textBox2, 105, 250, 170, 22);
			this.button4.Text = "Save";
			Put(this.groupBox4, this.button4, 280, 249, 85, 25);
			this.button4.Click += new System.EventHandler(this.cmdSaveCondition_Click);
			this.button7.Text = "Apply";
			Put(this.groupBox4, this.button7, 280, 278, 85, 25);
			this.button7.Click += new System.EventHandler(this.cmdApplyCondition_Click);
			Put(this.groupBox4, this.cbUseCustomValue1, 105, 310, 260, 22);
			System.Windows.Forms.ComboBox[] operands = new System.Windows.Forms.ComboBox[] {
				this.cbConditionValue1, this.cbConditionValue2, this.cbUseCustomValue1 };
			foreach (System.Windows.Forms.ComboBox operand in operands)
			{
				operand.Click += new System.EventHandler(this.ComboFirstOperand_Click);
				operand.TextChanged += new System.EventHandler(this.Operand_TextChanged);
			}
			this.cbUseCustomValue1.Visible = false;
			// 
			// groupBox5: the selected command; Panel2 of splitContainer6 holds the command's
			// list of custom choices
			// 
			this.groupBox5.Text = "Command";
			this.groupBox5.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBox5.Visible = false;
			this.groupBox5.Controls.Add(this.splitContainer6);
			this.groupBox5.Leave += new System.EventHandler(this.OnCommandEdited);
			this.splitContainer6.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainer6.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainer6.Size = new System.Drawing.Size(420, 500);
			this.splitContainer6.SplitterDistance = 385;
			System.Windows.Forms.Control p1 = this.splitContainer6.Panel1;
			this.label10.Text = "Command";
			Put(p1, this.label10, 5, 8, 90, 20);
			this.cbCommandStep1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			Put(p1, this.cbCommandStep1, 100, 5, 230, 22);
			this.cbCommandStep1.SelectedIndexChanged += new System.EventHandler(this.cbCommandStep1_SelectedIndexChanged);
			this.cbCommandStep1.SelectedIndexChanged += new System.EventHandler(this.cbCommandType_SelectedIndexChanged);
			this.cbCommandStep1.SelectedIndexChanged += new System.EventHandler(this.cbCommandStep1_FillDateDefault);
			this.cbCommandStep1.SelectedIndexChanged += delegate { this.CommandConditionComboSelectedIndexChanged(); };
			this.button9.Text = "Help";
			Put(p1, this.button9, 335, 4, 50, 24);
			this.button9.Click += new System.EventHandler(this.btHelp_Click);
			this.groupBox1.Text = "Commands";
			Put(p1, this.groupBox1, 5, 32, 385, 95);
			Put(this.groupBox1, this.tvCommands, 5, 18, 230, 69);
			this.tvCommands.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvCommands_AfterSelect);
			this.tvCommands.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tvCommands_LayoutChoices);
			this.tvCommands.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.tvCommands_ItemDrag);
			Put(p1, this.lblCommandStep2, 5, 135, 90, 20);
			Put(p1, this.cbCommandStep2, 100, 133, 285, 22);
			this.cbCommandStep2.SelectedIndexChanged += new System.EventHandler(this.cbCommandStep2_SelectedIndexChanged);
			this.cbCommandStep2.SelectedIndexChanged += new System.EventHandler(this.cbCommandStep2_LayoutStep3);
			this.cbCommandStep2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InsertVariable_KeyDown);
			Put(p1, this.lblCommandStep3, 5, 163, 90, 20);
			Put(p1, this.cbCommandStep3, 100, 161, 285, 22);
			this.cbCommandStep3.SelectedIndexChanged += new System.EventHandler(this.cbCommandStep3_SelectedIndexChanged);
			this.cbCommandStep3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InsertVariable_KeyDown);
			Put(p1, this.lblCommandStep4, 5, 191, 90, 20);
			Put(p1, this.txtCommandStep4, 100, 189, 285, 22);
			this.txtCommandStep4.TextChanged += new System.EventHandler(this.txtCommandStep4_TextChanged);
			this.txtCommandStep4.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InsertVariable_KeyDown);
			Put(p1, this.cbCommandStep4, 100, 189, 285, 22);
			this.cbCommandStep4.Visible = false;
			Put(p1, this.lblCommandText, 5, 219, 90, 20);
			this.txtCommandText.Multiline = true;
			this.txtCommandText.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			Put(p1, this.txtCommandText, 100, 217, 285, 60);
			this.txtCommandText.TextChanged += new System.EventHandler(this.txtCommandText_TextChanged);
			this.txtCommandText.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InsertVariable_KeyDown);
			this.txtCommandText.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.OpenRagsEditor_MouseDoubleClick);
			this.sharpSpellLive1 = new TachyonLabs.SharpSpell.UI.SharpSpellLive();
			this.sharpSpellLive1.TextBox = this.txtCommandText;
			this.sharpSpellLive1.DisplayMenu += new System.EventHandler<TachyonLabs.SharpSpell.DisplayMenuEventArgs>(this.SharpSpellLive1_DisplayMenu);
			this.lblInputCaption.Text = "Caption";
			Put(p1, this.lblInputCaption, 5, 285, 90, 20);
			Put(p1, this.txtInputCaption, 100, 283, 285, 22);
			this.lblInputPrompt.Text = "Prompt";
			Put(p1, this.lblInputPrompt, 5, 311, 90, 20);
			Put(p1, this.txtInputPrompt, 100, 309, 285, 22);
			this.lblInputHint.Text = "The player's answer is stored in the variable.";
			Put(p1, this.lblInputHint, 100, 333, 285, 20);
			this.lblInputCaption.Visible = this.txtInputCaption.Visible = this.lblInputPrompt.Visible = this.txtInputPrompt.Visible = this.lblInputHint.Visible = false;
			this.button5.Text = "Save";
			Put(p1, this.button5, 5, 355, 70, 24);
			this.button5.Click += new System.EventHandler(this.cmdSaveCommand_Click);
			this.button6.Text = "Apply";
			Put(p1, this.button6, 80, 355, 70, 24);
			this.button6.Click += new System.EventHandler(this.cmdApplyCommand_Click);
			this.button8.Text = "Clear";
			Put(p1, this.button8, 155, 355, 70, 24);
			this.button8.Click += new System.EventHandler(this.btnClearContent_Click);
			this.button10.Text = "Overlay...";
			Put(p1, this.button10, 230, 355, 80, 24);
			this.button10.Click += new System.EventHandler(this.btAdvancedOverlay_Click);
			this.btnEditSource.Text = "Source";
			Put(p1, this.btnEditSource, 315, 355, 70, 24);
			System.Windows.Forms.Control p2 = this.splitContainer6.Panel2;
			this.label4.Text = "Choices";
			Put(p2, this.label4, 5, 5, 90, 20);
			this.listBox1.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.listBox1.AllowDrop = true;
			Put(p2, this.listBox1, 100, 5, 200, 90);
			this.listBox1.Click += new System.EventHandler(this.lbCommandChoices_Click);
			this.listBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.lbCommandChoices_KeyPress);
			this.listBox1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbCommandChoices_MouseDown);
			this.listBox1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lbCommandChoices_MouseMove);
			this.listBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbCommandChoices_MouseUp);
			this.listBox1.DragEnter += new System.Windows.Forms.DragEventHandler(this.lbCommandChoices_DragEnter);
			this.listBox1.DragDrop += new System.Windows.Forms.DragEventHandler(this.lbCommandChoices_DragDrop);
			this.buttonAddNewItem.Text = "Add";
			Put(p2, this.buttonAddNewItem, 305, 5, 80, 24);
			this.buttonAddNewItem.Click += new System.EventHandler(this.cmdAddCommandChoice_Click);
			this.buttonDelSelected.Text = "Remove";
			Put(p2, this.buttonDelSelected, 305, 33, 80, 24);
			this.buttonDelSelected.Click += new System.EventHandler(this.cmdRemCommandChoice_Click);
			this.btSaveStringTable.Text = "Rename";
			Put(p2, this.btSaveStringTable, 305, 61, 80, 24);
			this.btSaveStringTable.Click += new System.EventHandler(this.cmdRenameCommandChoice_Click);
			// 
			// ActionControl
			// 
			this.Controls.Add(this.splitContainer1);
			this.Name = "ActionControl";
			this.Size = new System.Drawing.Size(760, 520);
			this.ResumeLayout(false);
		}
	}
}
