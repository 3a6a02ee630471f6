/*
 * Round-trips a small game through the XML export and import and through BinaryFormatter, and
 * compares the copy with the original. MakeGame builds the game and AssertSameGame checks it using
 * the original's room IDs and list positions, so the two must change together. XML import merges
 * into an existing game and keeps what the file leaves out. The binary tests also check the static
 * version number that reading sets.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Xml;
using Rags;
using Xunit;

namespace Rags.Tests
{
	public class XmlAndBinaryTests
	{
		/// <summary>
		/// Two rooms joined by exits, the hall alone with a custom property, a chest in the hall
		/// with a coin inside it, a guard with a custom property, a number and a string array, and
		/// the player starting in the hall.
		/// </summary>
		private static Game MakeGame()
		{
			Game game = new Game();
			// The ampersand and angle brackets must be escaped on export, or LoadXml fails on the
			// output.
			game.Title = "Salt & <pepper>";
			Room hall = new Room();
			hall.Name = "Hall";
			hall.CustomProperties.Add(new CustomProperty("Light", "bright"));
			Room cellar = new Room();
			cellar.Name = "Cellar";
			// SetExit marks the exit active as well as setting its destination, because
			// AssertSameGame checks bActive.
			SetExit(hall, Exit.Directions.Down, cellar);
			SetExit(cellar, Exit.Directions.Up, hall);
			game.RoomList.Add(hall);
			game.RoomList.Add(cellar);

			GameObject chest = new GameObject();
			chest.name = "Chest";
			chest.locationtype = GameObject.LocationType.LT_ROOM;
			chest.locationname = hall.UniqueID.ToString();
			GameObject coin = new GameObject();
			coin.name = "Coin";
			coin.locationtype = GameObject.LocationType.LT_IN_OBJECT;
			// The coin's location is the chest's UniqueIdentifier string, so the identifier must
			// survive the round trip for the link to hold.
			coin.locationname = chest.UniqueIdentifier.ToString();
			game.ObjectList.Add(chest);
			game.ObjectList.Add(coin);

			Character guard = new Character("Guard");
			guard.CurrentRoom = cellar.UniqueID.ToString();
			guard.CustomProperties.Add(new CustomProperty("Mood", "calm"));
			game.CharacterList.Add(guard);

			GameVariable score = new GameVariable("Score");
			score.vartype = GameVariable.VarType.VT_NUMBER;
			score.dNumType = 7;
			GameVariable names = new GameVariable("Names");
			names.vartype = GameVariable.VarType.VT_STRINGARRAY;
			names.VarArray.Add("Ann");
			names.VarArray.Add("Bob");
			game.VariableList.Add(score);
			game.VariableList.Add(names);

			game.ThePlayer.Name = "Hero";
			game.ThePlayer.StartingRoom = hall;
			return game;
		}

		private static void SetExit(Room from, Exit.Directions dir, Room to)
		{
			foreach (Exit exit in from.Exits)
			{
				if (exit.Direction == dir)
				{
					exit.bActive = true;
					exit.DestinationRoom = to.UniqueID.ToString();
				}
			}
		}

		private static Exit GetExit(Room from, Exit.Directions dir)
		{
			foreach (Exit exit in from.Exits)
			{
				if (exit.Direction == dir)
					return exit;
			}
			return null;
		}

		private static void AssertSameGame(Game made, Game read)
		{
			// The copy's rooms are looked up by the original IDs, so IDs must be kept, not just
			// names.
			Room hall = (Room)made.RoomList[0], cellar = (Room)made.RoomList[1];
			Assert.Equal(made.Title, read.Title);
			Room readhall = read.GetRoomByID(hall.UniqueID);
			Room readcellar = read.GetRoomByID(cellar.UniqueID);
			Assert.Equal(2, read.RoomList.Count);
			Assert.Equal("Hall", readhall.Name);
			Assert.Equal("Cellar", readcellar.Name);
			Assert.True(GetExit(readhall, Exit.Directions.Down).bActive);
			Assert.Equal(cellar.UniqueID.ToString(), GetExit(readhall, Exit.Directions.Down).DestinationRoom);
			Assert.Equal(hall.UniqueID.ToString(), GetExit(readcellar, Exit.Directions.Up).DestinationRoom);
			// An exit that was never set stays inactive after reading.
			Assert.False(GetExit(readhall, Exit.Directions.North).bActive);
			CustomProperty light = (CustomProperty)Assert.Single(readhall.CustomProperties);
			Assert.Equal("Light", light.Name);
			Assert.Equal("bright", light.Value);

			GameObject chest = (GameObject)read.ObjectList[0], coin = (GameObject)read.ObjectList[1];
			Assert.Equal("Chest", chest.name);
			Assert.Equal(GameObject.LocationType.LT_ROOM, chest.locationtype);
			Assert.Equal(hall.UniqueID.ToString(), chest.locationname);
			Assert.Equal("Coin", coin.name);
			Assert.Equal(GameObject.LocationType.LT_IN_OBJECT, coin.locationtype);
			Assert.Equal(chest.UniqueIdentifier.ToString(), coin.locationname);

			Character guard = (Character)Assert.Single(read.CharacterList);
			Assert.Equal("Guard", guard.Charname);
			Assert.Equal(cellar.UniqueID.ToString(), guard.CurrentRoom);
			CustomProperty mood = (CustomProperty)Assert.Single(guard.CustomProperties);
			Assert.Equal("Mood", mood.Name);
			Assert.Equal("calm", mood.Value);

			GameVariable score = read.GetVariableByName("Score");
			Assert.Equal(GameVariable.VarType.VT_NUMBER, score.vartype);
			Assert.Equal(7.0, score.dNumType);
			GameVariable names = read.GetVariableByName("Names");
			Assert.Equal(GameVariable.VarType.VT_STRINGARRAY, names.vartype);
			Assert.Equal(new object[] { "Ann", "Bob" }, names.VarArray.ToArray());

			Assert.Equal("Hero", read.ThePlayer.Name);
			// The starting room must be the very room object held in the read list, not a separate
			// copy.
			Assert.Same(readhall, read.ThePlayer.StartingRoom);
		}

		[Fact]
		public void ExportedXmlImportsIntoANewGame()
		{
			Game made = MakeGame();
			StringBuilder sb = new StringBuilder();
			// With every flag true, the whole game is written. GetXMLSection then finds the
			// RagsGame element, which is what SetXMLData takes.
			made.GetXMLData(ref sb, true, true, true, true, true, true, true, true);
			XmlNode doc = new XmlDocument();
			((XmlDocument)doc).LoadXml(sb.ToString());
			XmlNode gamenode = Game.GetXMLSection(ref doc, "RagsGame");

			Game read = new Game();
			read.SetXMLData(ref gamenode);

			AssertSameGame(made, read);
		}

		[Fact]
		public void ImportKeepsWhatTheFileDoesNotHold()
		{
			XmlNode doc = new XmlDocument();
			((XmlDocument)doc).LoadXml("<Game><Title>Other</Title></Game>");
			// GetXMLSection returns null when no element of that name exists.
			Assert.Null(Game.GetXMLSection(ref doc, "RagsGame"));

			Game game = MakeGame();
			((XmlDocument)doc).LoadXml("<RagsGame><Title>New title</Title></RagsGame>");
			XmlNode gamenode = Game.GetXMLSection(ref doc, "RagsGame");
			// A file holding only a title changes the title and leaves the rooms, player and the
			// three layered clothing zones as they were.
			game.SetXMLData(ref gamenode);
			Assert.Equal("New title", game.Title);
			Assert.Equal(2, game.RoomList.Count);
			Assert.Equal("Hero", game.ThePlayer.Name);
			Assert.Equal(3, game.LayeredClothingZones.Count);

			// A file of rooms without the player: the imported hall is the player's starting room.
			Guid hall = game.ThePlayer.StartingRoom.UniqueID;
			StringBuilder sb = new StringBuilder();
			game.GetXMLData(ref sb, true, false, false, false, false, false, false, false);
			((XmlDocument)doc).LoadXml(sb.ToString());
			gamenode = Game.GetXMLSection(ref doc, "RagsGame");
			game.SetXMLData(ref gamenode);
			Assert.Same(game.GetRoomByID(hall), game.ThePlayer.StartingRoom);
		}

		[Fact]
		public void InputLookColoursComeBackFromTheirXml()
		{
			EnhancedInputData made = new EnhancedInputData();
			made.TextColor = Color.Navy;
			StringBuilder sb = new StringBuilder("<EnhInputData>");
			// AddXMLData is non-public and appends its elements inside the wrapper opened above.
			// The background colour is never set, and it reads back as white at alpha 140.
			typeof(EnhancedInputData).GetMethod("AddXMLData", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(made, new object[] { sb });
			XmlNode doc = new XmlDocument();
			((XmlDocument)doc).LoadXml(sb.Append("</EnhInputData>").ToString());
			XmlNode node = doc.FirstChild;

			EnhancedInputData read = new EnhancedInputData();
			read.SetXMLData(ref node);

			Assert.Equal(Color.Navy, read.TextColor);
			Assert.Equal(Color.FromArgb(140, Color.White), read.BackgroundColor);
		}

		[Fact]
		public void SavedGameFileOpensAsTheSameGame()
		{
			Game made = MakeGame();
			// The timer checks that a timer's DefaultAction survives serialization. Reading the
			// game also sets the static CurrentObjectVersionNumber to ObjectVersionNumber.
			made.TimerList.Add(new Timer());
			MemoryStream file = new MemoryStream();
			new BinaryFormatter().Serialize(file, made);
			file.Position = 0;
			Game read = (Game)new BinaryFormatter().Deserialize(file);

			AssertSameGame(made, read);
			Assert.Equal(Game.ObjectVersionNumber, Game.CurrentObjectVersionNumber);
			Assert.Equal("DefaultAction", ((Action)((Timer)Assert.Single(read.TimerList)).Actions[0]).name);
		}

		[Fact]
		public void SaveDataGoesThroughTheFormatter()
		{
			Game game = MakeGame();
			SaveData save = new SaveData();
			// On reading, this string becomes Game.CurrentObjectVersionNumber, a static that later
			// tests see as well.
			save.versionnumber = "1.2.3.4";
			save.originalfilename = "cave.game";
			save.RoomList = game.RoomList;
			save.ThePlayer = game.ThePlayer;
			save.ObjectList = game.ObjectList;
			save.VariableList = game.VariableList;
			save.CharacterList = game.CharacterList;
			MemoryStream file = new MemoryStream();
			new BinaryFormatter().Serialize(file, save);
			file.Position = 0;
			SaveData read = (SaveData)new BinaryFormatter().Deserialize(file);

			Assert.Equal("1.2.3.4", Game.CurrentObjectVersionNumber);
			Assert.Equal("cave.game", read.originalfilename);
			Assert.Equal("Cellar", ((Room)read.RoomList[1]).Name);
			// Shared references survive serialization: the player's starting room is the same
			// object as the first room read.
			Assert.Same(read.RoomList[0], read.ThePlayer.StartingRoom);
			Assert.Equal("Coin", ((GameObject)read.ObjectList[1]).name);
			Assert.Equal("Names", ((GameVariable)read.VariableList[1]).varname);
			Assert.Equal("Guard", ((Character)read.CharacterList[0]).Charname);
			// TimerList was never assigned, yet it reads back as an empty list.
			Assert.Empty(read.TimerList);
		}
	}
}
