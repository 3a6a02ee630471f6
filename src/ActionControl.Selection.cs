/*
 * The selection helpers the other parts of the action editor call. The tree that createActionNode
 * builds has an action node at level 0 whose children are its condition nodes followed by the
 * "Pass" and "Fail" branch labels; a condition node holds "Pass" and "Fail" labels; commands and
 * nested conditions sit under a label. The helpers walk this shape from the selected node to find
 * the Action, the Condition, the branch label and the ArrayList of the data that a node mirrors.
 * BeforeChangeAction keeps one copy of the edited element's action list, which Undo puts back.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace Rags
{
	public sealed partial class ActionControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The kinds of element whose actions the control edits.
		/// </summary>
		public enum PageType { objects, player, characters, room, timers, quickcommand, SETTINGSPAGE, HELPPAGE, Inventory, Passive }

		/// <summary>
		/// Nothing sets it, so a condition's own node is always the one RemoveCondition works from.
		/// </summary>
		private bool bNestedConditions;
		/// <summary>
		/// The copy of the element's action list taken by BeforeChangeAction, and the element it
		/// was taken from, so Undo never writes one element's actions into another.
		/// </summary>
		private ArrayList alUndo;
		private PageType ptUndo;
		private string strUndoName;

		#region selection
		/// <summary>
		/// The action node (level 0) that holds the selection, or null when nothing is selected.
		/// </summary>
		private TreeNode GetSelectedNode()
		{
			TreeNode tn = tvActionsConditions.SelectedNode;
			while (tn != null && tn.Parent != null)
				tn = tn.Parent;
			return tn;
		}

		/// <summary>
		/// The Action whose tree holds the selection, or null.
		/// </summary>
		private Action GetSelectedAction()
		{
			TreeNode tn = GetSelectedNode();
			if (tn == null)
				return null;
			return tn.Tag as Action;
		}

		/// <summary>
		/// The Condition of the selected node, or of its parent when the node is one of the
		/// condition's branch labels; null otherwise.
		/// </summary>
		private Condition GetSelectedCondition()
		{
			TreeNode tn = tvActionsConditions.SelectedNode;
			if (tn == null)
				return null;
			Condition c = tn.Tag as Condition;
			if (c == null && tn.Parent != null)
				c = tn.Parent.Tag as Condition;
			return c;
		}

		/// <summary>
		/// The node whose children include the selected item: the selected node itself when it is
		/// a branch label, else its parent (the action node for an action's own condition).
		/// </summary>
		private TreeNode GetConditionsNode()
		{
			TreeNode tn = tvActionsConditions.SelectedNode;
			if (tn != null && tn.Tag != null)
				tn = tn.Parent;
			return tn;
		}

		/// <summary>
		/// The data list that GetConditionsNode mirrors: an action node's Conditions, or the
		/// PassCommands or FailCommands of the action or condition that owns a branch label.
		/// </summary>
		private ArrayList GetCurrentItemsActionArray(PageType pt)
		{
			TreeNode tn = GetConditionsNode();
			if (tn == null)
				return null;
			Action a = tn.Tag as Action;
			if (a != null)
				return a.Conditions;
			if (tn.Parent == null)
				return null;
			bool pass = tn.Text == "Pass";
			Condition c = tn.Parent.Tag as Condition;
			if (c != null)
				return pass ? c.PassCommands : c.FailCommands;
			a = tn.Parent.Tag as Action;
			if (a != null)
				return pass ? a.PassCommands : a.FailCommands;
			return null;
		}

		/// <summary>
		/// True when neither the selected node nor any node above it holds a Condition, so the
		/// selection belongs to the action's own branches.
		/// </summary>
		private bool selectedNodeIsActionLevel()
		{
			for (TreeNode tn = tvActionsConditions.SelectedNode; tn != null; tn = tn.Parent)
			{
				if (tn.Tag is Condition)
					return false;
			}
			return true;
		}

		/// <summary>
		/// The branch list getCurTreeNode pairs with: the nearest Condition at or above the
		/// selection, or else the selected action; pass picks PassCommands, otherwise FailCommands.
		/// </summary>
		private ArrayList getCurActionsArray(bool pass)
		{
			for (TreeNode tn = tvActionsConditions.SelectedNode; tn != null; tn = tn.Parent)
			{
				Condition c = tn.Tag as Condition;
				if (c != null)
					return pass ? c.PassCommands : c.FailCommands;
			}
			Action a = GetSelectedAction();
			if (a == null)
				return null;
			return pass ? a.PassCommands : a.FailCommands;
		}

		/// <summary>
		/// True when the nearest branch label at or above the selection is "Pass".
		/// </summary>
		private bool SelectionIsUnderPass()
		{
			for (TreeNode tn = tvActionsConditions.SelectedNode; tn != null; tn = tn.Parent)
			{
				if (tn.Tag == null)
					return tn.Text == "Pass";
			}
			return false;
		}

		/// <summary>
		/// True when the node a new condition goes into ends with the "Pass" and "Fail" labels, as
		/// an action node does, so the condition must go in before them.
		/// </summary>
		private bool NodeHasCheckResults()
		{
			TreeNode tn = tvActionsConditions.SelectedNode.Level == 0 ? GetSelectedNode() : GetConditionsNode();
			int n = tn.Nodes.Count;
			return n >= 2 && tn.Nodes[n - 2].Tag == null && tn.Nodes[n - 2].Text == "Pass" && tn.Nodes[n - 1].Tag == null && tn.Nodes[n - 1].Text == "Fail";
		}

		/// <summary>
		/// Selects the node titled s among the selected node and the nodes above it, if there is
		/// one; otherwise the selection stays.
		/// </summary>
		private void SelectTreeViewLevel(PageType pt, string s)
		{
			for (TreeNode tn = tvActionsConditions.SelectedNode; tn != null; tn = tn.Parent)
			{
				if (tn.Text == s)
				{
					tvActionsConditions.SelectedNode = tn;
					return;
				}
			}
		}

		/// <summary>
		/// A right click selects the node under the mouse, so the context menu acts on it.
		/// </summary>
		private void tvActionsConditions_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
				tvActionsConditions.SelectedNode = e.Node;
		}
		#endregion

		#region tree edits
		/// <summary>
		/// Adds the node of a command that is already in the list of the selected branch: under
		/// "Pass" when that list is the pass list, otherwise under "Fail".
		/// </summary>
		private void AddCommandToTree(Command c, PageType pt)
		{
			ArrayList pass = getCurActionsArray(true);
			TreeNode tn = getCurTreeNode(pass != null && pass.Contains(c));
			if (tn != null)
				createCommandNode(c, tn);
		}

		/// <summary>
		/// Pastes the clipboard item by the dispatcher's paste entries: "paste" a command,
		/// "cpaste" a condition, "apaste" an action. A command or a condition goes to the
		/// selection, so with nothing selected only an action can be pasted.
		/// </summary>
		private void appendCommandToTree(PageType pt, string mode)
		{
			if (mode == "apaste")
			{
				RunMenuEntry(pt, "PasteAction");
				return;
			}
			if (tvActionsConditions.SelectedNode == null)
				return;
			if (mode == "paste")
				RunMenuEntry(pt, "PasteCommand");
			else if (mode == "cpaste")
				RunMenuEntry(pt, "PasteCondition");
		}

		/// <summary>
		/// The key handler's entry for the editing keys: the Copy keys and the removals go to the
		/// same entries the context menu uses.
		/// </summary>
		private void DelSomething(PageType pt, string what)
		{
			switch (what)
			{
				case "Command":
					removeCommand(null, null);
					break;
				case "Condition":
					RunMenuEntry(pt, "RemoveCondition");
					break;
				case "Action":
					RunMenuEntry(pt, "RemoveAction");
					break;
				default:
					RunMenuEntry(pt, what);
					break;
			}
		}

		/// <summary>
		/// Keeps a deep copy of the edited element's actions, taken before each change.
		/// </summary>
		private void BeforeChangeAction()
		{
			ArrayList actions = FindActionList();
			if (actions == null)
				return;
			MemoryStream mStream = new MemoryStream();
			BinaryFormatter bFormatter = new BinaryFormatter();
			bFormatter.Serialize(mStream, actions);
			mStream.Seek(0, SeekOrigin.Begin);
			alUndo = (ArrayList)bFormatter.Deserialize(mStream);
			ptUndo = objPageType;
			strUndoName = strObjName;
		}

		/// <summary>
		/// Puts back the actions kept by the last BeforeChangeAction of this element and rebuilds
		/// the tree. The copy is used once.
		/// </summary>
		private void Undo()
		{
			if (alUndo == null || ptUndo != objPageType || strUndoName != strObjName)
				return;
			ArrayList actions = FindActionList();
			actions.Clear();
			actions.AddRange(alUndo);
			alUndo = null;
			RefreshActions();
		}

		/// <summary>
		/// Builds listBox3 with one row per check of the condition: the first shows the check's
		/// type, the others its And/Or joint and type.
		/// </summary>
		private void ReloadConditions(Condition c)
		{
			listBox3.Items.Clear();
			if (c == null)
				return;
			for (int i = 0; i < c.Checks.Count; i++)
			{
				Check ck = (Check)c.Checks[i];
				if (i > 0)
					listBox3.Items.Add(ck.CkType.ToString() + ":" + Condition.GetConditionName(ck.CondType));
				else
					listBox3.Items.Add(Condition.GetConditionName(ck.CondType));
			}
		}

		/// <summary>
		/// Asks for the weight of the object on an object page and stores it in dWeight.
		/// </summary>
		private void mnuObjectEncumber_Click(object sender, EventArgs e)
		{
			if (objPageType != PageType.objects)
			{
				MessageBox.Show("That cannot go here.");
				return;
			}
			GameObject go = CurrentGame.GetObjectByName(strObjName);
			if (go == null)
				return;
			GetNameFrm x = new GetNameFrm("Enter the weight of the " + go.name + ":");
			x.txtEntry.Text = go.dWeight.ToString();
			if (x.ShowDialog() != DialogResult.OK)
				return;
			double w;
			if (double.TryParse(x.txtEntry.Text, out w))
				go.dWeight = w;
			else
				MessageBox.Show("The weight must be a number.");
		}
		#endregion

		/// <summary>
		/// Before the context menu opens, lists the game's quick-menu templates that fit the page
		/// shown, after the template entries of the menu itself; each carries its QuickMenuItem in Tag, so
		/// QuickMenuItem_Click adds the template's actions.
		/// </summary>
		private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
		{
			ToolStripItemCollection items = contextMenuStrip1.Items;
			for (int i = items.Count - 1; i >= 0; i--)
			{
				if (items[i].Tag is QuickMenuItem)
					items.RemoveAt(i);
			}
			if (CurrentGame == null)
				return;
			int at = items.Count;
			while (at > 0 && !(items[at - 1] is ToolStripSeparator))
				at--;
			if (at > 0)
				at--;
			foreach (QuickMenuItem q in CurrentGame.QuickCommands)
			{
				if ((objPageType == PageType.objects && q.bObjects) || (objPageType == PageType.room && q.bRooms)
					|| (objPageType == PageType.player && q.bPlayer) || (objPageType == PageType.characters && q.bCharacters))
				{
					ToolStripMenuItem item = new ToolStripMenuItem("Template: " + q.Name, null, new EventHandler(QuickMenuItem_Click));
					item.Tag = q;
					items.Insert(at++, item);
				}
			}
		}

		#region drag and drop
		/// <summary>
		/// The node a drag in the tree started from, and the tree's node count at that moment.
		/// </summary>
		private TreeNode tnDragged;
		private int iDragNodes;

		/// <summary>
		/// A left press on a command, condition or action node selects it and arms the drag that
		/// tvActionsConditions_MouseMove starts.
		/// </summary>
		private void tvActionsConditions_MouseDown(object sender, MouseEventArgs e)
		{
			bTreeDragArmed = false;
			tnDragged = null;
			TreeNode tn = tvActionsConditions.GetNodeAt(e.X, e.Y);
			if (e.Button != MouseButtons.Left || tn == null || tn.Tag == null)
				return;
			tvActionsConditions.SelectedNode = tn;
			tnDragged = tn;
			bTreeDragArmed = true;
		}

		/// <summary>
		/// As the drag starts, puts the dragged node's item on the clipboard by the Copy entries
		/// (the drop inserts what the clipboard holds) and counts the tree's nodes.
		/// </summary>
		private void CopyDragged()
		{
			if (tnDragged == null)
				return;
			if (tnDragged.Tag is Command)
				RunMenuEntry(objPageType, "CopyCommand");
			else if (tnDragged.Tag is Condition)
				RunMenuEntry(objPageType, "CopyCondition");
			else
				RunMenuEntry(objPageType, "CopyAction");
			iDragNodes = tvActionsConditions.GetNodeCount(true);
		}

		private void tvActionsConditions_MouseUp(object sender, MouseEventArgs e)
		{
			bTreeDragArmed = false;
		}

		/// <summary>
		/// Runs after tvActionsConditions_DragDrop: when the drop put the dragged item's copy in
		/// the tree (the tree grew), the item is taken out of its old place, so a drag within the
		/// tree moves it. A drop that was refused leaves both as they were.
		/// </summary>
		private void tvActionsConditions_DragMoved(object sender, DragEventArgs e)
		{
			bTreeDragArmed = false;
			TreeNode tn = tnDragged;
			tnDragged = null;
			if (tn == null || tn.TreeView == null || tvActionsConditions.GetNodeCount(true) <= iDragNodes)
				return;
			tvActionsConditions.SelectedNode = tn;
			if (tn.Tag is Command)
				removeCommand(null, null);
			else
				DelSomething(objPageType, tn.Tag is Condition ? "Condition" : "Action");
		}

		/// <summary>
		/// Dragging a command type out of tvCommands puts a new command of that type on the
		/// clipboard and starts the tree's drag, so a drop on a command of the tree inserts it there.
		/// </summary>
		private void tvCommands_ItemDrag(object sender, ItemDragEventArgs e)
		{
			TreeNode tn = e.Item as TreeNode;
			if (e.Button != MouseButtons.Left || tn == null || !(tn.Tag is Command.CommandType))
				return;
			Command c = new Command();
			c.cmdtype = (Command.CommandType)tn.Tag;
			Clipboard.SetDataObject(new DataObject(CommandFormat.Name, c));
			tnDragged = null;
			DoDragDrop(Game.StringTable.GetString(12479), DragDropEffects.All);
		}
		#endregion

		#region editor panels
		/// <summary>
		/// Shows the editor that fits the selected node: the action, condition or command panel.
		/// </summary>
		internal void updateControlState()
		{
			object tag = tvActionsConditions.SelectedNode == null ? null : tvActionsConditions.SelectedNode.Tag;
			groupBox2.Visible = tag is Action;
			groupBox4.Visible = tag is Condition;
			groupBox5.Visible = tag is Command;
		}

		/// <summary>
		/// Loads the selected node's Action, Condition or Command into its editor panel.
		/// </summary>
		private void tvActionsConditions_Click(object sender, EventArgs e)
		{
			updateControlState();
			if (tvActionsConditions.SelectedNode == null)
				return;
			Action a = tvActionsConditions.SelectedNode.Tag as Action;
			if (a != null)
			{
				cbActive.Checked = a.bActive;
				chkFailOnFirst.Checked = a.bConditionFailOnFirst;
				radioButton3.Checked = a.InputType == Action.ActionInputType.None;
				radioButton4.Checked = a.InputType == Action.ActionInputType.Character;
				radioButton5.Checked = a.InputType == Action.ActionInputType.ObjectOrCharacter;
				radioButton6.Checked = a.InputType == Action.ActionInputType.Text;
				radioButton7.Checked = a.InputType == Action.ActionInputType.Object;
				radioButton8.Checked = a.InputType == Action.ActionInputType.Custom;
				radioButton9.Checked = a.InputType == Action.ActionInputType.Inventory;
				listBox2.Items.Clear();
				foreach (object choice in a.CustomChoices)
					listBox2.Items.Add(choice.ToString());
				txCustomChoicePopupTitle.Text = a.CustomChoiceTitle;
				tbOverrideName.Text = a.overridename;
				return;
			}
			Condition c = tvActionsConditions.SelectedNode.Tag as Condition;
			if (c != null)
			{
				textBox1.Text = c.conditionname;
				ReloadConditions(c);
				if (listBox3.Items.Count > 0)
					listBox3.SelectedIndex = 0;
				return;
			}
			Command cmd = tvActionsConditions.SelectedNode.Tag as Command;
			if (cmd != null)
			{
				cbCommandStep1.SelectedItem = Command.GetCommandItem(cbCommandStep1, cmd.cmdtype);
				ShowCommandPart(cbCommandStep2, cmd.CommandPart2);
				ShowCommandPart(cbCommandStep3, cmd.CommandPart3);
				txtCommandStep4.Text = cmd.CommandPart4;
				ShowCommandPart(cbCommandStep4, cmd.CommandPart4);
				txtCommandText.Text = cmd.CommandText;
				listBox1.Items.Clear();
				foreach (object choice in cmd.CustomChoices)
					listBox1.Items.Add(choice.ToString());
			}
		}

		/// <summary>
		/// Shows a command part in its step combo: the item whose id it is, as listBox3_SelectedIndexChanged
		/// shows a check's steps, and text that is no item's id as it is.
		/// </summary>
		private static void ShowCommandPart(ComboBox cb, string part)
		{
			Guid id;
			if (Guid.TryParse(part, out id))
			{
				foreach (object item in cb.Items)
				{
					RoomComboItem i = item as RoomComboItem;
					if (i != null && i.UniqueID == id)
					{
						cb.SelectedItem = i;
						return;
					}
				}
			}
			cb.Text = part;
		}

		/// <summary>
		/// Reloads the editor panel from the selected node after its data changed.
		/// </summary>
		private void refreshAction()
		{
			tvActionsConditions_Click(null, null);
		}

		/// <summary>
		/// Writes every command field of the editor into the selected command.
		/// </summary>
		private void cmdApplyCommand_Click(object sender, EventArgs e)
		{
			if (tvActionsConditions.SelectedNode == null || !(tvActionsConditions.SelectedNode.Tag is Command))
				return;
			cbCommandStep1_SelectedIndexChanged(sender, e);
			cbCommandStep2_SelectedIndexChanged(sender, e);
			cbCommandStep3_SelectedIndexChanged(sender, e);
			txtCommandText_TextChanged(sender, e);
			txtCommandStep4_TextChanged(sender, e);
		}

		/// <summary>
		/// Writes every field of the editor into the check selected in listBox3.
		/// </summary>
		private void cmdApplyCondition_Click(object sender, EventArgs e)
		{
			if (GetSelectedCondition() == null || listBox3.SelectedIndex == -1)
				return;
			cbConditionStep1_SelectedIndexChanged(sender, e);
			cbConditionStep2_SelectedIndexChanged(sender, e);
			cbConditionStep3_SelectedIndexChanged(sender, e);
			tbConditionStep4_TextChanged(sender, e);
		}
		#endregion

		#region pick lists
		/// <summary>
		/// The custom choices of the selected action.
		/// </summary>
		private void FillActiveChoicesCombo(ref ComboBox cb)
		{
			cb.Items.Clear();
			Action a = GetSelectedAction();
			if (a == null)
				return;
			foreach (object choice in a.CustomChoices)
				cb.Items.Add(choice.ToString());
		}

		/// <summary>
		/// The exit directions by name.
		/// </summary>
		private void FillDirectionCombo(ref ComboBox cb)
		{
			cb.Items.Clear();
			foreach (string d in Enum.GetNames(typeof(Exit.Directions)))
				cb.Items.Add(d);
		}

		/// <summary>
		/// The objects the player holds, each as a RoomComboItem.
		/// </summary>
		private void FillInventoryItemsCombo(ref ComboBox cb)
		{
			cb.Items.Clear();
			foreach (GameObject o in CurrentGame.ObjectList)
			{
				if (o.locationtype == GameObject.LocationType.LT_PLAYER)
					cb.Items.Add(new RoomComboItem(o.UniqueIdentifier, o.name));
			}
		}

		/// <summary>
		/// The characters that have custom properties.
		/// </summary>
		private void FillCharactersWithPropertiesCombo(ref ComboBox cb)
		{
			cb.Items.Clear();
			foreach (Character ch in CurrentGame.CharacterList)
			{
				if (ch.CustomProperties.Count > 0)
					cb.Items.Add(ch.Charname);
			}
		}

		/// <summary>
		/// The objects that have custom properties, each as a RoomComboItem.
		/// </summary>
		private void FillItemsWithPropertiesCombo(ref ComboBox cb)
		{
			cb.Items.Clear();
			foreach (GameObject o in CurrentGame.ObjectList)
			{
				if (o.CustomProperties.Count > 0)
					cb.Items.Add(new RoomComboItem(o.UniqueIdentifier, o.name));
			}
		}

		/// <summary>
		/// The rooms that have custom properties, each as a RoomComboItem.
		/// </summary>
		private void FillRoomsWithPropertiesCombo(ref ComboBox cb)
		{
			cb.Items.Clear();
			foreach (Room r in CurrentGame.RoomList)
			{
				if (r.CustomProperties.Count > 0)
					cb.Items.Add(new RoomComboItem(r.UniqueID, r.Name));
			}
		}

		/// <summary>
		/// The variables that have custom properties.
		/// </summary>
		private void FillVariablesWithPropertiesCombo(ref ComboBox cb)
		{
			cb.Items.Clear();
			foreach (GameVariable v in CurrentGame.VariableList)
			{
				if (v.CustomProperties.Count > 0)
					cb.Items.Add(v.varname);
			}
		}
		#endregion
	}
}
