/*
 * Provides the game model's lookups and the player's movement by exit, and converts older name
 * references to unique identifiers. Rooms, pictures, characters and timers are found by a
 * case-insensitive match on their names; objects and menu items are found by the text of their
 * identifiers. Pictures are read first from the Images table of the SQL Server Compact database
 * and, if that fails, from the bytes held on the GamePicture. The private Validate methods walk an
 * action's pass and fail lists and its conditions, recursing into nested conditions, and rewrite
 * each check or command field that holds a name into that item's identifier text; the upgrade
 * pass, Game.CorrectCommandAndConditions, runs them on every action.
 */
namespace Rags
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlServerCe;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Security.Permissions;
    using System.Windows.Forms;

    public sealed partial class Game : ISerializable
    {
        /// <summary>
        /// Scans RoomList in order and returns the first room whose Name equals roomname, ignoring
        /// case under the current culture, or null when none matches. The parameter is passed by
        /// ref but never assigned here; ref lets ValidateCheck pass a check's field directly.
        /// </summary>
        public Room GetRoomByName(ref string roomname)
        {
            for (int i = 0; i < this.RoomList.Count; i++)
            {
                if (string.Compare(roomname, ((Room) this.RoomList[i]).Name, true) == 0)
                {
                    return (Room)this.RoomList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first room whose UniqueID equals roomid, or null. CompareTo returning zero
        /// means the two Guids are equal.
        /// </summary>
        public Room GetRoomByID(Guid roomid)
        {
            foreach (Room room in RoomList)
            {
                if (roomid.CompareTo(room.UniqueID) == 0)
                {
                    return room;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns an Image when the stored bytes decode, the path of a temp file holding those
        /// bytes when they don't, or null when no picture has that name or no bytes were found.
        /// Only the first picture whose name matches is tried.
        /// </summary>
        public object GetPictureByName(string picname)
        {
            for (int i = 0; i < this.PictureList.Count; i++)
            {
                if (string.Compare(picname, ((GamePicture)PictureList[i]).TheName, true) == 0)
                {
                    byte[] imagedata = null;
                    try 
                    {
                        // The query uses the picture's stored TheName, not the picname text passed
                        // in, so the case of the stored name is what the database sees. If the
                        // query finds no row, imagedata stays null and the loop moves on.
                        SqlCeConnection conn = GetDBConnection(); 
                        SqlCeCommand cmd = new SqlCeCommand("SELECT Image FROM Images WHERE ImageName = @imagename",conn);
                        cmd.Parameters.AddWithValue("imagename",((GamePicture)PictureList[i]).TheName);

                        SqlCeDataReader rdr = cmd.ExecuteReader();

                        if(rdr.Read())
                        {
                            imagedata = (byte[])rdr["Image"];
                        }
                        rdr.Close();
                        cmd.Dispose();
                    }catch
                    {
                        // Any failure in the database path, such as a missing connection or table,
                        // falls back to the bytes kept on the GamePicture itself.
                        imagedata = ((GamePicture)PictureList[i]).ImageData;
                    }
                    if (imagedata != null) 
                    {
                        try 
                        {
                            MemoryStream msintercept = new MemoryStream(imagedata);
                            using (Image img = System.Drawing.Image.FromStream(msintercept))
                            {
                                // Reading the first frame dimension and the frame count makes
                                // unsupported data throw here, which sends control to the temp-file
                                // branch.
                                FrameDimension thedimension = new FrameDimension(img.FrameDimensionsList[0]);
                                img.GetFrameCount(thedimension);
                                // A second Image is built from the same stream and returned. The
                                // probe image is not the one handed back, and is disposed.
                                return System.Drawing.Image.FromStream(msintercept);
                            }
                        }
                        catch
                        {
                            //probably an unknown format, save it out and return the file name
                            string strFileName = Path.GetFileName(picname);
                            // Path.GetFileName removes any folders from picname, so the file
                            // always lands directly in the temp folder. For example,
                            // "art\door.xyz" becomes "<temp>\door.xyz".
                            string strNewFilePath = Path.GetTempPath();
                            strNewFilePath = Path.Combine(strNewFilePath,strFileName);
                            try 
                            {
                                FileStream fs = new FileStream(strNewFilePath,FileMode.Create);
                                fs.Write(imagedata,0,imagedata.Length);
                                fs.Flush();
                                fs.Close();
                                fs.Dispose();
                            }
                            catch(Exception)
                            {
                                //perhaps file is in use, try a new filename
                                strNewFilePath = Path.GetTempPath();
                                // The retry puts the current time, in digits only, in front of the
                                // file name so it differs from the first path. An exception thrown
                                // during this second write is not caught and leaves the method.
                                strNewFilePath = Path.Combine(strNewFilePath,DateTime.Now.ToString("yyyyMMddHHmmssfff") + strFileName);
                                FileStream fs = new FileStream(strNewFilePath,FileMode.Create);
                                fs.Write(imagedata,0,imagedata.Length);
                                fs.Flush();
                                fs.Close();
                                fs.Dispose();
                            }
                            // The caller gets a string path instead of an Image and must check the
                            // returned type.
                            return strNewFilePath;
                        }
                    }
                }
            }
            // Reached when no picture name matches or a matching picture had no bytes.
            return null;
        }

        /// <summary>
        /// Returns the GamePicture entry itself, first case-insensitive name match or null, without
        /// loading any image data.
        /// </summary>
        public GamePicture GetGamePictureByName(string picname)
        {
            for (int i = 0; i < this.PictureList.Count; i++)
            {
                if (string.Compare(picname, ((GamePicture)PictureList[i]).TheName, true) == 0)
                {
                    return (GamePicture)this.PictureList[i];
                }
            }
            return null;
        }

        public Character GetCharacterByName(string charname)
        {
            for (int i = 0; i < this.CharacterList.Count; i++)
            {
                if (string.Compare(charname, ((Character)CharacterList[i]).Charname, true) == 0)
                {
                    return (Character)this.CharacterList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Matches objectname against each object's UniqueIdentifier text, not its name, so it
        /// expects a GUID string. Because the compare ignores case, upper- and lower-case hex both
        /// match.
        /// </summary>
        public GameObject GetObjectByName(string objectname)
        {
            for (int i = 0; i < this.ObjectList.Count; i++)
            {
                if (string.Compare(objectname, ((GameObject)ObjectList[i]).UniqueIdentifier.ToString(), true) == 0)
                {
                    return (GameObject)this.ObjectList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Matches against the object's name field, ignoring case. The Validate methods use it to
        /// turn a name into an identifier; with duplicate names the first in ObjectList wins.
        /// </summary>
        public GameObject GetObjectByNameOld(string objectname)
        {
            for (int i = 0; i < this.ObjectList.Count; i++)
            {
                if (string.Compare(objectname, ((GameObject)ObjectList[i]).name, true) == 0)
                {
                    return (GameObject)this.ObjectList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Matches mnuitemguid against each QuickCommands entry's UniqueID text, ignoring case, and
        /// returns the first match or null.
        /// </summary>
        public QuickMenuItem GetMenuItemByID(string mnuitemguid)
        {
            for (int i = 0; i < this.QuickCommands.Count; i++)
            {
                if (string.Compare(mnuitemguid, ((QuickMenuItem)QuickCommands[i]).UniqueID.ToString(), true) == 0)
                {
                    return (QuickMenuItem)this.QuickCommands[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first timer in TimerList whose Name matches, ignoring case, or null.
        /// </summary>
        public Timer GetTimerByName(string timername)
        {
            for (int i = 0; i < this.TimerList.Count; i++)
            {
                if (string.Compare(timername, ((Timer)TimerList[i]).Name, true) == 0)
                {
                    return (Timer)this.TimerList[i];
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the first exit of the current room whose Direction equals dir. If no exit matches,
        /// the player stays where they are.
        /// </summary>
        public void MovePlayer(Exit.Directions dir)
        {
            for (int i = 0; i < this.ThePlayer.CurrentRoom.Exits.Count; i++)
            {
                Exit exit = (Exit)ThePlayer.CurrentRoom.Exits[i];
                if (exit.Direction == dir)
                {
                    // DestinationRoom is stored as text and parsed here, so text that isn't a GUID
                    // throws FormatException. An identifier with no matching room sets CurrentRoom
                    // to null.
                    ThePlayer.CurrentRoom = GetRoomByID(new Guid(exit.DestinationRoom));
                    return;
                }
            }
        }

        /// <summary>
        /// Rewrites name references in place across the action's pass list, fail list and
        /// conditions. Entries are typed with as, so an entry that is neither a Command nor a
        /// Condition is skipped.
        /// </summary>
        private void ValidateAction(ref Action act)
        {
            for (int i = 0;i < act.PassCommands.Count;i++)
            {
                Command apc = act.PassCommands[i] as Command;
                Condition acond = act.PassCommands[i] as Condition;
            
                if (apc != null)
                {
                    ValidateCommand(ref apc);
                }
                else if (acond != null)
                {
                    ValidateCondition(ref acond);
                }
            }
            for (int j = 0; j < act.FailCommands.Count; j++)
            {
                Command afc = act.FailCommands[j] as Command;
                Condition afcond = act.FailCommands[j] as Condition;

                if (afc != null)
                {
                    ValidateCommand(ref afc);
                }
                else if (afcond != null)
                {
                    ValidateCondition(ref afcond);
                }
            }
            // Every entry in Conditions is cast directly to Condition, so a different type there
            // throws InvalidCastException.
            for (int k = 0; k < act.Conditions.Count; k++)
            {
                Condition thecond = (Condition)act.Conditions[k];
                ValidateCondition(ref thecond);
            }
            
        }

        /// <summary>
        /// Converts the condition's checks first, then its pass and fail entries, recursing into
        /// nested conditions to any depth. The two separate if tests act like else-if, because one
        /// entry can't be both a Command and a Condition.
        /// </summary>
        private void ValidateCondition(ref Condition thecondition)
        {
            for (int i = 0; i < thecondition.Checks.Count; i++)
            {
                Check chk = (Check)thecondition.Checks[i];
                ValidateCheck(ref chk);
            }
            for (int j = 0; j < thecondition.PassCommands.Count; j++)
            {
                Command apc = thecondition.PassCommands[j] as Command;
                Condition acond = thecondition.PassCommands[j] as Condition;
                if (apc != null)
                {
                    ValidateCommand(ref apc);
                }
                if (acond != null)
                {
                    ValidateCondition(ref acond);
                }

            }
            for (int k = 0; k < thecondition.FailCommands.Count; k++)
            {
                Command afc = thecondition.FailCommands[k] as Command;
                Condition afcond = thecondition.FailCommands[k] as Condition;

                if (afc != null)
                {
                    ValidateCommand(ref afc);
                }

                if (afcond != null)
                {
                    ValidateCondition(ref afcond);
                }
            }
        }

        /// <summary>
        /// For each check type, a step is tried as a Guid first. Only when the constructor throws,
        /// for bad format or null, is the text looked up as an object or room name and replaced
        /// with that item's identifier text. An unknown name leaves the text as it is. Example: an
        /// item-in-room check with step 2 "lamp" and step 3 "Hall" gets both replaced by the
        /// identifier strings of the lamp object and the Hall room.
        /// </summary>
        private void ValidateCheck(ref Check thecheck)
        {
            switch (thecheck.CondType)
            {
                case Condition.ConditionType.CT_Item_In_Room:
                    // Each name is looked up twice, once to test for null and once to read the
                    // identifier.
                    try { new Guid(thecheck.ConditionStep2); }
                    catch
                    {
                        if (this.GetObjectByNameOld(thecheck.ConditionStep2) != null)
                        {
                            thecheck.ConditionStep2 = this.GetObjectByNameOld(thecheck.ConditionStep2).UniqueIdentifier.ToString();
                        }
                    }
                    try { new Guid(thecheck.ConditionStep3); }
                    catch
                    {
                        // Passing thecheck.ConditionStep3 by ref requires it to be a field, since
                        // a property can't be passed by ref.
                        if (this.GetRoomByName(ref thecheck.ConditionStep3) != null)
                        {
                            thecheck.ConditionStep3 = this.GetRoomByName(ref thecheck.ConditionStep3).UniqueID.ToString();
                        }
                    }
                    break;
                case Condition.ConditionType.CT_Item_Held_By_Character:
                    try { new Guid(thecheck.ConditionStep3); }
                    catch
                    {
                        if (this.GetObjectByNameOld(thecheck.ConditionStep3) != null)
                        {
                            thecheck.ConditionStep3 = this.GetObjectByNameOld(thecheck.ConditionStep3).UniqueIdentifier.ToString();
                        }
                    }
                    break;
                case Condition.ConditionType.CT_Item_Held_By_Player:
                case Condition.ConditionType.CT_Item_Not_Held_By_Player:
                case Condition.ConditionType.CT_Item_State_Check:
                    try { new Guid(thecheck.ConditionStep2); }
                    catch
                    {
                        if (this.GetObjectByNameOld(thecheck.ConditionStep2) != null)
                        {
                            thecheck.ConditionStep2 = this.GetObjectByNameOld(thecheck.ConditionStep2).UniqueIdentifier.ToString();
                        }
                    }
                    break;
                case Condition.ConditionType.CT_Item_In_Object:
                    try { new Guid(thecheck.ConditionStep2); }
                    catch
                    {
                        if (this.GetObjectByNameOld(thecheck.ConditionStep2) != null)
                        {
                            thecheck.ConditionStep2 = this.GetObjectByNameOld(thecheck.ConditionStep2).UniqueIdentifier.ToString();
                        }
                    }
                    try { new Guid(thecheck.ConditionStep3); }
                    catch
                    {
                        if (this.GetObjectByNameOld(thecheck.ConditionStep3) != null)
                        {
                            thecheck.ConditionStep3 = this.GetObjectByNameOld(thecheck.ConditionStep3).UniqueIdentifier.ToString();
                        }
                    }
                    break;
                // These check types are left unchanged.
                case Condition.ConditionType.CT_Item_In_RoomGroup:
                    break;
                case Condition.ConditionType.CT_Item_Not_In_Object:
                    break;
                case Condition.ConditionType.CT_Player_In_Room:
                    try { new Guid(thecheck.ConditionStep2); }
                    catch
                    {
                        if (this.GetRoomByName(ref thecheck.ConditionStep2) != null)
                        {
                            thecheck.ConditionStep2 = this.GetRoomByName(ref thecheck.ConditionStep2).UniqueID.ToString();
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Rewrites the object or room references in a command's second and third parts according
        /// to its cmdtype. The keywords SELF, CURRENT and VOID map to the fixed Guids on GameObject
        /// and Room, and other non-GUID text is resolved by name. Types not listed in the switch
        /// are left as they are.
        /// </summary>
        private void ValidateCommand(ref Command thecommand)
        {
            // The original texts are copied before the switch. Lookups use these copies even after
            // a part has been reassigned, and a local is what GetRoomByName takes by ref.
            string commandpart2 = thecommand.CommandPart2;
            string commandpart3 = thecommand.CommandPart3;
            switch (thecommand.cmdtype)
            {
                case Command.CommandType.CT_ROOM_MOVE_ITEMS_TO_PLAYER:
                    break;
                case Command.CommandType.CT_ROOM_SET_CUSTOM_PROPERTY:
                    break;
                case Command.CommandType.CT_ROOM_SET_CUSTOM_PROPERTY_JS:
                    break;
                case Command.CommandType.CT_DISPLAYITEMDESC:
                case Command.CommandType.CT_MOVEITEMTOCHAR:
                case Command.CommandType.CT_MOVEITEMTOINV:
                case Command.CommandType.CT_SETOBJECTACTION:
                case Command.CommandType.CT_SETITEMDESC:
                case Command.CommandType.CT_SETLOCKEDUNLOCKED:
                case Command.CommandType.CT_SETOPENCLOSED:
                case Command.CommandType.CT_SETITEMTOWORN:
                case Command.CommandType.CT_ITEM_SET_VISIBILITY:
                case Command.CommandType.CT_MOVEINVENTORYTOCHAR:
                    // The else-if test is always true when reached, so "SELF" always becomes
                    // GameObject.SelfObjectGuid text.
                    if (thecommand.CommandPart2 != "SELF")
                    {
                        try { new Guid(commandpart2); }
                        catch
                        {
                            // When no object has the name, reading UniqueIdentifier on null throws
                            // and the empty catch leaves CommandPart2 unchanged.
                            try { thecommand.CommandPart2 = this.GetObjectByNameOld(commandpart2).UniqueIdentifier.ToString(); } catch { }
                        }
                    }
                    else if (thecommand.CommandPart2 == "SELF")
                    {
                        thecommand.CommandPart2 = GameObject.SelfObjectGuid.ToString();
                    }
                    break;
                case Command.CommandType.CT_DISPLAYROOMDESCRIPTION:
                case Command.CommandType.CT_DISPLAYROOMPICTURE:
                case Command.CommandType.CT_SETROOMACTION:
                case Command.CommandType.CT_SETROOMDESCRIPTION:
                case Command.CommandType.CT_SETEXIT:
                case Command.CommandType.CT_ROOM_SET_NAME_OVERRIDE:
                case Command.CommandType.CT_MOVEINVENTORYTOROOM:
                case Command.CommandType.CT_MOVEPLAYER:
                    // Room targets accept the CURRENT and VOID keywords, which become
                    // Room.CurrentRoomGuid and Room.VoidRoomGuid text. Any other non-GUID text is
                    // treated as a room name.
                    if (thecommand.CommandPart2 != "CURRENT" && thecommand.CommandPart2 != "VOID")
                    {
                        try { new Guid(commandpart2); }
                        catch
                        {
                            // As with objects, an unknown room name throws on UniqueID and is
                            // swallowed, leaving the original text.
                            try { thecommand.CommandPart2 = this.GetRoomByName(ref commandpart2).UniqueID.ToString(); }
                            catch { }
                        }
                    }
                    else if (thecommand.CommandPart2 == "CURRENT")
                    {
                        thecommand.CommandPart2 = Room.CurrentRoomGuid.ToString();
                    }
                    else if (thecommand.CommandPart2 == "VOID")
                    {
                        thecommand.CommandPart2 = Room.VoidRoomGuid.ToString();
                    }
                    break;
                // A character move keeps its room in the third part, so only CommandPart3 is
                // resolved here.
                case Command.CommandType.CT_MOVECHAR:
                    if (thecommand.CommandPart3 != "CURRENT" && thecommand.CommandPart3 != "VOID")
                    {
                        try { new Guid(commandpart3); }
                        catch
                        {
                            try { thecommand.CommandPart3 = this.GetRoomByName(ref commandpart3).UniqueID.ToString(); }
                            catch { }
                        }
                    }
                    else if (thecommand.CommandPart3 == "CURRENT")
                    {
                        thecommand.CommandPart3 = Room.CurrentRoomGuid.ToString();
                    }
                    else if (thecommand.CommandPart3 == "VOID")
                    {
                        thecommand.CommandPart3 = Room.VoidRoomGuid.ToString();
                    }
                    break;
                // Both parts name objects and are resolved one after the other, each from its own
                // saved copy. For example, "SELF" and "box" become the self Guid and the box's
                // identifier.
                case Command.CommandType.CT_MOVEITEMTOOBJ:
                    if (thecommand.CommandPart2 != "SELF")
                    {
                        try { new Guid(commandpart2); }
                        catch
                        {
                            try { thecommand.CommandPart2 = this.GetObjectByNameOld(commandpart2).UniqueIdentifier.ToString(); } catch { }
                        }
                    }
                    else if (thecommand.CommandPart2 == "SELF")
                    {
                        thecommand.CommandPart2 = GameObject.SelfObjectGuid.ToString();
                    }
                    if (thecommand.CommandPart3 != "SELF")
                    {
                        try { new Guid(commandpart3); }
                        catch
                        {
                            try { thecommand.CommandPart3 = this.GetObjectByNameOld(commandpart3).UniqueIdentifier.ToString(); } catch { }
                        }
                    }
                    else if (thecommand.CommandPart3 == "SELF")
                    {
                        thecommand.CommandPart3 = GameObject.SelfObjectGuid.ToString();
                    }
                    break;
                // The second part is an object, SELF allowed, and the third part is a room,
                // CURRENT and VOID allowed.
                case Command.CommandType.CT_MOVEITEMTOROOM:
                    if (thecommand.CommandPart2 != "SELF")
                    {
                        try { new Guid(commandpart2); }
                        catch
                        {
                            try { thecommand.CommandPart2 = this.GetObjectByNameOld(commandpart2).UniqueIdentifier.ToString(); } catch { }
                        }
                    }
                    else if (thecommand.CommandPart2 == "SELF")
                    {
                        thecommand.CommandPart2 = GameObject.SelfObjectGuid.ToString();
                    }
                    if (thecommand.CommandPart3 != "CURRENT" && thecommand.CommandPart3 != "VOID")
                    {
                        try { new Guid(commandpart3); }
                        catch
                        {
                            try { thecommand.CommandPart3 = this.GetRoomByName(ref commandpart3).UniqueID.ToString(); }
                            catch { }
                        }
                    }
                    else if (thecommand.CommandPart3 == "CURRENT")
                    {
                        thecommand.CommandPart3 = Room.CurrentRoomGuid.ToString();
                    }
                    else if (thecommand.CommandPart3 == "VOID")
                    {
                        thecommand.CommandPart3 = Room.VoidRoomGuid.ToString();
                    }
                    break;
                // These command types are left unchanged.
                case Command.CommandType.CT_ITEM_LAYERED_REMOVE:
                    break;
                case Command.CommandType.CT_ITEM_LAYERED_WEAR:
                    break;
                case Command.CommandType.CT_ITEM_SET_CUSTOM_PROPERTY:
                    break;
                case Command.CommandType.CT_ITEM_SET_CUSTOM_PROPERTY_JS:
                    break;
                case Command.CommandType.CT_ITEM_SET_NAME_OVERRIDE:
                    break;
            }
        }
    }
}
