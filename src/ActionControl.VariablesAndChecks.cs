/*
 * Fills combo boxes with choices taken from the loaded game and writes the designer's picks back
 * into the condition check being edited. Each Populate method clears its box, then adds entries.
 * Array variables expand to one entry per element, and an element that is itself an ArrayList gets
 * a range suffix. The handlers find the Condition from the selected tree node's Tag, or its
 * parent's Tag, then index its Checks with listBox3.SelectedIndex, so the tree and list selections
 * must refer to the same condition. Typed text goes to CurrentGame.ValidateText, and a number variable
 * compared with non-numeric text is rejected with a message.
 */
using System;
using System.Windows.Forms;
using System.Collections;
 
namespace Rags
{
	public sealed partial class ActionControl : System.Windows.Forms.UserControl
	{
		#region Called when a combo box of variables is first opened and ready to be populated with choices

		/// <summary>
		/// Read out the possible custom properties to interact with from the scripting engine - using the scripted object list
		/// </summary>
		/// <param name="cb">The combo box to update</param>
		private void PopulateCustomPropertiesScriptedObjects(ref ComboBox cb)
		{
			// Clearing first means opening the box again rebuilds the list rather than appending
			// duplicates.
			cb.Items.Clear();
			if (CurrentGame.ObjectList.Count>0) 
			{
				int b = 0;
				foreach (GameObject o in CurrentGame.ObjectList)
				{
					// b only grows when a property is added, so on the player page unprefixed
					// names come from the first object that has any properties. With objects A (no
					// properties) then B (property x), A adds nothing, and B adds both "x" and "B:
					// x".
					if ((b==0)&&(objPageType==PageType.player))
					{
						foreach (CustomProperty cp in o.CustomProperties)
						{
							cb.Items.Add(cp.Name);
							b++;
						}
					}
					// Every object's properties are always added with the "name: " prefix, even
					// when the block above already added them bare.
					foreach (CustomProperty cp in o.CustomProperties)
					{
						cb.Items.Add(o.name + ": " + cp.Name);
					}
				}
			}
		}
	
		/// <summary>
		/// Read out the possible custom properties to interact with from the scripting engine - player property management
		/// </summary>
		/// <param name="cb">The combo box to update</param>
		private void PopulateCustomPropertiesPlayer(ref ComboBox cb)
		{
			// Unlike the object version, this lists only the player's own properties, unprefixed,
			// with no count guard.
			cb.Items.Clear();
			foreach (CustomProperty cp in CurrentGame.ThePlayer.CustomProperties)
			{
				cb.Items.Add(cp.Name);
			}
		}

		/// <summary>
		/// Read out the possible variables to interact with from the scripting engine - all variables, with array entries
		/// </summary>
		/// <param name="cb">The combo box to update</param>
		private void PopulateVariablesAll(ref ComboBox cb)
		{
			cb.Items.Clear();
			foreach (GameVariable v in CurrentGame.VariableList)
			{
				// The three array types are expanded element by element so a single entry can be
				// chosen; every other type is listed once by name.
				if ((v.vartype==GameVariable.VarType.VT_DATETIMEARRAY)||
					(v.vartype==GameVariable.VarType.VT_NUMBERARRAY)||
					(v.vartype==GameVariable.VarType.VT_STRINGARRAY))
				{
					for (int b = 0; b < v.VarArray.Count;b++)
					{
						if (v.VarArray[b] is ArrayList)
						{
							// The inner list's last index is Count - 1, so element 2 holding an
							// ArrayList of 5 items shows as "name[2, 0 to 4]". An empty inner list
							// shows "0 to -1".
							cb.Items.Add(v.varname + "[" + b.ToString() + ", 0 to " + (((ArrayList)(v.VarArray[b])).Count - 1).ToString() + "]");
						}
						else
						{
							cb.Items.Add(v.varname + "[" + b.ToString() + "]");
						}
					}
				}
				else
				{
					// Scalar and any other non-array types appear under their bare name.
					cb.Items.Add(v.varname);
				}
			}
		}

		/// <summary>
		/// Read out the names of all variables from the scripting engine
		/// </summary>
		/// <param name="cb">The combo box to update</param>
		private void PopulateVariablesNamesOnly(ref ComboBox cb)
		{
			cb.Items.Clear();
			foreach (GameVariable v in CurrentGame.VariableList)
			{
				// Lists every variable once regardless of type, with no array expansion, for
				// places that need a whole variable rather than an element.
				cb.Items.Add(v.varname);
			}
		}

