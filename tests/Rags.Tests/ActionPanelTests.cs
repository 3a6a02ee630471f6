/*
 * Tests that drive the action editor's panels, where a selected condition, command or action is
 * edited through combo boxes, text boxes, buttons and drag and drop, and then check that the edits
 * reach the game objects and the tree. Open builds a game of two rooms, a Chest object and a
 * number variable Score, then shows MainFrm on it. Select finds a node anywhere in the tree by its
 * Tag and selects it; controls are reached by their field names through Ui.Field, and private
 * handlers are invoked by reflection. Answer arms a timer that answers the dialogs the next calls
 * open.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using Rags;
using Xunit;

namespace Rags.Tests
{
	/// <summary>
	/// The action editor's panels as MainFrm docks them, on a game of two rooms, an object and a
	/// number variable.
	/// </summary>
	public class ActionPanelTests
	{
		private Room kitchen;
		private Room hall;
		private GameObject chest;

		private MainFrm Open()
		{
			// Program.DATA is replaced before MainFrm is constructed; kitchen, hall and chest are
			// set again on each call.
			Program.DATA = new Game();
			kitchen = new Room();
			kitchen.Name = "Kitchen";
			hall = new Room();
			hall.Name = "Hall";
			Program.DATA.RoomList.Add(kitchen);
			Program.DATA.RoomList.Add(hall);
			chest = new GameObject();
			chest.name = "Chest";
			Program.DATA.ObjectList.Add(chest);
			GameVariable score = new GameVariable("Score");
			score.vartype = GameVariable.VarType.VT_NUMBER;
			Program.DATA.VariableList.Add(score);
			MainFrm frm = new MainFrm();
			frm.Show();
			Application.DoEvents();
			return frm;
		}

		private static TreeNode Select(ActionControl ac, object tag)
		{
			// Nodes are matched by reference on Tag, so the same object must be the one held in
			// the game's lists; a missing tag selects nothing.
			TreeNode found = Find(ac.tvActionsConditions.Nodes, tag);
			ac.tvActionsConditions.SelectedNode = found;
			Application.DoEvents();
			return found;
		}

		private static TreeNode Find(TreeNodeCollection nodes, object tag)
		{
			// Depth-first: a node is checked before its children, and the first match found is
			// returned.
			foreach (TreeNode n in nodes)
			{
				if (n.Tag == tag)
					return n;
				TreeNode below = Find(n.Nodes, tag);
				if (below != null)
					return below;
			}
			return null;
		}

		private static void Click(ActionControl ac, string button)
		{
			Ui.Field<Button>(ac, button).PerformClick();
			Application.DoEvents();
		}

		/// <summary>
		/// Answers the next dialogs as a user would: a name prompt gets the next text and OK, any
		/// other dialog is closed and its type counted in the list returned.
		/// </summary>
		private static List<string> Answer(MainFrm frm, params string[] texts)
		{
			// Unlike the other Answer, this one has no count and never stops its timer, so it
			// keeps answering dialogs for the rest of the test.
			List<string> seen = new List<string>();
			Queue<string> left = new Queue<string>(texts);
			System.Windows.Forms.Timer t = new System.Windows.Forms.Timer();
			t.Interval = 100;
			t.Tick += delegate
			{
				foreach (Form f in Application.OpenForms)
				{
					if (f == frm || !f.Visible)
						continue;
					GetNameFrm prompt = f as GetNameFrm;
					// Prompts get the queued texts in order and an empty text once the queue is
					// used up.
					if (prompt != null)
						prompt.txtEntry.Text = left.Count > 0 ? left.Dequeue() : "";
					else
						seen.Add(f.GetType().Name);
					// Other dialogs get Yes, so a yes/no question is confirmed and a message box
					// is closed.
					f.DialogResult = prompt != null ? DialogResult.OK : DialogResult.Yes;
					return;
				}
			};
			t.Start();
			return seen;
		}

		private static void PickType(ComboBox cb, object item)
		{
			cb.SelectedItem = item;
			Application.DoEvents();
		}

		private Condition NewCondition(MainFrm frm, ActionControl ac, Action a, int checks)
		{
			Condition c = new Condition();
			c.conditionname = "Where";
			for (int i = 0; i < checks; i++)
				c.Checks.Add(new Check());
			a.Conditions.Add(c);
			// RefreshActions rebuilds the tree so the new condition has a node before Select looks
			// for it.
			ac.RefreshActions();
			Select(ac, c);
			return c;
		}

		[Fact]
		public void APlayerInRoomConditionSetThroughThePanelEndsInTheCheck()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					ActionControl ac = Ui.Pick(frm, kitchen);
					Action enter = (Action)kitchen.Actions[0];
					Condition c = NewCondition(frm, ac, enter, 1);
					PickType(ac.cbConditionStep1, Condition.GetConditionItem(ac.cbConditionStep1, Condition.ConditionType.CT_Player_In_Room));
					ComboBox room = Ui.Field<ComboBox>(ac, "cbConditionStep2");
					// Choosing Player In Room shows the second step as a list of rooms.
					Assert.True(room.Visible);
					foreach (object item in room.Items)
						if (item.ToString() == "Hall")
							PickType(room, item);
					Check ck = (Check)c.Checks[0];
					Assert.Equal(Condition.ConditionType.CT_Player_In_Room, ck.CondType);
					// The check stores the room's UniqueID as text, not its name.
					Assert.Equal(hall.UniqueID.ToString(), ck.ConditionStep2);
					// Selecting the action and then the condition again reloads the panel from the
					// check, which must show "Hall" and leave the stored id as it was.
					Select(ac, enter);
					Select(ac, c);
					Assert.Equal("Hall", room.Text);
					Assert.Equal(hall.UniqueID.ToString(), ck.ConditionStep2);

					Ui.Field<TextBox>(ac, "textBox1").Text = "In the hall";
					// The name box writes through at once, to the condition and to its node's
					// text.
					Assert.Equal("In the hall", c.conditionname);
					Assert.Equal("In the hall", Find(ac.tvActionsConditions.Nodes, c).Text);
				}
			});
		}

		[Fact]
		public void ADisplayTextCommandSetThroughThePanelEndsInTheCommand()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					ActionControl ac = Ui.Pick(frm, kitchen);
					Action enter = (Action)kitchen.Actions[0];
					Command cmd = new Command();
					cmd.cmdtype = Command.CommandType.CT_COMMENT;
					enter.PassCommands.Add(cmd);
					ac.RefreshActions();
					TreeNode node = Select(ac, cmd);
					PickType(ac.cbCommandStep1, Command.GetCommandItem(ac.cbCommandStep1, Command.CommandType.CT_DISPLAYTEXT));
					TextBox text = Ui.Field<TextBox>(ac, "txtCommandText");
					Assert.True(text.Visible);
					// For Display Text the panel shows the text box and hides the second step
					// list.
					Assert.False(Ui.Field<ComboBox>(ac, "cbCommandStep2").Visible);
					text.Text = "You see a chest.";
					Assert.Equal(Command.CommandType.CT_DISPLAYTEXT, cmd.cmdtype);
					Assert.Equal("You see a chest.", cmd.CommandText);
					Assert.Contains("You see a chest.", node.Text);
				}
			});
		}

		[Fact]
		public void InputTypeAndCustomChoicesAreSetOnTheAction()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					ActionControl ac = Ui.Pick(frm, kitchen);
					Action enter = (Action)kitchen.Actions[0];
					Select(ac, enter);
					// radioButton8 is expected to set the Custom input type.
					Ui.Field<RadioButton>(ac, "radioButton8").Checked = true;
					Ui.Field<CheckBox>(ac, "chkFailOnFirst").Checked = true;
					Ui.Field<TextBox>(ac, "txCustomChoicePopupTitle").Text = "Which way?";
					Assert.Equal(Action.ActionInputType.Custom, enter.InputType);
					Assert.True(enter.bConditionFailOnFirst);
					Assert.Equal("Which way?", enter.CustomChoiceTitle);

					// Queue trace: the three button16 clicks add North, South and West; the
					// button13 click takes the fourth text, Up, in place of the selected North.
					Answer(frm, "North", "South", "West", "Up");
					Click(ac, "button16");
					Click(ac, "button16");
					Click(ac, "button16");
					ListBox choices = Ui.Field<ListBox>(ac, "listBox2");
					choices.SelectedIndex = 0;
					Click(ac, "button13");
					Assert.Equal(new object[] { "Up", "South", "West" }, enter.CustomChoices.ToArray());

					choices.ClearSelected();
					choices.SelectedIndex = 2;
					System.Drawing.Rectangle top = choices.GetItemRectangle(0);
					// DragEventArgs carries screen coordinates, so the point on the first item is
					// turned into screen space.
					System.Drawing.Point at = choices.PointToScreen(new System.Drawing.Point(top.X + 2, top.Y + 2));
					typeof(ActionControl).GetMethod("lbActionChoices_DragDrop", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ac, new object[] { choices,
						new DragEventArgs(new DataObject(DataFormats.StringFormat, "enbf7ce007b7c4934b59a6eaeec344bc9"), 0, at.X, at.Y, DragDropEffects.All, DragDropEffects.All) });
					// Dropping the selected third choice (West) on the first item moves it to the
					// top and shifts Up and South down.
					Assert.Equal(new object[] { "West", "Up", "South" }, enter.CustomChoices.ToArray());
					Assert.Equal("West", choices.Items[0]);

					choices.ClearSelected();
					choices.SelectedIndex = 1;
					// With Up selected at index 1, button14 removes it, leaving West and South.
					Click(ac, "button14");
					Assert.Equal(new object[] { "West", "South" }, enter.CustomChoices.ToArray());
				}
			});
		}

		[Fact]
		public void TheOpenableTemplateAddsOpenAndCloseToTheObject()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					ActionControl ac = Ui.Pick(frm, chest);
					int count = chest.Actions.Count;
					// No texts are queued: any dialog the template opens is answered with Yes, and
					// a prompt would get an empty text.
					Answer(frm);
					Ui.Menu(ac, "Openable");
					Assert.True(chest.bOpenable);
					Assert.Equal(count + 2, chest.Actions.Count);
					// The template appends Open and Close after the existing actions, in that
					// order, with the object's name put into their commands and texts.
					Action open = (Action)chest.Actions[count];
					Action close = (Action)chest.Actions[count + 1];
					Assert.Equal("Open", open.name);
					Assert.Equal("Close", close.name);
					Assert.Equal("Chest", ((Command)open.PassCommands[0]).CommandPart2);
					Assert.Equal("The Chest is already closed!", ((Command)((Condition)close.Conditions[0]).FailCommands[0]).CommandText);
					Assert.Same(open, Find(ac.tvActionsConditions.Nodes, open).Tag);
					Assert.NotNull(Find(ac.tvActionsConditions.Nodes, close));
				}
			});
		}

		[Fact]
		public void AQuickMenuTemplateAddsItsActionWithTheOwnersName()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					QuickMenuItem shake = new QuickMenuItem();
					shake.Name = "Shake";
					shake.bObjects = true;
					Action a = new Action();
					a.name = "Shake";
					Command say = new Command();
					say.CommandText = "You shake VARIABLE.";
					say.CommandPart2 = "VARIABLE";
					a.PassCommands.Add(say);
					shake.Actions.Add(a);
					Program.DATA.QuickCommands.Add(shake);
					ActionControl ac = Ui.Pick(frm, chest);
					// The tree's context menu is shown before the template entry is picked and
					// closed after.
					ac.tvActionsConditions.ContextMenuStrip.Show(frm, 0, 0);
					Ui.Menu(ac, "Template: Shake");
					ac.tvActionsConditions.ContextMenuStrip.Close();
					Action added = (Action)chest.Actions[chest.Actions.Count - 1];
					Assert.NotSame(a, added);
					// The owner's name replaces VARIABLE in the copy: "You shake VARIABLE."
					// becomes "You shake a Chest."
					Assert.Equal("Chest", ((Command)added.PassCommands[0]).CommandPart2);
					Assert.Equal("You shake a Chest.", ((Command)added.PassCommands[0]).CommandText);
					// The template's own command keeps VARIABLE, so the substitution works on a
					// copy.
					Assert.Equal("VARIABLE", say.CommandPart2);
					Assert.NotNull(Find(ac.tvActionsConditions.Nodes, added));
				}
			});
		}

		[Fact]
		public void ACommandDraggedToTheFailBranchMovesThereButNotWhenDroppedOnEmptySpace()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					ActionControl ac = Ui.Pick(frm, kitchen);
					Action enter = (Action)kitchen.Actions[0];
					Command a = new Command();
					a.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
					a.CommandText = "moved";
					enter.PassCommands.Add(a);
					Command b = new Command();
					b.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
					b.CommandText = "stays";
					enter.FailCommands.Add(b);
					ac.RefreshActions();
					TreeView tree = ac.tvActionsConditions;
					// Nodes are expanded and laid out first, so Bounds gives the pass and fail
					// commands' places on screen.
					tree.ExpandAll();
					Application.DoEvents();
					System.Drawing.Rectangle from = Find(tree.Nodes, a).Bounds;
					System.Drawing.Rectangle to = Find(tree.Nodes, b).Bounds;
					DataObject marker = new DataObject(DataFormats.StringFormat, Game.StringTable.GetString(12479));
					// First released on the empty space under the nodes, then on the fail command.
					foreach (System.Drawing.Point drop in new System.Drawing.Point[] { new System.Drawing.Point(2, tree.ClientSize.Height - 2), new System.Drawing.Point(to.X + 2, to.Y + 2) })
					{
						// Checked at the start of each pass: on the second pass these show that
						// the drop on empty space moved nothing.
						Assert.Same(a, enter.PassCommands[0]);
						Assert.Single(enter.FailCommands);
						// A left press on the pass command, then CopyDragged invoked by
						// reflection, then the drop raised at the target point.
						Ui.Raise(tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, from.X + 2, from.Y + 2, 0));
						typeof(ActionControl).GetMethod("CopyDragged", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ac, null);
						System.Drawing.Point at = tree.PointToScreen(drop);
						Ui.Raise(tree, "OnDragDrop", new DragEventArgs(marker, 0, at.X, at.Y, DragDropEffects.All, DragDropEffects.All));
					}

					Assert.Empty(enter.PassCommands);
					Assert.Equal(2, enter.FailCommands.Count);
					// The moved command is found by its text, not by reference; it lands ahead of
					// b in the fail list.
					Command moved = (Command)enter.FailCommands[0];
					Assert.Equal("moved", moved.CommandText);
					Assert.Same(b, enter.FailCommands[1]);
					TreeNode action = Find(tree.Nodes, enter);
					// In the tree the Pass branch is now empty and the Fail branch holds the moved
					// command and then b.
					Assert.Empty(action.Nodes[0].Nodes);
					Assert.Same(moved, action.Nodes[1].Nodes[0].Tag);
					Assert.Same(b, action.Nodes[1].Nodes[1].Tag);
				}
			});
		}

		[Fact]
		public void ANumberVariableComparedWithTextIsRefused()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					ActionControl ac = Ui.Pick(frm, kitchen);
					Condition c = NewCondition(frm, ac, (Action)kitchen.Actions[0], 1);
					PickType(ac.cbConditionStep1, Condition.GetConditionItem(ac.cbConditionStep1, Condition.ConditionType.CT_Variable_Comparison));
					ComboBox variable = Ui.Field<ComboBox>(ac, "cbConditionStep2");
					foreach (object item in variable.Items)
						if (item.ToString() == "Score")
							PickType(variable, item);
					// For a number variable the third step offers 6 comparison choices.
					Assert.Equal(6, Ui.Field<ComboBox>(ac, "cbConditionStep3").Items.Count);
					TextBox value = Ui.Field<TextBox>(ac, "tbConditionStep4");
					// Armed before the text is typed, since the refusal message box opens from the
					// text change.
					List<string> seen = Answer(frm);
					value.Text = "lots";
					Assert.Contains("MessageBoxForm", seen);
					// "lots" is refused and the check's value stays empty; "12" is then taken as
					// the value.
					Assert.Equal("", ((Check)c.Checks[0]).ConditionStep4);
					value.Text = "12";
					Assert.Equal("12", ((Check)c.Checks[0]).ConditionStep4);
				}
			});
		}

		[Fact]
		public void SetVariableCommandsOnADateVariableWithNoStep3ChoiceAreShownAndTakeAValue()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					GameVariable when = new GameVariable("When");
					when.vartype = GameVariable.VarType.VT_DATETIME;
					Program.DATA.VariableList.Add(when);
					List<Command> set = new List<Command>();
					// Three set-variable command types, all naming the date variable When in their
					// second part.
					foreach (Command.CommandType type in new Command.CommandType[] { Command.CommandType.CT_VARIABLE_SET_JAVASCRIPT,
						Command.CommandType.CT_SETVARIABLE, Command.CommandType.CT_Variable_VariableAssignment })
					{
						Command c = new Command();
						c.cmdtype = type;
						c.CommandPart2 = "When";
						((Action)kitchen.Actions[0]).PassCommands.Add(c);
						set.Add(c);
					}
					ActionControl ac = Ui.Pick(frm, kitchen);
					foreach (Command c in set)
						Assert.Same(c, Select(ac, c).Tag);
					Ui.Field<TextBox>(ac, "txtCommandStep4").Text = "5";
					// The step-4 box writes into the command selected last, set[2].
					Assert.Equal("5", set[2].CommandPart4);
				}
			});
		}

		[Fact]
		public void AStringEqualityTypeIsRefusedOnAConditionWithTwoChecks()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					ActionControl ac = Ui.Pick(frm, kitchen);
					Condition c = NewCondition(frm, ac, (Action)kitchen.Actions[0], 2);
					// CT_String_Equal is added to the type list by hand so it can be picked.
					CommandConditionComboItem equal = new CommandConditionComboItem(Condition.ConditionType.CT_String_Equal, "String equal");
					ac.cbConditionStep1.Items.Add(equal);
					List<string> seen = Answer(frm);
					PickType(ac.cbConditionStep1, equal);
					// Picking it on this condition raises one dialog, and the first check keeps
					// CT_Character_In_Room.
					Assert.Single(seen);
					Assert.Equal(Condition.ConditionType.CT_Character_In_Room, ((Check)c.Checks[0]).CondType);
				}
			});
		}

		[Fact]
		public void PickingAnotherElementLeavesNoNodeOfTheOldTreeSelected()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					ActionControl ac = Ui.Pick(frm, hall);
					Condition bell = NewCondition(frm, ac, (Action)hall.Actions[0], 1);
					// groupBox4 is shown while the new condition is selected.
					Assert.True(Ui.Field<GroupBox>(ac, "groupBox4").Visible);

					Ui.Pick(frm, kitchen);
					Assert.Null(ac.tvActionsConditions.SelectedNode);
					Assert.False(Ui.Field<GroupBox>(ac, "groupBox4").Visible);
					// Leaving the room clears the selection and hides the panel without changing
					// the condition's name.
					Assert.Equal("Where", bell.conditionname);
				}
			});
		}

		[Fact]
		public void AnotherGameInMainFrmLeavesTheEditorAndTheDescriptionEmpty()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					kitchen.Description = "A warm kitchen.";
					ActionControl ac = Ui.Pick(frm, kitchen);
					Select(ac, kitchen.Actions[0]);
					Assert.Equal("A warm kitchen.", frm.rtDescription.Text);

					// A new game replaces the data under the open form; RefreshElements must then
					// leave the tree empty and disabled, the action panel hidden and the
					// description blank.
					Program.DATA = new Game();
					frm.RefreshElements();
					Assert.Empty(ac.tvActionsConditions.Nodes);
					Assert.False(ac.tvActionsConditions.Enabled);
					Assert.False(Ui.Field<GroupBox>(ac, "groupBox2").Visible);
					Assert.Equal("", frm.rtDescription.Text);
				}
			});
		}

		[Fact]
		public void TheCommandPanelShowsTheItemsWhoseIdsTheCommandHolds()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					chest.bCarryable = true;
					Action enter = (Action)kitchen.Actions[0];
					Command take = new Command();
					take.cmdtype = Command.CommandType.CT_MOVEITEMTOINV;
					// The commands hold ids as text, the chest's UniqueIdentifier and the rooms'
					// UniqueID, while the panel lists show names.
					take.CommandPart2 = chest.UniqueIdentifier.ToString();
					enter.PassCommands.Add(take);
					Command door = new Command();
					door.cmdtype = Command.CommandType.CT_SETEXITDESTINATION;
					door.CommandPart2 = kitchen.UniqueID.ToString();
					door.CommandPart3 = "North";
					door.CommandPart4 = hall.UniqueID.ToString();
					enter.PassCommands.Add(door);
					ActionControl ac = Ui.Pick(frm, kitchen);

					Select(ac, take);
					Assert.Equal("Chest", Ui.Field<ComboBox>(ac, "cbCommandStep2").Text);
					Select(ac, door);
					Assert.Equal("Kitchen", Ui.Field<ComboBox>(ac, "cbCommandStep2").Text);
					Assert.Equal("North", Ui.Field<ComboBox>(ac, "cbCommandStep3").Text);
					Assert.Equal("Hall", Ui.Field<ComboBox>(ac, "cbCommandStep4").Text);
					// Showing the command in the panel leaves the stored ids untouched.
					Assert.Equal(kitchen.UniqueID.ToString(), door.CommandPart2);
					Assert.Equal(hall.UniqueID.ToString(), door.CommandPart4);
				}
			});
		}

		/// <summary>
		/// Puts a Player In Room check and a Set Exit Destination command, both on this room, into
		/// the room's first action.
		/// </summary>
		private static void AddRoomSteps(Room room, out Condition c, out Command door)
		{
			c = new Condition();
			// Checks[0] is read straight after construction, so a new Condition is expected to
			// hold a check already.
			Check ck = (Check)c.Checks[0];
			ck.CondType = Condition.ConditionType.CT_Player_In_Room;
			ck.ConditionStep2 = room.UniqueID.ToString();
			door = new Command();
			door.cmdtype = Command.CommandType.CT_SETEXITDESTINATION;
			door.CommandPart2 = room.UniqueID.ToString();
			((Action)room.Actions[0]).Conditions.Add(c);
			((Action)room.Actions[0]).PassCommands.Add(door);
		}

		[Fact]
		public void AfterAnotherGameTheStepListsHoldItsEntriesAlone()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					Condition c;
					Command door;
					AddRoomSteps(hall, out c, out door);
					ActionControl ac = Ui.Pick(frm, hall);
					Select(ac, c);
					Select(ac, door);
					Assert.Equal("Hall", Ui.Field<ComboBox>(ac, "cbCommandStep2").Text);

					Program.DATA = new Game();
					Room atrium = new Room();
					atrium.Name = "Atrium";
					Program.DATA.RoomList.Add(atrium);
					AddRoomSteps(atrium, out c, out door);
					frm.RefreshElements();
					ac = Ui.Pick(frm, atrium);
					foreach (object step in new object[] { c, door })
					{
						Select(ac, step);
						ComboBox rooms = Ui.Field<ComboBox>(ac, step == c ? "cbConditionStep2" : "cbCommandStep2");
						Assert.Equal("Atrium", rooms.Text);
						// The room lists hold only the new game's one room, with nothing left from
						// Kitchen or Hall.
						Assert.Single(rooms.Items);
					}
				}
			});
		}

		[Fact]
		public void LeavingTheCommandPanelAfterTheListIsRebuiltLeavesTheProgramRunning()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					Command say = new Command();
					say.cmdtype = Command.CommandType.CT_DISPLAYTEXT;
					((Action)hall.Actions[0]).PassCommands.Add(say);
					ActionControl ac = Ui.Pick(frm, hall);
					Select(ac, say);
					frm.Activate();
					Ui.Field<ComboBox>(ac, "cbCommandStep1").Focus();
					Application.DoEvents();
					// Focus is put inside the command panel, groupBox5, before the menu entry is
					// clicked.
					Assert.True(Ui.Field<GroupBox>(ac, "groupBox5").ContainsFocus);

					Ui.Field<ToolStripMenuItem>(frm, "mnuRestoreDefaults").PerformClick();
					frm.tvElements.Focus();
					Application.DoEvents();
					// Focus moving to the element tree must leave the editor, and the test run
					// must go on without an exception.
					Assert.False(ac.ContainsFocus);
				}
			});
		}

		[Fact]
		public void TheWholeActionListIsCopiedToAnotherElement()
		{
			Ui.Run(delegate
			{
				using (MainFrm frm = Open())
				{
					Action look = new Action();
					look.name = "Look";
					kitchen.Actions.Add(look);
					ActionControl ac = Ui.Pick(frm, kitchen);
					Ui.Menu(ac, "Copy all actions");
					ac = Ui.Pick(frm, chest);
					Ui.Menu(ac, "Paste all actions");
					// After the paste the chest has as many actions as the kitchen, with the last
					// one a distinct copy named Look.
					Assert.Equal(kitchen.Actions.Count, chest.Actions.Count);
					Action copy = (Action)chest.Actions[chest.Actions.Count - 1];
					Assert.Equal("Look", copy.name);
					Assert.NotSame(look, copy);
					Assert.Equal(chest.Actions.Count, ac.tvActionsConditions.Nodes.Count);
				}
			});
		}
	}
}
