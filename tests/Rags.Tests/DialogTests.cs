/*
 * Drives the editor's dialogs and context menus as a user would and checks that their results land
 * in the game model. Each test runs inside a Ui.Run delegate. Before the action that opens a modal
 * dialog or menu, the test arranges for a handler to act on that dialog or menu. WhenOpen does
 * this with a WinForms timer, which still ticks inside a modal dialog's loop. WhenMenuOpen uses a
 * background thread that posts work to the form, because the menu's loop takes no timer ticks.
 * NewGame installs a fresh game in the static Program.DATA, which MainFrm reads, and AddCommand
 * builds the pass command that most tests then edit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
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
			// A WinForms timer ticks on the UI thread, so close can touch the dialog directly. It
			// must be started before ShowDialog blocks the caller.
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			timer.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					T dialog = f as T;
					if (dialog != null && dialog.Visible)
					{
						// Stopping before calling close makes the handler run only once, even if
						// the dialog stays open for another tick. If no matching form ever opens,
						// the timer keeps polling every 50 ms.
						timer.Stop();
						close(dialog);
						return;
					}
				}
			};
			timer.Start();
		}

		/// <summary>
		/// Once a menu opens over frm, lists its entries and runs the one named pick as a user's
		/// click would, through Mono's menu tracker. The open menu runs its own loop, which takes
		/// posted calls but no timer ticks, so a background thread posts the look.
		/// </summary>
		private static List<string> WhenMenuOpen(Form frm, string pick)
		{
			List<string> offered = new List<string>();
			Thread poll = new Thread(delegate()
			{
				// At most 100 tries of 50 ms, so the thread gives up after about five seconds. It
				// stops as soon as any entries have been gathered.
				for (int i = 0; i < 100 && offered.Count == 0; i++)
				{
					Thread.Sleep(50);
					try
					{
						// BeginInvoke throws InvalidOperationException once the form's handle is
						// gone. That ends the polling, as the catch below shows.
						frm.BeginInvoke((MethodInvoker)delegate
						{
							object tracker = typeof(Control).GetProperty("ActiveTracker", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm, null);
							// Several posted calls can queue before the first one runs. This check
							// keeps all but the first from listing entries and clicking again.
							if (tracker == null || offered.Count > 0)
								return;
							Menu menu = (Menu)tracker.GetType().GetField("TopMenu").GetValue(tracker);
							foreach (MenuItem item in menu.MenuItems)
								offered.Add(item.Text);
							int chosen = offered.IndexOf(pick);
							// If pick is not among the entries, the first entry is run, so the
							// menu still closes and the test fails on its own assertions rather
							// than hanging.
							tracker.GetType().GetMethod("ExecFocusedItem", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(tracker, new object[] { menu, menu.MenuItems[chosen < 0 ? 0 : chosen] });
						});
					}
					catch (InvalidOperationException)
					{
						return;
					}
				}
			});
			poll.IsBackground = true;
			poll.Start();
			// The list is filled later on the UI thread. Callers read it only after the call that
			// opened the menu has returned.
			return offered;
		}

		/// <summary>
		/// Shows the main window on Program.DATA and picks element in it; the action editor then
		/// shows element's actions.
		/// </summary>
		private static MainFrm Open(object element)
		{
			MainFrm frm = new MainFrm();
			frm.Show();
			Ui.Pick(frm, element);
			return frm;
		}

		/// <summary>
		/// A game of a room, a picture and a timer of five turns, as Program.DATA.
		/// </summary>
		private static Game NewGame()
		{
			// Program.DATA is static, so each test replaces whatever game an earlier test left in
			// it.
			Program.DATA = new Game();
			Room hall = new Room();
			hall.Name = "Hall";
			Program.DATA.RoomList.Add(hall);
			GamePicture sunset = new GamePicture();
			sunset.TheName = "sunset.jpg";
			Program.DATA.PictureList.Add(sunset);
			Rags.Timer clock = new Rags.Timer();
			clock.Name = "Clock";
			clock.TType = Rags.Timer.TimerType.TT_LENGTH;
			// A length of 5 turns is what makes AddTimerActionsFrm offer five turns in the timer
			// test.
			clock.Length = 5;
			Program.DATA.TimerList.Add(clock);
			return Program.DATA;
		}

		/// <summary>
		/// Adds a pass command to the room's first action through the editor's menu and selects
		/// it, so the editor shows the command's boxes.
		/// </summary>
		private static Command AddCommand(MainFrm frm, Room room)
		{
			ActionControl ac = frm.actionControl1;
			ac.tvActionsConditions.SelectedNode = ac.tvActionsConditions.Nodes[0];
			foreach (ToolStripItem item in ac.tvActionsConditions.ContextMenuStrip.Items)
				if (item.Text == "AddPassCommand")
					item.PerformClick();
			// The new command is the first pass command of the room's first action. Its tree node
			// is three levels down: the action, then its pass commands, then the command.
			Command cmd = (Command)((Action)room.Actions[0]).PassCommands[0];
			ac.tvActionsConditions.SelectedNode = ac.tvActionsConditions.Nodes[0].Nodes[0].Nodes[0];
			// DoEvents lets the selection handler run, so the command's text boxes are filled
			// before the caller uses them.
			Application.DoEvents();
			Assert.Same(cmd, ac.tvActionsConditions.SelectedNode.Tag);
			return cmd;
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
					// Caret 6 sits between the two spaces of "Hello  world", so the inserted
					// "[score]" ends up with one space on each side.
					frm.txtEntry.SelectionStart = 6;
					WhenOpen<InsertVariableFrm>(delegate(InsertVariableFrm ivf)
					{
						ivf.lbVariables.SelectedItem = "[score]";
						((Button)ivf.AcceptButton).PerformClick();
					});
					Ui.Raise(frm.txtEntry, "OnKeyDown", new KeyEventArgs(Keys.V | Keys.Alt));
					Assert.Equal("Hello [score] world", frm.txtEntry.Text);
				}
			});
		}

		[Fact]
		public void AltVInTheCommandTextPutsThePickedVariableAtTheCaret()
		{
			Ui.Run(delegate
			{
				Game game = NewGame();
				Room hall = (Room)game.RoomList[0];
				using (MainFrm frm = Open(hall))
				{
					Command cmd = AddCommand(frm, hall);
					TextBox text = Ui.Field<TextBox>(frm.actionControl1, "txtCommandText");
					text.Text = "You are in .";
					// "You are in ." has its period at index 11. Putting the caret there makes the
					// variable go in before the period.
					text.SelectionStart = 11;
					WhenOpen<InsertVariableFrm>(delegate(InsertVariableFrm ivf)
					{
						ivf.lbVariables.SelectedItem = "[PLAYERSROOM]";
						((Button)ivf.AcceptButton).PerformClick();
					});
					// Under Mono only the key-down of Alt+V reaches the box: MainFrm's menu takes the rest.
					Ui.Raise(text, "OnKeyDown", new KeyEventArgs(Keys.V | Keys.Alt));
					Assert.Equal("You are in [PLAYERSROOM].", cmd.CommandText);
				}
			});
		}

		[Fact]
		public void RagsEditorWritesBackIntoTheCommandTextOnOkAndNotOnCancel()
		{
			Ui.Run(delegate
			{
				Game game = NewGame();
				Room hall = (Room)game.RoomList[0];
				using (MainFrm frm = Open(hall))
				{
					Command cmd = AddCommand(frm, hall);
					TextBox text = Ui.Field<TextBox>(frm.actionControl1, "txtCommandText");
					text.Text = "It is dark.";
					// Two clicks at (5,5) make a double click inside the box. The same event args
					// are used to open the editor twice.
					MouseEventArgs doubleClick = new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0);

					WhenOpen<RagsEditor>(delegate(RagsEditor ed)
					{
						ed.Controls.Find("txtText", true)[0].Text = "Not this.";
						((Button)ed.CancelButton).PerformClick();
					});
					Ui.Raise(text, "OnMouseDoubleClick", doubleClick);
					// Cancel leaves both the box and the command untouched, even though the
					// editor's text was changed.
					Assert.Equal("It is dark.", cmd.CommandText);

					string shown = null;
					WhenOpen<RagsEditor>(delegate(RagsEditor ed)
					{
						Control box = ed.Controls.Find("txtText", true)[0];
						shown = box.Text;
						box.Text = "It is dark and cold.";
						((Button)ed.AcceptButton).PerformClick();
					});
					Ui.Raise(text, "OnMouseDoubleClick", doubleClick);
					// On OK, the editor first showed the box's current text, then wrote its own
					// text back into both the box and the command.
					Assert.Equal("It is dark.", shown);
					Assert.Equal("It is dark and cold.", text.Text);
					Assert.Equal("It is dark and cold.", cmd.CommandText);
				}
			});
		}

		[Fact]
		public void TheTurnsPickedInAddTimerActionsFrmBecomeTheTimersActions()
		{
			Ui.Run(delegate
			{
				Game game = NewGame();
				Rags.Timer clock = (Rags.Timer)game.TimerList[0];
				using (MainFrm frm = Open(clock))
				{
					int turns = 0;
					WhenOpen<AddTimerActionsFrm>(delegate(AddTimerActionsFrm f)
					{
						turns = f.lbTimerActions.Items.Count;
						// Indices are zero-based and turns one-based, so picking items 1 and 3
						// adds "Turn 2" and "Turn 4" after the existing DefaultAction.
						f.lbTimerActions.SetSelected(1, true);
						f.lbTimerActions.SetSelected(3, true);
						((Button)f.AcceptButton).PerformClick();
					});
					foreach (ToolStripItem item in frm.actionControl1.tvActionsConditions.ContextMenuStrip.Items)
						if (item.Text == "NewAction")
							item.PerformClick();
					Assert.Equal(5, turns);
					Assert.Equal(new string[] { "DefaultAction", "Turn 2", "Turn 4" }, clock.Actions.Cast<Action>().Select(a => a.name).ToArray());
					// The last action added is left selected in the tree.
					Assert.Equal("Turn 4", frm.actionControl1.tvActionsConditions.SelectedNode.Text);
				}
			});
		}

		[Fact]
		public void AdvancedOverlayFrmChangesTheCommandsInputLookOnOk()
		{
			Ui.Run(delegate
			{
				Game game = NewGame();
				Room hall = (Room)game.RoomList[0];
				using (MainFrm frm = Open(hall))
				{
					Command cmd = AddCommand(frm, hall);
					WhenOpen<AdvancedOverlayFrm>(delegate(AdvancedOverlayFrm f)
					{
						((NumericUpDown)f.Controls.Find("nudOpacity", true)[0]).Value = 200;
						ComboBox image = (ComboBox)f.Controls.Find("cbImage", true)[0];
						image.SelectedItem = "sunset.jpg";
						((CheckBox)f.Controls.Find("chkUseEnhancedGraphics", true)[0]).Checked = false;
						((Button)f.AcceptButton).PerformClick();
					});
					// button10 opens AdvancedOverlayFrm for the selected command. The WhenOpen
					// handler above fills in the form and clicks OK.
					Ui.Field<Button>(frm.actionControl1, "button10").PerformClick();
					Assert.Equal(200, cmd.EnhInputData.BackgroundColor.A);
					// The mask 0xFFFFFF drops the alpha byte, so only the colour's RGB part is
					// compared with white.
					Assert.Equal(Color.White.ToArgb() & 0xFFFFFF, cmd.EnhInputData.BackgroundColor.ToArgb() & 0xFFFFFF);
					Assert.Equal("sunset.jpg", cmd.EnhInputData.Imagename);
					Assert.False(cmd.EnhInputData.bUseEnhancedGraphics);
				}
			});
		}

		[Fact]
		public void ARightPressOnAMisspeltWordOffersSuggestionsAndThePickReplacesIt()
		{
			Ui.Run(delegate
			{
				Game game = NewGame();
				Room hall = (Room)game.RoomList[0];
				using (MainFrm frm = Open(hall))
				{
					Command cmd = AddCommand(frm, hall);
					TextBox text = Ui.Field<TextBox>(frm.actionControl1, "txtCommandText");
					text.Text = "The hosue is dark.";
					// Index 6 falls inside "hosue" (indices 4 to 8). The 2-pixel offset below puts
					// the press on the glyph rather than on its edge.
					Point word = text.GetPositionFromCharIndex(6);
					// Registered before the press, because the menu's own loop blocks OnMouseDown
					// until an entry is run.
					List<string> offered = WhenMenuOpen(frm, "house");
					Ui.Raise(text, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, word.X + 2, word.Y + 2, 0));
					Assert.Contains("house", offered);
					Assert.Equal("The house is dark.", text.Text);
					Assert.Equal("The house is dark.", cmd.CommandText);
				}
			});
		}
	}
}
