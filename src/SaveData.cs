/*
 * Holds one saved game as a version string, a file name, the player and lists of rooms, objects,
 * variables, characters and timers, and moves them through the .NET serialization stream.
 * GetObjectData writes each member under a fixed key and the protected constructor reads the same
 * keys back, so a key renamed on one side must be renamed on the other. While loading, the stored
 * version is also copied into the static Game.CurrentObjectVersionNumber, which is state shared
 * outside this class.
 */
using System;
using System.Data;
using System.Collections;
using System.Windows.Forms;
using Microsoft.Win32;
using System.Data.SqlServerCe;
using System.Security.Cryptography;
using System.Runtime.Serialization;

namespace Rags
{
    [Serializable()]
    public sealed class SaveData:ISerializable
    {
        public string versionnumber = string.Empty;
        public string originalfilename = string.Empty;
        public ArrayList RoomList = new ArrayList();
        public Player ThePlayer = new Player();
        public ArrayList ObjectList = new ArrayList();
        public ArrayList VariableList = new ArrayList();
        public ArrayList CharacterList = new ArrayList();
        public ArrayList TimerList = new ArrayList();
        public SaveData()
        {
        }
        /// <summary>
        /// Called by the formatter while deserializing. It reads each entry by the key
        /// GetObjectData wrote, and casts the result to the field's type.
        /// </summary>
        protected SaveData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");
            this.versionnumber = (string)info.GetValue("versionnumber", this.versionnumber.GetType());
            // This runs right after the version is read, so the shared version number is already
            // set when the remaining GetValue calls in this constructor run.
            Game.CurrentObjectVersionNumber = this.versionnumber;
            this.originalfilename = (string)info.GetValue("originalfilename", this.originalfilename.GetType());
            this.RoomList = (ArrayList)info.GetValue("RoomList", this.RoomList.GetType());
            this.ThePlayer = (Player)info.GetValue("ThePlayer", this.ThePlayer.GetType());
            this.ObjectList = (ArrayList)info.GetValue("ObjectList", this.ObjectList.GetType());
            this.VariableList = (ArrayList)info.GetValue("VariableList", this.VariableList.GetType());
            this.CharacterList = (ArrayList)info.GetValue("CharacterList", this.CharacterList.GetType());
            // GetValue throws when a stream has no TimerList entry. The catch then leaves an empty
            // list instead of failing the whole load.
            try {
                this.TimerList = (ArrayList)info.GetValue("TimerList", this.TimerList.GetType());
            } catch {
                TimerList = new ArrayList();
            }

        }
        /// <summary>
        /// The LinkDemand means a caller needs SerializationFormatter permission to link to this
        /// method.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");
            info.AddValue("versionnumber", this.versionnumber);
            info.AddValue("originalfilename", this.originalfilename);
            info.AddValue("RoomList", this.RoomList);
            info.AddValue("ThePlayer", this.ThePlayer);
            info.AddValue("ObjectList", this.ObjectList);
            info.AddValue("VariableList", this.VariableList);
            info.AddValue("CharacterList", this.CharacterList);
            info.AddValue("TimerList", this.TimerList);
        }

    }
}
