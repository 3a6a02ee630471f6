using System;
using System.Windows.Forms;

namespace Rags
{
	/// <summary>
	/// Shows a help text under its title; the caller fills lblTitle and rtText.
	/// </summary>
	public sealed partial class HelpFrm : Form
	{
		public HelpFrm()
		{
			InitializeComponent();
		}
	}
}
