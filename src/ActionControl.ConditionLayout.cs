/*
 * Sets up the condition editor of the action panel each time a condition type is picked in
 * cbConditionStep1. ConditionChanged reads the picked type and, in one switch case per type, sets
 * the captions of two prompt labels, shows or hides the four value lists and cbUseCustomValue1,
 * and refills the shown lists through the Fill…Combo helpers, each of which takes its combo by
 * reference. Most property and comparison types show their second row only when a value list
 * already holds text. For the additional-data type it first checks the current condition's
 * InputType and offers to set missing data. It then lays out the panel for that input type.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlServerCe;

namespace Rags
{
	public sealed partial class ActionControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Each case sets the Visible flag of lblConditionMember1/2 and cbConditionValue1 to 4
		/// itself, so switching types never leaves a row from the previous type showing. There is
		/// no default branch. A type not listed here only hides cbUseCustomValue1, and every other
		/// control keeps its previous state.
		/// </summary>
		private void ConditionChanged()
		{
			// Hidden up front because only the variable-to-variable case shows it again. Every
			// other case relies on this line to remove it.
			cbUseCustomValue1.Visible = false;
			// Requires a selected item of type CommandConditionComboItem. With no selection the
			// cast yields null and reading cndindex throws, and an item of another type makes the
			// cast throw.
			switch(((CommandConditionComboItem)cbConditionStep1.SelectedItem).cndindex)
			{	 
				
				#region Item List Containing
				case Rags.Condition.ConditionType.CT_Item_InGroup		:
					lblConditionMember1.Text = "the item";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// The first row lists the items that can be tested. The second row lists the
					// item groups, so the pair reads "the item … is in …".
					GetRoomObjList(ref cbConditionValue1);
					lblConditionMember2.Text = "is in";
					lblConditionMember2.Visible = true;
					cbConditionValue2.Visible = true;
					GetRoomObjList(ref cbConditionValue2);
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Item list containing
				#region Multimedia List Containing
				case Rags.Condition.ConditionType.CT_MultiMedia_InGroup:
					lblConditionMember1.Text = "the MultiMedia object";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// Same layout as the item-group case, but both lists hold MultiMedia objects
					// and MultiMedia groups.
					GetPictureNames(ref cbConditionValue1);
					lblConditionMember2.Text = "is in";
					lblConditionMember2.Visible = true;
					cbConditionValue2.Visible = true;
					GetRoomGroups(ref cbConditionValue2);
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Multimedia List Containing
				#region Player possesses
				case Rags.Condition.ConditionType.CT_Item_Held_By_Player	:
					lblConditionMember1.Text = "the item";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					GetRoomObjList(ref cbConditionValue1);
					// Possession by the player needs only the item, so the second label and all
					// later lists are hidden.
					lblConditionMember2.Visible = false;
					cbConditionValue2.Visible = false;
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;

					break;
				#endregion Player possesses
				#region Character in room
				case Rags.Condition.ConditionType.CT_Character_In_Room	:
					lblConditionMember1.Text = "the character";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// The character goes in the first row and the room in the second.
					GetCharacterList(ref cbConditionValue1);
					lblConditionMember2.Text="is in";
					lblConditionMember2.Visible=true;
					cbConditionValue2.Visible = true;
					GetRoomList(ref cbConditionValue2);
					// A "current room" entry built from Room.CurrentRoomGuid is added after the
					// fill and inserted at index 0. It therefore sits first, ahead of every real
					// room, and can be picked in place of a fixed room.
					RoomComboItem currentRoomItem = new RoomComboItem();
					currentRoomItem.UniqueID = Room.CurrentRoomGuid;
					currentRoomItem.RoomName = "current room";
					cbConditionValue2.Items.Insert(0, currentRoomItem);

					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Character in room
				#region Character in room in list
				case Rags.Condition.ConditionType.CT_Character_In_RoomGroup:
					lblConditionMember1.Text = "the character";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					GetCharacterList(ref cbConditionValue1);
					lblConditionMember2.Text = "is in";
					lblConditionMember2.Visible=true;
					cbConditionValue2.Visible = true;
					// Unlike the single-room case, this fills room groups and adds no "current
					// room" entry.
					GetRoomList(ref cbConditionValue2);
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;

					break;
				#endregion Character in room in list
				#region Character has gender ...
				case Rags.Condition.ConditionType.CT_Character_Gender:
					lblConditionMember1.Text = "the character";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					GetCharacterList(ref cbConditionValue1);
					// Cleared before adding, so choosing this type again does not stack
					// duplicates. The list then holds exactly Male, Female and Neuter at indexes
					// 0, 1 and 2.
					cbConditionValue2.Items.Clear();
					cbConditionValue2.Items.Add("Male");
					cbConditionValue2.Items.Add("Female");
					cbConditionValue2.Items.Add("Neuter");

					lblConditionMember2.Text = "is";
					lblConditionMember2.Visible=true;
					cbConditionValue2.Visible = true;
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Character has gender
				#region Character holds
				case Rags.Condition.ConditionType.CT_Item_Held_By_Character:
					lblConditionMember1.Text = "the character";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					GetCharacterList(ref cbConditionValue1);
					lblConditionMember2.Text="possesses";
					lblConditionMember2.Visible=true;
					cbConditionValue2.Visible = true;
					// The second row is filled from inventory items, so the condition reads "the
					// character possesses …".
					FillInventoryItemsCombo(ref cbConditionValue2);
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Character holds

				#region Player does not hold
				case Rags.Condition.ConditionType.CT_Item_Not_Held_By_Player:
					lblConditionMember1.Text = "the item";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// Mirrors the player-possesses case; only the condition type differs, and the
					// layout is the same item-only row.
					GetRoomObjList(ref cbConditionValue1);
					lblConditionMember2.Visible = false;
					cbConditionValue2.Visible = false;
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Player does not hold

				#region Item is not in object
				case Rags.Condition.ConditionType.CT_Item_Not_In_Object	:
					lblConditionMember1.Text = "the item";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					GetRoomObjList(ref cbConditionValue1);
					lblConditionMember2.Visible = true;
					cbConditionValue2.Visible = true;
					lblConditionMember2.Text = "isn't in";
					// The same list is used for both "isn't in" and "is in" (the next case). Only
					// the label text tells the two apart.
					GetRoomContainerList(ref cbConditionValue2);
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Item is not in object
				#region Item is in object
				case Rags.Condition.ConditionType.CT_Item_In_Object	:
					lblConditionMember1.Text = "the item";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					GetRoomObjList(ref cbConditionValue1);
					lblConditionMember2.Visible = true;
					cbConditionValue2.Visible = true;
					lblConditionMember2.Text = "is in";
					GetRoomContainerList(ref cbConditionValue2);
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;

					break;
				#endregion Item is in object
				#region Player is ...
				case Rags.Condition.ConditionType.CT_Player_Gender		:
					lblConditionMember1.Text = "is";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// The player's gender needs no entity pick, so the first row holds the three
					// fixed gender strings instead, cleared first to avoid duplicates.
					cbConditionValue1.Items.Clear();
					cbConditionValue1.Items.Add("Male");
					cbConditionValue1.Items.Add("Female");
					cbConditionValue1.Items.Add("Neuter");
					lblConditionMember2.Visible = false;
					cbConditionValue2.Visible = false;
					lblConditionMember2.Text = "is in";
					GetRoomContainerList(ref cbConditionValue2);
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Player is
				#region Player in same room as character
				case Rags.Condition.ConditionType.CT_Player_In_Same_Room_As	:
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					lblConditionMember1.Text = "the character";
					// Only the character is picked. The player side is implied by the condition
					// type, so the second row stays hidden.
					GetCharacterList(ref cbConditionValue1);
					lblConditionMember2.Visible = false;
					cbConditionValue2.Visible = false;
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Player in same room as character
				#region Item is in room
				case Rags.Condition.ConditionType.CT_Item_In_Room	:
					lblConditionMember1.Text = "the item";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					GetRoomObjList(ref cbConditionValue1);
					lblConditionMember2.Text = "is in";
					lblConditionMember2.Visible = true;
					cbConditionValue2.Visible = true;
					GetRoomList(ref cbConditionValue2);
					// Same "current room" entry as the character-in-room case. It is inserted at
					// index 0 after GetRoomList, so it heads the list.
					RoomComboItem item = new RoomComboItem();
					item.UniqueID = Room.CurrentRoomGuid;
					item.RoomName = "current room";
					cbConditionValue2.Items.Insert(0, item);
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Item is in room

				#region Item is in roomgroup
				case Rags.Condition.ConditionType.CT_Item_In_RoomGroup:
					lblConditionMember1.Text = "the item";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					GetRoomObjList(ref cbConditionValue1);
					lblConditionMember2.Visible = true;
					cbConditionValue2.Visible = true;
					lblConditionMember2.Text = "is in";
					// Room groups rather than single rooms, and no "current room" entry is added.
					GetRoomList(ref cbConditionValue2);
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Item is in roomgroup

				#region Player has property
				case Rags.Condition.ConditionType.CT_Player_CustomPropertyCheck :
					lblConditionMember1.Text = "the player";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// The first row lists player properties.
					PopulateCustomPropertiesPlayer(ref cbConditionValue1);
					// The second row and the custom value boxes appear only if cbConditionValue2
					// already holds text. That list is not refilled here, so its current text
					// decides. With empty text only the first row shows; with text, for example
					// "x", the "has property" row and both custom value boxes show.
					if (cbConditionValue2.Text.Trim() != "")
					{
						lblConditionMember2.Text = "has property";
						lblConditionMember2.Visible=true;
						cbConditionValue2.Visible = true;
						// Sets the text of the cbConditionValue3 combo itself, not a label, so the
						// box reads "a custom value:".
						cbConditionValue3.Text = "a custom value:";
						cbConditionValue3.Visible = true;
						cbConditionValue4.Visible = true;
					}
					else
					{
						lblConditionMember2.Text = "has property";
						lblConditionMember2.Visible=false;	
						cbConditionValue2.Visible = false;
						cbConditionValue3.Visible = false;
						cbConditionValue4.Visible = false;
					}
					break;
				#endregion Player has property

				#region Player is in room 
				case Rags.Condition.ConditionType.CT_Player_In_Room :
					lblConditionMember1.Text = "the room";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// The room is the only input. The "is in" caption is set on the hidden second
					// label and is not seen.
					GetRoomList(ref cbConditionValue1);
					lblConditionMember2.Text = "is in";
					lblConditionMember2.Visible = false;
					cbConditionValue2.Visible = false;
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Player is in room


				#region Loop exits
				case Rags.Condition.ConditionType.CT_Loop_Exits :
					lblConditionMember1.Text = "the room";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// Same layout as the player-in-room case: a single room row.
					GetRoomList(ref cbConditionValue1);
					lblConditionMember2.Text = "is in";
					lblConditionMember2.Visible = false;
					cbConditionValue2.Visible = false;
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Loop exits
				#region Player is in roomgroup
				case Rags.Condition.ConditionType.CT_Player_In_RoomGroup :
					lblConditionMember1.Text = "is in";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// The first row carries the "is in" caption and lists room groups, so the
					// condition reads "is in …" with the player implied.
					GetRoomList(ref cbConditionValue1);
					lblConditionMember2.Text = "is in";
					lblConditionMember2.Visible = false;
					cbConditionValue2.Visible = false;
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Player is in room
				#region Player is moving ... 
				case Rags.Condition.ConditionType.CT_Player_Moving :
					lblConditionMember1.Text = "is moving";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// Only a direction is picked; all other rows are hidden.
					FillDirectionCombo(ref cbConditionValue1);
					lblConditionMember2.Text = "is in";
					lblConditionMember2.Visible = false;
					cbConditionValue2.Visible = false;
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Player is moving ..
				
				#region Item has property
				case Rags.Condition.ConditionType.CT_Item_State_Check :
					lblConditionMember1.Text = "the item";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					GetRoomObjList(ref cbConditionValue1);
					lblConditionMember2.Text = "is";
					lblConditionMember2.Visible=true;
					cbConditionValue2.Visible = true;
					// Fill in the combo with state information
					cbConditionValue2.Items.Clear();
					cbConditionValue2.Items.Add("terminal");
					cbConditionValue2.Items.Add("viewed");
					cbConditionValue2.Items.Add("opened");
					cbConditionValue2.Items.Add("closed");
					cbConditionValue2.Items.Add("locked");
					cbConditionValue2.Items.Add("unlocked");
					cbConditionValue2.Items.Add("worn");
					cbConditionValue2.Items.Add("removed");
					cbConditionValue2.Items.Add("visible");
					cbConditionValue2.Items.Add("customproperty");
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Item has property
				#region Loops
				// The three loop types share one body and hide every prompt, since a loop needs no
				// parameters here. cbConditionValue1 is still filled while hidden.
				case Rags.Condition.ConditionType.CT_Loop_Items	:
				case Rags.Condition.ConditionType.CT_Loop_Characters	:
				case Rags.Condition.ConditionType.CT_Loop_Rooms	:
					lblConditionMember1.Text = "the item";
					lblConditionMember1.Visible = false;
					cbConditionValue1.Visible = false;
					GetRoomObjList(ref cbConditionValue1);

					lblConditionMember2.Text = "is";
					lblConditionMember2.Visible=false;
					cbConditionValue2.Visible = false;
					cbConditionValue3.Visible = false;
					cbConditionValue4.Visible = false;
					break;
				#endregion Loops
				#region Conditional While
				case Rags.Condition.ConditionType.CT_Loop_While :
					lblConditionMember1.Text = "while";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// The loop variable goes in the first row. The "equals" row and the custom
					// value boxes follow the same text-in-cbConditionValue2 rule as the property
					// checks.
					PopulateVariablesAll(ref cbConditionValue1);

					if (cbConditionValue2.Text.Trim()!="")
					{
						lblConditionMember2.Text = "equals";
						lblConditionMember2.Visible=true;
						cbConditionValue2.Visible = true;
						cbConditionValue3.Text = "a custom value:";
						cbConditionValue3.Visible = true;
						cbConditionValue4.Visible = true;
					}
					else
					{
						lblConditionMember2.Text = "equals";
						lblConditionMember2.Visible=false;
						cbConditionValue2.Visible = false;
						cbConditionValue3.Visible = false;
						cbConditionValue4.Visible = false;
					}
					break;
				#endregion Conditional Loop
				#region Room has property
				case Rags.Condition.ConditionType.CT_Room_CustomPropertyCheck:
					lblConditionMember1.Text = "a room";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// Same layout rule as the player property check, with the first row listing
					// rooms that have properties.
					FillRoomsWithPropertiesCombo(ref cbConditionValue1);
					if (cbConditionValue2.Text.Trim() != "")
					{
						lblConditionMember2.Text = "has property";
						lblConditionMember2.Visible=true;
						cbConditionValue2.Visible = true;
						cbConditionValue3.Text = "a custom value:";
						cbConditionValue3.Visible = true;
						cbConditionValue4.Visible = true;
					}
					else
					{
						lblConditionMember2.Text = "has property";
						lblConditionMember2.Visible=false;	
						cbConditionValue2.Visible = false;
						cbConditionValue3.Visible = false;
						cbConditionValue4.Visible = false;
					}
					break;
				#endregion Room has property
				#region Timer has property
				case Rags.Condition.ConditionType.CT_Timer_CustomPropertyCheck:
					lblConditionMember1.Text = "a timer";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// Same layout rule again, with timers in the first row.
					GetTimerList(ref cbConditionValue1);
					if (cbConditionValue2.Text.Trim() != "")
					{
						lblConditionMember2.Text = "has property";
						lblConditionMember2.Visible=true;
						cbConditionValue2.Visible = true;
						cbConditionValue3.Text = "a custom value:";
						cbConditionValue3.Visible = true;
						cbConditionValue4.Visible = true;
					}
					else
					{
						lblConditionMember2.Text = "has property";
						lblConditionMember2.Visible=false;	
						cbConditionValue2.Visible = false;
						cbConditionValue3.Visible = false;
						cbConditionValue4.Visible = false;
					}
					break;
				#endregion Timer has property
				#region Variable has property
				case Rags.Condition.ConditionType.CT_Variable_CustomPropertyCheck:
					lblConditionMember1.Text = "a variable";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// Same layout rule again, with variables that have properties in the first
					// row.
					FillVariablesWithPropertiesCombo(ref cbConditionValue1);
					if (cbConditionValue2.Text.Trim() != "")
					{
						lblConditionMember2.Text = "has property";
						lblConditionMember2.Visible=true;
						cbConditionValue2.Visible = true;
						cbConditionValue3.Text = "a custom value:";
						cbConditionValue3.Visible = true;
						cbConditionValue4.Visible = true;
					}
					else
					{
						lblConditionMember2.Text = "has property";
						lblConditionMember2.Visible=false;	
						cbConditionValue2.Visible = false;
						cbConditionValue3.Visible = false;
						cbConditionValue4.Visible = false;
					}
					break;
				#endregion variable has property
				#region Character has property
				case Rags.Condition.ConditionType.CT_Character_CustomPropertyCheck:
					lblConditionMember1.Text = "a character";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// Same layout rule again, with characters that have properties in the first
					// row.
					FillCharactersWithPropertiesCombo(ref cbConditionValue1);
					if (cbConditionValue2.Text.Trim() != "")
					{
						lblConditionMember2.Text = "has property";
						lblConditionMember2.Visible=true;
						cbConditionValue2.Visible = true;
						cbConditionValue3.Text = "a custom value:";
						cbConditionValue3.Visible = true;
						cbConditionValue4.Visible = true;
					}
					else
					{
						lblConditionMember2.Text = "has property";
						lblConditionMember2.Visible=false;	
						cbConditionValue2.Visible = false;
						cbConditionValue3.Visible = false;
						cbConditionValue4.Visible = false;
					}
					break;
				#endregion Character has property
				#region Item has property
				case Rags.Condition.ConditionType.CT_Item_CustomPropertyCheck:
					lblConditionMember1.Text = "the item";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// Same layout rule again, with items that have properties in the first row.
					FillItemsWithPropertiesCombo(ref cbConditionValue1);
					if (cbConditionValue2.Text.Trim() != "")
					{
						lblConditionMember2.Text = "has property";
						lblConditionMember2.Visible=true;
						cbConditionValue2.Visible = true;
						cbConditionValue3.Text = "a custom value:";
						cbConditionValue3.Visible = true;
						cbConditionValue4.Visible = true;
					}
					else
					{
						lblConditionMember2.Text = "has property";
						lblConditionMember2.Visible=false;	
						cbConditionValue2.Visible = false;
						cbConditionValue3.Visible = false;
						cbConditionValue4.Visible = false;
					}
					break;
				#endregion Item has property
				#region Variable comparison
				case Rags.Condition.ConditionType.CT_Variable_Comparison:
					lblConditionMember1.Text = "the variable";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// A variable compared against a value. The "equals" row and the custom value
					// boxes show only when cbConditionValue2 already holds text.
					PopulateVariablesAll(ref cbConditionValue1);
					if (cbConditionValue2.Text.Trim() != "")
					{
						lblConditionMember2.Text = "equals";
						lblConditionMember2.Visible=true;
						cbConditionValue2.Visible = true;
						cbConditionValue3.Text = "a custom value:";
						cbConditionValue3.Visible = true;
						cbConditionValue4.Visible = true;
					}
					else
					{
						lblConditionMember2.Text = "equals";
						lblConditionMember2.Visible=false;
						cbConditionValue2.Visible = false;
						cbConditionValue3.Visible = false;
						cbConditionValue4.Visible = false;
					}
					break;
				#endregion Variable comparison
				#region Comparison between two variables
				case Rags.Condition.ConditionType.CT_Variable_To_Variable_Comparison:
					lblConditionMember1.Text = "the variable";
					lblConditionMember1.Visible = true;
					cbConditionValue1.Visible = true;
					// cbConditionValue3 is labelled "the variable" before the test, so its text is
					// set even when the row stays hidden.
					cbConditionValue3.Text = "the variable";
					PopulateVariablesAll(ref cbConditionValue1);
					// Both sides of the comparison are filled from the same set of comparable
					// variables. The second variable is picked in cbUseCustomValue1.
					PopulateVariablesAll(ref cbUseCustomValue1);
					// Unlike the other comparisons, visibility depends on cbUseCustomValue1's text
					// after it has been filled.
					if (cbUseCustomValue1.Text.Trim() != "")
					{
						lblConditionMember2.Text = "equals";
						lblConditionMember2.Visible=true;
						cbConditionValue2.Visible = true;
						cbConditionValue3.Text = "the variable";
						cbConditionValue3.Visible = true;
						// In place of the custom value box cbConditionValue4, this case shows
						// cbUseCustomValue1. It is the only path that makes that list visible
						// after the reset at the start of the method.
						cbConditionValue4.Visible = false;
						cbUseCustomValue1.Visible = true;
					}
					else
					{
						// With no second variable chosen, only the first variable row stays
						// visible.
						lblConditionMember2.Text = "equals";
						lblConditionMember2.Visible=false;
						cbConditionValue2.Visible = false;
						cbConditionValue3.Visible = false;
						cbConditionValue4.Visible = false;
					}
					break;
				#endregion Comparison between two variables
				#region Action AdditionalDataCheck
				case Rags.Condition.ConditionType.CT_AdditionalDataCheck:
					// If the condition hasn't been configured yet, prompt the user to configure it
					if(this.GetSelectedAction().InputType==Action.ActionInputType.None)
					{
						// Shown only while the current condition's InputType is still zero. Yes
						// leads on to the inner switch with that same InputType, after selecting
						// the action in the tree and focusing the edit button. No leads to the
						// reset below.
						DialogResult ret = MessageBox.Show("This action has not had its additional data set. This data is required for this action to work correctly.\n\nWould you like to set this data now?", "Additional Action Data Missing", MessageBoxButtons.YesNo);
						if(ret==DialogResult.Yes)
						{
							// Select the action
							tvActionsConditions.SelectedNode = this.GetSelectedNode();
							// Focus on the Edit Button!
							this.btnEditAction.Select();
						}
						else
						{
							// On No, the type picker is moved back to its first entry when it has
							// any entries. The method then returns before any prompt for this type
							// is set up.
							if(cbConditionStep1.Items.Count > 0)
								cbConditionStep1.SelectedIndex = 0;
							return;
						}
					}
					// GetSelectedAction() is read again here. The layout depends on the action's
					// input type, not on the condition type. An input type not listed here leaves
					// all controls as they were.
					switch(this.GetSelectedAction().InputType)
					{

							#region No input required
						// Free-text input hides both pick rows and shows cbConditionValue3 and
						// cbConditionValue4. cbConditionValue3 is seeded with "Dear Player..".
						case Action.ActionInputType.Text	:
							lblConditionMember1.Text = "the item";
							lblConditionMember1.Visible = false;
							cbConditionValue1.Visible = false;

							lblConditionMember2.Text = "is";
							lblConditionMember2.Visible=false;
							cbConditionValue2.Visible = false;
							cbConditionValue3.Visible = true;
							cbConditionValue4.Visible = true;
							cbConditionValue3.Text="Dear Player..";
							break;
						#endregion No input required
						#region Character input required
						case Action.ActionInputType.Character	:
							lblConditionMember1.Text = "the character";
							lblConditionMember1.Visible = true;
							cbConditionValue1.Visible = true;
							// The character case fills only the first row. cbConditionValue3 gets
							// its seed text while hidden, so it reads "Dear Player.." whenever it
							// is shown later.
							GetCharacterList(ref cbConditionValue1);
							lblConditionMember2.Text = "is";
							lblConditionMember2.Visible = false;
							cbConditionValue2.Visible = false;
							cbConditionValue3.Visible = false;
							cbConditionValue4.Visible = false;
							cbConditionValue3.Text="Dear Player..";					
							break;
						#endregion Character input required
						#region Object input required
						case Action.ActionInputType.Object	:
							lblConditionMember1.Text = "the object";
							lblConditionMember1.Visible = true;
							cbConditionValue1.Visible = true;
							// The object case has the same shape as the character case but is
							// filled from the item members list.
							GetRoomObjList(ref cbConditionValue1);
							lblConditionMember2.Text = "is";
							lblConditionMember2.Visible = false;
							cbConditionValue2.Visible = false;
							cbConditionValue3.Visible = false;
							cbConditionValue4.Visible = false;
							cbConditionValue3.Text="Dear Player..";					
							break;
						#endregion Object input required
						#region Inventory input required
						case Action.ActionInputType.Inventory:
							lblConditionMember1.Text = "the character's inventory";
							lblConditionMember1.Visible = true;
							cbConditionValue1.Visible = true;
							// Fills the first row from inventory items; the later rows stay
							// hidden.
							FillInventoryItemsCombo(ref cbConditionValue1);
							lblConditionMember2.Text = "is";
							lblConditionMember2.Visible = false;
							cbConditionValue2.Visible = false;
							cbConditionValue3.Visible = false;
							cbConditionValue4.Visible = false;
							cbConditionValue3.Text="Dear Player..";					
							break;
						#endregion Inventory input required
						#region Object or Character input required
						case Action.ActionInputType.ObjectOrCharacter:
							lblConditionMember1.Text = "the object or character";
							lblConditionMember1.Visible = true;
							cbConditionValue1.Visible = true;
							// Fills the first row from the combined list of objects and
							// characters.
							GetFullRoomObjAndPlayerList(ref cbConditionValue1);
							lblConditionMember2.Text = "is";
							lblConditionMember2.Visible = false;
							cbConditionValue2.Visible = false;
							cbConditionValue3.Visible = false;
							cbConditionValue4.Visible = false;
							cbConditionValue3.Text="Dear Player..";					
							break;
						#endregion Object or character input required
						#region Custom Input Required
						case Action.ActionInputType.Custom:
							// The custom case has an empty caption but a visible first row. That
							// row is filled by copying every entry of listBox2 after clearing, so
							// all entries there must be strings or the foreach cast throws.
							lblConditionMember1.Text = "";
							lblConditionMember1.Visible = true;
							cbConditionValue1.Visible = true;
                            cbConditionValue1.Items.Clear();
                            foreach (string actionName in this.listBox2.Items)
                            {
                                cbConditionValue1.Items.Add(actionName);
                            }

							lblConditionMember2.Text = "is";
							lblConditionMember2.Visible=false;
							cbConditionValue2.Visible = false;
							cbConditionValue3.Visible = false;
							cbConditionValue4.Visible = false;
							cbConditionValue3.Text="Dear Player..";					
							break;
						#endregion Custom input required
					}
					// Ends the additional-data case after the inner switch has set up the
					// input-specific rows.
					break;
				#endregion Action AdditionalDataCheck					
			}
		}

	}
}
