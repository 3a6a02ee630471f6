/*
 * Computes an item's total weight by adding its own weight to the weights of every object stored
 * inside it, and checks game text for variable tags. ValidateText first applies the game's text
 * replacements. It then scans backwards for each "{var" tag, resolves the variable named in it,
 * removes the tag and inserts the variable's value so scanning can continue. Unknown names, bad
 * indexes and indexes past the array size are collected into one string and shown together in a
 * single message box at the end.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Windows.Forms;

namespace Rags 
{
    public sealed partial class Game : ISerializable
    {
        #region GetItemWeight
        /// <summary>
        /// Returns 0 when no object matches the id, and only its own dWeight for a non-container. A
        /// container also adds every object located inside it through a recursive call, so nested
        /// containers count fully. Example: a 2.0 bag holding a 1.5 box that holds a 0.5 key totals
        /// 4.0.
        /// </summary>
        public double GetItemWeight(Guid objid)
        {
            double nWeight = 0;
            // The lookup uses the Guid's string form as the object name.
            GameObject pObj = GetObjectByName(objid.ToString());
            if (pObj != null)
            {
                nWeight += pObj.dWeight;

                if (!pObj.bContainer)
                    return nWeight;

                // Every object in ObjectList is scanned, and children are matched by comparing
                // locationname with the container's identifier as a string.
                foreach (GameObject obj in ObjectList)
                {
                    if (obj.locationtype == GameObject.LocationType.LT_IN_OBJECT)
                        if (obj.locationname == pObj.UniqueIdentifier.ToString())
                            nWeight += GetItemWeight(obj.UniqueIdentifier);
                }
            }

            return nWeight;
        }
        #endregion

        #region ValidateText
        //--------------------------------------------------------------------------------------------
        public void ValidateText(string text)
        {
            string sError = string.Empty;

            // Replacements run first, so any tags they produce are checked as well.
            text = PerformTextReplacements(text, null);

            Boolean bError = false;

            // Because scanning runs from the last tag backwards, text inserted for a later tag
            // never shifts the position of an earlier one.
            int nPos = text.LastIndexOf("{var", StringComparison.OrdinalIgnoreCase);

            while (nPos >= 0)
            {
                // Removing the four characters of "{var" breaks the match, and the name starts
                // right after them. The LastIndexOf at the end of the loop then finds the next
                // earlier tag, so the loop ends even when a tag cannot be resolved.
                text = text.Remove(nPos, 4);

                int nSlash = text.IndexOf(@"//", nPos, StringComparison.OrdinalIgnoreCase);
                int nBrace = text.IndexOf("}", nPos, StringComparison.OrdinalIgnoreCase);
    
                // The array form is chosen only when a '}' exists and comes before the next "//".
                // If no "//" follows at all, nSlash is -1 and neither branch acts on this tag.
                if ( nBrace < nSlash && nBrace != -1 )
                {
                    int nArray = text.IndexOf("[", nPos, StringComparison.OrdinalIgnoreCase);

                    if (nArray != -1)
                    {
                        // The name is the text from the tag start to '}', and the index text sits
                        // between '}' and '['.
                        String sName = text.Substring(nPos, nBrace - nPos).Trim();
                        int nDif = nArray - ( nBrace + 1 );

                        // A '[' ahead of the '}' gives a negative gap, and this stops the whole
                        // scan, so earlier tags are not checked.
                        if (nDif < 0)
                        {
                            sError = sError + "'[' does not immediately follow '}'\n\n";
                            bError = true;
                            break;
                        }

                        String sIndex = text.Substring(nBrace + 1, nArray - (nBrace + 1)).Trim();

                        int nIndex = 0;
                        try
                        {
                            // Non-numeric or empty index text throws here; the catch records the
                            // text and sets -1, so this tag gets no variable lookup.
                            nIndex = Convert.ToInt32(sIndex);
                        }
                        catch
                        {
                            sError += "Invalid integer index [" + sIndex + "]\n\n";
                            bError = true;
                            nIndex = -1;
                        }

                        // A second '[' after the first marks a second index into a nested list,
                        // and its text is read starting two characters after the first '['.
                        int nArray2 = text.IndexOf("[", nArray + 1, StringComparison.OrdinalIgnoreCase);

                        int nIndex2 = -1;

                        if (nArray2 != -1)
                        {
                            String sIndex2 = string.Empty;
                            try
                            {
                                sIndex2 = text.Substring(nArray + 2, nArray2 - (nArray + 2));
                                nIndex2 = Convert.ToInt32(sIndex2);
                            }
                            catch
                            {
                                sError += "Bad second index [" + sIndex2 + "]\n\n";
                                bError = true;
                                // A bad second index resets the first index, so the tag is
                                // reported but not looked up.
                                nIndex = -1;
                            }
                        }

                        if (nIndex > -1)
                        {
                            String sSpecial = string.Empty;
                            // Text after the first '.' becomes a date format; for example, the
                            // name "Start.yyyy" looks up Start and formats it with yyyy.
                            if (sName.IndexOf(".") > -1)
                            {
                                sSpecial = sName.Substring(sName.IndexOf(".") + 1);
                                sName = sName.Substring(0, sName.IndexOf("."));
                            }

                            GameVariable gv = GetVariableByName(sName);
                            if (gv == null)
                            {
                                sError = sError + "Could not find variable: " + sName + "\n\n";
                                bError = true;
                            }
                            if (gv != null) // ONLY IF WE FOUND THE NAME
                            {
                                int nRemovalLength = 0;
                                if (nArray2 > -1)
                                {
                                    // Removal runs from the tag start through the last '[' plus
                                    // one more character. For example, with nPos 10, nArray 18 and
                                    // no second index, 10 characters are cut at positions 10 to
                                    // 19.
                                    nRemovalLength = nArray2 - nPos + 2;
                                }
                                else
                                {
                                    nRemovalLength = nArray - nPos + 2;
                                }

                                text = text.Remove(nPos, nRemovalLength);

                                // An index past the end is reported; the tag text stays removed
                                // and nothing is inserted.
                                if (nIndex >= gv.VarArray.Count)
                                {
                                    sError = sError + "Array index is larger than array size in: " + nIndex + "] " + gv.varname + "\n\n";
                                    bError = true;
                                }
                                if (nIndex < gv.VarArray.Count) // ONLY IF WE'RE CONFIDENT OF NOT GOING OUT OF BOUNDS
                                {
                                    String sRetVal = string.Empty;
                                    switch (gv.vartype)
                                    {
                                        case GameVariable.VarType.VT_NUMBERARRAY:
                                        case GameVariable.VarType.VT_STRINGARRAY:
                                            if (nIndex2 > -1)
                                            {
                                                try
                                                {
                                                    // With a second index, the element must be an
                                                    // ArrayList; any failure here inserts the marker
                                                    // text instead of reporting an error.
                                                    sRetVal = (((ArrayList)gv.VarArray[nIndex])[nIndex2]).ToString();
                                                }
                                                catch
                                                {
                                                    sRetVal = "!OUT OF BOUNDS!";
                                                }
                                            }
                                            else
                                                sRetVal = gv.VarArray[nIndex].ToString();
                                            break;

                                        // With a second index, date arrays read the nested element
                                        // as text and parse it; without one, the element itself is
                                        // cast to DateTime. Both use sSpecial as the format, or
                                        // the short date pattern "d" when sSpecial is empty, with
                                        // myDTFI as the provider.
                                        case GameVariable.VarType.VT_DATETIMEARRAY:
                                            try
                                            {
                                                if (nIndex2 > -1)
                                                {
                                                    String f = (((ArrayList)gv.VarArray[nIndex])[nIndex2]).ToString();
                                                    DateTime dt = Convert.ToDateTime(f);
                                                    if (sSpecial != string.Empty)
                                                        sRetVal = dt.ToString(sSpecial, myDTFI);
                                                    else
                                                        sRetVal = dt.ToString("d", myDTFI);
                                                }
                                                else
                                                {

                                                    if (sSpecial != string.Empty)
                                                        sRetVal = ((DateTime)gv.VarArray[nIndex]).ToString(sSpecial, myDTFI);
                                                    else
                                                        sRetVal = ((DateTime)gv.VarArray[nIndex]).ToString("d", myDTFI);
                                                }
                                            }
                                            catch
                                            {
                                                // An element that is no date, or a format the date
                                                // cannot take, is reported and inserts nothing.
                                                sError += "Invalid date or date format in: " + gv.varname + "\n\n";
                                                bError = true;
                                            }
                                            break;
                                    }
                                    // Variable types not matched above leave sRetVal empty, so the
                                    // tag simply disappears from the text.
                                    text = text.Insert(nPos, sRetVal);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // In the scalar form, the name runs from the tag start up to the "//".
                    if (nSlash != -1)
                    {
                        String sVarName = text.Substring(nPos, nSlash - nPos).Trim();
                        text = text.Remove(nPos, nSlash - nPos + 1);

                        String sSpecial = String.Empty;

                        if (sVarName.IndexOf(".") > -1)
                        {
                            sSpecial = sVarName.Substring(sVarName.IndexOf(".") + 1);
                            sVarName = sVarName.Substring(0, sVarName.IndexOf("."));
                        }

                        GameVariable gv = GetVariableByName(sVarName);
                        if (gv == null)
                        {
                            sError = sError + "Could not find variable: " + sVarName + "\n\n";
                            bError = true;
                        }
                        if (gv != null)
                        {
                            String sRetVal = String.Empty;
                            // Numbers use their default ToString, strings are inserted as they
                            // are, and dates follow the same format rule as the array case; other
                            // types insert an empty string.
                            switch (gv.vartype)
                            {
                                case GameVariable.VarType.VT_NUMBER:
                                    sRetVal = gv.dNumType.ToString();
                                    break;

                                case GameVariable.VarType.VT_STRING:
                                    sRetVal = gv.sString;
                                    break;

                                case GameVariable.VarType.VT_DATETIME:
                                    try
                                    {
                                        if (sSpecial != string.Empty)
                                            sRetVal = gv.dtDateTime.ToString(sSpecial, myDTFI);
                                        else
                                            sRetVal = gv.dtDateTime.ToString("d", myDTFI);
                                    }
                                    catch
                                    {
                                        sError += "Invalid date or date format in: " + gv.varname + "\n\n";
                                        bError = true;
                                    }
                                    break;
                            }
                            
                            text = text.Insert(nPos, sRetVal);
                        }
                    }
                }

                nPos = text.LastIndexOf("{var", StringComparison.OrdinalIgnoreCase);

            } // while

            // The text with values inserted is never returned, because the method only reports
            // problems; nothing is shown when no error was found.
            if (bError)
            {
                MessageBox.Show($"Errors detected during conversation validation:\n\n{sError}", "R.A.G.S.");
            }
        }
        #endregion
    }
}
