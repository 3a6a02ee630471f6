/*
 * Runs whole-game passes over every owner of scripted actions (rooms, objects, the player,
 * characters and timers), and turns variable tags in text into their values. Validation collects
 * one text report with a header per owner that has errors. The upgrade pass edits old-format
 * rooms, characters and object locations in place. A rename walks each action's tree:
 * RefactorObject calls RefactorAction, which calls RefactorCondition recursively for nested
 * conditions and RefactorCheck or RefactorCommand at the leaves. GetArrayVariableString and
 * ReplaceVariableTag each format a variable's value as text.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Resources;
using System.Web.Services.Protocols;
using Microsoft.JScript;

namespace Rags
{
    public sealed partial class Game : System.Runtime.Serialization.ISerializable
    {

        /// <summary>
        /// Checks owners in a fixed order (rooms, objects, player, characters, timers) and returns
        /// the joined error text of every action, or an empty string when no action reports
        /// anything. A header line goes before the first error of each owner, so owners without
        /// errors do not appear. Example: a room "Hall" with two failing actions gives one
        /// "Validations for the room:Hall" line followed by both error texts.
        /// </summary>
        public string ValidateCommandsAndConditions()
        {
            // True once the current owner's header has been written. It is reset before each
            // owner so that every owner gets its own header.
            bool bHeaderWritten = false;
            string strError = string.Empty;
            for (int i = 0; i < this.RoomList.Count; i++)
            {
                Room r = (Room)this.RoomList[i];
                bHeaderWritten = false;
                for (int j = 0; j < r.Actions.Count; j++)
                {
                    Action a = (Action)r.Actions[j];
                    string retvalue = a.ValidateCommandsAndConditions(this);
                    if (retvalue.Length > 0)
                    {
                        if (bHeaderWritten == false)
                        {
                            bHeaderWritten = true;
                            strError += "Validations for the room:" + r.Name + "\r\n";
                        }
                        strError += retvalue;
                    }
                }
                // Validation also changes data: an active exit with no destination room is
                // switched off, so running this method can alter the game even when it reports no
                // errors.
                for (int j = 0; j < r.Exits.Count; j++)
                {
                    Exit exit = r.Exits[j] as Exit;
                    if (exit != null)
                    {
                        if (exit.bActive)
                        {
                            if (exit.DestinationRoom == null)
                            {
                                exit.bActive = false;
                            }
                        }
                    }
                }

            }
            for (int i = 0; i < this.ObjectList.Count; i++)
            {
                GameObject go = (GameObject)this.ObjectList[i];
                bHeaderWritten = false;
                for (int j = 0; j < go.Actions.Count; j++)
                {
                    Action a = (Action)go.Actions[j];
                    string retvalue = a.ValidateCommandsAndConditions(this);
                    if (retvalue.Length > 0)
                    {
                        if (bHeaderWritten == false)
                        {
                            bHeaderWritten = true;
                            strError += "Validations for the Object:" + go.name + "\r\n";
                        }
                        strError += retvalue;
                    }
                }
            }
            // The player is a single owner, so the flag is reset once here. Its header carries no
            // name.
            bHeaderWritten = false;
            for (int j = 0; j < this.ThePlayer.Actions.Count; j++)
            {
                Action a = (Action)this.ThePlayer.Actions[j];
                string retvalue = a.ValidateCommandsAndConditions(this);
                if (retvalue.Length > 0)
                {
                    if (bHeaderWritten == false)
                    {
                        bHeaderWritten = true;
                        strError += "Validations for the player" + "\r\n";
                    }
                    strError += retvalue;
                }
            }
            for (int i = 0; i < this.CharacterList.Count; i++)
            {
                Character ch = (Character)this.CharacterList[i];
                bHeaderWritten = false;
                for (int j = 0; j < ch.Actions.Count; j++)
                {
                    Action a = (Action)ch.Actions[j];
                    string retvalue = a.ValidateCommandsAndConditions(this);
                    if (retvalue.Length > 0)
                    {
                        if (bHeaderWritten == false)
                        {
                            bHeaderWritten = true;
                            strError += "Validations for the Character:" + ch.Charname + "\r\n";
                        }
                        strError += retvalue;
                    }
                }
            }
            for (int i = 0; i < this.TimerList.Count; i++)
            {
                Timer t = (Timer)this.TimerList[i];
                bHeaderWritten = false;
                for (int j = 0; j < t.Actions.Count; j++)
                {
                    Action a = (Action)t.Actions[j];
                    string retvalue = a.ValidateCommandsAndConditions(this);
                    if (retvalue.Length > 0)
                    {
                        if (bHeaderWritten == false)
                        {
                            bHeaderWritten = true;
                            strError += "Validations for the Timer:" + t.Name + "\r\n";
                        }
                        strError += retvalue;
                    }
                }
            }
            return strError;
        }
        /// <summary>
        /// This method adds an "in" and "out" exit to rooms that only have the old set of exits, and makes sure that characters have "Created" and "Moved" actions.
        /// It also converts object locations stored by name into unique identifiers, and runs every action through the command and condition corrections.
        /// </summary>
        public void CorrectCommandAndConditions()
        {
            // First check and make sure all rooms have an In and an Out exit
            for (int i = 0; i < this.RoomList.Count; i++)
            {
                Room r = (Room)this.RoomList[i];
                // Only rooms with exactly ten exits are taken as the old layout. They get an In
                // exit and then an Out exit appended, which brings the count to twelve. Rooms with
                // any other count are left alone, so a second run adds nothing more.
                if (r.Exits.Count == 10)
                {
                    Exit e = new Exit();
                    e.Direction = Exit.Directions.In;
                    r.Exits.Add(e);
                    e = new Exit();
                    e.Direction = Exit.Directions.Out;
                    r.Exits.Add(e);
                }
                // Room actions are corrected in the same loop that adds the exits. Actions of the
                // other owners are corrected after the character and object location fixes below.
                for (int j = 0; j < r.Actions.Count; j++)
                {
                    Action a = (Action)r.Actions[j];
                    ValidateAction(ref a);

                }
            }

            // Ok...  Let's make sure all characters have a created and a moved action
            for (int i = 0; i < this.CharacterList.Count; i++)
            {
                Character ch = (Character)this.CharacterList[i];
                // True means neither a "Created" nor a "Moved" action was found. A character that
                // already has just one of the two gets neither added.
                bool bFoundCreate = true;
                foreach (Action a in ch.Actions)
                {
                    if (a.name == "Created" || a.name == "Moved")
                    {
                        bFoundCreate = false;
                        break;
                    }
                }
                if (bFoundCreate)
                {
                    // Each action is inserted at index 0, so after both inserts "Created" is at
                    // index 0 and "Moved" at index 1, ahead of any existing actions.
                    Action a = new Action();
                    ch.Actions.Insert(0, a);
                    a.name = "Moved";
                    a = new Action();
                    ch.Actions.Insert(0, a);
                    a.name = "Created";
                }
            }

            for (int i = 0; i < this.ObjectList.Count; i++)
            {
                GameObject g = (GameObject)this.ObjectList[i];
                if (g.locationtype == GameObject.LocationType.LT_IN_OBJECT)
                {
                    try
                    {
                        // The parsed Guid is never used. The constructor only tests whether the
                        // stored location is already an identifier. A name, or any other text that
                        // is not a Guid, throws and falls into the catch.
                        new Guid(g.locationname);
                    }
                    catch
                    {
                        // The old format stored the containing object's name. It is looked up and
                        // replaced with that object's unique identifier as a string. Example:
                        // "Chest" becomes the Guid text of the object named Chest.
                        GameObject go = GetObjectByNameOld(g.locationname);
                        if (go != null)
                        {
                            g.locationname = go.UniqueIdentifier.ToString();
                        }
                        else
                        {
                            // When no object has that name, the location is cleared by making its
                            // type LT_NULL, and the unmatched name stays in locationname.
                            g.locationtype = GameObject.LocationType.LT_NULL;
                        }
                    }
                }
                for (int j = 0; j < g.Actions.Count; j++)
                {
                    Action a = (Action)g.Actions[j];
                    ValidateAction(ref a);


                }
            }
            for (int j = 0; j < this.ThePlayer.Actions.Count; j++)
            {
                Action a = (Action)this.ThePlayer.Actions[j];
                ValidateAction(ref a);
            }
            for (int i = 0; i < this.CharacterList.Count; i++)
            {
                Character ch = (Character)this.CharacterList[i];
                for (int j = 0; j < ch.Actions.Count; j++)
                {
                    Action a = (Action)ch.Actions[j];
                    ValidateAction(ref a);
                }
            }
            for (int i = 0; i < this.TimerList.Count; i++)
            {
                Timer t = (Timer)this.TimerList[i];
                for (int j = 0; j < t.Actions.Count; j++)
                {
                    Action a = (Action)t.Actions[j];
                    ValidateAction(ref a);
                }
            }
        }





        /// <summary>
        /// Renames references in every action of every owner. Matching is exact and case-sensitive
        /// on whole fields. A CommandText of "Lamp" becomes the new name, but "Light the Lamp" is
        /// not changed.
        /// </summary>
        public void RefactorObject(string oldname, string newname)
        {
            for (int i = 0; i < this.RoomList.Count; i++)
            {
                Room r = (Room)this.RoomList[i];
                for (int j = 0; j < r.Actions.Count; j++)
                {
                    Action a = (Action)r.Actions[j];
                    this.RefactorAction(ref a, oldname, newname);
                }
            }
            for (int i = 0; i < this.ObjectList.Count; i++)
            {
                GameObject g = (GameObject)this.ObjectList[i];
                for (int j = 0; j < g.Actions.Count; j++)
                {
                    Action a = (Action)g.Actions[j];
                    this.RefactorAction(ref a, oldname, newname);
                }
            }
            for (int j = 0; j < this.ThePlayer.Actions.Count; j++)
            {
                Action a = (Action)this.ThePlayer.Actions[j];
                this.RefactorAction(ref a, oldname, newname);
            }
            for (int i = 0; i < this.CharacterList.Count; i++)
            {
                Character ch = (Character)this.CharacterList[i];
                for (int j = 0; j < ch.Actions.Count; j++)
                {
                    Action a = (Action)ch.Actions[j];
                    RefactorAction(ref a, oldname, newname);
                }
            }
            for (int i = 0; i < this.TimerList.Count; i++)
            {
                Timer t = (Timer)this.TimerList[i];
                for (int j = 0; j < t.Actions.Count; j++)
                {
                    Action a = (Action)t.Actions[j];
                    RefactorAction(ref a, oldname, newname);
                }
            }
        }

        /// <summary>
        /// Handles the action's three lists: pass commands, fail commands and top-level conditions.
        /// Command and condition objects are edited in place through their fields.
        /// </summary>
        public void RefactorAction(ref Rags.Action tempact, string oldname, string newname)
        {
            for (int i = 0; i < tempact.PassCommands.Count; i++)
            {
                // Pass and fail lists mix commands and conditions. Anything that is not a Command
                // is handled as a Condition.
                Command c = tempact.PassCommands[i] as Command;
                Condition pc = tempact.PassCommands[i] as Condition;
                if (c != null)
                {
                    this.RefactorCommand(ref c, oldname, newname);
                }
                else
                {
                    this.RefactorCondition(ref pc, oldname, newname);
                }
            }
            for (int i = 0; i < tempact.FailCommands.Count; i++)
            {
                Command c = tempact.FailCommands[i] as Command;
                Condition pc = tempact.FailCommands[i] as Condition;
                if (c != null)
                {
                    this.RefactorCommand(ref c, oldname, newname);
                }
                else
                {
                    this.RefactorCondition(ref pc, oldname, newname);
                }
            }
            // Items in the top-level Conditions list are always cast to Condition, so this list is
            // expected to hold conditions only.
            for (int i = 0; i < tempact.Conditions.Count; i++)
            {
                Condition c = (Condition)tempact.Conditions[i];
                this.RefactorCondition(ref c, oldname, newname);
            }
        }
        /// <summary>
        /// Renames inside one condition: its own checks first, then both branches. Nested
        /// conditions in a branch recurse here, so every level of nesting is reached, and the
        /// recursion is as deep as the nesting.
        /// </summary>
        private void RefactorCondition(ref Condition cond, string oldName, string newName)
        {
            int j;
            // First refactor the actual checks;
            for (j = 0; j < cond.Checks.Count; j++)
            {
                Check ch = (Check)cond.Checks[j];
                this.RefactorCheck(ref ch, oldName, newName);
            }
            for (j = 0; j < cond.PassCommands.Count; j++)
            {
                Command c = cond.PassCommands[j] as Command;
                Condition pc = cond.PassCommands[j] as Condition;
                if (c != null)
                {
                    this.RefactorCommand(ref c, oldName, newName);
                }
                else
                {
                    this.RefactorCondition(ref pc, oldName, newName);
                }
            }
            for (j = 0; j < cond.FailCommands.Count; j++)
            {
                Command c = cond.FailCommands[j] as Command;
                Condition pc = cond.FailCommands[j] as Condition;
                if (c != null)
                {
                    this.RefactorCommand(ref c, oldName, newName);
                }
                else
                {
                    this.RefactorCondition(ref pc, oldName, newName);
                }
            }
        }
        /// <summary>
        /// Only steps 2 to 4 of a check are compared with the old name. ConditionStep1 is never
        /// renamed.
        /// </summary>
        private void RefactorCheck(ref Check cur, string oldName, string newName)
        {

            if (cur.ConditionStep2 == oldName)
            {
                cur.ConditionStep2 = newName;
            }
            if (cur.ConditionStep3 == oldName)
            {
                cur.ConditionStep3 = newName;
            }
            if (cur.ConditionStep4 == oldName)
            {
                cur.ConditionStep4 = newName;
            }
        }
        /// <summary>
        /// Compares CommandPart2 to CommandPart4 and CommandText. Each field is replaced only when
        /// it equals the old name exactly.
        /// </summary>
        private void RefactorCommand(ref Command cur, string oldname, string newname)
        {
            if (cur.CommandPart2 == oldname)
            {
                cur.CommandPart2 = newname;
            }
            if (cur.CommandPart3 == oldname)
            {
                cur.CommandPart3 = newname;
            }
            if (cur.CommandPart4 == oldname)
            {
                cur.CommandPart4 = newname;
            }
            if (cur.CommandText == oldname)
            {
                cur.CommandText = newname;
            }
        }
        /// <summary>
        /// A variable's whole value as text: numbers through ToString, strings as they are, a
        /// date-time in the same default format as ReplaceVariableTag, and arrays as the bracketed
        /// text of GetArrayVariableString. An uninitialized variable gives an empty string.
        /// </summary>
        private string GetMyFormattedVariableValue(ref GameVariable gv)
        {
            switch (gv.vartype)
            {
                case GameVariable.VarType.VT_NUMBER:
                    return gv.dNumType.ToString();
                case GameVariable.VarType.VT_STRING:
                    return gv.sString;
                case GameVariable.VarType.VT_DATETIME:
                    return gv.dtDateTime.ToString("MM/dd/yyyy hh:mm:ss tt", myDTFI);
            }
            return GetArrayVariableString(ref gv);
        }
        /// <summary>
        /// Builds bracketed array text from an array variable and returns an empty string for
        /// non-array types. An element that is itself an ArrayList becomes a nested bracket list.
        /// Example: a number array holding [1,2] and [3] gives "[[1,2],[3]]". A string array
        /// holding a and b"c gives ["a","b\"c"].
        /// </summary>
        private string GetArrayVariableString(ref GameVariable gv)
        {
            bool bIsArray = false;
            // String and date-time arrays are quoted. Number arrays are written bare through
            // ToString.
            bool bQuote = true;
            switch (gv.vartype)
            {
                case GameVariable.VarType.VT_NUMBERARRAY:
                    bQuote = false;
                    bIsArray = true;
                    break;
                case GameVariable.VarType.VT_STRINGARRAY:
                case GameVariable.VarType.VT_DATETIMEARRAY:
                    bIsArray = true;
                    break;
            }
            if (!bIsArray)
            {
                return string.Empty;
            }
            string retval = string.Empty;
            // Any exception while building ends the loop quietly, and the text built so far is
            // returned, possibly without its closing bracket.
            try
            {
                // Counters start at -1 so the first element at each level gets no leading comma.
                int count = -1;
                retval = "[";
                for (int i = 0; i < gv.VarArray.Count; i++)
                {
                    count++;
                    if (count > 0)
                    {
                        retval += ",";
                    }
                    System.Collections.ArrayList inner = gv.VarArray[i] as System.Collections.ArrayList;
                    if (inner != null)
                    {
                        retval += "[";
                        int innercount = -1;
                        foreach (object o in inner)
                        {
                            innercount++;
                            if (innercount > 0)
                            {
                                retval += ",";
                            }
                            if (bQuote)
                            {
                                // Embedded double quotes are escaped with a backslash so the
                                // element stays inside its quotes.
                                retval = retval + "\"" + o.ToString().Replace("\"", "\\\"") + "\"";
                            }
                            else
                            {
                                retval += o.ToString();
                            }
                        }
                        retval += "]";
                    }
                    else
                    {
                        if (bQuote)
                        {
                            retval = retval + "\"" + gv.VarArray[i].ToString().Replace("\"", "\\\"") + "\"";
                        }
                        else
                        {
                            retval += gv.VarArray[i].ToString();
                        }
                    }
                }
                retval += "]";
            }
            catch
            {
            }
            return retval;
        }
        /// <summary>
        /// Expands one variable tag whose three-character opening starts at index, editing text in
        /// place. After the opening come "name]", "name(i)]" or "name(i)(j)]", and a name may end
        /// in ":format". A negative index does nothing.
        /// </summary>
        private void ReplaceVariableTag(ref string text, int index)
        {
            if (index >= 0)
            {
                // The opening is always removed first. Every early return below therefore leaves
                // the text with only those three characters gone and the rest of the tag in place.
                text = text.Remove(index, 3);
                int iEnd = text.IndexOf("]", index, StringComparison.OrdinalIgnoreCase);
                int iOpen = text.IndexOf("(", index, StringComparison.OrdinalIgnoreCase);
                // A "(" before the first "]" marks an array reference. Otherwise the scalar path
                // below runs. When "]" is missing, neither path runs and only the opening has been
                // removed.
                if (iOpen < iEnd && iOpen != -1)
                {
                    int iClose = text.IndexOf(")", index, StringComparison.OrdinalIgnoreCase);
                    if (iClose == -1)
                    {
                        return;
                    }
                    string varname = text.Substring(index, iOpen - index).Trim();
                    if (iClose - (iOpen + 1) < 0)
                    {
                        return;
                    }
                    string sIndex1 = text.Substring(iOpen + 1, iClose - (iOpen + 1)).Trim();
                    int index1 = 0;
                    try
                    {
                        // The first index text goes through PerformTextReplacements and must then
                        // convert to an integer. Any failure sets index1 to -1, which ends the
                        // method below.
                        index1 = System.Convert.ToInt32(PerformTextReplacements(sIndex1, null));
                    }
                    catch
                    {
                        index1 = -1;
                    }
                    // A second ")" anywhere after the first marks a two-dimensional reference. The
                    // second index is read from two characters after the first ")", so "(" must
                    // follow it directly. If that text does not convert, the reference is treated
                    // as one-dimensional, which also covers a ")" found later in the text outside
                    // the tag.
                    int iClose2 = text.IndexOf(")", iClose + 1, StringComparison.OrdinalIgnoreCase);
                    int index2 = -1;
                    if (iClose2 != -1)
                    {
                        try
                        {
                            string sIndex2 = text.Substring(iClose + 2, iClose2 - (iClose + 2));
                            index2 = System.Convert.ToInt32(PerformTextReplacements(sIndex2, null));
                        }
                        catch
                        {
                            index2 = -1;
                            iClose2 = -1;
                        }
                    }
                    if (index1 <= -1)
                    {
                        return;
                    }
                    string format = string.Empty;
                    // A colon in the name splits off a format string. Example: "Dates:yyyy" gives
                    // the variable "Dates" and the format "yyyy".
                    if (varname.IndexOf(":") > -1)
                    {
                        format = varname.Substring(varname.IndexOf(":") + 1);
                        varname = varname.Substring(0, varname.IndexOf(":"));
                    }
                    GameVariable gv = GetVariableByName(varname);
                    if (gv == null)
                    {
                        return;
                    }
                    // The removal reaches past the last ")" to take the "]" as well. Example:
                    // "Grid(1)(2)]" with index 0 gives iClose2 9 and a length of 11, which is the
                    // whole tag. "Grid(1)]" gives iClose 6 and a length of 8.
                    int removelength = 0;
                    if (iClose2 > -1)
                    {
                        removelength = iClose2 - index + 2;
                    }
                    else
                    {
                        removelength = iClose - index + 2;
                    }
                    text = text.Remove(index, removelength);
                    // The tag is already removed at this point, so an out-of-range first index
                    // leaves nothing in its place.
                    if (index1 >= gv.VarArray.Count)
                    {
                        return;
                    }
                    string replacement = string.Empty;
                    switch (gv.vartype)
                    {
                        case GameVariable.VarType.VT_NUMBERARRAY:
                        case GameVariable.VarType.VT_STRINGARRAY:
                            // A second index treats the row as an ArrayList. A failed cast or an
                            // out-of-range index inserts the text "Invalid array index".
                            if (index2 > -1)
                            {
                                try
                                {
                                    replacement = ((System.Collections.ArrayList)gv.VarArray[index1])[index2].ToString();
                                }
                                catch
                                {
                                    replacement = "Invalid array index";
                                }
                            }
                            else
                            {
                                // With one index, the element's own ToString is inserted.
                                replacement = gv.VarArray[index1].ToString();
                            }
                            break;
                        // For date-time arrays, two-index elements are read as strings and
                        // converted, while one-index elements are cast directly to DateTime. No
                        // catch covers either path, so a bad value or index throws to the caller.
                        case GameVariable.VarType.VT_DATETIMEARRAY:
                            if (index2 > -1)
                            {
                                string sDate = ((System.Collections.ArrayList)gv.VarArray[index1])[index2].ToString();
                                DateTime dt = System.Convert.ToDateTime(sDate);
                                if (format != string.Empty)
                                {
                                    replacement = dt.ToString(format, myDTFI);
                                }
                                else
                                {
                                    // Without a format, date-times use month/day/year and 12-hour
                                    // time with AM/PM, formatted through myDTFI.
                                    replacement = dt.ToString("MM/dd/yyyy hh:mm:ss tt", myDTFI);
                                }
                            }
                            else
                            {
                                if (format != string.Empty)
                                {
                                    replacement = ((DateTime)gv.VarArray[index1]).ToString(format, myDTFI);
                                }
                                else
                                {
                                    DateTime dt = (DateTime)gv.VarArray[index1];
                                    replacement = dt.ToString("MM/dd/yyyy hh:mm:ss tt", myDTFI);
                                }
                            }
                            break;
                    }
                    // Variable types not matched by the switch insert an empty string, so the tag
                    // simply disappears.
                    text = text.Insert(index, replacement);
                    return;
                }
                // Scalar path: everything up to the first "]" is the name, and the tag is removed
                // including the "]".
                if (iEnd > -1)
                {
                    string varname = text.Substring(index, iEnd - index).Trim();
                    text = text.Remove(index, iEnd - index + 1);
                    string format = string.Empty;
                    if (varname.IndexOf(":") > -1)
                    {
                        format = varname.Substring(varname.IndexOf(":") + 1);
                        varname = varname.Substring(0, varname.IndexOf(":"));
                    }
                    GameVariable gv = GetVariableByName(varname);
                    // An unknown scalar variable leaves the tag removed with nothing inserted. On
                    // the array path, an unknown variable returns before the tag is removed.
                    if (gv != null)
                    {
                        string replacement = string.Empty;
                        switch (gv.vartype)
                        {
                            case GameVariable.VarType.VT_NUMBER:
                                replacement = gv.dNumType.ToString();
                                break;
                            case GameVariable.VarType.VT_STRING:
                                replacement = gv.sString;
                                break;
                            case GameVariable.VarType.VT_DATETIME:
                                if (format != string.Empty)
                                {
                                    replacement = gv.dtDateTime.ToString(format, myDTFI);
                                }
                                else
                                {
                                    replacement = gv.dtDateTime.ToString("MM/dd/yyyy hh:mm:ss tt", myDTFI);
                                }
                                break;
                        }
                        // Array types and other unmatched types reach here with an empty
                        // replacement, so the tag is removed without any value.
                        text = text.Insert(index, replacement);
                    }
                }
            }
        }
    }
}
