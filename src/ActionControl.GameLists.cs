/*
 * Fills the action editor's drop-down lists with the current game's content so an author can pick
 * targets. Most helpers clear the box and then walk one of CurrentGame's lists (pictures, objects,
 * characters, timers, rooms, room groups, variables), sometimes filtering by an object flag or an
 * action's input type. Sound and movie names are read from the game's SQL Server Compact database
 * instead. Every helper clears the box before adding, so calling one again rebuilds the list.
 * ComboBox is passed by ref, but the helpers only change its Items and never replace the box.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlServerCe;

namespace Rags
{
	public sealed partial class ActionControl : System.Windows.Forms.UserControl
	{
        /// <summary>
        /// Lists every picture by its TheName, in PictureList order, as plain strings.
        /// </summary>
        private void GetPictureNames(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();
            for (int i = 0; i < CurrentGame.PictureList.Count; i++)
            {
                CBox1.Items.Add(((GamePicture)CurrentGame.PictureList[i]).TheName);
            }
        }

        /// <summary>
        /// Reads the sound list from the game database rather than from CurrentGame, adding each row's
        /// NAME column as a string.
        /// </summary>
        private void GetSoundNames(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();

            SqlCeConnection MyConnection = Game.GetDBConnection();
            using (SqlCeCommand MyCommand = new SqlCeCommand("SELECT NAME FROM SoundElement", MyConnection))
            using (SqlCeDataReader MySDR = MyCommand.ExecuteReader())
            {
                // Read advances one row at a time and returns false after the last row, so a table
                // with no rows leaves the box empty.
                while (MySDR.Read())
                {
                    CBox1.Items.Add(MySDR["NAME"].ToString());
                }
            }
		}

        /// <summary>
        /// Queries the MovieElement table of the game database and adds one string per row
        /// returned.
        /// </summary>
        private void GetMovieNames(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();

            SqlCeConnection MyConnection = Game.GetDBConnection();
            using (SqlCeCommand MyCommand = new SqlCeCommand("SELECT A_FILENAME FROM MovieElement", MyConnection))
            using (SqlCeDataReader MySDR = MyCommand.ExecuteReader())
            {
                while (MySDR.Read())
                {
                    CBox1.Items.Add(MySDR["A_FILENAME"].ToString());
                }
            }
		}

        /// <summary>
        /// Adds every object as a RoomComboItem rather than a plain string, so the caller can read
        /// the chosen object's UniqueIdentifier while the box shows its name.
        /// </summary>
        private void GetRoomObjList(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();
            for (int i = 0; i < CurrentGame.ObjectList.Count; i++)
            {
                GameObject TempObj = (GameObject)CurrentGame.ObjectList[i];
                RoomComboItem TempCombo = new RoomComboItem(TempObj.UniqueIdentifier, TempObj.name);
                CBox1.Items.Add(TempCombo);
            }
        }

        /// <summary>
        /// Like GetRoomObjList, but keeps only objects whose bContainer flag is set.
        /// </summary>
        private void GetRoomContainerList(ref ComboBox CBox1)
		{
            CBox1.Items.Clear();

            foreach (GameObject TempObj in CurrentGame.ObjectList)
            {
                if (TempObj.bContainer)
                {
                    RoomComboItem TempCombo = new RoomComboItem(TempObj.UniqueIdentifier, TempObj.name);
                    CBox1.Items.Add(TempCombo);
                }
            }
        }

        /// <summary>
        /// Fills the box with mixed item types: each object is a RoomComboItem that carries its id,
        /// while each character is a plain Charname string. Code that reads SelectedItem must check
        /// which type it got. Objects always come first, then characters.
        /// </summary>
        private void GetFullRoomObjAndPlayerList(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();
            for (int i = 0; i < CurrentGame.ObjectList.Count; i++)
            {
                GameObject TempObj = (GameObject)CurrentGame.ObjectList[i];
                RoomComboItem TempCombo = new RoomComboItem(TempObj.UniqueIdentifier, TempObj.name);
                CBox1.Items.Add(TempCombo);
            }
            for (int i = 0; i < CurrentGame.CharacterList.Count; i++)
            {
                CBox1.Items.Add(((Character)CurrentGame.CharacterList[i]).Charname);
            }
        }

        /// <summary>
        /// Keeps only objects flagged bCarryable, each as a RoomComboItem with its
        /// UniqueIdentifier.
        /// </summary>
        private void GetCarryableObjs(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();
            for (int i = 0; i < CurrentGame.ObjectList.Count; i++)
            {
                if (((GameObject)CurrentGame.ObjectList[i]).bCarryable)
                {
                    CBox1.Items.Add(new RoomComboItem(((GameObject)CurrentGame.ObjectList[i]).UniqueIdentifier, ((GameObject)CurrentGame.ObjectList[i]).name));
                }
            }
        }

        /// <summary>
        /// Keeps only objects flagged bWearable, each as a RoomComboItem with its UniqueIdentifier.
        /// </summary>
        private void GetWearableObjs(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();
            for (int i = 0; i < CurrentGame.ObjectList.Count; i++)
            {
                if (((GameObject)CurrentGame.ObjectList[i]).bWearable)
                {
                    GameObject TempObj = (GameObject)CurrentGame.ObjectList[i];
                    RoomComboItem TempCombo = new RoomComboItem(TempObj.UniqueIdentifier, TempObj.name);
                    CBox1.Items.Add(TempCombo);
                }
            }
        }

        /// <summary>
        /// Each source adds entries with its own label prefix, and each keeps a different input
        /// type. Object actions are kept only when their InputType is Custom. Player and room
        /// actions are kept only when it is MapClick. Character actions add nothing. An object
        /// "Lamp" with a Custom action "Rub" gives "Object Lamp Action Rub".
        /// </summary>
        private void GetPlayerOrObjectActionList(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();
            foreach (Character MyChar in CurrentGame.CharacterList)
            {
                foreach (Action TestActionB in MyChar.Actions)
                {

                }
            }
            foreach (GameObject RoomObj in CurrentGame.ObjectList)
            {
                foreach (Action TestActionB in RoomObj.Actions)
                {
                    if (TestActionB.InputType == Action.ActionInputType.Custom)
                    {
                        CBox1.Items.Add("Object " + RoomObj.name + " Action " + TestActionB.name);
                    }
                }
            }
            // Any input type other than MapClick falls to the default case and is skipped.
            foreach (Action TestActionB in CurrentGame.ThePlayer.Actions)
            {
                switch (TestActionB.InputType)
                {
                    case Action.ActionInputType.MapClick:
                        CBox1.Items.Add("Player Action " + TestActionB.name);
                        break;
                    default:
                        break;
                }
            }
            foreach (Room MyRoom in CurrentGame.RoomList)
            {
                foreach (Action TestActionB in MyRoom.Actions)
                {
                    switch (TestActionB.InputType)
                    {
                        case Action.ActionInputType.MapClick:
                            CBox1.Items.Add("Room " + MyRoom.Name + " Action " + TestActionB.name);
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Collects actions from characters, objects, the player, rooms and timers, in that order.
        /// Each entry is prefixed with its source type and owner name.
        /// </summary>
        private void GetAllActionList(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();
            // For characters, objects, the player and rooms, only MapClick actions are listed.
            foreach (Character MyChar in CurrentGame.CharacterList)
            {
                foreach (Action TestActionB in MyChar.Actions)
                {
                    switch (TestActionB.InputType)
                    {
                        case Action.ActionInputType.MapClick:
                            CBox1.Items.Add("Character " + MyChar.Charname + " Action " + TestActionB.name);
                            break;
                        default:
                            break;
                    }
                }

            }
            foreach (GameObject RoomObj in CurrentGame.ObjectList)
            {
                foreach (Action TestActionB in RoomObj.Actions)
                {
                    switch (TestActionB.InputType)
                    {
                        case Action.ActionInputType.MapClick:
                            CBox1.Items.Add("Object " + RoomObj.name + " Action " + TestActionB.name);
                            break;
                        default:
                            break;
                    }
                }
            }
            foreach (Action TestActionB in CurrentGame.ThePlayer.Actions)
            {
                switch (TestActionB.InputType)
                {
                    case Action.ActionInputType.MapClick:
                        CBox1.Items.Add("Player Action " + TestActionB.name);
                        break;
                    default:
                        break;
                }
            }
            foreach (Room MyRoom in CurrentGame.RoomList)
            {
                foreach (Action TestActionB in MyRoom.Actions)
                {
                    switch (TestActionB.InputType)
                    {
                        case Action.ActionInputType.MapClick:
                            CBox1.Items.Add("Room " + MyRoom.Name + " Action " + TestActionB.name);
                            break;
                        default:
                            break;
                    }
                }
            }

            // Timers are the exception: only their Custom actions are listed. A timer "Clock" with
            // a Custom action "Tick" gives "Timer Clock Action Tick".
            foreach (Timer MyTimer in CurrentGame.TimerList)
            {
                foreach (Action TestActionB in MyTimer.Actions)
                {
                    if (TestActionB.InputType == Action.ActionInputType.Custom)
                    {
                        CBox1.Items.Add("Timer " + MyTimer.Name + " Action " + TestActionB.name);
                    }
                }
            }
        }

        /// <summary>
        /// Adds character names as plain strings in CharacterList order, with no id attached.
        /// </summary>
        private void GetCharacterList(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();
            for (int i = 0; i < CurrentGame.CharacterList.Count; i++)
            {
                CBox1.Items.Add(((Character)CurrentGame.CharacterList[i]).Charname);
            }
        }

        /// <summary>
        /// Adds timer names as plain strings in TimerList order.
        /// </summary>
        private void GetTimerList(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();
            for (int i = 0; i < CurrentGame.TimerList.Count; i++)
            {
                CBox1.Items.Add(((Timer)CurrentGame.TimerList[i]).Name);
            }
        }

        /// <summary>
        /// Keeps only objects flagged bLockable, each as a RoomComboItem with its UniqueIdentifier.
        /// </summary>
        private void GetLockableObjs(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();
            for (int i = 0; i < CurrentGame.ObjectList.Count; i++)
            {
                if (((GameObject)CurrentGame.ObjectList[i]).bLockable)
                {
                    GameObject TempObj = (GameObject)CurrentGame.ObjectList[i];
                    RoomComboItem TempCombo = new RoomComboItem(TempObj.UniqueIdentifier, TempObj.name);
                    CBox1.Items.Add(TempCombo);
                }
            }
        }

        /// <summary>
        /// Keeps only objects flagged bOpenable, each as a RoomComboItem with its UniqueIdentifier.
        /// </summary>
        private void GetOpenableObjects(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();
            for (int i = 0; i < CurrentGame.ObjectList.Count; i++)
            {
                if (((GameObject)CurrentGame.ObjectList[i]).bOpenable)
                {
                    GameObject TempObj = (GameObject)CurrentGame.ObjectList[i];
                    RoomComboItem TempCombo = new RoomComboItem(TempObj.UniqueIdentifier, TempObj.name);
                    CBox1.Items.Add(TempCombo);
                }
            }
        }

        /// <summary>
        /// Lists the exits of the room whose id is SourceRoom. If no room is found, the box is left
        /// empty after the clear.
        /// </summary>
        private void GetRoomExitList(ref ComboBox CBox1, Guid SourceRoom)
        {
            CBox1.Items.Clear();
            Room MyRoom = CurrentGame.GetRoomByID(SourceRoom);
            if (MyRoom != null)
            {
                foreach (Exit TempExit in MyRoom.Exits)
                {
                    // Exits with an empty DestinationRoom are skipped. Any other DestinationRoom
                    // is parsed with new Guid, which throws FormatException if the text is not in
                    // a Guid format.
                    if (TempExit.DestinationRoom != string.Empty)
                    {
                        // Each exit with a destination adds two entries, one worded "to" and one
                        // "leads to", both using the Direction text and the destination room's
                        // Name.
                        CBox1.Items.Add(TempExit.Direction.ToString() + " to " + CurrentGame.GetRoomByID(new Guid(TempExit.DestinationRoom)).Name);
                        CBox1.Items.Add(TempExit.Direction.ToString() + " leads to " + CurrentGame.GetRoomByID(new Guid(TempExit.DestinationRoom)).Name);
                    }
                }
            }
        }

        /// <summary>
        /// A fixed set of twelve colour names, always in the same order, that does not depend on
        /// the game.
        /// </summary>
        private void GetColorList(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();
            CBox1.Items.Add("Blue");
            CBox1.Items.Add("Red");
            CBox1.Items.Add("Green");
            CBox1.Items.Add("Yellow");
            CBox1.Items.Add("White");
            CBox1.Items.Add("Black");
            CBox1.Items.Add("Orange");
            CBox1.Items.Add("Grey");
            CBox1.Items.Add("Brown");
            CBox1.Items.Add("Cyan");
            CBox1.Items.Add("Violet");
            CBox1.Items.Add("Purple");
        }

        /// <summary>
        /// Each room becomes a RoomComboItem that keeps its UniqueID, so the selection can be
        /// mapped back to the room.
        /// </summary>
        private void GetRoomList(ref ComboBox CBox1)
        {
            CBox1.Items.Clear();
            foreach (Room MyRoom in CurrentGame.RoomList)
            {
                RoomComboItem roomItem = new RoomComboItem();
                roomItem.UniqueID = MyRoom.UniqueID;
                // A room "Hall" with SDesc "a dusty hall" is shown as "Hall - a dusty hall". An
                // SDesc that is only spaces trims to length 0, so that room shows as just "Hall".
                if (MyRoom.SDesc.Trim().Length > 0)
                {
                    roomItem.RoomName = MyRoom.Name + " - " + MyRoom.SDesc;
                }
                else
                {
                    roomItem.RoomName = MyRoom.Name;
                }
                CBox1.Items.Add(roomItem);
            }
        }

		/// <summary>
		/// Copies the game's RoomGroups strings in order, as plain strings.
		/// </summary>
		private void GetRoomGroups(ref ComboBox CBox1)
		{
			CBox1.Items.Clear();
			foreach(string s in this.CurrentGame.RoomGroups)
			{
				CBox1.Items.Add(s);
			}
		}

		/// <summary>
		/// The generic "Room Property" entries come from the first room that has any custom
		/// properties, and every room then adds its own entries named after it. Rooms A (none), B
		/// (p, q) and C (r) give "Room Property p", "Room Property q", "B Action p", "B Action q",
		/// "C Action r".
		/// </summary>
		private void GetRoomCustomPropertyNamesOnly(ref ComboBox CBox1)
		{
			CBox1.Items.Clear();
			if (this.CurrentGame.RoomList.Count > 0)
			{
				int NumberAdded = 0;
				foreach (Room MyRoom in this.CurrentGame.RoomList)
				{
					// NumberAdded only rises once a room actually has properties, so rooms with
					// none do not stop the generic entries from being added by a later room.
					if (NumberAdded == 0)
					{
						foreach (CustomProperty MyCP in MyRoom.CustomProperties)
						{
							CBox1.Items.Add("Room Property " + MyCP.Name);
							NumberAdded++;
						}
					}
					foreach (CustomProperty MyCP in MyRoom.CustomProperties)
					{
						CBox1.Items.Add("" + MyRoom.Name + " Action " + MyCP.Name);
					}
				}
			}
		}

		/// <summary>
		/// Adds one entry per custom property per character, in the form Charname, then " Action ",
		/// then the property name. Characters with no properties add nothing.
		/// </summary>
		private void GetCharacterCustomPropertyNamesOnly(ref ComboBox CBox1)
		{
			CBox1.Items.Clear();
			for (int i = 0; i < this.CurrentGame.CharacterList.Count; i++)
			{
				Character TempChar = (Character)this.CurrentGame.CharacterList[i];
				foreach (CustomProperty MyCP in TempChar.CustomProperties)
				{
					CBox1.Items.Add("" + TempChar.Charname + " Action " + MyCP.Name);
				}
			}
		}

		/// <summary>
		/// Adds one entry per custom property per timer, in the form timer Name, then " Action ",
		/// then the property name. An empty TimerList leaves the box empty.
		/// </summary>
		private void GetTimerCustomPropertyNamesOnly(ref ComboBox CBox1)
		{
			CBox1.Items.Clear();
			if (this.CurrentGame.TimerList.Count > 0)
			{
				foreach (Timer TempTimer in this.CurrentGame.TimerList)
				{
					foreach (CustomProperty MyCP in TempTimer.CustomProperties)
					{
						CBox1.Items.Add("" + TempTimer.Name + " Action " + MyCP.Name);
					}
				}
			}
		}
		/// <summary>
		/// Adds one entry per custom property per game variable, in the form varname, then " Action
		/// ", then the property name, in VariableList order.
		/// </summary>
		private void GetVariableCustomPropertyNamesOnly(ref ComboBox CBox1)
		{
			CBox1.Items.Clear();
			if (this.CurrentGame.VariableList.Count > 0)
			{
				foreach (GameVariable GV in this.CurrentGame.VariableList)
				{
					foreach (CustomProperty MyCP in GV.CustomProperties)
					{
						CBox1.Items.Add("" + GV.varname + " Action " + MyCP.Name);
					}
				}
			}
		}


	}
}