		/// <summary>
		/// Read out the possible variables to interact with from the scripting engine - numbers and dates
		/// </summary>
		/// <param name="cb">The combo box to update</param>
		private void PopulateVariablesNumbersAndDates(ref ComboBox cb)
		{
			cb.Items.Clear();
			foreach (GameVariable v in CurrentGame.VariableList)
			{
				// Only number and date types are offered here; string and string-array variables
				// are skipped entirely.
				if ((v.vartype==GameVariable.VarType.VT_DATETIME)||
					(v.vartype==GameVariable.VarType.VT_NUMBER))
				{
					cb.Items.Add(v.varname);
				}
				else if ((v.vartype==GameVariable.VarType.VT_NUMBERARRAY)||
					(v.vartype==GameVariable.VarType.VT_DATETIMEARRAY))
				{
					for (int b = 0; b < v.VarArray.Count;b++)
					{
						if (v.VarArray[b] is ArrayList)
						{
							cb.Items.Add(v.varname + "[" + b.ToString() + ", 0 to " + (((ArrayList)(v.VarArray[b])).Count - 1).ToString() + "]");
						}
						else
						{
							cb.Items.Add(v.varname + "[" + b.ToString() + "]");
						}
					}
				}
			}
		}

		/// <summary>
		/// Read out the possible variables to interact with from the scripting engine - classic look up table variables
		/// </summary>
		/// <param name="cb">The combo box to update</param>
		private void PopulateVariablesClassic(ref ComboBox cb)
		{
			cb.Items.Clear();
			if (CurrentGame.VariableList.Count>0)
			{
				foreach (GameVariable v in CurrentGame.VariableList)
				{
					// The classic set is strings and numbers only; date and date-array variables
					// never appear in this list.
					if ((v.vartype==GameVariable.VarType.VT_STRING)||
						(v.vartype==GameVariable.VarType.VT_NUMBER))
					{
						cb.Items.Add(v.varname);
					}
					else if ((v.vartype==GameVariable.VarType.VT_STRINGARRAY)||
						(v.vartype==GameVariable.VarType.VT_NUMBERARRAY))
					{
						for (int b = 0; b < v.VarArray.Count;b++)
						{
							if (v.VarArray[b] is ArrayList)
							{
								cb.Items.Add(v.varname + "[" + b.ToString() + ", 0 to " + (((ArrayList)(v.VarArray[b])).Count - 1).ToString() + "]");
							}
							else
							{
								cb.Items.Add(v.varname + "[" + b.ToString() + "]");
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Read out the possible variables to interact with from the scripting engine - strings
		/// </summary>
		/// <param name="cb">The combo box to update</param>
		private void PopulateVariablesStrings(ref ComboBox cb)
		{
			cb.Items.Clear();
			foreach (GameVariable v in CurrentGame.VariableList)
			{
				// Strings only; the array branch below uses the same element format as the other
				// Populate methods.
				if (v.vartype==GameVariable.VarType.VT_STRING)
				{
					cb.Items.Add(v.varname);
				}
				else if (v.vartype==GameVariable.VarType.VT_STRINGARRAY)
				{
					for (int b = 0; b < v.VarArray.Count;b++)
					{
						if (v.VarArray[b] is ArrayList)
						{
							cb.Items.Add(v.varname + "[" + b.ToString() + ", 0 to " + (((ArrayList)(v.VarArray[b])).Count - 1).ToString() + "]");
						}
						else
						{
							cb.Items.Add(v.varname + "[" + b.ToString() + "]");
						}
					}
				}
			}
		}

		/// <summary>
		/// Read out the possible variables to interact with from the scripting engine - numbers
		/// </summary>
		/// <param name="cb">The combo box to update</param>
		private void PopulateVariablesNumbers(ref ComboBox cb)
		{
			cb.Items.Clear();
			foreach (GameVariable v in CurrentGame.VariableList)
			{
				// Numbers only; dates are excluded here, unlike PopulateVariablesNumbersAndDates.
				if (v.vartype==GameVariable.VarType.VT_NUMBER)
				{
					cb.Items.Add(v.varname);
				}
				else if (v.vartype==GameVariable.VarType.VT_NUMBERARRAY)
				{
					for (int b = 0; b < v.VarArray.Count;b++)
					{
						if (v.VarArray[b] is ArrayList)
						{
							cb.Items.Add(v.varname + "[" + b.ToString() + ", 0 to " + (((ArrayList)(v.VarArray[b])).Count - 1).ToString() + "]");
						}
						else
						{
							cb.Items.Add(v.varname + "[" + b.ToString() + "]");
						}
					}
				}
			}
		}
		#endregion

		#region Callbacks to handle actions

		/// <summary>
		/// Called when user toggles active status for actions and conditions.
		/// </summary>
		/// <param name="sender">Ignored...only exists because Visual Studio says it needs to exist</param>
		/// <param name="e">Ignored...only exists because Visual Studio says it needs to exist</param>
		void cbActive_CheckedChanged(object sender, System.EventArgs e)
		{
			// GetSelectedAction can return null, in which case the checkbox change is not stored
			// anywhere.
			Action a = GetSelectedAction();
			if (a!=null)
				a.bActive = cbActive.Checked;
		}
		
		/// <summary>
		/// Gets the pass or fail commands as appropriate for the action/condition task at hand
		/// </summary>
		/// <param name="isPass">Whether it should be pass (true) or fail (false)</param>
		/// <returns>The class of commands that should be iterated over</returns>
		private ArrayList GetPassOrFailCommands(bool isPass)
		{
			ArrayList result = null;
			// In action mode the list comes straight from GetSelectedAction. In condition mode a missing
			// condition leaves result null, so callers must handle a null return.
			if (selectedNodeIsActionLevel())
			{
				if (isPass)
					result = GetSelectedAction().PassCommands;
				else
					result = GetSelectedAction().FailCommands;
			}
			else
			{
				Condition c = GetSelectedCondition();
				if (c != null)
				{
					if (isPass)
						result = c.PassCommands;
					else
						result = c.FailCommands;
				}
			}
			return result;
		}		
		
		/// <summary>
		/// get the action associated with the selected item in the tree view
		/// </summary>
		/// <returns>The list of actions associated with the item selected in the tree view, or null</returns>
		private ArrayList FindActionList()
		{
			// strObjName is a name for every page type except rooms, where it must be a
			// Guid string. Page types not listed fall through to null.
			switch(objPageType)
			{
				case PageType.characters:
					return CurrentGame.GetCharacterByName(strObjName).Actions;
				case PageType.objects:
					return CurrentGame.GetObjectByName(strObjName).Actions;
				case PageType.player:
					return CurrentGame.ThePlayer.Actions;
				case PageType.room:
					// The Guid constructor throws FormatException if the stored string is not in
					// Guid form.
					return CurrentGame.GetRoomByID(new Guid(strObjName)).Actions;
				case PageType.timers:
					return CurrentGame.GetTimerByName(strObjName).Actions;
				case PageType.quickcommand:
					return CurrentGame.GetMenuItemByID(strObjName).Actions;
			}
			return null;
		}
		
		/// <summary>
		/// Called when a condition type is chosen in the first condition step combo
		/// </summary>
		/// <param name="sender">Ignored...only exists because Visual Studio says it needs to exist</param>
		/// <param name="e">Ignored...only exists because Visual Studio says it needs to exist</param>
		void cbConditionStep1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// When the selected node's Tag is not a Condition, the parent node is tried, so a
			// child node still edits its owning condition; with no node selected there is none.
			Condition cond = GetSelectedCondition();
			if (cond != null)
			{
				((Check)(cond.Checks[listBox3.SelectedIndex])).CondType = ((CommandConditionComboItem)cbConditionStep1.SelectedItem).cndindex;
				// The first list entry shows only the condition text. Later entries are prefixed
				// with the check's CkType name and a colon, which keeps the joining type visible
				// in the list.
				if (listBox3.SelectedIndex>0)
				{
					listBox3.Items[listBox3.SelectedIndex] = ((Check)(cond.Checks[listBox3.SelectedIndex])).CkType.ToString() + ":" + cbConditionStep1.Text;
				}
				else
					listBox3.Items[listBox3.SelectedIndex] = cbConditionStep1.Text;
			}
		}

		/// <summary>
		/// Called when an item in the dropdown room combo is chosen
		/// Assigns it to the appropriate member variable of the check
		/// </summary>
		/// <param name="sender">Ignored...only exists because Visual Studio says it needs to exist</param>
		/// <param name="e">Ignored...only exists because Visual Studio says it needs to exist</param>
		void cbConditionStep2_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Condition cond = GetSelectedCondition();
			if (cond != null)
			{
				// A room choice is stored by its UniqueID string so the check refers to the room
				// by id. Any other item, or free text, is stored as typed and passed to
				// ValidateText.
				RoomComboItem rc = cbConditionStep2.SelectedItem as RoomComboItem;
				if (rc != null)
				{
					((Check)(cond.Checks[listBox3.SelectedIndex])).ConditionStep2 = rc.UniqueID.ToString();
				}
				else
				{
					((Check)(cond.Checks[listBox3.SelectedIndex])).ConditionStep2 = cbConditionStep2.Text;
					CurrentGame.ValidateText(cbConditionStep2.Text);
				}
			}
		}
		
		/// <summary>
		/// Called when an item in the dropdown room combo is chosen
		/// Assigns it to the appropriate member variable of the check
		/// </summary>
		/// <param name="sender">Ignored...only exists because Visual Studio says it needs to exist</param>
		/// <param name="e">Ignored...only exists because Visual Studio says it needs to exist</param>
		void cbConditionStep3_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			Condition cond = GetSelectedCondition();
			// Same rule as step 2: room items store their UniqueID, other text is stored verbatim
			// and validated.
			RoomComboItem rc = cbConditionStep3.SelectedItem as RoomComboItem;
			if (cond != null)
			{
				if (rc != null)
				{
					((Check)(cond.Checks[listBox3.SelectedIndex])).ConditionStep3 = rc.UniqueID.ToString();
				}
				else
				{
					((Check)(cond.Checks[listBox3.SelectedIndex])).ConditionStep3 = cbConditionStep3.Text;
					CurrentGame.ValidateText(cbConditionStep3.Text);
				}
			}						
		}
		
		/// <summary>
		/// Called when the textbox is changed
		/// </summary>
		/// <param name="sender">Ignored...only exists because Visual Studio says it needs to exist</param>
		/// <param name="e">Ignored...only exists because Visual Studio says it needs to exist</param>
		void tbConditionStep4_TextChanged(object sender, System.EventArgs e)
		{
			if (tvActionsConditions.SelectedNode==null)
				return;
			Condition cond = GetSelectedCondition();
			// The numeric guard applies only to the variable comparison and comp_char_file condition
			// types; all others skip straight to storing the text.
			if (((CommandConditionComboItem)cbConditionStep1.SelectedItem).cndindex==Condition.ConditionType.CT_Variable_Comparison||
				((CommandConditionComboItem)cbConditionStep1.SelectedItem).cndindex==Condition.ConditionType.comp_char_file)
			{
				// Step 2's text, after text replacements, is taken as a variable name. Only when
				// it names a VT_NUMBER variable must step 4 hold a number.
				if (CurrentGame.GetVariableByName(CurrentGame.PerformTextReplacements(cbConditionStep2.Text,null))!=null &&
					CurrentGame.GetVariableByName(CurrentGame.PerformTextReplacements(cbConditionStep2.Text,null)).vartype == GameVariable.VarType.VT_NUMBER)
				{
					try
					{
						// Only the conversion's success matters: "12.5" passes, "abc" throws and
						// is caught below. Parsing follows the current culture.
						Convert.ToDouble(CurrentGame.PerformTextReplacements(tbConditionStep4.Text,null));
					}
					catch
					{
						MessageBox.Show("You are comparing a numerical variable with a string, tsk, tsk...");
						// Assigning Text raises TextChanged again, so this handler runs a second
						// time with the cleared box.
						tbConditionStep4.Text = "";
					}
				}
			}
			// The text is stored even after a rejected value was cleared, so the check ends up
			// holding the cleared text rather than the rejected one.
			if (cond != null)
			{
				((Check)(cond.Checks[listBox3.SelectedIndex])).ConditionStep4 = tbConditionStep4.Text;
				CurrentGame.ValidateText(tbConditionStep4.Text);
			}
		}
		#endregion
	}
}
