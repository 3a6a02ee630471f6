/*
 * Holds one character's state and moves it between four forms. The first is a default set of seven
 * actions built in memory; the second is a characters row plus related CustomProperties and
 * CharacterActions rows in a SQL Server Compact database; the third is a character XML element;
 * the fourth is .NET serialization through ISerializable. Charname is the key that ties the
 * database rows together, so both the database constructor and UpdateDatabase filter on it. The
 * serialization constructor and GetObjectData must use matching entry names. SetXMLData merges
 * into whatever the object already holds, and ToString relies on the static TheGame whenever an
 * override name is set.
 */
#region Using directives
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SqlServerCe;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Runtime.Serialization;
#endregion

namespace Rags
{
    [Serializable()]
    public sealed class Character : ISerializable
    {
        /// <summary>
        /// Key for every database query below, and the text ToString returns when CharnameOverride
        /// is empty.
        /// </summary>
        public string Charname = "";
        /// <summary>
        /// When non-empty, ToString shows this text after game text replacements instead of
        /// Charname.
        /// </summary>
        public string CharnameOverride = string.Empty;
        public ArrayList Inventory = new ArrayList();
        public System.Collections.ArrayList Actions = new System.Collections.ArrayList();
        public Rags.Player.Gender CharGender = Player.Gender.Other;
        /// <summary>
        /// New characters start in the void room, stored as the Guid's string form, the same string
        /// form the database and XML loaders assign.
        /// </summary>
        public string CurrentRoom = Room.VoidRoomGuid.ToString();
        public string Description = "";
        public ArrayList CustomProperties = new ArrayList();
        public bool bEnterFirstTime;
        public bool bLeaveFirstTime;
        public bool bAllowInventoryInteraction;

        /// <summary>
        /// Shared by all characters; ToString dereferences it only when an override name is set, so
        /// it must be assigned before such a character is displayed.
        /// </summary>
        static public Game TheGame;

        #region Constructor
        /// <summary>
        /// Seeds the seven default actions in this order: Use, Give, Look At, Open, ###Get, Drop,
        /// Destroy.
        /// </summary>
        public Character(string name)
        {
            Charname = name;

            Action TA = new Action();
            TA.name = "Use";
            int index = this.Actions.Add(TA);

            TA = new Action();
            TA.name = "Give";
            Actions.Add(TA);

            TA = new Action();
            index = Actions.Add(TA);
            TA.name = "Look At";

            TA = new Action();
            index = Actions.Add(TA);
            TA.name = "Open";

            TA = new Action();
            TA.name = "###Get";
            Actions.Add(TA);

            TA = new Action();
            index = Actions.Add(TA);
            TA.name = "Drop";

            TA = new Action();
            index = Actions.Add(TA);
            TA.name = "Destroy";
        }
        /// <summary>
        /// Builds a character from the reader's current row, then runs two more queries on the
        /// connection from Game.GetDBConnection to load its custom properties and actions by
        /// Charname. Unlike the name constructor, it adds no default actions, so Actions holds only
        /// stored rows. Each reader and command is closed and disposed before the next query
        /// starts.
        /// </summary>
        public Character(SqlCeDataReader dr)
        {
            this.Charname = dr["Charname"].ToString();
            CharnameOverride = dr["CharnameOverride"].ToString();
            // Unboxing straight to the enum requires the column to hold a value of the enum's
            // underlying type.
            CharGender = (Player.Gender)dr["CharGender"];
            CurrentRoom = dr["CurrentRoom"].ToString();
            Description = dr["Description"].ToString();
            bAllowInventoryInteraction = (bool)dr["AllowInventoryInteraction"];
            bEnterFirstTime = (bool)dr["EnterFirstTime"];
            bLeaveFirstTime = (bool)dr["LeaveFirstTime"];

            SqlCeConnection cn = Game.GetDBConnection();

            // get properties
            SqlCeCommand cmd = new SqlCeCommand("SELECT Name, Value FROM CustomProperties WHERE CharacterName = @name", cn);
            SqlCeParameter spName = cmd.Parameters.AddWithValue("@name", Charname);

            SqlCeDataReader dr3 = cmd.ExecuteReader();
            while (dr3.Read())
                CustomProperties.Add(new CustomProperty(dr3));
            dr3.Close();
            dr3.Dispose();
            cmd.Dispose();

            // get actions
            cmd = new SqlCeCommand("SELECT xmlData FROM CharacterActions WHERE CharacterName = @name", cn);
            spName = cmd.Parameters.AddWithValue("@name", Charname);

            dr3 = cmd.ExecuteReader();
            while (dr3.Read())
                Actions.Add(new Action(dr3["xmlData"].ToString()));
            dr3.Close();
            dr3.Dispose();
            cmd.Dispose();
        }
        #endregion

