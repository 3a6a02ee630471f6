using System;
using System.Windows.Forms;

namespace Rags
{
	/// <summary>
	/// Lists one entry per turn of a timer of the given length; the caller makes an Action of each
	/// entry picked in lbTimerActions.
	/// </summary>
	public sealed partial class AddTimerActionsFrm : Form
	{
		public AddTimerActionsFrm(int timerLength)
		{
			InitializeComponent();
			for (int i = 1; i <= timerLength; i++)
			{
				lbTimerActions.Items.Add("Turn " + i.ToString());
			}
		}
	}
}
