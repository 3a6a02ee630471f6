/*
 * Holds one game timer's settings, its named actions and its custom properties, and moves that
 * state between four forms: rows of the local SQL Server Compact database, binary serialization
 * through ISerializable, an XML text fragment written to a StringBuilder, and parsed XML nodes
 * read back in. Loading from the database reads the timer row from the caller's reader and then
 * runs two more queries filtered by the timer's Name, so Name must be set first. Saving runs the
 * other way: UpdateDatabase writes the timer row, then one command per action and one per custom
 * property, all on the connection Game hands out. XML import merges into the current timer instead
 * of replacing it, and GetActionByName later finds actions by name without regard to case.
 */
namespace Rags {
    using System;
    using System.Collections;
    using System.Data.Common;
    using System.Data.SqlServerCe;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// The attribute and ISerializable work together: the formatter calls GetObjectData when
    /// writing and the protected constructor when reading. Any new field must be added to both,
    /// under the same key.
    /// </summary>
    [Serializable]
    public  sealed class Timer : ISerializable 
    {
        /// <summary>
        /// XML stores the member name through ToString and reads it back with Enum.Parse, so
        /// renaming a member makes older XML with the old name throw on load.
        /// </summary>
        public enum TimerType { TT_RUNALWAYS, TT_LENGTH};

