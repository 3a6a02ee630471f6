// PENDING: members that the build needs and whose bodies the open issues write (3: database; 5: text
// replacement and upgrade). Each issue's work replaces its part; this file goes when it is empty.
using System;

namespace Rags
{
	public sealed partial class Game
	{
		// issue 3
		private void checktimer_Tick(object sender, EventArgs e) { throw new NotImplementedException(); }
		private void FinishCreateDatabase() { throw new NotImplementedException(); }
		// issue 5
		private void RefactorCheckCommandandVerbSay(ref Action a) { throw new NotImplementedException(); }
		private string GetMyFormattedVariableValue(ref GameVariable gv) { throw new NotImplementedException(); }
		private void GoAndSetValue(ref string text, int index, string pingString, ref object loopobject) { throw new NotImplementedException(); }
		private void PerformValueAt(ref string text, int index) { throw new NotImplementedException(); }
		private void PerformPingVariableToValue(ref string text, int index) { throw new NotImplementedException(); }
		private void PerformFindVariableThenPutValue(ref string text, int index) { throw new NotImplementedException(); }
		private void PerformSetValueFrom(ref string text, int index) { throw new NotImplementedException(); }
		private void PerformPingValueToValue(ref string text, int index) { throw new NotImplementedException(); }
		private void PerformPingValueInLoopToValue(ref string text, int index) { throw new NotImplementedException(); }
		private void PerformSetValueOf(ref string text, int index) { throw new NotImplementedException(); }
	}

	public static class PendingAction
	{
		// issue 5: Action.ValidateCommandsAndConditions(Game)
		public static string ValidateCommandsAndConditions(this Action a, Game g) { throw new NotImplementedException(); }
	}
}
