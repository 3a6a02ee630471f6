/*
 * Brings an older game database up to the current column layout, then fills a Game instance from
 * it table by table. ThrdLoadData always runs UpgradeDatabaseToCurrentVersion first, so every
 * column that method adds exists before any table is read. Each table is read through its own
 * command and reader on one shared connection, and these are disposed before the next table is
 * opened. After each of eight tables, the shared PercentageComplete is recomputed under Lockobj.
 * bDoneWithWaitDlg is raised at the very end to tell the waiting screen that loading has finished.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Data.SqlServerCe;
using System.Threading;

namespace Rags
{
    public sealed partial class Game : ISerializable
    {
        /// <summary>
        /// Each missing column is added by a check-then-alter pair: the information_schema count is
        /// 1 when the column already exists, so only a count other than 1, or no row at all, leads
        /// to ALTER TABLE. Every column is tested on its own, so a file that already has some of
        /// them gets only the rest, and a second run adds nothing.
        /// </summary>
        private static void UpgradeDatabaseToCurrentVersion()
        {
            SqlCeConnection aConnection = GetDBConnection();

            SqlCeCommand newCommand = new SqlCeCommand("select Count(*) from information_Schema.columns where table_name = 'tblGeneral' and column_name = 'ObjectVersionNumber'", aConnection);
            SqlCeDataReader reader = newCommand.ExecuteReader();

            // Starts true, so a count query that returns no row still adds the column.
            bool bMustUpgrade = true;

            int i;
            if (reader.Read())
            {
                i = reader.GetInt32(0);

                if (i == 1)
                    bMustUpgrade = false;
            }

            if (bMustUpgrade)
            {
                // Added as nullable, so rows already in tblGeneral hold NULL here, which the
                // settings read in ThrdLoadData turns into an empty string through ToString.
                newCommand = new SqlCeCommand("Alter Table tblGeneral Add ObjectVersionNumber nvarchar(20) NULL", aConnection);
                newCommand.ExecuteNonQuery();
            }

            newCommand = new SqlCeCommand("select Count(*) from information_Schema.columns where table_name = 'tblObject' and column_name = 'Layering'", aConnection);
            reader = newCommand.ExecuteReader();

            bMustUpgrade = true;

            if (reader.Read())
            {
                i = reader.GetInt32(0);

                if (i == 1)
                    bMustUpgrade = false;
            }

            if (bMustUpgrade)
            {
                // Both Layering columns are nullable text, so existing object and player rows are
                // left NULL.
                newCommand = new SqlCeCommand("Alter Table tblObject Add Layering nvarchar(250)  NULL", aConnection);
                newCommand.ExecuteNonQuery();
            }

            newCommand = new SqlCeCommand("select Count(*) from information_Schema.columns where table_name = 'tblPlayer' and column_name = 'Layering'", aConnection);
            reader = newCommand.ExecuteReader();

            bMustUpgrade = true;

            if (reader.Read())
            {
                i = reader.GetInt32(0);

                if (i == 1)
                    bMustUpgrade = false;
            }

            if (bMustUpgrade)
            {
                newCommand = new SqlCeCommand("Alter Table tblPlayer Add Layering nvarchar(250)  NULL", aConnection);
                newCommand.ExecuteNonQuery();
            }

            newCommand = new SqlCeCommand("select Count(*) from information_Schema.columns where table_name = 'tblObject' and column_name = 'OnTake'", aConnection);
            reader = newCommand.ExecuteReader();

            bMustUpgrade = true;

            if (reader.Read())
            {
                i = reader.GetInt32(0);

                if (i == 1)
                    bMustUpgrade = false;
            }

            if (bMustUpgrade)
            {
                newCommand = new SqlCeCommand("Alter Table tblObject Add OnTake nvarchar(2500)  NULL", aConnection);
                newCommand.ExecuteNonQuery();
            }

            newCommand = new SqlCeCommand("select Count(*) from information_Schema.columns where table_name = 'tblCharacter' and column_name = 'OnItemGiven'", aConnection);
            reader = newCommand.ExecuteReader();

            bMustUpgrade = true;

            if (reader.Read())
            {
                i = reader.GetInt32(0);

                if (i == 1)
                    bMustUpgrade = false;
            }

            if (bMustUpgrade)
            {
                newCommand = new SqlCeCommand("Alter Table tblCharacter Add OnItemGiven nvarchar(2500)  NULL", aConnection);
                newCommand.ExecuteNonQuery();
            }

            newCommand = new SqlCeCommand("select Count(*) from information_Schema.columns where table_name = 'tblCharacter' and column_name = 'PuzzlesSolved'", aConnection);
            reader = newCommand.ExecuteReader();

            bMustUpgrade = true;

            if (reader.Read())
            {
                int c = reader.GetInt32(0);

                if (c == 1)
                    bMustUpgrade = false;
            }

            if (bMustUpgrade)
            {
                // A NOT NULL column can only be added to a table with rows because of the default,
                // which gives every existing character row 0.
                newCommand = new SqlCeCommand("Alter Table tblCharacter Add PuzzlesSolved int Default '0' NOT NULL", aConnection);
                newCommand.ExecuteNonQuery();
            }

            newCommand = new SqlCeCommand("select Count(*) from information_Schema.columns where table_name = 'tblPlayer' and column_name = 'PuzzlesSolved'", aConnection);
            reader = newCommand.ExecuteReader();

            bMustUpgrade = true;

            if (reader.Read())
            {
                i = reader.GetInt32(0);

                if (i == 1)
                    bMustUpgrade = false;
            }

            if (bMustUpgrade)
            {
                newCommand = new SqlCeCommand("Alter Table tblPlayer Add PuzzlesSolved int Default '0' NOT NULL", aConnection);
                newCommand.ExecuteNonQuery();
            }

            newCommand = new SqlCeCommand("select Count(*) from information_Schema.columns where table_name = 'tblObject' and column_name = 'Price'", aConnection);
            reader = newCommand.ExecuteReader();

            bMustUpgrade = true;

            if (reader.Read())
            {
                i = reader.GetInt32(0);

                if (i == 1)
                    bMustUpgrade = false;
            }

            if (bMustUpgrade)
            {
                // Same pattern as PuzzlesSolved: each existing object row gets a price of 0.
                newCommand = new SqlCeCommand("Alter Table tblObject Add Price int Default '0' NOT NULL", aConnection);
                newCommand.ExecuteNonQuery();
            }
        }


        /// <summary>
        /// The single object parameter fits a thread callback, and stateinfo must be a Game,
        /// because the as-cast yields null for anything else and the first assignment to aGame
        /// would then throw.
        /// </summary>
        public static void ThrdLoadData(Object stateinfo)
        {
        	Game aGame = stateinfo as Game;

            float numberOfStepsCompleted = 0;
            PercentageComplete = 0;

            // Counts the tables that advance progress. Eight increments reach 100 after the
            // variables, and the timer table adds no step. Convert rounds half to even, so 1/8
            // gives 12.5, shown as 12, while 3/8 gives 37.5, shown as 38.
            const int TOTALSTEPS = 8;
            
            // Must run before any read, because the settings read below takes ObjectVersionNumber,
            // which older files lack until this method adds it.
            UpgradeDatabaseToCurrentVersion();

            SqlCeConnection aConnection = GetDBConnection();

            // The finally block below disposes the connection whichever table read throws.
            try
            {
                SqlCeCommand generalInfoCommand = new SqlCeCommand("select * from tblGeneral", aConnection);
                SqlCeDataReader reader = generalInfoCommand.ExecuteReader();

                // Only the first tblGeneral row is used; with no row, none of the settings, groups
                // or font are assigned.
                if (reader.Read())
                {
                    aGame.Title = reader["Title"].ToString();
                    aGame.OpeningMessage = reader["OpeningMessage"].ToString();
                    // These direct casts need non-null bit values, since casting a database NULL
                    // to bool throws.
                    aGame.bHideMainPicDisplay = (bool)reader["HideMainPicDisplay"];
                    aGame.bUseInlineImages = (bool)reader["UseInlineImages"];
                    aGame.bHidePortrait = (bool)reader["HidePortrait"];

                    aGame.AuthorName = reader["AuthorName"].ToString();
                    aGame.GameVersion = reader["GameVersion"].ToString();
                    aGame.GameInformation = reader["GameInformation"].ToString();
                    aGame.bgMusic = reader["bgMusic"].ToString();
                    aGame.bRepeatbgMusic = (bool)reader["RepeatbgMusic"];

                    aGame.bPasswordProtected = (bool)reader["PasswordProtected"];
                    aGame.GamePassword = reader["GamePassword"].ToString();
                    aGame.bTurnOffNotifications = (bool)reader["TurnOffNotifications"];

                    CurrentObjectVersionNumber = reader["ObjectVersionNumber"].ToString();

                    // Get Font
                    System.ComponentModel.TypeConverter fontConverter = System.ComponentModel.TypeDescriptor.GetConverter(typeof(System.Drawing.Font));
                    string fontInfo = reader["FontInfo"].ToString();

                    // Room groups are stored as one pipe-separated string, and empty pieces are
                    // skipped, so "A||B|" yields just A and B.
                    string s = reader["RoomGroups"].ToString();
                    string[] arr = s.Split(Convert.ToChar("|"));
                    // Cleared first so the groups are replaced rather than appended to whatever
                    // the game already held.
                    aGame.RoomGroups.Clear();

                    for (int i = 0; i < arr.Length; i++)
                    {
                        if (arr[i] != string.Empty)
                        {
                            aGame.RoomGroups.Add(arr[i]);
                        }
                    }

                    string strLayers = reader["LayeredClothingZones"].ToString();
                    string[] arrLayers = strLayers.Split(Convert.ToChar("|"));
                    aGame.LayeredClothingZones.Clear();

                    for (int i = 0; i < arrLayers.Length; i++)
                    {
                        if (arrLayers[i] != string.Empty)
                            aGame.LayeredClothingZones.Add( arrLayers[i]);
                    }
                    
                    // The converter's standard font text is tried first; any text it cannot parse
                    // falls through to a name|size form.
                    try
                    {
                        aGame.GameFont = (Font)fontConverter.ConvertFromString(fontInfo);
                    }
                    catch
                    {
                        // For example, "Arial|10|5)" gives the name "Arial" and the size "10|5)".
                        // The steps below trim that size to "10|5" and then turn it into "10.5".
                        string name = fontInfo.Substring(0, fontInfo.IndexOf('|'));
                        string size = fontInfo.Substring(fontInfo.IndexOf('|') + 1);

                        if (size.IndexOf(")") >= 0)
                            size = size.Remove(size.IndexOf(")"));

                        size = size.Replace('|', '.');

                        // A name of one character or none falls back to Arial at size 12.
                        if (name.Length > 1)
                        {
                            aGame.GameFont = new Font(name, (float)Convert.ToDouble(size));
                        }
                        else
                        {
                            aGame.GameFont = new Font("Arial", 12);
                        }
                    }
                }

                // Released before the next command is built on the same connection.
                reader.Dispose();
                generalInfoCommand.Dispose();
                
                // Progress is written under Lockobj because the waiting screen reads the same
                // static value from another thread.
                numberOfStepsCompleted++;
                lock (Lockobj)
                {
                    PercentageComplete = Convert.ToInt32((numberOfStepsCompleted / TOTALSTEPS) * 100);
                }

                generalInfoCommand = new SqlCeCommand("select * from tblStatBar", aConnection);
                reader = generalInfoCommand.ExecuteReader();

                while (reader.Read())
                {
                    // Each row becomes one status bar item, built from the reader while it sits on
                    // that row, in the order the query returns the rows.
                    aGame.StatusBarItems.Add(new StatusBarItem(reader));
                }
                reader.Close();
                reader.Dispose();
                generalInfoCommand.Dispose();

                numberOfStepsCompleted++;
                lock (Lockobj)
                {
                    PercentageComplete = Convert.ToInt32((numberOfStepsCompleted / TOTALSTEPS) * 100);
                }

                // Rooms load before the player, so the player's room lookups below search a
                // complete RoomList.
                generalInfoCommand = new SqlCeCommand("select * from tblRoom", aConnection);
                reader = generalInfoCommand.ExecuteReader();

                while (reader.Read())
                {
                    aGame.RoomList.Add(new Room(reader));
                }
                reader.Close();
                reader.Dispose();
                generalInfoCommand.Dispose();

                numberOfStepsCompleted++;
                lock (Lockobj)
                {
                    PercentageComplete = Convert.ToInt32((numberOfStepsCompleted / TOTALSTEPS) * 100);
                }

                generalInfoCommand = new SqlCeCommand("select * from tblObject", aConnection);
                reader = generalInfoCommand.ExecuteReader();

                while (reader.Read())
                {
                    // As with the other lists, each object is built from the current reader row
                    // and appended.
                    aGame.ObjectList.Add(new GameObject(reader));
                }
                reader.Close();
                reader.Dispose();
                generalInfoCommand.Dispose();

                numberOfStepsCompleted++;
                lock (Lockobj)
                {
                    PercentageComplete = Convert.ToInt32((numberOfStepsCompleted / TOTALSTEPS) * 100);
                }

                generalInfoCommand = new SqlCeCommand("select * from tblPictures", aConnection);
                reader = generalInfoCommand.ExecuteReader();

                while (reader.Read())
                {
                    aGame.PictureList.Add(new GamePicture(reader));
                }

                reader.Close();
                reader.Dispose();
                generalInfoCommand.Dispose();

                numberOfStepsCompleted++;
                lock (Lockobj)
                {
                    PercentageComplete = Convert.ToInt32((numberOfStepsCompleted / TOTALSTEPS) * 100);
                }

                generalInfoCommand = new SqlCeCommand("select * from tblPlayer", aConnection);
                reader = generalInfoCommand.ExecuteReader();

                // Only the first player row is used; with no row, ThePlayer is not assigned here.
                if (reader.Read())
                {
                    aGame.ThePlayer = new Player(reader);

                    try
                    {
                        // The stored ID text must parse as a Guid. An empty or malformed value
                        // throws, and the catch then leaves the player with no starting room
                        // instead of ending the load.
                        aGame.ThePlayer.StartingRoom = aGame.GetRoomByID(new Guid(reader["StartLocationID"].ToString()));
                    }
                    catch
                    {
                        aGame.ThePlayer.StartingRoom = null;
                    }

                    try
                    {
                        // Handled the same way as the starting room: any failure while parsing or
                        // looking up the ID sets CurrentRoom to null.
                        aGame.ThePlayer.CurrentRoom = aGame.GetRoomByID(new Guid(reader["CurrentLocationID"].ToString()));
                    }
                    catch
                    {
                        aGame.ThePlayer.CurrentRoom = null;
                    }
                }
                reader.Close();
                reader.Dispose();
                generalInfoCommand.Dispose();

                numberOfStepsCompleted++;
                lock (Lockobj)
                {
                    PercentageComplete = Convert.ToInt32((numberOfStepsCompleted / TOTALSTEPS) * 100);
                }

                generalInfoCommand = new SqlCeCommand("select * from tblCharacter", aConnection);
                
                reader = generalInfoCommand.ExecuteReader();

                while (reader.Read())
                {
                    // Characters are read after rooms and objects, in the row order that
                    // tblCharacter returns.
                    aGame.CharacterList.Add(new Character(reader));
                }

                reader.Close();
                reader.Dispose();
                generalInfoCommand.Dispose();

                numberOfStepsCompleted++;
                lock (Lockobj)
                {
                    PercentageComplete = Convert.ToInt32((numberOfStepsCompleted / TOTALSTEPS) * 100);                
                }

                generalInfoCommand = new SqlCeCommand("select * from tblVariable", aConnection);

                reader = generalInfoCommand.ExecuteReader();

                while (reader.Read())
                {
                    aGame.VariableList.Add(new GameVariable(reader));
                }

                reader.Close();
                reader.Dispose();
                generalInfoCommand.Dispose();

                numberOfStepsCompleted++;
                lock (Lockobj)
                {
                    PercentageComplete = Convert.ToInt32((numberOfStepsCompleted / TOTALSTEPS) * 100);
                }

                // Timers are read last and add no progress step, because progress already reached
                // 100 after the variables.
                generalInfoCommand = new SqlCeCommand("select * from tblTimer", aConnection);

                reader = generalInfoCommand.ExecuteReader();

                while (reader.Read())
                {
                    aGame.TimerList.Add(new Timer(reader));
                }
                reader.Close();
                reader.Dispose();
                generalInfoCommand.Dispose();
            }
            finally
            {
                // Runs whether the load finished or threw, so the connection is always disposed.
                if (aConnection != null)
                    aConnection.Dispose();
            }

            // Reached only when every table has loaded, because an exception from any step leaves
            // the method before this flag is set.
            bDoneWithWaitDlg = true;
        }
    }
}
