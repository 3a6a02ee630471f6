/*
 * Checks a newly picked condition type against how many checks the current condition holds, then
 * refreshes the dependent labels through ConditionChanged.
 */
using System;
using System.Windows.Forms;
using Rags;

namespace Rags {
	public sealed partial class ActionControl : UserControl {
		private void cbConditionStep1_ValidateChoice(object sender, EventArgs e)
		{
			Condition cnd = GetSelectedCondition();
			// With no current condition, the handler does nothing, not even the label refresh.
			if (cnd != null)
			{
				if (cbConditionStep1.SelectedItem != null && (((CommandConditionComboItem)cbConditionStep1.SelectedItem).cndindex == Condition.ConditionType.CT_String_Equal || ((CommandConditionComboItem)cbConditionStep1.SelectedItem).cndindex == Condition.ConditionType.CT_Integer_Equal || ((CommandConditionComboItem)cbConditionStep1.SelectedItem).cndindex == Condition.ConditionType.CT_String_Not_Equal || ((CommandConditionComboItem)cbConditionStep1.SelectedItem).cndindex == Condition.ConditionType.CT_Integer_Not_Equal))
				{
					// Example: a string equality choice on a condition with two checks is rejected
					// here.
					if (cnd.Checks.Count > 1)
					{
						MessageBox.Show(Language.getLangString(942));
						// Setting SelectedItem to a different item raises this event again, and
						// that run passes the check and refreshes the labels.
						cbConditionStep1.SelectedItem = Condition.GetConditionItem(cbConditionStep1, Condition.ConditionType.CT_Character_In_Room);
						return;
					}
				}
				ConditionChanged();
			}
		}
	}
}
