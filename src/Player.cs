/*
 * Keeps the player character's settings and moves them between four forms: binary serialization,
 * rows of an embedded SQL Server Compact database, an XML game file, and the live object. Each
 * form has a matching writer and reader: GetObjectData and the protected constructor,
 * UpdateDatabase and the data-reader constructor, GetXMLData and SetXMLData. Each pair must use
 * the same key, column or tag names. Actions is shared by every path and is searched by
 * GetActionByName.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlServerCe;
using System.Security.Permissions;
using System.Collections;
using System.Runtime.Serialization;

namespace Rags
{

   /// <summary>
   /// The class is serialized through ISerializable, so only the keys written in GetObjectData
   /// travel with it, not the fields directly.
   /// </summary>
   [Serializable()]
   public sealed class Player : ISerializable
   {
      public string Name = "";
      public string Description = "";
      public Room StartingRoom;
      public Room CurrentRoom;
      public enum Gender { Male, Female, Other }
      public Gender PlayerGender;
      public bool bPromptForName;
      public bool bPromptForGender;
      public bool bEnforceWeight;
      public string PlayerPortrait = "";
      public string PlayerLayeredImage = "";
      /// <summary>
      /// Holds Action objects; every loop in this class casts its items to Action.
      /// </summary>
      public ArrayList Actions = new ArrayList();
      /// <summary>
      /// This is the default limit for a new player; saved data overwrites it.
      /// </summary>
      public double dWeightLimit = 100.5;
      /// <summary>
      /// Holds CustomProperty objects, saved as name and value pairs.
      /// </summary>
      public ArrayList CustomProperties = new ArrayList();


      // The special constructor is used to deserialize values. 
      #region Constructors
      protected Player(SerializationInfo info,
                       StreamingContext context)
      {
         // Reset the property value using the GetValue method. 
         if (info == null)
            throw new System.ArgumentNullException("info");

         // Each key here must match the string used in GetObjectData exactly, including spaces and
         // case, such as "Current Room" and "Prompt name".
         Name = (string)info.GetValue("Name", Name.GetType());
         Description = (string)info.GetValue("Description", Description.GetType());
         // GetObjectData writes StartingRoom only when it is not null, and GetValue throws on a
         // missing key, so the catch turns an absent room back into null.
         try
         {
            StartingRoom = (Room)info.GetValue("StartingRoom", typeof(Room));
         }
         catch
         {
            StartingRoom = null;
         }
         // This follows the same rule as StartingRoom: the key is absent when the room was null at
         // save time.
         try
         {
            CurrentRoom = (Room)info.GetValue("Current Room", typeof(Room));
         }
         catch
         {
            CurrentRoom = null;
         }
         // If this key is missing, the player still loads, with an empty layered image.
         try
         {
            PlayerLayeredImage = (string)info.GetValue("Player Layered Image", PlayerLayeredImage.GetType());
         }
         catch
         {
            PlayerLayeredImage = "";
         }
         // These keys have no fallback, so a stream without any one of them makes deserialization
         // throw.
         PlayerGender = (Gender)info.GetValue("Player Gender", PlayerGender.GetType());
         bPromptForName = (bool)info.GetValue("Prompt name", bPromptForName.GetType());
         bPromptForGender = (bool)info.GetValue("Prompt Gender", bPromptForGender.GetType());
         PlayerPortrait = (string)info.GetValue("Player Portrait", PlayerPortrait.GetType());
         Actions = (ArrayList)info.GetValue("Actions", Actions.GetType());

         bEnforceWeight = (bool)info.GetValue("bEnforceWeight", bEnforceWeight.GetType());
         dWeightLimit = (double)info.GetValue("dWeightLimit", dWeightLimit.GetType());
         // If the key is missing, the player gets an empty list instead of failing.
         try
         {
            CustomProperties = (ArrayList)info.GetValue("CustomProperties", CustomProperties.GetType());
         }
         catch
         {
            CustomProperties = new ArrayList();
         }
      }
      /// <summary>
      /// A new player starts with three actions: "look", "inventory" and "get me". The third action
      /// is added before it is named, but the list holds the same object, so the name still
      /// applies.
      /// </summary>
      public Player()
      {
         Action newaction = new Action();
         newaction.name = "look";
         int index = Actions.Add(newaction);
         newaction = new Action();
         newaction.name = "inventory";
         index = Actions.Add(newaction);
         newaction = new Action();
         index = Actions.Add(newaction);
         newaction.name = "get me";
      }
      /// <summary>
      /// Builds the player from one PlayerInfo row. It does not run the default constructor, so
      /// Actions starts empty and holds only what the PlayerActions table supplies.
      /// </summary>
      public Player(SqlCeDataReader dr)
      {
         Name = dr["Name"].ToString();
         Description = dr["Description"].ToString();
         PlayerLayeredImage = dr["DefaultLayeredImage"].ToString();
         // The column value is unboxed straight into the enum, so it must come back as the enum's
         // underlying integer type.
         PlayerGender = (Player.Gender)dr["Gender"];
         bPromptForName = (bool)dr["PromptForName"];
         bPromptForGender = (bool)dr["PromptForGender"];
         PlayerPortrait = dr["Portrait"].ToString();
         bEnforceWeight = (bool)dr["EnforceWeight"];
         dWeightLimit = (double)dr["WeightLimit"];

         // Every row of PlayerProperties and PlayerActions belongs to this one player. These
         // tables have no key column, so nothing here filters by player.
         SqlCeConnection dbc = Game.GetDBConnection();
         SqlCeCommand cmd;
         cmd = new SqlCeCommand("SELECT * FROM [PlayerProperties]", dbc);
         // Each reader is closed before the next command opens one on the same connection.
         SqlCeDataReader dr2 = cmd.ExecuteReader();
         while (dr2.Read())
         {
            this.CustomProperties.Add(new CustomProperty(dr2));
         }
         dr2.Close();
         dr2.Dispose();
         cmd.Dispose();
         cmd = new SqlCeCommand("SELECT * FROM [PlayerActions]", dbc);
         dr2 = cmd.ExecuteReader();
         while (dr2.Read())
         {
            // Each action row stores one whole action as XML, as written by UpdateDatabase.
            this.Actions.Add(new Action(dr2["xml"].ToString()));
         }
         dr2.Close();
         dr2.Dispose();
         cmd.Dispose();
      }
      #endregion
      #region ISerializable Members
      
      /// <summary>
      /// Rewrites every player table: each one is emptied and then refilled. PlayerInfo therefore
      /// ends with exactly one row.
      /// </summary>
      public void UpdateDatabase()
      {
         SqlCeConnection dbc = Game.GetDBConnection();
         SqlCeCommand cmd;
         int result;

         cmd = new SqlCeCommand("DELETE FROM [PlayerInfo]", dbc);
         result = cmd.ExecuteNonQuery();
         cmd.Dispose();

         // VALUES is positional, so the parameter list must follow the table's column order.
         cmd = new SqlCeCommand("INSERT INTO [PlayerInfo] VALUES (@Name, @Description, @StartingRoom, @CurrentRoom,@LayeredImage,@Gender,@PromptForName,@PromptForGender,@Portrait,@EnforceWeight,@WeightLimit)", dbc);
         SqlCeParameter parName = cmd.Parameters.AddWithValue("@Name", Name);
         SqlCeParameter parDesc = cmd.Parameters.AddWithValue("@Description", Description);
         // Rooms are stored by their UniqueID as text, and an empty string marks no room.
         if (StartingRoom != null)
         {
            SqlCeParameter parStart = cmd.Parameters.AddWithValue("@StartingRoom", StartingRoom.UniqueID.ToString());
         }
         else
         {
            SqlCeParameter parStart = cmd.Parameters.AddWithValue("@StartingRoom", "");
         }
         if (CurrentRoom != null)
         {
            SqlCeParameter parCur = cmd.Parameters.AddWithValue("@CurrentRoom", CurrentRoom.UniqueID.ToString());
         }
         else
         {
            SqlCeParameter parCur = cmd.Parameters.AddWithValue("@CurrentRoom", "");
         }
         SqlCeParameter parLayered = cmd.Parameters.AddWithValue("@LayeredImage", this.PlayerLayeredImage);
         SqlCeParameter parGen = cmd.Parameters.AddWithValue("@Gender", this.PlayerGender);
         SqlCeParameter parPrompt = cmd.Parameters.AddWithValue("@PromptForName", this.bPromptForName);
         SqlCeParameter parPrompt2 = cmd.Parameters.AddWithValue("@PromptForGender", this.bPromptForGender);
            SqlCeParameter parPortrait = cmd.Parameters.AddWithValue("@Portrait", this.PlayerPortrait);
         SqlCeParameter parEnforce = cmd.Parameters.AddWithValue("@EnforceWeight", this.bEnforceWeight);
         SqlCeParameter parWeight = cmd.Parameters.AddWithValue("@WeightLimit", this.dWeightLimit);
         result = cmd.ExecuteNonQuery();
         cmd.Dispose();

         cmd = new SqlCeCommand("DELETE FROM [PlayerActions]", dbc);
         result = cmd.ExecuteNonQuery();
         cmd.Dispose();

         // Each action is stored as one row holding its XML, in list order.
         foreach (Action curaction in this.Actions)
         {
            cmd = new SqlCeCommand("INSERT INTO [PlayerActions] VALUES (@xml)", dbc);
            StringBuilder outxml = new StringBuilder();

            curaction.GetXMLData(ref outxml);

            SqlCeParameter parActionxml = cmd.Parameters.AddWithValue("@xml", outxml.ToString());
            result = cmd.ExecuteNonQuery();
            cmd.Dispose();
         }

         cmd = new SqlCeCommand("DELETE FROM [PlayerProperties]", dbc);
         result = cmd.ExecuteNonQuery();
         cmd.Dispose();

         foreach (CustomProperty curcustomprop in this.CustomProperties)
         {
            cmd = new SqlCeCommand("INSERT INTO [PlayerProperties] VALUES (@Name,@Value)", dbc);
            SqlCeParameter parName2 = cmd.Parameters.AddWithValue("@Name", curcustomprop.Name);
            SqlCeParameter parValue = cmd.Parameters.AddWithValue("@Value", curcustomprop.Value);
            result = cmd.ExecuteNonQuery();
            cmd.Dispose();
         }
      }
      [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
      public void GetObjectData(SerializationInfo info, StreamingContext context)
      {
         if (info == null)
            throw new System.ArgumentNullException("info");
         info.AddValue("Name", this.Name, Name.GetType());
         info.AddValue("Description", this.Description, Description.GetType());
         // StartingRoom and CurrentRoom are written only when set. The deserializing constructor
         // catches their absence.
         if (StartingRoom != null)
            info.AddValue("StartingRoom", this.StartingRoom, StartingRoom.GetType());
         info.AddValue("Player Gender", this.PlayerGender, PlayerGender.GetType());
         info.AddValue("Prompt name", this.bPromptForName, bPromptForName.GetType());
         info.AddValue("Prompt Gender", this.bPromptForGender, bPromptForGender.GetType());
         info.AddValue("Player Portrait", this.PlayerPortrait, PlayerPortrait.GetType());
         info.AddValue("Player Layered Image", this.PlayerLayeredImage, PlayerLayeredImage.GetType());
         info.AddValue("Actions", this.Actions, Actions.GetType());
         info.AddValue("bEnforceWeight", this.bEnforceWeight, bEnforceWeight.GetType());
         info.AddValue("dWeightLimit", this.dWeightLimit, dWeightLimit.GetType());
         if (CurrentRoom != null)
            info.AddValue("Current Room", this.CurrentRoom, CurrentRoom.GetType());
         info.AddValue("CustomProperties", this.CustomProperties, CustomProperties.GetType());

      }
      #endregion
     
      /// <summary>
      /// Appends the player to a shared document buffer. The tag names must match those looked up
      /// in SetXMLData.
      /// </summary>
      public void GetXMLData(ref StringBuilder CurDoc)
      {
         CurDoc.Append("<Player>\r\n");
         Rags.Game.AddXMLSection(ref CurDoc, "Name", this.Name);
         Rags.Game.AddXMLSection(ref CurDoc, "Description", this.Description);
         if (this.StartingRoom != null)
            Rags.Game.AddXMLSection(ref CurDoc, "StartingRoom", this.StartingRoom.UniqueID.ToString());
         Rags.Game.AddXMLSection(ref CurDoc, "Gender", this.PlayerGender.ToString());
         Rags.Game.AddXMLSection(ref CurDoc, "PromptForName", this.bPromptForName.ToString());
         Rags.Game.AddXMLSection(ref CurDoc, "PromptForGender", this.bPromptForGender.ToString());
         Rags.Game.AddXMLSection(ref CurDoc, "PlayerPortrait", this.PlayerPortrait);
         Rags.Game.AddXMLSection(ref CurDoc, "EnforceWeight", this.bEnforceWeight.ToString());
         // The Actions wrapper is written only when there is at least one action. CustomProperties
         // is always wrapped, even when the list is empty.
         if (Actions.Count > 0)
         {
            CurDoc.Append("<Actions>");
            foreach (Action curaction in this.Actions)
            {
               curaction.GetXMLData(ref CurDoc);
            }
            CurDoc.Append("</Actions>");
         }
         CurDoc.Append("<CustomProperties>");
         foreach (CustomProperty curprop in CustomProperties)
         {
            curprop.GetXMLData(ref CurDoc);
         }
         CurDoc.Append("</CustomProperties>");
         CurDoc.Append("</Player>\r\n");
      }
      /// <summary>
      /// Each section is optional; a missing tag leaves the field's current value in place.
      /// </summary>
      public void SetXMLData(ref System.Xml.XmlNode CurNode, Game TheGame)
      {
         System.Xml.XmlNode NameSection = Rags.Game.GetXMLSection(ref CurNode, "Name");
         if (NameSection != null)
            this.Name = NameSection.InnerText;
         System.Xml.XmlNode DescSection = Rags.Game.GetXMLSection(ref CurNode, "Description");
         if (DescSection != null)
            this.Description = DescSection.InnerText;
         System.Xml.XmlNode xmlnod = Rags.Game.GetXMLSection(ref CurNode, "StartingRoom");
         if (xmlnod != null)
         {
            // The text must be a valid Guid, or the Guid constructor throws.
            this.StartingRoom = TheGame.GetRoomByID(new Guid(xmlnod.InnerText));
         }
         xmlnod = Rags.Game.GetXMLSection(ref CurNode, "Gender");
         if (xmlnod != null)
         {
            // The parse ignores case, so "male" and "Male" both give Gender.Male. The text written
            // by GetXMLData always parses.
            this.PlayerGender = (Gender)System.Enum.Parse(typeof(Gender), xmlnod.InnerText, true);
         }

         xmlnod = Rags.Game.GetXMLSection(ref CurNode, "PromptForName");
         // bool.ToString writes "True" or "False", and Convert.ToBoolean reads either back.
         if (xmlnod != null)
            this.bPromptForName = Convert.ToBoolean(xmlnod.InnerText);
         xmlnod = Rags.Game.GetXMLSection(ref CurNode, "PromptForGender");
         if (xmlnod != null)
            this.bPromptForGender = Convert.ToBoolean(xmlnod.InnerText);
         xmlnod = Rags.Game.GetXMLSection(ref CurNode, "PlayerPortrait");
         if (xmlnod != null)
            this.PlayerPortrait = xmlnod.InnerText;
         xmlnod = Rags.Game.GetXMLSection(ref CurNode, "EnforceWeight");
         if (xmlnod != null)
            this.bEnforceWeight = Convert.ToBoolean(xmlnod.InnerText);

         xmlnod = Rags.Game.GetXMLSection(ref CurNode, "Actions");
         if (xmlnod != null)
         {
            // Each child of the Actions tag becomes one Action.
            for (int count = 0; count < xmlnod.ChildNodes.Count; count++)
            {
               System.Xml.XmlNode actnode = xmlnod.ChildNodes[count];
               Action newaction = new Action();
               newaction.SetXMLData(ref actnode);

               // An action loaded from the file replaces an existing one with the same name,
               // matched with case. For example, a file "look" replaces the default "look" from
               // the constructor. The replacement goes to the end of the list, not to the old
               // position. The loop breaks right after Remove, so the enumerator is never advanced
               // after the list changes.
               foreach (Action curaction in this.Actions)
               {
                  if (curaction.name == newaction.name)
                  {
                     this.Actions.Remove(curaction);
                     break;
                  }
               }
               int index = this.Actions.Add(newaction);
            }
         }
         xmlnod = Rags.Game.GetXMLSection(ref CurNode, "CustomProperties");
         if (xmlnod != null)
         {
            // Properties are appended without any check for duplicate names.
            for (int count = 0; count < xmlnod.ChildNodes.Count; count++)
            {
               System.Xml.XmlNode propnode = xmlnod.ChildNodes[count];
               CustomProperty newprop = new CustomProperty();
               newprop.SetXMLData(ref propnode);
               int index = this.CustomProperties.Add(newprop);
            }
         }

      }
      /// <summary>
      /// Scans the list in order and returns the first action whose name matches, ignoring case, so
      /// "LOOK" finds "look". It returns null if no name matches. This match is looser than the
      /// case-sensitive replacement in SetXMLData, so two actions differing only in case can both
      /// stay in the list, and the earlier one wins here.
      /// </summary>
      public Action GetActionByName(string actionname)
      {
         for (int count = 0; count < this.Actions.Count; count++)
         {
            if (0 == String.Compare(actionname, ((Action)this.Actions[count]).name, true))
               return ((Action)this.Actions[count]);
         }
         return (null);
      }
   }
}
