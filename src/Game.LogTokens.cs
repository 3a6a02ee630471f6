/*
 * Expands "<<...>>" placeholder tokens inside game text that is passed by reference. Each helper
 * removes part of the token at a given start index and inserts a value at the same index. The
 * values come from the player, the object list, game variables, rooms, exits and characters, or
 * from an object handed in by the caller. ExpandLogTokensLoc handles fixed token names by
 * comparing Token exactly. The ...PropertyNew helpers and ExpandTlkVariableNew instead read a name
 * that sits between the removed prefix and the next ">>". Each call handles at most one token, and
 * a negative iPosition leaves the text unchanged.
 */
using System;
using System.Data.SqlServerCe;
using System.Windows.Forms;
using System.Web;
using Microsoft.Win32;
using System.Runtime.Serialization;

namespace Rags
{
    public sealed partial class Game : ISerializable
    {
        #region Private Helper methods
        /// <summary>
        /// Handles one fixed-name token per call. Token is compared upper-cased against each known
        /// name, a fixed number of characters at iPosition is removed, and a value is inserted at
        /// that same index. ObjToExpand is only read through as-casts, so a null or mismatched
        /// object skips the insertion for tokens that need a specific type, while the removal still
        /// happens.
        /// </summary>
        private void ExpandLogTokensLoc(ref string LogEntry, int iPosition, string Token, ref Object ObjToExpand)
        {
            //YOU CAN'T USE PlayersName inside an object private procedure because it won't get the right
            //parameters for player is simple insert current
            if (iPosition >= 0)
            {
                // The test is ToUpper equality with the whole token, so it matches in any letter
                // case but not when Token carries extra text.
                if (Token.ToUpper() == "<<PLAYERSNAME>>")
                {
                    // Twelve characters starting at iPosition are replaced by ThePlayer.Name.
                    LogEntry = LogEntry.Remove(iPosition, 12);
                    LogEntry = LogEntry.Insert(iPosition, ThePlayer.Name);
                    // The first remaining "<<" in the edited text becomes iPosition, and the
                    // checks below test that new position rather than the original one.
                    iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                }
            }
            // This block is not part of the else chain below and has no return, so control still
            // falls through the later checks; none of them can match, because Token is unchanged.
            if (iPosition >= 0 && (Token.ToUpper() == "<<ADDITIONALDATA>>"))
            {
                LogEntry = LogEntry.Remove(iPosition, 11);
                LogEntry = LogEntry.Insert(iPosition, AdditionalData);
                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
            }
            // From here to PLAYERENDINGWORD the checks form one else-if chain, and every matched
            // branch returns, so at most one of them runs.
            if ((iPosition >= 0) && (Token.ToUpper() == "<<PLAYERCAPACITY>>"))
            {
                LogEntry = LogEntry.Remove(iPosition, 10);
                LogEntry = LogEntry.Insert(iPosition, ThePlayer.dWeightLimit.ToString());
                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                return;
            }
            else  //NOTE: in reviewing this, we should have been returning or else some empty incorrect data gets appended as the equals was not optimized before too...
                if ((iPosition >= 0) && (Token.ToUpper() == "<<TURNCOUNT>>"))
                {
                    LogEntry = LogEntry.Remove(iPosition, 7);	// "<<TURNCOUNT>>" is 13
                    LogEntry = LogEntry.Insert(iPosition, TurnCount.ToString());
                    iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                    return;
                }
                else
                    if ((iPosition >= 0) && (Token.ToUpper() == "<<PLAYERWEIGHT>>"))
                    {
                        LogEntry = LogEntry.Remove(iPosition, 14);
                        double TotalWeight = 0;
                        // Sums GetItemWeight for every object in ObjectList whose location type is
                        // LT_PLAYER; with no such object the total stays 0 and "0" is inserted.
                        foreach (GameObject GO in ObjectList)
                        {
                            if (GO.locationtype == GameObject.LocationType.LT_PLAYER)
                                TotalWeight += GetItemWeight(GO.UniqueIdentifier);
                        }
                        LogEntry = LogEntry.Insert(iPosition, TotalWeight.ToString());
                        iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                        return;
                    }
                    else
                        if ((iPosition >= 0) && (Token.ToUpper() == "<<PLAYERGENDERWORD>>"))
                        {
                            LogEntry = LogEntry.Remove(iPosition, 11);
                            // The switch has no default, so a gender outside the three listed
                            // cases leaves the removed span empty.
                            switch (ThePlayer.PlayerGender)
                            {
                                case Player.Gender.Female:
                                    {
                                        LogEntry = LogEntry.Insert(iPosition, "she");
                                        break;
                                    }
                                case Player.Gender.Male:
                                    {
                                        LogEntry = LogEntry.Insert(iPosition, "he");
                                        break;
                                    }

                                case Player.Gender.Other:
                                    {
                                        LogEntry = LogEntry.Insert(iPosition, "they");
                                        break;
                                    }
                            }
                            iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                            return;
                        }
                    else
                        if ((iPosition >= 0) && (Token.ToUpper() == "<<PLAYERSPECIFICGENDERWORD>>"))
                        {
                            LogEntry = LogEntry.Remove(iPosition, 13);
                            // As in the previous switch, each listed gender inserts one fixed word
                            // and any other value inserts nothing.
                            switch (ThePlayer.PlayerGender)
                            {
                                case Player.Gender.Female:
                                    {
                                        LogEntry = LogEntry.Insert(iPosition, "her");
                                        break;
                                    }
                                case Player.Gender.Male:
                                    {
                                        LogEntry = LogEntry.Insert(iPosition, "his");
                                        break;
                                    }

                                case Player.Gender.Other:
                                    {
                                        LogEntry = LogEntry.Insert(iPosition, "their");
                                        break;
                                    }
                            }
                            iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                            return;
                        }
                        else
                            if ((iPosition >= 0) && (Token.ToUpper() == "<<PLAYERENDINGWORD>>"))
                            {
                                LogEntry = LogEntry.Remove(iPosition, 10);
                                switch (ThePlayer.PlayerGender)
                                {
                                    case Player.Gender.Female:
                                        {
                                            LogEntry = LogEntry.Insert(iPosition, "her");
                                            break;
                                        }
                                    case Player.Gender.Male:
                                        {
                                            LogEntry = LogEntry.Insert(iPosition, "him");
                                            break;
                                        }

                                    case Player.Gender.Other:
                                        {
                                            LogEntry = LogEntry.Insert(iPosition, "them");
                                            break;
                                        }
                                }
                                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                                return;
                            }

            // iMarker is the offset of the VARIABLENAMENAME marker inside Token, not inside LogEntry.
            // This branch is entered whenever Token merely contains the marker, unlike the
            // exact-equality tests used elsewhere.
            int iMarker = Token.ToUpper().IndexOf("<<VARIABLENAMENAME", 0, StringComparison.OrdinalIgnoreCase);
            if ((iPosition >= 0) && (iMarker >= 0))
            {
                // iPosition moves from the token's start to the marker's, iMarker characters on in
                // LogEntry, and the search for ">>" in LogEntry below starts from this value.
                iPosition += iMarker;
                GameVariable gAddVariable = null;
                // Without a closing ">>" after that point no lookup happens and gAddVariable stays
                // null, which leads to the five-character removal in the else branch.
                int EndBrace = LogEntry.IndexOf(">>", iPosition);
                if (EndBrace >= 0)
                {
                    // The variable name is the text from five characters past iPosition up to the
                    // closing ">>". The Remove and Insert below subtract those five again to get
                    // back to the start index.
                    iPosition += 5;
                    string sVarName = LogEntry.Substring(iPosition, EndBrace - iPosition);
                    gAddVariable = GetVariableByName(sVarName);
                }
                if (gAddVariable != null)
                {
                    // Removes everything from iPosition - 5 through the end of the ">>". For
                    // example, a start of 10 and EndBrace of 30 give a count of 30 + 2 - 10 = 22,
                    // covering indexes 10 to 31.
                    LogEntry = LogEntry.Remove(iPosition - 5, EndBrace + 2 - (iPosition - 5));
                    // Only string and array variables insert a value: a string gives its character
                    // count and an array gives its element count, while any other type leaves the
                    // removed span empty.
                    switch (gAddVariable.vartype)
                    {
                        case GameVariable.VarType.VT_STRING:
                            {
                                LogEntry = LogEntry.Insert(iPosition - 5, gAddVariable.sString.Length.ToString());
                                break;
                            }

                        case GameVariable.VarType.VT_NUMBERARRAY:
                        case GameVariable.VarType.VT_STRINGARRAY:
                        case GameVariable.VarType.VT_DATETIMEARRAY:
                            {
                                LogEntry = LogEntry.Insert(iPosition - 5, gAddVariable.VarArray.Count.ToString());
                                break;
                            }
                    }
                }
                else
                {
                    // When no variable is found, five characters at the current iPosition are
                    // removed and nothing is inserted.
                    LogEntry = LogEntry.Remove(iPosition, 5);
                }
                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                return;
            }

            if (iPosition >= 0 && (Token.ToUpper() == "<<CURRENTROOMNAME>>"))
            {
                LogEntry = LogEntry.Remove(iPosition, 11);	// "<<CURRENTROOMNAME>>" is 19
                // A Room passed in ObjToExpand takes priority over the player's current room; if
                // neither is available, nothing is inserted after the removal.
                Room r = ObjToExpand as Room;
                if (r != null)
                {
                    LogEntry = LogEntry.Insert(iPosition, r.Name);
                }
                else
                    if (ThePlayer.CurrentRoom != null)
                    {
                    LogEntry = LogEntry.Insert(iPosition, ThePlayer.CurrentRoom.Name);
                    }

                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                return;
            }

            if ((iPosition >= 0) && (Token.ToUpper() == "<<CURRENTROOMID>>"))
            {
                LogEntry = LogEntry.Remove(iPosition, 9);	// "<<CURRENTROOMID>>" is 17
                // Uses the same room choice as the name token, but inserts the room's UniqueID as
                // a string.
                Room r = ObjToExpand as Room;
                if (r != null)
                    LogEntry = LogEntry.Insert(iPosition, r.UniqueID.ToString());
                else
                    if (ThePlayer.CurrentRoom != null)
                    LogEntry = LogEntry.Insert(iPosition, ThePlayer.CurrentRoom.UniqueID.ToString());

                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                return;
            }

            if (iPosition >= 0 && (Token.ToUpper() == "<<EXITACTIVE>>"))
            {
                LogEntry = LogEntry.Remove(iPosition, 13);
                // Exit tokens insert a value only when ObjToExpand is an Exit; for anything else,
                // including null, the characters are still removed.
                Exit e = ObjToExpand as Exit;
                if (e != null)
                {
                    // bActive is written out as the literal word True or False.
                    string sActive = "False";
                    if (e.bActive)
                        sActive = "True";
                    LogEntry = LogEntry.Insert(iPosition, sActive);
                }

                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                return;
            }

            if (iPosition >= 0 && (Token.ToUpper() == "<<EXITDIRECTION>>"))
            {
                LogEntry = LogEntry.Remove(iPosition, 16);
                Exit e = ObjToExpand as Exit;
                if (e != null)
                {
                    LogEntry = LogEntry.Insert(iPosition, e.Direction.ToString());
                }

                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                return;
            }

            if (iPosition >= 0 && (Token.ToUpper() == "<<EXITDESTINATIONROOM>>"))
            {
                LogEntry = LogEntry.Remove(iPosition, 15);
                Exit e = ObjToExpand as Exit;
                if (e != null)
                {
                    string sDestination = string.Empty;
                    try
                    {
                        // DestinationRoom is parsed as a Guid and resolved to a room name. Any
                        // exception from the parse or the lookup chain is swallowed and leaves an
                        // empty string.
                        sDestination = GetRoomByID(new Guid(e.DestinationRoom)).GetName();
                    }
                    catch
                    {
                        sDestination = string.Empty;
                    }
                    LogEntry = LogEntry.Insert(iPosition, sDestination);
                }

                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                return;
            }

            if ((iPosition >= 0) && (Token.ToUpper() == "<<EXITDESTINATIONROOMNAMEEXT>>"))
            {
                LogEntry = LogEntry.Remove(iPosition, 13);
                Exit e = ObjToExpand as Exit;
                if (e != null)
                {
                    string sDestination = string.Empty;
                    try
                    {
                        // Here the DestinationRoom string is inserted as stored, with no Guid
                        // parse or room lookup.
                        sDestination = e.DestinationRoom;
                    }
                    catch
                    {
                        sDestination = string.Empty;
                    }
                    LogEntry = LogEntry.Insert(iPosition, sDestination);
                }

                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                return;
            }

            if (iPosition >= 0 && (Token.ToUpper() == "<<CURRENTOBJECTNAME>>"))
            {
                LogEntry = LogEntry.Remove(iPosition, 11);	// "<<CURRENTOBJECT>>" is 17
                // The object name and ID tokens insert a value only when ObjToExpand is a
                // GameObject.
                GameObject go = ObjToExpand as GameObject;
                if (go != null)
                {
                    LogEntry = LogEntry.Insert(iPosition, go.name);
                }

                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                return;
            }

            if (iPosition >= 0 && (Token.ToUpper() == "<<CURRENTOBJECTID>>"))
            {
                LogEntry = LogEntry.Remove(iPosition, 9);	// "<<CURRENTOBJECT>>" is 17
                GameObject go = ObjToExpand as GameObject;
                if (go != null)
                {
                    LogEntry = LogEntry.Insert(iPosition, go.UniqueIdentifier.ToString());
                }

                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                return;
            }

            if (iPosition >= 0 && (Token.ToUpper() == "<<CURRENTCHARACTER>>"))
            {
                LogEntry = LogEntry.Remove(iPosition, 11);
                // Charname is inserted only when ObjToExpand is a Character.
                Character ch = ObjToExpand as Character;
                if (ch != null)
                {
                    LogEntry = LogEntry.Insert(iPosition, ch.Charname);
                }

                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
                return;
            }

            if ((iPosition >= 0) && (Token.ToUpper() == "<<PERSISTENCE>>"))
            {
                LogEntry = LogEntry.Remove(iPosition, 6);
                // The text after the removal is inspected but not consumed, and the word is
                // inserted ahead of it. For example, a remainder of " yes" trims to "yes", starts
                // with y, and True is inserted.
                string sPersistence = LogEntry.Substring(iPosition).Trim();
                // A remainder with no non-space characters inserts nothing.
                if (sPersistence.Length >= 1)
                {
                    // Only a first character of T, t, Y or y counts as true; any other leading
                    // character gives False.
                    if (("T" != sPersistence[0].ToString()) && ("t" != sPersistence[0].ToString()) &&
                        ("Y" != sPersistence[0].ToString()) && ("y" != sPersistence[0].ToString()))
                        LogEntry = LogEntry.Insert(iPosition, "False");
                    else
                        LogEntry = LogEntry.Insert(iPosition, "True");
                }
                iPosition = LogEntry.IndexOf("<<", 0, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Replaces a variable token at iPosition with the variable's formatted value. Five
        /// characters are removed, the trimmed text up to the next "&gt;&gt;" is looked up with
        /// GetVariableByName, and the result is formatted by GetMyFormattedVariableValue.
        /// </summary>
        private void ExpandTlkVariableNew(ref string LogEntry, int iPosition)
        {
            if (iPosition >= 0)	// "<<PLAYER>>" is 10
            {
                LogEntry = LogEntry.Remove(iPosition, 5);	// "<<PLAYER>>" is 10
                // The search for ">>" starts at iPosition in the already shortened string.
                int iEnd = LogEntry.IndexOf(">>", iPosition, StringComparison.OrdinalIgnoreCase);

                if (iEnd > -1)
                {
                    string sVarName = LogEntry.Substring(iPosition, iEnd - iPosition).Trim();
                    // Removes indexes iPosition through iEnd inclusive; for example, iPosition 4
                    // and iEnd 10 remove 7 characters.
                    LogEntry = LogEntry.Remove(iPosition, iEnd - iPosition + 1);

                    GameVariable gv = GetVariableByName(sVarName);
                    // An unknown name still has its text removed, with nothing inserted. Without
                    // any ">>", only the first five characters are removed.
                    if (gv != null)
                    {
                        string s = GetMyFormattedVariableValue(ref gv);
                        // In the value, "<<08>>" becomes a newline and each doubled quote
                        // collapses to a single quote. Doing this before the insert keeps both
                        // replacements from touching the rest of LogEntry.
                        s = s.Replace("<<08>>", "\n");
                        s = s.Replace("\"\"", "\"");
                        LogEntry = LogEntry.Insert(iPosition, s);
                    }
                }
                iPosition = LogEntry.LastIndexOf("<<", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Expands a room custom property. After four characters are removed, the text up to the
        /// next "&gt;&gt;" is read as owner::property. The room is found by ID or by name, and the
        /// Value of the first custom property whose name matches is inserted.
        /// </summary>
        private void ExpandTlkPropertyNew(ref string LogEntry, int iPosition)
        {
            if (iPosition >= 0) //NOTE: I added an ExpandTlkPropertyNew proc
            {
                LogEntry = LogEntry.Remove(iPosition, 4);	// this is *so* wrong, << property >> is 4, but << player >> is 5 characters

                int iEnd = LogEntry.IndexOf(">>", iPosition, StringComparison.OrdinalIgnoreCase);
                if (iEnd > -1)
                {
                    string sOwnerProperty = LogEntry.Substring(iPosition, iEnd - iPosition).Trim();
                    LogEntry = LogEntry.Remove(iPosition, iEnd - iPosition + 1);

                    // The split keeps empty parts and only parts 0 and 1 are used, so text after a
                    // second "::" is ignored. Text with no "::" is removed and nothing is
                    // inserted.
                    string[] sSplit = sOwnerProperty.Split(new string[] { "::" }, StringSplitOptions.None);
                    Room rProp = null;
                    if (sSplit.Length > 1)
                    {
                        // The owner part is trimmed in place before either lookup, so the name
                        // passed by ref to GetRoomByName has no surrounding spaces.
                        sSplit[0] = sSplit[0].Trim();
                        // An owner containing "{" is treated as an ID: the text before the first
                        // "{" goes to new Guid. That constructor throws FormatException on text
                        // that is not a Guid, and this method does not catch it.
                        if (sSplit[0].IndexOf("{") >= 0)
                        {
                            string sVal = sSplit[0].Substring(0, sSplit[0].IndexOf("{"));
                            rProp = GetRoomByID(new Guid(sVal));
                        }
                        else
                            rProp = GetRoomByName(ref sSplit[0]);

                        if (rProp != null)
                        {
                            foreach (CustomProperty cp in rProp.CustomProperties)
                            {
                                // string.Compare with ignoreCase true makes the property match
                                // case-insensitive, and break keeps only the first match. If there
                                // is no match or no room, nothing is inserted.
                                if (string.Compare(cp.Name, sSplit[1].Trim(), true) == 0)
                                {
                                    LogEntry = LogEntry.Insert(iPosition, cp.Value);
                                    break;
                                }
                            }
                        }
                    }
                }
                iPosition = LogEntry.LastIndexOf("<<", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Uses the same owner::property parsing and matching as the room version, but resolves a
        /// GameObject instead.
        /// </summary>
        private void ExpandObjPropertyNew(ref string LogEntry, int iPosition)
        {
            if (iPosition >= 0) //NOTE: I added an ExpandObjPropertyNew proc
            {
                LogEntry = LogEntry.Remove(iPosition, 4);	// this is *so* wrong, << property >> is 4, but << player >> is 5 characters

                int iEnd = LogEntry.IndexOf(">>", iPosition, StringComparison.OrdinalIgnoreCase);
                if (iEnd > -1)
                {
                    string sOwnerProperty = LogEntry.Substring(iPosition, iEnd - iPosition).Trim();
                    LogEntry = LogEntry.Remove(iPosition, iEnd - iPosition + 1);

                    string[] sSplit = sOwnerProperty.Split(new string[] { "::" }, StringSplitOptions.None);
                    GameObject gProp = null;
                    if (sSplit.Length > 1)
                    {
                        sSplit[0] = sSplit[0].Trim();
                        // With a "{", the text before it goes to GetObjectByName; without one, the
                        // whole owner text goes to GetObjectByNameOld. No Guid parse happens in
                        // this helper.
                        if (sSplit[0].IndexOf("{") >= 0)
                        {
                            string sVal = sSplit[0].Substring(0, sSplit[0].IndexOf("{"));
                            gProp = GetObjectByName(sVal);
                        }
                        else
                            gProp = GetObjectByNameOld(sSplit[0]);

                        if (gProp != null)
                        {
                            foreach (CustomProperty cp in gProp.CustomProperties)
                            {
                                if (string.Compare(cp.Name, sSplit[1].Trim(), true) == 0)
                                {
                                    LogEntry = LogEntry.Insert(iPosition, cp.Value);
                                    break;
                                }
                            }
                        }
                    }
                }
                iPosition = LogEntry.LastIndexOf("<<", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Expands a player custom property. The whole trimmed text between the removed four
        /// characters and "&gt;&gt;" is the property name, with no owner part and no "::" split.
        /// </summary>
        private void ExpandPlayersPropertyNew(ref string LogEntry, int iPosition)
        {
            if (iPosition >= 0) //NOTE: I added an ExpandPlayersPropertyNew proc
            {
                LogEntry = LogEntry.Remove(iPosition, 4);	// this is *so* wrong, << property >> is 4, but << player >> is 5 characters

                int iEnd = LogEntry.IndexOf(">>", iPosition, StringComparison.OrdinalIgnoreCase);
                if (iEnd > -1)
                {
                    string sPropertyName = LogEntry.Substring(iPosition, iEnd - iPosition).Trim();
                    LogEntry = LogEntry.Remove(iPosition, iEnd - iPosition + 1);

                    // Matching is case-insensitive and the first match wins; an unmatched name
                    // leaves the token text removed with nothing inserted.
                    foreach (CustomProperty cp in ThePlayer.CustomProperties)
                    {
                        if (string.Compare(cp.Name, sPropertyName, true) == 0)
                        {
                            LogEntry = LogEntry.Insert(iPosition, cp.Value);
                            break;
                        }
                    }
                }
                iPosition = LogEntry.LastIndexOf("<<", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Expands a character custom property written as owner::property. The owner is always
        /// looked up by name, with no "{" ID form.
        /// </summary>
        private void ExpandCharPropertyNew(ref string LogEntry, int iPosition)
        {
            if (iPosition >= 0) //NOTE: I added an ExpandCharPropertyNew proc
            {
                LogEntry = LogEntry.Remove(iPosition, 4);	// this is *so* wrong, << property >> is 4, but << player >> is 5 characters

                int iEnd = LogEntry.IndexOf(">>", iPosition, StringComparison.OrdinalIgnoreCase);
                if (iEnd > -1)
                {
                    string sOwnerProperty = LogEntry.Substring(iPosition, iEnd - iPosition).Trim();
                    LogEntry = LogEntry.Remove(iPosition, iEnd - iPosition + 1);

                    string[] sSplit = sOwnerProperty.Split(new string[] { "::" }, StringSplitOptions.None);
                    Character cProp = null;
                    if (sSplit.Length > 1)
                    {
                        sSplit[0] = sSplit[0].Trim();
                        // The trimmed owner text is the character name; a null result skips the
                        // property search and inserts nothing.
                        cProp = GetCharacterByName(sSplit[0]);

                        if (cProp != null)
                        {
                            foreach (CustomProperty cp in cProp.CustomProperties)
                            {
                                if (string.Compare(cp.Name, sSplit[1].Trim(), true) == 0)
                                {
                                    LogEntry = LogEntry.Insert(iPosition, cp.Value);
                                    break;
                                }
                            }
                        }
                    }
                }
                iPosition = LogEntry.LastIndexOf("<<", StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// Expands a custom property of a game variable, parsed as owner::property with the owner
        /// resolved by GetVariableByName.
        /// </summary>
        private void ExpandVariablePropertyNew(ref string LogEntry, int iPosition)
        {
            if (iPosition >= 0)
            {
                LogEntry = LogEntry.Remove(iPosition, 4);
                int iEnd = LogEntry.IndexOf(">>", iPosition, StringComparison.OrdinalIgnoreCase);
                if (iEnd > -1)
                {
                    string sOwnerProperty = LogEntry.Substring(iPosition, iEnd - iPosition).Trim();
                    LogEntry = LogEntry.Remove(iPosition, iEnd - iPosition + 1);

                    string[] sSplit = sOwnerProperty.Split(new string[] { "::" }, StringSplitOptions.None);
                    GameVariable vProp = null;
                    if (sSplit.Length > 1)
                    {
                        sSplit[0] = sSplit[0].Trim();
                        // A variable owner that cannot be found leaves the removed text gone and
                        // nothing inserted.
                        vProp = GetVariableByName(sSplit[0]);
                        if (vProp != null)
                        {
                            // Matching works as in the other property helpers: case-insensitive,
                            // first match only, and nothing is inserted when the property is
                            // absent.
                            foreach (CustomProperty cp in vProp.CustomProperties)
                            {
                                if (string.Compare(cp.Name, sSplit[1].Trim(), true) == 0)
                                {
                                    LogEntry = LogEntry.Insert(iPosition, cp.Value);
                                    break;
                                }
                            }
                        }
                    }
                }
                iPosition = LogEntry.LastIndexOf("<<", StringComparison.OrdinalIgnoreCase);
            }
        }
        #endregion
    }
}
