/*
 * Rebuilds the command editor's value fields whenever the second command step changes, and copies
 * radio button choices onto the action being edited. The step-2 handler reads the command type
 * from cbCommandStep1 and the target from c962ce47954ab1816402cab8d8ab59271. It then looks the
 * target up through c54f9a911545745b85ae6f74355697f8b and refills the Items of
 * c2332b911806c4b9e235af5bfdc94f97d. It also re-captions c85ec63372a2560632b32285c85e56156 and
 * shows or hides the related controls. The two radio handlers get the action from
 * c48d5625ef051338905ddc110c05a3e45 and change nothing when it returns null.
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
        private void cbCommandStep2_SelectedIndexChanged(object sender, EventArgs e) {
			// The command type comes from the step-1 selection. The cast assumes every item in
			// that combo is a CommandConditionComboItem.
			Command.CommandType commandType = ((CommandConditionComboItem)this.cbCommandStep1.SelectedItem).ctindex;
			switch (commandType)
			{
	// Each target action adds two entries, name plus " (true)" and name plus " (false)". Three
	// actions give six items, in action order and alternating true then false.
	case Command.CommandType.CT_SETOBJECTACTION:
		{
	c85ec63372a2560632b32285c85e56156.Text = "Action";
	c2332b911806c4b9e235af5bfdc94f97d.Visible = true;
	c85ec63372a2560632b32285c85e56156.Visible = true;
	c2332b911806c4b9e235af5bfdc94f97d.Items.Clear();
	// o stays null unless an object is found. A null o skips the shared loop further down.
	GameObject o = null;
// The target combo's text decides how the lookup is done: the literal "Object" uses the name held
// in c1e2ad2c4b8f893c83053fbfc829e5cac. "Inventory" only counts when the page type is Inventory.
// Any other choice is taken to be a RoomComboItem.
if (this.c962ce47954ab1816402cab8d8ab59271.SelectedItem.ToString() == "Object")
{
	o = this.c54f9a911545745b85ae6f74355697f8b.GetObjectByName(this.c1e2ad2c4b8f893c83053fbfc829e5cac);
}
else if(this.c962ce47954ab1816402cab8d8ab59271.SelectedItem.ToString() == "Inventory" && this.c966c316b5de02c6ef56a4713e8bdaeea == ActionControl.PageType.Inventory)
{
	// Menu item actions are added right here rather than through o.
	QuickMenuItem currentItem;
	currentItem = this.c54f9a911545745b85ae6f74355697f8b.GetMenuItemByName(this.c1e2ad2c4b8f893c83053fbfc829e5cac);
	foreach(Action currentItemAction in currentItem.Actions)
	{
		c2332b911806c4b9e235af5bfdc94f97d.Items.Add(currentItemAction.name + " (true)");
		c2332b911806c4b9e235af5bfdc94f97d.Items.Add(currentItemAction.name + " (false)");
	}
		// Clearing o keeps the object loop below from adding a second set of entries.
		o = null;
}
else
{
		// Here the object is looked up by the room item's UniqueID turned into text. If the
		// selected item is not a RoomComboItem, this cast throws.
		o = this.c54f9a911545745b85ae6f74355697f8b.GetObjectByName(((RoomComboItem)this.c962ce47954ab1816402cab8d8ab59271.SelectedItem).UniqueID.ToString());
}
			// When no object was found, the list stays empty after the Clear above.
			if(o != null)
			{
				for (int actionIndex = 0; actionIndex < o.Actions.Count; actionIndex++)
				{
					Action currentCharAction = ( Action ) o.Actions[actionIndex];
				this.c2332b911806c4b9e235af5bfdc94f97d.Items.Add(currentCharAction.name + " (true)");
				this.c2332b911806c4b9e235af5bfdc94f97d.Items.Add(currentCharAction.name + " (false)");
				}
			}
			break;
		}
	case Command.CommandType.CT_SETCHARACTION:
		{
	c85ec63372a2560632b32285c85e56156.Text = "Action";
	c2332b911806c4b9e235af5bfdc94f97d.Visible = true;
	c85ec63372a2560632b32285c85e56156.Visible = true;
	c2332b911806c4b9e235af5bfdc94f97d.Items.Clear();
	// Characters are looked up by the combo's displayed text, not by an ID. If no character
	// matches, the list is left empty.
	Character c = this.c54f9a911545745b85ae6f74355697f8b.GetCharacterByName(this.c962ce47954ab1816402cab8d8ab59271.SelectedItem.ToString());
			if(c != null)
			{
				for (int actionIndex = 0; actionIndex < c.Actions.Count; actionIndex++)
				{
					Action currentCharAction = ( Action ) c.Actions[actionIndex];
				this.c2332b911806c4b9e235af5bfdc94f97d.Items.Add(currentCharAction.name + " (true)");
				this.c2332b911806c4b9e235af5bfdc94f97d.Items.Add(currentCharAction.name + " (false)");
				}
			}
			break;
		}
	case Command.CommandType.CT_SETVARIABLEBYINPUT:
		{
			// Only the literal "Global" target shows the five extra controls and expands Panel2 of
			// c2a161da002bb8cdd90af79c65bcd8c5f. Every other target hides them and collapses the
			// panel.
			if(this.c962ce47954ab1816402cab8d8ab59271.SelectedItem.ToString() == "Global")
			{
				cba88c834a279c3e211d684cb838406e9.Visible = true;
				c3834cad3fa310a2ecdf84f4b34e287f5.Visible = true;
				c7fc17de416b5bf7ec20d075233fc568b.Visible = true;
				c77967f9eb311ee3d9905b43b5337f9ad.Visible = true;
				c0483f8f42ff39d5f74e69515eb6ba2f0.Visible = true;
				c2a161da002bb8cdd90af79c65bcd8c5f.Panel2Collapsed = false;
			}
			else
			{
				c2a161da002bb8cdd90af79c65bcd8c5f.Panel2Collapsed = true;
				cba88c834a279c3e211d684cb838406e9.Visible = false;
				c3834cad3fa310a2ecdf84f4b34e287f5.Visible = false;
				c7fc17de416b5bf7ec20d075233fc568b.Visible = false;
				c77967f9eb311ee3d9905b43b5337f9ad.Visible = false;
				c0483f8f42ff39d5f74e69515eb6ba2f0.Visible = false;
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
		c85ec63372a2560632b32285c85e56156.Text = "Value";
		c85ec63372a2560632b32285c85e56156.Visible = true;
		c2332b911806c4b9e235af5bfdc94f97d.Visible = true;
		c43a2d1ff6560b2051d7cf8dfa9309b98.Visible = true;
		c4053b9b7d85ea311db9e2c9a464192fb.Visible = true;
		c86cb42b5f2066de273d56833f0cfcf54.Visible = false;
		c7366ee5636b59024f2e8b9b7ba28fcec.Visible = false;
		// The list is cleared first so that picking the command again does not add duplicate
		// entries.
		c2332b911806c4b9e235af5bfdc94f97d.Items.Clear();
		c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current Game Time");
		c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Hours");
		c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Minutes");
		c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Seconds");
		c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Milliseconds");
		break;
	case Command.CommandType.CT_VARIABLE_SET_JAVASCRIPT:
	case Command.CommandType.CT_SETVARIABLE:
			// With nothing selected the handler returns at once, leaving every control as it was.
			if(c962ce47954ab1816402cab8d8ab59271.SelectedItem == null) return;
			// The combo's text goes through PerformTextReplacements before the variable lookup, so
			// the name used is the text after replacement.
			string varname = this.c54f9a911545745b85ae6f74355697f8b.PerformTextReplacements(c962ce47954ab1816402cab8d8ab59271.Text, null);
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
			GameVariable var = c54f9a911545745b85ae6f74355697f8b.GetVariableByName(varname);
			// An unknown variable name returns before any control changes. The earlier layout
			// stays on screen.
			if(var == null) return;
			c85ec63372a2560632b32285c85e56156.Text = "Value";
			// Array and scalar kinds of the same base type share a branch. Any type not listed
			// leaves visibility and items unchanged, although the caption has already been set to
			// "Value".
			switch(var.vartype)
			{
				case GameVariable.VarType.VT_DATETIME:
				case GameVariable.VarType.VT_DATETIMEARRAY:
				c85ec63372a2560632b32285c85e56156.Visible = true;
				c2332b911806c4b9e235af5bfdc94f97d.Visible = true;
				c43a2d1ff6560b2051d7cf8dfa9309b98.Visible = true;
				c4053b9b7d85ea311db9e2c9a464192fb.Visible = true;
				c86cb42b5f2066de273d56833f0cfcf54.Visible = false;
				c7366ee5636b59024f2e8b9b7ba28fcec.Visible = false;
				c2332b911806c4b9e235af5bfdc94f97d.Items.Clear();
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current Game Time");
				// With the marker, only ": Current Game Time" is offered. Without it, the twelve
				// system date and time entries follow it.
				if(!alreadyGlobal)
				{
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Time");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Date");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Month");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Year");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Hours");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Minutes");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Seconds");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Day of the Week");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System AM or PM");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Month (Month Name)");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Day of the Week (Day Name)");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Timezone");
				}
				break;
				case GameVariable.VarType.VT_NUMBER:
				case GameVariable.VarType.VT_NUMBERARRAY:
				c85ec63372a2560632b32285c85e56156.Visible = true;
				c2332b911806c4b9e235af5bfdc94f97d.Visible = true;
				c43a2d1ff6560b2051d7cf8dfa9309b98.Visible = true;
				c4053b9b7d85ea311db9e2c9a464192fb.Visible = true;
				c86cb42b5f2066de273d56833f0cfcf54.Visible = false;
				c7366ee5636b59024f2e8b9b7ba28fcec.Visible = false;
				c2332b911806c4b9e235af5bfdc94f97d.Items.Clear();
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current Game Time");
				// The same rule applies to numbers: a marked name gets only the game-time entry,
				// without hours, minutes, seconds or milliseconds.
				if(!alreadyGlobal)
				{
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Hours");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Minutes");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Seconds");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Milliseconds");
				}
				break;
				// String variables hide the list and its caption and show
				// c86cb42b5f2066de273d56833f0cfcf54 and c7366ee5636b59024f2e8b9b7ba28fcec instead.
				// No items are cleared, so old entries stay in the hidden list.
				case GameVariable.VarType.VT_STRING:
				case GameVariable.VarType.VT_STRINGARRAY:
				c85ec63372a2560632b32285c85e56156.Visible = false;
				c2332b911806c4b9e235af5bfdc94f97d.Visible = false;
				c43a2d1ff6560b2051d7cf8dfa9309b98.Visible = false;
				c4053b9b7d85ea311db9e2c9a464192fb.Visible = false;
				c86cb42b5f2066de273d56833f0cfcf54.Visible = true;
				c7366ee5636b59024f2e8b9b7ba28fcec.Visible = true;
				break;
			}
			break;
	case Command.CommandType.CT_VARIABLE_SET_WITH_VARIABLE:

			// Unlike CT_SETVARIABLE, this case strips no "{PRE" marker and does not check for a
			// null selection before reading the text.
			GameVariable var2 = this.c54f9a911545745b85ae6f74355697f8b.GetVariableByName(this.c54f9a911545745b85ae6f74355697f8b.PerformTextReplacements(c962ce47954ab1816402cab8d8ab59271.Text, null));
			if(var2 == null) break;
			// Only scalar datetime and number variables are handled. Arrays and strings leave the
			// controls as they were.
			switch(var2.vartype)
			{
				case GameVariable.VarType.VT_DATETIME:
				c85ec63372a2560632b32285c85e56156.Visible = true;
				c2332b911806c4b9e235af5bfdc94f97d.Visible = true;
				c43a2d1ff6560b2051d7cf8dfa9309b98.Visible = true;
				// Both branches here hide c4053b9b7d85ea311db9e2c9a464192fb and show
				// c1ae51f04467ab9b62260d376b5dc5cba, which differs from the CT_SETVARIABLE layout.
				// Unlike CT_SETVARIABLE, the datetime list has no game-time entry.
				c4053b9b7d85ea311db9e2c9a464192fb.Visible = false;
				c1ae51f04467ab9b62260d376b5dc5cba.Visible = true;
				c86cb42b5f2066de273d56833f0cfcf54.Visible = false;
				c7366ee5636b59024f2e8b9b7ba28fcec.Visible = false;
				c2332b911806c4b9e235af5bfdc94f97d.Items.Clear();
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Time");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Date");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Month");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Year");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Hours");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Minutes");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Seconds");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Day of the Week");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System AM or PM");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Month (Month Name)");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Day of the Week (Day Name)");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current System Timezone");
				break;
				case GameVariable.VarType.VT_NUMBER:
				c85ec63372a2560632b32285c85e56156.Visible = true;
				c2332b911806c4b9e235af5bfdc94f97d.Visible = true;
				c43a2d1ff6560b2051d7cf8dfa9309b98.Visible = true;
				c4053b9b7d85ea311db9e2c9a464192fb.Visible = false;
				c1ae51f04467ab9b62260d376b5dc5cba.Visible = true;
				c86cb42b5f2066de273d56833f0cfcf54.Visible = false;
				c7366ee5636b59024f2e8b9b7ba28fcec.Visible = false;
				c2332b911806c4b9e235af5bfdc94f97d.Items.Clear();
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Current Game Time");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Hours");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Minutes");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Seconds");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add(": Milliseconds");
				break;
			}
			break;
	// The caption is only changed for datetime variables. Number and string variables hide the
	// whole value area.
	case Command.CommandType.CT_DISPLAYVARIABLE:
			GameVariable var3 = this.c54f9a911545745b85ae6f74355697f8b.GetVariableByName(this.c54f9a911545745b85ae6f74355697f8b.PerformTextReplacements(c962ce47954ab1816402cab8d8ab59271.Text, null));
			if(var3 == null) break;
			switch(var3.vartype)
			{
				case GameVariable.VarType.VT_DATETIME:
				c85ec63372a2560632b32285c85e56156.Text = "Date Format";
				c85ec63372a2560632b32285c85e56156.Visible = true;
				c2332b911806c4b9e235af5bfdc94f97d.Visible = true;
				c43a2d1ff6560b2051d7cf8dfa9309b98.Visible = false;
				c4053b9b7d85ea311db9e2c9a464192fb.Visible = false;
				c86cb42b5f2066de273d56833f0cfcf54.Visible = false;
				c7366ee5636b59024f2e8b9b7ba28fcec.Visible = false;
				c2332b911806c4b9e235af5bfdc94f97d.Items.Clear();
				// These four format choices are listed as they stand and are not meant to be
				// parsed here.
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add("d/m/yyyy h:mm:ss tt");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add("datetime g???????h:mm A ~ h:mm B ~ h:mm a");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add("DayName MM/dd/yyyy hh:mm tt");
				c2332b911806c4b9e235af5bfdc94f97d.Items.Add("All Formats");
				// The first format is preselected so the list always has a selection once it is
				// shown.
				c2332b911806c4b9e235af5bfdc94f97d.SelectedIndex = 0;
				// The handler is called directly with null sender and args, so it must not depend
				// on either parameter.
				cf473f222f97b40ce274d65e3f12994f0(null, null);
				break;
				case GameVariable.VarType.VT_NUMBER:
				c85ec63372a2560632b32285c85e56156.Visible = false;
				c2332b911806c4b9e235af5bfdc94f97d.Visible = false;
				c43a2d1ff6560b2051d7cf8dfa9309b98.Visible = false;
				c4053b9b7d85ea311db9e2c9a464192fb.Visible = false;
				c86cb42b5f2066de273d56833f0cfcf54.Visible = false;
				c7366ee5636b59024f2e8b9b7ba28fcec.Visible = false;
				break;
				case GameVariable.VarType.VT_STRING:
				c85ec63372a2560632b32285c85e56156.Visible = false;
				c2332b911806c4b9e235af5bfdc94f97d.Visible = false;
				c43a2d1ff6560b2051d7cf8dfa9309b98.Visible = false;
				c4053b9b7d85ea311db9e2c9a464192fb.Visible = false;
				c86cb42b5f2066de273d56833f0cfcf54.Visible = false;
				c7366ee5636b59024f2e8b9b7ba28fcec.Visible = false;
				break;
			}
			break;
	case Command.CommandType.CT_SETROOMACTION:
		{
	c85ec63372a2560632b32285c85e56156.Text = "Action";
	c2332b911806c4b9e235af5bfdc94f97d.Visible = true;
	c85ec63372a2560632b32285c85e56156.Visible = true;
	c2332b911806c4b9e235af5bfdc94f97d.Items.Clear();
	// The room is found by the UniqueID of the selected RoomComboItem, not by its text. If no room
	// is found, the list is left empty.
	Room r = this.c54f9a911545745b85ae6f74355697f8b.GetRoomByID(((RoomComboItem)this.c962ce47954ab1816402cab8d8ab59271.SelectedItem).UniqueID);
			if(r != null)
			{
				for (int actionIndex = 0; actionIndex < r.Actions.Count; actionIndex++)
				{
					Action currentRoomAction = ( Action ) r.Actions[actionIndex];
				this.c2332b911806c4b9e235af5bfdc94f97d.Items.Add(currentRoomAction.name + " (true)");
				this.c2332b911806c4b9e235af5bfdc94f97d.Items.Add(currentRoomAction.name + " (false)");
				}
			}
			break;
		}
	case Command.CommandType.CT_SETEXIT:
		// The list is passed by ref together with the selected room's UniqueID. Filling it, and
		// any visibility changes, are left to c6f2dc844180cf7f055c8a4e1c61e7d18.
		c6f2dc844180cf7f055c8a4e1c61e7d18(ref c2332b911806c4b9e235af5bfdc94f97d, ((RoomComboItem)this.c962ce47954ab1816402cab8d8ab59271.SelectedItem).UniqueID);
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
        /// Copies the checked state of c602cc87b31944701be94229b41e8bb82 onto the current action
        /// each time the check changes.
        /// </summary>
        private void rbFailOnFirst_CheckedChanged(object sender, EventArgs e)
        {
			// When no action is current, the change is ignored and nothing is recorded.
			Action currentAction = this.c48d5625ef051338905ddc110c05a3e45();

			if (currentAction != null)
			{
				currentAction.bConditionFailOnFirst = c602cc87b31944701be94229b41e8bb82.Checked;
			}
        }

	/// <summary>
	/// Sets the current action's InputType from whichever input-type radio button is checked.
	/// </summary>
	private void rbInputType_CheckedChanged(object sender, EventArgs e)
	{
		Action currentAction = this.c48d5625ef051338905ddc110c05a3e45();
			if(currentAction != null)
			{
				// The buttons are tested in a fixed order, and the first checked one wins. If none
				// is checked, InputType keeps its previous value.
				if(cc931d55a79f75a3ad8eeff54cc492876.Checked)
					currentAction.InputType = Action.ActionInputType.None;
				else if(c1a3979b2807ce107cbb855fb8ff7202b.Checked)
					currentAction.InputType =  Action.ActionInputType.Character;
				else if(c602fc3992403e5cdad0409e1900aed07.Checked)
					currentAction.InputType = Action.ActionInputType.ObjectOrCharacter;
				else if(c789be2065ed12ebb629dcfca687809c5.Checked)
					currentAction.InputType = Action.ActionInputType.Text;
				else if(c4f77bfbc101bbe9d822a90c9ec242f9b.Checked)
					currentAction.InputType = Action.ActionInputType.Object;
				else if(ce71e85e952218edc33bda5326c37ed93.Checked)
					currentAction.InputType = Action.ActionInputType.Custom;
				else if(c8af24b3132c3f9bc521cb9cccc12a224.Checked)
					currentAction.InputType = Action.ActionInputType.Inventory;
			}

	}
        #endregion
    }

}
