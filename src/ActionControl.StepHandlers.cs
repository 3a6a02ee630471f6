/*
 * Keeps the action editor's controls in step with the command or condition selected in
 * tvActionsConditions. When a condition kind is picked, the code rebuilds the comparison list in
 * cbConditionStep3 and sets which value controls show. For variable-based checks,
 * the list depends on the kind of the game variable named in cbConditionStep2.
 * When a command part changes, the handlers write it into the Command held in the selected tree
 * node's Tag, relabel that node through GetCommandText, and pass the entered text to
 * ValidateText. The handlers keep no state of their own: each reads the tree selection and the
 * boxes at the moment its event fires.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;

namespace Rags
{
    public sealed partial class ActionControl : System.Windows.Forms.UserControl
    {
        #region Event handlers

        /// <summary>
        /// Rebuilds the comparison choices for the condition kind just picked. Kinds fall into
        /// three groups: six kinds that always get the full operator list, variable and room checks
        /// whose list depends on the variable's kind, and the one-shot check, which shows a
        /// different set of controls. Any other kind leaves the controls as they were.
        /// </summary>
        private void cbConditionStep1_FillComparisons(object sender, EventArgs e)
        {
            // These six kinds get the same list no matter what variable, if any, is named.
            if ((cbConditionStep1.SelectedItem as CommandConditionComboItem).cndindex == Condition.ConditionType.CT_Character_CustomPropertyCheck ||
                (cbConditionStep1.SelectedItem as CommandConditionComboItem).cndindex == Condition.ConditionType.CT_Expression_Checker ||
                (cbConditionStep1.SelectedItem as CommandConditionComboItem).cndindex == Condition.ConditionType.CT_Character_DisplayText ||
                (cbConditionStep1.SelectedItem as CommandConditionComboItem).cndindex == Condition.ConditionType.CT_Game_ExpressionChecker ||
                (cbConditionStep1.SelectedItem as CommandConditionComboItem).cndindex == Condition.ConditionType.CT_Character_AssignedToActiveRole ||
                (cbConditionStep1.SelectedItem as CommandConditionComboItem).cndindex == Condition.ConditionType.CT_Command_CommandChecker)
            {
                // The one-shot branch below shows a different set of these controls, so what is
                // visible depends on the last branch that ran.
                label3.Visible = true;
                cbConditionStep3.Visible = true;
                label2.Visible = true;
                tbConditionStep4.Visible = true;

                label2.Text = Strings.Value;

                // Clearing first stops earlier choices from piling up when the selection changes
                // more than once. The order of the Add calls fixes each choice's index: here Is
                // Less Than sits at index 4, while in the number list below it sits at index 3, so
                // indexes are not shared between lists.
                cbConditionStep3.Items.Clear();
                cbConditionStep3.Items.Add(Strings.Is__Equal_);
                cbConditionStep3.Items.Add(Strings.Is_Not__Not_Equal_);
                cbConditionStep3.Items.Add(Strings.Is_Greater_Than_);
                cbConditionStep3.Items.Add(Strings.Is_Greater_Than_or_Equal_to_);
                cbConditionStep3.Items.Add(Strings.Is_Less_Than_);
                cbConditionStep3.Items.Add(Strings.Is_Less_Than_or_Equal_to_);
                cbConditionStep3.Items.Add(Strings.Contains);
            }

            else if ((cbConditionStep1.SelectedItem as CommandConditionComboItem).cndindex == Condition.ConditionType.CT_Variable_Comparison ||
                (cbConditionStep1.SelectedItem as CommandConditionComboItem).cndindex == Condition.ConditionType.CT_Game_RoomMatches
                )
            {
                // The variable name is resolved through PerformTextReplacements before lookup, so
                // a name built from replacement text is looked up in its final form.
                GameVariable v = CurrentGame.GetVariableByName(CurrentGame.PerformTextReplacements(cbConditionStep2.Text, null));
                // When no variable matches, nothing changes, and the list and visibility from the
                // previous selection stay on screen.
                if (v != null)
                {
                    // Variable kinds not listed in this switch also leave the controls untouched.
                    switch (v.vartype)
                    {
                        case GameVariable.VarType.VT_DATETIME:
                        case GameVariable.VarType.VT_DATETIMEARRAY:
                            label3.Visible = true;
                            cbConditionStep3.Visible = true;
                            label2.Visible = true;
                            tbConditionStep4.Visible = true;

                            label2.Text = Strings.Value;

                            // Date variables get the widest list: after the plain comparisons come
                            // the occurred and did-not-occur checks. There is no plain Is Greater
                            // Than entry.
                            cbConditionStep3.Items.Clear();
                            cbConditionStep3.Items.Add(Strings.Is__Equal_);
                            cbConditionStep3.Items.Add(Strings.Is_Not__Not_Equal_);
                            cbConditionStep3.Items.Add(Strings.Is_Greater_Than_or_Equal_to_);
                            cbConditionStep3.Items.Add(Strings.Contains);
                            cbConditionStep3.Items.Add(Strings.Is_Less_Than_);
                            cbConditionStep3.Items.Add(Strings.Is_Less_Than_or_Equal_to_);
                            cbConditionStep3.Items.Add(Strings.Does_Not_Contain);
                            cbConditionStep3.Items.Add(Strings.Occurred);
                            cbConditionStep3.Items.Add(Strings.Occurred_Before);
                            cbConditionStep3.Items.Add(Strings.Occurred_After);
                            cbConditionStep3.Items.Add(Strings.Occurred_At_Least);
                            cbConditionStep3.Items.Add(Strings.Occurred_Before_At_Least);
                            cbConditionStep3.Items.Add(Strings.Occurred_After_At_Least);
                            cbConditionStep3.Items.Add(Strings.Did_Not_Occur);
                            cbConditionStep3.Items.Add(Strings.Did_Not_Occur_Before);
                            cbConditionStep3.Items.Add(Strings.Did_Not_Occur_After);
                            break;
                        case GameVariable.VarType.VT_NUMBER:
                        case GameVariable.VarType.VT_NUMBERARRAY:
                            label3.Visible = true;
                            cbConditionStep3.Visible = true;
                            label2.Visible = true;
                            tbConditionStep4.Visible = true;

                            label2.Text = Strings.Value;

                            // Number variables get six choices, again with no plain Is Greater
                            // Than entry.
                            cbConditionStep3.Items.Clear();
                            cbConditionStep3.Items.Add(Strings.Is__Equal_);
                            cbConditionStep3.Items.Add(Strings.Is_Not__Not_Equal_);
                            cbConditionStep3.Items.Add(Strings.Is_Greater_Than_or_Equal_to_);
                            cbConditionStep3.Items.Add(Strings.Is_Less_Than_);
                            cbConditionStep3.Items.Add(Strings.Is_Less_Than_or_Equal_to_);
                            cbConditionStep3.Items.Add(Strings.Contains);
                            break;
                        case GameVariable.VarType.VT_STRING:
                        case GameVariable.VarType.VT_STRINGARRAY:
                            label3.Visible = true;
                            cbConditionStep3.Visible = true;
                            label2.Visible = true;
                            tbConditionStep4.Visible = true;

                            label2.Text = Strings.Value;

                            // String variables get five choices and no Contains entry.
                            cbConditionStep3.Items.Clear();
                            cbConditionStep3.Items.Add(Strings.Is__Equal_);
                            cbConditionStep3.Items.Add(Strings.Is_Not__Not_Equal_);
                            cbConditionStep3.Items.Add(Strings.Is_Greater_Than_);
                            cbConditionStep3.Items.Add(Strings.Is_Greater_Than_or_Equal_to_);
                            cbConditionStep3.Items.Add(Strings.Is_Less_Than_);
                            break;
                    }
                }
            }

            else if ((cbConditionStep1.SelectedItem as CommandConditionComboItem).cndindex == Condition.ConditionType.CT_Command_OneShotChecker)
            {
                // This is the same lookup as above: the name comes from
                // cbConditionStep2 after text replacement, and an unknown name
                // changes nothing.
                GameVariable v = CurrentGame.GetVariableByName(CurrentGame.PerformTextReplacements(cbConditionStep2.Text, null));
                if (v != null)
                {
                    switch (v.vartype)
                    {
                        case GameVariable.VarType.VT_NUMBER:
                        case GameVariable.VarType.VT_NUMBERARRAY:
                            label3.Visible = true;
                            cbConditionStep3.Visible = true;
                            label2.Visible = true;
                            // For one-shot checks, tbConditionStep4 is hidden and
                            // textBox2 is shown instead.
                            tbConditionStep4.Visible = false;
                            textBox2.Visible = true;

                            cbConditionStep3.Items.Clear();
                            cbConditionStep3.Items.Add(Strings.Is__Equal_);
                            cbConditionStep3.Items.Add(Strings.Is_Not__Not_Equal_);
                            cbConditionStep3.Items.Add(Strings.Is_Greater_Than_or_Equal_to_);
                            cbConditionStep3.Items.Add(Strings.Is_Less_Than_);
                            cbConditionStep3.Items.Add(Strings.Is_Less_Than_or_Equal_to_);
                            cbConditionStep3.Items.Add(Strings.Contains);

                            break;
                        case GameVariable.VarType.VT_STRING:
                        case GameVariable.VarType.VT_STRINGARRAY:
                            label3.Visible = true;
                            cbConditionStep3.Visible = true;
                            label2.Visible = true;
                            tbConditionStep4.Visible = false;
                            textBox2.Visible = true;

                            // For one-shot checks, strings get only equal and not-equal.
                            cbConditionStep3.Items.Clear();
                            cbConditionStep3.Items.Add(Strings.Is__Equal_);
                            cbConditionStep3.Items.Add(Strings.Is_Not__Not_Equal_);

                            break;
                        // Date variables take no action here, so the controls keep their earlier
                        // state.
                        case GameVariable.VarType.VT_DATETIME:

                            break;


                    }
                }
            }


        }
        
        /// <summary>
        /// Stores the picked command kind on the selected node's Command and relabels the node. A
        /// node and a combo selection must both exist, so clearing the combo writes nothing.
        /// </summary>
        private void cbCommandStep1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tvActionsConditions.SelectedNode != null && cbCommandStep1.SelectedItem != null)
            {
                Command c = tvActionsConditions.SelectedNode.Tag as Command;
                if (c != null)
                {
                    c.cmdtype = (cbCommandStep1.SelectedItem as CommandConditionComboItem).ctindex;
                }
                tvActionsConditions.SelectedNode.Text = GetCommandText(c);
            }
        }
        /// <summary>
        /// Writes the second command part from cbCommandStep2. A picked
        /// RoomComboItem is stored as its UniqueID in text form. Anything else, such as typed text
        /// or another item kind, is stored as the box's text and passed to ValidateText.
        /// </summary>
        private void cbCommandStep2_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tvActionsConditions.SelectedNode != null)
            {
                Command c = tvActionsConditions.SelectedNode.Tag as Command;
                RoomComboItem item = cbCommandStep2.SelectedItem as RoomComboItem;
                if (item != null)
                {
                    c.CommandPart2 = item.UniqueID.ToString();
                }
                else
                {
                    // Free text is stored as typed, before any replacement, and ValidateText runs
                    // only after the value is already saved.
                    c.CommandPart2 = cbCommandStep2.Text;
                    this.CurrentGame.ValidateText(cbCommandStep2.Text);

                }

                tvActionsConditions.SelectedNode.Text = GetCommandText(c);
            }
        }
        /// <summary>
        /// Works the same way as the second part, but reads cbCommandStep3 and
        /// fills CommandPart3.
        /// </summary>
        private void cbCommandStep3_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tvActionsConditions.SelectedNode != null)
            {
                Command c = tvActionsConditions.SelectedNode.Tag as Command;
                RoomComboItem item = cbCommandStep3.SelectedItem as RoomComboItem;
                if (item != null)
                {
                    c.CommandPart3 = item.UniqueID.ToString();
                }
                else
                {
                    c.CommandPart3 = cbCommandStep3.Text;
                    this.CurrentGame.ValidateText(cbCommandStep3.Text);

                }
                tvActionsConditions.SelectedNode.Text = GetCommandText(c);
            }
        }

        /// <summary>
        /// On every text change, copies txtCommandText into the selected
        /// command's CommandText and relabels the node. The text is saved before ValidateText runs.
        /// </summary>
        private void txtCommandText_TextChanged(object sender, EventArgs e)
        {
            if (tvActionsConditions.SelectedNode != null)
            {
                Command c = tvActionsConditions.SelectedNode.Tag as Command;
                c.CommandText = txtCommandText.Text;
                tvActionsConditions.SelectedNode.Text = GetCommandText(c);

                this.CurrentGame.ValidateText(txtCommandText.Text);

            }
        }
        /// <summary>
        /// Saves txtCommandStep4 as CommandPart4. For variable assignment and
        /// walkthrough run-step commands, it first checks the value against the kind of the
        /// variable named in cbCommandStep2. Other command kinds are saved
        /// without any check.
        /// </summary>
        private void txtCommandStep4_TextChanged(object sender, EventArgs e)
        {
            if ((cbCommandStep1.SelectedItem as CommandConditionComboItem).ctindex == Command.CommandType.CT_Variable_VariableAssignment ||
                (cbCommandStep1.SelectedItem as CommandConditionComboItem).ctindex == Command.CommandType.CT_Walkthrough_RunStep)
            {
                // With no variable name entered, these two command kinds save nothing.
                if (cbCommandStep2.Text != string.Empty)
                {
                    string varName = CurrentGame.PerformTextReplacements(cbCommandStep2.Text, null);
                    // Six characters are cut starting at the first place Strings.MY_at_ occurs,
                    // and only there. For example, with a match at index 0, the first six
                    // characters of the name are dropped before lookup.
                    int markerAt = varName.IndexOf(Strings.MY_at_);
                    if (markerAt >= 0)
                    {
                        varName = varName.Remove(markerAt, 6);
                    }
                    // An unknown name, or a kind other than date or number, skips the checks, and
                    // the value is saved as typed.
                    GameVariable v = CurrentGame.GetVariableByName(varName);
                    if (v != null)
                    {
                        switch (v.vartype)
                        {
                            case GameVariable.VarType.VT_DATETIME:
                            case GameVariable.VarType.VT_DATETIMEARRAY:
                                // The expected format depends on the comparison text: Is Equal
                                // calls for a date and time, and any other choice, or none,
                                // calls for a whole number.
                                if (cbCommandStep3.SelectedItem != null && cbCommandStep3.SelectedItem.ToString() == Strings.Is__Equal_)
                                {
                                    try
                                    {
                                        // The parsed value is thrown away; the conversion serves
                                        // only as a test. Replacements are applied for the check,
                                        // but the raw box text is what gets saved.
                                        Convert.ToDateTime(CurrentGame.PerformTextReplacements(txtCommandStep4.Text, null), Game.myDTFI);
                                    }
                                    catch
                                    {
                                        // A bad date is the only failed check that returns early:
                                        // focus goes back to the box and CommandPart4 keeps its
                                        // old value.
                                        MessageBox.Show(Strings.Value_must_be_a__date_time_);
                                        txtCommandStep4.Focus();
                                        return;
                                    }
                                }
                                else
                                {
                                    try
                                    {
                                        Convert.ToInt32(CurrentGame.PerformTextReplacements(txtCommandStep4.Text, null));
                                    }
                                    catch
                                    {
                                        // A non-integer is reported and the box is reset to
                                        // Strings._0. The method then goes on to save that reset
                                        // text.
                                        MessageBox.Show(Strings.Variable_values_must_be_numbers);
                                        txtCommandStep4.Text = Strings._0;
                                    }
                                }
                                break;
                            case GameVariable.VarType.VT_NUMBER:
                            case GameVariable.VarType.VT_NUMBERARRAY:
                                try
                                {
                                    // Walkthrough run-step values are not checked as numbers, so
                                    // any text passes.
                                    if ((cbCommandStep1.SelectedItem as CommandConditionComboItem).ctindex != Command.CommandType.CT_Walkthrough_RunStep)
                                    {
                                        Convert.ToDouble(CurrentGame.PerformTextReplacements(txtCommandStep4.Text, null));
                                    }

                                }
                                catch
                                {
                                    // As with whole numbers, a failed number is replaced by
                                    // Strings._0, which is then saved.
                                    MessageBox.Show(Strings.Variable_values_must_be_numbers);
                                    txtCommandStep4.Text = Strings._0;
                                }
                                break;


                        }
                    }


                }
                else
                {
                    return;
                }
            }

            // Every path reaches this point except the empty-name and bad-date returns. The
            // current box text, including any reset, is written to the selected command, if any,
            // and the node relabelled.
            if (tvActionsConditions.SelectedNode == null || !(tvActionsConditions.SelectedNode.Tag is Command))
            {
                return;
            }
            Command c = tvActionsConditions.SelectedNode.Tag as Command;
            c.CommandPart4 = txtCommandStep4.Text;
            tvActionsConditions.SelectedNode.Text = GetCommandText(c);

            // Validation runs only after the value has been stored.
            this.CurrentGame.ValidateText(txtCommandStep4.Text);

        }

        #endregion


    }
}
