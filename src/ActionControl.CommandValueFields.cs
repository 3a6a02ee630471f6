/*
 * Rebuilds the command editor's value fields whenever the second command step changes, and copies
 * radio button choices onto the action being edited. The step-2 handler reads the command type
 * from cbCommandStep1 and the target from cbCommandStep2. It then looks the
 * target up through CurrentGame and refills the Items of
 * cbCommandStep3. It also re-captions lblCommandStep3 and
 * shows or hides the related controls. The two radio handlers get the action from
 * GetSelectedAction and change nothing when it returns null.
 */
using System;
using System.Windows.Forms;

namespace Rags
{
    public sealed partial class ActionControl : UserControl
    {
        #region designer_behaviors

        /// <summary>
        /// Each case sets only the controls it cares about. Any control a case leaves alone keeps
        /// the visibility, caption and items from the previous run, so the result depends on what
        /// was shown before.
        /// </summary>
        private void cbCommandStep2_LayoutStep3(object sender, EventArgs e) {
			// The command type comes from the step-1 selection. The cast assumes every item in
			// that combo is a CommandConditionComboItem.
			Command.CommandType commandType = ((CommandConditionComboItem)this.cbCommandStep1.SelectedItem).ctindex;
			switch (commandType)
			{
	// Each target action adds two entries, name plus " (true)" and name plus " (false)". Three
	// actions give six items, in action order and alternating true then false.
	case Command.CommandType.CT_SETOBJECTACTION:
		{
	lblCommandStep3.Text = "Action";
	cbCommandStep3.Visible = true;
	lblCommandStep3.Visible = true;
	cbCommandStep3.Items.Clear();
	// o stays null unless an object is found. A null o skips the shared loop further down.
	GameObject o = null;
// The target combo's text decides how the lookup is done: the literal "Object" uses the name held
// in strObjName. "Inventory" only counts when the page type is Inventory.
// Any other choice is taken to be a RoomComboItem.
if (this.cbCommandStep2.SelectedItem.ToString() == "Object")
{
	o = this.CurrentGame.GetObjectByName(this.strObjName);
}
else if(this.cbCommandStep2.SelectedItem.ToString() == "Inventory" && this.objPageType == ActionControl.PageType.Inventory)
{
	// Menu item actions are added right here rather than through o.
	QuickMenuItem currentItem;
	currentItem = this.CurrentGame.GetMenuItemByID(this.strObjName);
	foreach(Action currentItemAction in currentItem.Actions)
	{
		cbCommandStep3.Items.Add(currentItemAction.name + " (true)");
		cbCommandStep3.Items.Add(currentItemAction.name + " (false)");
	}
		// Clearing o keeps the object loop below from adding a second set of entries.
		o = null;
}
else
{
		// Here the object is looked up by the room item's UniqueID turned into text. If the
		// selected item is not a RoomComboItem, this cast throws.
		o = this.CurrentGame.GetObjectByName(((RoomComboItem)this.cbCommandStep2.SelectedItem).UniqueID.ToString());
}
			// When no object was found, the list stays empty after the Clear above.
			if(o != null)
			{
				for (int actionIndex = 0; actionIndex < o.Actions.Count; actionIndex++)
				{
					Action currentCharAction = ( Action ) o.Actions[actionIndex];
				this.cbCommandStep3.Items.Add(currentCharAction.name + " (true)");
				this.cbCommandStep3.Items.Add(currentCharAction.name + " (false)");
				}
			}
			break;
		}
	case Command.CommandType.CT_SETCHARACTION:
		{
	lblCommandStep3.Text = "Action";
	cbCommandStep3.Visible = true;
	lblCommandStep3.Visible = true;
	cbCommandStep3.Items.Clear();
	// Characters are looked up by the combo's displayed text, not by an ID. If no character
	// matches, the list is left empty.
	Character c = this.CurrentGame.GetCharacterByName(this.cbCommandStep2.SelectedItem.ToString());
			if(c != null)
			{
				for (int actionIndex = 0; actionIndex < c.Actions.Count; actionIndex++)
				{
					Action currentCharAction = ( Action ) c.Actions[actionIndex];
				this.cbCommandStep3.Items.Add(currentCharAction.name + " (true)");
				this.cbCommandStep3.Items.Add(currentCharAction.name + " (false)");
				}
			}
			break;
		}
	case Command.CommandType.CT_SETVARIABLEBYINPUT:
		{
			// Only the literal "Global" target shows the five extra controls and expands Panel2 of
			// splitContainer6. Every other target hides them and collapses the
			// panel.
			if(this.cbCommandStep2.SelectedItem.ToString() == "Global")
			{
				label4.Visible = true;
				listBox1.Visible = true;
				buttonDelSelected.Visible = true;
				buttonAddNewItem.Visible = true;
				btSaveStringTable.Visible = true;
				splitContainer6.Panel2Collapsed = false;
			}
			else
			{
				splitContainer6.Panel2Collapsed = true;
				label4.Visible = false;
				listBox1.Visible = false;
				buttonDelSelected.Visible = false;
				buttonAddNewItem.Visible = false;
				btSaveStringTable.Visible = false;
			}
			break;
		}
	// All twelve custom-property commands share one layout: the value controls are visible and the
	// two string-side controls are hidden. The list always has the same five time entries,
	// whatever the target.
	case Command.CommandType.CT_CHAR_SET_CUSTOM_PROPERTY_JS:
	case Command.CommandType.CT_CHAR_SET_CUSTOM_PROPERTY:
	case Command.CommandType.CT_ITEM_SET_CUSTOM_PROPERTY:
	case Command.CommandType.CT_ITEM_SET_CUSTOM_PROPERTY_JS:
	case Command.CommandType.CT_PLAYER_SET_CUSTOM_PROPERTY_JS:
	case Command.CommandType.CT_PLAYER_SET_CUSTOM_PROPERTY:
	case Command.CommandType.CT_ROOM_SET_CUSTOM_PROPERTY_JS:
	case Command.CommandType.CT_ROOM_SET_CUSTOM_PROPERTY:
	case Command.CommandType.CT_TIMER_SET_CUSTOM_PROPERTY_JS:
	case Command.CommandType.CT_TIMER_SET_CUSTOM_PROPERTY:
	case Command.CommandType.CT_VARIABLE_SET_CUSTOM_PROPERTY:
	case Command.CommandType.CT_VARIABLE_SET_CUSTOM_PROPERTY_JS:
		lblCommandStep3.Text = "Value";
		lblCommandStep3.Visible = true;
		cbCommandStep3.Visible = true;
		lblCommandStep4.Visible = true;
		txtCommandStep4.Visible = true;
		lblCommandText.Visible = false;
		txtCommandText.Visible = false;
		// The list is cleared first so that picking the command again does not add duplicate
		// entries.
		cbCommandStep3.Items.Clear();
		cbCommandStep3.Items.Add(": Current Game Time");
		cbCommandStep3.Items.Add(": Hours");
		cbCommandStep3.Items.Add(": Minutes");
		cbCommandStep3.Items.Add(": Seconds");
		cbCommandStep3.Items.Add(": Milliseconds");
		break;
	case Command.CommandType.CT_VARIABLE_SET_JAVASCRIPT:
	case Command.CommandType.CT_SETVARIABLE:
			// With nothing selected the handler returns at once, leaving every control as it was.
			if(cbCommandStep2.SelectedItem == null) return;
			// The combo's text goes through PerformTextReplacements before the variable lookup, so
			// the name used is the text after replacement.
			string varname = this.CurrentGame.PerformTextReplacements(cbCommandStep2.Text, null);
			bool alreadyGlobal = false;
			// If the "{PRE" marker is found, alreadyGlobal is set and six characters are removed
			// from the marker's position. In a 12-character name with the marker at index 0,
			// characters 0 to 5 are dropped and the last six remain.
			int j = varname.IndexOf("{PRE");
			if(j != -1)
			{
				alreadyGlobal = true;
				varname = varname.Remove(j,6);
			}
			GameVariable var = CurrentGame.GetVariableByName(varname);
			// An unknown variable name returns before any control changes. The earlier layout
			// stays on screen.
			if(var == null) return;
			lblCommandStep3.Text = "Value";
			// Array and scalar kinds of the same base type share a branch. Any type not listed
			// leaves visibility and items unchanged, although the caption has already been set to
			// "Value".
			switch(var.vartype)
			{
				case GameVariable.VarType.VT_DATETIME:
				case GameVariable.VarType.VT_DATETIMEARRAY:
				lblCommandStep3.Visible = true;
				cbCommandStep3.Visible = true;
				lblCommandStep4.Visible = true;
				txtCommandStep4.Visible = true;
				lblCommandText.Visible = false;
				txtCommandText.Visible = false;
				cbCommandStep3.Items.Clear();
				cbCommandStep3.Items.Add(": Current Game Time");
				// With the marker, only ": Current Game Time" is offered. Without it, the twelve
				// system date and time entries follow it.
				if(!alreadyGlobal)
				{
				cbCommandStep3.Items.Add(": Current System Time");
				cbCommandStep3.Items.Add(": Current System Date");
				cbCommandStep3.Items.Add(": Current System Month");
				cbCommandStep3.Items.Add(": Current System Year");
				cbCommandStep3.Items.Add(": Current System Hours");
				cbCommandStep3.Items.Add(": Current System Minutes");
				cbCommandStep3.Items.Add(": Current System Seconds");
				cbCommandStep3.Items.Add(": Current System Day of the Week");
				cbCommandStep3.Items.Add(": Current System AM or PM");
				cbCommandStep3.Items.Add(": Current System Month (Month Name)");
				cbCommandStep3.Items.Add(": Current System Day of the Week (Day Name)");
				cbCommandStep3.Items.Add(": Current System Timezone");
				}
				break;
				case GameVariable.VarType.VT_NUMBER:
				case GameVariable.VarType.VT_NUMBERARRAY:
				lblCommandStep3.Visible = true;
				cbCommandStep3.Visible = true;
				lblCommandStep4.Visible = true;
				txtCommandStep4.Visible = true;
				lblCommandText.Visible = false;
				txtCommandText.Visible = false;
				cbCommandStep3.Items.Clear();
				cbCommandStep3.Items.Add(": Current Game Time");
				// The same rule applies to numbers: a marked name gets only the game-time entry,
				// without hours, minutes, seconds or milliseconds.
				if(!alreadyGlobal)
				{
				cbCommandStep3.Items.Add(": Hours");
				cbCommandStep3.Items.Add(": Minutes");
				cbCommandStep3.Items.Add(": Seconds");
				cbCommandStep3.Items.Add(": Milliseconds");
				}
				break;
				// String variables hide the list and its caption and show
				// lblCommandText and txtCommandText instead.
				// No items are cleared, so old entries stay in the hidden list.
				case GameVariable.VarType.VT_STRING:
				case GameVariable.VarType.VT_STRINGARRAY:
				lblCommandStep3.Visible = false;
				cbCommandStep3.Visible = false;
				lblCommandStep4.Visible = false;
				txtCommandStep4.Visible = false;
				lblCommandText.Visible = true;
				txtCommandText.Visible = true;
				break;
			}
			break;
	case Command.CommandType.CT_VARIABLE_SET_WITH_VARIABLE:

			// Unlike CT_SETVARIABLE, this case strips no "{PRE" marker and does not check for a
			// null selection before reading the text.
			GameVariable assignedVar = this.CurrentGame.GetVariableByName(this.CurrentGame.PerformTextReplacements(cbCommandStep2.Text, null));
			if(assignedVar == null) break;
			// Only scalar datetime and number variables are handled. Arrays and strings leave the
			// controls as they were.
			switch(assignedVar.vartype)
			{
				case GameVariable.VarType.VT_DATETIME:
				lblCommandStep3.Visible = true;
				cbCommandStep3.Visible = true;
				lblCommandStep4.Visible = true;
				// Both branches here hide txtCommandStep4 and show
				// cbCommandStep4, which differs from the CT_SETVARIABLE layout.
				// Unlike CT_SETVARIABLE, the datetime list has no game-time entry.
				txtCommandStep4.Visible = false;
				cbCommandStep4.Visible = true;
				lblCommandText.Visible = false;
				txtCommandText.Visible = false;
				cbCommandStep3.Items.Clear();
				cbCommandStep3.Items.Add(": Current System Time");
				cbCommandStep3.Items.Add(": Current System Date");
				cbCommandStep3.Items.Add(": Current System Month");
				cbCommandStep3.Items.Add(": Current System Year");
				cbCommandStep3.Items.Add(": Current System Hours");
				cbCommandStep3.Items.Add(": Current System Minutes");
				cbCommandStep3.Items.Add(": Current System Seconds");
				cbCommandStep3.Items.Add(": Current System Day of the Week");
				cbCommandStep3.Items.Add(": Current System AM or PM");
				cbCommandStep3.Items.Add(": Current System Month (Month Name)");
				cbCommandStep3.Items.Add(": Current System Day of the Week (Day Name)");
				cbCommandStep3.Items.Add(": Current System Timezone");
				break;
				case GameVariable.VarType.VT_NUMBER:
				lblCommandStep3.Visible = true;
				cbCommandStep3.Visible = true;
				lblCommandStep4.Visible = true;
				txtCommandStep4.Visible = false;
				cbCommandStep4.Visible = true;
				lblCommandText.Visible = false;
				txtCommandText.Visible = false;
				cbCommandStep3.Items.Clear();
				cbCommandStep3.Items.Add(": Current Game Time");
				cbCommandStep3.Items.Add(": Hours");
				cbCommandStep3.Items.Add(": Minutes");
				cbCommandStep3.Items.Add(": Seconds");
				cbCommandStep3.Items.Add(": Milliseconds");
				break;
			}
			break;
	// The caption is only changed for datetime variables. Number and string variables hide the
	// whole value area.
	case Command.CommandType.CT_DISPLAYVARIABLE:
			GameVariable shownVar = this.CurrentGame.GetVariableByName(this.CurrentGame.PerformTextReplacements(cbCommandStep2.Text, null));
			if(shownVar == null) break;
			switch(shownVar.vartype)
			{
				case GameVariable.VarType.VT_DATETIME:
				lblCommandStep3.Text = "Date Format";
				lblCommandStep3.Visible = true;
				cbCommandStep3.Visible = true;
				lblCommandStep4.Visible = false;
				txtCommandStep4.Visible = false;
				lblCommandText.Visible = false;
				txtCommandText.Visible = false;
				cbCommandStep3.Items.Clear();
				// These four format choices are listed as they stand and are not meant to be
				// parsed here.
				cbCommandStep3.Items.Add("d/m/yyyy h:mm:ss tt");
				cbCommandStep3.Items.Add("datetime g???????h:mm A ~ h:mm B ~ h:mm a");
				cbCommandStep3.Items.Add("DayName MM/dd/yyyy hh:mm tt");
				cbCommandStep3.Items.Add("All Formats");
				// The first format is preselected so the list always has a selection once it is
				// shown.
				cbCommandStep3.SelectedIndex = 0;
				// The handler is called directly with null sender and args, so it must not depend
				// on either parameter.
				cbCommandStep3_SelectedIndexChanged(null, null);
				break;
				case GameVariable.VarType.VT_NUMBER:
				lblCommandStep3.Visible = false;
				cbCommandStep3.Visible = false;
				lblCommandStep4.Visible = false;
				txtCommandStep4.Visible = false;
				lblCommandText.Visible = false;
				txtCommandText.Visible = false;
				break;
				case GameVariable.VarType.VT_STRING:
				lblCommandStep3.Visible = false;
				cbCommandStep3.Visible = false;
				lblCommandStep4.Visible = false;
				txtCommandStep4.Visible = false;
				lblCommandText.Visible = false;
				txtCommandText.Visible = false;
				break;
			}
			break;
	case Command.CommandType.CT_SETROOMACTION:
		{
	lblCommandStep3.Text = "Action";
	cbCommandStep3.Visible = true;
	lblCommandStep3.Visible = true;
	cbCommandStep3.Items.Clear();
	// The room is found by the UniqueID of the selected RoomComboItem, not by its text. If no room
	// is found, the list is left empty.
	Room r = this.CurrentGame.GetRoomByID(((RoomComboItem)this.cbCommandStep2.SelectedItem).UniqueID);
			if(r != null)
			{
				for (int actionIndex = 0; actionIndex < r.Actions.Count; actionIndex++)
				{
					Action currentRoomAction = ( Action ) r.Actions[actionIndex];
				this.cbCommandStep3.Items.Add(currentRoomAction.name + " (true)");
				this.cbCommandStep3.Items.Add(currentRoomAction.name + " (false)");
				}
			}
			break;
		}
	case Command.CommandType.CT_SETEXIT:
		// The list is passed by ref together with the selected room's UniqueID. Filling it, and
		// any visibility changes, are left to GetRoomExitList.
		GetRoomExitList(ref cbCommandStep3, ((RoomComboItem)this.cbCommandStep2.SelectedItem).UniqueID);
			break;
	// These commands deliberately do nothing here, like the default case. Whatever fields were
	// shown before stay as they are.
	case Command.CommandType.CT_SETROOMDESCRIPTION:
	case Command.CommandType.CT_SETEXITDESTINATION:
	case Command.CommandType.CT_ROOM_SET_NAME_OVERRIDE:
	case Command.CommandType.CT_SETROOMLAYEREDPIC:
	case Command.CommandType.CT_SETROOMPIC:
	case Command.CommandType.CT_EXECUTETIMER:
	case Command.CommandType.CT_RESETTIMER:
	case Command.CommandType.CT_SETTIMER:
	case Command.CommandType.CT_ITEM_GETRANDOMGROUP:
	case Command.CommandType.CT_MM_GETRANDOMGROUP:
			break;
		default:
			break;
		}
        }

