/*
 * Handles the editor's clicks, list changes and tree drag and drop for the current action. It
 * adds, loads, saves and removes the Or checks of a condition, and keeps the custom choice lists
 * of commands and actions in step with their list boxes. A drag starts in
 * tvActionsConditions_MouseMove and carries only a marker string. tvActionsConditions_DragEnter
 * accepts it for certain pairs of hovered node and selected node, and tvActionsConditions_DragDrop
 * then inserts the item held on the clipboard into both the model ArrayList and the tree at the
 * matched index. Several steps briefly change tvActionsConditions.SelectedNode so that helpers
 * such as getCurActionsArray read the right context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Rags
{
	public sealed partial class ActionControl : System.Windows.Forms.UserControl
	{
		#region Events 

        /// <summary>
        /// Adds a new Or check to the current condition unless the condition already holds a check
        /// of type CT_RoomIs, CT_NounIs, CT_Loop_Characters or CT_In_Room. In that case a message
        /// is shown and nothing is added; with no current condition the click does nothing.
        /// </summary>
        private void cmdAddOrCheck_Click(object sender, System.EventArgs e)
        {
            Condition cond = GetSelectedCondition();

            bool containsOr = false;
            if (cond != null)
            {
                foreach (Check c in cond.Checks)
                {
                    // The loop stops at the first blocking check, so the message is shown only
                    // once however many such checks exist.
                    if (c.CondType == Condition.ConditionType.CT_RoomIs || c.CondType == Condition.ConditionType.CT_NounIs || 
                        c.CondType == Condition.ConditionType.CT_Loop_Characters ||c.CondType == Condition.ConditionType.CT_In_Room)
                    {
                        containsOr = true;
                        MessageBox.Show(Game.StringTable.GetString(12279));
                        break;
                    }
                }
            }
            if (cond != null && containsOr == false)
            {
                Check c = new Check();
                c.CkType = CheckType.Or;

                // Add returns the new index, which is the old count, e.g. 2 when two checks
                // existed. The list is rebuilt by ReloadConditions and that index is then
                // selected, so the new check is the one shown.
                int newIndex = GetSelectedCondition().Checks.Add(c);
                ReloadConditions(GetSelectedCondition());
                listBox3.SelectedIndex = newIndex;
            }
        }
        /// <summary>
        /// Loads the check selected in listBox3 into the editing controls.
        /// The row index is used directly as the index into the current condition's Checks, so the
        /// list rows and Checks must stay in the same order.
        /// </summary>
        private void listBox3_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            int iIndex = listBox3.SelectedIndex;
            if (iIndex == -1)
            {
                return;
            }

            Condition cond = GetSelectedCondition();
            // The as cast gives null for an entry that is not a Check, and then no control is
            // changed.
            Check check = cond.Checks[listBox3.SelectedIndex] as Check;

            if (check != null)
            {
                cbConditionStep1.SelectedItem = Condition.GetConditionItem(cbConditionStep1, check.CondType);
                try
                {
                    // ConditionStep2 holds either a Guid or plain text. If it parses, the
                    // RoomComboItem with that UniqueID is selected, and if none matches, the
                    // selection is left as it was. If the Guid constructor throws, or an item is
                    // not a RoomComboItem, the catch shows the raw text instead.
                    Guid id = new Guid(check.ConditionStep2);
                    foreach (RoomComboItem item in cbConditionStep2.Items)
                    {
                        if (item.UniqueID == id)
                        {
                            cbConditionStep2.SelectedItem = item;
                            break;
                        }
                    }
                }
                catch
                {
                    cbConditionStep2.Text = check.ConditionStep2;
                }
                try
                {
                    // ConditionStep3 is loaded the same way, with the same Guid-or-text fallback,
                    // into cbConditionStep3.
                    Guid id = new Guid(check.ConditionStep3);
                    foreach (RoomComboItem item in cbConditionStep3.Items)
                    {
                        if (item.UniqueID == id)
                        {
                            cbConditionStep3.SelectedItem = item;
                            break;
                        }
                    }
                }
                catch
                {
                    cbConditionStep3.Text = check.ConditionStep3;
                }
                // ConditionStep4 is written to both tbConditionStep4 and
                // textBox2, so each holds the stored value.
                tbConditionStep4.Text = check.ConditionStep4;
                textBox2.Text = check.ConditionStep4;
                // Called only after every step value is in place, with null arguments, as a direct
                // call rather than a real event.
                UpdateConArgsAfterConditionStep1Changed(null, null);
            }
        }
        /// <summary>
        /// Removes the selected check from Checks and from the list at the same index, which keeps
        /// the two aligned. Row 0 is refused with a message, so this handler never removes a
        /// condition's first check.
        /// </summary>
        private void cmdRemCheck_Click(object sender, System.EventArgs e)
        {
            if (listBox3.SelectedIndex == -1)
            {
                return;
            }
            if (listBox3.SelectedIndex == 0)
            {
                MessageBox.Show(Game.StringTable.GetString(12382));
                return;
            }
            GetSelectedCondition().Checks.RemoveAt(listBox3.SelectedIndex);
            listBox3.Items.RemoveAt(listBox3.SelectedIndex);

            // Selection falls back to row 0, which still exists because it is never removed here.
            listBox3.SelectedIndex = 0;
        }
        /// <summary>
        /// Starts a drag only while the left button is held, bTreeDragArmed is
        /// true and a tree node is selected. The payload is only a marker text from the string
        /// table; the drop handler reads the real item from the clipboard.
        /// </summary>
        private void tvActionsConditions_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (bTreeDragArmed)
                {
                    TreeNode tn = tvActionsConditions.SelectedNode;
                    if (tn != null)
                    {
                        CopyDragged();
                        this.DoDragDrop(Game.StringTable.GetString(12479), DragDropEffects.All);
                    }
                }
            }
        }
        /// <summary>
        /// Begins at None and raises the effect to All only for allowed pairs. Over a command or
        /// one of two heading texts, a selected command or condition is accepted. Over a condition,
        /// only a condition is accepted. Over an action, an action or a condition is accepted.
        /// Other data, empty space or other pairs leave None, so the drop is refused.
        /// </summary>
        private void tvActionsConditions_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            e.Effect = DragDropEffects.None;

            if (e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                string s = (string)e.Data.GetData(DataFormats.StringFormat);
                if (s == Game.StringTable.GetString(12479))
                {
                    TreeViewHitTestInfo hitTestInfo = tvActionsConditions.HitTest(tvActionsConditions.PointToClient(new System.Drawing.Point(e.X, e.Y)));

                    if (hitTestInfo.Node != null)
                    {
                        // The command and heading test comes first, so a node matching it never
                        // reaches the Condition or Action tests.
                        if (hitTestInfo.Node.Tag is Command || hitTestInfo.Node.Text == Game.StringTable.GetString(719) || hitTestInfo.Node.Text == Game.StringTable.GetString(758))
                        {
                            if (tvActionsConditions.SelectedNode.Tag is Command || tvActionsConditions.SelectedNode.Tag is Condition)
                            {
                                e.Effect = DragDropEffects.All;
                            }
                        }
                        else if (hitTestInfo.Node.Tag is Condition)
                        {
                            if (tvActionsConditions.SelectedNode.Tag is Condition)
                            {
                                e.Effect = DragDropEffects.All;
                                return;
                            }
                        }
                        else if (hitTestInfo.Node.Tag is Action)
                        {
                            if (tvActionsConditions.SelectedNode.Tag is Action)
                            {
                                e.Effect = DragDropEffects.All;
                            }

                            if (tvActionsConditions.SelectedNode.Tag is Condition)
                            {
                                e.Effect = DragDropEffects.All;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Inserts the clipboard condition at index 0 of one of two lists. For nodes deeper than
        /// level 1 it is the list returned by getCurActionsArray, under GetConditionsNode.
        /// Otherwise it is the action's own Conditions, under GetSelectedNode. The index
        /// is 0 on both paths, so a pasted condition always goes first.
        /// </summary>
        private void PasteCondition()
        {
            TreeNode pnode = null;
            ArrayList clist = null;
            int index = 0;

            Action a = GetSelectedAction();
            if (tvActionsConditions.SelectedNode.Level > 1)
            {
                TreeNode tnode = null;
                // When the selected node has a Tag, selection moves to its parent only for the
                // getCurActionsArray call and is then restored. The list is read for the parent's
                // context, while the user's selection ends unchanged.
                if (tvActionsConditions.SelectedNode.Tag != null)
                {
                    tnode = tvActionsConditions.SelectedNode;
                    tvActionsConditions.SelectedNode = tvActionsConditions.SelectedNode.Parent;
                }
                clist = getCurActionsArray(SelectionIsUnderPass());

                if (tnode != null)
                {
                    tvActionsConditions.SelectedNode = tnode;
                }

                pnode = GetConditionsNode();
                index = 0;
            }
            else
            {
                clist = a.Conditions;
                pnode = GetSelectedNode();
                index = 0;
            }

            IDataObject iData = Clipboard.GetDataObject();
            Condition _condition = iData.GetData(ConditionFormat.Name) as Condition;
            // On an empty list, Add and Insert at 0 both leave the condition at index 0, which
            // matches the tree position used below.
            if (clist.Count == 0)
            {
                clist.Add(_condition);
            }
            else
            {
                clist.Insert(index, _condition);
            }
            createCondNode(_condition, pnode, index);
        }
        /// <summary>
        /// Tests the selected node's Tag for a command, a condition and then an action. Each
        /// matching branch reads that kind of item from the clipboard and inserts it at the drop
        /// point in both the model list and the tree. BeforeChangeAction is called before any list
        /// is touched.
        /// </summary>
        private void tvActionsConditions_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (!e.Data.GetDataPresent(DataFormats.StringFormat))
            {
                return;
            }
            BeforeChangeAction();

            TreeViewHitTestInfo hitTestInfo = tvActionsConditions.HitTest(tvActionsConditions.PointToClient(new System.Drawing.Point(e.X, e.Y)));
            // A drop on the tree's empty space has no target node, and nothing is inserted.
            if (hitTestInfo.Node == null)
            {
                return;
            }

            // Each later branch test reads SelectedNode again, so when an earlier branch has set
            // it to the hit node, the next test sees the drop target rather than the node the drag
            // began with.
            if (tvActionsConditions.SelectedNode.Tag is Command) //this is for clipboard paste
            {
                Command targetCommand = hitTestInfo.Node.Tag as Command;
                Command draggedCommand = tvActionsConditions.SelectedNode.Tag as Command;
                if (targetCommand == draggedCommand) return; //dont let the user insert a command into itself
                if (targetCommand != null || hitTestInfo.Node.Text == Game.StringTable.GetString(719) || hitTestInfo.Node.Text == Game.StringTable.GetString(758))
                {
                    // The two SelectTreeViewLevel calls run before the hit node becomes the
                    // selection. The getCurActionsArray calls below then read their context from the
                    // drop target.
                    SelectTreeViewLevel(objPageType, Game.StringTable.GetString(638));
                    SelectTreeViewLevel(objPageType, Game.StringTable.GetString(555));
                    tvActionsConditions.SelectedNode = hitTestInfo.Node;
                    int index = 0;
                    ArrayList clist;
                    // A target that is, or sits under, the heading text of entry 719 uses
                    // getCurActionsArray(true); any other target uses false.
                    if (tvActionsConditions.SelectedNode.Parent.Text == Game.StringTable.GetString(719)
                        || tvActionsConditions.SelectedNode.Text == Game.StringTable.GetString(719))
                    {
                        clist = getCurActionsArray(true);
                    }
                    else
                    {
                        clist = getCurActionsArray(false);
                    }
                    if (targetCommand != null)
                    {
                        // Finds the target command, and index ends at its position, e.g. 1 for the
                        // second entry, so the new command goes before it. If the command is not
                        // found, index ends at clist.Count and the command is appended. On a
                        // heading, index stays 0 and the command goes first.
                        for (index = 0; index < clist.Count; index++)
                        {
                            if ((clist[index] as Command) == targetCommand) //they dropped it on a command
                            {
                                break;
                            }
                        }
                    }
                    IDataObject iData = Clipboard.GetDataObject();
                    Command _command = iData.GetData(CommandFormat.Name) as Command;
                    clist.Insert(index, _command);

                    TreeNode node2 = new TreeNode(GetCommandText(_command), 3, 3);
                    // The Tag holds the model object, which is how the selection, drag and save
                    // handlers read the command back from the node.
                    node2.Tag = _command;
                    node2.ForeColor = System.Drawing.Color.DarkGoldenrod;
                    // On a command target, the node is inserted as a sibling under the target's
                    // parent. On a heading, it is inserted as a child of the heading. The same
                    // index is used as for clist, so tree and list positions match when the
                    // children mirror the list.
                    if (targetCommand != null)
                    {
                        hitTestInfo.Node.Parent.Nodes.Insert(index, node2);
                    }
                    else
                    {
                        hitTestInfo.Node.Nodes.Insert(index, node2);
                    }

                }
            }
            // Inserts the clipboard condition before the drop target, which may be a condition
            // (targetCondition) or a command (targetCommand). A drop on the node being dragged
            // stops the whole drop.
            if (tvActionsConditions.SelectedNode.Tag is Condition)
            {
                Condition targetCondition = hitTestInfo.Node.Tag as Condition;
                Condition draggedCondition = tvActionsConditions.SelectedNode.Tag as Condition;
                if (targetCondition == draggedCondition) return; //dont let the user insert a condition into itself
                Command targetCommand = hitTestInfo.Node.Tag as Command;
                ArrayList clist = null;
                TreeNode pnode = null;
                int index = 0;


                SelectTreeViewLevel(objPageType, Game.StringTable.GetString(690));
                SelectTreeViewLevel(objPageType, Game.StringTable.GetString(432));
                tvActionsConditions.SelectedNode = hitTestInfo.Node;
                index = 0;

                Action a = GetSelectedAction();
                // This uses the same level split and the same select-parent-then-restore step as
                // PasteCondition, so the list comes from the target's context.
                if (tvActionsConditions.SelectedNode.Level > 1)
                {
                    TreeNode tnode = null;
                    if (tvActionsConditions.SelectedNode.Tag != null)
                    {
                        tnode = tvActionsConditions.SelectedNode;
                        tvActionsConditions.SelectedNode = tvActionsConditions.SelectedNode.Parent;
                    }
                    clist = getCurActionsArray(SelectionIsUnderPass());

                    if (tnode != null)
                    {
                        tvActionsConditions.SelectedNode = tnode;
                    }

                    pnode = GetConditionsNode();
                    if (targetCommand != null || targetCondition != null)
                    {
                        // Stops at whichever target matches first. If neither is found, index ends
                        // at clist.Count and the condition is appended.
                        for (index = 0; index < clist.Count; index++)
                        {
                            if (targetCommand != null && (clist[index] as Command) == targetCommand) //they dropped it on a command
                            {
                                break;
                            }
                            if (targetCondition != null && (clist[index] as Condition) == targetCondition) //they dropped it on a condition
                            {
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // At the action level only a condition target is matched. A drop on a command
                    // here ends at clist.Count (append), and a drop with neither target keeps
                    // index 0 (front).
                    clist = a.Conditions;
                    pnode = GetSelectedNode();
                    if (targetCommand != null || targetCondition != null)
                    {
                        for (index = 0; index < clist.Count; index++)
                        {
                            if ((Condition)a.Conditions[index] == targetCondition) //they dropped it on a condition
                            {
                                break;
                            }
                        }
                    }
                }

                IDataObject iData = Clipboard.GetDataObject();
                Condition _condition = iData.GetData(ConditionFormat.Name) as Condition;
                // This uses the same Add-or-Insert step as PasteCondition, and the tree insert
                // then uses the same index.
                if (clist.Count == 0)
                {
                    clist.Add(_condition);
                }
                else
                {
                    clist.Insert(index, _condition);
                }
                createCondNode(_condition, pnode, index);
            }
            // Inserts the clipboard action just after the action it was dropped on. A drop of an
            // action onto its own node is ignored.
            if (tvActionsConditions.SelectedNode.Tag is Action) //this is for clipboard paste
            {
                Action draggedAction = tvActionsConditions.SelectedNode.Tag as Action;
                if (draggedAction != null)
                {
                    Action targetAction = hitTestInfo.Node.Tag as Action;
                    if (draggedAction == targetAction) return; //dont let the user insert a command into itself
                    SelectTreeViewLevel(objPageType, Game.StringTable.GetString(584));
                    SelectTreeViewLevel(objPageType, Game.StringTable.GetString(378));
                    tvActionsConditions.SelectedNode = hitTestInfo.Node;
                    int index = 0;
                    ArrayList clist = FindActionList();
                    for (index = 0; index < clist.Count; index++)
                    {
                        if ((Action)clist[index] == targetAction) //they dropped it on a action
                        {
                            break;
                        }
                    }
                    // The loop finds the target's position and the increment moves one past it,
                    // e.g. a target at 2 gives an insert at 3.
                    index++;
                    IDataObject iData = Clipboard.GetDataObject();
                    Action a = iData.GetData(ActionFormat.Name) as Action;
                    clist.Insert(index, a);
                    // The tree is refreshed for the new action at the same index that was used in
                    // the list.
                    createActionNode(a, index, true);
                }
            }
        }
        /// <summary>
        /// Acts only for the two set-variable command types. The variable name is taken from
        /// cbCommandStep2 after PerformTextReplacements. For a date-time
        /// variable with string table entry 6151 chosen in cbCommandStep3,
        /// txtCommandStep4 is filled with a value.
        /// </summary>
        private void cbCommandStep1_FillDateDefault(object sender, System.EventArgs e)
        {
            switch (((CommandConditionComboItem)cbCommandStep1.SelectedItem).ctindex)
            {
                case Command.CommandType.CT_SETVARIABLE:
                case Command.CommandType.CT_VARIABLE_SET_JAVASCRIPT:
                    string var = CurrentGame.PerformTextReplacements(cbCommandStep2.Text,null);
                    // When the string table text is found in the name, 6 characters from its
                    // position are removed before the lookup.
                    int loc = var.IndexOf(Game.StringTable.GetString(4449));
                    if (loc != -1)
                    {
                        var = var.Remove(loc, 6);
                    }
                    GameVariable gv = CurrentGame.GetVariableByName(var);
                    if (gv != null && gv.vartype == GameVariable.VarType.VT_DATETIME)
                    {
                        if (cbCommandStep3.SelectedItem != null && cbCommandStep3.SelectedItem.ToString() == Game.StringTable.GetString(6151))
                        {
                            Command cmd = tvActionsConditions.SelectedNode.Tag as Command;
                            // With an empty CommandPart4, the variable's current date is shown and
                            // cmdApplyCommand_Click is called at once. An existing value is only
                            // shown and is not reapplied.
                            if (cmd.CommandPart4 == string.Empty)
                            {
                                txtCommandStep4.Text = gv.dtDateTime.ToString();
                                cmdApplyCommand_Click(null, null);
                            }
                            else
                            {
                                txtCommandStep4.Text = cmd.CommandPart4;
                            }
                        }
                    }
                    break;
            }
        }
        /// <summary>
        /// For CT_Variable_Comparison or CT_RoomIs conditions that name a date-time variable, this
        /// fills tbConditionStep4 and then calls cmdApplyCondition_Click. Unknown
        /// names and other variable types leave all controls unchanged. The check is read at the
        /// list's selected index, so with no condition or no row selected nothing changes.
        /// </summary>
        private void UpdateConArgsAfterConditionStep1Changed(object sender, System.EventArgs e)
        {
            if (((CommandConditionComboItem)cbConditionStep1.SelectedItem).cndindex == Condition.ConditionType.CT_Variable_Comparison
                || ((CommandConditionComboItem)cbConditionStep1.SelectedItem).cndindex == Condition.ConditionType.CT_RoomIs)
            {
                GameVariable gv = CurrentGame.GetVariableByName(CurrentGame.PerformTextReplacements(cbConditionStep2.Text, null));
                if (gv != null)
                {
                    if (gv.vartype != GameVariable.VarType.VT_DATETIME)
                    {
                        return;
                    }
                    if (GetSelectedCondition() == null || listBox3.SelectedIndex == -1)
                    {
                        return;
                    }
                    // With no stored ConditionStep4, the text in cbConditionStep3
                    // chooses the default. Any of four string table entries gives the variable's
                    // date, entry 6330 gives entry 12492, and anything else gives entry 12505.
                    if (((Check)GetSelectedCondition().Checks[listBox3.SelectedIndex]).ConditionStep4 == string.Empty)
                    {
                        string step3Text = CurrentGame.PerformTextReplacements(cbConditionStep3.Text, null);
                        if (step3Text == Game.StringTable.GetString(6151) || step3Text == Game.StringTable.GetString(6164) || step3Text == Game.StringTable.GetString(6202) || step3Text == Game.StringTable.GetString(6227))
                        {
                            tbConditionStep4.Text = gv.dtDateTime.ToString();
                        }
                        else if (step3Text == Game.StringTable.GetString(6330))
                        {
                            tbConditionStep4.Text = Game.StringTable.GetString(12492);
                        }
                        else
                        {
                            tbConditionStep4.Text = Game.StringTable.GetString(12505);
                        }
                    }
                    else
                    {
                        tbConditionStep4.Text = ((Check)GetSelectedCondition().Checks[listBox3.SelectedIndex]).ConditionStep4;
                    }
                    // The apply call runs on both paths, including when the stored value was only
                    // shown back.
                    cmdApplyCondition_Click(null, null);
                }
            }
        }
        /// <summary>
        /// Asks for a name with GetNameFrm and ignores blank or whitespace-only entries. The
        /// untrimmed text is added to listBox1 and, when the selected node
        /// holds a Command, to its CustomChoices. Duplicates are not checked, so the same text can
        /// be added twice.
        /// </summary>
        private void cmdAddCommandChoice_Click(object sender, System.EventArgs e)
        {
            GetNameFrm f = new GetNameFrm(Game.StringTable.GetString(12508), ref CurrentGame);
            DialogResult result = f.ShowDialog();

            if (result == DialogResult.OK)
            {
                if (f.txtEntry.Text.Trim() != string.Empty)
                {
                    listBox1.Items.Add(f.txtEntry.Text);
                    Command c = tvActionsConditions.SelectedNode.Tag as Command;
                    if (c != null)
                    {
                        c.CustomChoices.Add(f.txtEntry.Text);
                    }
                }
            }
        }
        private void cmdRemCommandChoice_Click(object sender, System.EventArgs e)
        {
            // Walks SelectedItems from last to first because removing an item from Items also
            // shrinks SelectedItems, and a forward walk would skip entries.
            for (int i = listBox1.SelectedItems.Count - 1; i >= 0; i--)
            {
                string choice = listBox1.SelectedItems[i].ToString();
                Command c = tvActionsConditions.SelectedNode.Tag as Command;
                if (c != null)
                {
                    // Both removals go by text and delete the first equal entry, so with
                    // duplicates one copy goes per selected row.
                    c.CustomChoices.Remove(choice);
                }
                listBox1.Items.Remove(choice);
            }
        }
        /// <summary>
        /// Enables the six controls only when radioButton8 becomes checked.
        /// Unchecking it leaves them as they are.
        /// </summary>
        private void radCommandCustomChoice_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButton8.Checked)
            {
                groupActions.Enabled = true;
                listBox2.Enabled = true;
                txCustomChoicePopupTitle.Enabled = true;
                button16.Enabled = true;
                button14.Enabled = true;
                button13.Enabled = true;
            }
        }
        /// <summary>
        /// This is the same flow as cmdAddCommandChoice_Click, but the choice goes into
        /// listBox2 and the selected Action's CustomChoices.
        /// </summary>
        private void cmdAddActionChoice_Click(object sender, System.EventArgs e)
        {
            GetNameFrm f = new GetNameFrm(Game.StringTable.GetString(12508), ref CurrentGame);
            DialogResult result = f.ShowDialog();

            if (result == DialogResult.OK)
            {
                if (f.txtEntry.Text.Trim() != string.Empty)
                {
                    listBox2.Items.Add(f.txtEntry.Text);
                    Action a = tvActionsConditions.SelectedNode.Tag as Action;
                    if (a != null)
                    {
                        a.CustomChoices.Add(f.txtEntry.Text);
                    }
                }
            }
        }
        /// <summary>
        /// This is the same back-to-front removal as cmdRemCommandChoice_Click, applied to the
        /// action's list and its CustomChoices.
        /// </summary>
        private void cmdRemActionChoice_Click(object sender, System.EventArgs e)
        {
            for (int i = listBox2.SelectedItems.Count - 1; i >= 0; i--)
            {
                string choice = listBox2.SelectedItems[i].ToString();
                Action a = tvActionsConditions.SelectedNode.Tag as Action;
                if (a != null)
                {
                    a.CustomChoices.Remove(choice);
                }
                listBox2.Items.Remove(choice);
            }
        }
        /// <summary>
        /// Stores in CommandPart4 either the selected RoomComboItem's UniqueID as a Guid string or,
        /// when no such item is selected, the typed text. This is the same Guid-or-text form that
        /// listBox3_SelectedIndexChanged reads for checks. The node caption is then rebuilt from the command.
        /// </summary>
        private void cmdSaveCommand_Click(object sender, System.EventArgs e)
        {
            if (tvActionsConditions.SelectedNode != null)
            {
                Command c = tvActionsConditions.SelectedNode.Tag as Command;

                RoomComboItem i = cbCommandStep4.SelectedItem as RoomComboItem;
                if (i != null)
                {
                    c.CommandPart4 = i.UniqueID.ToString();
                }
                else
                {
                    c.CommandPart4 = cbCommandStep4.Text;
                }
                tvActionsConditions.SelectedNode.Text = GetCommandText(c);
            }
        }
        /// <summary>
        /// Uses the selected node's Condition, or its parent's Condition when the node itself holds
        /// none. Only ConditionStep4 is written, taken from textBox2 into
        /// the check at the list's selected index.
        /// </summary>
        private void cmdSaveCondition_Click(object sender, System.EventArgs e)
        {
            Condition c = tvActionsConditions.SelectedNode.Tag as Condition;

            if (c == null)
            {
                c = tvActionsConditions.SelectedNode.Parent.Tag as Condition;
            }

            ((Check)c.Checks[listBox3.SelectedIndex]).ConditionStep4 = textBox2.Text;
        }
        private void btnClearContent_Click(object sender, EventArgs e)
        {
        }
		#endregion Events 
	}
}
