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
	}
}
