using System;
using System.Windows.Forms;

namespace Rags
{
	/// <summary>
	/// A larger editor for the text of one text box or combo box: OK writes the edited text back
	/// into that box, Cancel leaves the box as it was.
	/// </summary>
	public sealed partial class RagsEditor : Form
	{
		private Control source;

		public RagsEditor(ref TextBox tb, Game parent)
		{
			InitializeComponent();
			source = tb;
			txtText.AcceptsReturn = tb.Multiline;
			txtText.Text = tb.Text;
		}

		public RagsEditor(ref ComboBox cb, Game parent)
		{
			InitializeComponent();
			source = cb;
			txtText.Text = cb.Text;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			source.Text = txtText.Text;
			DialogResult = DialogResult.OK;
		}
	}
}
