/*
 * Models one game location and moves it between memory, .NET binary serialization, an XML text
 * format and a SQL Server Compact database. The default constructor seeds four named actions and
 * one exit for each of twelve directions. The reader constructor builds a room from a tblRoom row
 * plus its child rows in the Exits, CustomProperties and Actions tables, which UpdateDatabase writes.
 * GetObjectData and the serialization constructor must use the same key names. SetXMLData merges
 * parsed exits, actions and properties into what the default constructor created, and may add
 * properties to other rooms in the game. GetExit and GetActionByName are linear lookups over the
 * same lists.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Security.Permissions;
using System.Text;



namespace Rags
{
	[Serializable()]
	public sealed class Room: ISerializable
	{
		public string Description = "";
		public string SDesc = "";
		public string Name = "";
	
		/// <summary>
		/// Every new room gets a fresh identifier. Database rows, XML and serialized data overwrite
		/// it with the stored value.
		/// </summary>
		public Guid UniqueID = Guid.NewGuid();
		public string Group = "";
		/// <summary>
		/// Holds Exit objects. After the default constructor or FixExits there is one exit per
		/// direction, and GetExit returns only the first match for a direction.
		/// </summary>
		public ArrayList Exits = new ArrayList();

		/// <summary>
		/// Holds Action objects, looked up by name. SetXMLData compares names case-sensitively,
		/// while GetActionByName ignores case.
		/// </summary>
		public ArrayList Actions = new ArrayList(); //Room actions
		public ArrayList CustomProperties = new ArrayList();

		public string RoomPic = "";//Location of the primary room picture
		public string LayeredRoomPic = "";

		public bool bEnterFirstTime = false;

		public bool bLeaveFirstTime = false;

		/// <summary>
		/// Seeds the actions Enter, Exit, Leaving and Entering, then twelve exits in a fixed order.
		/// SetXMLData relies on these: it replaces exits in place by direction and drops XML exits
		/// whose direction is not already in the list.
		/// </summary>
		public Room()
		{
			//Default Actions
			Action NewEnterAction = new Action();
			NewEnterAction.name = "Enter";
			Actions.Add(NewEnterAction);

			Action NewExitAction = new Action();
			NewExitAction.name = "Exit";
			Actions.Add(NewExitAction);

			Action NewLeaveAction = new Action();
			NewLeaveAction.name = "Leaving";
			Actions.Add(NewLeaveAction);

			Action NewEnteringAction = new Action();
			NewEnteringAction.name = "Entering";
			Actions.Add(NewEnteringAction);

			//Default Exits
			Exit NorthExit = new Exit();
			NorthExit.Direction = Exit.Directions.North;
			Exits.Add(NorthExit);
			
			Exit SouthExit = new Exit();
			SouthExit.Direction = Exit.Directions.South;
			Exits.Add(SouthExit);

			Exit WestExit = new Exit();
			WestExit.Direction = Exit.Directions.West;
			Exits.Add(WestExit);
			
			Exit EastExit = new Exit();
			EastExit.Direction = Exit.Directions.East;
			Exits.Add(EastExit);

			Exit UpExit = new Exit();
			UpExit.Direction = Exit.Directions.Up;
			Exits.Add(UpExit);

			Exit DownExit = new Exit();
			DownExit.Direction = Exit.Directions.Down;
			Exits.Add(DownExit);

			Exit NorthWestExit = new Exit();
			NorthWestExit.Direction = Exit.Directions.NorthWest;
			Exits.Add(NorthWestExit);

			Exit NorthEastExit = new Exit();
			NorthEastExit.Direction = Exit.Directions.NorthEast;
			Exits.Add(NorthEastExit);

			Exit SouthWestExit = new Exit();
			SouthWestExit.Direction = Exit.Directions.SouthWest;
			Exits.Add(SouthWestExit);

			Exit SouthEastExit = new Exit();
			SouthEastExit.Direction = Exit.Directions.SouthEast;
			Exits.Add(SouthEastExit);

			Exit InExit = new Exit();
			InExit.Direction = Exit.Directions.In;
			Exits.Add(InExit);

			Exit OutExit = new Exit();
			OutExit.Direction = Exit.Directions.Out;
			Exits.Add(OutExit);
		}

		/// <summary>
		/// Does not chain to the default constructor, so Exits and Actions start empty and hold
		/// only the rows found for this room's UniqueID. Call FixExits afterwards if every
		/// direction must exist. The casts to bool throw if the column holds a database null.
		/// </summary>
		public Room(SqlCeDataReader dr)
		{
			Description = dr["Description"].ToString();
			SDesc= dr["SDesc"].ToString();
			Name= dr["Name"].ToString();
			RoomPic = dr["RoomPic"].ToString();

			bEnterFirstTime = (bool) dr["bEnterFirstTime"];
			bLeaveFirstTime = (bool) dr["bLeaveFirstTime"];
			// The UniqueID column is stored as text. A value that is not in GUID format makes the
			// Guid constructor throw.
			UniqueID = new Guid(dr["UniqueID"].ToString());
			Group = dr["Group"].ToString();
			LayeredRoomPic = dr["LayeredRoomPic"].ToString();

			// All three child queries share this connection. Each reader is closed before the next
			// command runs.
			SqlCeConnection myConnection = Game.GetDBConnection();

			SqlCeCommand myCommandExits = new SqlCeCommand("select * from Exits where RoomID = @RoomID", myConnection);
			myCommandExits.Parameters.AddWithValue("RoomID", UniqueID.ToString());
			SqlCeDataReader dr2 = myCommandExits.ExecuteReader();

			while ( dr2.Read() )
			{
				Exits.Add(new Exit(dr2));
			}

			dr2.Close();dr2.Dispose();
			myCommandExits.Dispose();

			SqlCeCommand myCommandCustomProps = new SqlCeCommand("select * from CustomProperties where RoomID = @RoomID", myConnection);
			SqlCeParameter myParm2 = myCommandCustomProps.Parameters.AddWithValue("RoomID", UniqueID.ToString());
			dr2 = myCommandCustomProps.ExecuteReader();

			while ( dr2.Read() )
			{
				CustomProperties.Add(new CustomProperty(dr2));
			}

			dr2.Close();dr2.Dispose();
			myCommandCustomProps.Dispose();


			SqlCeCommand myCommandActions = new SqlCeCommand("select * from Actions where RoomID = @RoomID", myConnection);
			myParm2 = myCommandActions.Parameters.AddWithValue("RoomID", UniqueID.ToString());
			dr2 = myCommandActions.ExecuteReader();

			while ( dr2.Read() )
			{
				// Each Actions row holds the XML text that UpdateDatabase produced with
				// Action.GetXMLData, so the action is rebuilt from that string.
				Actions.Add(new Action(dr2["ScriptDescription"].ToString()));
			}

			dr2.Close();dr2.Dispose();
			myCommandActions.Dispose();
		}

		// Special constructor (used when deserializing) to allow version checking
		protected Room(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new System.ArgumentNullException("info");
			}

			// Description through Actions are required; a missing entry throws out to the outer
			// catch. The later fields each have their own try/catch, so data written without them
			// still loads with a default value.
			try
			{
				Description = (string) info.GetValue("Description", Description.GetType());
				SDesc = (string) info.GetValue("SDesc", SDesc.GetType());
				Name = (string) info.GetValue("Name", Name.GetType());
				RoomPic = (string) info.GetValue("RoomPic", RoomPic.GetType());
				Exits = (ArrayList) info.GetValue("Exits", Exits.GetType());
				Actions = (ArrayList) info.GetValue("Actions",Actions.GetType());
				try
				{
					this.bEnterFirstTime = (bool) info.GetValue("bEnterFirstTime",bEnterFirstTime.GetType());
				}
				catch
				{
					this.bEnterFirstTime = false;
				}
				try
				{
					this.bLeaveFirstTime = (bool) info.GetValue("bLeaveFirstTime",bLeaveFirstTime.GetType());
				}
				catch
				{
					this.bLeaveFirstTime = false;
				}
				try
				{
					this.UniqueID = (Guid) info.GetValue("UniqueID",UniqueID.GetType());
				}
				catch
				{
					// With no stored identifier the room gets a new random one, so references made
					// by the old identifier will not match it.
					this.UniqueID = Guid.NewGuid();
				}
				try
				{
					this.Group = (string) info.GetValue("Group",Group.GetType());
				}
				catch
				{
					this.Group = "";
				}
				try
				{
					LayeredRoomPic = (string) info.GetValue("LayeredRoomPic",LayeredRoomPic.GetType());
				}
				catch
				{
					LayeredRoomPic = "";
				}
				try
				{
					CustomProperties =  (ArrayList) info.GetValue("CustomProperties",CustomProperties.GetType());
				}
				catch
				{
					CustomProperties = new ArrayList();
				}
			}
			catch (Exception e)
			{
				throw new System.Exception("Error loading Rags Room Data",e.InnerException);
			}
		}



		/// <summary>
		/// Fixed, well-known identifiers that other code can compare room identifiers against.
		/// VoidRoomGuid is also written as this room's UniqueID if adding the real one fails.
		/// </summary>
		public static Guid CurrentRoomGuid = new Guid("079AA0DF-149C-4c3a-B439-9B549D741025");
		public static Guid VoidRoomGuid = new Guid("B3544D5C-B372-466b-8707-7400ECAC6C41");

		[SecurityPermissionAttribute(SecurityAction.LinkDemand,
			Flags=SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info==null)
			{
				throw new System.ArgumentNullException("info");
			}
			info.AddValue("Description",Description,Description.GetType());
			info.AddValue("SDesc",SDesc,SDesc.GetType());
			info.AddValue("Name",Name,Name.GetType());
			info.AddValue("RoomPic",RoomPic,RoomPic.GetType());
			info.AddValue("LayeredRoomPic",LayeredRoomPic,LayeredRoomPic.GetType());
			info.AddValue("Exits",Exits,Exits.GetType());
			info.AddValue("Actions",Actions,Actions.GetType());
			info.AddValue("bEnterFirstTime",bEnterFirstTime,bEnterFirstTime.GetType());
			info.AddValue("bLeaveFirstTime",bLeaveFirstTime,bLeaveFirstTime.GetType());
			try
			{
				info.AddValue("UniqueID",UniqueID,UniqueID.GetType());
			}
			catch
			{
				info.AddValue("UniqueID",VoidRoomGuid,VoidRoomGuid.GetType());
			}
			info.AddValue("Group",Group,Group.GetType());
			info.AddValue("CustomProperties",CustomProperties,CustomProperties.GetType());
		}


		/// <summary>
		/// Returns the first exit with the given direction, or null when the list has none, as can
		/// happen for a room loaded from the database before FixExits.
		/// </summary>
		public Exit GetExit(Exit.Directions dir)
		{
			for (int i = 0 ; i < Exits.Count ; i++)
			{
				if (((Exit) Exits[i]).Direction == dir)
				{
					return ((Exit) Exits[i]);
				}
			}
			return null;
		}

		/// <summary>
		/// Appends one Room element to the caller's builder. The Exits and CustomProperties
		/// elements are always written, even when empty, but the Actions element only when there is
		/// at least one action. LayeredRoomPic and the two first-time flags are not part of this
		/// XML.
		/// </summary>
		public void GetXMLData(ref System.Text.StringBuilder CurDoc)
		{


			CurDoc.Append("<Room>");

			Game.AddXMLSection(ref CurDoc, "Name", Name);
			Game.AddXMLSection(ref CurDoc, "Description", Description);
			Game.AddXMLSection(ref CurDoc, "SDesc", SDesc);
			Game.AddXMLSection(ref CurDoc, "RoomPic", RoomPic);
			Game.AddXMLSection(ref CurDoc, "UniqueID", UniqueID.ToString());
			Game.AddXMLSection(ref CurDoc, "Group", Group.ToString());
			
			CurDoc.Append("<Exits>");
			foreach (Exit e in this.Exits)
			{
				e.GetXMLData(ref CurDoc);
			}
			CurDoc.Append("</Exits>");

			if (Actions.Count > 0 )
			{
				CurDoc.Append("<Actions>");
				foreach (Action act in this.Actions)
				{
					act.GetXMLData(ref CurDoc);
				}
				CurDoc.Append("</Actions>");
			}

			CurDoc.Append("<CustomProperties>");
			foreach (CustomProperty cp in CustomProperties)
			{
				cp.GetXMLData(ref CurDoc);
			}
			CurDoc.Append("</CustomProperties>");
			CurDoc.Append("</Room>");


		}

		/// <summary>
		/// Merges XML into a room that usually still holds the default constructor's contents. A
		/// scalar element that is missing leaves the current value unchanged.
		/// </summary>
		public void SetXMLData(ref XmlNode CurNode, Game TheGame)
		{

			XmlNode Section = null;

			Section = Game.GetXMLSection(ref CurNode, "Name");
			if (Section != null)
				Name = Section.InnerText;

			Section = Game.GetXMLSection(ref CurNode, "Description");
			if (Section != null)
				Description = Section.InnerText;

			Section = Game.GetXMLSection(ref CurNode, "SDesc");
			if (Section != null)
				SDesc = Section.InnerText;

			Section = Game.GetXMLSection(ref CurNode, "RoomPic");
			if (Section != null)
				RoomPic = Section.InnerText;

			Section = Game.GetXMLSection(ref CurNode, "UniqueID");
			// Throws if the text is not a valid GUID.
			if (Section != null)
				UniqueID = new Guid(Section.InnerText);

			Section = Game.GetXMLSection(ref CurNode, "Group");
			if (Section != null)
				Group = Section.InnerText;

			//Exits
			Section = Game.GetXMLSection(ref CurNode, "Exits");
			if (Section != null)
			{
				// Each parsed exit replaces the existing exit with the same direction at the same
				// index, keeping the list order. An exit whose direction is not present is
				// dropped.
				for (int i=0;i<Section.ChildNodes.Count; i++)
				{
					XmlNode cn = Section.ChildNodes[ i ];
					Exit newExit = new Exit();
					newExit.SetXMLData(ref cn,TheGame);

					int curposition = -1;
					foreach (Exit fexit in Exits)
					{
						curposition++;
						if (fexit.Direction == newExit.Direction)
						{
							Exits.Remove(fexit);
							Exits.Insert(curposition,newExit);
							// The break leaves the foreach right after the list is changed, so the
							// enumerator is never advanced over the modified list.
							break;
						}
					}
				}
			}
			Section = Game.GetXMLSection(ref CurNode, "Actions");
			if (Section != null)
			{
				for (int i=0;i<Section.ChildNodes.Count; i++)
				{
					XmlNode cn = Section.ChildNodes[ i ];
					Action newAction = new Action();
					newAction.SetXMLData(ref cn);
					// A same-named action is removed and the new one appended. For example,
					// reading Exit into [Enter, Exit, Leaving, Entering] gives [Enter, Leaving,
					// Entering, Exit].
					foreach (Action act in Actions)
					{
						if (act.name == newAction.name)
						{
							Actions.Remove(act);
							break;
						}
					}
					int pos = Actions.Add(newAction);
				}
			}

			// Starts this room with the custom property entries held by the first room in the
			// game's list, so every room carries the same property names.
			if (TheGame.RoomList.Count > 0)
			{
				foreach (CustomProperty cp in ((Room) TheGame.RoomList[0]).CustomProperties)
				{
					CustomProperties.Add(cp);
				}
			}

			Section = Game.GetXMLSection(ref CurNode, "CustomProperties");
			if (Section != null)
			{
				for (int i=0;i<Section.ChildNodes.Count; i++)
				{
					XmlNode cn = Section.ChildNodes[ i ];
					CustomProperty newCP = new CustomProperty();
					newCP.SetXMLData(ref cn);

					// A property that already exists here is replaced at the end of the list. A
					// property name this room lacks is added to this room and to every room in
					// TheGame.RoomList, keeping the property names the same across rooms.
					bool bNotFound = true;
					foreach (CustomProperty ecp in CustomProperties)
					{
						if (ecp.Name == newCP.Name)
						{
							CustomProperties.Remove(ecp);
							bNotFound = false;
							break;
						}
					}
					if (bNotFound)
					{
						foreach (Room rm in TheGame.RoomList)
						{
							int pos = rm.CustomProperties.Add(newCP);
						}
					}
					CustomProperties.Add(newCP);
				}
			}

		}

		/// <summary>
		/// Matches names ignoring case and returns the first hit, or null when the name is absent
		/// or Actions is null.
		/// </summary>
		public Action GetActionByName(string actionname)
		{
			if (Actions != null)
			{
				for (int i = 0 ; i < Actions.Count ; i++)
				{
					if (string.Compare(actionname,((Action) Actions[i]).name,true) == 0)
					{
						return ((Action) Actions[i]);
					}
				}
			}
			return null;
		}



		/// <summary>
		/// Prefers SDesc when it has any non-whitespace text and returns it untrimmed. For example,
		/// an SDesc of "  " falls back to Name, while " Hall" is returned as " Hall".
		/// </summary>
		public string GetName()
		{
			if ((SDesc.Trim().Length > 0))
				return SDesc;
			return Name;
		}

		/// <summary>
		/// Only inserts: one Rooms row, then one row per action, custom property and exit, each
		/// keyed by this room's UniqueID as text. No existing rows are updated or deleted. The
		/// reader constructor reads these same tables back.
		/// </summary>
		internal void UpdateDatabase()
		{
			SqlCeConnection myConnection = Game.GetDBConnection();
			// Group is bracketed because GROUP is a reserved word in SQL.
			SqlCeCommand myCommand = new SqlCeCommand("insert into Rooms (UniqueID, Description, SDesc, Name, RoomPic, bEnterFirstTime, bLeaveFirstTime, [Group], LayeredRoomPic) values (@ID, @Description, @SDesc, @Name, @RoomPic, @bEnterFirstTime, @bLeaveFirstTime, @Group, @LayeredRoomPic)", myConnection);
			SqlCeParameter myParm = myCommand.Parameters.AddWithValue("ID", UniqueID.ToString());
			SqlCeParameter myParm1 = myCommand.Parameters.AddWithValue("Description", Description);
			SqlCeParameter myParm2 = myCommand.Parameters.AddWithValue("SDesc", SDesc);
			myParm = myCommand.Parameters.AddWithValue("Name", Name);
			myParm = myCommand.Parameters.AddWithValue("RoomPic", RoomPic);
			myParm = myCommand.Parameters.AddWithValue("bEnterFirstTime", bEnterFirstTime);
			myParm2 = myCommand.Parameters.AddWithValue("bLeaveFirstTime", bLeaveFirstTime);
			myParm = myCommand.Parameters.AddWithValue("Group", Group);
			SqlCeParameter myParm3 = myCommand.Parameters.AddWithValue("LayeredRoomPic", LayeredRoomPic);
			int rowsAffected = myCommand.ExecuteNonQuery();
			myCommand.Dispose();

			//Actions
			foreach (Action act in Actions)
			{
				myCommand = new SqlCeCommand("insert into Actions (RoomID, ScriptDescription) values (@ID, @CSD)", myConnection);
				myParm = myCommand.Parameters.AddWithValue("ID", UniqueID.ToString());
				StringBuilder sb = new StringBuilder();
				// The action is stored as its own XML fragment, built in a fresh builder per
				// action.
				act.GetXMLData(ref sb);
				myParm1 = myCommand.Parameters.AddWithValue("CSD", sb.ToString());
				rowsAffected = myCommand.ExecuteNonQuery();
				myCommand.Dispose();
			}

			//CustomProperties
			foreach (CustomProperty cp in CustomProperties)
			{
				myCommand = new SqlCeCommand("insert into CustomProperties (RoomID, Name, Value) values (@ID, @Name, @Value)", myConnection);
				myParm = myCommand.Parameters.AddWithValue("ID", UniqueID.ToString());
				myParm1 = myCommand.Parameters.AddWithValue("Name", cp.Name);
				myParm2 = myCommand.Parameters.AddWithValue("Value", cp.Value);
				rowsAffected = myCommand.ExecuteNonQuery();
				myCommand.Dispose();
			}

			//Exits
			foreach (Exit ex in Exits)
			{
				myCommand = new SqlCeCommand("insert into Exits (RoomID, Direction, bActive, DestinationRoom, PortalObjectName) values (@ID, @Direction, @bActive, @DestinationRoom, @PortalObjectName)", myConnection);
				myParm = myCommand.Parameters.AddWithValue("ID", UniqueID.ToString());
				myParm1 = myCommand.Parameters.AddWithValue("Direction", ex.Direction);
				myParm2 = myCommand.Parameters.AddWithValue("bActive", ex.bActive);
				// Also writes the empty string back onto the exit itself, so the in-memory exit
				// changes as a side effect of saving.
				if (ex.DestinationRoom == null)
				{
					ex.DestinationRoom = string.Empty;
				}
				myParm3 = myCommand.Parameters.AddWithValue("DestinationRoom", ex.DestinationRoom);
				SqlCeParameter myParm4 = myCommand.Parameters.AddWithValue("PortalObjectName", ex.PortalObjectName);
				myCommand.ExecuteNonQuery();
				myCommand.Dispose();
			}
		}

		/// <summary>
		/// Appends a new exit for each of the twelve directions that has none and leaves existing
		/// exits untouched. Added exits go at the end, in this method's order, which checks East
		/// before West, unlike the constructor.
		/// </summary>
		public void FixExits()
		{
			Exit ExitWorking;
			ExitWorking = GetExit(Exit.Directions.North);
			if (ExitWorking == null)
			{
				ExitWorking = new Exit();
				ExitWorking.Direction = Exit.Directions.North;
				int pos = Exits.Add(ExitWorking);
			}

			ExitWorking = GetExit(Exit.Directions.South);
			if (ExitWorking == null)
			{
				ExitWorking = new Exit();
				ExitWorking.Direction = Exit.Directions.South;
				int pos2 = Exits.Add(ExitWorking);
			}

			ExitWorking = GetExit(Exit.Directions.East);
			if (ExitWorking == null)
			{
				ExitWorking = new Exit();
				ExitWorking.Direction = Exit.Directions.East;
				int pos3 = Exits.Add(ExitWorking);
			}

			ExitWorking = GetExit(Exit.Directions.West);
			if (ExitWorking == null)
			{
				ExitWorking = new Exit();
				ExitWorking.Direction = Exit.Directions.West;
				int pos4 = Exits.Add(ExitWorking);
			}

			ExitWorking = GetExit(Exit.Directions.Up);
			if (ExitWorking == null)
			{
				ExitWorking = new Exit();
				ExitWorking.Direction = Exit.Directions.Up;
				int pos5 = Exits.Add(ExitWorking);
			}

			ExitWorking = GetExit(Exit.Directions.Down);
			if (ExitWorking == null)
			{
				ExitWorking = new Exit();
				ExitWorking.Direction = Exit.Directions.Down;
				int pos6 = Exits.Add(ExitWorking);
			}

			ExitWorking = GetExit(Exit.Directions.NorthWest);
			if (ExitWorking == null)
			{
				ExitWorking = new Exit();
				ExitWorking.Direction = Exit.Directions.NorthWest;
				int pos7 = Exits.Add(ExitWorking);
			}

			ExitWorking = GetExit(Exit.Directions.NorthEast);
			if (ExitWorking == null)
			{
				ExitWorking = new Exit();
				ExitWorking.Direction = Exit.Directions.NorthEast;
				int pos8 = Exits.Add(ExitWorking);
			}

			ExitWorking = GetExit(Exit.Directions.SouthWest);
			if (ExitWorking == null)
			{
				ExitWorking = new Exit();
				ExitWorking.Direction = Exit.Directions.SouthWest;
				int pos9 = Exits.Add(ExitWorking);
			}

			ExitWorking = GetExit(Exit.Directions.SouthEast);
			if (ExitWorking == null)
			{
				ExitWorking = new Exit();
				ExitWorking.Direction = Exit.Directions.SouthEast;
				int pos10 = Exits.Add(ExitWorking);
			}

			ExitWorking = GetExit(Exit.Directions.In);
			if (ExitWorking == null)
			{
				ExitWorking = new Exit();
				ExitWorking.Direction = Exit.Directions.In;
				int pos11 = Exits.Add(ExitWorking);
			}

			ExitWorking = GetExit(Exit.Directions.Out);
			if (ExitWorking == null)
			{
				ExitWorking = new Exit();
				ExitWorking.Direction = Exit.Directions.Out;
				int pos13 = Exits.Add(ExitWorking);
			}
		}
	}
}
