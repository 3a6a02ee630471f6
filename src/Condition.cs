/*
 * Holds one game condition: a list of Check objects plus the commands run when it passes and when
 * it fails, where either command list may itself contain further conditions. It persists itself
 * two ways. Binary saves go through ISerializable, with a constructor that rebuilds a single Check
 * from older saves that lack a checks list. XML is built by hand and recurses into nested
 * conditions. Static helpers fill a ComboBox with one item per condition type, drop the types
 * named in the per-user forbidden list from XMLUtilities, and look up display names and combo
 * items by type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Rags
{
    /// <summary>
    /// Marked serializable and implementing ISerializable, so the formatter uses the protected
    /// constructor and GetObjectData below instead of copying fields; the key names must match on
    /// both sides.
    /// </summary>
    [Serializable]
    public sealed class Condition : ISerializable
    {
        /// <summary>
        /// Ordered actions for a passing condition; items are Command or nested Condition objects,
        /// and both XML methods keep that order.
        /// </summary>
        public ArrayList PassCommands = new ArrayList();
        /// <summary>
        /// Same shape as PassCommands, used when the checks fail.
        /// </summary>
        public ArrayList FailCommands = new ArrayList();

        #region XML Serialization

        /// <summary>
        /// Deserialization constructor. Field initializers run before this body, including Checks
        /// (declared at the bottom of the class) and conditionname (set to an empty string), so the
        /// GetType calls below never see null.
        /// </summary>
        protected Condition(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.ConditionNull));
            }
            // Any failure while reading the pass, fail or name keys, or while rebuilding an
            // old-style check, is rewrapped with a translated error message.
            try
            {
                // Load variables
                this.PassCommands = (ArrayList)info.GetValue("pass", this.PassCommands.GetType());
                this.FailCommands = (ArrayList)info.GetValue("fail", this.FailCommands.GetType());
                this.conditionname = (string)info.GetValue("NConst", this.conditionname.GetType());
                // Saves that have a checks key take this path directly; GetValue throws when the
                // key is absent, which sends older saves to the conversion in the catch block.
                try
                {
                    this.Checks = (ArrayList)info.GetValue("checks", this.Checks.GetType());
                }
                catch
                {
                    // Older saves held a single check as loose fields, so one Check is rebuilt
                    // from the step strings and the type and becomes the only entry.
                    this.Checks = new ArrayList();
                    // If we fail to get this, we'll need to convert from the old system to the new one.
                    string condstep2 = string.Empty;
                    string condstep3 = string.Empty;
                    string condstep4 = string.Empty;

                    // These three keys have no fallback, so an old save missing any of them fails
                    // the whole load through the outer catch.
                    condstep2 = (string)info.GetValue("ConditionStep2Const", condstep2.GetType());
                    condstep3 = (string)info.GetValue("ConditionStep3Const", condstep3.GetType());
                    condstep4 = (string)info.GetValue("ConditionStep4Const", condstep4.GetType());
                    // Starts at CT_Uninitialized so that a save without a CTConst key yields an
                    // uninitialized check rather than an error.
                    ConditionType condindex = ConditionType.CT_Uninitialized;
                    try
                    {
                        condindex = (ConditionType)info.GetValue("CTConst", condindex.GetType());
                    }
                    catch
                    {
                        // don't care if this fails.
                    }
                    Check FinalCheck = new Check();
                    // During an upgrade, stored types above CT_AdditionalDataCheck are shifted up
                    // by one; for example a stored 2 is read as 3 (CT_Character_Gender), while 0
                    // and 1 keep their values.
                    if (Game.bUpgrading && condindex > ConditionType.CT_AdditionalDataCheck)
                    {
                        condindex += 1;
                    }
                    FinalCheck.CondType = condindex;
                    FinalCheck.ConditionStep2 = condstep2;
                    FinalCheck.ConditionStep3 = condstep3;
                    FinalCheck.ConditionStep4 = condstep4;
                    this.Checks.Add(FinalCheck);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.ConditionSerializeError), ex);
            }
        }

        /// <summary>
        /// The link demand limits callers to code that holds the serialization formatter
        /// permission.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes only the layout with a checks key, so anything saved here reloads without the
            // conversion path.
            if (info == null)
            {
                throw new System.ArgumentNullException(AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.ConditionNull));
            }
            info.AddValue("pass", this.PassCommands, this.PassCommands.GetType());
            info.AddValue("fail", this.FailCommands, this.FailCommands.GetType());
            info.AddValue("NConst", this.conditionname, this.conditionname.GetType());

            info.AddValue("checks", this.Checks, this.Checks.GetType());
        }

        /// <summary>
        /// Appends this condition as a condition element to the shared builder: name first, then
        /// checks, pass and fail. Each section is written only when its list is non-empty;
        /// SetXMLData treats an absent section as empty, so the round trip holds.
        /// </summary>
        public void GetXMLData(ref System.Text.StringBuilder CurDoc)
        {
            CurDoc.Append("<condition>");
            Game.AddXMLSection(ref CurDoc, "name", this.conditionname);
            if (this.Checks.Count > 0)
            {
                CurDoc.Append("<checks>");
                // Each check writes its own element; SetXMLData later reads every child of checks
                // back as a Check.
                foreach (Check curCheck in this.Checks)
                {
                    curCheck.GetXMLData(ref CurDoc);
                }
                CurDoc.Append("</checks>");
            }
            if (this.PassCommands.Count > 0)
            {
                CurDoc.Append("<pass>");
                // Items are tested as Command first, then as Condition, whose own GetXMLData
                // recurses to any depth; items that are neither are left out of the output.
                for (int i = 0; i < this.PassCommands.Count; i++)
                {
                    Command tempCMD = this.PassCommands[i] as Command;
                    Condition tempCond = this.PassCommands[i] as Condition;
                    if (tempCMD != null)
                    {
                        tempCMD.GetXMLData(ref CurDoc);
                    }
                    else
                    {
                        if (tempCond != null)
                        {
                            tempCond.GetXMLData(ref CurDoc);
                        }
                    }
                }
                CurDoc.Append("</pass>");
            }
            if (this.FailCommands.Count > 0)
            {
                CurDoc.Append("<fail>");
                // Same dispatch as the pass list.
                for (int i = 0; i < this.FailCommands.Count; i++)
                {
                    Command tempCMD = this.FailCommands[i] as Command;
                    Condition tempCond = this.FailCommands[i] as Condition;
                    if (tempCMD != null)
                    {
                        tempCMD.GetXMLData(ref CurDoc);
                    }
                    else
                    {
                        if (tempCond != null)
                        {
                            tempCond.GetXMLData(ref CurDoc);
                        }
                    }
                }
                CurDoc.Append("</fail>");
            }
            // no new line here.
            CurDoc.Append("</condition>");
        }

        /// <summary>
        /// Fills this condition from a condition element. Checks is cleared first because every
        /// constructor seeds one default Check, which would otherwise sit before the loaded ones.
        /// The pass and fail lists are not cleared, so loaded items are appended to whatever they
        /// already hold.
        /// </summary>
        public void SetXMLData(ref System.Xml.XmlNode CurNode)
        {
            this.Checks.Clear();
            System.Xml.XmlNode temp = Game.GetXMLSection(ref CurNode, "name");
            if (temp != null)
            {
                this.conditionname = temp.InnerText;
            }
            // Every child node of checks becomes a Check, in document order.
            temp = Game.GetXMLSection(ref CurNode, "checks");
            if (temp != null)
            {
                for (int i = 0; i < temp.ChildNodes.Count; i++)
                {
                    // run through and add our checks.
                    System.Xml.XmlNode currentnode = temp.ChildNodes[i];
                    Check currentcheck = new Check();
                    currentcheck.SetXMLData(ref currentnode);
                    Checks.Add(currentcheck);
                }
            }
            // Handle pass commands.
            temp = Game.GetXMLSection(ref CurNode, "pass");
            if (temp != null)
            {
                // A child named condition, compared case-insensitively, becomes a nested Condition
                // loaded recursively; any other child is handed to Command.SetXMLData.
                for (int i = 0; i < temp.ChildNodes.Count; i++)
                {
                    System.Xml.XmlNode currentnode = temp.ChildNodes[i];
                    Command currentcmd = new Command();
                    // The new Condition starts with its default Check, which its own SetXMLData
                    // clears before loading.
                    Condition currentcond = new Condition();
                    if (String.Compare(currentnode.Name, "condition", true) == 0)
                    {
                        currentcond.SetXMLData(ref currentnode);
                        this.PassCommands.Add(currentcond);
                    }
                    else
                    {
                        currentcmd.SetXMLData(ref currentnode);
                        this.PassCommands.Add(currentcmd);
                    }
                }
            }
            // Fail commands use the same name-based dispatch as pass commands.
            temp = Game.GetXMLSection(ref CurNode, "fail");
            if (temp != null)
            {
                for (int i = 0; i < temp.ChildNodes.Count; i++)
                {
                    System.Xml.XmlNode currentnode = temp.ChildNodes[i];
                    Command currentcmd = new Command();
                    Condition currentcond = new Condition();
                    if (String.Compare(currentnode.Name, "condition", true) == 0)
                    {
                        currentcond.SetXMLData(ref currentnode);
                        this.FailCommands.Add(currentcond);
                    }
                    else
                    {
                        currentcmd.SetXMLData(ref currentnode);
                        this.FailCommands.Add(currentcmd);
                    }
                }
            }
        }
        #endregion
        #region Public Members
        /// <summary>
        /// Condition types. The deserialization constructor compares these numbers against
        /// CT_AdditionalDataCheck and shifts them during upgrades, so existing values must keep
        /// their positions.
        /// </summary>
        public enum ConditionType
        {
            /// <summary>
            /// CT_Uninitialized gets no combo item, so GetConditionName returns an empty string for
            /// it.
            /// </summary>
            CT_Uninitialized = 0,
            CT_AdditionalDataCheck = 1,
            CT_Character_CustomPropertyCheck = 2,
            CT_Character_Gender = 3,
            CT_Character_In_Room = 4,
            CT_Character_In_RoomGroup = 5,
            CT_Item_CustomPropertyCheck = 6,
            CT_Item_InGroup = 7,
            CT_Item_Held_By_Character = 8,
            CT_Item_Held_By_Player = 9,
            CT_Item_In_Object = 10,
            CT_Item_In_Room = 11,
            CT_Item_In_RoomGroup = 12,
            CT_Item_Not_Held_By_Player = 13,
            CT_Item_Not_In_Object = 14,
            CT_Item_State_Check = 15,
            CT_Loop_While = 16,
            CT_Loop_Characters = 17,
            CT_Loop_Items = 18,
            CT_Loop_Rooms = 19,
            CT_Loop_Exits = 20,
            CT_MultiMedia_InGroup = 21,
            CT_Player_CustomPropertyCheck = 22,
            CT_Player_Gender = 23,
            CT_Player_In_Room = 24,
            CT_Player_In_RoomGroup = 25,
            CT_Player_In_Same_Room_As = 26,
            CT_Player_Moving = 27,
            CT_Room_CustomPropertyCheck = 28,
            CT_Timer_CustomPropertyCheck = 29,
            CT_Variable_Comparison = 30,
            CT_Variable_To_Variable_Comparison = 31,
            CT_Variable_CustomPropertyCheck = 32,
            // Types that only the action editor compares against; none has a picker entry.
            CT_String_Equal, CT_String_Not_Equal, CT_Integer_Equal, CT_Integer_Not_Equal,
            CT_Expression_Checker, CT_Character_DisplayText, CT_Game_ExpressionChecker,
            CT_Character_AssignedToActiveRole, CT_Command_CommandChecker,
            CT_Game_RoomMatches, CT_Command_OneShotChecker, CT_RoomIs, CT_NounIs, CT_In_Room,
            CT_OPENEXIT, comp_char_file
        }

        /// <summary>
        /// Starts as an empty string rather than null; the deserialization constructor's GetType
        /// call and ContainsValue both rely on that.
        /// </summary>
        public string conditionname = "";

        /// <summary>
        /// Both public constructors add one default Check, so a new condition always has at least
        /// one check to edit.
        /// </summary>
        public Condition(string cname)
        {
            this.conditionname = cname;
            this.Checks.Add(new Check());
        }

        public Condition()
        {
            this.Checks.Add(new Check());
        }

        /// <summary>
        /// Clears the box and adds one item per condition type except CT_Uninitialized, in enum
        /// order, each with its translated text.
        /// </summary>
        public static void PopulateComboWithConditions(System.Windows.Forms.ComboBox cb, bool bFilter)
        {
            cb.Items.Clear();
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_AdditionalDataCheck, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.AdditionalDataCheck)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Character_CustomPropertyCheck, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.CharacterCustomPropertyCheck)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Character_Gender, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.CharacterGender)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Character_In_Room, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.CharacterInRoom)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Character_In_RoomGroup, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.CharacterInRoomGroup)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Item_CustomPropertyCheck, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.ItemCustomPropertyCheck)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Item_InGroup, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.ItemInGroup)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Item_Held_By_Character, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.ItemHeldByCharacter)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Item_Held_By_Player, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.ItemHeldByPlayer)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Item_In_Object, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.ItemInObject)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Item_In_Room, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.ItemInRoom)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Item_In_RoomGroup, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.ItemInRoomGroup)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Item_Not_Held_By_Player, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.ItemNotHeldByPlayer)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Item_Not_In_Object, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.ItemNotInObject)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Item_State_Check, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.ItemStateCheck)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Loop_While, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.LoopWhile)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Loop_Characters, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.LoopCharacters)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Loop_Items, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.LoopItems)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Loop_Rooms, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.LoopRooms)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Loop_Exits, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.LoopExits)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_MultiMedia_InGroup, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.MultiMediaInGroup)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Player_CustomPropertyCheck, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.PlayerCustomPropertyCheck)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Player_Gender, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.PlayerGender)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Player_In_Room, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.PlayerInRoom)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Player_In_RoomGroup, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.PlayerInRoomGroup)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Player_In_Same_Room_As, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.PlayerInSameRoomAs)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Player_Moving, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.PlayerMoving)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Room_CustomPropertyCheck, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.RoomCustomPropertyCheck)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Timer_CustomPropertyCheck, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.TimerCustomPropertycheck)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Variable_Comparison, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.VariableComparison)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Variable_To_Variable_Comparison, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.VariableToVariableComparison)));
            cb.Items.Add(new CommandConditionComboItem(ConditionType.CT_Variable_CustomPropertyCheck, AdvCommands.GetTranslationForText(Advantage.TranslationSection.Condition, Advantage.TranslationKey.VariableCustomPropertyCheck)));
            // When filtering, items whose Name appears in the forbidden condition list from the
            // user configuration are removed.
            if (bFilter == true)
            {
                List<string> bannedconds = XMLUtilities.LoadXMLConfiguration(XMLUtilities.FilterType.FT_Condition);
                // Walks backwards so that removing an item does not shift the indices of items
                // still to be visited.
                for (int i = cb.Items.Count - 1; i >= 0; i--)
                {
                    CommandConditionComboItem CurTestItem = cb.Items[i] as CommandConditionComboItem;
                    if (CurTestItem != null)
                    {
                        if (bannedconds.Contains(CurTestItem.Name) == true)
                        {
                            cb.Items.Remove(CurTestItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a throwaway unfiltered combo so every type is found even if the user has
        /// forbidden it; returns an empty string when no item matches, as for CT_Uninitialized.
        /// </summary>
        public static string GetConditionName(Rags.Condition.ConditionType ct)
        {
            string sName = string.Empty;
            ComboBox cb = new ComboBox();
            PopulateComboWithConditions(cb, false);
            foreach (CommandConditionComboItem comboItem in cb.Items)
            {
                if (comboItem.cndindex == ct)
                {
                    sName = comboItem.Name;
                    break;
                }
            }
            return sName;
        }

        /// <summary>
        /// Finds the item for a type in the given combo. If filtering removed it, a new item is
        /// built with the unfiltered name and appended, so a condition that already uses a
        /// forbidden type can still be shown and selected.
        /// </summary>
        public static CommandConditionComboItem GetConditionItem(ComboBox tempcb, Rags.Condition.ConditionType ct)
        {
            CommandConditionComboItem CurItem = null;
            foreach (CommandConditionComboItem CommandItem in tempcb.Items)
            {
                if (CommandItem.cndindex == ct)
                {
                    CurItem = CommandItem;
                    break;
                }
            }
            if (CurItem == null)
            {
                CommandConditionComboItem newitem = new CommandConditionComboItem(ct, Rags.Condition.GetConditionName(ct));
                tempcb.Items.Add(newitem);
                CurItem = newitem;
            }
            return CurItem;
        }

        /// <summary>
        /// Returns the first pass item whose CommandName matches case-insensitively, or null when
        /// none does.
        /// </summary>
        public Command GetPassCommandByName(string cmdname)
        {
            for (int i = 0; i < PassCommands.Count; ++i)
            {
                Command c = this.PassCommands[i] as Command;
                if (c != null && String.Compare(cmdname, c.CommandName, true) == 0)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Same lookup over the fail list.
        /// </summary>
        public Command GetFailCommandByName(string cmdname)
        {
            for (int i = 0; i < FailCommands.Count; ++i)
            {
                Command c = this.FailCommands[i] as Command;
                if (c != null && String.Compare(cmdname, c.CommandName, true) == 0)
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Reports whether the text occurs in this condition's name or in any check step. The name
        /// test uses string.Contains, which is case-sensitive, while the step tests ignore case:
        /// "key" matches a step "OldKey" but not a name "OldKey". Conditions nested in the command
        /// lists are not searched.
        /// </summary>
        public bool ContainsValue(string val)
        {
            if (conditionname.Contains(val))
            {
                return true;
            }
            foreach (Check CurCheck in Checks)
            {
                if (CurCheck.ConditionStep2.IndexOf(val, StringComparison.OrdinalIgnoreCase) >= 0
                    || CurCheck.ConditionStep3.IndexOf(val, StringComparison.OrdinalIgnoreCase) >= 0
                    || CurCheck.ConditionStep4.IndexOf(val, StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
        /// <summary>
        /// Holds Check objects; declared last but initialized before any constructor body runs.
        /// </summary>
        public ArrayList Checks = new ArrayList();
    }
}
