/*
 * Expands embedded value tokens in game text and manages ten hotkey slots. PerformTextReplacements
 * scans the text backward for "SetValue" tokens. Tokens carrying an & modifier go to the matching
 * Perform handler, such as the timer-property one here, and plain bracketed tokens go to
 * GoAndSetValue; each handler rewrites the text in place through a ref parameter. AssignHotKey and
 * SetClipboardData share the HotKeys list. Assigning a slot sizes that list to ten, which
 * SetClipboardData requires before it places a slot's Command, Condition or Action on the
 * clipboard.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Drawing.Imaging;
using System.Collections.Generic;

namespace Rags
{
	public sealed partial class Game:ISerializable
	{
        /// <summary>
        /// Replaces the token at index with the value of a named timer's custom property. A
        /// negative index means there is no token, and the text is left unchanged.
        /// </summary>
        private void PerformTimerPropertyValue(ref string text, int index)
        {
            if (index < 0)
            {
                return;
            }

            // Drops the "SetValueTimer[" head so that index points at the "timer & property" body.
            text = text.Remove(index, "SetValueTimer[".Length);
            // The token's end is searched from index onward. If there is no "]", only the prefix
            // is removed.
            int endindex = text.IndexOf("]", index, StringComparison.OrdinalIgnoreCase);
            if (endindex > -1)
            {
                string timerproperty = text.Substring(index, endindex - index).Trim();
                // The body and its closing bracket are removed before any lookup. If the timer or
                // property is not found, the token simply disappears from the text.
                text = text.Remove(index, endindex - index + 1);

                // For example, "Clock & Hour" splits into "Clock " and " Hour", and both parts are
                // trimmed before use. Any parts after the second are ignored.
                string[] parts = timerproperty.Split(new string[] { "&" }, StringSplitOptions.None);
                if (parts.Length > 1)
                {
                    parts[0] = parts[0].Trim();
                    Timer timer = GetTimerByName(parts[0]);
                    if (timer != null)
                    {
                        foreach (CustomProperty property in timer.CustomProperties)
                        {
                            // Property names are matched case-insensitively, and the first match
                            // wins.
                            if (string.Compare(property.Name, parts[1].Trim(), true) == 0)
                            {
                                text = text.Insert(index, property.Value);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the token at index out of the text, from its head (up to and including its first
        /// bracket) through the first "]" after it, and returns the body split on "&amp;", each
        /// part trimmed: "SetValueFrom[Gold &amp; Colour]" gives "Gold" and "Colour". The
        /// dispatch sends a token here only when it has found both the bracket and the "]".
        /// </summary>
        private string[] TakeTokenParts(ref string text, int index)
        {
            int bodyindex = text.IndexOfAny(new char[] { '(', '[' }, index) + 1;
            int endindex = text.IndexOf("]", bodyindex, StringComparison.OrdinalIgnoreCase);
            string[] parts = text.Substring(bodyindex, endindex - bodyindex).Split(new string[] { "&" }, StringSplitOptions.None);
            text = text.Remove(index, endindex - index + 1);
            for (int i = 0; i < parts.Length; i++)
            {
                parts[i] = parts[i].Trim();
            }
            return parts;
        }

        /// <summary>
        /// "SetValue&amp;(Grid &amp; 1]" puts element 1 of the array variable Grid in place of the
        /// token, and "SetValue&amp;(Grid &amp; 1 &amp; 2]" element 2 of that element's list.
        /// Date-times take ReplaceVariableTag's default format. An unknown variable or a bad or
        /// out-of-range index leaves the token out with nothing in its place.
        /// </summary>
        private void PerformValueAt(ref string text, int index)
        {
            string[] parts = TakeTokenParts(ref text, index);
            GameVariable gv = GetVariableByName(parts[0]);
            if (gv == null || parts.Length < 2)
            {
                return;
            }
            try
            {
                object element = gv.VarArray[System.Convert.ToInt32(parts[1])];
                if (parts.Length > 2)
                {
                    element = ((ArrayList)element)[System.Convert.ToInt32(parts[2])];
                }
                text = text.Insert(index, element is DateTime ? ((DateTime)element).ToString("MM/dd/yyyy hh:mm:ss tt", myDTFI) : element.ToString());
            }
            catch
            {
            }
        }

        /// <summary>
        /// "SetValueTo(Gold &amp; 0.00]" puts the value of the variable Gold in place of the token,
        /// written with the format after the &amp;: a number or date-time format string (dates
        /// through myDTFI). Other kinds, or an empty format, give GetMyFormattedVariableValue's
        /// text. An unknown variable leaves the token out.
        /// </summary>
        private void PerformPingVariableToValue(ref string text, int index)
        {
            string[] parts = TakeTokenParts(ref text, index);
            GameVariable gv = GetVariableByName(parts[0]);
            if (gv == null)
            {
                return;
            }
            string format = parts.Length > 1 ? parts[1] : string.Empty;
            if (format != string.Empty && gv.vartype == GameVariable.VarType.VT_NUMBER)
            {
                text = text.Insert(index, gv.dNumType.ToString(format));
            }
            else if (format != string.Empty && gv.vartype == GameVariable.VarType.VT_DATETIME)
            {
                text = text.Insert(index, gv.dtDateTime.ToString(format, myDTFI));
            }
            else
            {
                text = text.Insert(index, GetMyFormattedVariableValue(ref gv));
            }
        }

        /// <summary>
        /// "SetValue&amp;[Pointer]": the text value of the variable Pointer names another variable,
        /// which is found and whose value is put in place of the token. Either name unknown leaves
        /// the token out.
        /// </summary>
        private void PerformFindVariableThenPutValue(ref string text, int index)
        {
            string[] parts = TakeTokenParts(ref text, index);
            GameVariable pointer = GetVariableByName(parts[0]);
            GameVariable gv = pointer == null ? null : GetVariableByName(GetMyFormattedVariableValue(ref pointer).Trim());
            if (gv != null)
            {
                text = text.Insert(index, GetMyFormattedVariableValue(ref gv));
            }
        }

        /// <summary>
        /// "SetValueFrom[Gold &amp; Colour]" puts the value of the custom property Colour of the
        /// variable Gold in place of the token; names match without regard to case, and the first
        /// matching property wins. An unknown variable or property leaves the token out.
        /// </summary>
        private void PerformSetValueFrom(ref string text, int index)
        {
            string[] parts = TakeTokenParts(ref text, index);
            GameVariable gv = GetVariableByName(parts[0]);
            if (gv != null && parts.Length > 1)
            {
                foreach (CustomProperty property in gv.CustomProperties)
                {
                    if (string.Compare(property.Name, parts[1], true) == 0)
                    {
                        text = text.Insert(index, property.Value);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// "SetValueAt(Names &amp; Bob]" puts the index of the first element of the array variable
        /// Names whose text equals Bob, ignoring case, in place of the token, or -1 when no element
        /// does. An unknown variable leaves the token out.
        /// </summary>
        private void PerformPingValueToValue(ref string text, int index)
        {
            string[] parts = TakeTokenParts(ref text, index);
            GameVariable gv = GetVariableByName(parts[0]);
            if (gv == null || parts.Length < 2)
            {
                return;
            }
            int found = -1;
            for (int i = 0; i < gv.VarArray.Count && found == -1; i++)
            {
                if (string.Compare(gv.VarArray[i].ToString(), parts[1], true) == 0)
                {
                    found = i;
                }
            }
            text = text.Insert(index, found.ToString());
        }

        /// <summary>
        /// "SetValueEvery(Names &amp; Bob]" loops over the array variable Names and puts the
        /// indexes of every element whose text equals Bob, ignoring case, in place of the token,
        /// joined by commas: "0,2". No match gives an empty text; an unknown variable leaves the
        /// token out.
        /// </summary>
        private void PerformPingValueInLoopToValue(ref string text, int index)
        {
            string[] parts = TakeTokenParts(ref text, index);
            GameVariable gv = GetVariableByName(parts[0]);
            if (gv == null || parts.Length < 2)
            {
                return;
            }
            List<string> found = new List<string>();
            for (int i = 0; i < gv.VarArray.Count; i++)
            {
                if (string.Compare(gv.VarArray[i].ToString(), parts[1], true) == 0)
                {
                    found.Add(i.ToString());
                }
            }
            text = text.Insert(index, string.Join(",", found.ToArray()));
        }

        /// <summary>
        /// "SetValueOf[Lamp &amp; Colour]" puts the value of the custom property Colour of the
        /// object Lamp, found by name or by its identifier text, in place of the token; the
        /// property name matches without regard to case and the first match wins. An unknown
        /// object or property leaves the token out.
        /// </summary>
        private void PerformSetValueOf(ref string text, int index)
        {
            string[] parts = TakeTokenParts(ref text, index);
            GameObject go = GetObjectByName(parts[0]) ?? GetObjectByNameOld(parts[0]);
            if (go != null && parts.Length > 1)
            {
                foreach (CustomProperty property in go.CustomProperties)
                {
                    if (string.Compare(property.Name, parts[1], true) == 0)
                    {
                        text = text.Insert(index, property.Value);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Puts the value of a variable in place of the plain token as it stands at
        /// index: "SetValue[Gold]" gives Gold's value through GetMyFormattedVariableValue. An
        /// unknown name leaves the token out; a token whose head is not "SetValue[" is left as
        /// written. loopobject is not read: every caller passes null, and a plain token names a
        /// variable.
        /// </summary>
        private void GoAndSetValue(ref string text, int index, string token, ref object loopobject)
        {
            if (!token.StartsWith("SetValue[", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            text = text.Remove(index, token.Length);
            GameVariable gv = GetVariableByName(token.Substring(9, token.Length - 10).Trim());
            if (gv != null)
            {
                text = text.Insert(index, GetMyFormattedVariableValue(ref gv));
            }
        }

        /// <summary>
        /// Loops until a pass dispatches no &amp; modifier. Within each pass, occurrences are
        /// visited from the end of the text toward the start, so a rewrite never shifts the
        /// positions still to be visited.
        /// </summary>
        public string PerformTextReplacements(string text, System.Object loopobject)
        {
            bool goAgain = true;
            while (goAgain == true)
            {
                goAgain = false;
                int start = text.Length;
                int index = text.LastIndexOf("SetValue", start, StringComparison.OrdinalIgnoreCase);
                List<int> usedindexes = new System.Collections.Generic.List<int>();

                while (index >= 0)
                {
                    // The token runs from "SetValue" to the first "]" after it. With no "]", the
                    // occurrence is skipped.
                    int endindex = text.IndexOf("]", index);
                    if (endindex != -1)
                    {
                        string stringathand = text.Substring(index, (endindex - index) + 1);

                        string checkformodifier = "";
                        // A token holding an & is sent to a handler by its head, the text up to
                        // and including its first bracket, matched by its ending in any case:
                        // "SetValue&(" ends in "&(", and "SetValueTimer[" is a handler's whole head.
                        int modifierindex = stringathand.IndexOf("&", 0);
                        if (modifierindex != -1)
                        {
                            goAgain = true;
                            checkformodifier = stringathand.Substring(0, stringathand.IndexOfAny(new char[] { '(', '[' }) + 1);

                            if (checkformodifier.EndsWith("&(", StringComparison.OrdinalIgnoreCase))
                            {
                                PerformValueAt(ref text,index);
                            }
                            else if (checkformodifier.EndsWith("SetValueTo(", StringComparison.OrdinalIgnoreCase))
                            {
                                PerformPingVariableToValue(ref text, index);
                            }
                            else if (checkformodifier.EndsWith("&[", StringComparison.OrdinalIgnoreCase))
                            {
                                PerformFindVariableThenPutValue(ref text, index);
                            }
                            else if (checkformodifier.EndsWith("SetValueFrom[", StringComparison.OrdinalIgnoreCase))
                            {
                                PerformSetValueFrom(ref text, index);
                            }
                            else if (checkformodifier.EndsWith("SetValueAt(", StringComparison.OrdinalIgnoreCase))
                            {
                                PerformPingValueToValue(ref text, index);
                            }
                            else if (checkformodifier.EndsWith("SetValueEvery(", StringComparison.OrdinalIgnoreCase))
                            {
                                PerformPingValueInLoopToValue(ref text, index);
                            }
                            else if (checkformodifier.EndsWith("SetValueOf[", StringComparison.OrdinalIgnoreCase))
                            {
                                PerformSetValueOf(ref text, index);
                            }
                            else if (checkformodifier.EndsWith("SetValueTimer[", StringComparison.OrdinalIgnoreCase))
                            {
                                PerformTimerPropertyValue(ref text, index);
                            }
                            else
                            {
                                // A prefix that matches no handler clears goAgain. Because goAgain
                                // is reassigned for each modified token, only the last one visited
                                // in a pass decides whether another pass runs.
                                goAgain = false;
                            }
                        }
                        else
                        {
                            // A token with no operator characters, such as "SetValue[Gold]", is a
                            // plain reference handed to GoAndSetValue with its brackets included.
                            if (stringathand.ToUpper().Contains("(") == false &&
                                stringathand.ToUpper().Contains("%") == false &&
                                stringathand.ToUpper().Contains("^") == false &&
                                stringathand.ToUpper().Contains("*") == false &&
                                stringathand.ToUpper().Contains("/") == false &&
                                stringathand.ToUpper().Contains("+") == false &&
                                stringathand.ToUpper().Contains("&") == false &&
                                stringathand.ToUpper().Contains(">") == false &&
                                stringathand.ToUpper().Contains("<") == false &&
                                stringathand.ToUpper().Contains("-") == false &&
                                stringathand.ToUpper().Contains("=") == false &&
                                stringathand.ToUpper().Contains("!") == false)
                            {
                                GoAndSetValue(ref text, index, stringathand, ref loopobject);
                            }
                            else
                            {
                                // A token containing operators is left as written. Setting start
                                // to index - 1 stops the scan once that token sits at position 0.
                                start = index - 1;
                            }
                        }
                    }

                    // Scanning ends at the start of the text. Otherwise the position is recorded
                    // and the search continues just before it.
                    if (start != -1 && index != 0)
                    {
                        usedindexes.Add(index);
                        index = text.LastIndexOf("SetValue", index - 1, StringComparison.OrdinalIgnoreCase);

                        // If the search lands on a position already handled, it steps back one
                        // more time. It does this only once.
                        if (usedindexes.Contains(index))
                        {
                            index = text.LastIndexOf("SetValue", index - 1, StringComparison.OrdinalIgnoreCase);
                        }
                    }
                    else
                    {
                        index = -1;
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Stores data in slot index, which must be 0 to 9; the ArrayList indexer throws for any
        /// other value.
        /// </summary>
        public void AssignHotKey(int index, object data)
        {
            if (HotKeys == null)
            {
                HotKeys = new ArrayList();
            }

            // Any count other than ten resets the list to ten empty slots, which discards every
            // earlier assignment.
            if (HotKeys.Count != 10)
            {
                HotKeys.Clear();
                for(int i = 0; i < 10;i++)
                {
                    HotKeys.Add(null);
                }

            }

            HotKeys[index] = data;
        }

        /// <summary>
        /// Copies the hotkey in slot index to the clipboard. Returns true only if the slot held a
        /// Command, Condition or Action.
        /// </summary>
        public bool SetClipboardData(int index)
        {
            bool success = false;
            // If the list has not been sized by AssignHotKey, nothing is copied.
            if (HotKeys.Count != 10)
            {
                return false;
            }

            object hotkey = HotKeys[index];  

            // The types are tested in this order, and the first match chooses the clipboard format
            // named by ActionControl, so a paste target that expects that format can recognise the
            // object.
            Command c = hotkey as Command;
            Condition condition = hotkey as Condition;
            Action a = hotkey as Action;

            if (c != null)
            {
                Clipboard.SetDataObject(new DataObject(ActionControl.CommandFormat.Name, c));
                success = true;
            }
            else if (condition != null)
            {
                Clipboard.SetDataObject(new DataObject(ActionControl.ConditionFormat.Name, condition));
                success = true;
            }
            else if (a != null)
            {
                Clipboard.SetDataObject(new DataObject(ActionControl.ActionFormat.Name, a));
                success = true;
            }

            // An empty slot, or a slot holding any other type, returns false and leaves the
            // clipboard unchanged.
            return success;
        }

	}
}
