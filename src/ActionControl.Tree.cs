/*
 * Builds and edits a tree view of a game item's actions, in which each action node holds its
 * condition nodes followed by "Pass" and "Fail" branches, and each condition node again holds
 * "Pass" and "Fail" branches of commands and nested conditions. RefreshActions rebuilds the whole
 * tree from FindActionList through createActionNode, createCondNode and createCommandNode,
 * tagging every node with the Action, Condition or Command it shows. The add and remove handlers
 * change both the data list from getCurActionsArray and the matching tree branch from
 * getCurTreeNode, so the tree stays a mirror of the data. The reconcile methods walk a command or
 * a condition and write an owner name, looked up through CurrentGame with
 * the key in strObjName, into each "VARIABLE" placeholder.
 * checkCondScriptNameSame tells whether an action name is still free on the owner selected by a
 * page type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Data;

namespace Rags
{
    #region ActionControl
    /// <summary>
    /// A control for displaying the actions of a particular game object or its children.
    /// </summary>
    public sealed partial class ActionControl : System.Windows.Forms.UserControl
    {
        #region CommandReconciliation
        /// <summary>
        /// Rewrites the placeholders in CommandPart2, CommandPart3, CommandPart4 and CommandText.
        /// In each field the search is rerun after every edit, so all matches are replaced, not
        /// just the first. The name comes either from the command type or, when that gives nothing,
        /// from the current page type.
        /// </summary>
        private void ReconcileCommand(ref Command cmd)
        {
            string newname = string.Empty;
            // Only exit commands get a name fixed by command type, whatever page is shown. Enable
            // and disable look up an object by the stored key. Open and close read the room whose
            // ID is that same key parsed as a Guid. Any other type leaves newname empty.
            switch (cmd.cmdtype)
            { 
                case Command.CommandType.CT_DISABLEEXIT:
                case Command.CommandType.CT_ENABLEEXIT:
                    newname = CurrentGame.GetObjectByName(strObjName).name;
                    break;
                case Command.CommandType.CT_OPENEXIT:
                case Command.CommandType.CT_CLOSEEXIT:
                    newname = CurrentGame.GetRoomByID(new Guid(strObjName)).Name;
                    break;
            }
            // ToUpper makes the match case-insensitive, so "Variable" or "variable" also match.
            // The search is repeated after each edit because the insertion shifts every later
            // position.
            int location = cmd.CommandPart2.ToUpper().IndexOf("VARIABLE");
            while (location > -1)
            {
                // At each match, the eight characters of "VARIABLE" are removed at the found index and the chosen name
                // is inserted at that same index.
                cmd.CommandPart2 = cmd.CommandPart2.Remove(location, 8);
                if (newname != string.Empty)
                    cmd.CommandPart2 = cmd.CommandPart2.Insert(location, newname);
                else
                    cmd.CommandPart2 = cmd.CommandPart2.Insert(location, getOldNameTranslation());
                location = cmd.CommandPart2.ToUpper().IndexOf("VARIABLE");
            }
            location = cmd.CommandPart3.ToUpper().IndexOf("VARIABLE");
            while (location > -1)
            {
                cmd.CommandPart3 = cmd.CommandPart3.Remove(location, 8);
                if (newname != string.Empty)
                    cmd.CommandPart3 = cmd.CommandPart3.Insert(location, newname);
                else
                    cmd.CommandPart3 = cmd.CommandPart3.Insert(location, getOldNameTranslation());
                location = cmd.CommandPart3.ToUpper().IndexOf("VARIABLE");
            }
            location = cmd.CommandPart4.ToUpper().IndexOf("VARIABLE");
            while (location > -1)
            {
                cmd.CommandPart4 = cmd.CommandPart4.Remove(location, 8);
                if (newname != string.Empty)
                    cmd.CommandPart4 = cmd.CommandPart4.Insert(location, newname);
                else
                    cmd.CommandPart4 = cmd.CommandPart4.Insert(location, getOldNameTranslation());
                location = cmd.CommandPart4.ToUpper().IndexOf("VARIABLE");
            }
            // Unlike the three parts, CommandText falls back to GetNameTranslation instead of
            // getOldNameTranslation. It therefore gets the display form of the name (ToString or
            // GetDisplayStringNameOnly) rather than the stored name.
            location = cmd.CommandText.ToUpper().IndexOf("VARIABLE");
            while (location > -1)
            {
                cmd.CommandText = cmd.CommandText.Remove(location, 8);
                if (newname != string.Empty)
                    cmd.CommandText = cmd.CommandText.Insert(location, newname);
                else
                    cmd.CommandText = cmd.CommandText.Insert(location, GetNameTranslation());
                location = cmd.CommandText.ToUpper().IndexOf("VARIABLE");
            }
        }

        /// <summary>
        /// Returns the display form of the owner's name for the page type in
        /// objPageType: the character's ToString, the object's
        /// GetDisplayStringNameOnly, or the room's Name. Any other page type, such as player or
        /// timers, returns an empty string.
        /// </summary>
        private string GetNameTranslation()
        {
            string thename = string.Empty;
            switch (objPageType)
            {
                case PageType.characters:
                    thename = CurrentGame.GetCharacterByName(strObjName).ToString();
                    break;
                case PageType.objects:
                    thename = CurrentGame.GetObjectByName(strObjName).GetDisplayStringNameOnly();
                    break;
                case PageType.room:
                    thename = CurrentGame.GetRoomByID(new Guid(strObjName)).Name;
                    break;
            }
            return thename;
        }
        /// <summary>
        /// Does the same lookup as GetNameTranslation but returns the stored names (Charname, name,
        /// Name) rather than display strings. Other page types again give an empty string.
        /// </summary>
        private string getOldNameTranslation()
        {
            string thename = string.Empty;
            switch (objPageType)
            {
                case PageType.characters:
                    thename = CurrentGame.GetCharacterByName(strObjName).Charname;
                    break;
                case PageType.objects:
                    thename = CurrentGame.GetObjectByName(strObjName).name;
                    break;
                case PageType.room:
                    thename = CurrentGame.GetRoomByID(new Guid(strObjName)).Name;
                    break;
            }
            return thename;
        }

        /// <summary>
        /// Applies the placeholder swap to every check of the condition, then recurses into both
        /// branches so nested commands and conditions are handled at any depth. Unlike
        /// ReconcileCommand, ConditionStep2, ConditionStep3 and ConditionStep4 each have only their
        /// first "VARIABLE" match replaced, because an if is used here rather than a loop.
        /// </summary>
        private void ReconcileCondition(ref Condition cond)
        {
            for (int i = 0; i < cond.Checks.Count; i++)
            {
                Check c = (Check)cond.Checks[i];
                string newname = string.Empty;
                // CT_OPENEXIT checks take the object name and CT_Player_In_Room checks take the
                // room name. Every other check type leaves newname empty and falls back to
                // getOldNameTranslation for the current page.
                switch (c.CondType)
                {
                    case Condition.ConditionType.CT_OPENEXIT:
                        newname = CurrentGame.GetObjectByName(strObjName).name;
                        break;
                    case Condition.ConditionType.CT_Player_In_Room:
                        newname = CurrentGame.GetRoomByID(new Guid(strObjName)).Name;
                        break;
                }
                int k = c.ConditionStep2.ToUpper().IndexOf("VARIABLE");
                if (k > -1)
                {
                    c.ConditionStep2 = c.ConditionStep2.Remove(k, 8);
                    if (newname != string.Empty)
                        c.ConditionStep2 = c.ConditionStep2.Insert(k, newname);
                    else
                        c.ConditionStep2 = c.ConditionStep2.Insert(k, getOldNameTranslation());
                }
                k = c.ConditionStep3.ToUpper().IndexOf("VARIABLE");
                if (k > -1)
                {
                    c.ConditionStep3 = c.ConditionStep3.Remove(k, 8);
                    if (newname != string.Empty)
                        c.ConditionStep3 = c.ConditionStep3.Insert(k, newname);
                    else
                        c.ConditionStep3 = c.ConditionStep3.Insert(k, getOldNameTranslation());
                }
                k = c.ConditionStep4.ToUpper().IndexOf("VARIABLE");
                if (k > -1)
                {
                    c.ConditionStep4 = c.ConditionStep4.Remove(k, 8);
                    if (newname != string.Empty)
                        c.ConditionStep4 = c.ConditionStep4.Insert(k, newname);
                    else
                        c.ConditionStep4 = c.ConditionStep4.Insert(k, getOldNameTranslation());
                }
            }
            // Branch entries are either a Command or a Condition, and anything else matches
            // neither cast and is skipped. The ref argument is only a local copy of the entry, but
            // both types are reference types, so the edits land on the object still held in the
            // list.
            for (int j = 0; j < cond.PassCommands.Count; j++ )
            {
                Command cmd = cond.PassCommands[j] as Command;
                Condition innercond = cond.PassCommands[j] as Condition;
                if (cmd != null)
                    ReconcileCommand(ref cmd);
                if (innercond != null)
                    ReconcileCondition(ref innercond);
            }
            for (int j = 0; j < cond.FailCommands.Count; j++)
            {
                Command cmd = cond.FailCommands[j] as Command;
                Condition innercond = cond.FailCommands[j] as Condition;
                if (cmd != null)
                    ReconcileCommand(ref cmd);
                if (innercond != null)
                    ReconcileCondition(ref innercond);
            }
        }

        #endregion

        /// <summary>
        /// Returns true when no action on the owner has exactly actionname, and false when one does
        /// or when the owner lookup returns null. The key in strObjName is
        /// used as a name for objects, characters and timers and as a Guid for rooms. Player uses
        /// ThePlayer directly, and any other page type returns true. string.Compare is
        /// case-sensitive here: with actions "Look" and "Take", "Take" gives false but "take" gives
        /// true.
        /// </summary>
        private bool checkCondScriptNameSame(ActionControl.PageType pageType, string actionname)
        {
            bool val = true;
            switch (pageType)
            {
                case PageType.objects:
                    GameObject gameobj = CurrentGame.GetObjectByName(strObjName);
                    if (gameobj != null)
                    {
                        for (int i = 0; i < gameobj.Actions.Count; i++)
                        {
                            if (string.Compare(actionname, ((Action)gameobj.Actions[i]).name) == 0)
                            {
                                val = false;
                                break;
                            }
                        }
                    }
                    else
                        val = false;
                    break;
                case PageType.player:
                    for (int i = 0; i < CurrentGame.ThePlayer.Actions.Count; i++)
                    {
                        if (string.Compare(actionname, ((Action)CurrentGame.ThePlayer.Actions[i]).name) == 0)
                        {
                            val = false;
                            break;
                        }
                    }
                    break;
                case PageType.characters:
                    Character chara = CurrentGame.GetCharacterByName(strObjName);
                    if (chara != null)
                    {
                        for (int i = 0; i < chara.Actions.Count; i++)
                        {
                            if (string.Compare(actionname, ((Action)chara.Actions[i]).name) == 0)
                            {
                                val = false;
                                break;
                            }
                        }
                    }
                    else
                        val = false;
                    break;
                case PageType.room:
                    // new Guid throws FormatException when the key is not a valid Guid string, so
                    // a room page needs its key in Guid form.
                    Room room = CurrentGame.GetRoomByID(new Guid(strObjName));
                    if (room != null)
                    {
                        for (int i = 0; i < room.Actions.Count; i++)
                        {
                            if (string.Compare(actionname, ((Action)room.Actions[i]).name) == 0)
                            {
                                val = false;
                                break;
                            }
                        }
                    }
                    else
                        val = false;
                    break;
                case PageType.timers:
                    Timer timer = CurrentGame.GetTimerByName(strObjName);
                    if (timer != null)
                    {
                        for (int i = 0; i < timer.Actions.Count; i++)
                        {
                            if (string.Compare(actionname, ((Action)timer.Actions[i]).name) == 0)
                            {
                                val = false;
                                break;
                            }
                        }
                    }
                    else
                        val = false;
                    break;
            }
            return val;
        }

        /// <summary>
        /// Adds a display-text command to the branch selected with false, which getCurTreeNode
        /// resolves to the child titled "Fail". If a condition node is selected, its first child is
        /// selected first. createCondNode always adds "Pass" before "Fail", so that child is the
        /// Pass node, and the branch lookup then starts from a node under the condition.
        /// </summary>
        private void addFailCommand(object sender, System.EventArgs e)
        {
            if (this.tvActionsConditions.SelectedNode.Tag is Condition)
                this.tvActionsConditions.SelectedNode = this.tvActionsConditions.SelectedNode.Nodes[0];

            // getCurActionsArray and getCurTreeNode both read the current selection, so both run
            // before the selection moves to the new node.
            ArrayList addto = getCurActionsArray(false);
            // Create new command, add to data store within appropriate action
            Command c = new Command();
            c.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
            addto.Add(c);
            // Add to node data store
            TreeNode curTreeNode = getCurTreeNode(false);
            TreeNode newNode = new TreeNode(Command.GetCommandName(Command.CommandType.CT_DISPLAYTEXT), 3, 3);
            // The Tag holds the same Command object that was added to the list, so later edits
            // made through the tree change the stored data.
            newNode.Tag = c;
            newNode.ForeColor = System.Drawing.Color.DarkGoldenrod;
            curTreeNode.Nodes.Add(newNode);
            tvActionsConditions.SelectedNode = newNode;
            // Choosing the display-text item in cbCommandStep1 and calling its change handler
            // directly makes the command editor show the new command's fields, just as a user
            // choice would.
            this.cbCommandStep1.SelectedItem = Command.GetCommandItem(cbCommandStep1, Command.CommandType.CT_DISPLAYTEXT);
            cbCommandStep1_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Finds the tree branch that new or removed commands belong to. When
        /// selectedNodeIsActionLevel holds, it climbs to the root action node. Otherwise it uses
        /// the selected condition, or climbs to the nearest ancestor whose Tag is a Condition. From
        /// that node it returns the child titled "Pass" when picksecond is true and "Fail" when
        /// false, matching by text. If no child has that text, the node found above is returned
        /// itself.
        /// </summary>
        private TreeNode getCurTreeNode(bool picksecond)
        {
            TreeNode tn = null;
            if (selectedNodeIsActionLevel())
            {
                tn = tvActionsConditions.SelectedNode;
                // Action nodes are the roots of the tree, so climbing Parent until it is null ends
                // on the action that holds the selection.
                while (tn.Parent != null)
                    tn = tn.Parent;
                if (picksecond)
                {
                    foreach (TreeNode test in tn.Nodes)
                    {
                        if (test.Text == "Pass")
                        {
                            tn = test;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (TreeNode test in tn.Nodes)
                    {
                        if (test.Text == "Fail")
                        {
                            tn = test;
                            break;
                        }
                    }

                }
            }
            else
            {
                if (tvActionsConditions.SelectedNode.Level >= 1)
                {
                    Condition tcond = tvActionsConditions.SelectedNode.Tag as Condition;
                    if (tcond == null)
                    {
                        // The climb tests only ancestors, so a command under a condition's Pass
                        // branch reaches that condition two levels up. If no ancestor is a
                        // Condition, tn stays null.
                        TreeNode parentNode = tvActionsConditions.SelectedNode;
                        while (parentNode.Parent != null)
                        {
                            parentNode = parentNode.Parent;
                            Condition parentCond = parentNode.Tag as Condition;
                            if (parentCond != null)
                            {
                                tn = parentNode;
                                break;
                            }
                        }
                    }
                    else
                        tn = tvActionsConditions.SelectedNode;
                }

                if (picksecond)
                {
                    foreach (TreeNode test in tn.Nodes)
                    {
                        if (test.Text == "Pass")
                        {
                            tn = test;
                            break;
                        }
                    }
                }
                else
                {
                    foreach (TreeNode test in tn.Nodes)
                    {
                        if (test.Text == "Fail")
                        {
                            tn = test;
                            break;
                        }
                    }
                }
            }
            return tn;
        }
        /// <summary>
        /// The parent node's text picks the list: a command under "Pass" maps to
        /// getCurActionsArray(true), and anything else maps to false. ArrayList.Remove drops the
        /// first entry equal to the node's tag, and the node is then taken out of the tree. Finally
        /// tvActionsConditions_Click runs so the editors follow the new selection.
        /// </summary>
        private void removeCommand(object sender, System.EventArgs e)
        {
            ArrayList removefrom = getCurActionsArray(tvActionsConditions.SelectedNode.Parent.Text == "Pass");
            // remove from current item
            removefrom.Remove(tvActionsConditions.SelectedNode.Tag);
            // remove from data structure
            tvActionsConditions.SelectedNode.Parent.Nodes.Remove(tvActionsConditions.SelectedNode);
            tvActionsConditions_Click(null, null);
        }

        /// <summary>
        /// Mirrors addFailCommand but passes true, so the new display-text command goes into the branch
        /// titled "Pass". A selected condition is first swapped for its first child, the Pass node,
        /// just as addFailCommand does.
        /// </summary>
        private void addPassCommand(object sender, System.EventArgs e)
        {
            Condition curActiveCond = tvActionsConditions.SelectedNode.Tag as Condition;
            if (curActiveCond != null)
                tvActionsConditions.SelectedNode = tvActionsConditions.SelectedNode.Nodes[0];

            ArrayList addto = getCurActionsArray(true);

            // Create new command, add to data store within appropriate action
            Command c = null;
            c = new Command();
            c.cmdtype = Command.CommandType.CT_DISPLAYTEXT;

            addto.Add(c);
            // Add to node data store
            TreeNode curTreeNode = getCurTreeNode(true);
            TreeNode newNode = new TreeNode(Command.GetCommandName(Command.CommandType.CT_DISPLAYTEXT), 3, 3);
            newNode.Tag = c;
            newNode.ForeColor = System.Drawing.Color.DarkGoldenrod;
            curTreeNode.Nodes.Add(newNode);

            tvActionsConditions.SelectedNode = newNode;
            this.cbCommandStep1.SelectedItem = Command.GetCommandItem(cbCommandStep1, Command.CommandType.CT_DISPLAYTEXT);
            cbCommandStep1_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Builds a condition node with image 2 and adds "Pass" before "Fail", so Nodes[0] is
        /// always the Pass branch. Each branch is filled recursively from PassCommands and
        /// FailCommands, and nested conditions get their own Pass and Fail branches. The new node
        /// becomes the selected node.
        /// </summary>
        private void createCondNode(Condition cond, TreeNode parentNode, int position)
        {
            TreeNode newCondNode = new TreeNode(cond.conditionname, 2, 2);
            newCondNode.Tag = cond;
            newCondNode.ForeColor = System.Drawing.Color.DarkRed;
            // add Pass and Fail sub-branches
            TreeNode passNode = new TreeNode("Pass", 5, 5);
            newCondNode.Nodes.Add(passNode);
            passNode.ForeColor = System.Drawing.Color.Gray;
            TreeNode failNode = new TreeNode("Fail", 4, 4);
            newCondNode.Nodes.Add(failNode);
            failNode.ForeColor = System.Drawing.Color.Gray;
            // add sub-command branches
            for (int downline = 0; downline < cond.PassCommands.Count; downline++)
            {
                Command cmdLine = cond.PassCommands[downline] as Command;
                if (cmdLine != null)
                {
                    createCommandNode(cmdLine, passNode);
                }
                else
                {
                    Condition condLine = cond.PassCommands[downline] as Condition;
                    if (condLine != null)
                    {
                        createCondNode(condLine, passNode, -1);
                    }
                }
            }
            for (int downline = 0; downline < cond.FailCommands.Count; downline++)
            {
                Command cmdLine = cond.FailCommands[downline] as Command;
                if (cmdLine != null)
                {
                    createCommandNode(cmdLine, failNode);
                }
                else
                {
                    Condition condLine = cond.FailCommands[downline] as Condition;
                    if (condLine != null)
                    {
                        createCondNode(condLine, failNode, -1);
                    }
                }
            }
            // A position of -1 appends to parentNode; any other value inserts at that index among
            // its children.
            if (position == -1)
                parentNode.Nodes.Add(newCondNode);
            else
                parentNode.Nodes.Insert(position, newCondNode);
            tvActionsConditions.SelectedNode = newCondNode;
        }
        /// <summary>
        /// Command nodes use image 3, take their text from GetCommandText, and carry the
        /// Command itself as Tag so edits reach the data.
        /// </summary>
        private void createCommandNode(Command cmd, TreeNode parentNode)
        {
            TreeNode newNode = new TreeNode(GetCommandText(cmd), 3, 3);
            newNode.Tag = cmd;
            newNode.ForeColor = System.Drawing.Color.DarkGoldenrod;
            parentNode.Nodes.Add(newNode);
        }

        /// <summary>
        /// Builds an action node with image 0. Its condition nodes come first, then its Pass and
        /// Fail branches, so for an action these branches are not at Nodes[0] and getCurTreeNode
        /// finds them by text. A null action adds nothing. The node is appended when position is
        /// -1, inserted at position otherwise, and selected only when makeActive is true.
        /// </summary>
        private void createActionNode(Action act, int position, bool makeActive)
        {
            if (act == null)
                return;
            TreeNode newActionNode = new TreeNode(act.name, 0, 0);
            newActionNode.Tag = act;
            newActionNode.ForeColor = System.Drawing.Color.DarkBlue;
            // Create condition node
            for (int i = 0; i < act.Conditions.Count; i++)
            {
                createCondNode((Condition)act.Conditions[i], newActionNode, -1);
            }
            // add Pass and Fail commands
            TreeNode passNode = new TreeNode("Pass", 5, 5);
            newActionNode.Nodes.Add(passNode);
            passNode.ForeColor = System.Drawing.Color.Gray;
            TreeNode failNode = new TreeNode("Fail", 4, 4);
            newActionNode.Nodes.Add(failNode);
            failNode.ForeColor = System.Drawing.Color.Gray;
            // add sub-command branches
            for (int downline = 0; downline < act.PassCommands.Count; downline++)
            {
                // Each entry is tried as both types. A Command gets a command node, a Condition
                // gets a full subtree, and anything that is neither adds no node.
                Command cmdLine = act.PassCommands[downline] as Command;
                Condition condLine = act.PassCommands[downline] as Condition;
                if (cmdLine != null)
                {
                    createCommandNode(cmdLine, passNode);
                }
                else if (condLine != null)
                {
                    createCondNode(condLine, passNode, -1);
                }
            }
            for (int downline = 0; downline < act.FailCommands.Count; downline++)
            {
                Command cmdLine = act.FailCommands[downline] as Command;
                Condition condLine = act.FailCommands[downline] as Condition;
                if (cmdLine != null)
                {
                    createCommandNode(cmdLine, failNode);
                }
                else if (condLine != null)
                {
                    createCondNode(condLine, failNode, -1);
                }
            }
            if (position == -1)
                tvActionsConditions.Nodes.Add(newActionNode);
            else
                tvActionsConditions.Nodes.Insert(position, newActionNode);
            if (makeActive)
                tvActionsConditions.SelectedNode = newActionNode;
        }
            
        /// <summary>
        /// Clears and rebuilds the whole tree from FindActionList, appending one unselected action
        /// node per entry. Each entry must be an Action, or the cast throws. Clearing first means
        /// repeated calls never duplicate nodes. BeginUpdate and EndUpdate sit in try and finally
        /// so drawing resumes even if the build fails, and updateControlState runs last so the
        /// other controls match the new tree.
        /// </summary>
        public void RefreshActions()
        {
            tvActionsConditions.Enabled = true;
            // Clear keeps a selected node that is not a root, so the selection is dropped first.
            tvActionsConditions.SelectedNode = null;
            tvActionsConditions.Nodes.Clear();
            // get actions
            ArrayList actions = FindActionList();
            try
            {
                tvActionsConditions.BeginUpdate();
                for (int i = 0; i < actions.Count; i++)
                {
                    Action act = (Action)actions[i];
                    createActionNode(act, -1, false);
                }
            }
            finally
            {
                tvActionsConditions.EndUpdate();
            }
            updateControlState();
        }

        /// <summary>
        /// Opens AddActionWizard modally; the call blocks until the wizard closes.
        /// </summary>
        private void addActionWizard_Click(object sender, EventArgs e)
        {
            AddActionWizard wizard = new AddActionWizard();
            wizard.ShowDialog();
            wizard.Dispose();
        }

        /// <summary>
        /// Appends an And check to the selected condition. It refuses with a message, and adds
        /// nothing, when the condition already holds a loop check over objects, rooms, characters
        /// or exits. ArrayList.Add returns the new check's index, and after ReloadConditions that
        /// index is selected in listBox3.
        /// </summary>
        private void cmdAddAndCheck_Click(object sender, EventArgs e)
        {
            Condition cond = GetSelectedCondition();
            if (cond != null)
            {
                // check if there already is a loop, if there is give an error and quit
                bool foundLoop = false;
                foreach (Check c in cond.Checks)
                {
                    if (c.CondType == Condition.ConditionType.CT_Loop_Items || c.CondType == Condition.ConditionType.CT_Loop_Rooms || c.CondType == Condition.ConditionType.CT_Loop_Characters || c.CondType == Condition.ConditionType.CT_Loop_Exits)
                    {
                        foundLoop = true;
                        MessageBox.Show("You cannot add another loop");
                        break;
                    }
                } 
                if (!foundLoop)
                {
                    Check check = new Check();
                    check.CkType = CheckType.And;
                    int pos = GetSelectedCondition().Checks.Add(check);
                    ReloadConditions(GetSelectedCondition());
                    listBox3.SelectedIndex = pos;
                }
            }
        }

        /// <summary>
        /// Copies the text of textBox1 into both the selected condition's
        /// conditionname and its node text, so the data and the tree show the same name. When the
        /// selected node is not a condition, nothing changes.
        /// </summary>
        private void cond_name_changed(object sender, EventArgs e)
        {
            Condition cond = tvActionsConditions.SelectedNode.Tag as Condition;
            if (cond != null)
            {
                cond.conditionname = textBox1.Text;
                tvActionsConditions.SelectedNode.Text = textBox1.Text;
            }
        }
    }
}
#endregion
