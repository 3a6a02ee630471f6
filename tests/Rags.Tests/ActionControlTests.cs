/*
 * Tests that drive the action editor docked in MainFrm through its tree, its context menu entries
 * and its key handler, checking both the game's lists and the tree after each step. Each test runs
 * its body through Ui.Run, builds a fresh game and form with Open, picks a room and then acts on
 * the tree's selected node. Dialogs that an action opens are answered by a timer that Answer arms
 * before the call, since a modal dialog holds the call until it is closed.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Rags;
using Xunit;

namespace Rags.Tests
{
	/// <summary>
	/// The action editor as MainFrm docks it, on a game of two rooms and an object.
	/// </summary>
	public class ActionControlTests
	{
		private Room kitchen;
		private Room hall;

		/// <summary>
		/// Replaces Program.DATA before MainFrm is constructed, so the form is built on this game;
		/// the kitchen and hall fields are set again on each call, and DoEvents lets the shown form
		/// handle its pending messages.
		/// </summary>
		private MainFrm Open()
		{
			Program.DATA = new Game();
			kitchen = new Room();
			kitchen.Name = "Kitchen";
			hall = new Room();
			hall.Name = "Hall";
			Program.DATA.RoomList.Add(kitchen);
			Program.DATA.RoomList.Add(hall);
			GameObject lamp = new GameObject();
			lamp.name = "Lamp";
			Program.DATA.ObjectList.Add(lamp);
			MainFrm frm = new MainFrm();
			frm.Show();
			Application.DoEvents();
			return frm;
		}

		private static TreeNode ActionNode(MainFrm frm, string name)
		{
			// Only the top-level (action) nodes are searched; a missing name gives null, which the
			// delete tests assert on.
			foreach (TreeNode n in frm.actionControl1.tvActionsConditions.Nodes)
				if (n.Text == name)
					return n;
			return null;
		}

		private static void Key(MainFrm frm, Keys keys)
		{
			// The private KeyDown handler is invoked by reflection with the tree as sender, then
			// messages are pumped so the tree is up to date before the asserts.
			MethodInfo m = typeof(ActionControl).GetMethod("tvActionsConditions_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic);
			m.Invoke(frm.actionControl1, new object[] { frm.actionControl1.tvActionsConditions, new KeyEventArgs(keys) });
			Application.DoEvents();
		}

		/// <summary>
		/// Answers the next dialogs dialogs as a user would: a name prompt gets the text and OK,
		/// any other dialog (a message box) is closed and counted in the list returned.
		/// </summary>
		private static System.Collections.Generic.List<string> Answer(MainFrm frm, string text, int dialogs)
		{
			System.Collections.Generic.List<string> seen = new System.Collections.Generic.List<string>();
			// The timer must be started before the call that opens the dialog, because that call
			// runs a modal loop which keeps firing Tick while it waits.
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 100;
			t.Tick += delegate
			{
				// Each tick handles at most one visible form other than the main one; setting
				// DialogResult closes a modal form.
				foreach (Form f in Application.OpenForms)
				{
					if (f == frm || !f.Visible)
						continue;
					GetNameFrm prompt = f as GetNameFrm;
					if (prompt != null)
						prompt.txtEntry.Text = text;
					else
						seen.Add(f.GetType().Name);
					f.DialogResult = DialogResult.OK;
					// The timer stops once the expected number of dialogs has been answered; if
					// fewer appear it keeps running.
					if (--dialogs == 0)
						t.Stop();
					return;
				}
			};
			t.Start();
			return seen;
		}

		[Fact]
		public void PickingARoomShowsItsDefaultActionsAsTheTree()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					Ui.Pick(frm, kitchen);
					TreeNodeCollection nodes = frm.actionControl1.tvActionsConditions.Nodes;
					Assert.Equal(kitchen.Actions.Count, nodes.Count);
					for (int i = 0; i < nodes.Count; i++)
					{
						// Each action node is tagged with the Action object itself, with its Pass
						// and Fail branches as children 0 and 1.
						Assert.Same(kitchen.Actions[i], nodes[i].Tag);
						Assert.Equal(((Action)kitchen.Actions[i]).name, nodes[i].Text);
						Assert.Equal("Pass", nodes[i].Nodes[0].Text);
						Assert.Equal("Fail", nodes[i].Nodes[1].Text);
					}
				}
			});
		}

		[Fact]
		public void AddingAConditionAndAPassCommandChangesTheActionAndTheTree()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					Ui.Pick(frm, kitchen);
					Action enter = (Action)kitchen.Actions[0];
					TreeNode node = ActionNode(frm, enter.name);
					frm.actionControl1.tvActionsConditions.SelectedNode = node;
					// A single dialog, the name prompt, is expected; it gets "Has lamp" as the
					// condition's name.
					Answer(frm, "Has lamp", 1);
					Ui.Menu(frm.actionControl1, "AddCondition");
					Condition c = (Condition)enter.Conditions[0];
					Assert.Equal("Has lamp", c.conditionname);
					Assert.Same(c, node.Nodes[0].Tag);
					// The new condition takes child index 0, so the Pass branch moves down to
					// index 1.
					Assert.Equal("Pass", node.Nodes[1].Text);

					frm.actionControl1.tvActionsConditions.SelectedNode = node;
					Ui.Menu(frm.actionControl1, "AddPassCommand");
					Command cmd = (Command)enter.PassCommands[0];
					Assert.Equal(Command.CommandType.CT_DISPLAYTEXT, cmd.cmdtype);
					Assert.Same(cmd, node.Nodes[1].Nodes[0].Tag);
				}
			});
		}

		[Fact]
		public void AnActionCopiedInOneRoomIsPastedIntoTheOtherAsItsOwnCopy()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					Action look = new Action();
					look.name = "Look";
					kitchen.Actions.Add(look);
					Ui.Pick(frm, kitchen);
					frm.actionControl1.tvActionsConditions.SelectedNode = ActionNode(frm, "Look");
					// Copy in the kitchen and paste in the hall go through Ctrl+C and Ctrl+V; the
					// pasted action is the hall's last one and must be a distinct object.
					Key(frm, Keys.Control | Keys.C);

					Ui.Pick(frm, hall);
					Key(frm, Keys.Control | Keys.V);
					Action pasted = (Action)hall.Actions[hall.Actions.Count - 1];
					Assert.Equal("Look", pasted.name);
					Assert.NotSame(look, pasted);
					Assert.Same(pasted, ActionNode(frm, "Look").Tag);
				}
			});
		}

		[Fact]
		public void DeleteRemovesTheActionAndCtrlZPutsItBack()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					Ui.Pick(frm, kitchen);
					int count = kitchen.Actions.Count;
					frm.actionControl1.tvActionsConditions.SelectedNode = ActionNode(frm, "Exit");
					Key(frm, Keys.Delete);
					Assert.Equal(count - 1, kitchen.Actions.Count);
					Assert.Null(ActionNode(frm, "Exit"));

					Key(frm, Keys.Control | Keys.Z);
					Assert.Equal(count, kitchen.Actions.Count);
					// Undo is expected to put "Exit" back at index 1, the place it had among the
					// kitchen's actions.
					Assert.Equal("Exit", ((Action)kitchen.Actions[1]).name);
					Assert.NotNull(ActionNode(frm, "Exit"));
				}
			});
		}

		[Fact]
		public void DeletingTheLastActionHidesTheActionPanel()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					Ui.Pick(frm, hall);
					TreeView tree = frm.actionControl1.tvActionsConditions;
					GroupBox panel = Ui.Field<GroupBox>(frm.actionControl1, "groupBox2");
					// Deletes the first node until none is left, checking that the panel stays
					// visible while any action remains.
					while (tree.Nodes.Count > 0)
					{
						tree.SelectedNode = tree.Nodes[0];
						Assert.True(panel.Visible);
						Key(frm, Keys.Delete);
					}
					Assert.Empty(hall.Actions);
					Assert.False(panel.Visible);
				}
			});
		}

		[Fact]
		public void ASecondActionOfTheSameNameIsRefusedButTheNameCheckHeedsCase()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					Ui.Pick(frm, kitchen);
					int count = kitchen.Actions.Count;
					frm.actionControl1.tvActionsConditions.SelectedNode = ActionNode(frm, "Enter");
					// Two dialogs: the name prompt answered with "Enter", then a refusal message
					// box, which alone is counted in seen.
					System.Collections.Generic.List<string> seen = Answer(frm, "Enter", 2);
					Ui.Menu(frm.actionControl1, "NewAction");
					Assert.Equal(count, kitchen.Actions.Count);
					Assert.Equal(count, frm.actionControl1.tvActionsConditions.Nodes.Count);
					Assert.Single(seen);

					// The same name in lower case passes the check, so a new action "enter" is
					// added.
					Answer(frm, "enter", 1);
					Ui.Menu(frm.actionControl1, "NewAction");
					Assert.Equal(count + 1, kitchen.Actions.Count);
					Assert.NotNull(ActionNode(frm, "enter"));
				}
			});
		}
	}
}
