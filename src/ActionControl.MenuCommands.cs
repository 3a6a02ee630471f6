/*
 * Handles every context-menu command of the actions tree. The command is chosen by the string
 * entry and, in some branches, by the page type pageType. Each branch edits two things in step:
 * the Actions, Conditions or command lists of the game data reached through CurrentGame, and the
 * matching nodes of tvActionsConditions, whose Tag holds the data object. Copy and paste move
 * Action, Condition and Command objects through the Windows clipboard under custom format names.
 * The template branches (Examine, Openable, Wearable, Lockable, Carryable) build complete actions
 * with pass commands, a guarding condition and fail text, then show each one through createActionNode.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Diagnostics;

namespace Rags
{
public sealed partial class ActionControl : System.Windows.Forms.UserControl
{
	#region context menus
	/// <summary>
	/// Dispatches on entry with a chain of string comparisons. Every matched branch ends
	/// the method, so at most one branch runs per call, and an unknown string does nothing. Some
	/// branches read the parameter pageType and others read the field objPageType for the page type.
	/// </summary>
	private void RunMenuEntry(ActionControl.PageType pageType, string entry)
	{
		if (entry == "QuickCommands")
		{
			// Under QuickCommands this prompt renames the selected action instead of creating one.
			// checkCondScriptNameSame returns true when the name is still free.
			GetNameFrm x = new GetNameFrm("Enter the name for the Custom Command:");
			if (x.ShowDialog() == DialogResult.OK)
			{
				if (checkCondScriptNameSame(objPageType, x.txtEntry.Text))
				{
					// The Action and its tree node are renamed together, so the label shown stays
					// equal to the stored name.
					Action action = GetSelectedAction();
					TreeNode node = GetSelectedNode();
					action.name = x.txtEntry.Text;
					node.Text = x.txtEntry.Text;
				}
				else
				{
					MessageBox.Show("You already have an Action with that name.  This may cause untold errors, so please don't do it.");
				}
				return;
			}
			return;
		}
		// NewAction on the timers page takes a separate path from the other pages.
		if (entry == "NewAction")
		{
			Action a = null;
			// Timer actions are not named by the user. They are picked from a list that
			// AddTimerActionsFrm builds from the timer's Length, and regular timers are refused
			// first.
			if (objPageType == ActionControl.PageType.timers)
			{
				if (CurrentGame.GetTimerByName(this.strObjName).TType == Timer.TimerType.TT_RUNALWAYS)
				{
					System.Windows.Forms.MessageBox.Show("Only Asynchronous Timers can have actions."); return;
				}
				AddTimerActionsFrm x = new AddTimerActionsFrm((CurrentGame.GetTimerByName(this.strObjName)).Length);
				DialogResult y = x.ShowDialog();
				if (y != DialogResult.OK) return;
				// Each selected entry becomes its own Action with the standard node layout, and
				// the last one added ends up selected.
				foreach (string s in x.lbTimerActions.SelectedItems)
				{
					a = new Action();
					a.name = s;
					FindActionList().Add(a);
					// Root node layout: the Action goes in Tag, with two gray label children,
					// "Pass" and "Fail", the branch labels createActionNode gives. Other branches compare node Text
					// against "Pass" and "Fail", so these labels must not change.
					TreeNode tnA = new TreeNode(a.name, (int)AppImageLists.ActionIcons.DarkBlueGear, (int)AppImageLists.ActionIcons.DarkBlueGear);
					tnA.Tag = a;
					tnA.ForeColor = Color.DarkBlue;
					this.tvActionsConditions.Nodes.Add(tnA);
					TreeNode tnC = new TreeNode("Pass", (int)AppImageLists.ActionIcons.GreenQuestion, (int)AppImageLists.ActionIcons.GreenQuestion);
					tnA.Nodes.Add(tnC);
					tnC.ForeColor = Color.Gray;
					TreeNode tnP = new TreeNode("Fail", (int)AppImageLists.ActionIcons.YellowWrench, (int)AppImageLists.ActionIcons.YellowWrench);
					tnA.Nodes.Add(tnP);
					tnP.ForeColor = Color.Gray;
					this.tvActionsConditions.SelectedNode = tnA;
				}
				return;

			}
			// Ordinary pages name the action through a dialog, and the duplicate check uses the
			// page type pageType.
			GetNameFrm frmName = new GetNameFrm("Enter the name for the Action:");
			if (frmName.ShowDialog() != DialogResult.OK) return;
			if (checkCondScriptNameSame(pageType, frmName.txtEntry.Text))
			{
				a = new Action();
				a.name = frmName.txtEntry.Text;
				FindActionList().Add(a);
				TreeNode tnA = new TreeNode(a.name, (int)AppImageLists.ActionIcons.DarkBlueGear, (int)AppImageLists.ActionIcons.DarkBlueGear);
				tnA.Tag = a;
				tnA.ForeColor = Color.DarkBlue;
				this.tvActionsConditions.Nodes.Add(tnA);
				TreeNode tnC = new TreeNode("Pass", (int)AppImageLists.ActionIcons.GreenQuestion, (int)AppImageLists.ActionIcons.GreenQuestion);
				tnA.Nodes.Add(tnC);
				tnC.ForeColor = Color.Gray;
				TreeNode tnP = new TreeNode("Fail", (int)AppImageLists.ActionIcons.YellowWrench, (int)AppImageLists.ActionIcons.YellowWrench);
				tnA.Nodes.Add(tnP);
				tnP.ForeColor = Color.Gray;
				this.tvActionsConditions.SelectedNode = tnA;
			}
			else
			{
				MessageBox.Show("You already have an Action with that name.  This may cause untold errors, so please don't do it.");
			}
			return;
		}
		if (entry == "CopyAction")
		{
			Action action = this.GetSelectedAction();
			if (action == null) return;
			// The Action is placed on the clipboard under ActionFormat.Name, and PasteAction reads
			// the same format back.
			System.Windows.Forms.Clipboard.SetDataObject(new System.Windows.Forms.DataObject(ActionFormat.Name, action));
			return;
		}

		// ExpandAll and CollapseAll only change the tree view and touch no data.
		if (entry == "ExpandAll")
		{
			this.tvActionsConditions.ExpandAll();
			return;
		}
		if (entry == "CollapseAll")
		{
			this.tvActionsConditions.CollapseAll();
			return;
		}
		if (entry == "PasteAction")
		{
			// GetData with the as-cast yields null when the clipboard holds no Action in this
			// format, and the branch then does nothing.
			IDataObject d = Clipboard.GetDataObject();
			Action pAct = d.GetData(ActionFormat.Name) as Action;
			if (pAct == null) return;
			// A free name is added directly, and createActionNode with -1 and true builds its node.
			if (checkCondScriptNameSame(pageType, pAct.name))
			{
				FindActionList().Add(pAct);
				createActionNode(pAct, -1, true);
				return;
			}
			// On a name clash the user may rename. Answering No leaves the clipboard action
			// unused, and nothing is added.
			DialogResult r = MessageBox.Show("There already is an Action called " + pAct.name + " in the library.  \n\nDo you want to rename it now? (If not, this software may cause great harm to unnumerous bunnies.)", "TERRIBLE THINGS!", MessageBoxButtons.YesNo);
			if (r != DialogResult.Yes) return;
			GetNameFrm x = new GetNameFrm("Enter the name for the Action:");
			if (x.ShowDialog() != DialogResult.OK) return;
			// The new name is checked again, so a second clash only shows a warning.
			if (checkCondScriptNameSame(pageType, x.txtEntry.Text))
			{
				pAct.name = x.txtEntry.Text;
				FindActionList().Add(pAct);
				createActionNode(pAct, -1, true);
			}
			else
			{
				MessageBox.Show("You already have an Action with that name.  This may cause untold errors, so please don't do it.");
			}
			return;
		}
		if (entry == "CopyCondition")
		{
			Condition c = GetSelectedCondition();
			if (c == null) return;
			// Uses the same clipboard scheme as CopyAction, under ConditionFormat.Name.
			System.Windows.Forms.Clipboard.SetDataObject(new System.Windows.Forms.DataObject(ConditionFormat.Name, c));
			return;
		}
		if (entry == "PasteCondition")
		{
			// Only probes the clipboard for a Condition. The actual paste is done by
			// PasteCondition.
			IDataObject d = Clipboard.GetDataObject();
			Condition pCond = d.GetData(ConditionFormat.Name) as Condition;
			if (pCond == null) return;
			PasteCondition();
			return;
		}
		if (entry == "CopyCommand")
		{
			// The selected node's Tag must hold a Command. Label nodes have no Tag, and action or
			// condition nodes hold other types, so all of these end the branch.
			Command c = tvActionsConditions.SelectedNode.Tag as Command;
			if (c == null) return;
			System.Windows.Forms.Clipboard.SetDataObject(new System.Windows.Forms.DataObject(CommandFormat.Name, c));
			return;
		}
		if (entry == "PasteCommand")
		{
			// Commands may only be pasted where a command or a label node is selected, never onto
			// an Action or Condition node.
			if (tvActionsConditions.SelectedNode.Tag as Condition != null || tvActionsConditions.SelectedNode.Tag as Action != null)
			{
				MessageBox.Show("You can't paste a command over a Condition or an Action.  Try pasting a single command.");
				return;
			}
			IDataObject d = Clipboard.GetDataObject();
			Command pCmd = d.GetData(CommandFormat.Name) as Command;
			if (pCmd == null) return;
			// The flag is true when the selection is the "Pass" label or sits
			// directly under it. It is passed to getCurActionsArray to pick the list the
			// command is appended to.
			ArrayList al = getCurActionsArray(tvActionsConditions.SelectedNode.Parent.Text == "Pass" || tvActionsConditions.SelectedNode.Text == "Pass");
			if (al == null) return;
			al.Add(pCmd);
			// The tree is updated from the pasted Command and the current page type after the data
			// list already holds it.
			AddCommandToTree(pCmd, objPageType);
			return;
		}
		if (entry == "RemoveAction")
		{
			// The selected action is removed from the owner's Actions list for the page type pageType.
			// Owners that cannot be found are skipped.
			switch (pageType)
			{
				case PageType.objects:
					// Objects and characters are looked up by strObjName as a name.
					GameObject go = CurrentGame.GetObjectByName(strObjName);
					if (go != null)
						go.Actions.Remove(GetSelectedAction());
					break;
				case PageType.player:
					CurrentGame.ThePlayer.Actions.Remove(GetSelectedAction());
					break;
				case PageType.characters:
					Character ch = CurrentGame.GetCharacterByName(strObjName);
					if (ch != null)
						ch.Actions.Remove(GetSelectedAction());
					break;
				case PageType.room:
					// For rooms, strObjName holds a GUID string, and new Guid throws FormatException
					// if it does not parse.
					Room rm = CurrentGame.GetRoomByID(new Guid(strObjName));
					if (rm != null)
						rm.Actions.Remove(GetSelectedAction());
					break;
				case PageType.timers:
					Timer t = CurrentGame.GetTimerByName(this.strObjName);
					if (t != null)
						t.Actions.Remove(GetSelectedAction());
					break;
				case PageType.quickcommand:
					// Quick commands find the action by the selected node's text rather than
					// through GetSelectedAction.
					QuickMenuItem qc = CurrentGame.GetMenuItemByID(strObjName);
					if (qc != null)
					{
						Action qa = qc.GetActionByName(this.tvActionsConditions.SelectedNode.Text);
						if (qa != null)
							qc.Actions.Remove(qa);
					}
					break;
			}
			// The tree node is removed whether or not a data owner was found. Removing the last
			// node leaves none selected and raises no AfterSelect, so the panels are set here.
			this.tvActionsConditions.Nodes.Remove(GetSelectedNode());
			updateControlState();
			return;
		}

		if (entry == "RemoveCondition")
		{
			// Only nodes whose Tag is exactly of type Condition go on. The GetType comparison
			// rejects subclasses as well as Actions and Commands.
			if (this.tvActionsConditions.SelectedNode.Tag == null) return;
			if (this.tvActionsConditions.SelectedNode.Tag.GetType() != typeof(Condition)) return;
			// A level above 1 means the condition sits deeper than directly under an action. It
			// then lives in the list from GetCurrentItemsActionArray and under GetConditionsNode.
			if (tvActionsConditions.SelectedNode.Level > 1)
			{
				TreeNode condNode = tvActionsConditions.SelectedNode;
				Object cond = tvActionsConditions.SelectedNode.Tag;
				// With nested conditions on, the selection is moved up one level for any condition
				// deeper than level 2 before GetCurrentItemsActionArray is called. It is then
				// restored from condNode, so the condition's own node is the one removed.
				if (bNestedConditions)
				{
					if (tvActionsConditions.SelectedNode.Tag is Condition)
					{
						if (tvActionsConditions.SelectedNode.Level != 2)
							tvActionsConditions.SelectedNode = tvActionsConditions.SelectedNode.Parent;
					}
				}
				ArrayList ap = GetCurrentItemsActionArray(this.objPageType);
				if (ap == null) return;
				tvActionsConditions.SelectedNode = condNode;
				ap.Remove(cond);
				GetConditionsNode().Nodes.Remove(tvActionsConditions.SelectedNode);
				return;
			}
			// A level 1 condition belongs directly to the selected action's Conditions, and its
			// node is removed from the node returned by GetSelectedNode.
			this.GetSelectedAction().Conditions.Remove(GetSelectedCondition());
			GetSelectedNode().Nodes.Remove(tvActionsConditions.SelectedNode);
			return;
		}

		if (entry == "AddCondition")
		{
			GetNameFrm x = new GetNameFrm("Please enter the name of this condition:");
			if (x.ShowDialog() != DialogResult.OK) return;
			Condition c = null;
			TreeNode n = null;
			// A selected root node means an action is chosen, so the condition goes into that
			// action's Conditions. Any deeper selection adds it to the list from
			// GetCurrentItemsActionArray, under the conditions node.
			if (tvActionsConditions.SelectedNode.Level == 0)
			{
				n = GetSelectedNode();
				Action a = GetSelectedAction();
				if (a != null)
				{
					// The new Condition already has a first Check, whose type is set here to
					// CT_Item_Held_By_Player by default.
					c = new Condition(x.txtEntry.Text);
					(c.Checks[0] as Check).CondType = Condition.ConditionType.CT_Item_Held_By_Player;
					a.Conditions.Add(c);
				}
			}
			else
			{
				ArrayList apc = GetCurrentItemsActionArray(this.objPageType);
				c = new Condition(x.txtEntry.Text);
				(c.Checks[0] as Check).CondType = Condition.ConditionType.CT_Item_Held_By_Player;
				apc.Add(c);
				n = this.GetConditionsNode();
			}

			TreeNode tnC = new TreeNode(x.txtEntry.Text, (int)AppImageLists.ActionIcons.OrangeCondition, (int)AppImageLists.ActionIcons.OrangeCondition);
			tnC.Tag = c;
			tnC.ForeColor = Color.DarkRed;
			// When NodeHasCheckResults is true, the condition is inserted before the last two
			// child nodes so they stay at the end. With 4 children it goes in at index 2.
			if (NodeHasCheckResults())
				n.Nodes.Insert(n.Nodes.Count - 2, tnC);
			else
				n.Nodes.Add(tnC);
			// The condition node gets the same two label children as an action node.
			TreeNode tnCA = new TreeNode("Pass", (int)AppImageLists.ActionIcons.GreenQuestion, (int)AppImageLists.ActionIcons.GreenQuestion);
			tnC.Nodes.Add(tnCA);
			tnCA.ForeColor = Color.Gray;
			TreeNode tnPC = new TreeNode("Fail", (int)AppImageLists.ActionIcons.YellowWrench, (int)AppImageLists.ActionIcons.YellowWrench);
			tnC.Nodes.Add(tnPC);
			tnPC.ForeColor = Color.Gray;
			this.tvActionsConditions.SelectedNode = tnC;
			return;
		}

		if (entry == "AddPassCommand")
		{
			// These three entries reuse the menu click handlers, passing null for sender and
			// arguments.
			addPassCommand(null, null);
			return;
		}
		if (entry == "AddFailCommand")
		{
			addFailCommand(null, null);
			return;
		}
		if (entry == "EditCommand")
		{
			tvActionsConditions_Click(null, null);
			return;
		}

		if (entry == "Examine")
		{
			// Builds an "Examine" action whose pass command shows the description of the page's
			// own item. Each page type puts it into its owner's Actions list.
			Action aLook = null;
			switch (pageType)
			{
				case PageType.characters:
					Character ch = CurrentGame.GetCharacterByName(strObjName);
					// The character's description command is targeted by Charname.
					if (ch != null && checkCondScriptNameSame(pageType, "Examine"))
					{
						aLook = new Action();
						ch.Actions.Add(aLook);
						aLook.name = "Examine";
						aLook.bActive = true;
						Command cLook = new Command();
						aLook.PassCommands.Add(cLook);
						cLook.CommandName = "Display Character Description";
						cLook.cmdtype = Command.CommandType.CT_DISPLAYCHARDESC;
						cLook.CommandPart2 = ch.Charname;
					}
					break;
				case PageType.objects:
					GameObject go = CurrentGame.GetObjectByName(strObjName);
					if (go != null && checkCondScriptNameSame(pageType, "Examine"))
					{
						aLook = new Action();
						go.Actions.Add(aLook);
						aLook.name = "Examine";
						aLook.bActive = true;
						Command cLook = new Command();
						aLook.PassCommands.Add(cLook);
						cLook.CommandName = "Display Item Description";
						cLook.cmdtype = Command.CommandType.CT_DISPLAYITEMDESC;
						cLook.CommandPart2 = go.name;
					}
					break;
				case PageType.player:
					if (checkCondScriptNameSame(pageType, "Examine"))
					{
						aLook = new Action();
						CurrentGame.ThePlayer.Actions.Add(aLook);
						aLook.name = "Examine";
						aLook.bActive = true;
						Command cLook = new Command();
						aLook.PassCommands.Add(cLook);
						cLook.CommandName = "Display Player Description";
						cLook.cmdtype = Command.CommandType.CT_DISPLAYPLAYERDESC;
					}
					break;
				case PageType.room:
					// The room version adds two pass commands, description then picture. Both
					// target Room.CurrentRoomGuid as text rather than strObjName.
					Room rm = CurrentGame.GetRoomByID(new Guid(strObjName));
					if (rm != null && checkCondScriptNameSame(pageType, "Examine"))
					{
						aLook = new Action();
						rm.Actions.Add(aLook);
						aLook.name = "Examine";
						aLook.bActive = true;
						Command cLook = new Command();
						aLook.PassCommands.Add(cLook);
						cLook.CommandName = "Display Room Description";
						cLook.cmdtype = Command.CommandType.CT_DISPLAYROOMDESCRIPTION;
						cLook.CommandPart2 = Room.CurrentRoomGuid.ToString();
						cLook = new Command();
						aLook.PassCommands.Add(cLook);
						cLook.CommandName = "Display Room Picture";
						cLook.cmdtype = Command.CommandType.CT_DISPLAYROOMPICTURE;
						cLook.CommandPart2 = Room.CurrentRoomGuid.ToString();
					}
					break;
			}
			createActionNode(aLook, -1, true);
			return;
		}

		if (entry == "Openable")
		{
			// Open and Close go into FindActionList, so this template works on any page. Only
			// object pages ask to set bOpenable first, and declining ends the branch.
			ArrayList apc = FindActionList();
			string objname = this.strObjName;
			if (objPageType == PageType.objects)
			{
				GameObject goTemp = CurrentGame.GetObjectByName(this.strObjName);
				objname = goTemp.name;
				if (!goTemp.bOpenable)
				{
					DialogResult r = MessageBox.Show("This item is not openable.  Make it openable now?", "Make Object Openable", MessageBoxButtons.YesNo);
					if (r == DialogResult.Yes)
						goTemp.bOpenable = true;
					else return;
				}
			}

			// Open and Close are checked for duplicates separately, so an existing one does not
			// block the other.
			if (checkCondScriptNameSame(pageType, "Open"))
			{
				// Open's pass commands set the object open and then print a result. The "Check if
				// Closed" condition carries fail text for an object that is already open. For
				// example, objname "chest" gives "The chest is now open." or "The chest is already
				// open!".
				Action aOpenObject = new Action();
				apc.Add(aOpenObject);
				aOpenObject.name = "Open";
				aOpenObject.bActive = true;
				Command cmdOpenAction = new Command();
				aOpenObject.PassCommands.Add(cmdOpenAction);
				cmdOpenAction.CommandName = "Set Object to Open";
				cmdOpenAction.cmdtype = Command.CommandType.CT_SETOPENCLOSED;
				cmdOpenAction.CommandPart2 = objname;
				cmdOpenAction.CommandPart3 = "Open";
				cmdOpenAction = new Command();
				cmdOpenAction.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				cmdOpenAction.CommandName = "Display Result Text";
				cmdOpenAction.CommandText = "The " + objname + " is now open.";
				aOpenObject.PassCommands.Add(cmdOpenAction);

				Condition condPass = new Condition("Check if Closed");
				aOpenObject.Conditions.Add(condPass);
				Check objectCheck = condPass.Checks[0] as Check;
				objectCheck.CondType = Condition.ConditionType.CT_Item_State_Check;
				objectCheck.ConditionStep2 = objname;
				objectCheck.ConditionStep3 = "Closed";

				cmdOpenAction = new Command();
				cmdOpenAction.CommandName = "Display Fail Text";
				cmdOpenAction.CommandText = "The " + objname + " is already open!";
				cmdOpenAction.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				condPass.FailCommands.Add(cmdOpenAction);

				createActionNode(aOpenObject, -1, true);
			}

			if (checkCondScriptNameSame(pageType, "Close"))
			{
				// Close mirrors Open, with "Closed" and "Open" swapped in the command and in the
				// check.
				Action aCloseObject = new Action();
				apc.Add(aCloseObject);
				aCloseObject.name = "Close";
				aCloseObject.bActive = true;
				Command cmdCloseAction = new Command();
				aCloseObject.PassCommands.Add(cmdCloseAction);
				cmdCloseAction.CommandName = "Set Object to Closed";
				cmdCloseAction.cmdtype = Command.CommandType.CT_SETOPENCLOSED;
				cmdCloseAction.CommandPart2 = objname;
				cmdCloseAction.CommandPart3 = "Closed";
				cmdCloseAction = new Command();
				cmdCloseAction.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				cmdCloseAction.CommandName = "Display Result Text";
				cmdCloseAction.CommandText = "The " + objname + " is now closed.";
				aCloseObject.PassCommands.Add(cmdCloseAction);

				Condition condPass = new Condition("Check if Open");
				aCloseObject.Conditions.Add(condPass);
				Check objectCheck = condPass.Checks[0] as Check;
				objectCheck.CondType = Condition.ConditionType.CT_Item_State_Check;
				objectCheck.ConditionStep2 = objname;
				objectCheck.ConditionStep3 = "Open";

				cmdCloseAction = new Command();
				cmdCloseAction.CommandName = "Display Fail Text";
				cmdCloseAction.CommandText = "The " + objname + " is already closed!";
				cmdCloseAction.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				condPass.FailCommands.Add(cmdCloseAction);
				createActionNode(aCloseObject, -1, true);
			}
			return;
		}

		if (entry == "Encumbrance")
		{
			// Encumbrance reuses mnuObjectEncumber_Click with null arguments.
			mnuObjectEncumber_Click(null, null);
			return;
		}

		if (entry == "Wearable")
		{
			ArrayList apc = null;
			string objname = "";
			// Wear and Remove only apply to objects. Other pages get a message, and nothing is
			// built.
			if (pageType != PageType.objects)
			{
				MessageBox.Show("That cannot go here.");
				return;
			}
			GameObject go = CurrentGame.GetObjectByName(this.strObjName);
			// Declining to make the object wearable ends the branch with nothing added.
			if (!go.bWearable)
			{
				DialogResult r2 = MessageBox.Show("This object is not wearable.  Make it wearable now?", "Make Object Wearable", MessageBoxButtons.YesNo);
				if (r2 == DialogResult.Yes)
					go.bWearable = true;
				else
					return;
			}
			apc = go.Actions;
			objname = go.name;

			if (this.checkCondScriptNameSame(pageType, "Wear"))
			{
				// Wear starts active. Its pass commands mark the item worn and set two object
				// actions to "false" before printing the result.
				Action awear = new Action();
				apc.Add(awear);
				awear.name = "Wear";
				awear.bActive = true;
				Command cWear = new Command();
				awear.PassCommands.Add(cWear);
				cWear.CommandName = "Set Item to Worn";
				cWear.cmdtype = Command.CommandType.CT_SETITEMTOWORN;
				cWear.CommandPart2 = objname;
				cWear.CommandPart3 = "true";
				cWear = new Command();
				cWear.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
				cWear.CommandName = "Set Ignore to False";
				cWear.CommandPart2 = this.strObjName;
				cWear.CommandPart3 = "false";
				awear.PassCommands.Add(cWear);
				cWear = new Command();
				cWear.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
				cWear.CommandName = "Set Can't Wear to False";
				cWear.CommandPart2 = this.strObjName;
				cWear.CommandPart3 = "false";
				awear.PassCommands.Add(cWear);
				cWear = new Command();
				cWear.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				cWear.CommandName = "Display Result Text";
				// A non-empty preposition replaces the verb. With preposition "put on" and objname
				// "hat" the text is "You put on the hat."; an empty preposition gives "You wear
				// the hat."
				if (this.objPageType == PageType.objects && CurrentGame.GetObjectByName(this.strObjName).preposition != string.Empty)
					cWear.CommandText = "You " + CurrentGame.GetObjectByName(this.strObjName).preposition + " the " + objname + ".";
				else
					cWear.CommandText = "You wear the " + objname + ".";
				awear.PassCommands.Add(cWear);
				// The "Check if Held" condition uses CT_Item_Held_By_Player on objname, with its
				// own fail text built the same way.
				Condition cHeld = new Condition("Check if Held");
				awear.Conditions.Add(cHeld);
				Check chHeld = cHeld.Checks[0] as Check;
				chHeld.CondType = Condition.ConditionType.CT_Item_Held_By_Player;
				chHeld.ConditionStep2 = objname;
				chHeld.ConditionStep3 = "Open";
				cWear = new Command();
				cWear.CommandName = "Display Result Text";
				if (this.objPageType == PageType.objects && CurrentGame.GetObjectByName(this.strObjName).preposition != string.Empty)
					cWear.CommandText = "Yeeah... you can't " + CurrentGame.GetObjectByName(this.strObjName).preposition + " the " + objname + ".";
				else
					cWear.CommandText = "Yeeah... you aren't holding the " + objname + "!";
				cWear.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				cHeld.FailCommands.Add(cWear);
				createActionNode(awear, -1, true);
			}

			if (checkCondScriptNameSame(pageType, "Remove"))
			{
				// Remove starts inactive (bActive false) and reverses Wear: it sets the item not
				// worn, sets the two object actions to "true", then prints the result text.
				Action aremove = new Action();
				apc.Add(aremove);
				aremove.name = "Remove";
				aremove.bActive = false;
				Command cRemove = new Command();
				aremove.PassCommands.Add(cRemove);
				cRemove.CommandName = "Set Item to not Worn";
				cRemove.cmdtype = Command.CommandType.CT_SETITEMTOWORN;
				cRemove.CommandPart2 = objname;
				cRemove.CommandPart3 = "false";
				cRemove = new Command();
				cRemove.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
				cRemove.CommandName = "Set Ignore to True";
				cRemove.CommandPart2 = this.strObjName;
				cRemove.CommandPart3 = "true";
				aremove.PassCommands.Add(cRemove);
				cRemove = new Command();
				cRemove.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
				cRemove.CommandName = "Set Can't Wear to True";
				cRemove.CommandPart2 = this.strObjName;
				cRemove.CommandPart3 = "true";
				aremove.PassCommands.Add(cRemove);
				cRemove = new Command();
				cRemove.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				cRemove.CommandName = "Display Result Text";
				if (this.objPageType == PageType.objects && CurrentGame.GetObjectByName(this.strObjName).preposition != string.Empty)
					cRemove.CommandText = "You remove the " + CurrentGame.GetObjectByName(this.strObjName).preposition + " the " + objname + ".";
				else
					cRemove.CommandText = "You remove the " + objname + ".";
				aremove.PassCommands.Add(cRemove);
				// The "Check if Worn" condition is a CT_Item_State_Check on objname, with "true"
				// as the state.
				Condition cWorn = new Condition("Check if Worn");
				aremove.Conditions.Add(cWorn);
				Check chWorn = cWorn.Checks[0] as Check;
				chWorn.CondType = Condition.ConditionType.CT_Item_State_Check;
				chWorn.ConditionStep2 = objname;
				chWorn.ConditionStep3 = "true";
				cRemove = new Command();
				cRemove.CommandName = "Display Result Text";
				if (this.objPageType == PageType.objects && CurrentGame.GetObjectByName(this.strObjName).preposition != string.Empty)
					cRemove.CommandText = "You can't remove " + CurrentGame.GetObjectByName(this.strObjName).preposition + " the " + objname + ".";
				else
					cRemove.CommandText = "You can't remove " + objname + ".";
				cRemove.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				cWorn.FailCommands.Add(cRemove);

				createActionNode(aremove, -1, true);
			}
			return;
		}

		if (entry == "Lockable")
		{
			// Only object pages prompt to set bLockable. Character pages skip the prompt.
			if (this.objPageType == PageType.objects)
			{
				GameObject go = CurrentGame.GetObjectByName(this.strObjName);
				if (!go.bLockable)
				{
					if (MessageBox.Show("This item is not lockable.  Make it lockable now?", "Make Object Lockable", MessageBoxButtons.YesNo) == DialogResult.Yes)
						go.bLockable = true;
					else
						return;
				}
			}
			ArrayList apc = null;
			string objname = "";
			// apc and objname come from an object or a character. objname is the object's name or
			// the character's Charname.
			switch (pageType)
			{
				case PageType.objects:
					apc = CurrentGame.GetObjectByName(this.strObjName).Actions;
					objname = CurrentGame.GetObjectByName(this.strObjName).name;
					break;
				case PageType.characters:
					apc = CurrentGame.GetCharacterByName(this.strObjName).Actions;
					objname = CurrentGame.GetCharacterByName(this.strObjName).Charname;
					break;
			}
			// Lock is guarded by a state check for "Unlocked", and Unlock by one for "Locked",
			// each with its own fail text.
			if (this.checkCondScriptNameSame(pageType, "Lock"))
			{
				Action aLock = new Action();
				apc.Add(aLock);
				aLock.name = "Lock";
				aLock.bActive = true;
				Command cLock = new Command();
				aLock.PassCommands.Add(cLock);
				cLock.CommandName = "Set Item to Locked";
				cLock.cmdtype = Command.CommandType.CT_SETLOCKEDUNLOCKED;
				cLock.CommandPart2 = objname;
				cLock.CommandPart3 = "Locked";
				cLock = new Command();
				cLock.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				cLock.CommandName = "Display Result Text";
				cLock.CommandText = "The " + objname + " is now locked.";
				aLock.PassCommands.Add(cLock);
				Condition cLockable = new Condition("Can Be Locked");
				aLock.Conditions.Add(cLockable);
				Check chCanLock = cLockable.Checks[0] as Check;
				chCanLock.CondType = Condition.ConditionType.CT_Item_State_Check;
				chCanLock.ConditionStep2 = objname;
				chCanLock.ConditionStep3 = "Unlocked";
				cLock = new Command();
				cLock.CommandName = "Display Fail Text";
				cLock.CommandText = "The " + objname + " is already locked.";
				cLock.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				cLockable.FailCommands.Add(cLock);

				createActionNode(aLock, -1, true);
			}

			if (checkCondScriptNameSame(pageType, "Unlock"))
			{
				Action aLock = new Action();
				apc.Add(aLock);
				aLock.name = "Unlock";
				aLock.bActive = true;
				Command cLock = new Command();
				aLock.PassCommands.Add(cLock);
				cLock.CommandName = "Set Item to Unlocked";
				cLock.cmdtype = Command.CommandType.CT_SETLOCKEDUNLOCKED;
				cLock.CommandPart2 = objname;
				cLock.CommandPart3 = "Unlocked";
				cLock = new Command();
				cLock.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				cLock.CommandName = "Display Result Text";
				cLock.CommandText = "The " + objname + " is now unlocked.";
				aLock.PassCommands.Add(cLock);
				Condition cLockable = new Condition("Can Be Unlocked");
				aLock.Conditions.Add(cLockable);
				Check chCanLock = cLockable.Checks[0] as Check;
				chCanLock.CondType = Condition.ConditionType.CT_Item_State_Check;
				chCanLock.ConditionStep2 = objname;
				chCanLock.ConditionStep3 = "Locked";
				cLock = new Command();
				cLock.CommandName = "Display Fail Text";
				cLock.CommandText = "The " + objname + " cannot be unlocked; it is already unlocked!";
				cLock.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				cLockable.FailCommands.Add(cLock);
				createActionNode(aLock, -1, true);
			}
			return;
		}

		if (entry == "Carryable")
		{
			// Object pages get the same prompt pattern, here for bCarryable.
			if (this.objPageType == PageType.objects)
			{
				GameObject go = CurrentGame.GetObjectByName(this.strObjName);
				if (!go.bCarryable)
				{
					DialogResult r2 = MessageBox.Show("This object is not carryable.  Change it now?", "This object can't be carried!", MessageBoxButtons.YesNo);
					if (r2 == DialogResult.Yes)
						go.bCarryable = true;
					else return;
				}
			}

			ArrayList apc = null;
			String objname = "";
			switch (pageType)
			{
				case PageType.objects:
					apc = CurrentGame.GetObjectByName(this.strObjName).Actions;
					objname = CurrentGame.GetObjectByName(this.strObjName).name;
					break;
				case PageType.characters:
					apc = CurrentGame.GetCharacterByName(this.strObjName).Actions;
					objname = CurrentGame.GetCharacterByName(this.strObjName).Charname;
					break;
			}

			if (checkCondScriptNameSame(pageType, "Take"))
			{
				// Take starts active. It moves the item to inventory, prints the result, then sets
				// two object actions to "false" and "true"; the commands are named for turning
				// Take off and Drop on.
				Action atake = new Action();
				apc.Add(atake);
				atake.name = "Take";
				atake.bActive = true;
				Command cTake = new Command();
				atake.PassCommands.Add(cTake);
				cTake.CommandName = "Move Object to Inventory";
				cTake.cmdtype = Command.CommandType.CT_MOVEITEMTOINV;
				cTake.CommandPart2 = objname;
				cTake = new Command();
				cTake.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				cTake.CommandName = "Display Result Text";
				cTake.CommandText = "You take the " + objname + ".";
				atake.PassCommands.Add(cTake);
				cTake = new Command();
				cTake.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
				cTake.CommandName = "Don't Allow Future Take Commands";
				cTake.CommandPart2 = strObjName;
				cTake.CommandPart3 = "false";
				atake.PassCommands.Add(cTake);
				cTake = new Command();
				cTake.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
				cTake.CommandName = "Allow Future Drop Commands";
				cTake.CommandPart2 = strObjName;
				cTake.CommandPart3 = "true";
				atake.PassCommands.Add(cTake);
				createActionNode(atake, -1, true);
			}
			if (checkCondScriptNameSame(pageType, "Drop"))
			{
				// Drop starts inactive and mirrors Take. It moves the item to the room whose GUID
				// is Room.CurrentRoomGuid, then sets the two object actions the other way round.
				Action adrop = new Action();
				apc.Add(adrop);
				adrop.name = "Drop";
				adrop.bActive = false;
				Command cDrop = new Command();
				adrop.PassCommands.Add(cDrop);
				cDrop.CommandName = "Move Object to Current Room";
				cDrop.cmdtype = Command.CommandType.CT_MOVEITEMTOROOM;
				cDrop.CommandPart2 = objname;
				cDrop.CommandPart3 = Room.CurrentRoomGuid.ToString();
				cDrop = new Command();
				cDrop.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
				cDrop.CommandName = "Display Result Text";
				cDrop.CommandText = "You drop the " + objname + ".";
				adrop.PassCommands.Add(cDrop);
				cDrop = new Command();
				cDrop.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
				cDrop.CommandName = "Don't Allow Future Drop Commands";
				cDrop.CommandPart2 = objname;
				cDrop.CommandPart3 = "false";
				adrop.PassCommands.Add(cDrop);
				cDrop = new Command();
				cDrop.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
				cDrop.CommandName = "Allow Future Take Commands";
				cDrop.CommandPart2 = objname;
				cDrop.CommandPart3 = "true";
				adrop.PassCommands.Add(cDrop);
				createActionNode(adrop, -1, true);
			}
		}
	}

	#endregion
}
}