        #region "Serialization Constructor"
		/// <summary>
		/// Restores the entries written by GetObjectData. Charname, Inventory, Actions, CharGender,
		/// CurrentRoom and Description are required. The override name, the first-time flags,
		/// inventory interaction and custom properties fall back to empty or false when GetValue
		/// throws, so streams lacking those entries still load.
		/// </summary>
		protected Character(SerializationInfo info, StreamingContext context)
		{
			if(info==null)  
				throw new System.ArgumentNullException("info");
			
            try
			{	
                Charname = (string)info.GetValue("Charname", Charname.GetType());
                try
                {
                    CharnameOverride = (string)info.GetValue("CharnameOverride", CharnameOverride.GetType());
                }
                catch
                {
                    CharnameOverride = string.Empty;
                }
                Inventory = (ArrayList)info.GetValue("Inventory", Inventory.GetType());
				Actions = (ArrayList)info.GetValue("Actions", this.Actions.GetType());
				CharGender = (Player.Gender)info.GetValue("CharGender", this.CharGender.GetType());
				this.CurrentRoom = (string)info.GetValue("CurrentRoom", this.CurrentRoom.GetType());
				this.Description = (string)info.GetValue("Description", this.Description.GetType());
				
				try
				{
					// Both flags share one try, so if only the second entry is missing, the first
					// is reset to false as well.
					this.bEnterFirstTime = (bool)info.GetValue("bEnterFirstTime", this.bEnterFirstTime.GetType());
					this.bLeaveFirstTime= (bool)info.GetValue("bLeaveFirstTime", this.bLeaveFirstTime.GetType());
				}
				catch
				{
					this.bEnterFirstTime = false;
					this.bLeaveFirstTime = false;
				}

                try
                {
                    this.bAllowInventoryInteraction = (bool)info.GetValue("bAllowInventoryInteraction", this.bAllowInventoryInteraction.GetType());
                }
                catch
                {
                    this.bAllowInventoryInteraction = false;
                }

                try
                {
                    CustomProperties = (ArrayList)info.GetValue("CustomProperties", this.CustomProperties.GetType());
                }
                catch
                {
                    CustomProperties = new ArrayList();
                }
			} 
			catch(Exception ex)
			{
				// A failure on a required entry is rethrown as a generic exception carrying
				// ex itself.
				throw (new System.Exception("Deserialization Failed",ex));
			}
		}
		#endregion

        #region Overrides/ToString
        /// <summary>
        /// Returns the plain key name unless an override is set; an override goes through TheGame's
        /// text replacements with a null second argument.
        /// </summary>
        public override string ToString()
        {
            if (CharnameOverride == string.Empty)
                return Charname;
            else
                return TheGame.PerformTextReplacements(CharnameOverride, null);
        }
        #endregion

