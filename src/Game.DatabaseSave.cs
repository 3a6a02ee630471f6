/*
 * Writes the game back to its database file, and gives the binary formatter the game's values.
 * UpdateDatabase shows a wait dialog and queues ThrdUpdateDatabase on a thread-pool thread, which
 * writes the settings into the Game table, empties the content tables and has each item write its
 * own rows, raising PercentageComplete under Lockobj after each step; it then compacts the file
 * through a .temp copy and raises bDoneWithWaitDlg. A half-second timer moves the wait dialog's
 * progress bar and closes the dialog once that flag is raised, after a save as after a load.
 * LoadQuickCommandsFile, which nothing calls, reads the quick commands from a file in the user's
 * application data, writing the defaults there first. GetObjectData writes the keys the
 * deserialization constructor reads.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Data.SqlServerCe;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Management;
using System.Threading;

namespace Rags
{
	public sealed partial class Game:ISerializable
	{
		/// <summary>
		/// Runs on a thread-pool thread queued by UpdateDatabase. The direct cast throws for any
		/// state that is not a Game, and a null state fails at the first use of game. Each progress
		/// step below publishes StepNumber / TotalSteps * 100, and Convert rounds half to even:
		/// after the timers 7/8 gives 87.5, shown as 88, and a successful compaction makes 8/8 give
		/// 100.
		/// </summary>
		public static void ThrdUpdateDatabase(Object stateinfo)
		{	Game game = (Game) stateinfo;
			// Kept as float so the division gives a fraction. With integers, 1/8 would give 0 and
			// the bar would not move until the end.
			float StepNumber = 0;
			Game.PercentageComplete = 0;
			float TotalSteps = 8;

			SqlCeConnection conn = Game.GetDBConnection();

			// clear some things
			SqlCeCommand cmd = new SqlCeCommand(@"DELETE from QuickCommands where GameKey = 1", conn);
			// Only quick-command rows with GameKey 1 are removed, and this method writes none
			// back.
			cmd.ExecuteNonQuery();

			// The settings row is always written with GameKey 1, the same key the quick-command
			// delete above uses.
			cmd = new SqlCeCommand(@"INSERT INTO Game (GameKey,Title,OpeningMessage,bHideMainPicDisplay, bUseInlineImages, bHidePortrait, AuthorName, GameVersion, GameInformation, bgMusic, bRepeatbgMusic, bPasswordProtected, GamePassword, Version, GameFont, Groups, LayeredClothingZones, bTurnOffNotifications) VALUES (1,@Title,@OpeningMessage,@bHideMainPicDisplay, @bUseInlineImages, @bHidePortrait, @AuthorName, @GameVersion, @GameInformation, @bgMusic, @bRepeatbgMusic, @bPasswordProtected, @GamePassword, @Version, @GameFont, @Groups, @LayeredClothingZones, @bTurnOffNotifications)", conn);
			cmd.Parameters.AddWithValue("@Title",game.Title);
			cmd.Parameters.AddWithValue("@OpeningMessage",game.OpeningMessage);
			cmd.Parameters.AddWithValue("@bHideMainPicDisplay",game.bHideMainPicDisplay);
			cmd.Parameters.AddWithValue("@bUseInlineImages",game.bUseInlineImages);
			cmd.Parameters.AddWithValue("@bHidePortrait",game.bHidePortrait);
			cmd.Parameters.AddWithValue("@AuthorName",game.AuthorName);
			cmd.Parameters.AddWithValue("@GameVersion",game.GameVersion);
			cmd.Parameters.AddWithValue("@GameInformation",game.GameInformation);
			cmd.Parameters.AddWithValue("@bgMusic",game.bgMusic);
			cmd.Parameters.AddWithValue("@bRepeatbgMusic",game.bRepeatbgMusic);
			cmd.Parameters.AddWithValue("@bPasswordProtected",game.bPasswordProtected);
			cmd.Parameters.AddWithValue("@GamePassword",game.GamePassword);
			cmd.Parameters.AddWithValue("@Version",Game.CurrentObjectVersionNumber);
			TypeConverter fontconverter = TypeDescriptor.GetConverter(typeof(Font));			
			// The font is stored in the converter's own string form, which is the form the loading
			// code tries first.
			cmd.Parameters.AddWithValue("@GameFont",fontconverter.ConvertToString(game.GameFont));
			// Groups are joined with | between them, so ["A", "B"] gives "A|B". The separator is
			// added only once the text is non-empty, so a leading empty group adds nothing. A name
			// that itself contains | cannot be told apart from two names.
			string groups = String.Empty;
			foreach (string s in game.RoomGroups)
			{	if (groups != String.Empty) {groups += "|";}
				groups += s;
			}
			cmd.Parameters.AddWithValue("@Groups",groups);
			string lcz = String.Empty;
			foreach (string s in game.LayeredClothingZones)
			{
				if (lcz != String.Empty) {lcz += "|";}
				lcz += s;
			}
			cmd.Parameters.AddWithValue("@LayeredClothingZones",lcz);
			cmd.Parameters.AddWithValue("@bTurnOffNotifications",game.bTurnOffNotifications);
			cmd.ExecuteNonQuery();

			// Written under Lockobj because CheckComputationStatus reads the same static value on
			// the UI thread. Here 1/8 gives 12.5, shown as 12.
			StepNumber += 1.0F;
			lock (Lockobj)
				Game.PercentageComplete = System.Convert.ToInt32(StepNumber / TotalSteps * 100);



			// Emptied before the items write, so no rows from an earlier save remain in this
			// table.
			cmd = new SqlCeCommand(@"DELETE FROM StatusBarItems", conn);
			cmd.ExecuteNonQuery();
			foreach(StatusBarItem item in game.StatusBarItems)
			{
				item.UpdateDatabase();
			}

			DateTime now = DateTime.Now;

			// The room tables are cleared together. Status bar items and rooms share the second
			// progress step.
			cmd = new SqlCeCommand(@"DELETE FROM Pictures", conn);
			cmd.ExecuteNonQuery();
			cmd = new SqlCeCommand(@"DELETE FROM RoomObjects", conn);
			cmd.ExecuteNonQuery();
			cmd = new SqlCeCommand(@"DELETE FROM ObjectGridLocations", conn);
			cmd.ExecuteNonQuery();
			cmd = new SqlCeCommand(@"DELETE FROM Rooms", conn);
			cmd.ExecuteNonQuery();

			foreach(Room room in game.RoomList)
			{
				room.UpdateDatabase();
			}
			DateTime then = DateTime.Now;
			TimeSpan ts = new TimeSpan();
			ts = then.Subtract(now);


			StepNumber += 1.0F;
			lock (Lockobj)
				Game.PercentageComplete = System.Convert.ToInt32(StepNumber / TotalSteps * 100);
			now = DateTime.Now;
			cmd = new SqlCeCommand(@"DELETE FROM objects", conn);
			cmd.ExecuteNonQuery();
			cmd = new SqlCeCommand(@"DELETE FROM objectswornzone", conn);
			cmd.ExecuteNonQuery();
			cmd = new SqlCeCommand(@"DELETE FROM objectsleadtorooms", conn);
			cmd.ExecuteNonQuery();
			cmd = new SqlCeCommand(@"DELETE FROM objectscustomverbs", conn);
			cmd.ExecuteNonQuery();
			// Entries are cast one by one, so every ObjectList entry must be a GameObject. Any
			// other entry throws and ends the save at this point.
			foreach(Object obj in game.ObjectList)
			{
				GameObject gameobj = (GameObject) obj;
				gameobj.UpdateDatabase();

			}
			then = DateTime.Now;
			ts = new TimeSpan();
			ts = then.Subtract(now);


			StepNumber += 1.0F;
			lock (Lockobj)
				Game.PercentageComplete = System.Convert.ToInt32(StepNumber / TotalSteps * 100);

			// ThePlayer must not be null here. The player counts as its own step, and no table is
			// cleared before it.
			game.ThePlayer.UpdateDatabase();

			StepNumber += 1.0F;
			lock (Lockobj)
				Game.PercentageComplete = System.Convert.ToInt32(StepNumber / TotalSteps * 100);


			now = DateTime.Now;
			cmd = new SqlCeCommand(@"DELETE FROM Characters", conn);
			cmd.ExecuteNonQuery();
			cmd = new SqlCeCommand(@"DELETE FROM CharactersObjectsInMouth", conn);
			cmd.ExecuteNonQuery();
			cmd = new SqlCeCommand(@"DELETE FROM CharactersObjectsWornZone", conn);
			cmd.ExecuteNonQuery();					
			// The same cast rule holds for CharacterList: every entry must be a Character.
			foreach(Object obj in game.CharacterList)
			{
				Character character = (Character) obj;
				character.UpdateDatabase();
			}
			then = DateTime.Now;
			ts = new TimeSpan();
			ts = then.Subtract(now);

			StepNumber += 1.0F;
			lock (Lockobj)
				Game.PercentageComplete = System.Convert.ToInt32(StepNumber / TotalSteps * 100);
			now = DateTime.Now;
			cmd = new SqlCeCommand(@"DELETE FROM Variables", conn);
			cmd.ExecuteNonQuery();
			cmd = new SqlCeCommand(@"DELETE FROM VariablesMembers", conn);
			cmd.ExecuteNonQuery();
			foreach (GameVariable var in game.VariableList)
			{
				var.UpdateDatabase();
			}

			then = DateTime.Now;
			ts = new TimeSpan();
			ts = then.Subtract(now);

			StepNumber += 1.0F;
			lock (Lockobj)
				Game.PercentageComplete = System.Convert.ToInt32(StepNumber / TotalSteps * 100);

			now = DateTime.Now;
			cmd = new SqlCeCommand(@"DELETE FROM Timers", conn);
			cmd.ExecuteNonQuery();
			cmd = new SqlCeCommand(@"DELETE FROM TimersActions", conn);
			cmd.ExecuteNonQuery();
			cmd = new SqlCeCommand(@"DELETE FROM TimersConditions", conn);
			cmd.ExecuteNonQuery();
			foreach (Timer timer in game.TimerList)
			{
				timer.UpdateDatabase();
			}
			then = DateTime.Now;
			ts = new TimeSpan();
			ts = then.Subtract(now);
			StepNumber += 1.0F;
			lock (Lockobj)
				Game.PercentageComplete = System.Convert.ToInt32(StepNumber / TotalSteps * 100);


			//SHRINK DB
			conn.Close();
			// The connection is released before the file is moved, because the database file
			// cannot be moved while a connection holds it open.
			conn.Dispose();
			// The eighth step is counted now but only published after compaction succeeds. On
			// failure the value stays at 88 until CheckComputationStatus sets the bar to 100.
			StepNumber += 1.0F;

			try
			{
				// The database is moved aside first, because Compact writes to a destination that
				// must not already exist. If this move throws, the original file stays where it
				// was, and the catch finds nothing to restore.
				File.Move(Game.DBName, Game.DBName + ".temp");
				// The moved file is compacted back to the game's path, and then removed.
				SqlCeEngine en = new SqlCeEngine("Data Source= " + Game.DBName + ".temp; password=" + EncDec.RagsZone("2054214923458205"));
				try
				{
					en.Compact("Data Source= " + Game.DBName + "; password=" + EncDec.RagsZone("2054214923458205") +";Temp File Directory=");
					File.Delete(Game.DBName + ".temp");
					lock (Lockobj)
						Game.PercentageComplete = System.Convert.ToInt32(StepNumber / TotalSteps * 100);
				}
				finally
				{
					if (en!=null)
						en.Dispose();
				}


			}
			catch
			{
				// A failed compaction leaves the saved game in the .temp file: it goes back to the
				// game's path, uncompacted.
				if (!File.Exists(Game.DBName) && File.Exists(Game.DBName + ".temp"))
					File.Move(Game.DBName + ".temp", Game.DBName);
			}


			// Set whether or not compaction succeeded. An exception earlier in the method leaves
			// before this line, so the flag stays false in that case.
			Game.bDoneWithWaitDlg = true;
		}

		/// <summary>
		/// Runs on the UI thread. It shows the dialog, hands the write to the pool and starts
		/// polling.
		/// </summary>
		public void UpdateDatabase()
		{

			tempwaitdlg = new WaitDlg();
			tempwaitdlg.label1.Text = "Updating game database. Please wait...";
			Cursor.Current = Cursors.WaitCursor;

			// Cleared before the work is queued. If it were cleared afterwards, a fast worker's
			// true could be overwritten, and the dialog would never close.
			Game.bDoneWithWaitDlg = false;
			tempwaitdlg.Show();
			
			ThreadPool.QueueUserWorkItem(new WaitCallback(Game.ThrdUpdateDatabase), this);
		
			// The dialog is polled every 500 ms.
			checktimer.Interval = 500;
			// Taken off first, so each save leaves one handler on the timer.
			checktimer.Tick -= new EventHandler(this.CheckComputationStatus);
			checktimer.Tick += new EventHandler(this.CheckComputationStatus);
			checktimer.Start();
		}
 
		/// <summary>
		/// Polls the shared progress under Lockobj. It caps the value at 100 so that setting the
		/// bar's Value stays in range. When the flag is raised it shows 100 and pumps messages so
		/// the bar repaints before the close. It then stops the timer and lowers the flag so the
		/// next load or save starts fresh.
		/// </summary>
		private void CheckComputationStatus(object sender, EventArgs e)
		{
			lock (Lockobj)
			{if (Game.PercentageComplete>=100)
				 Game.PercentageComplete = 100;
			 tempwaitdlg.progressBar1.Value = Game.PercentageComplete;
				if (bDoneWithWaitDlg)
				{
					tempwaitdlg.progressBar1.Value = 100;
					System.Windows.Forms.Application.DoEvents();

					tempwaitdlg.Close();
					Cursor.Current = Cursors.Default;
					checktimer.Stop();
					bDoneWithWaitDlg = false;
				}
			}

		}

		/// <summary>
		/// The loading constructor's timer: the wait dialog follows ThrdLoadData as it follows a
		/// save, and closes once the load sets bDoneWithWaitDlg.
		/// </summary>
		private void checktimer_Tick(object sender, EventArgs e)
		{
			CheckComputationStatus(sender, e);
		}

		/// <summary>
		/// Acts only when the executable path contains HEADQUARTERS, in any letter case, and
		/// otherwise leaves QuickCommands untouched.
		/// </summary>
		private void LoadQuickCommandsFile()
		{

			if (System.Windows.Forms.Application.ExecutablePath.ToUpper().IndexOf(@"HEADQUARTERS") > -1)
			{

				string datapath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"XRags\");
				if (!Directory.Exists(datapath))
				{
					Directory.CreateDirectory(datapath);
				}
				string testfile = System.IO.Path.Combine( datapath, QuickCommandsFile.Name);
				BinaryFormatter formatter = new BinaryFormatter();
				// A missing file is first filled with the defaults, so the read below always has a
				// file to deserialize.
				if (!File.Exists(testfile))
				{
					Game.RestoreDefaults(ref this.QuickCommands);
					FileStream fs = null;
					try
					{
						fs = new FileStream(testfile, FileMode.Create);
						formatter.Serialize(fs, this.QuickCommands);
					}
					finally
					{
						if (fs != null)
						{
							fs.Flush();
							fs.Close();
							fs.Dispose();
						}
					}
				}

				// even if the file was just created from the defaults,
				// still read from the file in the same way

				StreamReader stmReader = null;
				try
				{
					stmReader = new StreamReader(testfile);
					stmReader.BaseStream.Seek(0, SeekOrigin.Begin);
					try
					{
						// Anything that is not a serialized ArrayList, including a damaged file,
						// leaves QuickCommands null rather than throwing.
						this.QuickCommands = (System.Collections.ArrayList)formatter.Deserialize(stmReader.BaseStream);
					}
					catch
					{
						this.QuickCommands = null;
					}
				}
				finally
				{
					if (stmReader != null)
					{
						stmReader.Close();
						stmReader.Dispose();
					}
				}
			}
		}
		
		/// <summary>
		/// Each key string must match what the deserialization constructor reads, so renaming one
		/// stops that value from being restored. Note that ObjectVersionNumber is stored under the
		/// key Game.CurrentObjectVersionNumber.
		/// </summary>
		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
				throw new ArgumentNullException("info");
			
			// Each value's own GetType supplies the stored type. A null member, such as ThePlayer
			// before a load, therefore throws NullReferenceException and stops serialization.
			info.AddValue("Game.CurrentObjectVersionNumber", ObjectVersionNumber, ObjectVersionNumber.GetType());
			info.AddValue("Game.bPasswordProtected",this.bPasswordProtected,this.bPasswordProtected.GetType());
			info.AddValue("Game.GamePassword",this.GamePassword,this.GamePassword.GetType());
			
			info.AddValue("Game.RoomList", this.RoomList, this.RoomList.GetType());
			info.AddValue("Game.ThePlayer",this.ThePlayer,this.ThePlayer.GetType());
			info.AddValue("Game.PictureList",this.PictureList,this.PictureList.GetType());
			info.AddValue("Game.ObjectList",this.ObjectList,this.ObjectList.GetType());
			info.AddValue("Game.VariableList",this.VariableList,this.VariableList.GetType());
			info.AddValue("Game.CharacterList",this.CharacterList,this.CharacterList.GetType());
			info.AddValue("Game.Title",this.Title,this.Title.GetType());
			info.AddValue("Game.OpeningMessage",this.OpeningMessage,this.OpeningMessage.GetType());
			info.AddValue("Game.TimerList",this.TimerList,this.TimerList.GetType());
			info.AddValue("Game.StatusItems",this.StatusBarItems, this.StatusBarItems.GetType());
			info.AddValue("Game.LayeredClothingZones",this.LayeredClothingZones,this.LayeredClothingZones.GetType());
			
			info.AddValue("Game.RoomGroups",this.RoomGroups,this.RoomGroups.GetType());
			info.AddValue("GameFont",this.GameFont,this.GameFont.GetType());
			info.AddValue("bHideMainPicDisplay",this.bHideMainPicDisplay,this.bHideMainPicDisplay.GetType());
			info.AddValue("bUseInlineImages",this.bUseInlineImages,this.bUseInlineImages.GetType());
			info.AddValue("bHidePortrait",this.bHidePortrait,this.bHidePortrait.GetType());
			info.AddValue("AuthorName",this.AuthorName,this.AuthorName.GetType());
			info.AddValue("GameVersion",this.GameVersion,this.GameVersion.GetType());
			info.AddValue("GameInformation",this.GameInformation,this.GameInformation.GetType());
			info.AddValue("bgMusic",this.bgMusic,this.bgMusic.GetType());
			info.AddValue("bRepeatbgMusic",this.bRepeatbgMusic,this.bRepeatbgMusic.GetType());
		}
	}

}
