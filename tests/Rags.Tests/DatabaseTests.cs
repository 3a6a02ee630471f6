/*
 * Exercises the game's SQL Server Compact database against a fresh file in the temp folder for
 * each test: creating it, reading it into a Game, saving a Game into it, looking up stored
 * pictures, and adding a missing column on open. Each test instance owns one random .sdf path.
 * Dispose closes the shared static Game.TheCon before deleting that file, so the file is released
 * first. Rows are seeded and checked with the Sql and Row helpers on the connection that
 * Game.GetDBConnection returns after CreateDatabase. Loads and saves started through a Game
 * instance run on a worker thread, so those tests wait for the wait dialog to close before
 * asserting.
 */
using System;
using System.Data.SqlServerCe;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Rags;
using Xunit;

namespace Rags.Tests
{
	public class DatabaseTests : IDisposable
	{
		/// <summary>
		/// A new Guid per test class instance keeps parallel or leftover runs from sharing a
		/// database file.
		/// </summary>
		private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".sdf");

		public void Dispose()
		{
			// TheCon is static and shared by every Game. It is closed here even if a test failed
			// midway, so the next test's file is not held open.
			if (Game.TheCon != null)
				Game.TheCon.Close();
			File.Delete(path);
		}

		private static void Sql(string text, params object[] values)
		{
			// Parameters are bound by position: the first value becomes @p0, the second @p1, and
			// so on. The text must use those names in that order.
			SqlCeCommand cmd = new SqlCeCommand(text, Game.GetDBConnection());
			for (int i = 0; i < values.Length; i++)
				cmd.Parameters.AddWithValue("@p" + i, values[i]);
			cmd.ExecuteNonQuery();
		}

		private static SqlCeDataReader Row(string text, params object[] values)
		{
			SqlCeCommand cmd = new SqlCeCommand(text, Game.GetDBConnection());
			for (int i = 0; i < values.Length; i++)
				cmd.Parameters.AddWithValue("@p" + i, values[i]);
			// The reader is left positioned on the first row, so callers can index columns
			// directly. A query with no rows fails the test with the SQL text as the message.
			SqlCeDataReader r = cmd.ExecuteReader();
			Assert.True(r.Read(), text);
			return r;
		}

		private static int ColumnCount(string table, string column)
		{
			// Table and column names are pasted into the query text rather than bound. The result
			// is 1 when the column exists and 0 when it does not.
			return Row("select Count(*) from information_Schema.columns where table_name = '" + table + "' and column_name = '" + column + "'").GetInt32(0);
		}

		// The load and the save run on a worker thread; the game's timer closes the wait dialog when
		// the worker is done.
		private static void WaitForTheWaitDialog()
		{
			// Thirty seconds is the upper bound. Each pass pumps messages with DoEvents so the
			// game's timer can fire and close the dialog, then sleeps 20 ms.
			DateTime end = DateTime.Now.AddSeconds(30);
			while (Application.OpenForms.OfType<WaitDlg>().Any())
			{
				Assert.True(DateTime.Now < end, "the wait dialog did not close");
				Application.DoEvents();
				Thread.Sleep(20);
			}
		}

		[Fact]
		public void NewGameMakesAFileWithTheTablesOpenAndSaveUse()
		{
			// CreateDatabase also records the path in the static Game.DBName, which the assertion
			// below checks.
			new Game().CreateDatabase(path);

			Assert.True(File.Exists(path));
			Assert.Equal(path, Game.DBName);
			// Every column the upgrade checks is there already, so opening adds none.
			Assert.Equal(1, ColumnCount("tblGeneral", "ObjectVersionNumber"));
			Assert.Equal(1, ColumnCount("tblObject", "Price"));
			Assert.Equal(1, ColumnCount("tblCharacter", "PuzzlesSolved"));
			// The static thread bodies are called directly here, so loading and then saving run
			// synchronously on the test thread, with no wait dialog.
			Game.ThrdLoadData(new Game());
			Game.ThrdUpdateDatabase(new Game());
			Assert.True(File.Exists(path));
			// After the save, the Game table holds one row and PlayerActions three.
			Assert.Equal(1, Row("select Count(*) from Game").GetInt32(0));
			Assert.Equal(3, Row("select Count(*) from PlayerActions").GetInt32(0));
		}

