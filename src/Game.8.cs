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

            // Drops the four-character prefix so that index points at the "timer & property" body.
            text = text.Remove(index, 4);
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
                    int nextpenisindex = text.IndexOf("]", index);
                    if (nextpenisindex != -1)
                    {
                        string stringathand = text.Substring(index, (nextpenisindex - index) + 1);

                        string checkformodifier = "";
                        // Only the first & is used. The text up to and including it, in upper
                        // case, selects the handler below.
                        int modifieriindex = stringathand.IndexOf("&", 0);
                        if (modifieriindex != -1)
                        {
                            goAgain = true;
                            checkformodifier = stringathand.Substring(0, modifieriindex + 1).ToUpper();

                            if (checkformodifier == "&(")
                            {
                                PerformValueAt(ref text,index);
                            }
                            else if (checkformodifier == "SetValueTo(")
                            {
                                PerformPingVariableToValue(ref text, index);
                            }
                            else if (checkformodifier == "&[")
                            {
                                PerformFindVariableThenPutValue(ref text, index);
                            }
                            else if (checkformodifier == "SetValueFrom[")
                            {
                                PerformSetValueFrom(ref text, index);
                            }
                            else if (checkformodifier == "SetValueAt(")
                            {
                                PerformPingValueToValue(ref text, index);
                            }
                            else if (checkformodifier == "SetValueEvery(")
                            {
                                PerformPingValueInLoopToValue(ref text, index);
                            }
                            else if (checkformodifier == "SetValueOf[")
                            {
                                PerformSetValueOf(ref text, index);
                            }
                            else if (checkformodifier == "SetValueTimer[")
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
                            string pingString = "";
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
                                pingString = stringathand;
                                GoAndSetValue(ref text, index, pingString, ref loopobject);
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
                Clipboard.SetDataObject(new DataObject(ActionControl.ConditonFormat.Name, condition));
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