        /// <summary>
        /// Copies the checked state of chkFailOnFirst onto the current action
        /// each time the check changes.
        /// </summary>
        private void chkFailOnFirst_CheckedChanged(object sender, EventArgs e)
        {
			// When no action is current, the change is ignored and nothing is recorded.
			Action currentAction = this.GetSelectedAction();

			if (currentAction != null)
			{
				currentAction.bConditionFailOnFirst = chkFailOnFirst.Checked;
			}
        }

	/// <summary>
	/// Sets the current action's InputType from whichever input-type radio button is checked.
	/// </summary>
	private void rbInputType_CheckedChanged(object sender, EventArgs e)
	{
		Action currentAction = this.GetSelectedAction();
			if(currentAction != null)
			{
				// The buttons are tested in a fixed order, and the first checked one wins. If none
				// is checked, InputType keeps its previous value.
				if(radioButton3.Checked)
					currentAction.InputType = Action.ActionInputType.None;
				else if(radioButton4.Checked)
					currentAction.InputType =  Action.ActionInputType.Character;
				else if(radioButton5.Checked)
					currentAction.InputType = Action.ActionInputType.ObjectOrCharacter;
				else if(radioButton6.Checked)
					currentAction.InputType = Action.ActionInputType.Text;
				else if(radioButton7.Checked)
					currentAction.InputType = Action.ActionInputType.Object;
				else if(radioButton8.Checked)
					currentAction.InputType = Action.ActionInputType.Custom;
				else if(radioButton9.Checked)
					currentAction.InputType = Action.ActionInputType.Inventory;
			}

	}
        #endregion
    }

}
