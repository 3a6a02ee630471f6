/*
 * Drives MainFrm's room map and its description pane, and checks TextHandlers.ScaleToFit. Each
 * window test runs on an STA thread through Ui.Run, with Program.DATA set before the window is
 * made. Rooms are joined by setting an exit's destination to the target's UniqueID string. ShowMap
 * selects the map tab, lets it lay out and repaint, checks the group names in the map's combo box
 * and returns the private RoomGroups list for inspection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Rags;
using Xunit;

namespace Rags.Tests
{
	public class MapAndTextTests
	{
		private static Room AddRoom(Game game, string name)
		{
			Room room = new Room();
			room.Name = name;
			game.RoomList.Add(room);
			return room;
		}

		private static void Join(Room from, Exit.Directions direction, Room to)
		{
			// Sets the destination of every exit in that direction but does not mark it active,
			// unlike SetExit in the XML tests.
			foreach (Exit exit in from.Exits)
			{
				if (exit.Direction == direction)
				{
					exit.DestinationRoom = to.UniqueID.ToString();
				}
			}
		}

		/// <summary>
		/// Shows the main window on Program.DATA with the Map tab chosen and returns the map's groups;
		/// the names in the map's group list come after the layout is done.
		/// </summary>
		private static ArrayList ShowMap(MainFrm frm, params string[] names)
		{
			frm.Show();
			// The map tab is the map control's parent page. Choosing it and pumping messages lets
			// the control do its layout before Refresh repaints it, and the combo box is only
			// filled after that.
			frm.tabWork.SelectedTab = (TabPage)frm.mapRooms.Parent;
			Application.DoEvents();
			frm.mapRooms.Refresh();
			ComboBox list = (ComboBox)frm.mapRooms.Controls.Find("comboBox1", true)[0];
			Assert.Equal(names, new ArrayList(list.Items).ToArray());
			// RoomGroups is a private field of MapCntrl, so it is read by reflection.
			FieldInfo groups = typeof(MapCntrl).GetField("RoomGroups", BindingFlags.NonPublic | BindingFlags.Instance);
			return (ArrayList)groups.GetValue(frm.mapRooms);
		}

		[Fact]
		public void FourRoomsInASquareAndOneUpstairsMapAsTwoGroups()
		{
			Ui.Run(delegate
			{
				Game game = new Game();
				Room hall = AddRoom(game, "Hall");
				Room library = AddRoom(game, "Library");
				Room kitchen = AddRoom(game, "Kitchen");
				Room garden = AddRoom(game, "Garden");
				Room attic = AddRoom(game, "Attic");
				Join(hall, Exit.Directions.East, library);
				Join(library, Exit.Directions.West, hall);
				Join(library, Exit.Directions.South, kitchen);
				Join(kitchen, Exit.Directions.North, library);
				Join(kitchen, Exit.Directions.West, garden);
				Join(garden, Exit.Directions.East, kitchen);
				Join(garden, Exit.Directions.North, hall);
				Join(hall, Exit.Directions.South, garden);
				Join(hall, Exit.Directions.Up, attic);
				Join(attic, Exit.Directions.Down, hall);
				game.ThePlayer.StartingRoom = hall;
				Program.DATA = game;

				using (MainFrm frm = new MainFrm())
				{
					// The compass exits tie the four rooms into the group Main. The Hall's Up exit
					// starts a second group, named after the direction and its room.
					ArrayList groups = ShowMap(frm, "Main", "Up: Attic");
					RoomGroup main = (RoomGroup)groups[0];
					RoomGroup upstairs = (RoomGroup)groups[1];
					Assert.Equal(4, main.DrawRooms.Count);
					List<Point> positions = new List<Point>();
					foreach (RoomData rd in main.DrawRooms)
					{
						// Every room of the square gets its own position; none overlap.
						Assert.DoesNotContain(rd.pos, positions);
						positions.Add(rd.pos);
					}
					Assert.Single(upstairs.DrawRooms);
					Assert.Same(attic, ((RoomData)upstairs.DrawRooms[0]).TheRoom);
				}
			});
		}

		[Fact]
		public void ARoomWhoseExitsLeadNowhereMapsAlone()
		{
			Ui.Run(delegate
			{
				Game game = new Game();
				Room cell = AddRoom(game, "Cell");
				game.ThePlayer.StartingRoom = cell;
				Program.DATA = game;

				using (MainFrm frm = new MainFrm())
				{
					ArrayList groups = ShowMap(frm, "Main");
					Assert.Single(((RoomGroup)groups[0]).DrawRooms);
					Control panel = frm.mapRooms.Controls.Find("panel1", true)[0];
					// A room whose exits lead nowhere still gets a group of its own, and the
					// drawing panel is 120 by 120.
					Assert.Equal(new Size(120, 120), panel.Size);
				}
			});
		}

		[Fact]
		public void RoomsPushedAsideByALaterExitStayInsideTheMap()
		{
			Ui.Run(delegate
			{
				// Echo, west of Delta, takes Bravo's place, so Alpha and Bravo move a step west
				// after Bravo has been laid out.
				Game game = new Game();
				Room alpha = AddRoom(game, "Alpha");
				Room bravo = AddRoom(game, "Bravo");
				Room charlie = AddRoom(game, "Charlie");
				Room delta = AddRoom(game, "Delta");
				Room echo = AddRoom(game, "Echo");
				Join(alpha, Exit.Directions.North, bravo);
				Join(alpha, Exit.Directions.East, charlie);
				Join(charlie, Exit.Directions.North, delta);
				Join(delta, Exit.Directions.West, echo);
				game.ThePlayer.StartingRoom = alpha;
				Program.DATA = game;

				using (MainFrm frm = new MainFrm())
				{
					RoomGroup main = (RoomGroup)ShowMap(frm, "Main")[0];
					Assert.Equal(5, main.DrawRooms.Count);
					foreach (RoomData rd in main.DrawRooms)
					{
						// Echo's arrival shifts Alpha and Bravo west after Bravo is laid out. Even
						// so, every position stays between 0 and 100 short of the group's maxx and
						// maxy.
						Assert.InRange(rd.pos.X, 0, main.maxx - 100);
						Assert.InRange(rd.pos.Y, 0, main.maxy - 100);
					}
					Assert.Equal(new Size(360, 240), frm.mapRooms.Controls.Find("panel1", true)[0].Size);
				}
			});
		}

		[Fact]
		public void PickingAnElementShowsItsDescriptionAfterTheTextReplacements()
		{
			Ui.Run(delegate
			{
				Game game = new Game();
				game.ThePlayer.Description = "A tall adventurer.";
				Room vault = AddRoom(game, "Vault");
				vault.Description = "You have SetValue[Gold] coins.";
				GameVariable gold = new GameVariable("Gold");
				gold.vartype = GameVariable.VarType.VT_STRING;
				gold.sString = "twelve";
				game.VariableList.Add(gold);
				Program.DATA = game;

				using (MainFrm frm = new MainFrm())
				{
					frm.Show();
					// Node 0 of the tree is the player, and node 1 holds the rooms. Choosing the
					// Vault shows its description with SetValue[Gold] replaced by the string
					// twelve.
					frm.tvElements.SelectedNode = frm.tvElements.Nodes[0];
					Assert.Equal("A tall adventurer.", frm.rtDescription.Text);
					frm.tvElements.SelectedNode = frm.tvElements.Nodes[1].Nodes[0];
					Assert.Equal("You have twelve coins.", frm.rtDescription.Text);
				}
			});
		}

		[Fact]
		public void ScaleToFitKeepsTheImagesShapeAndCentresIt()
		{
			using (Bitmap wide = new Bitmap(100, 50))
			{
				// A 100x50 image in a 200x200 box scales by 2 to 200x100 and is centred at y =
				// (200-100)/2 = 50. In a 300x100 box at (10,10), the height limits it to 200x100,
				// centred at x = 10 + (300-200)/2 = 60.
				Assert.Equal(new Rectangle(0, 50, 200, 100), TextHandlers.ScaleToFit(new Rectangle(0, 0, 200, 200), wide));
				Assert.Equal(new Rectangle(60, 10, 200, 100), TextHandlers.ScaleToFit(new Rectangle(10, 10, 300, 100), wide));
			}
		}
	}
}
