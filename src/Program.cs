using System;
using System.Windows.Forms;

namespace Rags
{
	/// <summary>
	/// The start: checks the licence record, then edits a new game in the main window.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// The game that the main window and the action editor work on.
		/// </summary>
		public static Game DATA;

		[STAThread]
		public static void Main()
		{
			Application.EnableVisualStyles();
			LockData.IsLicensed(true, string.Empty);
			Program.DATA = new Game();
			Application.Run(new MainFrm());
		}
	}
}
