/*
 * Holds the whole state of one game and moves it between a running instance, a serialized save and
 * a password-protected SQL Server Compact file. The parameterless constructor builds an empty
 * game. The database-name constructor records the file in the static DBName, shows a wait dialog,
 * queues ThrdLoadData on a thread-pool thread and starts a half-second timer. The deserialization
 * constructor rebuilds fields from a save and gives defaults for fields older saves lack.
 * GetDBConnection keeps one static connection shared by every instance, and CreateDatabase builds
 * a fresh file with empty tables through it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Globalization;
using System.Runtime.Serialization;
using System.Data;
using System.Data.SqlServerCe;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;

namespace Rags
{
	[Serializable()]
	public sealed partial class Game : ISerializable
	{
		/// <summary>
		/// Default font, also restored when a save has no readable GameFont entry.
		/// </summary>
		public Font GameFont = new Font("Microsoft Sans Serif", 8.25f);
		/// <summary>
		/// Static, so one value is shared by every Game instance and by the thread-pool worker.
		/// </summary>
		public static int PercentageComplete = 0;
		private static object Lockobj= new object();
		public string GamePassword = String.Empty;
		public ArrayList RoomList = new ArrayList();
		public Player ThePlayer = new Player();
		public ArrayList PictureList = new ArrayList();
		public ArrayList ObjectList = new ArrayList();
		public ArrayList VariableList = new ArrayList();
		public ArrayList CharacterList = new ArrayList();
		public ArrayList TimerList = new ArrayList();
		public ArrayList StatusBarItems = new ArrayList();
		public ArrayList LayeredClothingZones = new ArrayList();
		public ArrayList RoomGroups = new ArrayList();
		public string Title = "";
		public string OpeningMessage = "";
		public string AdditionalData = "";
		public bool bPasswordProtected;
		public int TurnCount;
		public bool bHideMainPicDisplay;
		public bool bUseInlineImages;
		public bool bHidePortrait;
		public bool bRepeatbgMusic;
		public string bgMusic = string.Empty;
		public bool bTurnOffNotifications;
		public string AuthorName = string.Empty;
		public string GameVersion = "1.0";
		public string GameInformation = string.Empty;
		public const string ENGINE_NAME = "Rags";
		/// <summary>
		/// The indent that GameObject.Display puts before the items it lists.
		/// </summary>
		public string table = "\t";
		private System.Windows.Forms.Timer checktimer = new System.Windows.Forms.Timer();
		public ArrayList QuickCommands = new ArrayList();
		private ArrayList HotKeys = new ArrayList();
		/// <summary>
		/// One connection shared by all instances; GetDBConnection replaces it when DBName names a
		/// different file, and CreateDatabase closes it before deleting a file.
		/// </summary>
		public static SqlCeConnection TheCon = null;
		/// <summary>
		/// A fixed culture's date format that does not follow the machine's current culture.
		/// </summary>
		public static DateTimeFormatInfo myDTFI = new CultureInfo("fr-FR",false).DateTimeFormat;
		public static bool bDoneWithWaitDlg;
		/// <summary>
		/// Set only by the deserialization constructor; being static, the save read last decides
		/// its value.
		/// </summary>
		public static bool bUpgrading = false;
		/// <summary>
		/// Four-part version of the running assembly, compared against the version stored in a
		/// save.
		/// </summary>
		public static string ObjectVersionNumber = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
		public static string CurrentObjectVersionNumber = string.Empty;
		[DllImport("kernel32.dll")] private static extern int GetWindowsDirectory(StringBuilder
			  lpBuffer, int nSize);
		[DllImport("kernel32.dll")] private static extern int GetCurrentDirectory(int nBufferLength,
			  StringBuilder lpBuffer); 
		/// <summary>
		/// Empty means no database, and GetDBConnection then returns null; the loading constructor
		/// and CreateDatabase overwrite it for every instance.
		/// </summary>
		public static string DBName = string.Empty;
		/// <summary>
		/// Created even by the parameterless constructor; the loading constructor replaces it
		/// before showing it, and MainFrm learns from its closing that the load is done.
		/// </summary>
		internal WaitDlg tempwaitdlg = new WaitDlg();
		/// <summary>
		/// Starts with the three default clothing zones in the order head, upper_body, lower_body.
		/// </summary>
		public Game()
		{
			SetUpNames();
			LayeredClothingZones.Add("head");
			LayeredClothingZones.Add("upper_body");
			LayeredClothingZones.Add("lower_body");
		}
		
		/// <summary>
		/// Points the classes whose names are shown through a game (GameObject, Character) at this one.
		/// </summary>
		private void SetUpNames()
		{
			GameObject.TheGame = this;
			Character.TheGame = this;
		}

		public Game(string dbname)
		{
			SetUpNames();
			LayeredClothingZones.Add("head");
			LayeredClothingZones.Add("upper_body");
			LayeredClothingZones.Add("lower_body");
			// Set before the worker is queued, so GetDBConnection sees the new path from then on.
			DBName = dbname;
			tempwaitdlg = new WaitDlg();
			tempwaitdlg.label1.Text = "Please wait while the game is being loaded.";			
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			// Cleared before the dialog is shown and the work queued, so a true left by an earlier
			// load does not carry into this one.
			bDoneWithWaitDlg = false;
			tempwaitdlg.Show();
			// Passes this instance as the work item's state; the constructor returns at once while
			// the dialog stays on the UI thread. The queueing result is not checked.
			System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(ThrdLoadData),this);

			// 
			// checktimer
			// 
			this.checktimer.Interval = 500;
			this.checktimer.Tick += new System.EventHandler(this.checktimer_Tick);
			this.checktimer.Start();
		}

		// The following constructor is for deserialization.
		protected Game (SerializationInfo info, StreamingContext context)
		{
			if (info==null)
			{
				throw new System.ArgumentNullException("info");
			}

			try
			{				
				try
				{
					// The version is read first because every later step depends on comparing it;
					// the catch reads the same key as a double and uses its text form.
					CurrentObjectVersionNumber = (string)info.GetValue("Game.CurrentObjectVersionNumber", ObjectVersionNumber.GetType());
				}
				catch
				{
					CurrentObjectVersionNumber = ((double)info.GetValue("Game.CurrentObjectVersionNumber", typeof(double))).ToString();
				}
				try
				{
					GameFont = (Font)info.GetValue("GameFont", GameFont.GetType());	
				}
				catch
				{
					GameFont = new Font("Microsoft Sans Serif", 8.25f);
				}
				Version vcurrent, vcurrentapp;
				vcurrent = new System.Version(CurrentObjectVersionNumber);
				vcurrentapp = new System.Version(ObjectVersionNumber);

				if (vcurrent < vcurrentapp)
				{
					bUpgrading = true;
				}
				else
				{
					bUpgrading = false;
				}

				// A newer save shows a message and returns, leaving every field at its initializer
				// and SetUpNames not called.
				if (vcurrent > vcurrentapp)
				{
					MessageBox.Show("This file was saved with " + CurrentObjectVersionNumber.ToString() + " and this version of the games only support " + ObjectVersionNumber.ToString() + " files, Please get an upgraded version.");
					return;
				}
				try
				{
					// Required fields: the first missing one jumps to the inner catch, keeping
					// what was already read and defaults for the rest.
					bPasswordProtected=(bool)info.GetValue("Game.bPasswordProtected",typeof(bool));
					GamePassword=(string)info.GetValue("Game.GamePassword", GamePassword.GetType());
					RoomList=(ArrayList)info.GetValue("Game.RoomList", RoomList.GetType());
					ThePlayer=(Player)info.GetValue("Game.ThePlayer", ThePlayer.GetType());
					// Optional fields each have their own try, so a save without one gets a
					// default instead of aborting the load.
					try
					{
						PictureList=(ArrayList)info.GetValue("Game.PictureList", PictureList.GetType());
					}
					catch
					{
						PictureList = new ArrayList();
					}
					ObjectList=(ArrayList)info.GetValue("Game.ObjectList", ObjectList.GetType());
					VariableList=(ArrayList)info.GetValue("Game.VariableList", VariableList.GetType());
					CharacterList=(ArrayList)info.GetValue("Game.CharacterList", CharacterList.GetType());
					Title=(string)info.GetValue("Game.Title", Title.GetType());
					OpeningMessage=(string)info.GetValue("Game.OpeningMessage", OpeningMessage.GetType());
					try
					{
						TimerList=(ArrayList)info.GetValue("Game.TimerList", TimerList.GetType());
					}
					catch
					{
						TimerList = new ArrayList();
					}
					try
					{
						// Stored under Game.StatusItems, not the field name; existing saves depend
						// on that key.
						StatusBarItems=(ArrayList)info.GetValue("Game.StatusItems", StatusBarItems.GetType());
					}
					catch
					{
						StatusBarItems = new ArrayList();
					}
					try
					{
						LayeredClothingZones = (ArrayList)info.GetValue("Game.LayeredClothingZones", LayeredClothingZones.GetType());
					}
					catch
					{
						// Same three zones the other constructors add, so older saves behave like
						// new games.
						LayeredClothingZones = new ArrayList();
						LayeredClothingZones.Add("head");
						LayeredClothingZones.Add("upper_body");
						LayeredClothingZones.Add("lower_body");
					}
					try
					{
						RoomGroups = (ArrayList)info.GetValue("Game.RoomGroups", RoomGroups.GetType());
					}
					catch
					{
						RoomGroups = new ArrayList();
					}
					try
					{					
						// These later fields are stored without the Game. prefix.
						bHideMainPicDisplay=info.GetBoolean("bHideMainPicDisplay");
					}
					catch
					{
						bHideMainPicDisplay = false;
					}
					try
					{					
						bUseInlineImages = info.GetBoolean("bUseInlineImages");
					}
					catch
					{
						bUseInlineImages = false;
					}
					try
					{					
						bHidePortrait =info.GetBoolean("bHidePortrait");
					}
					catch
					{
						bHidePortrait = false;
					}
					try
					{					
						AuthorName = info.GetString("AuthorName");
					}
					catch
					{
						AuthorName = string.Empty;
					}
					try
					{					
						GameVersion=info.GetString("GameVersion");
					}
					catch
					{
						GameVersion = "1.0";
					}
					try
					{					
						GameInformation = info.GetString("GameInformation");
					}
					catch
					{
						GameInformation = string.Empty;
					}
					try
					{					
						bgMusic=info.GetString("bgMusic");
					}
					catch
					{
						bgMusic = string.Empty;
					}
					try
					{					
						bRepeatbgMusic = info.GetBoolean("bRepeatbgMusic");
					}
					catch
					{
						bRepeatbgMusic = false;
					}
					// Reached only when every required field was read.
					SetUpNames();
				}
				catch
				{
					// The error is shown but not rethrown, so the caller still gets a partly
					// filled object.
					MessageBox.Show("Someone edited this files with a text editor and messed it up? or The file was saved with " + CurrentObjectVersionNumber + " and I am unable to return it back.");
				}
			}
			catch(Exception ex)
			{
				throw new System.Exception("I am unable to open this file.", ex);
			}			
		}
		public static SqlCeConnection GetDBConnection()
		{
			// Callers must handle null when no database path has been set.
			if (DBName == string.Empty)
			{
				return null;
			}
			try
			{
				string password= EncDec.RagsZone("get_full_<DATABASE_PASSWORD_KEY>");
				string constr = "Data Source=" + DBName + ";Password=" + EncDec.RagsZone("get_full_<DATABASE_PASSWORD_KEY>") + "";
				// Switching files closes the old connection; its closed state then makes the next
				// block open a new one.
				if (TheCon != null)
				{
					if (DBName != TheCon.DataSource)
					{
						TheCon.Close();
					}
				}
				if (TheCon == null || TheCon.State == System.Data.ConnectionState.Closed)
				{
					TheCon = new SqlCeConnection(constr);
					TheCon.Open();
				}
				// A broken connection is reopened in place rather than replaced.
				if (TheCon.State == System.Data.ConnectionState.Broken)
				{
					TheCon.Close();
					TheCon.Open();
				}

			}
			catch
			{
				// Opening with the current key failed, so the file is treated as an older one:
				// Compact rewrites it under the current password, then it is opened like above.
				// Any failure here is not caught and reaches the caller.
				string password = EncDec.RagsZone("<LEGACY_DATABASE_PASSWORD_KEY>");
				string constr = "Data Source=" + DBName + ";Password=" + EncDec.RagsZone("<LEGACY_DATABASE_PASSWORD_KEY>") + "";
				//upgrade
				using (SqlCeEngine en = new SqlCeEngine(constr))
				{
					en.Compact("Data Source=" + DBName + ";Password="+EncDec.RagsZone("get_full_<DATABASE_PASSWORD_KEY>") + ";Persist Security Info=False");
				}
				constr = "Data Source=" + DBName + ";Password="+EncDec.RagsZone("get_full_<DATABASE_PASSWORD_KEY>") + ";Persist Security Info=False";
				if (TheCon != null)
				{
					if (DBName != TheCon.DataSource)
					{
						TheCon.Close();
					}
				}
				if (TheCon == null || TheCon.State==System.Data.ConnectionState.Closed)
				{
					TheCon = new SqlCeConnection(constr);
					TheCon.Open();
				}
				if (TheCon.State == System.Data.ConnectionState.Broken)
				{
					TheCon.Close();
					TheCon.Open();
				}
			}
			return TheCon;
		}
		public void CreateDatabase(string name)
		{
			// The shared connection is closed first so it no longer holds the file being deleted.
			if (System.IO.File.Exists(name))
			{
				if (TheCon != null)
				{
					TheCon.Close();
				}
				try
				{
					System.IO.File.Delete(name);
				}
				catch
				{
					// Returns without touching DBName or creating anything, so the previous
					// database stays in use.
					MessageBox.Show("Unable to delete file, means someone is using currently, check if another Game IDE is using the file or close the game you are playing");
					return;
				}
			}		    

			// Must come before GetDBConnection, which builds its connection string from DBName.
			DBName = name;
			//create database
			SqlCeEngine en;
			en = new SqlCeEngine("Data Source=" + name + ";Password=" + EncDec.RagsZone("get_full_<DATABASE_PASSWORD_KEY>") + ";Persist Security Info=False");
			// SqlCeEngine.CreateDatabase fails on an existing file, which the deletion above
			// prevents.
			en.CreateDatabase();
			en.Dispose();
			SqlCeConnection con = GetDBConnection();
			// Tables are created empty, one command at a time on the shared connection, each
			// disposed before the next; a failing statement throws and leaves the tables made so
			// far in the file.
			SqlCeCommand cmd = new SqlCeCommand("CREATE TABLE GAME(VERSION NCHAR(50),PASSWORD INT, PASSWORDENABLE INT,RESTORE INT, RESTARTGAME INT,SAVEENABLE INT, LOADENABLE INT, QUITENABLE INT,UNDO INT, SCORE INT, TURN INT, TURNSEQ INT, TURNENABLE INT, ERRMSG NCHAR(4000), ERRBUG NCHAR(4000),ERRFILE NCHAR(4000), HELPENABLE INT, HELPMSG NCHAR(4000), ABOUTENABLE INT, ABOUTMSG NCHAR(4000), SCOREENABLE INT, SCRNITEM INT, SCOREMSG NCHAR(50),STATUSENABLE INT,STATUSBTNENABLE INT, DBG INT,MSGON INT,HINTMSG NTEXT, ERRHDR NCHAR(500), COPYRIGHTMSG NCHAR(4000), COPYRIGHTENABLE INT, COPYRIGHTHDR NCHAR(500), TURNHDR NCHAR(500), GAMEINFOMSG NTEXT,GAMEINFOENABLE INT, GAMEINFOHDR NCHAR(500), CREDITSMSG NTEXT,CREDITSENABLE INT, CREDITSHDR NCHAR(500), OPENINGMSG NTEXT, OPENING INT, INLIVEUPDATE INT, CLIENTCONFIGURATION INT, AUTHOR NTEXT, INEDITOR INT,PLAYERNAME NTEXT, GREENARROW INT, UPLOADVERSIONNUMBER INT, BLDBYOTHERS TINYINT,BLDVERSIONNUMBER INT, CATEGORY NTEXT NULL, PARSERDELMTR NTEXT NULL, DIFFICULTY TINYINT NULL, RATING TINYINT NULL);", con);
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			cmd = new SqlCeCommand("CREATE TABLE PICTURE(ID INT, NAME NVARCHAR(4000), PIC IMAGE);", con);
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			cmd = new SqlCeCommand("CREATE TABLE USERTBL(ID INT, NAME NVARCHAR(4000),PLURALNAME NVARCHAR(4000),DESCRIPTION NTEXT,PICTUREID INT,STARTINGLOC INT,VISIBLE INT,CAN_TAKE INT,INHAND INT,LOC INT);", con);
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			cmd = new SqlCeCommand("CREATE TABLE ROOM(ID INT,NAME NVARCHAR(4000),DESCRIPTION NTEXT,PICTUREID INT,NORTH INT,SOUTH INT,EAST INT,WEST INT,NORTHWEST INT,NORTHEAST INT,SOUTHWEST INT,SOUTHEAST INT,UP INT,DOWN INT,ROOMID INT);", con);
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			cmd = new SqlCeCommand("CREATE TABLE CHARACTER(ID INT,NAME NVARCHAR(4000),DESCRIPTION NTEXT,PICTUREID INT,LOC INT,INITIALLOC INT,WEARABLE INT,AGENT INT,INRIDE INT,TOPIC NVARCHAR(4000));", con);
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			cmd = new SqlCeCommand("CREATE TABLE TIMERS(ID INT,NAME NVARCHAR(4000),DESCRIPTION NTEXT,TIME NVARCHAR(4000), TIMETICK INT, TIMELEFT INT, REOCCURING INT, ACTIVE INT, ACTION NVARCHAR(4000));", con);
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			cmd = new SqlCeCommand("CREATE TABLE STATUSBARITEM(ID INT,NAME NVARCHAR(4000),COLOR NVARCHAR(255),EXPRESSION NVARCHAR(255),INIT NVARCHAR(255),INTERVAL INT);", con);
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			cmd = new SqlCeCommand("CREATE TABLE CONSOLE(ID INT,BUTTONWIDTH INT,CONSOLEWIDTH INT,CONSOLEHEIGHT INT,CONSOLEBORDER INT, CONSOLEBKGND INT, CONSOLEFORECOLOR INT,PICWIDTH INT,PICHEIGHT INT);", con);
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			cmd = new SqlCeCommand("CREATE TABLE CLOTHINGZONE(ID INT, VCLOTHINGZONEID INT,ZONENAME NVARCHAR(150));", con);
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			cmd = new SqlCeCommand("CREATE TABLE ROOMGROUP(ID INT, VCLOTHINGZONEID INT,ZONENAME NVARCHAR(150));", con);
			cmd.ExecuteNonQuery();
			cmd.Dispose();
			// Runs only after every table exists.
			FinishCreateDatabase();
		}

		/// <summary>
		/// Creates the tables that loading reads (tblGeneral, tblRoom, ... and their child tables)
		/// and those that saving writes (Game, Rooms, GameObject, PlayerInfo, ...), with every column
		/// their statements and readers name, including those UpgradeDatabaseToCurrentVersion checks,
		/// so it adds nothing to a new file. Game and Timers are the legacy GAME and TIMERS above
		/// (names are not case-sensitive), so the columns saving writes are added to GAME. The tables
		/// that saving only empties get just the key of their owner, and the timer tables just a Name:
		/// the timer's own columns are hidden strings.
		/// </summary>
		private void FinishCreateDatabase()
		{
			string[] statements = {
				"CREATE TABLE tblGeneral(Title NVARCHAR(4000), OpeningMessage NTEXT, HideMainPicDisplay BIT NOT NULL, UseInlineImages BIT NOT NULL, HidePortrait BIT NOT NULL, AuthorName NVARCHAR(4000), GameVersion NVARCHAR(4000), GameInformation NTEXT, bgMusic NVARCHAR(4000), RepeatbgMusic BIT NOT NULL, PasswordProtected BIT NOT NULL, GamePassword NVARCHAR(4000), TurnOffNotifications BIT NOT NULL, ObjectVersionNumber NVARCHAR(20) NULL, FontInfo NVARCHAR(4000), RoomGroups NTEXT, LayeredClothingZones NTEXT)",
				"CREATE TABLE tblStatBar(Name NVARCHAR(4000), Text NTEXT, Width INT NOT NULL)",
				"CREATE TABLE tblRoom(UniqueID NVARCHAR(40) NOT NULL, Name NVARCHAR(4000), SDesc NVARCHAR(4000), Description NTEXT, RoomPic NVARCHAR(4000), LayeredRoomPic NVARCHAR(4000), [Group] NVARCHAR(4000), bEnterFirstTime BIT NOT NULL, bLeaveFirstTime BIT NOT NULL)",
				// Loading reads active, saving writes bActive.
				"CREATE TABLE Exits(RoomID NVARCHAR(40), Direction INT NOT NULL, active BIT DEFAULT 0 NOT NULL, bActive BIT NULL, DestinationRoom NVARCHAR(40), PortalObjectName NVARCHAR(4000))",
				"CREATE TABLE CustomProperties(RoomID NVARCHAR(40), CharacterName NVARCHAR(4000), Name NVARCHAR(4000), Value NTEXT)",
				"CREATE TABLE Actions(RoomID NVARCHAR(40), ScriptDescription NTEXT)",
				"CREATE TABLE tblObject(UniqueIdentifier NVARCHAR(40) NOT NULL, name NVARCHAR(4000), description NTEXT, sdesc NVARCHAR(4000), preposition NVARCHAR(4000), locationname NVARCHAR(4000), locationtype INT NOT NULL, bCarryable BIT NOT NULL, bWearable BIT NOT NULL, bOpenable BIT NOT NULL, bLockable BIT NOT NULL, bEnterable BIT NOT NULL, bReadable BIT NOT NULL, bContainer BIT NOT NULL, dWeight FLOAT NOT NULL, bWorn BIT NOT NULL, bRead BIT NOT NULL, bLocked BIT NOT NULL, bOpen BIT NOT NULL, bEntered BIT NOT NULL, bVisible BIT NOT NULL, bEnterFirstTime BIT NOT NULL, bLeaveFirstTime BIT NOT NULL, GroupName NVARCHAR(4000), Layering NVARCHAR(250) NULL, OnTake NVARCHAR(2500) NULL, Price INT DEFAULT '0' NOT NULL)",
				"CREATE TABLE GameObject(UniqueIdentifier NVARCHAR(40) NOT NULL, name NVARCHAR(4000), description NTEXT, sdesc NVARCHAR(4000), preposition NVARCHAR(4000), locationname NVARCHAR(4000), locationtype INT NOT NULL, bCarryable BIT NOT NULL, bWearable BIT NOT NULL, bOpenable BIT NOT NULL, bLockable BIT NOT NULL, bEnterable BIT NOT NULL, bReadable BIT NOT NULL, bContainer BIT NOT NULL, dWeight FLOAT NOT NULL, bWorn BIT NOT NULL, bRead BIT NOT NULL, bLocked BIT NOT NULL, bOpen BIT NOT NULL, bEntered BIT NOT NULL, bVisible BIT NOT NULL, bEnterFirstTime BIT NOT NULL, bLeaveFirstTime BIT NOT NULL, GroupName NVARCHAR(4000))",
				"CREATE TABLE GameObjectAction(UniqueIdentifier NVARCHAR(40), GameObjectActionUIDVersion NTEXT)",
				// Loading reads Name and Value, saving writes CustomPropertyName and CustomPropertyValue.
				"CREATE TABLE GameObjectCustomProperty(UniqueIdentifier NVARCHAR(40), Name NVARCHAR(4000), Value NTEXT, CustomPropertyName NVARCHAR(4000), CustomPropertyValue NTEXT)",
				"CREATE TABLE GameObjectLayeredZoneLevel(UniqueIdentifier NVARCHAR(40), GameObjectActionUIDVersion NVARCHAR(4000))",
				"CREATE TABLE tblPictures(Name NVARCHAR(4000), Image IMAGE)",
				"CREATE TABLE Images(ImageName NVARCHAR(4000), Image IMAGE)",
				"CREATE TABLE tblPlayer(Name NVARCHAR(4000), Description NTEXT, DefaultLayeredImage NVARCHAR(4000), Gender INT NOT NULL, PromptForName BIT NOT NULL, PromptForGender BIT NOT NULL, Portrait NVARCHAR(4000), EnforceWeight BIT NOT NULL, WeightLimit FLOAT NOT NULL, StartLocationID NVARCHAR(40), CurrentLocationID NVARCHAR(40), Layering NVARCHAR(250) NULL, PuzzlesSolved INT DEFAULT '0' NOT NULL)",
				// Saving inserts into these two by position.
				"CREATE TABLE PlayerProperties(Name NVARCHAR(4000), Value NTEXT)",
				"CREATE TABLE PlayerActions(xml NTEXT)",
				"CREATE TABLE tblCharacter(Charname NVARCHAR(4000), CharnameOverride NVARCHAR(4000), CharGender INT NOT NULL, CurrentRoom NVARCHAR(40), Description NTEXT, AllowInventoryInteraction BIT NOT NULL, EnterFirstTime BIT NOT NULL, LeaveFirstTime BIT NOT NULL, OnItemGiven NVARCHAR(2500) NULL, PuzzlesSolved INT DEFAULT '0' NOT NULL)",
				"CREATE TABLE CharacterActions(CharacterName NVARCHAR(4000), Name NVARCHAR(4000), xmlData NTEXT)",
				"CREATE TABLE tblVariable(name NVARCHAR(4000), sString NTEXT, dNumType FLOAT NOT NULL, dMin NVARCHAR(4000), dMax NVARCHAR(4000), bEnforceRestrictions BIT NOT NULL, VarComment NTEXT, dtDateTime DATETIME NOT NULL, vartype INT NOT NULL, VarArray2 NTEXT)",
				"CREATE TABLE vars_properties(varname NVARCHAR(4000), propname NVARCHAR(4000), value NTEXT)",
				"CREATE TABLE tblTimer(Name NVARCHAR(4000))",
				"CREATE TABLE QuickCommands(GameKey INT)",
				"ALTER TABLE GAME ADD GameKey INT",
				"ALTER TABLE GAME ADD Title NVARCHAR(4000)",
				"ALTER TABLE GAME ADD OpeningMessage NTEXT",
				"ALTER TABLE GAME ADD bHideMainPicDisplay BIT",
				"ALTER TABLE GAME ADD bUseInlineImages BIT",
				"ALTER TABLE GAME ADD bHidePortrait BIT",
				"ALTER TABLE GAME ADD AuthorName NVARCHAR(4000)",
				"ALTER TABLE GAME ADD GameVersion NVARCHAR(4000)",
				"ALTER TABLE GAME ADD GameInformation NTEXT",
				"ALTER TABLE GAME ADD bgMusic NVARCHAR(4000)",
				"ALTER TABLE GAME ADD bRepeatbgMusic BIT",
				"ALTER TABLE GAME ADD bPasswordProtected BIT",
				"ALTER TABLE GAME ADD GamePassword NVARCHAR(4000)",
				"ALTER TABLE GAME ADD GameFont NVARCHAR(4000)",
				"ALTER TABLE GAME ADD Groups NTEXT",
				"ALTER TABLE GAME ADD LayeredClothingZones NTEXT",
				"ALTER TABLE GAME ADD bTurnOffNotifications BIT",
				"CREATE TABLE StatusBarItems(Name NVARCHAR(4000), Text NTEXT, Width INT NOT NULL)",
				"CREATE TABLE Pictures(Name NVARCHAR(4000), Image IMAGE)",
				"CREATE TABLE RoomObjects(RoomID NVARCHAR(40))",
				"CREATE TABLE ObjectGridLocations(UniqueIdentifier NVARCHAR(40))",
				"CREATE TABLE Rooms(UniqueID NVARCHAR(40) NOT NULL, Name NVARCHAR(4000), SDesc NVARCHAR(4000), Description NTEXT, RoomPic NVARCHAR(4000), LayeredRoomPic NVARCHAR(4000), [Group] NVARCHAR(4000), bEnterFirstTime BIT NOT NULL, bLeaveFirstTime BIT NOT NULL)",
				"CREATE TABLE objects(UniqueIdentifier NVARCHAR(40))",
				"CREATE TABLE objectswornzone(UniqueIdentifier NVARCHAR(40))",
				"CREATE TABLE objectsleadtorooms(UniqueIdentifier NVARCHAR(40))",
				"CREATE TABLE objectscustomverbs(UniqueIdentifier NVARCHAR(40))",
				"CREATE TABLE PlayerInfo(Name NVARCHAR(4000), Description NTEXT, StartingRoom NVARCHAR(40), CurrentRoom NVARCHAR(40), LayeredImage NVARCHAR(4000), Gender INT NOT NULL, PromptForName BIT NOT NULL, PromptForGender BIT NOT NULL, Portrait NVARCHAR(4000), EnforceWeight BIT NOT NULL, WeightLimit FLOAT NOT NULL)",
				"CREATE TABLE Characters(Name NVARCHAR(4000), NameOverride NVARCHAR(4000), Gender INT NOT NULL, CurrentRoom NVARCHAR(40), Description NTEXT, AllowInventoryInteraction BIT NOT NULL, EnterFirstTime BIT NOT NULL, LeaveFirstTime BIT NOT NULL)",
				"CREATE TABLE CharactersObjectsInMouth(CharacterName NVARCHAR(4000))",
				"CREATE TABLE CharactersObjectsWornZone(CharacterName NVARCHAR(4000))",
				"CREATE TABLE Variables(name NVARCHAR(4000), sString NTEXT, dNumType FLOAT NOT NULL, dMin NVARCHAR(4000), dMax NVARCHAR(4000), bEnforceRestrictions BIT NOT NULL, VariableComment NTEXT, dtDateTime DATETIME NOT NULL, vartype INT NOT NULL, arrayxml NTEXT)",
				"CREATE TABLE VariablesMembers(varname NVARCHAR(4000))",
				"CREATE TABLE TimersActions(Name NVARCHAR(4000))",
				"CREATE TABLE TimersConditions(Name NVARCHAR(4000))"
			};
			SqlCeConnection con = GetDBConnection();
			foreach (string statement in statements)
			{
				SqlCeCommand cmd = new SqlCeCommand(statement, con);
				cmd.ExecuteNonQuery();
				cmd.Dispose();
			}
		}
	}
}