		[Fact]
		public void OpenReadsRoomsObjectsPlayerCharacterAndVariable()
		{
			new Game().CreateDatabase(path);
			// Rooms are keyed by GUID strings, and exits, the player and characters refer to rooms
			// by these strings.
			string hall = Guid.NewGuid().ToString(), cellar = Guid.NewGuid().ToString();
			Sql("INSERT INTO tblRoom (UniqueID, Name, bEnterFirstTime, bLeaveFirstTime) VALUES (@p0, 'Hall', 0, 0)", hall);
			Sql("INSERT INTO tblRoom (UniqueID, Name, bEnterFirstTime, bLeaveFirstTime) VALUES (@p0, 'Cellar', 0, 0)", cellar);
			// Hall's exit uses direction code 6 and leads to Cellar; the assertions below expect
			// it to read back as Down. Cellar's exit uses code 5 and leads back to Hall.
			Sql("INSERT INTO Exits (RoomID, direction, active, destinationroom) VALUES (@p0, 6, 1, @p1)", hall, cellar);
			Sql("INSERT INTO Exits (RoomID, direction, active, destinationroom) VALUES (@p0, 5, 1, @p1)", cellar, hall);
			// One statement serves both objects. @p2 is bCarryable, @p3 is bContainer and @p4 is
			// dWeight; locationtype 3 is expected to read back as LT_ROOM.
			string objectSql = "INSERT INTO tblObject (UniqueIdentifier, name, locationname, locationtype, bCarryable, bWearable, bOpenable, bLockable, bEnterable, bReadable, bContainer, dWeight, bWorn, bRead, bLocked, bOpen, bEntered, bVisible, bEnterFirstTime, bLeaveFirstTime) VALUES (@p0, @p1, 'Hall', 3, @p2, 0, 0, 0, 0, 0, @p3, @p4, 0, 0, 0, 0, 0, 1, 0, 0)";
			Sql(objectSql, Guid.NewGuid().ToString(), "Lamp", true, false, 2.5);
			Sql(objectSql, Guid.NewGuid().ToString(), "Chest", false, true, 40.0);
			// Gender 1 is expected to read back as Female. The start and current location IDs
			// should be turned into the Room objects themselves, which the Assert.Same checks
			// below verify.
			Sql("INSERT INTO tblPlayer (Name, Gender, PromptForName, PromptForGender, EnforceWeight, WeightLimit, StartLocationID, CurrentLocationID) VALUES ('Ann', 1, 0, 0, 1, 10.5, @p0, @p1)", hall, cellar);
			Sql("INSERT INTO tblCharacter (Charname, CharGender, CurrentRoom, AllowInventoryInteraction, EnterFirstTime, LeaveFirstTime) VALUES ('Bob', 0, @p0, 1, 0, 0)", cellar);
			Sql("INSERT INTO CharacterActions (CharacterName, Name, xmlData) VALUES ('Bob', 'Talk', '<action><name>Talk</name></action>')");
			Sql("INSERT INTO tblVariable (name, dNumType, bEnforceRestrictions, dtDateTime, vartype) VALUES ('score', 7, 0, '2020-01-02 03:04:05', 1)");

			Game game = null;
			Ui.Run(delegate
			{
				// The constructor that takes a path starts the load, so the wait must happen
				// inside the same delegate before the lists are read.
				game = new Game(path);
				WaitForTheWaitDialog();
			});

			Assert.Equal(new[] { "Hall", "Cellar" }, game.RoomList.Cast<Room>().Select(r => r.Name));
			Exit down = (Exit)((Room)game.RoomList[0]).Exits[0];
			Assert.Equal(Exit.Directions.Down, down.Direction);
			Assert.True(down.bActive);
			Assert.Equal(cellar, down.DestinationRoom);
			GameObject lamp = (GameObject)game.ObjectList[0], chest = (GameObject)game.ObjectList[1];
			Assert.Equal("Lamp", lamp.name);
			Assert.True(lamp.bCarryable);
			Assert.Equal(2.5, lamp.dWeight);
			Assert.Equal(GameObject.LocationType.LT_ROOM, lamp.locationtype);
			Assert.True(chest.bContainer);
			Assert.Equal("Ann", game.ThePlayer.Name);
			Assert.Equal(Player.Gender.Female, game.ThePlayer.PlayerGender);
			// Assert.Same proves the loader resolved the stored ID to the instance already in
			// RoomList, not to a copy.
			Assert.Same(game.RoomList[0], game.ThePlayer.StartingRoom);
			Assert.Same(game.RoomList[1], game.ThePlayer.CurrentRoom);
			Character bob = (Character)game.CharacterList.Cast<Character>().Single();
			// A character's room stays the stored ID string, unlike the player's, which is
			// resolved to a Room.
			Assert.Equal(cellar, bob.CurrentRoom);
			Assert.Equal("Talk", ((Action)bob.Actions[0]).name);
			GameVariable score = (GameVariable)game.VariableList[0];
			Assert.Equal("score", score.varname);
			Assert.Equal(7.0, score.dNumType);
			Assert.Equal(new DateTime(2020, 1, 2, 3, 4, 5), score.dtDateTime);
		}

