/*
 * Refills the caller's quick-menu table with nine default QuickMenuItem entries in a fixed order:
 * four Examine entries, then Open, Wear, Lock, Take, and a second Take for wearable items. Each
 * entry has flags that pick the kind of target it applies to, and it holds named Actions. Each
 * Action holds PassCommands in list order and Conditions whose first Check is configured and whose
 * FailCommands hold display text. Some PassCommands lists also contain Conditions, which nests
 * further commands one or two levels deep. Paired actions such as Take/Drop and Wear/Unwear start
 * with one active and name the other through CT_SETOBJECTACTION commands.
 */
using System;
using System.Data;
using System.Collections;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace Rags
{
	/// <summary>
	/// A class containing everything currently in play.
	/// Calls from one class to another can go through here, to keep it simple.
	/// The class is also very suited to being serialized and deserialized
	/// to allow games to be saved and restored.
	/// </summary>
	public sealed partial class Game : ISerializable
	{
		#region RestoreDefaults function

		/// <summary>
		/// The ref parameter is never reassigned in this method; only the list the caller passed is
		/// changed, so the caller keeps the same list object. Passing null throws at the Clear
		/// call.
		/// </summary>
		public static void RestoreDefaults(ref ArrayList QuickCommands)
		{
			// Clearing first means repeated calls give the same nine entries, not eighteen.
			QuickCommands.Clear();

			QuickMenuItem qmi = new QuickMenuItem();
			// Entry 0. Exactly one of the four target flags is true in each Examine entry, and
			// that flag alone separates entries 0 to 3: characters, objects, player, rooms.
			int index = QuickCommands.Add(qmi);
			qmi.Name = "Examine";
			qmi.bCharacters = true;
			qmi.bObjects = false;
			qmi.bPlayer = false;
			qmi.bRooms = false;
			
			// action for examine character
			Action a = new Action();
			int actionindex = qmi.Actions.Add(a);
			a.name = "Examine";
			// bActive is true here; the only actions this method creates with bActive false are
			// Unwear and Drop.
			a.bActive = true;
			Command trc = new Command();
			int commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Display Char Description";
			trc.cmdtype = Command.CommandType.CT_DISPLAYCHARDESC;
			// CommandPart2 is the four-letter literal text "null", not a null reference; most
			// commands and every check in this method store the same literal.
			trc.CommandPart2 = "null";
			
			// new quickmenu item
			qmi = new QuickMenuItem();
			// Entry 1 has the same name and shape as entry 0, but bObjects selects items and the
			// command shows the item description.
			index = QuickCommands.Add(qmi);
			qmi.Name = "Examine";
			qmi.bCharacters = false;
			qmi.bObjects = true;
			qmi.bPlayer = false;
			qmi.bRooms = false;

			// action for examine object
			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Examine";
			a.bActive = true;
			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Display Item Desc";
			trc.cmdtype = Command.CommandType.CT_DISPLAYITEMDESC;
			trc.CommandPart2 = "null";

			// quickmenu item for player
			qmi = new QuickMenuItem();
			index = QuickCommands.Add(qmi);
			qmi.Name = "Examine";
			qmi.bCharacters = false;
			qmi.bObjects = false;
			qmi.bPlayer = true;
			qmi.bRooms = false;

			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Examine";
			a.bActive = true;
			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Display Player Desc";
			// Of all the commands here, only this player-description command leaves CommandPart2
			// unset.
			trc.cmdtype = Command.CommandType.CT_DISPLAYPLAYERDESC;

			// new quickmenu item for room
			qmi = new QuickMenuItem();
			index = QuickCommands.Add(qmi);
			qmi.Name = "Examine";
			qmi.bCharacters = false;
			qmi.bObjects = false;
			qmi.bPlayer = false;
			qmi.bRooms = true;

			// action for examine room
			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Examine";
			a.bActive = true;
			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Display Room Description";
			trc.cmdtype = Command.CommandType.CT_DISPLAYROOMDESCRIPTION;
			trc.CommandPart2 = "null";

			// Room examine is the only Examine action with two commands, and they are stored
			// description first, picture second.
			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Display Room Picture";
			trc.cmdtype = Command.CommandType.CT_DISPLAYROOMPICTURE;
			trc.CommandPart2 = "null";

			// new quickmenu item for open/close
			qmi = new QuickMenuItem();
			index = QuickCommands.Add(qmi);
			// Entry 4 also sets bOpenable and holds two actions, Open and Close, under the single
			// entry name Open.
			qmi.bOpenable = true;
			qmi.Name = "Open";
			qmi.bCharacters = false;
			qmi.bObjects = true;
			qmi.bPlayer = false;
			qmi.bRooms = false;

			// action for open object
			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Open";
			a.bActive = true;
			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Set open/closed";
			trc.cmdtype = Command.CommandType.CT_SETOPENCLOSED;
			trc.CommandPart2 = "null";
			// CommandPart3 carries the target state as text; the Close action below uses "Closed".
			trc.CommandPart3 = "Open";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			trc.CommandName = "Display Failure Message";
			trc.CommandText = "Your open ~object~<br> only spills the contents from ~where~&nbsp;<br>into a heap on the floor.";

			// The display-text command is added after CT_SETOPENCLOSED, so it sits at index 1 of
			// PassCommands.
			commandindex = a.PassCommands.Add(trc);
			// Relies on the Condition constructor placing a Check at Checks[0]; because the cast
			// uses as, any other object there gives null, and the next line then throws
			// NullReferenceException.
			Condition c = new Condition("Item is held");
			int conditionindex = a.Conditions.Add(c);
			Check check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_State_Check;
			check.ConditionStep2 = "null";
			// Open checks against "Closed" and Close checks against "Open", each the opposite of
			// the state its command writes.
			check.ConditionStep3 = "Closed";
			trc = new Command();
			trc.CommandName = "Display Open Failure Message";
			trc.CommandText = "Your hands are already occupied. To open ~object~&nbsp;<br>close something else first.";
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			// Failure text goes into the condition's own FailCommands, kept apart from the
			// action's PassCommands.
			c.FailCommands.Add(trc);

			// action for close object
			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Close";
			a.bActive = true;
			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Set open/closed";
			trc.cmdtype = Command.CommandType.CT_SETOPENCLOSED;
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Closed";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			trc.CommandName = "Display Failure Message";
			trc.CommandText = "Your close ~object~<br> only spills the contents from ~where~&nbsp;<br>into a heap on the floor.";

			commandindex = a.PassCommands.Add(trc);
			c = new Condition("Item is held");
			conditionindex = a.Conditions.Add(c);
			check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_State_Check;
			check.ConditionStep2 = "null";
			check.ConditionStep3 = "Open";
			trc = new Command();
			trc.CommandName = "Display Open Failure Message";
			trc.CommandText = "Your hands are already occupied. To close ~object~&nbsp;<br>open something else first.";
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			c.FailCommands.Add(trc);

			// object wearability
			qmi = new QuickMenuItem();
			QuickCommands.Add(qmi);
			// Entry 5 is a Wear entry that needs both bWearable and bCarryable.
			qmi.bWearable = true;
			qmi.bCarryable = true;
			qmi.Name = "Wear";
			qmi.bCharacters = false;
			qmi.bObjects = true;
			qmi.bPlayer = false;
			qmi.bRooms = false;

			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Wear";
			a.bActive = true;

			c = new Condition("Item is carried");
			// This condition goes into Conditions, not PassCommands; its FailCommands hold the
			// pick-it-up-first message.
			a.Conditions.Add(c);
			check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_Held_By_Player;
			check.ConditionStep2 = "null";
			check.ConditionStep3 = "Open";
			trc = new Command();
			trc.CommandName = "Display Failure Message";
			trc.CommandText = "To wear ~object~, pick it up first.";
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			c.FailCommands.Add(trc);

			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Set Layered wear";
			trc.cmdtype = Command.CommandType.CT_ITEM_LAYERED_WEAR;
			trc.CommandPart2 = "null";
			// The layered-wear level is passed as text "1"; the matching remove command in this
			// entry's Unwear passes "0".
			trc.CommandPart3 = "1";

			c = new Condition("Is closed");
			// This Condition is placed inside PassCommands, after the layered-wear command, so Add
			// returns 1 here. Its own PassCommands hold two CT_SETOBJECTACTION commands naming
			// Unwear and Take.
			conditionindex = a.PassCommands.Add(c);

			check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_State_Check;
			check.ConditionStep2 = "null";
			// ConditionStep3 values in this method use two styles: state names such as "Open" or
			// "Locked", and the digits "1" and "0".
			check.ConditionStep3 = "1";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Unwear item";
			trc.CommandPart2 = "null";
			// This string equals the name given to an Action in this method; if either spelling
			// changes, change the other too.
			trc.CommandPart3 = "Unwear";
			c.PassCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Take item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Take";
			c.PassCommands.Add(trc);

			// action for unwear object
			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Unwear";
			// Unwear starts inactive, and the Wear action's nested commands name it.
			a.bActive = false;
			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Set Layered Remove";
			trc.cmdtype = Command.CommandType.CT_ITEM_LAYERED_REMOVE;
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "0";

			c = new Condition("Item is open");
			// A gate kept in Conditions, with a close-it-first message in FailCommands; the pass
			// side starts with the layered remove added above.
			a.Conditions.Add(c);
			check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_State_Check;
			check.ConditionStep2 = "null";
			check.ConditionStep3 = "1";
			trc = new Command();
			trc.CommandName = "Display Failure Message";
			trc.CommandText = "To unwear ~object~ first close it up.";
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			c.FailCommands.Add(trc);

			c = new Condition("Item is worn");
			// Nested the same way as the block in Wear, at PassCommands index 1; this one names
			// Wear and Take.
			conditionindex = a.PassCommands.Add(c);

			check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_State_Check;
			check.ConditionStep2 = "null";
			check.ConditionStep3 = "0";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Wear";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Wear";
			c.PassCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Take item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Take";
			c.PassCommands.Add(trc);

			// object locking
			qmi = new QuickMenuItem();
			index = QuickCommands.Add(qmi);
			// Entry 6 needs bLockable and holds the Lock and Unlock actions.
			qmi.bLockable = true;
			qmi.Name = "Lock";
			qmi.bCharacters = false;
			qmi.bObjects = true;
			qmi.bPlayer = false;
			qmi.bRooms = false;

			// action for lock object
			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Lock";
			a.bActive = true;
			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Set locked/unlocked";
			trc.cmdtype = Command.CommandType.CT_SETLOCKEDUNLOCKED;
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Locked";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			trc.CommandName = "Display Failure Message";
			trc.CommandText = "To lock ~object~&nbsp;you must close it first.";

			commandindex = a.PassCommands.Add(trc);
			c = new Condition("Item is open");
			// Lock's gate checks the item state against "Open", and its FailCommands message asks
			// for the item to be closed before locking.
			conditionindex = a.Conditions.Add(c);
			check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_State_Check;
			check.ConditionStep2 = "null";
			check.ConditionStep3 = "Open";
			trc = new Command();
			trc.CommandName = "Display Open Failure Message";
			trc.CommandText = "~Where~&nbsp;you have to close to lock~object~.";
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			c.FailCommands.Add(trc);

			// action for unlock object
			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Unlock";
			a.bActive = true;
			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Set locked/unlocked";
			trc.cmdtype = Command.CommandType.CT_SETLOCKEDUNLOCKED;
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Unlocked";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			trc.CommandName = "Display Failure Message";
			trc.CommandText = "To unlock ~object~&nbsp;you must close it first.";

			commandindex = a.PassCommands.Add(trc);
			c = new Condition("Item is closed");
			// Unlock follows the same layout as Lock: the state command at index 0, a display-text
			// command at index 1, and one gate in Conditions.
			conditionindex = a.Conditions.Add(c);
			check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_State_Check;
			check.ConditionStep2 = "null";
			check.ConditionStep3 = "Locked";
			trc = new Command();
			trc.CommandName = "Display Closed Failure Message";
			trc.CommandText = "~Where~&nbsp;you have to close to unlock~object~.";
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			c.FailCommands.Add(trc);

			// takeable and carriable		
			qmi = new QuickMenuItem();
			// Entry 7 sets bCarryable before Add, while other entries set their flags after Add.
			// It is the Take entry with no wearable flag set; entry 8 repeats it with bWearable.
			qmi.bCarryable = true;
			index = QuickCommands.Add(qmi);
			qmi.Name = "Take";
			qmi.bCharacters = false;
			qmi.bObjects = true;
			qmi.bPlayer = false;
			qmi.bRooms = false;

			// action for take object
			a = new Action();
			// Take has no Conditions. Its PassCommands hold, in order, move-to-inventory, a
			// display-text command, and CT_SETOBJECTACTION commands naming Drop and Wear.
			actionindex = qmi.Actions.Add(a);
			a.name = "Take";
			a.bActive = true;
			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Move Item to Inv";
			trc.cmdtype = Command.CommandType.CT_MOVEITEMTOINV;
			trc.CommandPart2 = "null";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			trc.CommandName = "Display Failure Message";
			trc.CommandText = "Ye cannae lift that! You force yer legs to open, but it still dunna budge.";

			commandindex = a.PassCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Drop item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Drop";

			commandindex = a.PassCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Wear item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Wear";

			commandindex = a.PassCommands.Add(trc);

			// action for drop object
			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Drop";
			// Drop starts inactive and is named by Take's commands; its own commands name Take and
			// Wear in turn.
			a.bActive = false;
			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Move Item to Room";
			trc.cmdtype = Command.CommandType.CT_MOVEITEMTOROOM;
			trc.CommandPart2 = "null";
			// The destination is stored as the literal string CurrentRoom.
			trc.CommandPart3 = "CurrentRoom";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			trc.CommandName = "Display Failure Message";
			trc.CommandText = "Ye cannae drop that! You stomp yer feet in place, but it still dunna budge.";

			commandindex = a.PassCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Take item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Take";

			commandindex = a.PassCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Wear item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Wear";

			commandindex = a.PassCommands.Add(trc);

			// object takeable and wearable
			qmi = new QuickMenuItem();
			qmi.bCarryable = true;
			// Entry 8 differs from entry 7 only in bWearable, and it adds Wear and Unwear actions
			// after Take and Drop.
			qmi.bWearable = true;
			index = QuickCommands.Add(qmi);
			qmi.Name = "Take";
			qmi.bCharacters = false;
			qmi.bObjects = true;
			qmi.bPlayer = false;
			qmi.bRooms = false;

			// action for take object
			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Take";
			a.bActive = true;
			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Move Item to Inv";
			trc.cmdtype = Command.CommandType.CT_MOVEITEMTOINV;
			trc.CommandPart2 = "null";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			trc.CommandName = "Display Failure Message";
			trc.CommandText = "Ye cannae lift that! You force yer legs to open, but it still dunna budge.";

			commandindex = a.PassCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Drop item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Drop";

			commandindex = a.PassCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Wear item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Wear";

			commandindex = a.PassCommands.Add(trc);

			// action for drop object
			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Drop";
			a.bActive = false;
			c = new Condition("Item is open");
			// This Drop has no Conditions of its own. Its two state checks sit inside
			// PassCommands, at index 0 testing "1" and at index 1 testing "0".
			conditionindex = a.PassCommands.Add(c);
			check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_State_Check;
			check.ConditionStep2 = "null";
			check.ConditionStep3 = "1";

			trc = new Command();
			// The first command stored under the "1" check is the layered remove, with no
			// CommandPart3 set.
			commandindex = c.PassCommands.Add(trc);
			trc.CommandName = "Set Layered Remove";
			trc.cmdtype = Command.CommandType.CT_ITEM_LAYERED_REMOVE;
			trc.CommandPart2 = "null";

			Condition c2 = new Condition("Item is worn");
			// c2 is nested inside c's PassCommands after the remove command, so Add returns 1.
			// That makes the structure action, then condition, then condition, then commands.
			conditionindex = c.PassCommands.Add(c2);

			check = c2.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_State_Check;
			check.ConditionStep2 = "null";
			check.ConditionStep3 = "0";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Wear";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Wear";
			c2.PassCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Take item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Take";
			c2.PassCommands.Add(trc);

			// c is reassigned here, but the earlier condition stays reachable at a.PassCommands
			// index 0; this one is added at index 1.
			c = new Condition("Is open");
			conditionindex = a.PassCommands.Add(c);

			check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_State_Check;
			check.ConditionStep2 = "null";
			check.ConditionStep3 = "0";

			trc = new Command();
			commandindex = c.PassCommands.Add(trc);
			trc.CommandName = "Move Item to Room";
			trc.cmdtype = Command.CommandType.CT_MOVEITEMTOROOM;
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "CurrentRoom";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Take item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Take";

			commandindex = c.PassCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Wear item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Wear";

			commandindex = c.PassCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			trc.CommandName = "Display Failure Message";
			trc.CommandText = "Ye cannae drop that! You stomp yer feet in place, but it still dunna budge.";
			// The drop text is the fourth and last command under this "0" check, after the move
			// and the two action names.
			c.PassCommands.Add(trc);

			// action for wear object
			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Wear";
			a.bActive = true;

			c = new Condition("Item is carried");
			// This Wear puts its held-by-player check at PassCommands index 0 rather than in
			// Conditions, and sets no ConditionStep3.
			conditionindex = a.PassCommands.Add(c);
			check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_Held_By_Player;
			check.ConditionStep2 = "null";

			trc = new Command();
			trc.CommandName = "Display Failure Message";
			trc.CommandText = "Ye cannae lift that! You force yer legs to open, but it still dunna budge.";
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			// This FailCommands list ends with four entries: the display text, move to inventory,
			// then action names Drop and Wear. So the take-and-update commands for an uncarried
			// item sit on the failure side of this check.
			commandindex = c.FailCommands.Add(trc);

			trc = new Command();
			commandindex = c.FailCommands.Add(trc);
			trc.CommandName = "Move Item to Inv";
			trc.cmdtype = Command.CommandType.CT_MOVEITEMTOINV;
			trc.CommandPart2 = "null";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Drop item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Drop";
			commandindex = c.FailCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Wear item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Wear";
			commandindex = c.FailCommands.Add(trc);

			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Set Layered wear";
			trc.cmdtype = Command.CommandType.CT_ITEM_LAYERED_WEAR;
			// Unlike the layered-wear command in entry 5, this one sets no CommandPart3.
			trc.CommandPart2 = "null";

			c = new Condition("Is closed");
			// PassCommands already holds the carried check and the wear command, so this condition
			// lands at index 2.
			conditionindex = a.PassCommands.Add(c);

			check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_State_Check;
			check.ConditionStep2 = "null";
			check.ConditionStep3 = "1";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Unwear item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Unwear";
			c.PassCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Take item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Take";
			c.PassCommands.Add(trc);

			// action for unwear object
			a = new Action();
			actionindex = qmi.Actions.Add(a);
			a.name = "Unwear";
			a.bActive = false;

			c = new Condition("Item is open");
			// Unwear's close-first gate goes into Conditions, as in entry 5.
			conditionindex = a.Conditions.Add(c);
			check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_State_Check;
			check.ConditionStep2 = "null";
			check.ConditionStep3 = "1";
			trc = new Command();
			trc.CommandName = "Display Failure Message";
			trc.CommandText = "To unwear ~object~ first close it up.";
			trc.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
			c.FailCommands.Add(trc);

			trc = new Command();
			commandindex = a.PassCommands.Add(trc);
			trc.CommandName = "Set Layered Remove";
			trc.cmdtype = Command.CommandType.CT_ITEM_LAYERED_REMOVE;
			// This remove command sets no CommandPart3, while entry 5's remove command passes "0".
			trc.CommandPart2 = "null";

			c = new Condition("Item is worn");
			// This worn check is the last thing added. After the method returns, QuickCommands
			// holds nine entries at indexes 0 through 8.
			a.PassCommands.Add(c);

			check = c.Checks[0] as Check;
			check.CondType = Condition.ConditionType.CT_Item_State_Check;
			check.ConditionStep2 = "null";
			check.ConditionStep3 = "0";

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Wear";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Wear";
			c.PassCommands.Add(trc);

			trc = new Command();
			trc.cmdtype = Command.CommandType.CT_SETOBJECTACTION;
			trc.CommandName = "Set action Take item";
			trc.CommandPart2 = "null";
			trc.CommandPart3 = "Take";
			c.PassCommands.Add(trc);
		}

		#endregion

	}
}
