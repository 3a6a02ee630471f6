/*
 * Exercises the editor's game-wide jobs and checks their results: validation reports, upgrading
 * old content, renaming objects, text replacement, hot keys and the clipboard, model lookups,
 * script evaluation, command pickers and the licence check. Most tests build their data with
 * TwoRoomGame. The window tests run inside Ui.Run and set the static Program.DATA before they make
 * a MainFrm. An Answerer fills in or closes each dialog a job opens, so the job can finish and the
 * test can read what was shown. UserFolderJobsTests points the per-user folder at a new temporary
 * one and restores the environment in Dispose.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Rags;
using Xunit;

namespace Rags.Tests
{
	/// <summary>
	/// The game-wide jobs of issue 5, on a game of two rooms (Hall, Cellar), two objects (Lamp in
	/// the Hall, Box) and a variable (Gold).
	/// </summary>
	public class GameJobsTests
	{
		/// <summary>
		/// Builds the shared fixture, and tests depend on its list positions and values. Hall is
		/// RoomList[0] and is the player's current room. Lamp is ObjectList[0], lies in the Hall
		/// and has a Colour of red. Box is ObjectList[1], a container with no location set. Gold is
		/// a number of 5 with a Unit of coins. For example, the replacement test turns
		/// "SetValue[Gold] coins" into "5 coins" through these values.
		/// </summary>
		internal static Game TwoRoomGame()
		{
			Game game = new Game();
			foreach (string name in new string[] { "Hall", "Cellar" })
			{
				Room room = new Room();
				room.Name = name;
				game.RoomList.Add(room);
			}
			Room hall = (Room)game.RoomList[0];
			game.ThePlayer.CurrentRoom = hall;
			GameObject lamp = new GameObject();
			lamp.name = "Lamp";
			lamp.preposition = "a";
			lamp.dWeight = 1.5;
			lamp.locationtype = GameObject.LocationType.LT_ROOM;
			// A room location is stored as the room's UniqueID string, not its name, and tests
			// compare it as a string.
			lamp.locationname = hall.UniqueID.ToString();
			lamp.CustomProperties.Add(new CustomProperty("Colour", "red"));
			GameObject box = new GameObject();
			box.name = "Box";
			box.description = "A box.";
			box.dWeight = 2;
			box.bContainer = true;
			game.ObjectList.Add(lamp);
			game.ObjectList.Add(box);
			GameVariable gold = new GameVariable("Gold");
			gold.vartype = GameVariable.VarType.VT_NUMBER;
			gold.dNumType = 5;
			gold.CustomProperties.Add(new CustomProperty("Unit", "coins"));
			game.VariableList.Add(gold);
			return game;
		}

		/// <summary>
		/// Sets only the type and second part of the command, so every other part keeps the Command
		/// constructor's value; UserFolderJobsTests forwards to this helper.
		/// </summary>
		internal static Command NewCommand(Command.CommandType type, string part2)
		{
			Command c = new Command();
			c.cmdtype = type;
			c.CommandPart2 = part2;
			return c;
		}

		/// <summary>
		/// Answers, from a timer of the modal loop, each window other than the main one that opens
		/// on this thread, once, and counts them.
		/// </summary>
		internal sealed class Answerer : IDisposable
		{
			/// <summary>
			/// A Windows Forms timer raises Tick on the thread that created it, through that
			/// thread's message loop. Ticks therefore keep coming while a modal dialog's own loop
			/// runs, but only if the Answerer is made on the UI thread before the dialog opens.
			/// </summary>
			private readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			/// <summary>
			/// Forms already handed to the callback. Keeping them here means a form that stays open
			/// over several ticks is answered once, and Count includes forms closed since.
			/// </summary>
			private readonly List<Form> seen = new List<Form>();

			public Answerer(Action<Form> answer)
			{
				// Every 50 ms, each visible form that is not a MainFrm and has not been seen goes
				// to the callback. The form list is copied with ToArray first because the callback
				// may close a form, which changes Application.OpenForms during the loop.
				timer.Interval = 50;
				timer.Tick += delegate
				{
					foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
					{
						if (!(f is MainFrm) && f.Visible && !seen.Contains(f))
						{
							seen.Add(f);
							answer(f);
						}
					}
				};
				timer.Start();
			}

			public int Count
			{
				get { return seen.Count; }
			}

			public void Dispose()
			{
				// Stops further ticks; the seen list is kept, so Count can still be read after
				// Dispose.
				timer.Dispose();
			}
		}

		/// <summary>The text of a message box (Mono's MessageBoxForm keeps it in a field).</summary>
		internal static string MessageText(Form box)
		{
			// Reads a private instance field by reflection, so it works only on a form whose type
			// declares msgbox_text.
			return (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
		}

		private static ToolStripMenuItem GameMenu(MainFrm frm, string text)
		{
			// The top menu entry is matched by its exact text, with the ampersand that marks the
			// access key, and then the entry under it. First throws if either is missing, which
			// fails the test.
			ToolStripMenuItem game = (ToolStripMenuItem)frm.MainMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == "&Game");
			return (ToolStripMenuItem)game.DropDownItems.Cast<ToolStripItem>().First(i => i.Text == text);
		}

		[Fact]
		public void GameMenuValidatesUpgradesRenamesAndRestoresDefaults()
		{
			// The jobs open modal dialogs and MainFrm needs a single-threaded apartment, so the
			// whole test body runs on the thread Ui.Run makes.
			Ui.Run(delegate
			{
				Program.DATA = TwoRoomGame();
				Room hall = (Room)Program.DATA.RoomList[0];
				Room cellar = (Room)Program.DATA.RoomList[1];
				// A new Room already holds at least one action, and the first is taken here.
				// Moving the unknown item Ghost gives Validate its one error. The move to the
				// Cellar by name is what Upgrade is expected to turn into the Cellar's ID.
				Action enter = (Action)hall.Actions[0];
				enter.PassCommands.Add(NewCommand(Command.CommandType.CT_MOVEITEMTOINV, "Ghost"));
				enter.PassCommands.Add(NewCommand(Command.CommandType.CT_MOVEPLAYER, "Cellar"));
				// Removing the last two exits leaves ten; Upgrade must restore twelve, with Out
				// last.
				hall.Exits.RemoveRange(10, 2);
				using (MainFrm frm = new MainFrm())
				{
					frm.Show();
					List<string> shown = new List<string>();
					// Answers for the name prompts in the order they open. The first Rename gets
					// the empty entry. The second Rename gets Ghost, then Lamp, which ends up as
					// the item named by the command.
					Queue<string> names = new Queue<string>(new string[] { "", "Ghost", "Lamp" });
					using (new Answerer(delegate(Form f)
					{
						GetNameFrm ask = f as GetNameFrm;
						if (ask != null)
						{
							// Once the queue is empty, any further prompt gets an empty entry
							// instead of an exception from Dequeue.
							ask.txtEntry.Text = names.Count > 0 ? names.Dequeue() : "";
							ask.AcceptButton.PerformClick();
							return;
						}
						// Any other window is treated as a message box: its text is recorded, then
						// it is closed so the job can go on.
						shown.Add(MessageText(f));
						f.Close();
					}))
					{
						// Each click returns only after its job ends, because the dialogs it opens
						// are answered by the timer inside their own modal loops. So the five jobs
						// run strictly in this order, and Validate sees the content before Upgrade
						// changes it.
						GameMenu(frm, "Validate").PerformClick();
						GameMenu(frm, "Upgrade old content").PerformClick();
						// An empty name to replace renames nothing; the second Rename… does.
						GameMenu(frm, "Rename…").PerformClick();
						GameMenu(frm, "Rename…").PerformClick();
						GameMenu(frm, "Restore quick-menu defaults").PerformClick();
					}

					// Validate's report comes first: a heading for the owning room, then the line
					// for the Ghost command.
					Assert.Equal("Validations for the room:Hall\r\nInvalid item specified in Move Item to Inventory command", shown[0]);
					Assert.Equal(12, hall.Exits.Count);
					Assert.Equal(Exit.Directions.Out, ((Exit)hall.Exits[11]).Direction);
					Assert.Equal(cellar.UniqueID.ToString(), ((Command)enter.PassCommands[1]).CommandPart2);
					Assert.Equal("Lamp", ((Command)enter.PassCommands[0]).CommandPart2);
					Assert.Equal("", ((Command)enter.PassCommands[0]).CommandPart3);
					// Only two message boxes appeared over the five jobs.
					Assert.Equal(2, shown.Count);
					// Restoring the defaults leaves nine quick-menu entries, and the tree node at
					// index 5 lists their names in this order.
					Assert.Equal(9, Program.DATA.QuickCommands.Count);
					TreeNode quick = frm.tvElements.Nodes[5];
					Assert.Equal(new string[] { "Examine", "Examine", "Examine", "Examine", "Open", "Wear", "Lock", "Take", "Take" },
						quick.Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray());
					// Unlock sets the item's lock state, as Lock does, to the state it names.
					Action unlock = (Action)((QuickMenuItem)Program.DATA.QuickCommands[6]).Actions[1];
					Assert.Equal("Unlock", unlock.name);
					Assert.Equal("Unlocked", ((Command)unlock.PassCommands[0]).CommandPart3);
				}
			});
		}

		[Fact]
		public void ValidationHeadsEachOwnerAndEachConditionThatReports()
		{
			Game game = TwoRoomGame();
			Action look = new Action();
			// The condition's first check names the unknown object Ghost. Its pass command moves
			// the real Lamp, so only the check reports.
			Condition cond = new Condition("HasGhost");
			((Check)cond.Checks[0]).ConditionStep2 = "Ghost";
			cond.PassCommands.Add(NewCommand(Command.CommandType.CT_MOVEITEMTOINV, "Lamp"));
			look.Conditions.Add(cond);
			((GameObject)game.ObjectList[1]).Actions.Add(look);
			// The same action is attached to Box and to the player, so the report has two
			// headings, each followed by the same condition line.
			game.ThePlayer.Actions.Add(look);

			string report = game.ValidateCommandsAndConditions();

			// Each condition entry begins with Environment.NewLine and ends with CRLF. A game with
			// nothing to report gives an empty string, with no heading at all.
			string expected = Environment.NewLine + "HasGhost:Object not found.\r\n";
			Assert.Equal("Validations for the Object:Box\r\n" + expected + "Validations for the player\r\n" + expected, report);
			Assert.Equal(string.Empty, TwoRoomGame().ValidateCommandsAndConditions());
		}

		[Fact]
		public void UpgradeResolvesNamesKeywordsAndOldLocations()
		{
			Game game = TwoRoomGame();
			Room hall = (Room)game.RoomList[0];
			GameObject lamp = (GameObject)game.ObjectList[0];
			GameObject box = (GameObject)game.ObjectList[1];
			// Lamp sits in an object named Box and Box in one named Nowhere. The upgrade turns the
			// known name into Box's identifier and clears the unknown one to LT_NULL.
			lamp.locationtype = GameObject.LocationType.LT_IN_OBJECT;
			lamp.locationname = "Box";
			box.locationtype = GameObject.LocationType.LT_IN_OBJECT;
			box.locationname = "Nowhere";
			Character guard = new Character("Guard");
			// The guard starts with no actions, so the list afterwards shows exactly what the
			// upgrade puts in front of the action added here.
			guard.Actions.Clear();
			game.CharacterList.Add(guard);
			Action use = new Action();
			Condition cond = new Condition();
			Check inroom = (Check)cond.Checks[0];
			inroom.CondType = Condition.ConditionType.CT_Item_In_Room;
			// The lower-case "lamp" must still resolve to the Lamp's identifier. The unknown room
			// name "Ghost Room" is left as written.
			inroom.ConditionStep2 = "lamp";
			inroom.ConditionStep3 = "Ghost Room";
			// SELF and VOID are keywords that the upgrade maps to GameObject.SelfObjectGuid and
			// Room.VoidRoomGuid; the name Box in part three becomes Box's identifier.
			Command toobj = NewCommand(Command.CommandType.CT_MOVEITEMTOOBJ, "SELF");
			toobj.CommandPart3 = "Box";
			cond.FailCommands.Add(toobj);
			use.Conditions.Add(cond);
			use.PassCommands.Add(NewCommand(Command.CommandType.CT_MOVEPLAYER, "VOID"));
			guard.Actions.Add(use);

			game.CorrectCommandAndConditions();

			Assert.Equal(box.UniqueIdentifier.ToString(), lamp.locationname);
			Assert.Equal(GameObject.LocationType.LT_NULL, box.locationtype);
			Assert.Equal(new string[] { "Created", "Moved", "Rags Action" }, guard.Actions.Cast<Action>().Select(a => a.name).ToArray());
			Assert.Equal(lamp.UniqueIdentifier.ToString(), inroom.ConditionStep2);
			Assert.Equal("Ghost Room", inroom.ConditionStep3);
			Assert.Equal(GameObject.SelfObjectGuid.ToString(), toobj.CommandPart2);
			Assert.Equal(box.UniqueIdentifier.ToString(), toobj.CommandPart3);
			Assert.Equal(Room.VoidRoomGuid.ToString(), ((Command)use.PassCommands[0]).CommandPart2);
			// The Hall already has all its exits, so none are added.
			Assert.Equal(12, hall.Exits.Count);
		}

		[Fact]
		public void RenameChangesWholeFieldsAtEveryDepthAndAnUnknownNameNothing()
		{
			Game game = TwoRoomGame();
			// A new Timer brings its own first action. The inner condition sits in the outer one's
			// pass commands, so the rename has to walk into conditions held in command lists.
			Timer clock = new Timer();
			game.TimerList.Add(clock);
			Action tick = (Action)clock.Actions[0];
			Condition outer = new Condition();
			Condition inner = new Condition();
			((Check)inner.Checks[0]).ConditionStep3 = "Lamp";
			// Part two holds exactly "Lamp", while the display text only contains it; the rename
			// replaces whole fields and leaves the object's own name unchanged.
			Command light = NewCommand(Command.CommandType.CT_DISPLAYTEXT, "Lamp");
			light.CommandText = "Light the Lamp";
			inner.FailCommands.Add(light);
			outer.PassCommands.Add(inner);
			tick.Conditions.Add(outer);

			// A name that no field holds changes nothing.
			game.RefactorObject("Nobody", "Torch");
			Assert.Equal("Lamp", ((Check)inner.Checks[0]).ConditionStep3);
			Assert.Equal("Lamp", light.CommandPart2);

			game.RefactorObject("Lamp", "Torch");
			Assert.Equal("Torch", ((Check)inner.Checks[0]).ConditionStep3);
			Assert.Equal("Torch", light.CommandPart2);
			Assert.Equal("Light the Lamp", light.CommandText);
			Assert.Equal("Lamp", ((GameObject)game.ObjectList[0]).name);
		}

		/// <summary>
		/// A token is SetValue with an optional keyword, then [name] or (name &amp; key]. The
		/// keyword and key match without regard to case. To pads Gold's 5 to the mask 000, giving
		/// 005. &amp; takes an index, or follows a string variable to the one it names: Pointer
		/// holds Gold, so the result is 5. From, of and Timer read custom properties. At and Every
		/// return indexes of matching elements. A whole array is written in a bracketed, quoted
		/// list. An unknown name gives nothing, and an expression such as Gold+1 stays as written.
		/// </summary>
		[Theory]
		[InlineData("Gold: SetValue[Gold] coins", "Gold: 5 coins")]
		[InlineData("SetValueTo(Gold & 000]", "005")]
		[InlineData("SetValue&(Names & 1]", "Ann")]
		[InlineData("SetValue&[Pointer]", "5")]
		[InlineData("SetValueFrom[Gold & Unit]", "coins")]
		[InlineData("SetValueAt(Names & ann]", "1")]
		[InlineData("SetValueEvery(Names & BOB]", "0,2")]
		[InlineData("setvalueof[Lamp & colour]", "red")]
		[InlineData("SetValueTimer[Clock & Hour] o'clock", "7 o'clock")]
		[InlineData("Names: SetValue[Names], SetValue[Nobody]!", "Names: [\"Bob\",\"Ann\",\"bob\"], !")]
		[InlineData("SetValue[Gold+1] SetValueTimer[Clock]", "SetValue[Gold+1] SetValueTimer[Clock]")]
		public void TextReplacementPutsEachTokensValueInPlace(string text, string expected)
		{
			Game game = TwoRoomGame();
			// Bob and bob both match BOB when case is ignored, so Every gives 0,2 while At for ann
			// gives 1.
			GameVariable names = new GameVariable("Names");
			names.vartype = GameVariable.VarType.VT_STRINGARRAY;
			names.VarArray.AddRange(new string[] { "Bob", "Ann", "bob" });
			game.VariableList.Add(names);
			GameVariable pointer = new GameVariable("Pointer");
			pointer.vartype = GameVariable.VarType.VT_STRING;
			pointer.sString = "Gold";
			game.VariableList.Add(pointer);
			Timer clock = new Timer();
			clock.Name = "Clock";
			clock.CustomProperties.Add(new CustomProperty("Hour", "7"));
			game.TimerList.Add(clock);

			Assert.Equal(expected, game.PerformTextReplacements(text, null));
		}

		[Fact]
		public void ValidateTextShowsEveryBadTagInOneMessage()
		{
			Ui.Run(delegate
			{
				Game game = TwoRoomGame();
				List<string> shown = new List<string>();
				using (Answerer boxes = new Answerer(delegate(Form f) { shown.Add(MessageText(f)); f.Close(); }))
				{
					// A well-formed tag raises no box. DoEvents lets the timer tick first, so a
					// box, had one opened, would already be recorded.
					game.ValidateText("You have {varGold// coins.");
					Application.DoEvents();
					Assert.Empty(shown);

					// One call gathers every fault into one message: x is not an integer index,
					// and there is no variable Nope.
					game.ValidateText("{varGold// and {varNope// and {varGold}x[] //");

					// The tags on the date variables When and Dates each give a date error, and
					// the expected message lists Dates before When.
					GameVariable when = new GameVariable("When");
					when.vartype = GameVariable.VarType.VT_DATETIME;
					GameVariable dates = new GameVariable("Dates");
					dates.vartype = GameVariable.VarType.VT_DATETIMEARRAY;
					dates.VarArray.Add(new ArrayList(new string[] { "soon", "later" }));
					game.VariableList.Add(when);
					game.VariableList.Add(dates);
					game.ValidateText("{varWhen.q// on {varDates}0[]1[ //");
				}
				// The answerer is disposed before this check, and the lists compare in order:
				// exactly two boxes appeared, one for each call that found faults.
				Assert.Equal(new string[] { "Errors detected during conversation validation:\n\nInvalid integer index [x]\n\nCould not find variable: Nope\n\n",
					"Errors detected during conversation validation:\n\nInvalid date or date format in: Dates\n\nInvalid date or date format in: When\n\n" }, shown);
			});
		}

		[Fact]
		public void HotKeysPutTheirCommandConditionOrActionOnTheClipboard()
		{
			Ui.Run(delegate
			{
				Game game = TwoRoomGame();
				// No hot key is assigned yet, so the slot copies nothing and returns false.
				Assert.False(game.SetClipboardData(0));
				Command c = NewCommand(Command.CommandType.CT_DISPLAYTEXT, "Hello");
				game.AssignHotKey(0, c);
				game.AssignHotKey(1, new Condition("Lit"));
				// Slot 2 holds a plain string, which copies nothing; slot 3 was never assigned.
				game.AssignHotKey(2, "text");

				Assert.True(game.SetClipboardData(0));
				// The command is on the clipboard under ActionControl's own format name; the
				// condition comes back as a Condition with its name kept.
				Assert.True(Clipboard.GetDataObject().GetDataPresent(ActionControl.CommandFormat.Name));
				Assert.True(game.SetClipboardData(1));
				Assert.Equal("Lit", ((Condition)Clipboard.GetDataObject().GetData(ActionControl.ConditionFormat.Name)).conditionname);
				Assert.False(game.SetClipboardData(2));
				Assert.False(game.SetClipboardData(3));
			});
		}

		[Fact]
		public void ModelHelpersFindMoveWeighAndDescribe()
		{
			Game game = TwoRoomGame();
			Room hall = (Room)game.RoomList[0];
			Room cellar = (Room)game.RoomList[1];
			GameObject lamp = (GameObject)game.ObjectList[0];
			GameObject box = (GameObject)game.ObjectList[1];
			// GetRoomByName takes its argument by ref and matches the name without regard to case.
			// GetObjectByName matches the identifier string, ignoring case, and not the name;
			// GetObjectByNameOld is the lookup by name.
			string cellarname = "CELLAR";
			Assert.Same(cellar, game.GetRoomByName(ref cellarname));
			Assert.Same(cellar, game.GetRoomByID(cellar.UniqueID));
			Assert.Same(lamp, game.GetObjectByName(lamp.UniqueIdentifier.ToString().ToUpper()));
			Assert.Null(game.GetObjectByName("Lamp"));
			Assert.Same(lamp, game.GetObjectByNameOld("lamp"));
			Assert.Null(game.GetTimerByName("Clock"));
			Assert.Equal(Exit.Directions.SouthWest, Exit.GetOppositeDir(Exit.Directions.NorthEast));
			Condition cond = new Condition();
			Command say = NewCommand(Command.CommandType.CT_DISPLAYTEXT, "Hi");
			say.CommandName = "Say";
			// Each command list mixes conditions with commands. The lookup by name skips the
			// conditions, ignores case and searches only its own list: the fail list holds no Say.
			cond.PassCommands.Add(new Condition("Lit"));
			cond.PassCommands.Add(say);
			cond.FailCommands.Add(new Condition("Lit"));
			Assert.Same(say, cond.GetPassCommandByName("say"));
			Assert.Null(cond.GetFailCommandByName("say"));

			// The Hall's Down exit is pointed at the Cellar first; MovePlayer then follows it and
			// sets CurrentRoom to that room.
			Exit down = hall.Exits.Cast<Exit>().First(e => e.Direction == Exit.Directions.Down);
			down.DestinationRoom = cellar.UniqueID.ToString();
			game.MovePlayer(Exit.Directions.Down);
			Assert.Same(cellar, game.ThePlayer.CurrentRoom);

			// Removing the Lamp from the Hall by name clears its location type to LT_NULL.
			game.RemoveRoomObject(hall.UniqueID, "Lamp");
			Assert.Equal(GameObject.LocationType.LT_NULL, lamp.locationtype);
			lamp.locationtype = GameObject.LocationType.LT_IN_OBJECT;
			lamp.locationname = box.UniqueIdentifier.ToString();
			// With the Lamp inside the Box by identifier, the Box's weight includes what it holds:
			// 2 + 1.5 = 3.5.
			Assert.Equal(3.5, game.GetItemWeight(box.UniqueIdentifier));

			ArrayList all = game.ObjectList;
			// Display writes the description, then a translated string, then a tab-surrounded
			// entry per item inside, built from preposition and name.
			Assert.Equal("A box." + game.trans(38592) + "\ta Lamp\t", box.Display(ref all));
			lamp.bOpenable = true;
			lamp.sdesc = "SetValue[Gold] lamps";
			// Openable items get "(closed)". ToString applies the text replacements to sdesc, so
			// Gold becomes 5, while GetDisplayString puts the preposition before the raw sdesc.
			Assert.Equal("In the 5 lamps (closed)", lamp.ToString());
			Assert.Equal("a SetValue[Gold] lamps (closed)", lamp.GetDisplayString());
		}

		[Fact]
		public void MathEvalEvaluatesThroughTheScriptEngine()
		{
			// The result comes back through the ref argument. Valid arithmetic gives a number, and
			// precedence holds: 2+3*4 is 14. Blank input gives -1, "null" gives the string Error,
			// and a syntax error such as "2+" gives some string.
			object result = null;
			MathEval.EvaluateString(ref result, "2+3*4");
			Assert.Equal(14.0, Convert.ToDouble(result));
			MathEval.EvaluateString(ref result, "  ");
			Assert.Equal(-1, result);
			MathEval.EvaluateString(ref result, "null");
			Assert.Equal("Error", result);
			MathEval.EvaluateString(ref result, "2+");
			Assert.IsType<string>(result);
			MathEval.EvaluateString(ref result, "!1+1");
			Assert.Equal(2.0, Convert.ToDouble(result));
			// Close followed by Initialize starts the engine again, and it evaluates as before.
			MathEval.Close();
			MathEval.Initialize();
			MathEval.EvaluateString(ref result, "3*3");
			Assert.Equal(9.0, Convert.ToDouble(result));
		}
	}

	/// <summary>
	/// Tests in this collection never run alongside others, since they change a process-wide
	/// environment variable.
	/// </summary>
	[CollectionDefinition("User folder", DisableParallelization = true)]
	public class UserFolderCollection
	{
	}

	/// <summary>
	/// The jobs that read the per-user folder, run alone with that folder pointed at a new
	/// temporary one.
	/// </summary>
	[Collection("User folder")]
	public class UserFolderJobsTests : IDisposable
	{
		/// <summary>
		/// A fresh name per test class instance, and xUnit makes one instance per test, so each
		/// test gets its own empty folder.
		/// </summary>
		private readonly string folder = Path.Combine(Path.GetTempPath(), "ragsjobs-" + Guid.NewGuid().ToString("N"));
		/// <summary>
		/// The value before the test, restored in Dispose; if it was null, setting it back removes
		/// the variable.
		/// </summary>
		private readonly string saved = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");

		public UserFolderJobsTests()
		{
			Directory.CreateDirectory(folder);
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", folder);
			// Ensures the runtime now takes ApplicationData from XDG_CONFIG_HOME, so the jobs
			// below really use the temporary folder; where it does not, the constructor fails at
			// once.
			Assert.Equal(folder, Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
		}

		public void Dispose()
		{
			Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", saved);
			// Deletes the folder recursively, with the files the jobs wrote there.
			Directory.Delete(folder, true);
		}

		[Fact]
		public void PickersNameEveryTypeAndLeaveOutWhatTheConfigurationForbids()
		{
			Ui.Run(delegate
			{
				ComboBox all = new ComboBox();
				// Passing true makes the picker consult the configuration. The first call writes
				// AdvConfig.xml under Advantage in the user folder. With nothing forbidden, both
				// pickers hold the same count.
				Command.PopulateComboWithCommands(all, false);
				ComboBox cb = new ComboBox();
				Command.PopulateComboWithCommands(cb, true);
				Assert.True(File.Exists(Path.Combine(folder, "Advantage", "AdvConfig.xml")));
				Assert.Equal(all.Items.Count, cb.Items.Count);
				Assert.Equal("End Game", Command.GetCommandName(Command.CommandType.CT_ENDGAME));
				Assert.Equal(string.Empty, Command.GetCommandName(Command.CommandType.CT_UNINITIALIZED));
				Assert.Equal("Item In Room", Condition.GetConditionName(Condition.ConditionType.CT_Item_In_Room));
				TreeView tv = new TreeView();
				Command.PopulateTreeViewWithCommands(tv);
				Assert.Equal(Command.CommandType.CT_SETVARIABLE, tv.Nodes.Cast<TreeNode>().Last().Nodes[1].Tag);
				Command c = NewCommand(Command.CommandType.CT_DISPLAYTEXT, "say");
				// ContainsValue matches a command part without regard to case; a condition's own
				// name is not among the values it searches.
				Assert.True(c.ContainsValue("SAY"));
				Assert.False(new Condition("Lit").ContainsValue("lit"));

				// Forbids End Game among commands and Loop While among conditions; the comment
				// node sits among the forbidden conditions too.
				File.WriteAllText(Path.Combine(folder, "Advantage", "AdvConfig.xml"),
					"<advcfg><editeroptions><forbidden><command><c name=\"End Game\"/></command>" +
					"<condition><c name=\"Loop While\"/><!-- none --></condition></forbidden></editeroptions></advcfg>");
				Command.PopulateComboWithCommands(cb, true);
				// The configured picker is one item short, and the missing item is End Game.
				Assert.Equal(all.Items.Count - 1, cb.Items.Count);
				Assert.DoesNotContain(cb.Items.Cast<CommandConditionComboItem>(), i => i.ctindex == Command.CommandType.CT_ENDGAME);
				// GetCommandItem still finds the forbidden command, and the combo then holds the
				// full count again.
				Assert.Equal("End Game", Command.GetCommandItem(cb, Command.CommandType.CT_ENDGAME).Name);
				Assert.Equal(all.Items.Count, cb.Items.Count);
				Condition.PopulateComboWithConditions(cb, true);
				// After Loop While is left out, 31 conditions remain, yet GetConditionItem still
				// returns it by type.
				Assert.Equal(31, cb.Items.Count);
				Assert.Equal("Loop While", Condition.GetConditionItem(cb, Condition.ConditionType.CT_Loop_While).Name);
			});
		}

		private static Command NewCommand(Command.CommandType type, string part2)
		{
			return GameJobsTests.NewCommand(type, part2);
		}

		[Fact]
		public void LicenceCheckRefusesNoRecordAnotherMachinesRecordAndAnUnreadableOne()
		{
			// The record lives at RAGS/UnLock2.act under the user folder. Without it the check
			// refuses and the key is empty.
			string record = Path.Combine(folder, "RAGS", "UnLock2.act");
			Assert.False(LockData.IsLicensed(false, string.Empty));
			Assert.Equal(string.Empty, LockData.GetKey());

			// A record for another machine id is serialized with BinaryFormatter and encrypted
			// into the file, with LockData.GetMacAddress passed as the third argument. Its
			// nickname reads back, but the check refuses.
			LockData other = new LockData();
			other.id = "another machine";
			other.nickname = "Other";
			other.VersionNumber = Game.ObjectVersionNumber;
			MemoryStream ms = new MemoryStream();
			new BinaryFormatter().Serialize(ms, other);
			ms.Seek(0, SeekOrigin.Begin);
			EncDec.Encrypt(ms, record, LockData.GetMacAddress());
			Assert.Equal("Other", LockData.GetNickName());
			Assert.False(LockData.IsLicensed(false, string.Empty));

			// After unreadable content replaces the record, the check refuses, nickname and email
			// read as empty, and the expiration date is within a minute of now.
			File.WriteAllText(record, "This is no encrypted record....");
			Assert.False(LockData.IsLicensed(false, string.Empty));
			Assert.Equal(string.Empty, LockData.GetNickName());
			Assert.Equal(string.Empty, LockData.GetEmail());
			Assert.True(DateTime.Now - DateTime.Parse(LockData.GetExpirationDate()) < TimeSpan.FromMinutes(1));
		}
	}
}