		[Fact]
		public void SaveWritesRoomsObjectsAndThePlayerAndLeavesTheFileAtItsPath()
		{
			Game game = new Game();
			game.CreateDatabase(path);
			game.Title = "Quest";
			Room hall = new Room(), cellar = new Room();
			hall.Name = "Hall";
			cellar.Name = "Cellar";
			((Exit)hall.Exits[0]).bActive = true;
			((Exit)hall.Exits[0]).DestinationRoom = cellar.UniqueID.ToString();
			game.RoomList.Add(hall);
			game.RoomList.Add(cellar);
			GameObject lamp = new GameObject(), chest = new GameObject();
			lamp.name = "Lamp";
			chest.name = "Chest";
			game.ObjectList.Add(lamp);
			game.ObjectList.Add(chest);
			game.ThePlayer.Name = "Ann";
			game.ThePlayer.CurrentRoom = hall;
			// Its actions are written through the statement that names @actionName, and the value
			// of a property it has a row for through the one that names @pname.
			Character bob = new Character("Bob");
			bob.CustomProperties.Add(new CustomProperty("Mood", "angry"));
			game.CharacterList.Add(bob);
			Sql("INSERT INTO CustomProperties (CharacterName, Name, Value) VALUES ('Bob', 'Mood', 'calm')");

			Ui.Run(delegate
			{
				game.UpdateDatabase();
				WaitForTheWaitDialog();
			});

			Assert.True(File.Exists(path));
			// The save must leave no .temp file beside the database once it is done.
			Assert.False(File.Exists(path + ".temp"));
			Assert.Equal("Quest", Row("select Title from Game where GameKey = 1")["Title"]);
			// The save writes into Rooms, GameObject and PlayerInfo, not the tblRoom, tblObject
			// and tblPlayer tables that the open test seeds. Two rooms produce 24 exit rows.
			Assert.Equal(2, Row("select Count(*) from Rooms").GetInt32(0));
			Assert.Equal(24, Row("select Count(*) from Exits").GetInt32(0));
			SqlCeDataReader exit = Row("select * from Exits where RoomID = @p0 and Direction = 1", hall.UniqueID.ToString());
			Assert.Equal(true, exit["bActive"]);
			Assert.Equal(cellar.UniqueID.ToString(), exit["DestinationRoom"]);
			Assert.Equal(2, Row("select Count(*) from GameObject where name in ('Lamp', 'Chest')").GetInt32(0));
			SqlCeDataReader player = Row("select * from PlayerInfo");
			Assert.Equal("Ann", player["Name"]);
			Assert.Equal(hall.UniqueID.ToString(), player["CurrentRoom"]);
			Assert.Equal("angry", Row("select Value from CustomProperties where CharacterName = 'Bob' and Name = 'Mood'")["Value"]);
		}

		[Fact]
		public void PictureLookUpReturnsTheStoredImage()
		{
			Game game = new Game();
			game.CreateDatabase(path);
			MemoryStream png = new MemoryStream();
			// A real 3×2 PNG, so the lookup can decode it and the size check can prove the bytes
			// round-tripped.
			new Bitmap(3, 2).Save(png, ImageFormat.Png);
			Sql("INSERT INTO Images (ImageName, Image) VALUES ('Door.png', @p0)", png.ToArray());
			GamePicture door = new GamePicture();
			door.TheName = "Door.png";
			game.PictureList.Add(door);

			// The name match ignores case: "door.PNG" finds the picture stored as "Door.png". A
			// name with no entry in PictureList gives null.
			Image image = Assert.IsAssignableFrom<Image>(game.GetPictureByName("door.PNG"));
			Assert.Equal(new Size(3, 2), image.Size);
			Assert.Null(game.GetPictureByName("window.png"));

			// Bytes that are no image go to a file in the temp folder, under a second name when the
			// first is taken.
			string tune = Guid.NewGuid() + ".mid";
			Sql("INSERT INTO Images (ImageName, Image) VALUES (@p0, @p1)", tune, new byte[] { 77, 84, 104, 100 });
			GamePicture music = new GamePicture();
			music.TheName = tune;
			game.PictureList.Add(music);
			// A directory with the file's own name is created in the temp folder, so the first
			// file name is taken and the lookup must use its second name.
			Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), tune));
			try
			{
				// For bytes that do not decode as an image, the lookup returns the path of the
				// written file as a string instead of an Image.
				string written = Assert.IsType<string>(game.GetPictureByName(tune));
				Assert.Equal(new byte[] { 77, 84, 104, 100 }, File.ReadAllBytes(written));
				File.Delete(written);
			}
			finally
			{
				// Runs even if the lookup fails, so the blocking directory does not stay behind in
				// the temp folder.
				Directory.Delete(Path.Combine(Path.GetTempPath(), tune));
			}
		}

		[Fact]
		public void OpeningAFileThatLacksACheckedColumnAddsIt()
		{
			new Game().CreateDatabase(path);
			// Price is one of the columns that opening checks, and it must be gone before the load
			// for the test to mean anything.
			Sql("ALTER TABLE tblObject DROP COLUMN Price");
			Assert.Equal(0, ColumnCount("tblObject", "Price"));

			Game.ThrdLoadData(new Game());

			Assert.Equal(1, ColumnCount("tblObject", "Price"));
		}
	}
}