        #region "Database methods
        /// <summary>
        /// Writes the scalar fields to the characters row whose Name equals Charname, then issues
        /// one command per action and one per custom property, each filtered by Charname. If
        /// Charname changed in memory, every WHERE clause looks up the new name.
        /// </summary>
        public void UpdateDatabase()
        {
            SqlCeConnection cn = Game.GetDBConnection();

            SqlCeCommand cmd = new SqlCeCommand("UPDATE characters SET NameOverride=@NameOverride, Gender=@Gender, CurrentRoom=@CurrentRoom, Description=@Description, AllowInventoryInteraction=@AllowInventoryInteraction, EnterFirstTime=@EnterFirstTime, LeaveFirstTime=@LeaveFirstTime WHERE Name = @name", cn);
            SqlCeParameter spName = cmd.Parameters.AddWithValue("@name", Charname);
            SqlCeParameter spNameOverride = cmd.Parameters.AddWithValue("@NameOverride", CharnameOverride);
            SqlCeParameter spGender = cmd.Parameters.AddWithValue("@Gender", CharGender);
            SqlCeParameter spCurrentRoom = cmd.Parameters.AddWithValue("@CurrentRoom", CurrentRoom);
            SqlCeParameter spDescription = cmd.Parameters.AddWithValue("@Description", Description);
            SqlCeParameter spAllowInventoryInteraction = cmd.Parameters.AddWithValue("@AllowInventoryInteraction", bAllowInventoryInteraction);
            SqlCeParameter spEnterFirstTime = cmd.Parameters.AddWithValue("@EnterFirstTime", bEnterFirstTime);
            SqlCeParameter spLeaveFirstTime = cmd.Parameters.AddWithValue("@LeaveFirstTime", bLeaveFirstTime);

            cmd.ExecuteNonQuery();
            cmd.Dispose();

            // update actions in database
            foreach (Action a in Actions)
            {
                cmd = new SqlCeCommand("UPDATE CharacterActions SET xmlData=@xmlData WHERE CharacterName = @name AND Name = @actionName", cn);
                spName = cmd.Parameters.AddWithValue("@name", Charname);
                SqlCeParameter spActionName = cmd.Parameters.AddWithValue("@actionName", a.name);
                StringBuilder sb = new StringBuilder();
                // Each action is written to its own StringBuilder, so xmlData holds only that
                // action's XML.
                a.GetXMLData(ref sb);
                SqlCeParameter spxmlData = cmd.Parameters.AddWithValue("@xmlData", sb.ToString());
                int r = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }

            // update custom properties in database
            foreach (CustomProperty cp in CustomProperties)
            {
                cmd = new SqlCeCommand("UPDATE CustomProperties SET Value=@Value WHERE CharacterName = @name AND Name = @pname", cn);
                spName = cmd.Parameters.AddWithValue("@name", Charname);
                cmd.Parameters.AddWithValue("@pname", cp.Name);
                cmd.Parameters.AddWithValue("@Value", cp.Value);
                int r = cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// The LinkDemand requires the immediate caller to hold SerializationFormatter permission.
        /// Inventory, Actions and CustomProperties are stored as whole ArrayLists, so their
        /// elements must be serializable too.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(info==null)
				throw new System.ArgumentNullException("info");
			
            info.AddValue("Charname", this.Charname, this.Charname.GetType());
            info.AddValue("CharnameOverride", this.CharnameOverride, this.CharnameOverride.GetType());
			info.AddValue("Inventory",this.Inventory,this.Inventory.GetType());
			info.AddValue("Actions",this.Actions,this.Actions.GetType());
			info.AddValue("CharGender",this.CharGender,this.CharGender.GetType());
			info.AddValue("CurrentRoom",this.CurrentRoom,this.CurrentRoom.GetType());
			info.AddValue("Description",this.Description,this.Description.GetType());
			info.AddValue("bEnterFirstTime",this.bEnterFirstTime,this.bEnterFirstTime.GetType());
			info.AddValue("bLeaveFirstTime",this.bLeaveFirstTime,this.bLeaveFirstTime.GetType());
			info.AddValue("bAllowInventoryInteraction",this.bAllowInventoryInteraction,this.bAllowInventoryInteraction.GetType());
            info.AddValue("CustomProperties", this.CustomProperties, this.CustomProperties.GetType());
		}
		#endregion

        #region "XMLData Methods"
        /// <summary>
        /// Appends a character element to the caller's builder, with scalar sections first. The
        /// Actions wrapper is emitted only when at least one action exists, while CustomProperties
        /// is always written, possibly empty. Section names match the ones SetXMLData looks up.
        /// </summary>
        public void GetXMLData(ref StringBuilder CurDoc)
        {
            CurDoc.Append("<character>");

            //charname
            Game.AddXMLSection(ref CurDoc, "Name", Charname);
            Game.AddXMLSection(ref CurDoc, "NameOverride", this.CharnameOverride);
            Game.AddXMLSection(ref CurDoc, "CurrentRoom", this.CurrentRoom.ToString());
            Game.AddXMLSection(ref CurDoc, "Description", Description);
            // bool.ToString gives "True" or "False", which Convert.ToBoolean in SetXMLData parses
            // back.
            Game.AddXMLSection(ref CurDoc, "AllowInventoryInteraction", this.bAllowInventoryInteraction.ToString());


            // Actions
            if (Actions.Count > 0)
            {
                CurDoc.Append("<Actions>");
                foreach (Action a in Actions)
                    a.GetXMLData(ref CurDoc);
                CurDoc.Append("</Actions>");
            }
            CurDoc.Append("<CustomProperties>");
            foreach (CustomProperty cp in this.CustomProperties)
                cp.GetXMLData(ref CurDoc);
            CurDoc.Append("</CustomProperties>");
            CurDoc.Append("</character>");
        }
        /// <summary>
        /// Overwrites only the fields whose sections are present, leaving the rest at their current
        /// values.
        /// </summary>
        public void SetXMLData(ref XmlNode CurNode)
        {
            // charname
            XmlNode n = Game.GetXMLSection(ref CurNode, "Name");
            if (n != null)
                Charname = n.InnerText;
            n = Game.GetXMLSection(ref CurNode, "NameOverride");
            if (n != null) CharnameOverride = n.InnerText; 
            
            n = Game.GetXMLSection(ref CurNode, "CurrentRoom");
            if (n != null)
                CurrentRoom = n.InnerText;

            n = Game.GetXMLSection(ref CurNode, "Description");
            if (n != null)
                Description = n.InnerText;

            n = Game.GetXMLSection(ref CurNode, "AllowInventoryInteraction");
            if (n != null)
                bAllowInventoryInteraction = Convert.ToBoolean(n.InnerText);

            // Actions
            n = Game.GetXMLSection(ref CurNode, "Actions");
            if (n != null)
                for (int i = 0; i < n.ChildNodes.Count; i++)
                {
                    XmlNode nodeaction = n.ChildNodes[i];
                    Action act = new Action();
                    act.SetXMLData(ref nodeaction);

                    foreach (Action z in Actions)
                        if (z.name == act.name)
                        {
                            // The break right after Remove stops the foreach before its enumerator
                            // advances over the changed list.
                            Actions.Remove(z);
                            break;
                        }
                            
                    Actions.Add(act);
                }

            // Custom properties are appended without checking for an existing name, so applying
            // the same node twice adds each property twice.
            n = Game.GetXMLSection(ref CurNode, "CustomProperties");
            if (n != null)
                for (int i = 0; i < n.ChildNodes.Count; i++)
                {
                    XmlNode nodeprop = n.ChildNodes[i];
                    CustomProperty cp = new CustomProperty();
                    cp.SetXMLData(ref nodeprop);
                    this.CustomProperties.Add(cp);
                }
            
        }
        #endregion

        /// <summary>
        /// Linear search with a case-insensitive compare, so "look at" finds "Look At"; returns the
        /// first match, or null when none matches.
        /// </summary>
        public Rags.Action GetActionByName(string actionname)
        {
            for (int i = 0; i < this.Actions.Count; i++)
                if (String.Compare(actionname, ((Action)Actions[i]).name, true) == 0)
                    return (Action)Actions[i];
            return null;
        }
    }
}
