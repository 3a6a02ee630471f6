/*
 * Holds the script command record that rooms, items and characters carry, and the static helpers
 * the editor builds around it. A Command is a CommandType plus free-text parameters; it is saved
 * by binary serialization or as XML, and the binary constructor renumbers types read from older
 * files before anything else sees them. ValidateCommand runs each parameter through the game's
 * text replacement and resolves it against the loaded Game, returning accumulated error text.
 * PopulateComboWithCommands is the one list pairing each type with its display name, and
 * GetCommandName and GetCommandItem both search that list, while GetCommandHelpText,
 * PopulateTreeViewWithCommands and ContainsValue serve help, searching and text matching.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml;
using System.Management;
using System.Drawing;
using System.Linq;

namespace Rags
{
    /// <summary>
    /// Implements ISerializable, so the values are written by GetObjectData and read back by the
    /// protected constructor under fixed key names rather than by the default field layout; being
    /// sealed, nothing derives from it to call that constructor.
    /// </summary>
    [Serializable()]
    public sealed class Command : ISerializable
    {
        #region FIELDS

        /// <summary>
        /// A new Command holds CT_UNINITIALIZED, the enum's zero value, until set. Both binary and
        /// XML saves write it as the member name, so renaming a member makes loading files that
        /// used the old name throw.
        /// </summary>
        public CommandType cmdtype;
        /// <summary>
        /// Written and read by binary serialization and searched by ContainsValue, but GetXMLData
        /// leaves it out, so after loading from XML it keeps whatever value the object had before
        /// SetXMLData ran.
        /// </summary>
        public String CommandName = "";
        /// <summary>
        /// Free text of the command; ValidateCommand passes it through text replacement only to
        /// quote it in the custom choice error messages.
        /// </summary>
        public String CommandText = "";
        /// <summary>
        /// ValidateCommand reads CommandPart2 as the main target (a character, item, room, timer or
        /// variable, given by name or by a special guid string) and CommandPart3 as the second
        /// target for the commands that have one.
        /// </summary>
        public String CommandPart2 = "";
        public String CommandPart3 = "";
        public String CommandPart4 = "";

        /// <summary>
        /// Choice strings for the command. GetXMLData casts every entry to String, so any other
        /// kind of object stored here makes XML saving throw; older binary data without this entry
        /// loads as an empty list.
        /// </summary>
        public ArrayList CustomChoices = new ArrayList();
        
        /// <summary>
        /// Saved only through binary serialization; the XML form carries no copy, so a Command
        /// loaded from XML keeps the fresh instance created here.
        /// </summary>
        public EnhancedInputData EnhInputData = new EnhancedInputData();

        /// <summary>
        /// Member order matters: older binary files stored the numeric value, and the upgrade steps
        /// in the deserializing constructor shift those numbers by fixed amounts measured against
        /// the present positions. Inserting or reordering members before existing ones changes what
        /// those shifted numbers land on.
        /// </summary>
        public enum CommandType
        { 
            /// <summary>
            /// Zero value, so it is the default for a new Command; it is added to no picker and has
            /// no help case, so GetCommandName returns an empty string for it and
            /// GetCommandHelpText falls to its default text.
            /// </summary>
            CT_UNINITIALIZED, 

            /// <summary>
            /// Custom choice group, numbered 1 to 3; add and remove need a colon-separated
            /// CommandPart2 in ValidateCommand, clear has no check.
            /// </summary>
            CT_ACTION_ADD_CUSTOMCHOICE,
            CT_ACTION_CLEAR_CUSTOMCHOICE,
            CT_ACTION_REMOVE_CUSTOMCHOICE,

            /// <summary>
            /// Character commands, numbered 4 to 12 counting CT_UNINITIALIZED as 0; these present
            /// numbers are what the upgrade shifts must map older stored values onto.
            /// </summary>
            CT_DISPLAYCHARDESC, 
            CT_MOVECHAR, 
            CT_MOVECHARINVTOPLAYER,
            CT_SETCHARACTION, 
            CT_CHAR_SET_CUSTOM_PROPERTY, 
            CT_CHAR_SET_CUSTOM_PROPERTY_JS, 
            CT_SETCHARDESC, 
            CT_CHAR_SET_GENDER,
            CT_CHAR_SET_NAME,

            /// <summary>
            /// General text and flow commands, 13 to 18; none of them has a validation case, so
            /// they always pass ValidateCommand.
            /// </summary>
            CT_COMMENT,
            CT_DEBUGTEXT,
            CT_DISPLAYTEXT, 
            CT_EXPORTVARIABLE, 
            CT_IMPORTVARIABLE, 
            CT_PAUSEGAME,

            CT_DISPLAYLAYEREDPICTURE,
            CT_DISPLAYPICTURE,

            /// <summary>
            /// Music and compass commands appear in the combo picker but have no help case and no
            /// tree node, so they get the default help text and cannot be chosen from the search
            /// tree.
            /// </summary>
            CT_MM_SET_BACKGROUND_MUSIC, 
            CT_MM_STOP_BACKGROUND_MUSIC,
            CT_MM_PLAY_SOUNDEFFECT, 
            CT_MM_SET_MAIN_COMPASS, 
            CT_MM_SET_UD_COMPASS, 

            CT_LAYEREDIMAGE_ADD, 
            CT_LAYEREDIMAGE_CLEAR, 
            CT_LAYEREDIMAGE_REMOVE, 
            CT_LAYEREDIMAGE_REPLACE,

            /// <summary>
            /// Item commands, 30 to 46; most of their validation cases accept the self-object guid
            /// string in CommandPart2 without any lookup.
            /// </summary>
            CT_DISPLAYITEMDESC,
            CT_ITEM_LAYERED_REMOVE,
            CT_ITEM_LAYERED_WEAR,
            CT_MOVEITEMTOCHAR, 
            CT_MOVEITEMTOINV, 
            CT_MOVEITEMTOOBJ, 
            CT_MOVEITEMTOROOM, 
            CT_SETOBJECTACTION, 
            CT_ITEM_SET_CUSTOM_PROPERTY, 
            CT_ITEM_SET_CUSTOM_PROPERTY_JS, 
            CT_SETITEMDESC, 
            CT_ITEM_SET_NAME_OVERRIDE,
            CT_SETLOCKEDUNLOCKED,
            CT_SETOPENCLOSED,
            CT_SETITEMTOWORN,
            CT_ITEM_SET_VISIBILITY,
            CT_ITEMS_MOVE_CONTAINER_TO_CONTAINER,

            CT_LOOP_BREAK,

            /// <summary>
            /// Player commands, 48 to 62; among them only the inventory moves, the player move and
            /// gender have checks in ValidateCommand.
            /// </summary>
            CT_CANCELMOVE,
            CT_DISPLAYPLAYERDESC,
            CT_SETLAYEREDPLAYERPORTRAIT,
            CT_MOVEINVENTORYTOCHAR, 
            CT_MOVEINVENTORYTOROOM, 
            CT_MOVEPLAYER,
            CT_MOVETOCHAR, 
            CT_MOVETOOBJ,
            CT_PLAYER_SET_CUSTOM_PROPERTY, 
            CT_PLAYER_SET_CUSTOM_PROPERTY_JS, 
            CT_SETPLAYERACTION, 
            CT_SETPLAYERDESC, 
            CT_SETPLAYERGENDER,
            CT_SETPLAYERNAME, 
            CT_SETPLAYERPORTRAIT, 

            /// <summary>
            /// Room commands, 63 to 74, ending with CT_SETROOMPIC, whose present number is the
            /// cut-off used by one of the upgrade steps.
            /// </summary>
            CT_DISPLAYROOMDESCRIPTION,
            CT_DISPLAYROOMPICTURE,
            CT_ROOM_MOVE_ITEMS_TO_PLAYER, 
            CT_SETROOMACTION, 
            CT_ROOM_SET_CUSTOM_PROPERTY, 
            CT_ROOM_SET_CUSTOM_PROPERTY_JS, 
            CT_SETROOMDESCRIPTION, 
            CT_SETEXIT, 
            CT_SETEXITDESTINATION,
            CT_ROOM_SET_NAME_OVERRIDE,
            CT_SETROOMLAYEREDPIC, 
            CT_SETROOMPIC, 

            /// <summary>
            /// Timer commands, 75 to 79; execute, reset and set need CommandPart2 to name an
            /// existing timer.
            /// </summary>
            CT_EXECUTETIMER,
            CT_RESETTIMER,
            CT_TIMER_SET_CUSTOM_PROPERTY, 
            CT_TIMER_SET_CUSTOM_PROPERTY_JS, 
            CT_SETTIMER,

            /// <summary>
            /// Variable commands, 80 to 95, which also take in the random group lookups for items
            /// and music maps.
            /// </summary>
            CT_DISPLAYVARIABLE,
            CT_SETVARIABLE,
            CT_ITEM_GETRANDOMGROUP, 
            CT_MM_GETRANDOMGROUP,
            CT_VARIABLE_SET_JAVASCRIPT,
            CT_SETVARIABLEBYINPUT, 
            CT_VARIABLE_SET_CUSTOM_PROPERTY, 
            CT_VARIABLE_SET_CUSTOM_PROPERTY_JS, 
            CT_VARIABLE_SET_RANDOMLY, 
            CT_VARIABLE_SET_WITH_CHARPROPERTYVALUE,
            CT_VARIABLE_SET_WITH_ITEMPROPERTYVALUE,
            CT_VARIABLE_SET_WITH_PLAYERPROPERTYVALUE,
            CT_VARIABLE_SET_WITH_ROOMPROPERTYVALUE,
            CT_VARIABLE_SET_WITH_TIMERPROPERTYVALUE,
            CT_VARIABLE_SET_WITH_VARIABLE,
            CT_VARIABLE_SET_WITH_VARIABLEPROPERTYVALUE,

            /// <summary>
            /// Highest member, 96 in the present numbering; it is added last to the combo picker.
            /// </summary>
            CT_ENDGAME,
            // Types that only the action editor tests for; none has a picker entry.
            CT_DISABLEEXIT, CT_ENABLEEXIT, CT_OPENEXIT, CT_CLOSEEXIT, CT_SETSTRINGTABLE,
            CT_Variable_VariableAssignment, CT_Walkthrough_RunStep,
        }

        #endregion FIELDS

        #region CONSTRUCTORS

        /// <summary>
        /// Leaves every field at its initializer: CT_UNINITIALIZED, empty strings, an empty choice
        /// list and a new EnhancedInputData. SetXMLData relies on this, since it only overwrites
        /// fields whose section is present.
        /// </summary>
        public Command() {}

        #endregion CONSTRUCTORS

        #region FUNCTIONS

        #region persistence

        /// <summary>
        /// Called by the formatter when loading binary data. The name, text and three parts are
        /// required, so a missing entry throws and is rethrown as the generic load failure; the
        /// type, choice list and input data each have their own fallback. After reading, the type
        /// number may be shifted to account for members inserted since the file was written.
        /// </summary>
        protected Command(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");

            // Everything inside, including the upgrade steps, reports failure as one Exception
            // with a fixed message naming the .rag file.
            try
            {
                // The type argument is taken from the field's current value; the empty-string
                // initializer makes it typeof(string).
                CommandName = (String)info.GetValue("CommandName", CommandName.GetType());

                try
                {
                    // Current saves store the member name (see GetObjectData), parsed here
                    // ignoring case. If the stored entry is the enum itself rather than a string,
                    // the string cast throws and the catch reads it as the enum type instead; a
                    // name matching no member also lands in the catch, and if that second read
                    // fails the outer catch reports it.
                    cmdtype = (Command.CommandType)Enum.Parse(typeof(Command.CommandType), (String)info.GetValue("cmdtype", CommandName.GetType()), true);
                }


                catch
                {
                    // type wasn't stored as string, so try to read as binary 
                    cmdtype = (Command.CommandType)info.GetValue("cmdtype", cmdtype.GetType()); 
                }

                // Each of these reads requires its entry to exist, and each takes typeof(string)
                // from its field's empty-string initializer.
                CommandText = (String)info.GetValue("CommandText", CommandText.GetType());
                CommandPart2 = (String)info.GetValue("CommandPart2", CommandPart2.GetType());
                CommandPart3 = (String)info.GetValue("CommandPart3", CommandPart3.GetType());
                CommandPart4 = (String)info.GetValue("CommandPart4", CommandPart4.GetType());

                try
                {
                    // Data saved without a choice list makes GetValue throw; the catch turns that
                    // into an empty list so such saves still load.
                    CustomChoices = (ArrayList)info.GetValue("CustomChoices", CustomChoices.GetType());
                }
                catch
                {
                    CustomChoices = new ArrayList();
                }

                try
                {
                    // Same fallback for the input data: a missing entry yields a fresh
                    // EnhancedInputData instead of failing the whole command.
                    EnhInputData = (EnhancedInputData)info.GetValue("EnhInputData", EnhInputData.GetType());
                }
                catch
                {
                    EnhInputData = new EnhancedInputData();
                }

                // Upgrade steps read static state on Game, so the loader must set bUpgrading and
                // CurrentObjectVersionNumber before the formatter builds commands. Each step runs
                // when the file's version string, compared as case-insensitive text, sorts below
                // the step's version. A file below 0.1.4 passes all three tests, so shifts
                // accumulate and each test sees the value the earlier step left: a stored 70
                // becomes 72 here, stays 72 next because 72 is not above CT_SETROOMPIC at 74, then
                // becomes 76 and finally 77.
                if (Game.bUpgrading == true && string.Compare(Game.CurrentObjectVersionNumber, "0.1.4", true) < 0)
                {
                    // Values of 50 and above move up by two; 49 and below keep their number, so a
                    // stored 49 stays 49 and a stored 50 becomes 52.
                    if ((int)cmdtype > 49)
                        cmdtype += 2;   // shift cmdtypes to reflect additions
                }

                if (Game.bUpgrading == true && string.Compare(Game.CurrentObjectVersionNumber, "0.1.5", true) < 0)
                {
                    // Compares with the present number of CT_SETROOMPIC rather than a literal, so
                    // this cut-off moves whenever members are inserted before CT_SETROOMPIC; a
                    // value of 75 or more moves up by one.
                    if ((int)cmdtype > ((int)CommandType.CT_SETROOMPIC))
                        cmdtype += 1;   // shift cmdtypes to reflect additions
                }

                if (Game.bUpgrading == true && string.Compare(Game.CurrentObjectVersionNumber, "0.1.7", true) < 0)
                {
                    // Two bands: values above 28 move up by four, values from 16 to 28 by one, and
                    // 15 and below are unchanged, so a stored 20 becomes 21 and a stored 30
                    // becomes 34.
                    if ((int)cmdtype > 28)
                        cmdtype += 4;   // shift cmdtypes to reflect additions
                    else
                        if ((int)cmdtype > 15)
                            cmdtype += 1;   // shift cmdtypes to reflect additions

                    // Runs on the value just shifted, not the stored one: a stored 63 goes to 67
                    // above and then to 68 here, while a stored 62 reaches exactly 66 and stays
                    // there.
                    if ((int)cmdtype > 66)
                        cmdtype++;
                }
            }
            catch (Exception exc)
            {
                // Gives the caller a single exception type with a fixed message for every
                // deserialization problem inside this command.
                throw new Exception("Failed to deserialize Command in .rag file.", exc);
            }
        }   // DESERIALIZE Constructor

        /// <summary>
        /// The LinkDemand requires any caller linking to this method to hold the
        /// SerializationFormatter permission; the formatter calls it to collect the values the
        /// deserializing constructor reads back.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");
            
            // Writes exactly the keys the deserializing constructor reads; any key added here
            // needs a matching read there, with a fallback if older data may lack it.
            info.AddValue("CommandName", CommandName);
            // Stored as the member name rather than the number, so values saved this way are not
            // moved by later member insertions; this is the form the constructor tries first.
            info.AddValue("cmdtype", cmdtype.ToString());
            info.AddValue("CommandText", CommandText);
            info.AddValue("CommandPart2", CommandPart2);
            info.AddValue("CommandPart3", CommandPart3);
            info.AddValue("CommandPart4", CommandPart4);

            // The list and the input data are saved as object graphs, so everything they hold must
            // itself be serializable for saving to succeed.
            info.AddValue("CustomChoices", CustomChoices);
            
            info.AddValue("EnhInputData", EnhInputData);
        }

        /// <summary>
        /// Appends one Command element to the caller's builder: the type name, text and parts two
        /// to four through Game.AddXMLSection, then a CustomChoices block only when choices exist.
        /// CommandName and EnhInputData are not written, and the builder passed by ref is only
        /// appended to, never replaced.
        /// </summary>
        public void GetXMLData(ref StringBuilder CurDoc)
        {
            CurDoc.Append("<Command>");
            // The member name written here is what SetXMLData hands back to Enum.Parse, so it must
            // stay a valid member name.
            Game.AddXMLSection(ref CurDoc, "CommandType", cmdtype.ToString());
            Game.AddXMLSection(ref CurDoc, "CommandText", CommandText);
            Game.AddXMLSection(ref CurDoc, "CommandPart2", CommandPart2);
            Game.AddXMLSection(ref CurDoc, "CommandPart3", CommandPart3);
            Game.AddXMLSection(ref CurDoc, "CommandPart4", CommandPart4);

            // Leaving the block out for an empty list loses nothing on load, because SetXMLData
            // leaves the list untouched when the section is absent.
            if (this.CustomChoices.Count > 0)
            {
                CurDoc.Append("<CustomChoices>");
                // The foreach casts each entry to String; every choice gets its own CustomChoice
                // wrapper holding a Choice section.
                foreach (String cc in CustomChoices)
                {
                    CurDoc.Append("<CustomChoice>");
                    Game.AddXMLSection(ref CurDoc, "Choice", cc);
                    CurDoc.Append("</CustomChoice>");
                }
                CurDoc.Append("</CustomChoices>");
            }

            CurDoc.Append("</Command>");
        }

        /// <summary>
        /// Reads sections from a node written by GetXMLData. Each field is set only when its
        /// section is found, so absent sections keep the values the object already had, which on a
        /// new Command are the initializers.
        /// </summary>
        public void SetXMLData(ref XmlNode CurNode)
        {
            XmlNode temp = Game.GetXMLSection(ref CurNode, "CommandType");
            if (temp != null)
                cmdtype = (Command.CommandType)Enum.Parse(typeof(Command.CommandType), temp.InnerText, true);

            temp = Game.GetXMLSection(ref CurNode, "CommandText");
            if (temp != null)
                CommandText = temp.InnerText;

            temp = Game.GetXMLSection(ref CurNode, "CommandPart2");
            if (temp != null)
                CommandPart2 = temp.InnerText;

            temp = Game.GetXMLSection(ref CurNode, "CommandPart3");
            if (temp != null)
                CommandPart3 = temp.InnerText;

            temp = Game.GetXMLSection(ref CurNode, "CommandPart4");
            if (temp != null)
                CommandPart4 = temp.InnerText;

            // Choices are appended, not replaced, so calling this on a Command that already has
            // choices keeps them and adds the saved ones after them.
            temp = Game.GetXMLSection(ref CurNode, "CustomChoices");
            if (temp != null)
            {
                // Takes every child of the CustomChoices section in document order; InnerText
                // joins the text of all nested nodes, so the text inside each wrapper's nested
                // section is what gets stored.
                for (int p = 0; p < temp.ChildNodes.Count; ++p)
                {
                    XmlNode tempnode = temp.ChildNodes[p];
                    string cc = tempnode.InnerText;
                    int index = CustomChoices.Add(cc);
                }
            }
        }

        #endregion persistence

        #region scriptvalidation

        /// <summary>
        /// Checks one command against the game and returns error text, empty when nothing is wrong.
        /// Parameters first go through PerformTextReplacements with a null second argument, so
        /// checks see substituted values. Within a case each failed lookup appends its message with
        /// no separator, so two bad targets return both messages run together. Types with no check,
        /// whether listed with a bare break or falling to default, always return empty.
        /// </summary>
        public static string ValidateCommand(ref Command cmd, ref Game TheGame)
        {
            //must return a non-empty string if it fails, for display as error to user
            String ret = String.Empty;

            // Lookup results are tested only for null; a check passes as soon as its lookup
            // returns any object.
            String[] pieces = null;
            Character tempchar = null;
            GameObject tempobject = null;
            Room tempRoom = null;
            GameVariable tempvar = null;
            Timer tempTimer = null;

            // Replacement works on local copies, so validation never changes the fields of
            // cmd.
            String part2 = TheGame.PerformTextReplacements(cmd.CommandPart2, null);
            String part3 = TheGame.PerformTextReplacements(cmd.CommandPart3, null);
            String part4 = TheGame.PerformTextReplacements(cmd.CommandPart4, null);
            String ctext = TheGame.PerformTextReplacements(cmd.CommandText, null);

	        switch (cmd.cmdtype) 
	        {
                // CommandPart2 must split on ':' into at least two pieces: "Go north:Cellar" gives
                // two and passes, "Go north" gives one and fails. Only the count of pieces is
                // checked, not what either piece names.
                case CommandType.CT_ACTION_ADD_CUSTOMCHOICE:
                    pieces = part2.Split(':');
                    if (pieces.Length < 2)
                        ret = ret + "Insufficient parameters for Add Custom Choice command '" + part2 + "', '" + ctext + "'";                        
                    break;

                // Same colon rule as Add Custom Choice; Clear Custom Choice has no case and always
                // passes.
                case CommandType.CT_ACTION_REMOVE_CUSTOMCHOICE:
                    pieces = part2.Split(':');
                    if (pieces.Length < 2)
                        ret = ret + "Insufficient parameters for Remove Custom Choice command '" + part2 + "', '" + ctext + "'";
                    break;

                // Characters are looked up only by name in CommandPart2; unlike items and rooms
                // there is no special guid that skips the lookup.
                case CommandType.CT_DISPLAYCHARDESC:
                    tempchar = TheGame.GetCharacterByName(part2);
                    if (tempchar == null)
                        ret = ret + "Invalid character specified in Display Character command";
                    break;

                // The character in CommandPart2 and the destination in CommandPart3 are checked
                // independently, so both messages can appear together.
                case CommandType.CT_MOVECHAR:
                    tempchar = TheGame.GetCharacterByName(part2);
                    if (tempchar == null)
                        ret = ret + "Invalid character specified in Move Character command";
                    // The void and current room guid strings pass without lookup; anything else
                    // must resolve as a room through GetRoomForValidation or, failing that, as a
                    // room name.
                    if (part3 != Room.VoidRoomGuid.ToString())
                    {
                        if (part3 != Room.CurrentRoomGuid.ToString())
                        {
                            tempRoom = TheGame.GetRoomForValidation(part3);
                            if (tempRoom == null)
                            {
                               // legacy, if it's not the special guids then it's a room name
                                tempRoom = TheGame.GetRoomByName(ref part3);
                                if (tempRoom == null)
                                    ret = ret + "Invalid destination room specified in Move Character command";
                            }
                        }
                    }
                    break;

                case CommandType.CT_SETCHARACTION:
                    tempchar = TheGame.GetCharacterByName(part2);
                    if (tempchar == null)
                        ret = ret + "Invalid character specified in Set Character Action command";
                    break;

                case CommandType.CT_SETCHARDESC:
                    tempchar = TheGame.GetCharacterByName(part2);
                    if (tempchar == null)
                        ret = ret + "Invalid character specified in Set Character Description command";
                    break;


                case CommandType.CT_DISPLAYITEMDESC:
                    // An item given as the self-object guid string passes without lookup.
                    // Otherwise GetObjectByName is tried, then GetObjectByNameOld, and the error
                    // is added only when both return null.
                    if (part2 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part2);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part2);
                            if (tempobject == null)
                                ret = ret + "Invalid character specified in Display Item Description command";
                        }
                    }
                    break;

                // Item check on CommandPart2 as for Display Item Desc, followed by a character
                // check on CommandPart3 that runs whether or not the item was found.
                case CommandType.CT_MOVEITEMTOCHAR:
                    if (part2 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part2);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part2);
                            if (tempobject == null)
                                ret = ret + "Invalid item specified in Move Item to Char command";
                        }
                    }
                    // No self or special value applies here, so CommandPart3 must name an existing
                    // character.
                    tempchar = TheGame.GetCharacterByName(part3);
                    if (tempchar == null)
                        ret = ret + "Invalid character specified in Move Item to Char command";
                    break;

                // Only the item in CommandPart2 is checked for this command.
                case CommandType.CT_MOVEITEMTOINV:
                    if (part2 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part2);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part2);
                            if (tempobject == null)
                                ret = ret + "Invalid item specified in Move Item to Inventory command";
                        }
                    }
                    break;

                // Source container in CommandPart2 and target in CommandPart3 go through the same
                // self-guid, name, old-name sequence; both failures carry the same message, so two
                // failures repeat it.
                case CommandType.CT_ITEMS_MOVE_CONTAINER_TO_CONTAINER:
                    if (part2 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part2);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part2);  // legacy, if can't find it by name then is it a description
                            if (tempobject == null)
                                ret = ret + "Invalid container item specified in Move Item from Container to Container command";
                        }
                    }
                    // tempobject is simply overwritten here; the second check does not depend on
                    // the outcome of the first.
                    if (part3 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part3);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part3);  // legacy, if can't find it by name then is it a description
                            if (tempobject == null)
                                ret = ret + "Invalid container item specified in Move Item from Container to Container command";
                        }
                    }
                    break;

                // Same two-item pattern as the container move, with CommandPart3 as the receiving
                // item.
                case CommandType.CT_MOVEITEMTOOBJ:
                    if (part2 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part2);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part2);  // legacy, if can't find it by name then is it a description
                            if (tempobject == null)
                                ret = ret + "Invalid item specified in Move Item to Other Item command";
                        }
                    }
                    if (part3 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part3);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part3);  // legacy, if can't find it by name then is it a description
                            if (tempobject == null)
                                ret = ret + "Invalid item specified in Move Item to Other Item command";
                        }
                    }
                    break;

                // Item in CommandPart2 and destination room in CommandPart3, each checked on its
                // own with the void and current room exemptions used for Move Character.
                case CommandType.CT_MOVEITEMTOROOM:
                    if (part2 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part2);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part2);  // legacy, if can't find it by name then is it a description
                            if (tempobject == null)
                                ret = ret + "Invalid item specified in Move Item to Room command";
                        }
                    }
                    if (part3 != Room.VoidRoomGuid.ToString())
                    {
                        if (part3 != Room.CurrentRoomGuid.ToString())
                        {
                            tempRoom = TheGame.GetRoomForValidation(part3);
                            if (tempRoom == null)
                            {
                                // also allow existing name string
                                tempRoom = TheGame.GetRoomByName(ref part3);
                                if (tempRoom == null)
                                    ret = ret + "Invalid destination room specified in Move Item to Room command";
                            }
                        }
                    }
                    break;

                // Only the target item is resolved; the text being set is not examined.
                case CommandType.CT_SETOBJECTACTION:
                    if (part2 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part2);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part2);  // legacy, if can't find it by name then is it a description
                            if (tempobject == null)
                                ret = ret + "Invalid object specified in Set Object Action command";
                        }
                    }
                    break;

                case CommandType.CT_SETITEMDESC:
                    if (part2 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part2);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part2);  // legacy, if can't find it by name then is it a description
                            if (tempobject == null)
                                ret = ret + "Invalid item specified in Set Item Description command";
                        }
                    }
                    break;

                case CommandType.CT_SETLOCKEDUNLOCKED:
                    if (part2 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part2);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part2);  // legacy, if can't find it by name then is it a description
                            if (tempobject == null)
                                ret = ret + "Invalid item specified in Set Lock/Unlock command";
                        }
                    }
                    break;

                // Same item resolution as the other item cases, but the message tells the author
                // to give the name rather than the description.
                case CommandType.CT_SETOPENCLOSED:
                    if (part2 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part2);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part2);  // legacy, if can't find it by name then is it a description
                            if (tempobject == null)
                                ret += "Name of object required in Set Open/Close command, not the description";
                        }
                    }
                    break;

                case CommandType.CT_SETITEMTOWORN:
                    if (part2 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part2);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part2);  // legacy, if can't find it by name then is it a description
                            if (tempobject == null)
                                ret = ret + "Invalid item specified in Set Item Worn command";
                        }
                    }
                    break;

                case CommandType.CT_ITEM_SET_VISIBILITY:
                    if (part2 != GameObject.SelfObjectGuid.ToString())
                    {
                        tempobject = TheGame.GetObjectByName(part2);
                        if (tempobject == null)
                        {
                            tempobject = TheGame.GetObjectByNameOld(part2);  // legacy, if can't find it by name then is it a description
                            if (tempobject == null)
                                ret = ret + "Invalid item specified in Set Item Visibility command";
                        }
                    }
                    break;

                // The target character is in CommandPart2 here, whereas Move Item to Char takes it
                // from CommandPart3.
                case CommandType.CT_MOVEINVENTORYTOCHAR:
                    tempchar = TheGame.GetCharacterByName(part2);
                    if (tempchar == null)
                        ret = ret + "Invalid character specified in Move Inventory to Char command";
                    break;

                // CommandPart2 holds the room for the inventory and player moves, with the same
                // void and current room exemptions and name fallback as the destinations above.
                case CommandType.CT_MOVEINVENTORYTOROOM:
                    if (part2 != Room.VoidRoomGuid.ToString())
                    {
                        if (part2 != Room.CurrentRoomGuid.ToString())
                        {
                            tempRoom = TheGame.GetRoomForValidation(part2);
                            if (tempRoom == null)
                            {
                                // also allow existing name string
                                tempRoom = TheGame.GetRoomByName(ref part2);
                                if (tempRoom == null)
                                    ret = ret + "Invalid destination room specified in Move Inventory to Room command";
                            }
                        }
                    }
                    break;

                case CommandType.CT_MOVEPLAYER:
                    if (part2 != Room.VoidRoomGuid.ToString())
                    {
                        if (part2 != Room.CurrentRoomGuid.ToString())
                        {
                            tempRoom = TheGame.GetRoomForValidation(part2);
                            if (tempRoom == null)
                            {
                                // also allow existing name string
                                tempRoom = TheGame.GetRoomByName(ref part2);
                                if (tempRoom == null)
                                    ret = ret + "Invalid destination room specified in Move Player command";
                            }
                        }
                    }
                    break;

                // Enum.Parse without the ignore-case flag is case-sensitive, so the text must
                // match a Player.Gender member name exactly; a numeric string is also accepted.
                // Only whether the parse succeeds matters to the result.
                case CommandType.CT_SETPLAYERGENDER:
                    try
                    {
                        Player.Gender g = (Player.Gender)Enum.Parse(typeof(Player.Gender), part2);
                    }
                    catch
                    {
                        ret += "Invalid Gender expression, must be Male or Female";
                    }
                    break;

                case CommandType.CT_DISPLAYROOMDESCRIPTION:
                    // Written as one combined condition, but it behaves the same as the nested
                    // checks in the neighbouring room cases.
                    if (part2 != Room.VoidRoomGuid.ToString() && part2 != Room.CurrentRoomGuid.ToString())
                    {
                        tempRoom = TheGame.GetRoomForValidation(part2);
                        if (tempRoom == null)
                        {
                            // also allow existing name string
                            tempRoom = TheGame.GetRoomByName(ref part2);
                            if (tempRoom == null)
                                ret = ret + "Invalid room specified in Display Room Description command";
                        }
                    }
                    break;

                // Display Room Picture and the room cases after it share one pattern on
                // CommandPart2: the void or current guid string skips the lookup, otherwise a guid
                // lookup and then a name lookup must succeed.
                case CommandType.CT_DISPLAYROOMPICTURE:
                    if (part2 != Room.VoidRoomGuid.ToString())
                    {
                        if (part2 != Room.CurrentRoomGuid.ToString())
                        {
                            tempRoom = TheGame.GetRoomForValidation(part2);
                            if (tempRoom == null)
                            {
                                // also allow existing name string
                                tempRoom = TheGame.GetRoomByName(ref part2);
                                if (tempRoom == null)
                                    ret = ret + "Invalid room specified in Display Room Picture command";
                            }
                        }
                    }
                    break;

                case CommandType.CT_SETROOMACTION:
                    if (part2 != Room.VoidRoomGuid.ToString())
                    {
                        if (part2 != Room.CurrentRoomGuid.ToString())
                        {
                            tempRoom = TheGame.GetRoomForValidation(part2);
                            if (tempRoom == null)
                            {
                                // also allow existing name string
                                tempRoom = TheGame.GetRoomByName(ref part2);
                                if (tempRoom == null)
                                    ret = ret + "Invalid destination room specified in Set Room Action command";
                            }
                        }
                    }
                    break;

                case CommandType.CT_SETROOMDESCRIPTION:
                    if (part2 != Room.VoidRoomGuid.ToString())
                    {
                        if (part2 != Room.CurrentRoomGuid.ToString())
                        {
                            tempRoom = TheGame.GetRoomForValidation(part2);
                            if (tempRoom == null)
                            {
                                // also allow existing name string
                                tempRoom = TheGame.GetRoomByName(ref part2);
                                if (tempRoom == null)
                                    ret = ret + "Invalid destination room specified in Set Room Description command";
                            }
                        }
                    }
                    break;

                // Only the room whose exits change, given in CommandPart2, is checked; the other
                // exit parameters are not looked up.
                case CommandType.CT_SETEXIT:
                    if (part2 != Room.VoidRoomGuid.ToString())
                    {
                        if (part2 != Room.CurrentRoomGuid.ToString())
                        {
                            tempRoom = TheGame.GetRoomForValidation(part2);
                            if (tempRoom == null)
                            {
                                // also allow existing name string
                                tempRoom = TheGame.GetRoomByName(ref part2);
                                if (tempRoom == null)
                                    ret = ret + "Invalid destination room specified in Set Exit command";
                            }
                        }
                    }
                    break;

                case CommandType.CT_SETROOMPIC:
                    if (part2 != Room.VoidRoomGuid.ToString())
                    {
                        if (part2 != Room.CurrentRoomGuid.ToString())
                        {
                            tempRoom = TheGame.GetRoomForValidation(part2);
                            if (tempRoom == null)
                            {
                                // also allow existing name string
                                tempRoom = TheGame.GetRoomByName(ref part2);
                                if (tempRoom == null)
                                    ret = ret + "Invalid destination room specified in Set Room Picture command";
                            }
                        }
                    }
                    break;

                // Timers are looked up by name in CommandPart2 for execute, reset and set alike.
                case CommandType.CT_EXECUTETIMER:
                    tempTimer = TheGame.GetTimerByName(part2);
                    if (tempTimer == null)
                        ret = ret + "Invalid Timer specified in Execute Timer command";
                    break;

                case CommandType.CT_RESETTIMER:
                    tempTimer = TheGame.GetTimerByName(part2);
                    if (tempTimer == null)
                        ret = ret + "Invalid Timer specified in Execute Timer command";
                    break;

                case CommandType.CT_SETTIMER:
                    tempTimer = TheGame.GetTimerByName(part2);
                    if (tempTimer == null)
                        ret = ret + "Invalid Timer specified in Set Timer command";
                    break;

                // Variables are looked up by name in CommandPart2 for display, set and set
                // randomly.
                case CommandType.CT_DISPLAYVARIABLE:
                    tempvar = TheGame.GetVariableByName(part2);
                    if (tempvar == null)
                        ret = ret + "Invalid variable specified in Display Variable command";
                    break;

                case CommandType.CT_SETVARIABLE:
                    tempvar = TheGame.GetVariableByName(part2);
                    if (tempvar == null)
                        ret = ret + "Invalid variable specified in Set Variable command";
                    break;

                // The variable for this command is taken from CommandPart3, not CommandPart2.
                case CommandType.CT_SETVARIABLEBYINPUT:
                    tempvar = TheGame.GetVariableByName(part3);
                    if (tempvar == null)
                        ret = ret + "Invalid variable specified in Set Variable By Input command";
                    break;

                case CommandType.CT_VARIABLE_SET_RANDOMLY:
                    tempvar = TheGame.GetVariableByName(part2);
                    if (tempvar == null)
                        ret = ret + "Invalid variable specified in Set Variable Randomly command";
                    break;

                // These listed types do no checking and leave ret empty, exactly as unlisted types
                // do through default.
                case CommandType.CT_ITEM_LAYERED_REMOVE:
                    break;
                case CommandType.CT_ITEM_LAYERED_WEAR:
                    break;
                case CommandType.CT_ITEM_SET_CUSTOM_PROPERTY:
                    break;
                case CommandType.CT_ITEM_SET_CUSTOM_PROPERTY_JS:
                    break;
                case CommandType.CT_ITEM_SET_NAME_OVERRIDE:
                    break;
                case CommandType.CT_LOOP_BREAK:
                    break;
                case CommandType.CT_CANCELMOVE:
                    break;
                case CommandType.CT_DISPLAYPLAYERDESC:
                    break;
                case CommandType.CT_SETLAYEREDPLAYERPORTRAIT:
                    break;
                case CommandType.CT_MOVETOCHAR:
                    break;
                case CommandType.CT_MOVETOOBJ:
                    break;
                case CommandType.CT_PLAYER_SET_CUSTOM_PROPERTY:
                    break;
                case CommandType.CT_PLAYER_SET_CUSTOM_PROPERTY_JS:
                    break;
                case CommandType.CT_SETPLAYERACTION:
                    break;
                case CommandType.CT_SETPLAYERDESC:
                    break;
                case CommandType.CT_SETPLAYERNAME:
                    break;
                case CommandType.CT_SETPLAYERPORTRAIT:
                    break;
                case CommandType.CT_ROOM_MOVE_ITEMS_TO_PLAYER:
                    break;
                case CommandType.CT_ROOM_SET_CUSTOM_PROPERTY:
                    break;
                case CommandType.CT_ROOM_SET_CUSTOM_PROPERTY_JS:
                    break;
                case CommandType.CT_SETEXITDESTINATION:
                    break;
                case CommandType.CT_ROOM_SET_NAME_OVERRIDE:
                    break;
                case CommandType.CT_SETROOMLAYEREDPIC:
                    break;
                case CommandType.CT_TIMER_SET_CUSTOM_PROPERTY:
                    break;
                case CommandType.CT_TIMER_SET_CUSTOM_PROPERTY_JS:
                    break;
                case CommandType.CT_ITEM_GETRANDOMGROUP:
                    break;
                case CommandType.CT_MM_GETRANDOMGROUP:
                    break;
                case CommandType.CT_VARIABLE_SET_JAVASCRIPT:
                    break;
                case CommandType.CT_VARIABLE_SET_CUSTOM_PROPERTY:
                    break;
                case CommandType.CT_VARIABLE_SET_CUSTOM_PROPERTY_JS:
                    break;
                // Only the destination variable in CommandPart2 is looked up; the other parameters
                // are not.
                case CommandType.CT_VARIABLE_SET_WITH_VARIABLE:
                    tempvar = TheGame.GetVariableByName(part2);
                    if (tempvar == null)
                        ret = ret + "Invalid GameVariable specified in Set Variable command";
                    break;
                default: 
	                    break;
                }

            // Empty when every check passed or the type has no check at all.
            return ret;
        }

        /// <summary>
        /// Maps a type to fixed help text for the editor. Every case assigns a string and default
        /// supplies a generic message, so the result is never empty. Types without their own case,
        /// such as the custom property, music, compass and layered image commands, get the default
        /// text.
        /// </summary>
        public static string GetCommandHelpText(Command.CommandType cmdtype)
        {
            //must return a non-empty string if it fails, for display as error to user
            string ret = string.Empty;

            switch (cmdtype)
            {
                case (CommandType.CT_ACTION_ADD_CUSTOMCHOICE):
                    {
                        ret = "Allows you to add a Custom Choice to the list of choices\r\n\r\n" +
                            "The I+Param is a display string, the Param2 is the Room to move to\r\n\r\n" +
                            "Param 3 may be set to Override to override a default room move command\r\n\r\n" +
                            "Optionally Param1 may contain a StaticText object, so if it contains the text " +
                            "of an item - for example, the item contains the text 'Drive to City' - and the Param2\r\n} field " +
                            "contains the name 'City', a custom drive to city option will appear in the choice list\r\n\r\n" +
                            "Note that the Room's Description starts with choices from the list\r\n" +
                            "of Exits and item names - extra choices will be added after that\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_ACTION_CLEAR_CUSTOMCHOICE):
                    {
                        ret = "Allows you to clear a Custom Choice from the list of choices\r\n\r\n" +
                            "Optionally use parameter to specify the top token of the choice to clear\r\n\r\n" +
                            "(you can specify your own clear behaviour for some conditions inside a Room - " +
                            "eg. if the player moves without clearing manually)\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_ACTION_REMOVE_CUSTOMCHOICE):
                    {
                        ret = "Allows you to remove individual Custom Choice from the list of choices\r\n\r\n" +
                            "Optionally use parameter to specify the top token of the choice to remove\r\n\r\n" +
                            "Note that currently even if there are two or more custom choices with the same top token, " +
                            "both will be removed as they are stored in a dictionary object.";
                        break;
                    }
                case (CommandType.CT_DISPLAYCHARDESC):
                    {
                        ret = "Displays the description text of the character specified\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_MOVECHAR):
                    {
                        ret = "Moves the specified Character to the specified Room\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_MOVECHARINVTOPLAYER):
                    {
                        ret = "Moves all the items being carried by the specified Character to the player's location\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_ROOM_MOVE_ITEMS_TO_PLAYER):
                    {
                        ret = "Moves all the items in the room to the player's inventory\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_SETCHARACTION):
                    {
                        ret = "Sets the speak property of the specified Character\r\n\r\n" +
                            "If the player selects 'Speak' in a room, a random sentence from one of the characters\r\n" +
                            "set to speak in that room is displayed";
                        break;
                    }
                case (CommandType.CT_SETCHARDESC):
                    {
                        ret = "Sets the description property of the specified Character\r\n\r\n" +
                            "Each time the player types look {character name} that character's description is displayed\r\n\r\n";
                        break;
                    }


                case (CommandType.CT_CANCELMOVE):
                    {
                        ret = "Cancels any move that is about to take effect\r\n\r\n" +
                            "This allows you to prevent players from moving room to room in certain circumstance - " +
                            "for example if they are carrying a certain item or are too tired etc\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_COMMENT):
                    {
                        ret = "Specify a comment - this section is skipped when the scripts are executed\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_DEBUGTEXT):
                    {
                        ret = "Adds the message to the debug panel - has no other effect\r\n\r\n" +
                            "If you want to display a message to the player, use DisplayText\r\n\r\n";
                        break;
                    }

                case (CommandType.CT_DISPLAYLAYEREDPICTURE):
                    {
                        ret = "Displays the Layered Picture specified in the Layered Picture Manager.\r\n\r\n" +
                            "For a Layered Picture, Param2 is the Item GUID or Item Name to be used as the remote control for layering, " +
                            "Param3 is the Layer Name to affect, " +
                            "Param4 is the Layer Item GUID or Item Name (both comma separated for multiple layers), " +
                            "Param 5 is the Layer Operation (ADDTOP, REMOVE, CLEAR remainder)";
                        break;
                    }
                case (CommandType.CT_DISPLAYPICTURE):
                    {
                        ret = "Displays the image specified as .bmp,.jpg or .png in the image area (without a border) - " +
                            "include the extension in the command - only one image can be displayed\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_DISPLAYTEXT):
                    {
                        ret = "Displays the text specified in the main description window\r\n\r\n" +
                            "NOTE: to insert new lines, every time you want a new line you need to put a tilde ~ character, " +
                            "which will be displayed as a newline";
                        break;
                    }
                case (CommandType.CT_EXPORTVARIABLE):
                    {
                        ret = "Exports the current game's variables to a text file specified in Param2 - variables and their values " +
                            "will be exported in the format varname=val on each line - if the file specified already exists, " +
                            "the variables will be exported to the end of the file.\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_IMPORTVARIABLE):
                    {
                        ret = "Imports the current game's variables to a text file specified in Param2 - variables and their values " +
                            "are of the format varname=val on each line - if the file specified does not exist, " +
                            "no variables will be imported.\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_PAUSEGAME):
                    {
                        ret = "Pauses the game and displays a message\r\n\r\n" +
                            "NOTE: to insert new lines, every time you want a new line you need to put a tilde ~ character, " +
                            "which will be displayed as a newline";
                        break;
                    }
                case (CommandType.CT_ENDGAME):
                    {
                        ret = "Ends the game and displays a message\r\n\r\n" +
                            "NOTE: to insert new lines, every time you want a new line you need to put a tilde ~ character, " +
                            "which will be displayed as a newline";
                        break;
                    }

                case (CommandType.CT_DISPLAYITEMDESC):
                    {
                        ret = "Displays the description text of the item specified\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_MOVEITEMTOCHAR):
                    {
                        ret = "Moves the item specified to the character specified\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_MOVEITEMTOINV):
                    {
                        ret = "Moves the item specified to the player's inventory\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_ITEMS_MOVE_CONTAINER_TO_CONTAINER):
                    {
                        ret = "Moves all the items from one container to another\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_MOVEITEMTOOBJ):
                    {
                        ret = "Moves the item specified into the other object's inventory\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_MOVEITEMTOROOM):
                    {
                        ret = "Moves the item specified to the room specified\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_SETOBJECTACTION):
                    {
                        ret = "Sets the content property of the specified object\r\n\r\n" +
                            "This is the text displayed when the player drills into an object, by examining " +
                            "an already examined item\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_SETITEMDESC):
                    {
                        ret = "Sets the description property of the specified item\r\n\r\n" +
                            "Each time the player types look at {item name} that item's description is displayed\r\n\r\n";
                        break;
                    }
                // Both the lock and open help say Param2 must be the item's name, matching
                // ValidateCommand resolving the item from CommandPart2.
                case (CommandType.CT_SETLOCKEDUNLOCKED):
                    {
                        ret = "Sets the Locked/Unlocked property of the specified item to the value specified\r\n\r\n" +
                            "If the value is Locked, then the player cannot obtain the item\r\n\r\n" +
                            "If the value is Special, then even locked items can be obtained, " +
                            "overriding the true state of the property, for example in cheat codes etc\r\n\r\n" +
                            "Param2 must be the item's name";
                        break;
                    }
                case (CommandType.CT_SETOPENCLOSED):
                    {
                        ret = "Sets the Open/Closed property of the specified item to the value specified\r\n\r\n" +
                            "If the value is Closed, then the player cannot obtain the item, nor it's contents, and must " +
                            "verb the item open\r\n\r\n" +
                            "If the value is Special, then even closed items can be obtained, as if the item was already " +
                            "open, overriding the true state of the property, for example in cheat codes etc\r\n\r\n" +
                            "Param2 must be the item's name";
                        break;
                    }
                case (CommandType.CT_SETITEMTOWORN):
                    {
                        ret = "Sets the current wearing mode of the item specified\r\n\r\n" +
                            "Items that are wearable may not wear properly (for the correct context message to be shown, " +
                            "eg 'you are wearing the x') if the player if carrying something else in their hands - to get around " +
                            "this for example, one could use the move inventory to room and clear wearing states when " +
                            "travelling from room to room";
                        break;
                    }
                case (CommandType.CT_ITEM_SET_VISIBILITY):
                    {
                        ret = "Sets the current visibility of the item specified\r\n\r\n" +
                            "Items that are not visible will still be obtainable and verbable and the player will " +
                            "know they are there by checking the commands at the end of the room description " +
                            "eg. 'you can see a drop-fall key here'.  Items that are not visible still help form room " +
                            "and game solutions";
                        break;
                    }
                // Two case labels share one body, so remove and wear return the same text.
                case (CommandType.CT_ITEM_LAYERED_REMOVE):
                case (CommandType.CT_ITEM_LAYERED_WEAR):
                    {
                        ret = "Wears or removes the layered item specified, updating the layered picture it belongs to";
                        break;
                    }

                case (CommandType.CT_LOOP_BREAK):
                    {
                        ret = "Breaks out of a FOR loop";
                        break;
                    }
                case (CommandType.CT_SETLAYEREDPLAYERPORTRAIT):
                    {
                        ret = "Sets the player's image to the image cell defined in the LayeredPicture\r\n\r\n" +
                            "When things are worn the portrait will change";
                        break;
                    }

                case (CommandType.CT_MOVEINVENTORYTOCHAR):
                    {
                        ret = "Moves all the items in the player's inventory to the character specified\r\n\r\n" +
                            "You can use this at the end of a Win condition to move all the items the player is carrying to a character";
                        break;
                    }
                case (CommandType.CT_MOVEINVENTORYTOROOM):
                    {
                        ret = "Moves all the items in the player's inventory to the room specified";
                        break;
                    }
                case (CommandType.CT_MOVEPLAYER):
                    {
                        ret = "Moves the player the room specified";
                        break;
                    }
                case (CommandType.CT_SETPLAYERGENDER):
                    {
                        ret = "Sets the player's gender";
                        break;
                    }
                case (CommandType.CT_SETPLAYERPORTRAIT):
                    {
                        ret = "Sets the player's image to the image specified";
                        break;
                    }

                case (CommandType.CT_DISPLAYROOMDESCRIPTION):
                    {
                        ret = "Displays the description text of the room specified";
                        break;
                    }
                case (CommandType.CT_DISPLAYROOMPICTURE):
                    {
                        ret = "Displays the image of the room specified";
                        break;
                    }
                case (CommandType.CT_SETROOMACTION):
                    {
                        ret = "Sets the display room action text of the room specified";
                        break;
                    }
                case (CommandType.CT_SETROOMDESCRIPTION):
                    {
                        ret = "Sets the description of the room specified";
                        break;
                    }
                case (CommandType.CT_SETEXIT):
                    {
                        ret = "Sets the parameters of the exit of the room specified\r\n\r\n" +
                            "Param2: The room whose exits are to be updated (current room is the room the player is in when they cast the command)\r\n}" +
                            "Param3: The exit number (from 0 - this is not the order they appear in the list of exits of the room editor)\r\n}" +
                            "Param4: The destination room that the exit should lead to\r\n}" +
                            "Param5: The exit name (i.e. north, west etc.)\r\n}" +
                            "Param6: The is that is the reverse of the exit (for map and for south->north etc.\r\n}" +
                            "Param7: true = visible, false = not visible";
                        break;
                    }
                case (CommandType.CT_SETEXITDESTINATION):
                    {
                        ret = "Sets the destination room of the exit specified";
                        break;
                    }
                case (CommandType.CT_SETROOMLAYEREDPIC):
                    {
                        ret = "Sets the display layered picture assigned to the room specified\r\n\r\n";
                        break;
                    }
                case (CommandType.CT_SETROOMPIC):
                    {
                        ret = "Sets the display picture assigned to the room specified\r\n\r\n" +
                            "The display picture will be shown in the room description when the player is in this room";
                        break;
                    }

                case (CommandType.CT_EXECUTETIMER):
                    {
                        ret = "Executes the timer specified";
                        break;
                    }
                case (CommandType.CT_RESETTIMER):
                    {
                        ret = "Resets the timer specified (one shots get stopped and restarted, interval timers get reset to the interval start time)";
                        break;
                    }
                case (CommandType.CT_SETTIMER):
                    {
                        ret = "Sets the timer parameters";
                        break;
                    }

                case (CommandType.CT_DISPLAYVARIABLE):
                    {
                        ret = "Displays the value of the variable specified";
                        break;
                    }
                case (CommandType.CT_SETVARIABLE):
                    {
                        ret = "Sets the value of the variable specified to the value defined";
                        break;
                    }
                case (CommandType.CT_SETVARIABLEBYINPUT):
                    {
                        ret = "Waits for the user to input a response and sets the value of the variable specified to the response (max bytes in explanation before the choices on one line)";
                        break;
                    }
                case (CommandType.CT_VARIABLE_SET_RANDOMLY):
                    {
                        ret = "Sets a variable's value, either to a random number corresponding to the range min,max or a random string from the list specified";
                        break;
                    }
                case (CommandType.CT_VARIABLE_SET_WITH_VARIABLE):
                    {
                        ret = "Sets the variable specified to the value of the variable source specified";
                        break;
                    }

                // Reached by every type without its own case, including CT_UNINITIALIZED.
                default:
                    { 
                        ret = "No help is available for this command";
                    }
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Refills a ComboBox with one CommandConditionComboItem per command type, grouped by
        /// subject, each pairing the type with its display name. GetCommandName takes its names
        /// from this same list, so a type missing here has no name anywhere. With bFilter set,
        /// entries whose names appear in the command filter configuration are removed after the
        /// full list is built.
        /// </summary>
        public static void PopulateComboWithCommands(ComboBox cb, bool bFilter)
        {
            // Clearing first means the same combo can be refilled without duplicate entries.
            cb.Items.Clear();

            //Display the command's name and command type token respectively

            int index;

            // The order of these calls is the order of the picker entries; CT_UNINITIALIZED is
            // never added.
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ACTION_ADD_CUSTOMCHOICE, "Add Custom Choice"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ACTION_CLEAR_CUSTOMCHOICE, "Clear Custom Choice"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ACTION_REMOVE_CUSTOMCHOICE, "Remove Custom Choice"));

            // The display names added here are the strings GetCommandName returns and the strings
            // the filter configuration must list to hide a command.
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_DISPLAYCHARDESC, "Display Character Desc"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MOVECHAR, "Move Character"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MOVECHARINVTOPLAYER, "Move Character Inventory to Player"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETCHARACTION, "Set Character Action"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_CHAR_SET_CUSTOM_PROPERTY, "Set Character Custom Property"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_CHAR_SET_CUSTOM_PROPERTY_JS, "Set Character Custom Property JS"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETCHARDESC, "Set Character Desc"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_CHAR_SET_GENDER, "Set Character Gender"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_CHAR_SET_NAME, "Set Character Name"));

            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_COMMENT, "Comment"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_DEBUGTEXT, "Debug Text"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_DISPLAYTEXT, "Display Text"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_EXPORTVARIABLE, "Export Variable"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_IMPORTVARIABLE, "Import Variable"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_PAUSEGAME, "Pause Game"));

            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_DISPLAYLAYEREDPICTURE, "Display LayeredPicture"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_DISPLAYPICTURE, "Display Picture"));

            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MM_SET_BACKGROUND_MUSIC, "MusicMap Background Music"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MM_STOP_BACKGROUND_MUSIC, "MusicMap Stop BG Music"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MM_PLAY_SOUNDEFFECT, "MusicMap Play Soundeffect"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MM_SET_MAIN_COMPASS, "MusicMap Set Main Compass"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MM_SET_UD_COMPASS, "MusicMap Set UD Compass"));

            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_LAYEREDIMAGE_ADD, "Layered Image Add"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_LAYEREDIMAGE_CLEAR, "Layered Image Clear"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_LAYEREDIMAGE_REMOVE, "Layered Image Remove"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_LAYEREDIMAGE_REPLACE, "Layered Image Replace"));

            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_DISPLAYITEMDESC, "Display Item Desc"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ITEM_LAYERED_REMOVE, "Item Remove Layering"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ITEM_LAYERED_WEAR, "Item Wear Layering"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MOVEITEMTOCHAR, "Move Item to Char"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MOVEITEMTOINV, "Move Item to Inv"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MOVEITEMTOOBJ, "Move Item to Object"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MOVEITEMTOROOM, "Move Item to Room"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETOBJECTACTION, "Set Object Action"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ITEM_SET_CUSTOM_PROPERTY, "Set Item Custom Property"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ITEM_SET_CUSTOM_PROPERTY_JS, "Set Item Custom Property JS"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETITEMDESC, "Set Item Desc"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ITEM_SET_NAME_OVERRIDE, "Set Item Name Override"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETLOCKEDUNLOCKED, "Set Item Locked/Unlocked"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETOPENCLOSED, "Set Item Open/Closed"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETITEMTOWORN, "Set Item Wear State"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ITEM_SET_VISIBILITY, "Set Item Visibility"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ITEMS_MOVE_CONTAINER_TO_CONTAINER, "Move Items to Item"));

            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_LOOP_BREAK, "Break Out of Loop"));

            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_CANCELMOVE, "Cancel Move"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_DISPLAYPLAYERDESC, "Display Player Desc"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETLAYEREDPLAYERPORTRAIT, "Set Player Portrait Layered"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MOVEINVENTORYTOCHAR, "Move Player Inventory to Char"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MOVEINVENTORYTOROOM, "Move Inventory to Room"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MOVEPLAYER, "Move Player"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MOVETOCHAR, "Move To Char"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MOVETOOBJ, "Move To Object"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_PLAYER_SET_CUSTOM_PROPERTY, "Set Player Custom Property"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_PLAYER_SET_CUSTOM_PROPERTY_JS, "Set Player Custom Property JS"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETPLAYERACTION, "Set Player Action"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETPLAYERDESC, "Set Player Desc"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETPLAYERGENDER, "Set Player Gender"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETPLAYERNAME, "Set Player Name"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETPLAYERPORTRAIT, "Set Player Portrait"));

            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_DISPLAYROOMDESCRIPTION, "Display Room Desc"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_DISPLAYROOMPICTURE, "Display Room Picture"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ROOM_MOVE_ITEMS_TO_PLAYER, "Room Move Items to Player"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETROOMACTION, "Set Room Action"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ROOM_SET_CUSTOM_PROPERTY, "Set Room Custom Property"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ROOM_SET_CUSTOM_PROPERTY_JS, "Set Room Custom Property JS"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETROOMDESCRIPTION, "Set Room Desc"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETEXIT, "Set Exit"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETEXITDESTINATION, "Set Exit Destination"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ROOM_SET_NAME_OVERRIDE, "Set Room Name Override"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETROOMLAYEREDPIC, "Set Room Layered Pic"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETROOMPIC, "Set Room Pic"));

            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_EXECUTETIMER, "Execute Timer"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_RESETTIMER, "Reset Timer"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_TIMER_SET_CUSTOM_PROPERTY, "Set Timer Custom Property"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_TIMER_SET_CUSTOM_PROPERTY_JS, "Set Timer Custom Property JS"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETTIMER, "Set Timer"));

            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_DISPLAYVARIABLE, "Display Variable"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETVARIABLE, "Set Variable"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ITEM_GETRANDOMGROUP, "Item Get Random Group"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_MM_GETRANDOMGROUP, "MusicMap Get Random Group"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_VARIABLE_SET_JAVASCRIPT, "Set Variable JavaScript"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_SETVARIABLEBYINPUT, "Set Variable By Input"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_VARIABLE_SET_CUSTOM_PROPERTY, "Set Variable Custom Property"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_VARIABLE_SET_CUSTOM_PROPERTY_JS, "Set Variable Custom Property JS"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_VARIABLE_SET_RANDOMLY, "Set Variable Randomly"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_VARIABLE_SET_WITH_CHARPROPERTYVALUE, "Set Variable with Char Property Value"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_VARIABLE_SET_WITH_ITEMPROPERTYVALUE, "Set Variable with Item Property Value"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_VARIABLE_SET_WITH_PLAYERPROPERTYVALUE, "Set Variable with Player Property Value"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_VARIABLE_SET_WITH_ROOMPROPERTYVALUE, "Set Variable with Room Property Value"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_VARIABLE_SET_WITH_TIMERPROPERTYVALUE, "Set Variable with Timer Property Value"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_VARIABLE_SET_WITH_VARIABLE,  "Set Variable with Variable"));
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_VARIABLE_SET_WITH_VARIABLEPROPERTYVALUE, "Set Variable with Variable Property Value"));


            // Added last, after the variable group, so it always ends the unfiltered list.
            index = cb.Items.Add(new CommandConditionComboItem(CommandType.CT_ENDGAME, "End Game"));

            if (bFilter)
            {
                // Names come from XMLUtilities for the command filter type; List.Contains compares
                // with case-sensitive ordinal equality, so a configured name must match a display
                // name exactly.
                List<string> adv = XMLUtilities.LoadXMLConfiguration(XMLUtilities.FilterType.FT_Command);
                // Walks backwards so that removing an entry does not shift the indexes still to be
                // visited; a forward loop would skip the entry following each removed one.
                for (int i = cb.Items.Count - 1; i >= 0; --i)
                {
                    // The as cast yields null for any entry that is not a
                    // CommandConditionComboItem, and such entries are left in place.
                    CommandConditionComboItem cb1 = cb.Items[i] as CommandConditionComboItem;

                    if (cb1 != null && adv.Contains(cb1.Name))
                        cb.Items.Remove(cb1);
                }
            }
        }

        /// <summary>
        /// Finds a display name by building a throwaway ComboBox, filling it unfiltered and
        /// scanning for the matching type, so types hidden by the filter still get a name. Returns
        /// an empty string when the type has no entry, which is the case for CT_UNINITIALIZED. The
        /// whole list is rebuilt on every call.
        /// </summary>
        public static string GetCommandName(Command.CommandType ct)
        {
            string ret = String.Empty;

                ComboBox cb = new ComboBox();
                PopulateComboWithCommands(cb, false);
                // Each type is added once, so the first match is the only match.
                foreach (CommandConditionComboItem tempitem in cb.Items)
                {
                    if (tempitem.ctindex == ct)
                    {
                        ret = tempitem.Name;
                        break;
                    }
                }

                return ret;
        }
        
        /// <summary>
        /// Returns the picker entry for a type from an already filled combo. The foreach casts
        /// every entry, so the combo must hold only CommandConditionComboItem objects.
        /// </summary>
        public static CommandConditionComboItem GetCommandItem(ComboBox tempcb, Command.CommandType ct)
        {
            CommandConditionComboItem cb1 = null;

            foreach (CommandConditionComboItem tempitem in tempcb.Items)
            {
                if (tempitem.ctindex == ct)
                {
                    cb1 = tempitem;
                    break;
                }
            }
            // An entry is absent when the combo was filled with bFilter set and the type's name is
            // in the filter list, or when the type has no entry at all, in which case the new item
            // gets an empty name.
            if (cb1 == null)
            {
                // This Command wasn't present so recreate it
                CommandConditionComboItem ncb = new CommandConditionComboItem(ct, GetCommandName(ct));
                // Appended at the end rather than at its usual position, and it stays in the
                // combo, so a later call finds it instead of adding another.
                int index = tempcb.Items.Add(ncb);
                cb1 = ncb;
            }
            return cb1;
        }
        
        // used for find and replace for example
        public static void PopulateTreeViewWithCommands(TreeView tv)
        {
            // Rebuilds the tree from scratch: top-level nodes are categories with no Tag, and each
            // child's Tag holds its CommandType, so code reading a selection must check for a null
            // Tag before casting. Only a subset of the types appear here; those left out cannot be
            // chosen from this tree.
            tv.Nodes.Clear();
            // Child labels repeat across categories, such as Display Description and Set Action,
            // so the Tag rather than the text identifies the command.
            TreeNode cat = tv.Nodes.Add("Action");
            // Action
            TreeNode tn = cat.Nodes.Add("Add Custom Choice");
            // Tag stores the enum value boxed as object; readers get it back with a cast to
            // CommandType.
            tn.Tag = CommandType.CT_ACTION_ADD_CUSTOMCHOICE;
            tn = cat.Nodes.Add("Remove Custom Choice");
            tn.Tag = CommandType.CT_ACTION_REMOVE_CUSTOMCHOICE;
            // Character
            cat = tv.Nodes.Add("Character");
            tn = cat.Nodes.Add("Display Description");
            tn.Tag = CommandType.CT_DISPLAYCHARDESC;
            tn = cat.Nodes.Add("Move to Room");
            tn.Tag = CommandType.CT_MOVECHAR;
            tn = cat.Nodes.Add("Set Action");
            tn.Tag = CommandType.CT_SETCHARACTION;
            tn = cat.Nodes.Add("Set Description");
            tn.Tag = CommandType.CT_SETCHARDESC;
            // Output
            cat = tv.Nodes.Add("Output");
            tn = cat.Nodes.Add("Comment");
            tn.Tag = CommandType.CT_COMMENT;
            tn = cat.Nodes.Add("Display LayeredPicture");
            tn.Tag = CommandType.CT_DISPLAYLAYEREDPICTURE;
            tn = cat.Nodes.Add("Display Picture");
            tn.Tag = CommandType.CT_DISPLAYPICTURE;
            tn = cat.Nodes.Add("Display Text");
            tn.Tag = CommandType.CT_DISPLAYTEXT;
            tn = cat.Nodes.Add("Pause Game");
            tn.Tag = CommandType.CT_PAUSEGAME;
            // End Game sits under Output here, while the combo lists it last.
            tn = cat.Nodes.Add("End Game");
            tn.Tag = CommandType.CT_ENDGAME;
            // Item
            cat = tv.Nodes.Add("Item");
            tn = cat.Nodes.Add("Display Description");
            tn.Tag = CommandType.CT_DISPLAYITEMDESC;
            tn = cat.Nodes.Add("Move Item to Char");
            tn.Tag = CommandType.CT_MOVEITEMTOCHAR;
            tn = cat.Nodes.Add("Move Item to Inv");
            tn.Tag = CommandType.CT_MOVEITEMTOINV;
            tn = cat.Nodes.Add("Move Item to Object");
            tn.Tag = CommandType.CT_MOVEITEMTOOBJ;
            tn = cat.Nodes.Add("Move to Room");
            tn.Tag = CommandType.CT_MOVEITEMTOROOM;
            tn = cat.Nodes.Add("Set Action");
            tn.Tag = CommandType.CT_SETOBJECTACTION;
            tn = cat.Nodes.Add("Set Description");
            tn.Tag = CommandType.CT_SETITEMDESC;
            tn = cat.Nodes.Add("Set Item Locked/Unlocked");
            tn.Tag = CommandType.CT_SETLOCKEDUNLOCKED;
            tn = cat.Nodes.Add("Set Item Open/Closed");
            tn.Tag = CommandType.CT_SETOPENCLOSED;
            tn = cat.Nodes.Add("Set Item Wear State");
            tn.Tag = CommandType.CT_SETITEMTOWORN;
            tn = cat.Nodes.Add("Set Item Visibility");
            tn.Tag = CommandType.CT_ITEM_SET_VISIBILITY;
            tn = cat.Nodes.Add("Move Items to Item");
            tn.Tag = CommandType.CT_ITEMS_MOVE_CONTAINER_TO_CONTAINER;
            // Player
            cat = tv.Nodes.Add("Player");
            tn = cat.Nodes.Add("Cancel Move");
            tn.Tag = CommandType.CT_CANCELMOVE;
            tn = cat.Nodes.Add("Display Description");
            tn.Tag = CommandType.CT_DISPLAYPLAYERDESC;
            tn = cat.Nodes.Add("Set Player Portrait Layered");
            tn.Tag = CommandType.CT_SETLAYEREDPLAYERPORTRAIT;
            tn = cat.Nodes.Add("Move Player Inventory to Char");
            tn.Tag = CommandType.CT_MOVEINVENTORYTOCHAR;
            tn = cat.Nodes.Add("Move Inventory to Room");
            tn.Tag = CommandType.CT_MOVEINVENTORYTOROOM;
            tn = cat.Nodes.Add("Move to Room");
            tn.Tag = CommandType.CT_MOVEPLAYER;
            tn = cat.Nodes.Add("Set Action");
            tn.Tag = CommandType.CT_SETPLAYERACTION;
            tn = cat.Nodes.Add("Set Description");
            tn.Tag = CommandType.CT_SETPLAYERDESC;
            tn = cat.Nodes.Add("Set Player Gender");
            tn.Tag = CommandType.CT_SETPLAYERGENDER;
            tn = cat.Nodes.Add("Set Player Name");
            tn.Tag = CommandType.CT_SETPLAYERNAME;
            tn = cat.Nodes.Add("Set Player Portrait");
            tn.Tag = CommandType.CT_SETPLAYERPORTRAIT;
            // Room
            cat = tv.Nodes.Add("Room");
            tn = cat.Nodes.Add("Display Description");
            tn.Tag = CommandType.CT_DISPLAYROOMDESCRIPTION;
            tn = cat.Nodes.Add("Display Picture");
            tn.Tag = CommandType.CT_DISPLAYROOMPICTURE;
            tn = cat.Nodes.Add("Set Action");
            tn.Tag = CommandType.CT_SETROOMACTION;
            tn = cat.Nodes.Add("Set Description");
            tn.Tag = CommandType.CT_SETROOMDESCRIPTION;
            tn = cat.Nodes.Add("Set Exit");
            tn.Tag = CommandType.CT_SETEXIT;
            tn = cat.Nodes.Add("Set Room Layered Pic");
            tn.Tag = CommandType.CT_SETROOMLAYEREDPIC;
            tn = cat.Nodes.Add("Set Room Pic");
            tn.Tag = CommandType.CT_SETROOMPIC;
            // Timer
            cat = tv.Nodes.Add("Timer");
            tn = cat.Nodes.Add("Execute Timer");
            tn.Tag = CommandType.CT_EXECUTETIMER;
            tn = cat.Nodes.Add("Reset Timer");
            tn.Tag = CommandType.CT_RESETTIMER;
            tn = cat.Nodes.Add("Set Timer");
            tn.Tag = CommandType.CT_SETTIMER;
            // Variable
            cat = tv.Nodes.Add("Variable");
            tn = cat.Nodes.Add("Display Variable");
            tn.Tag = CommandType.CT_DISPLAYVARIABLE;
            tn = cat.Nodes.Add("Set Variable");
            tn.Tag = CommandType.CT_SETVARIABLE;
            tn = cat.Nodes.Add("Set Variable By Input");
            tn.Tag = CommandType.CT_SETVARIABLEBYINPUT;
            tn = cat.Nodes.Add("Set Variable Randomly");
            tn.Tag = CommandType.CT_VARIABLE_SET_RANDOMLY;
            tn = cat.Nodes.Add("Set Variable with Variable");
            tn.Tag = CommandType.CT_VARIABLE_SET_WITH_VARIABLE;
        }        
        
        /// <summary>
        /// Case-insensitive ordinal substring search over the name, the three parameters and the
        /// text, returning true at the first field that contains val. CustomChoices and the type
        /// are not searched. A null val makes IndexOf throw ArgumentNullException.
        /// </summary>
        public bool ContainsValue(string val)
        {
            // OrdinalIgnoreCase compares characters without culture rules, so "KEY" matches "key"
            // whatever the current culture is.
            if (CommandName.IndexOf(val, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;
            if (CommandPart2.IndexOf(val, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;
            if (CommandPart3.IndexOf(val, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;
            if (CommandPart4.IndexOf(val, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;
            if (CommandText.IndexOf(val, StringComparison.OrdinalIgnoreCase) >= 0)
                return true;
            return false;
        }

        #endregion scriptvalidation

        #endregion FUNCTIONS
    }
}