        public string Name = string.Empty;
        public TimerType TType;
        public bool Active;
        public bool Restart;
        /// <summary>
        /// Entries are cast to Action in foreach loops and in GetActionByName, so adding any other
        /// type makes those casts throw InvalidCastException.
        /// </summary>
        public ArrayList Actions = new ArrayList();
        public int Length;
        public int TurnNumber;
        public bool LiveTimer;
        /// <summary>
        /// Entries are cast to CustomProperty when writing XML and updating the database, so only
        /// CustomProperty objects may be added.
        /// </summary>
        public ArrayList CustomProperties = new ArrayList();
        /// <summary>
        /// Field initializers run before every constructor body, including the deserialization one,
        /// so this stays 1 unless a source supplies another value.
        /// </summary>
        public int TimerSeconds = 1;
        /// <summary>
        /// A new timer always starts with one action named DefaultAction, so
        /// GetActionByName("DefaultAction") finds it without further setup.
        /// </summary>
        public Timer()
        {
            //constructor and intatiator for when we need to create a new timer.
            Action DefaultAction = new Action();
            DefaultAction.name = "DefaultAction";
            int index = this.Actions.Add(DefaultAction);
        }
        /// <summary>
        /// dr must already sit on a row, because Read is not called here. Each column is cast
        /// directly, so a DBNull value throws InvalidCastException. Unlike the default constructor,
        /// this one adds no DefaultAction: the actions come only from the rows that are found.
        /// </summary>
        public Timer(SqlCeDataReader dr)
        {
            this.Name = dr[A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(5667)].ToString();
            this.TType=(TimerType)dr[A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(24012)];
            this.Active=(bool)dr[A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(3792)];
            this.Restart = (bool)dr[A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22796)];
            this.TurnNumber=(int)dr[A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(24023)];
            this.Length=(int)dr[A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22811)];
            this.LiveTimer = (bool)dr[A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22824)];
            this.TimerSeconds=(int)dr[A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22843)];

            // One connection from Game serves both follow-up queries. It is neither opened nor
            // closed here.
            SqlCeConnection con=Game.GetDBConnection();
            SqlCeCommand sqlComm=null;
            SqlCeDataReader dr2=null;

            //Fill out custom properties
            sqlComm = new SqlCeCommand(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(24077), con);
            // Name was read from dr above, so this filter matches the rows that belong to this
            // timer.
            sqlComm.Parameters.AddWithValue("@Name", this.Name);
            dr2 = sqlComm.ExecuteReader();
            while (dr2.Read()) //Iterate through results
            {
                // Each row of the reader is passed whole to CustomProperty, which reads its own
                // columns from it.
                int index = this.CustomProperties.Add(new CustomProperty(dr2));
            }
            // The reader is closed and the command disposed before the variables are reused for
            // the actions query.
            dr2.Close();
            dr2.Dispose();
            sqlComm.Dispose();

            //Fill out actions
            sqlComm = new SqlCeCommand(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(24180), con);
            sqlComm.Parameters.AddWithValue("@Name", this.Name);
            dr2 = sqlComm.ExecuteReader();
            while (dr2.Read()) //Iterate through results
            {
                // Each matching row gives one string column, which goes straight to the Action
                // constructor. UpdateDatabase writes each action's XML text as @SerializedData.
                int index = this.Actions.Add(new Action(dr2[A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22095)].ToString()));
            }
            dr2.Close();
            dr2.Dispose();
            sqlComm.Dispose();
        }

        //Function called to deserialize a timer
        // The following constructor is for deserialization.
        protected Timer(SerializationInfo info, StreamingContext context)
        {
            // Field initializers have already set Actions, CustomProperties and TimerSeconds. A
            // failure on any core field falls to the catch below and resets the timer to defaults.
            // So does a null info, because the throw is caught there too.
            try
            {
                if (info == null)
                    throw new System.ArgumentNullException(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(19269));

                this.Actions= (ArrayList) info.GetValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(21158), this.Actions.GetType());
                this.Name=(string) info.GetValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(5667), this.Name.GetType());
                this.TType=(TimerType)info.GetValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(24012), this.TType.GetType());
                this.Active=(bool)info.GetValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(3792), this.Active.GetType());	
                this.Restart = (bool)info.GetValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22796), this.Restart.GetType());
                this.TurnNumber=(int)info.GetValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(24023), this.TurnNumber.GetType());
                this.Length=(int)info.GetValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22811), this.Length.GetType());
                // GetValue throws SerializationException when a key is absent, so these two inner
                // catches let a stream without LiveTimer or TimerSeconds still load, with false
                // and 1.
                try{ this.LiveTimer=(bool)info.GetValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22824), this.LiveTimer.GetType()); }
                catch { this.LiveTimer = false; }
                try { this.TimerSeconds=(int)info.GetValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22843), this.TimerSeconds.GetType());} 
                catch {this.TimerSeconds = 1;}

            }
            catch
            {
                // Only reads before LiveTimer can reach this catch, so LiveTimer and TimerSeconds
                // keep false and 1 from their defaults. As in the default constructor, one
                // DefaultAction is added.
                this.Name= string.Empty;
                this.TType=TimerType.TT_RUNALWAYS;
                this.Active=false;
                this.Restart = false;
                this.Actions= new ArrayList();
                this.TurnNumber=0;
                this.Length=0;
                Action DefaultAction = new Action();
                DefaultAction.name = "DefaultAction";
                int index = this.Actions.Add(DefaultAction);
            }
            //Catch added since these were added after beta
            try
            { this.CustomProperties = (ArrayList)info.GetValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(17986), this.CustomProperties.GetType()); }
            catch
            {
                // This is reached when the key is absent, or when info is null and GetValue
                // throws. CustomProperties therefore always ends up as a list, even after the
                // reset above.
                this.CustomProperties = new ArrayList();
            }
        }
        /// <summary>
        /// The output opens the timer element, writes the scalar sections, writes the actions
        /// wrapper only when there are actions, always writes the custom properties wrapper, then
        /// closes. TurnNumber is not written. TType uses a different key here than the database and
        /// serialization code do, and SetXMLData reads it with that same key.
        /// </summary>
        public void GetXMLData(ref StringBuilder CurDoc)
        {
            CurDoc.Append(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22781));
            Game.AddXMLSection(ref CurDoc, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(5667), this.Name);
            Game.AddXMLSection(ref CurDoc, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(17675), this.TType.ToString());
            // Booleans come out as "True" or "False", which Convert.ToBoolean in SetXMLData
            // accepts.
            Game.AddXMLSection(ref CurDoc, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(3792), this.Active.ToString());
            Game.AddXMLSection(ref CurDoc, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22796), this.Restart.ToString());
            Game.AddXMLSection(ref CurDoc, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22811), this.Length.ToString());
            Game.AddXMLSection(ref CurDoc, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22824), this.LiveTimer.ToString());
            Game.AddXMLSection(ref CurDoc, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22843), this.TimerSeconds.ToString());

            // With no actions the section is left out. SetXMLData handles that through its null
            // check.
            if (this.Actions.Count > 0)
            {
                CurDoc.Append(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(21454));
                foreach (Action tempAct in this.Actions)
                    tempAct.GetXMLData(ref CurDoc);
                CurDoc.Append(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(21473));
            }
            // Unlike actions, this wrapper is written even when the list is empty.
            CurDoc.Append(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(17866));
            foreach (CustomProperty tempCP in this.CustomProperties)
                tempCP.GetXMLData(ref CurDoc);
            CurDoc.Append(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(17903));
            CurDoc.Append(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22868));
        }

        /// <summary>
        /// Each field is overwritten only when its section exists, so sections that are missing
        /// keep the current values. Bad text makes Enum.Parse or Convert throw with nothing
        /// catching it, and fields read before that point stay changed.
        /// </summary>
        public void SetXMLData(ref XmlNode CurNode)
        {
            XmlNode TmpNode;

            TmpNode = Game.GetXMLSection(ref CurNode, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(5667));		
            if (TmpNode != null)
                this.Name = TmpNode.InnerText;

            TmpNode = Game.GetXMLSection(ref CurNode, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(17675));		
            if (TmpNode != null)
                this.TType = (TimerType)Enum.Parse(typeof(TimerType), TmpNode.InnerText, true);

            TmpNode = Game.GetXMLSection(ref CurNode, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(3792));		
            if (TmpNode != null)
                this.Active = Convert.ToBoolean(TmpNode.InnerText);	

            TmpNode = Game.GetXMLSection(ref CurNode, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22796));		
            if (TmpNode != null)
                this.Restart = Convert.ToBoolean(TmpNode.InnerText);

            TmpNode = Game.GetXMLSection(ref CurNode, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22811));		
            if (TmpNode != null)
                this.Length=Convert.ToInt32(TmpNode.InnerText);

            TmpNode = Game.GetXMLSection(ref CurNode, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22824));
            if (TmpNode != null)
                this.LiveTimer = Convert.ToBoolean(TmpNode.InnerText);

            TmpNode = Game.GetXMLSection(ref CurNode, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22843));
            if (TmpNode != null)
                this.TimerSeconds = Convert.ToInt32(TmpNode.InnerText);

            //Actions Section of XML
            TmpNode = Game.GetXMLSection(ref CurNode, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(21158));
            // Actions are merged by name, not replaced wholesale. Example: with [DefaultAction,
            // Open] and XML holding one DefaultAction, the result is [Open, DefaultAction].
            if (TmpNode != null)
                for (int i = 0; i < TmpNode.ChildNodes.Count; i++)
                {
                    XmlNode a = TmpNode.ChildNodes[i];
                    Action tempAct = new Action();
                    tempAct.SetXMLData(ref a);

                    //We only want to add a copy of actions that don't already exist..and we are going to overwrite the current one if it exists.
                    foreach (Action tempAct2 in this.Actions)
                    {
                        // This comparison is exact and case-sensitive, unlike GetActionByName. The
                        // break is required because removing during foreach makes the next step of
                        // the enumeration throw InvalidOperationException.
                        if (tempAct2.name == tempAct.name)
                        {
                            this.Actions.Remove(tempAct2);
                            break;
                        }
                    }
                    // The new action always goes to the end, so a replaced action moves from its
                    // old position.
                    int index = this.Actions.Add(tempAct);
                }

            TmpNode = Game.GetXMLSection(ref CurNode, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(17986));
            // Properties are appended with no name check, so loading the same XML twice leaves
            // each property in the list twice.
            if (TmpNode != null)
                //Custom Properties Section of XML
                for (int i = 0; i < TmpNode.ChildNodes.Count; i++)
                {
                    XmlNode a = TmpNode.ChildNodes[i];
                    CustomProperty tempProp = new CustomProperty();
                    tempProp.SetXMLData(ref a);
                    this.CustomProperties.Add(tempProp);
                }
        }

        /// <summary>
        /// Commands run one at a time in the order timer row, actions, custom properties. Example:
        /// 2 actions and 3 properties give 1 + 2 + 3 = 6 commands. If one throws, the ones before
        /// it have already run and the rest are skipped.
        /// </summary>
        public void UpdateDatabase()
        {
            SqlCeConnection con = Game.GetDBConnection();
            SqlCeCommand sqlUpdate;

            //Update Timer data

            sqlUpdate = new SqlCeCommand(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22885), con);
            SqlCeParameter paramTN = sqlUpdate.Parameters.AddWithValue("@Name", this.Name);
            // The enum value itself is passed, not its name as in the XML.
            sqlUpdate.Parameters.AddWithValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(23581), this.TType);
            SqlCeParameter paramA = sqlUpdate.Parameters.AddWithValue("@Active", this.Active);
            SqlCeParameter paramR = sqlUpdate.Parameters.AddWithValue("@Restart", this.Restart);
            sqlUpdate.Parameters.AddWithValue("@TurnNumber", this.TurnNumber);
            SqlCeParameter paramL = sqlUpdate.Parameters.AddWithValue("@Length", this.Length);
            SqlCeParameter paramLT = sqlUpdate.Parameters.AddWithValue("@LiveTimer", this.LiveTimer);
            SqlCeParameter paramTS = sqlUpdate.Parameters.AddWithValue("@TimerSeconds", this.TimerSeconds);

            int rowsAffected = sqlUpdate.ExecuteNonQuery();
            sqlUpdate.Dispose();

            //Update any actions asscociated with this timer
            foreach (Action CurAct in this.Actions)
            {
                // Each action command carries only the timer's Name and the action's XML, so the
                // rows are tied to the timer rather than to any action column.
                sqlUpdate = new SqlCeCommand(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(23712), con);
                SqlCeParameter paramLineTN = sqlUpdate.Parameters.AddWithValue("@Name", this.Name);
                // A fresh builder per action keeps each row to that one action's XML.
                StringBuilder XMLDoc = new StringBuilder();
                CurAct.GetXMLData(ref XMLDoc);
                SqlCeParameter paramSD = sqlUpdate.Parameters.AddWithValue("@SerializedData", XMLDoc.ToString());

                rowsAffected = sqlUpdate.ExecuteNonQuery();
                sqlUpdate.Dispose();
            }

            //****************
            //CUSTOM PROPERTIES
            //Update any custom properties asscociated with this timer

            
            foreach (CustomProperty CP in this.CustomProperties)
            {
                sqlUpdate = new SqlCeCommand(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(23825), con);
                // @TimerName links the row to this timer, while @Name is the property's own name.
                SqlCeParameter paramLineTN = sqlUpdate.Parameters.AddWithValue("@TimerName", Name);
                sqlUpdate.Parameters.AddWithValue("@Name", CP.Name);
                sqlUpdate.Parameters.AddWithValue("@Value", CP.Value);
                rowsAffected = sqlUpdate.ExecuteNonQuery();
                sqlUpdate.Dispose();
            }

            
        }
        /// <summary>
        /// LinkDemand checks only the immediate caller for the SerializationFormatter permission.
        /// The keys written below must match those read in the protected constructor. Values are
        /// looked up by name there, so order does not matter. TurnNumber is kept here even though
        /// XML leaves it out.
        /// </summary>
        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.LinkDemand, Flags=System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info==null)
                throw new System.ArgumentNullException(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(19269));
        
            info.AddValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(21158), this.Actions, this.Actions.GetType()); 
            info.AddValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(5667), this.Name, this.Name.GetType()); 
            info.AddValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(24012), this.TType, this.TType.GetType()); 
            info.AddValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(3792), this.Active, this.Active.GetType()); 	
            info.AddValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22796), this.Restart, this.Restart.GetType()); 
            info.AddValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(24023), this.TurnNumber, this.TurnNumber.GetType()); 
            info.AddValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22811), this.Length, this.Length.GetType()); 
            info.AddValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22824), this.LiveTimer, this.LiveTimer.GetType());
            info.AddValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(22843), this.TimerSeconds, this.TimerSeconds.GetType()); 
            info.AddValue(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(17986), this.CustomProperties, this.CustomProperties.GetType());

        }
        /// <summary>
        /// Returns the first action whose name matches ignoring case. For example, "defaultaction"
        /// finds "DefaultAction". If two names differ only in case, the earlier one wins.
        /// </summary>
        public Action GetActionByName(string actionname)
        {
            for (int i=0; i < this.Actions.Count; i++)
                if (String.Compare(actionname, ((Action)this.Actions[i]).name, true) == 0)
                    return ((Action)Actions[i]);
            return null; //Not found so returns null..so caller needs to check return
        }

    }
}
