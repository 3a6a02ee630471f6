using System;
using System.Reflection;
using System.Windows.Forms;
using Rags;
using Xunit;

namespace Rags.Tests
{
	public class DialogTests
	{
		/// <summary>
		/// Once a form of type T opens (a modal dialog that the code under test shows), hands it to
		/// close, which acts as the user would.
		/// </summary>
		private static void WhenOpen<T>(Action<T> close) where T : Form
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					T dialog = f as T;
					if (dialog != null && dialog.Visible)
					{
						timer.Stop();
						close(dialog);
						return;
					}
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Raises a control's event as the user's input would, through the handlers wired to it.
		/// </summary>
		private static void Raise(Control c, string onEvent, EventArgs e)
		{
			typeof(Control).GetMethod(onEvent, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
		}

		[Fact]
		public void AltVInGetNameFrmPutsThePickedVariableAtTheCaret()
		{
			Ui.Run(delegate
			{
				Game game = new Game();
				game.VariableList.Add(new GameVariable("score"));
				using (GetNameFrm frm = new GetNameFrm("Name:", ref game))
				{
					frm.Show();
					frm.txtEntry.Text = "Hello  world";
					frm.txtEntry.SelectionStart = 6;
					WhenOpen<InsertVariableFrm>(delegate(InsertVariableFrm ivf)
					{
						ivf.lbVariables.SelectedItem = "[score]";
						((Button)ivf.AcceptButton).PerformClick();
					});
					Raise(frm.txtEntry, "OnKeyDown", new KeyEventArgs(Keys.V | Keys.Alt));
					Assert.Equal("Hello [score] world", frm.txtEntry.Text);
				}
			});
		}
	}
}
