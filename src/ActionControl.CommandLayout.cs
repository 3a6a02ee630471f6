/*
 * Sets up the command editor's step controls for whichever command type is picked in
 * cbCommandStep1. It first hides the input-dialog controls and the step-4 pick list, then one
 * switch case per type sets every label text, shows or hides each step row and fills the pick
 * lists through the Fill* helpers. Some cases add extra entries at the top of a list after filling
 * it, such as "yourself", "current room", "VOID" or a blank. The shared state it reads is CurrentGame,
 * strObjName, objPageType, tvActionsConditions and the current text of txtCommandStep4 and
 * txtCommandText. Because some layouts depend on that text, the boxes must already hold the
 * command's values when this runs.
 */
#region Using Directives

using System;
using System.Data;
using System.Windows.Forms;


#endregion

namespace Rags
{
	/// <summary>
	/// Summary description for ActionControl.
	/// </summary>
	public sealed partial class ActionControl : System.Windows.Forms.UserControl
	{
		#region command condition event handlers
		#region CommandConditionComboSelectedIndexChanged
		/// <summary>
		/// Turns the chosen command type into a control layout. It reads the selection in
		/// cbCommandStep1, clears the few controls that most types never use, and lets the matching
		/// case decide everything else. The other Fill* methods supply each pick list, so the
		/// choices a step offers come from CurrentGame at the moment of the call.
		/// </summary>
		void CommandConditionComboSelectedIndexChanged()
		{
			#region get out if there's no selection
			// With nothing selected there is no type to lay out, so the controls keep their
			// current state and the cast below is never reached.
			if (cbCommandStep1.SelectedItem == null) { return; }
			#endregion
			#region make all controls invisible
			// Only these six controls are reset for every type. The step-2 and step-3 rows,
			// txtCommandStep4 and the command-text row are left as they are, so each case must set
			// their visibility itself. A type with no case below gets only this reset and keeps
			// whatever the previous type showed.
			lblInputCaption.Visible = false;
			txtInputCaption.Visible = false;
			lblInputPrompt.Visible = false;
			txtInputPrompt.Visible = false;
			lblInputHint.Visible = false;
			cbCommandStep4.Visible = false;
			#endregion
			// The selected item must be a CommandConditionComboItem, otherwise the cast throws
			// InvalidCastException. Its ctindex field carries the command type that drives the
			// switch.
			Command.CommandType theCommandType = ((CommandConditionComboItem)cbCommandStep1.SelectedItem).ctindex;
			#region switch
			// Each case follows the same scheme: set the row captions, show or hide the step 2, 3
			// and 4 rows and the command-text row, then fill the visible pick lists.
			// cbCommandStep4 and txtCommandStep4 share the caption lblCommandStep4, so a case
			// shows at most one of them under that caption.
			switch (theCommandType)
			{
				#region get random group
				// The container list comes from GetRoomGroups and the count list from
				// PopulateVariablesNumbers. The command-text row and step 4 are hidden and their
				// captions blanked.
				case Command.CommandType.CT_ITEM_GETRANDOMGROUP:
					lblCommandStep2.Text = "Container:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					GetRoomGroups(ref cbCommandStep2);
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandStep3.Text = "count";
					PopulateVariablesNumbers(ref cbCommandStep3);
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					break;
				#endregion
				#region mm action
				// Same layout as the item random group above, but step 3 is captioned "percentage"
				// and is filled by PopulateVariablesNumbers, as the count list is.
				case Command.CommandType.CT_MM_GETRANDOMGROUP:
					lblCommandStep2.Text = "Container:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					GetRoomGroups(ref cbCommandStep2);
					PopulateVariablesNumbers(ref cbCommandStep3);
					lblCommandStep3.Text = "percentage";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					break;
				#endregion
				#region cancel action
				// Needs no arguments, so every step row and the command-text row are hidden and
				// their captions blanked.
				case Command.CommandType.CT_CANCELMOVE:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = false;
					cbCommandStep2.Visible = false;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					break;
				#endregion
				#region loop break
				// Same all-hidden layout as cancel move: the command takes no parameters in this
				// editor.
				case Command.CommandType.CT_LOOP_BREAK:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = false;
					cbCommandStep2.Visible = false;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					break;
				#endregion
				#region clear custom choices
				// Step 2 is emptied and then refilled by FillActiveChoicesCombo, so it lists only
				// the choices that helper supplies. There is no free-text row for this type.
				case Command.CommandType.CT_ACTION_CLEAR_CUSTOMCHOICE:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					cbCommandStep2.Items.Clear();
					FillActiveChoicesCombo(ref cbCommandStep2);
					break;
				#endregion
				#region add custom choices
				// Like clearing custom choices, but the command-text row is shown with a blank
				// caption so the text of the new choice can be typed next to the picked entry.
				case Command.CommandType.CT_ACTION_ADD_CUSTOMCHOICE:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = true;
					txtCommandText.Visible = true;
					cbCommandStep2.Items.Clear();
					FillActiveChoicesCombo(ref cbCommandStep2);
					break;
				#endregion
				#region add and remove layer
				// Add and remove share one layout. Step 2 is cleared before filling, and both step
				// 2 and step 3 are filled by GetPictureNames, so the "layer #:" list offers the
				// same image entries as the image list.
				case Command.CommandType.CT_LAYEREDIMAGE_ADD:
				case Command.CommandType.CT_LAYEREDIMAGE_REMOVE:
					lblCommandStep2.Text = "image:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "layer #:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					cbCommandStep2.Items.Clear();
					GetPictureNames(ref cbCommandStep2);
					GetPictureNames(ref cbCommandStep3);
					break;
				#endregion
				#region replace layer
				// This is one of the few cases that shows cbCommandStep4, which the reset hid. Its
				// caption becomes "replace with:" while txtCommandStep4 is hidden, and all three
				// lists are filled from GetPictureNames.
				case Command.CommandType.CT_LAYEREDIMAGE_REPLACE:
					lblCommandStep2.Text = "image:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "layer #:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					cbCommandStep4.Visible = true;
					lblCommandStep4.Visible = true;
					lblCommandStep4.Text = "replace with:";
					txtCommandStep4.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					cbCommandStep2.Items.Clear();
					GetPictureNames(ref cbCommandStep2);
					GetPictureNames(ref cbCommandStep3);
					GetPictureNames(ref cbCommandStep4);
					break;
				#endregion
				#region clear layered image
				// Only the step-2 list is visible. The "layer #:" caption is still written to
				// lblCommandStep3, but that row stays hidden.
				case Command.CommandType.CT_LAYEREDIMAGE_CLEAR:
					lblCommandStep2.Text = "room:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "layer #:";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					cbCommandStep2.Items.Clear();
					GetPictureNames(ref cbCommandStep2);
					break;
				#endregion
				#region make item visible
				// Step 2 lists items from GetRoomObjList, and step 3 is rebuilt with a
				// fixed two-entry visibility list.
				case Command.CommandType.CT_ITEM_SET_VISIBILITY:
					lblCommandStep2.Text = "item:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "is visible:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					cbCommandStep2.Items.Clear();
					GetRoomObjList(ref cbCommandStep2);
					// On a settings page a "yourself" entry carrying GameObject.SelfObjectGuid
					// goes in at index 0, so it appears above every filled item and shifts the
					// real items down by one.
					if (objPageType == ActionControl.PageType.SETTINGSPAGE)
					{
						cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
					}
					// After the clear the entries land at fixed positions: "no" at index 0 and
					// "yes" at index 1.
					cbCommandStep3.Items.Clear();
					cbCommandStep3.Items.Add("no");
					cbCommandStep3.Items.Add("yes");
					break;
				#endregion
				#region item layered state wear
				// Wearing a layered item needs only the item. Step 2 is filled by
				// GetWearableObjs without an explicit Clear here, and the caption texts of
				// step 4 and the command-text row are not rewritten.
				case Command.CommandType.CT_ITEM_LAYERED_WEAR:
					lblCommandStep2.Text = "item:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetWearableObjs(ref cbCommandStep2);
					// The && stops at the page test, so GetObjectByName is only called on a
					// settings page. "yourself" is then offered only when the object found for
					// strObjName has bWearable set.
					if (objPageType == ActionControl.PageType.SETTINGSPAGE && CurrentGame.GetObjectByName(strObjName).bWearable)
					{
						cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
					}
					break;
				#endregion
				#region item layered state remove
				// Mirrors the wear case exactly: the same wearable list, and the same
				// settings-page "yourself" entry that depends on bWearable.
				case Command.CommandType.CT_ITEM_LAYERED_REMOVE:
					lblCommandStep2.Text = "item:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetWearableObjs(ref cbCommandStep2);
					if (objPageType == ActionControl.PageType.SETTINGSPAGE && CurrentGame.GetObjectByName(strObjName).bWearable)
					{
						cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
					}
					break;
				#endregion
				#region move for each loop
				// Both lists are cleared and filled by GetRoomContainerList, so the source and
				// destination offer the same containers in the same order.
				case Command.CommandType.CT_ITEMS_MOVE_CONTAINER_TO_CONTAINER:
					lblCommandStep2.Text = "source container:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "destination container:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					cbCommandStep2.Items.Clear();
					cbCommandStep3.Items.Clear();
					GetRoomContainerList(ref cbCommandStep2);
					GetRoomContainerList(ref cbCommandStep3);
					if (objPageType == ActionControl.PageType.SETTINGSPAGE)
					{
						// On a settings page the object named by strObjName is looked up once.
						// Only if it exists and is a container does "yourself" go to index 0 of
						// both lists, which keeps the two lists aligned index for index.
						GameObject theObj = CurrentGame.GetObjectByName(strObjName);
						if (theObj != null && theObj.bContainer)
						{
							cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
							cbCommandStep3.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
						}
					}
					break;
				#endregion
				#region create random number from interval
				// Only the minimum row is shown. Step 2 is cleared and filled with
				// PopulateVariablesNumbers, while step 3 and step 4 stay hidden.
				case Command.CommandType.CT_VARIABLE_SET_RANDOMLY:
					lblCommandStep2.Text = "minimum:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					cbCommandStep2.Items.Clear();
					PopulateVariablesNumbers(ref cbCommandStep2);
					break;
				#endregion
				#region remove custom choices
				// Same choice list as the add and clear cases, but the command-text row is shown
				// with the caption "text:".
				case Command.CommandType.CT_ACTION_REMOVE_CUSTOMCHOICE:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Text = "text:";
					lblCommandText.Visible = true;
					txtCommandText.Visible = true;
					cbCommandStep2.Items.Clear();
					FillActiveChoicesCombo(ref cbCommandStep2);
					break;
				#endregion
				#region set player desc
				// Only the command-text row is shown. No caption text is written in this case, so
				// the labels keep whatever text the previously shown type left in them.
				case Command.CommandType.CT_SETPLAYERDESC:
					lblCommandStep2.Visible = false;
					cbCommandStep2.Visible = false;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					lblCommandText.Visible = true;
					txtCommandText.Visible = true;
					break;
				#endregion
				#region set player name
				// The name is typed into txtCommandStep4 under the caption "text" rather than into
				// the command-text row, which stays hidden.
				case Command.CommandType.CT_SETPLAYERNAME:
					lblCommandStep2.Visible = false;
					cbCommandStep2.Visible = false;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = true;
					lblCommandStep4.Text = "text";
					txtCommandStep4.Visible = true;
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					break;
				#endregion
				#region set player gender
				// Step 2 is rebuilt as a fixed list: after the clear, "male" is index 0, "female"
				// index 1 and "neuter" index 2.
				case Command.CommandType.CT_SETPLAYERGENDER:
					lblCommandStep2.Text = "gender:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					cbCommandStep2.Items.Clear();
					cbCommandStep2.Items.Add("male");
					cbCommandStep2.Items.Add("female");
					cbCommandStep2.Items.Add("neuter");
					break;
				#endregion
				#region char set gender
				// The characters come from GetCharacterList. Step 3 is rebuilt with the same
				// three genders in the same order as the player gender case, so index 0 is "male"
				// and index 2 is "neuter".
				case Command.CommandType.CT_CHAR_SET_GENDER:
					lblCommandStep2.Text = "character:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = true;
					lblCommandStep3.Text = "gender:";
					cbCommandStep3.Visible = true;
					lblCommandStep4.Visible = false;
					lblCommandStep4.Text = "";
					txtCommandStep4.Visible = false;
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					GetCharacterList(ref cbCommandStep2);
					cbCommandStep3.Items.Clear();
					cbCommandStep3.Items.Add("male");
					cbCommandStep3.Items.Add("female");
					cbCommandStep3.Items.Add("neuter");
					break;
				#endregion
				#region char set name
				// A character plus the typed name in txtCommandStep4. The step-3 caption is set to
				// "gender:" but that row stays hidden.
				case Command.CommandType.CT_CHAR_SET_NAME:
					lblCommandStep2.Text = "character:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					lblCommandStep3.Text = "gender:";
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = true;
					lblCommandStep4.Text = "text";
					txtCommandStep4.Visible = true;
					GetCharacterList(ref cbCommandStep2);
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					break;
				#endregion
				#region room set name override
				// Same layout as setting a character name, with GetRoomList supplying the
				// rooms. No "current room" entry is added in this case.
				case Command.CommandType.CT_ROOM_SET_NAME_OVERRIDE:
					lblCommandStep2.Text = "room:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					lblCommandStep3.Text = "gender:";
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = true;
					lblCommandStep4.Text = "text";
					txtCommandStep4.Visible = true;
					GetRoomList(ref cbCommandStep2);
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					break;
				#endregion
				#region item set name override
				// The item list comes from GetRoomObjList with no "yourself" entry, even
				// on a settings page, unlike the other item cases here.
				case Command.CommandType.CT_ITEM_SET_NAME_OVERRIDE:
					lblCommandStep2.Text = "item:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					lblCommandStep3.Text = "gender:";
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = true;
					lblCommandStep4.Text = "text";
					txtCommandStep4.Visible = true;
					GetRoomObjList(ref cbCommandStep2);
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					break;
				#endregion
				#region pausegame
				// Every row is hidden and no caption text is written, so hidden labels keep their
				// earlier text.
				case Command.CommandType.CT_PAUSEGAME:
					lblCommandStep2.Visible = false;
					cbCommandStep2.Visible = false;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					break;
				#endregion
				#region executetimer
				// Only the timer row is shown. Step 3 is still cleared and given "and continue" at
				// index 0 and "and wait" at index 1, but it stays hidden under its "minutes:"
				// caption.
				case Command.CommandType.CT_EXECUTETIMER:
					lblCommandStep2.Text = "timer:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "minutes:";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetTimerList(ref cbCommandStep2);
					cbCommandStep3.Items.Clear();
					cbCommandStep3.Items.Add("and continue");
					cbCommandStep3.Items.Add("and wait");
					break;
				#endregion
				#region resettimer
				// Identical to the execute-timer layout: a visible timer list and a hidden step 3
				// that still gets the two fixed entries.
				case Command.CommandType.CT_RESETTIMER:
					lblCommandStep2.Text = "timer:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "minutes:";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetTimerList(ref cbCommandStep2);
					cbCommandStep3.Items.Clear();
					cbCommandStep3.Items.Add("and continue");
					cbCommandStep3.Items.Add("and wait");
					break;
				
				#endregion
				#region settimer
				// Unlike execute and reset, step 3 is visible here under "minutes:", offering the
				// same two fixed entries.
				case Command.CommandType.CT_SETTIMER:
					lblCommandStep2.Text = "timer:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "minutes:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetTimerList(ref cbCommandStep2);
					cbCommandStep3.Items.Clear();
					cbCommandStep3.Items.Add("and continue");
					cbCommandStep3.Items.Add("and wait");
					break;
				#endregion
				#region set variable by input
				// This is the only case that shows the input caption, prompt and hint controls,
				// which the reset hid. Step 2 is a fixed list of value kinds, step 3 comes from
				// GetRoomGroups captioned "field name:", and step 4 is the default-value text
				// box.
				case Command.CommandType.CT_SETVARIABLEBYINPUT:
					lblInputCaption.Visible = true;
					txtInputCaption.Visible = true;
					lblInputPrompt.Visible = true;
					txtInputPrompt.Visible = true;
					lblInputHint.Visible = true;
					lblCommandStep2.Text = "variable:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "field name:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = true;
					txtCommandStep4.Visible = true;
					lblCommandStep4.Text = "default value:";
					cbCommandStep2.Items.Clear();
					// Items.Add returns the new entry's index. Right after the clear that is 0 for
					// "text", so the six kinds sit at indices 0 to 5 in the order added, and sv is
					// not read again in this method.
					int sv = cbCommandStep2.Items.Add("text");
					cbCommandStep2.Items.Add("number");
					cbCommandStep2.Items.Add("time");
					cbCommandStep2.Items.Add("text list");
					cbCommandStep2.Items.Add("number list");
					cbCommandStep2.Items.Add("time list");
					GetRoomGroups(ref cbCommandStep3);
					break;
				#endregion
				#region change description
				// The character list plus the command-text row for the new description. No caption
				// text is written for that row here.
				case Command.CommandType.CT_SETCHARDESC:
					lblCommandStep2.Text = "character:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Visible = true;
					txtCommandText.Visible = true;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetCharacterList(ref cbCommandStep2);
					break;
				#endregion
				#region room description
				// GetRoomList fills the list first. A "current room" entry carrying
				// Room.CurrentRoomGuid is then inserted at index 0, so it comes before every real
				// room.
				case Command.CommandType.CT_SETROOMDESCRIPTION:
					lblCommandStep2.Text = "room:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Visible = true;
					lblCommandText.Text = "text:";
					txtCommandText.Visible = true;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomList(ref cbCommandStep2);
					RoomComboItem currentRoom = new RoomComboItem();
					currentRoom.UniqueID = Room.CurrentRoomGuid;
					currentRoom.RoomName = "current room";
					cbCommandStep2.Items.Insert(0, currentRoom);
					break;
				#endregion
				#region display room description
				// Step 2 gets the rooms with "current room" on top. The "text:" caption is
				// written, but the command-text row stays hidden.
				case Command.CommandType.CT_DISPLAYROOMDESCRIPTION:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Visible = false;
					lblCommandText.Text = "text:";
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomList(ref cbCommandStep2);
					RoomComboItem descriptionRoom = new RoomComboItem();
					descriptionRoom.UniqueID = Room.CurrentRoomGuid;
					descriptionRoom.RoomName = "current room";
					cbCommandStep2.Items.Insert(0, descriptionRoom);
					break;
				#endregion
				#region display room picture
				// Same room list as displaying a room description, with "current room" inserted at
				// index 0 after the fill.
				case Command.CommandType.CT_DISPLAYROOMPICTURE:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Visible = false;
					lblCommandText.Text = "text:";
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomList(ref cbCommandStep2);
					RoomComboItem pictureRoom = new RoomComboItem();
					pictureRoom.UniqueID = Room.CurrentRoomGuid;
					pictureRoom.RoomName = "current room";
					cbCommandStep2.Items.Insert(0, pictureRoom);
					break;
				#endregion
				#region set item description
				// The item list plus the command-text row. On a settings page "yourself" goes to
				// index 0 ahead of the filled items.
				case Command.CommandType.CT_SETITEMDESC:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Visible = true;
					txtCommandText.Visible = true;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomObjList(ref cbCommandStep2);
					if (objPageType == ActionControl.PageType.SETTINGSPAGE)
					{
						cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
					}
					break;
				#endregion
				#region set variable with room property value
				// The first of five cases with one shape: PopulateVariablesAll fills step 2
				// and a property list fills step 3. Only the step-3 source differs between them:
				// rooms, characters, timers, variables, items or the player.
				case Command.CommandType.CT_VARIABLE_SET_WITH_ROOMPROPERTYVALUE:
					lblCommandStep2.Text = "";
					lblCommandStep3.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					cbCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					PopulateVariablesAll(ref cbCommandStep2);
					GetRoomCustomPropertyNamesOnly(ref cbCommandStep3);
					break;
				#endregion
				#region set variable with character property value
				// Same shape, with GetCharacterCustomPropertyNamesOnly supplying the step-3 list.
				case Command.CommandType.CT_VARIABLE_SET_WITH_CHARPROPERTYVALUE:
					lblCommandStep2.Text = "";
					lblCommandStep3.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					cbCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					PopulateVariablesAll(ref cbCommandStep2);
					GetCharacterCustomPropertyNamesOnly(ref cbCommandStep3);
					break;
				#endregion
				#region set variable with timer property value
				// Same shape, with GetTimerCustomPropertyNamesOnly supplying the step-3 list.
				case Command.CommandType.CT_VARIABLE_SET_WITH_TIMERPROPERTYVALUE:
					lblCommandStep2.Text = "";
					lblCommandStep3.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					cbCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					PopulateVariablesAll(ref cbCommandStep2);
					GetTimerCustomPropertyNamesOnly(ref cbCommandStep3);
					break;
				#endregion
				#region set variable with variable property value
				// Same shape, with GetVariableCustomPropertyNamesOnly supplying the step-3 list.
				case Command.CommandType.CT_VARIABLE_SET_WITH_VARIABLEPROPERTYVALUE:
					lblCommandStep2.Text = "";
					lblCommandStep3.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					cbCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					PopulateVariablesAll(ref cbCommandStep2);
					GetVariableCustomPropertyNamesOnly(ref cbCommandStep3);
					break;
				#endregion
				#region set variable with item property value
				// Same shape, with PopulateCustomPropertiesScriptedObjects supplying the step-3 list.
				case Command.CommandType.CT_VARIABLE_SET_WITH_ITEMPROPERTYVALUE:
					lblCommandStep2.Text = "";
					lblCommandStep3.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					cbCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					PopulateVariablesAll(ref cbCommandStep2);
					PopulateCustomPropertiesScriptedObjects(ref cbCommandStep3);
					break;
				#endregion
				#region set variable with player property value
				// Same shape, with PopulateCustomPropertiesPlayer supplying the step-3 list.
				case Command.CommandType.CT_VARIABLE_SET_WITH_PLAYERPROPERTYVALUE:
					lblCommandStep2.Text = "";
					lblCommandStep3.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					cbCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					PopulateVariablesAll(ref cbCommandStep2);
					PopulateCustomPropertiesPlayer(ref cbCommandStep3);
					break;
				#endregion
				#region set variable with variable
				// Step 4 here is cbCommandStep4, not the text box. It is captioned "minimum:" and
				// later given the stored part-4 value of the command selected in the tree.
				case Command.CommandType.CT_VARIABLE_SET_WITH_VARIABLE:
					lblCommandStep2.Text = "";
					lblCommandStep3.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep4.Text = "minimum:";
					// The layout follows whatever txtCommandStep4 holds now. With non-blank text
					// the step-3 row and the step-4 combo are shown. With blank or whitespace-only
					// text, step 3 and 4 are hidden and the command-text row is shown only if
					// txtCommandText has non-blank text.
					if (txtCommandStep4.Text.Trim() != "")
					{
						lblCommandStep3.Visible = true;
						cbCommandStep3.Visible = true;
						lblCommandText.Text = "";
						lblCommandText.Visible = false;
						txtCommandText.Visible = false;
						lblCommandStep4.Visible = true;
						cbCommandStep4.Visible = true;
						txtCommandStep4.Visible = false;
					}
					else
					{
						lblCommandStep3.Visible = false;
						cbCommandStep3.Visible = false;
						lblCommandText.Text = "";
						if (txtCommandText.Text.Trim() != "")
						{
							lblCommandText.Visible = true;
							txtCommandText.Visible = true;
						}
						else
						{
							lblCommandText.Visible = false;
							txtCommandText.Visible = false;
						}
						lblCommandStep4.Visible = false;
						txtCommandStep4.Visible = false;
					}
					// The lists are filled after the visibility is settled. cbCommandStep4 is
					// filled with decimal numbers even when its row was just hidden.
					PopulateVariablesAll(ref cbCommandStep2);
					PopulateVariablesNumbers(ref cbCommandStep4);
					// This needs a selected node in tvActionsConditions. "as" yields null when the
					// node's Tag is not a Command, and then the copy below is skipped.
					Command theCommand = tvActionsConditions.SelectedNode.Tag as Command;
					if (theCommand != null)
					{
						// The stored part 4 is written after the decimal fill, so the box ends up
						// showing the command's own value, such as "10", instead of whatever the
						// fill left.
						cbCommandStep4.Text = theCommand.CommandPart4;
					}
					break;
				#endregion
				#region set variable
				// Plain and JavaScript variable assignments share this layout. Only the content of
				// the step-2 list differs, as shown below.
				case Command.CommandType.CT_SETVARIABLE:
				case Command.CommandType.CT_VARIABLE_SET_JAVASCRIPT:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					lblCommandStep4.Text = "";
					cbCommandStep2.Visible = true;
					// Example: if txtCommandStep4 holds "  5 ", Trim gives "5" and both step 3 and
					// the step-4 text box are shown. If it holds "   ", the else branch runs and
					// shows the command-text row only when txtCommandText has non-blank text.
					if (txtCommandStep4.Text.Trim() != "")
					{
						lblCommandStep3.Visible = true;
						cbCommandStep3.Visible = true;
						lblCommandText.Text = "";
						lblCommandText.Visible = false;
						txtCommandText.Visible = false;
						lblCommandStep4.Visible = true;
						txtCommandStep4.Visible = true;
					}
					else
					{
						lblCommandStep3.Visible = false;
						cbCommandStep3.Visible = false;
						lblCommandText.Text = "";
						if (txtCommandText.Text.Trim() != "")
						{
							lblCommandText.Visible = true;
							txtCommandText.Visible = true;
						}
						else
						{
							lblCommandText.Visible = false;
							txtCommandText.Visible = false;
						}
						lblCommandStep4.Visible = false;
						txtCommandStep4.Visible = false;
					}
					// PopulateVariablesAll supplies the base list for both types, and the JavaScript
					// type appends to it.
					PopulateVariablesAll(ref cbCommandStep2);
					// Only the JavaScript type appends the number, text and date-time list
					// variables, after the filled entries. For example, with one VT_NUMBERARRAY
					// named "scores" the list ends with "scores".
					if (theCommandType == Command.CommandType.CT_VARIABLE_SET_JAVASCRIPT)
					{
						foreach (GameVariable theVar in CurrentGame.VariableList)
						{
							if (theVar.vartype == GameVariable.VarType.VT_NUMBERARRAY ||
								theVar.vartype == GameVariable.VarType.VT_STRINGARRAY ||
								theVar.vartype == GameVariable.VarType.VT_DATETIMEARRAY)
							{
								// Concatenating with "" turns varname into a string, and a null
								// varname becomes an empty entry rather than a null item.
								cbCommandStep2.Items.Add("" + theVar.varname);
							}
						}
					}
					break;
				#endregion
				#region room set custom property
				// Same part-4-driven layout as the variable case, with GetRoomCustomPropertyNamesOnly
				// supplying step 2. The plain and JavaScript variants look the same.
				case Command.CommandType.CT_ROOM_SET_CUSTOM_PROPERTY:
				case Command.CommandType.CT_ROOM_SET_CUSTOM_PROPERTY_JS:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					lblCommandStep4.Text = "";
					cbCommandStep2.Visible = true;
					if (txtCommandStep4.Text.Trim() != "")
					{
						lblCommandStep3.Visible = true;
						cbCommandStep3.Visible = true;
						lblCommandText.Text = "";
						lblCommandText.Visible = false;
						txtCommandText.Visible = false;
						lblCommandStep4.Visible = true;
						txtCommandStep4.Visible = true;
					}
					else
					{
						lblCommandStep3.Visible = false;
						cbCommandStep3.Visible = false;
						lblCommandText.Text = "";
						if (txtCommandText.Text.Trim() != "")
						{
							lblCommandText.Visible = true;
							txtCommandText.Visible = true;
						}
						else
						{
							lblCommandText.Visible = false;
							txtCommandText.Visible = false;
						}
						lblCommandStep4.Visible = false;
						txtCommandStep4.Visible = false;
					}
					GetRoomCustomPropertyNamesOnly(ref cbCommandStep2);
					break;
				#endregion
				#region timer set custom property
				// Same layout rules as the room property case, with the timer's custom properties
				// from GetTimerCustomPropertyNamesOnly in step 2.
				case Command.CommandType.CT_TIMER_SET_CUSTOM_PROPERTY:
				case Command.CommandType.CT_TIMER_SET_CUSTOM_PROPERTY_JS:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					lblCommandStep4.Text = "";
					cbCommandStep2.Visible = true;
					if (txtCommandStep4.Text.Trim() != "")
					{
						lblCommandStep3.Visible = true;
						cbCommandStep3.Visible = true;
						lblCommandText.Text = "";
						lblCommandText.Visible = false;
						txtCommandText.Visible = false;
						lblCommandStep4.Visible = true;
						txtCommandStep4.Visible = true;
					}
					else
					{
						lblCommandStep3.Visible = false;
						cbCommandStep3.Visible = false;
						lblCommandText.Text = "";
						if (txtCommandText.Text.Trim() != "")
						{
							lblCommandText.Visible = true;
							txtCommandText.Visible = true;
						}
						else
						{
							lblCommandText.Visible = false;
							txtCommandText.Visible = false;
						}
						lblCommandStep4.Visible = false;
						txtCommandStep4.Visible = false;
					}
					GetTimerCustomPropertyNamesOnly(ref cbCommandStep2);
					break;
				#endregion
				#region variable set custom property
				// Same layout rules again, with variable custom properties from
				// GetVariableCustomPropertyNamesOnly in step 2.
				case Command.CommandType.CT_VARIABLE_SET_CUSTOM_PROPERTY:
				case Command.CommandType.CT_VARIABLE_SET_CUSTOM_PROPERTY_JS:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					lblCommandStep4.Text = "";
					cbCommandStep2.Visible = true;
					if (txtCommandStep4.Text.Trim() != "")
					{
						lblCommandStep3.Visible = true;
						cbCommandStep3.Visible = true;
						lblCommandText.Text = "";
						lblCommandText.Visible = false;
						txtCommandText.Visible = false;
						lblCommandStep4.Visible = true;
						txtCommandStep4.Visible = true;
					}
					else
					{
						lblCommandStep3.Visible = false;
						cbCommandStep3.Visible = false;
						lblCommandText.Text = "";
						if (txtCommandText.Text.Trim() != "")
						{
							lblCommandText.Visible = true;
							txtCommandText.Visible = true;
						}
						else
						{
							lblCommandText.Visible = false;
							txtCommandText.Visible = false;
						}
						lblCommandStep4.Visible = false;
						txtCommandStep4.Visible = false;
					}
					GetVariableCustomPropertyNamesOnly(ref cbCommandStep2);
					break;
				#endregion
				#region character set custom property
				// Same layout rules, with character custom properties from GetCharacterCustomPropertyNamesOnly
				// in step 2.
				case Command.CommandType.CT_CHAR_SET_CUSTOM_PROPERTY:
				case Command.CommandType.CT_CHAR_SET_CUSTOM_PROPERTY_JS:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					lblCommandStep4.Text = "";
					cbCommandStep2.Visible = true;
					if (txtCommandStep4.Text.Trim() != "")
					{
						lblCommandStep3.Visible = true;
						cbCommandStep3.Visible = true;
						lblCommandText.Text = "";
						lblCommandText.Visible = false;
						txtCommandText.Visible = false;
						lblCommandStep4.Visible = true;
						txtCommandStep4.Visible = true;
					}
					else
					{
						lblCommandStep3.Visible = false;
						cbCommandStep3.Visible = false;
						lblCommandText.Text = "";
						if (txtCommandText.Text.Trim() != "")
						{
							lblCommandText.Visible = true;
							txtCommandText.Visible = true;
						}
						else
						{
							lblCommandText.Visible = false;
							txtCommandText.Visible = false;
						}
						lblCommandStep4.Visible = false;
						txtCommandStep4.Visible = false;
					}
					GetCharacterCustomPropertyNamesOnly(ref cbCommandStep2);
					break;
				#endregion
				#region item set custom property
				// Unlike the other custom-property cases, this one does not look at
				// txtCommandStep4. Step 3 and the step-4 text box are always shown and the
				// command-text row is always hidden.
				case Command.CommandType.CT_ITEM_SET_CUSTOM_PROPERTY:
				case Command.CommandType.CT_ITEM_SET_CUSTOM_PROPERTY_JS:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					lblCommandStep4.Text = "";
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = true;
					txtCommandStep4.Visible = true;
					PopulateCustomPropertiesScriptedObjects(ref cbCommandStep2);
					break;
				#endregion
				#region player set custom property
				// Same part-4-driven layout as the room, timer, variable and character cases, with
				// player properties from PopulateCustomPropertiesPlayer.
				case Command.CommandType.CT_PLAYER_SET_CUSTOM_PROPERTY:
				case Command.CommandType.CT_PLAYER_SET_CUSTOM_PROPERTY_JS:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					lblCommandStep4.Text = "";
					cbCommandStep2.Visible = true;
					if (txtCommandStep4.Text.Trim() != "")
					{
						lblCommandStep3.Visible = true;
						cbCommandStep3.Visible = true;
						lblCommandText.Text = "";
						lblCommandText.Visible = false;
						txtCommandText.Visible = false;
						lblCommandStep4.Visible = true;
						txtCommandStep4.Visible = true;
					}
					else
					{
						lblCommandStep3.Visible = false;
						cbCommandStep3.Visible = false;
						lblCommandText.Text = "";
						if (txtCommandText.Text.Trim() != "")
						{
							lblCommandText.Visible = true;
							txtCommandText.Visible = true;
						}
						else
						{
							lblCommandText.Visible = false;
							txtCommandText.Visible = false;
						}
						lblCommandStep4.Visible = false;
						txtCommandStep4.Visible = false;
					}
					PopulateCustomPropertiesPlayer(ref cbCommandStep2);
					break;
				#endregion
				#region import variable
				// Every row is hidden, yet PopulateVariablesAll still fills the hidden step-2 list.
				case Command.CommandType.CT_IMPORTVARIABLE:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = false;
					cbCommandStep2.Visible = false;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					PopulateVariablesAll(ref cbCommandStep2);
					break;
				#endregion
				#region export variable
				// Only step 2 is shown, filled by PopulateVariablesNamesOnly instead of the general
				// variable list.
				case Command.CommandType.CT_EXPORTVARIABLE:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					PopulateVariablesNamesOnly(ref cbCommandStep2);
					break;
				#endregion
				#region display text
				// Debug text and display text share one layout: just the command-text row, with a
				// blank caption.
				case Command.CommandType.CT_DEBUGTEXT:
				case Command.CommandType.CT_DISPLAYTEXT:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = false;
					cbCommandStep2.Visible = false;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = true;
					txtCommandText.Visible = true;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					break;
				#endregion
				#region comment
				// Same single text row as display text.
				case Command.CommandType.CT_COMMENT:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = false;
					cbCommandStep2.Visible = false;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = true;
					txtCommandText.Visible = true;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					break;
				#endregion
				#region display player description
				// Nothing to choose: every row and caption is hidden or blanked.
				case Command.CommandType.CT_DISPLAYPLAYERDESC:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = false;
					cbCommandStep2.Visible = false;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					break;
				#endregion
				#region display item description
				// The item list, with "yourself" at index 0 on a settings page. There is no text
				// row.
				case Command.CommandType.CT_DISPLAYITEMDESC:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomObjList(ref cbCommandStep2);
					if (objPageType == ActionControl.PageType.SETTINGSPAGE)
					{
						cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
					}
					break;
				#endregion
				#region move item to inventory
				// Step 2 lists carryable items. On a settings page "yourself" is added only when
				// the object found for strObjName has bCarryable set, and the lookup runs only
				// on that page.
				case Command.CommandType.CT_MOVEITEMTOINV:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetCarryableObjs(ref cbCommandStep2);
					if (objPageType == ActionControl.PageType.SETTINGSPAGE && CurrentGame.GetObjectByName(strObjName).bCarryable)
					{
						cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
					}
					break;
				#endregion
				#region move inventory to character
				// Only the target character is picked, from GetCharacterList.
				case Command.CommandType.CT_MOVEINVENTORYTOCHAR:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetCharacterList(ref cbCommandStep2);
					break;
				#endregion
				#region move item to object
				// Step 2 is the item, with "yourself" at the top on a settings page, and step 3 is
				// the target container from GetRoomContainerList.
				case Command.CommandType.CT_MOVEITEMTOOBJ:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandStep3.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomObjList(ref cbCommandStep2);
					if (objPageType == ActionControl.PageType.SETTINGSPAGE)
					{
						cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
					}
					GetRoomContainerList(ref cbCommandStep3);
					break;
				#endregion
				#region move inventory to room
				// After the rooms are filled, two extra entries go in at index 0 in turn, each
				// pushing the earlier one down.
				case Command.CommandType.CT_MOVEINVENTORYTOROOM:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomList(ref cbCommandStep2);
					// Order trace: inserting "current room" at 0 gives [current room, rooms...].
					// Inserting "VOID" at 0 then gives [VOID, current room, rooms...], so VOID is
					// first.
					RoomComboItem inventoryRoom = new RoomComboItem();
					inventoryRoom.RoomName = "current room";
					inventoryRoom.UniqueID = Room.CurrentRoomGuid;
					cbCommandStep2.Items.Insert(0, inventoryRoom);
					inventoryRoom = new RoomComboItem();
					inventoryRoom.RoomName = "VOID";
					inventoryRoom.UniqueID = Room.VoidRoomGuid;
					cbCommandStep2.Items.Insert(0, inventoryRoom);
					break;
				#endregion
				#region move room items to player
				// The rooms, with only "current room" added on top and no VOID entry.
				case Command.CommandType.CT_ROOM_MOVE_ITEMS_TO_PLAYER:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomList(ref cbCommandStep2);
					RoomComboItem sourceRoom = new RoomComboItem();
					sourceRoom.RoomName = "current room";
					sourceRoom.UniqueID = Room.CurrentRoomGuid;
					cbCommandStep2.Items.Insert(0, sourceRoom);
					break;
				#endregion
				#region move item to room
				// Step 2 is the item, with "yourself" first on a settings page. Step 3 is the
				// destination room list, which ends up starting with VOID and then "current room",
				// the same as moving the inventory.
				case Command.CommandType.CT_MOVEITEMTOROOM:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomObjList(ref cbCommandStep2);
					if (objPageType == ActionControl.PageType.SETTINGSPAGE)
					{
						cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
					}
					GetRoomList(ref cbCommandStep3);
					RoomComboItem targetRoom = new RoomComboItem();
					targetRoom.UniqueID = Room.CurrentRoomGuid;
					targetRoom.RoomName = "current room";
					cbCommandStep3.Items.Insert(0, targetRoom);
					targetRoom = new RoomComboItem();
					targetRoom.UniqueID = Room.VoidRoomGuid;
					targetRoom.RoomName = "VOID";
					cbCommandStep3.Items.Insert(0, targetRoom);
					break;
				#endregion
				#region move item to character
				// The item list with the settings-page "yourself", and step 3 filled with
				// characters from GetCharacterList.
				case Command.CommandType.CT_MOVEITEMTOCHAR:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomObjList(ref cbCommandStep2);
					if (objPageType == ActionControl.PageType.SETTINGSPAGE)
					{
						cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
					}
					GetCharacterList(ref cbCommandStep3);
					break;
				#endregion
				#region set exit
				// The exits offered in step 3 depend on the room picked in step 2, so the first
				// room is selected before the exit list is built.
				case Command.CommandType.CT_SETEXIT:
					lblCommandStep2.Text = "room:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomList(ref cbCommandStep2);
					// This relies on GetRoomList leaving at least one entry. Setting
					// SelectedIndex to 0 on an empty list throws ArgumentOutOfRangeException, and
					// the cast then needs the first entry to be a RoomComboItem.
					cbCommandStep2.SelectedIndex = 0;
					GetRoomExitList(ref cbCommandStep3, ((RoomComboItem)cbCommandStep2.SelectedItem).UniqueID);
					break;
				#endregion
				#region set exit destination
				// Step 2 is the room, step 3 a direction from FillDirectionCombo, and step 4 is
				// cbCommandStep4 (one of the few cases that shows it) listing the destination
				// rooms.
				case Command.CommandType.CT_SETEXITDESTINATION:
					lblCommandStep2.Text = "room:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Text = "";
					cbCommandStep4.Visible = true;
					lblCommandStep4.Visible = true;
					txtCommandStep4.Visible = false;
					GetRoomList(ref cbCommandStep2);
					FillDirectionCombo(ref cbCommandStep3);
					GetRoomList(ref cbCommandStep4);
					// A blank string goes in at index 0 of the destination list, above every room.
					cbCommandStep4.Items.Insert(0, "");
					break;
				#endregion
				#region display variable
				// Only the variable list is shown, filled by PopulateVariablesAll.
				case Command.CommandType.CT_DISPLAYVARIABLE:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					PopulateVariablesAll(ref cbCommandStep2);
					break;
				#endregion
				#region set room picture
				// The rooms with "current room" first, and step 3 listing images from
				// GetPictureNames.
				case Command.CommandType.CT_SETROOMPIC:
					lblCommandStep2.Text = "room:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "filename:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomList(ref cbCommandStep2);
					RoomComboItem roomPicItem = new RoomComboItem();
					roomPicItem.UniqueID = Room.CurrentRoomGuid;
					roomPicItem.RoomName = "current room";
					cbCommandStep2.Items.Insert(0, roomPicItem);
					GetPictureNames(ref cbCommandStep3);
					break;
				#endregion
				#region set room layered picture
				// Same as setting the room picture, except the image list also gets a blank entry
				// at index 0.
				case Command.CommandType.CT_SETROOMLAYEREDPIC:
					lblCommandStep2.Text = "room:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "filename:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomList(ref cbCommandStep2);
					RoomComboItem layeredRoomPicItem = new RoomComboItem();
					layeredRoomPicItem.UniqueID = Room.CurrentRoomGuid;
					layeredRoomPicItem.RoomName = "current room";
					cbCommandStep2.Items.Insert(0, layeredRoomPicItem);
					GetPictureNames(ref cbCommandStep3);
					cbCommandStep3.Items.Insert(0, "");
					break;
				#endregion
				#region set player portrait
				// Only one image list is shown. The step-3 caption is written but stays hidden.
				case Command.CommandType.CT_SETPLAYERPORTRAIT:
					lblCommandStep2.Text = "filename:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "filename:";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetPictureNames(ref cbCommandStep2);
					break;
				#endregion
				#region set main compass
				// The compass image list is filled by GetPictureNames, then a blank entry is
				// inserted at index 0.
				case Command.CommandType.CT_MM_SET_MAIN_COMPASS:
					lblCommandStep2.Text = "filename:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "filename:";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetPictureNames(ref cbCommandStep2);
					cbCommandStep2.Items.Insert(0, "");
					break;
				#endregion
				#region set up/down compass
				// Same as the main compass: the image list with a blank first entry.
				case Command.CommandType.CT_MM_SET_UD_COMPASS:
					lblCommandStep2.Text = "filename:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "filename:";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetPictureNames(ref cbCommandStep2);
					cbCommandStep2.Items.Insert(0, "");
					break;
				#endregion
				#region set layered player portrait
				// Same image list with a blank first entry, used for the layered player portrait.
				case Command.CommandType.CT_SETLAYEREDPLAYERPORTRAIT:
					lblCommandStep2.Text = "filename:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "filename:";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetPictureNames(ref cbCommandStep2);
					cbCommandStep2.Items.Insert(0, "");
					break;
				#endregion
				#region display picture
				// The image list alone, without a blank entry.
				case Command.CommandType.CT_DISPLAYPICTURE:
					lblCommandStep2.Text = "filename:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "filename:";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetPictureNames(ref cbCommandStep2);
					break;
				#endregion
				#region set background music
				// The music file is picked from the same GetPictureNames list that the image
				// commands use.
				case Command.CommandType.CT_MM_SET_BACKGROUND_MUSIC:
					lblCommandStep2.Text = "filename:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "filename:";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetPictureNames(ref cbCommandStep2);
					break;
				#endregion
				#region stop background music
				// All rows are hidden, but the hidden step-2 list is still filled by
				// GetPictureNames.
				case Command.CommandType.CT_MM_STOP_BACKGROUND_MUSIC:
					lblCommandStep2.Text = "filename:";
					lblCommandStep2.Visible = false;
					cbCommandStep2.Visible = false;
					lblCommandStep3.Text = "filename:";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetPictureNames(ref cbCommandStep2);
					break;
				#endregion
				#region play sound effect
				// The sound file is picked from the GetPictureNames list, as for background
				// music.
				case Command.CommandType.CT_MM_PLAY_SOUNDEFFECT:
					lblCommandStep2.Text = "filename:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "filename:";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetPictureNames(ref cbCommandStep2);
					break;
				#endregion
				#region room layered picture change/add room image
				// The image list alone, without a blank entry, like display picture.
				case Command.CommandType.CT_DISPLAYLAYEREDPICTURE:
					lblCommandStep2.Text = "filename:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "filename:";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetPictureNames(ref cbCommandStep2);
					break;
				#endregion
				#region change action
				// Step 2 lists objects, with "yourself" on top on a settings page. The step-3
				// "actions:" row is shown, but this case does not fill it.
				case Command.CommandType.CT_SETOBJECTACTION:
					
					lblCommandStep2.Text = "object:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "actions:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomObjList(ref cbCommandStep2);
					if (objPageType == ActionControl.PageType.SETTINGSPAGE)
					{
						cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
					}
					// On a help page a plain string goes in at index 0, so the list can mix a
					// string with RoomComboItem entries.
					if (objPageType == ActionControl.PageType.HELPPAGE)
					{
						cbCommandStep2.Items.Insert(0, "help system start");
					}
				
					break;
				#endregion
				#region change character
				// The characters fill step 2. The "actions:" row in step 3 is shown but not filled
				// in this case.
				case Command.CommandType.CT_SETCHARACTION:
					lblCommandStep2.Text = "character:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "actions:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetCharacterList(ref cbCommandStep2);
					break;
				#endregion
				#region change player
				// There is no owner to pick, so step 2 is hidden and step 3 is rebuilt straight
				// from the player's actions.
				case Command.CommandType.CT_SETPLAYERACTION:
					lblCommandStep2.Text = "object:";
					lblCommandStep2.Visible = false;
					cbCommandStep2.Visible = false;
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandStep3.Text = "player actions:";
					cbCommandStep3.Items.Clear();
					// Each action adds two entries in a row, so action k owns indices 2k and 2k+1.
					// Example: actions "look" and "talk" give "look is visible", "look has a
					// number label", "talk is visible", "talk has a number label".
					for (int i = 0; i < CurrentGame.ThePlayer.Actions.Count;i++ )
					{
						Action theAction = (Action)CurrentGame.ThePlayer.Actions[i];
						cbCommandStep3.Items.Add(theAction.name + " is visible");
						cbCommandStep3.Items.Add(theAction.name + " has a number label");
					}
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					break;
				#endregion
				#region change room action
				// The rooms fill step 2 with no "current room" entry. The "actions:" row is shown
				// but not filled here.
				case Command.CommandType.CT_SETROOMACTION:
					lblCommandStep2.Text = "room:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "actions:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomList(ref cbCommandStep2);
					break;
				#endregion
				#region item set locked unlocked
				// Lockable items fill step 2. "yourself" is added on a settings page only when the
				// object found for strObjName has bLockable set.
				case Command.CommandType.CT_SETLOCKEDUNLOCKED:
					lblCommandStep2.Text = "object:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "object state:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetLockableObjs(ref cbCommandStep2);
					if (objPageType == ActionControl.PageType.SETTINGSPAGE && CurrentGame.GetObjectByName(strObjName).bLockable == true)
					{
						cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
					}
					// After the clear, "locked" is index 0 and "unlocked" is index 1.
					cbCommandStep3.Items.Clear();
					cbCommandStep3.Items.Add("locked");
					cbCommandStep3.Items.Add("unlocked");
					break;
				#endregion
				#region item set open_closed
				// Openable items fill step 2, "yourself" depends on bOpenable, and step 3 is
				// rebuilt as "open" at 0 and "closed" at 1.
				case Command.CommandType.CT_SETOPENCLOSED:
					lblCommandStep2.Text = "object:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "object state:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetOpenableObjects(ref cbCommandStep2);
					if (objPageType == ActionControl.PageType.SETTINGSPAGE && CurrentGame.GetObjectByName(strObjName).bOpenable == true)
					{
						cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
					}
					cbCommandStep3.Items.Clear();
					cbCommandStep3.Items.Add("open");
					cbCommandStep3.Items.Add("closed");
					break;
				#endregion
				#region item worn/unworn
				// Wearable items fill step 2, "yourself" depends on bWearable, and step 3 is
				// rebuilt as "not worn" at 0 and "worn" at 1.
				case Command.CommandType.CT_SETITEMTOWORN:
					lblCommandStep2.Text = "object:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "object state:";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetWearableObjs(ref cbCommandStep2);
					if (objPageType == ActionControl.PageType.SETTINGSPAGE && CurrentGame.GetObjectByName(strObjName).bWearable == true)
					{
						cbCommandStep2.Items.Insert(0, new RoomComboItem(GameObject.SelfObjectGuid, "yourself"));
					}
					cbCommandStep3.Items.Clear();
					cbCommandStep3.Items.Add("not worn");
					cbCommandStep3.Items.Add("worn");
					break;
				#endregion
				#region display character description
				// Only the character row is shown. The "character state:" caption is written but
				// stays hidden.
				case Command.CommandType.CT_DISPLAYCHARDESC:
					lblCommandStep2.Text = "character:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "character state:";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetCharacterList(ref cbCommandStep2);
					break;
				#endregion
				#region move char
				// Step 2 lists characters. Step 3 lists rooms, and after the two inserts at index
				// 0 it starts with VOID and then "current room".
				case Command.CommandType.CT_MOVECHAR:
					lblCommandStep2.Text = "character:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "to room";
					lblCommandStep3.Visible = true;
					cbCommandStep3.Visible = true;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetCharacterList(ref cbCommandStep2);
					GetRoomList(ref cbCommandStep3);
					RoomComboItem rci = new RoomComboItem();
					rci.UniqueID = Room.CurrentRoomGuid;
					rci.RoomName = "current room";
					cbCommandStep3.Items.Insert(0, rci);
					rci = new RoomComboItem();
					rci.UniqueID = Room.VoidRoomGuid;
					rci.RoomName = "VOID";
					cbCommandStep3.Items.Insert(0, rci);
					break;
				#endregion
				#region move char inventory to player
				// Only the character row is shown, but the hidden step-3 list is still filled with
				// the rooms and given the same VOID and "current room" entries as moving a
				// character.
				case Command.CommandType.CT_MOVECHARINVTOPLAYER:
					lblCommandStep2.Text = "character:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "to room";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetCharacterList(ref cbCommandStep2);
					GetRoomList(ref cbCommandStep3);
					RoomComboItem theCurrentRoom = new RoomComboItem();
					theCurrentRoom.UniqueID = Room.CurrentRoomGuid;
					theCurrentRoom.RoomName = "current room";
					cbCommandStep3.Items.Insert(0, theCurrentRoom);
					theCurrentRoom = new RoomComboItem();
					theCurrentRoom.UniqueID = Room.VoidRoomGuid;
					theCurrentRoom.RoomName = "VOID";
					cbCommandStep3.Items.Insert(0, theCurrentRoom);
					break;
				#endregion
				#region move player
				// The destination list is the plain room list, with no "current room" or VOID
				// entries.
				case Command.CommandType.CT_MOVEPLAYER:
					lblCommandStep2.Text = "to room";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "to room";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomList(ref cbCommandStep2);
					break;
				#endregion
				#region move to char
				// Only the character to move to is picked, from GetCharacterList.
				case Command.CommandType.CT_MOVETOCHAR:
					lblCommandStep2.Text = "character:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "to room";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetCharacterList(ref cbCommandStep2);
					break;
				#endregion
				#region move to item
				// Only the item to move to is picked, from GetRoomObjList, with no
				// "yourself" entry.
				case Command.CommandType.CT_MOVETOOBJ:
					lblCommandStep2.Text = "item:";
					lblCommandStep2.Visible = true;
					cbCommandStep2.Visible = true;
					lblCommandStep3.Text = "to room";
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "";
					lblCommandText.Visible = false;
					txtCommandText.Visible = false;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					GetRoomObjList(ref cbCommandStep2);
					break;
				#endregion
				#region end game
				// Only the command-text row is shown, captioned "message:".
				case Command.CommandType.CT_ENDGAME:
					lblCommandStep2.Text = "";
					lblCommandStep2.Visible = false;
					cbCommandStep2.Visible = false;
					lblCommandStep3.Visible = false;
					cbCommandStep3.Visible = false;
					lblCommandText.Text = "message:";
					lblCommandText.Visible = true;
					txtCommandText.Visible = true;
					lblCommandStep4.Visible = false;
					txtCommandStep4.Visible = false;
					break;
				#endregion
			}
			#endregion
		}
		#endregion
		#endregion

		
	}
}
