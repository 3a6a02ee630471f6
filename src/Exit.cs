/*
 * Describes one exit from a room: its compass or in/out direction, whether it is active, the
 * destination room and an optional portal object name. An exit can be built from a SQL Server
 * Compact row, from the binary serialization stream, or filled in from an XML node by SetXMLData.
 * GetXMLData writes the same four values as XML under the element names that SetXMLData reads
 * back. GetOppositeDir is a static helper that maps a direction to its reverse.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.Sql;
using System.Runtime.Serialization;

namespace Rags
{
    [Serializable()]
    public sealed class Exit:ISerializable
    {
        /// <summary>
        /// Each kind of stored data depends on a different part of this enum. XML uses the member
        /// names, so renaming a member breaks reading. The SQL row cast and binary streams use the
        /// numbers, so renumbering a member breaks those.
        /// </summary>
        public enum Directions
        {
            Empty = 0,
            North = 1, South = 2, East = 3, West = 4,
            Up = 5, Down = 6, NorthEast = 7, NorthWest = 8,
            SouthWest = 9, SouthEast = 10, In = 11, Out = 12
        }
        public Directions Direction;
        public bool bActive;
        public string DestinationRoom = string.Empty;
        public string PortalObjectName = "";

        public Exit() { }
        /// <summary>
        /// Reads one row by column name. The direction cast unboxes the column value, so it only
        /// succeeds when that column holds a 32-bit integer. A DBNull destination or portal name
        /// becomes an empty string through ToString.
        /// </summary>
        public Exit(System.Data.SqlServerCe.SqlCeDataReader dr)
        {
            Direction = (Directions)dr["direction"];
            bActive = (bool)dr["active"];
            DestinationRoom = dr["destinationroom"].ToString();
            PortalObjectName = dr["portalobjectname"].ToString();
        }
        /// <summary>
        /// The destinationroom entry may hold either a string ID or a Room object. A string is used
        /// as it is. A non-string result is re-read as a Room and replaced by that room's UniqueID.
        /// If both reads fail, the value becomes an empty string.
        /// </summary>
        protected Exit(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");
            this.Direction = (Directions)info.GetValue("direction", this.Direction.GetType());
            this.bActive = (bool)info.GetValue("bActive", this.bActive.GetType());
            try {
                object o = info.GetValue("destinationroom", this.DestinationRoom.GetType());
                this.DestinationRoom = o as string;
                if (this.DestinationRoom == null)
                {
                    this.DestinationRoom = string.Empty;
                    try {
                        Room r = (Room)info.GetValue("destinationroom", typeof(Room));
                        if (r != null)
                            this.DestinationRoom = r.UniqueID.ToString();
                    } catch { DestinationRoom = string.Empty; }

                }
            } catch{
                Room r = (Room)info.GetValue("destinationroom", typeof(Room));
                if (r != null)
                  this.DestinationRoom = r.UniqueID.ToString();
                else {
                    DestinationRoom = string.Empty;
                }
                }
            // A stream without a portalobjectname entry leaves the name as an empty string.
            try { PortalObjectName = (string)info.GetValue("portalobjectname", PortalObjectName.GetType()); } catch { PortalObjectName = ""; }
        }
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            if (info == null)
                throw new System.ArgumentNullException("info");
           info.AddValue("direction", this.Direction);
           info.AddValue("bActive", bActive);
            // Both branches add a destinationroom entry, so the deserializing constructor always
            // finds that key.
            if (this.DestinationRoom != null)
                info.AddValue("destinationroom", this.DestinationRoom);
            else
                info.AddValue("destinationroom", null);
            info.AddValue("portalobjectname", PortalObjectName);
        }

        public bool MovePlayer()
        {
            bool bresult = false;
            return bresult;
        }
        /// <summary>
        /// Returns the reverse direction, for example NorthEast (7) gives SouthWest (9) and In
        /// gives Out. Empty, or any value not listed, keeps the starting value North.
        /// </summary>
        public static Directions GetOppositeDir(Directions dir)
        {
            Directions ReverseExit = Directions.North;
            switch (dir)
            {
                case Directions.North:
                    ReverseExit = Directions.South; break;
                case Directions.South:
                    ReverseExit = Directions.North; break;
                case Directions.West:
                    ReverseExit = Directions.East; break;
                case Directions.East:
                    ReverseExit = Directions.West; break;
                case Directions.Up:
                    ReverseExit = Directions.Down; break;
                case Directions.Down:
                    ReverseExit = Directions.Up; break;
                case Directions.NorthWest:
                    ReverseExit = Directions.SouthEast; break;
                case Directions.NorthEast:
                    ReverseExit = Directions.SouthWest; break;
                case Directions.SouthWest:
                    ReverseExit = Directions.NorthEast; break;
                case Directions.SouthEast:
                    ReverseExit = Directions.NorthWest; break;
                case Directions.In:
                    ReverseExit = Directions.Out; break;
                case Directions.Out:
                    ReverseExit = Directions.In; break;
            }
            return (ReverseExit);
        }
        /// <summary>
        /// An exit whose DestinationRoom is null writes nothing at all. Otherwise the resource
        /// strings exitnode and closesquare wrap four sections: direction by name, active as "True"
        /// or "False", destination and portal name.
        /// </summary>
        public void GetXMLData(ref StringBuilder CurDoc)
        {
            if (DestinationRoom == null)
                return;
            CurDoc.Append(String.Format(Properties.Resources.exitnode));
            Game.AddXMLSection(ref CurDoc, "direction", Direction.ToString());
            Game.AddXMLSection(ref CurDoc, "active", bActive.ToString());
            if (DestinationRoom != null)
                Game.AddXMLSection(ref CurDoc, "destinationroom", DestinationRoom);
            Game.AddXMLSection(ref CurDoc, "portalobjectname", PortalObjectName );
            CurDoc.Append(Properties.Resources.closesquare);
        }
        /// <summary>
        /// Each child element is optional, and a missing one leaves that field unchanged. Direction
        /// is parsed by name ignoring case, so "north" gives North, and an unknown name makes
        /// Enum.Parse throw. Convert.ToBoolean also accepts "True" or "false" in any case.
        /// </summary>
        public void SetXMLData(ref System.Xml.XmlNode CurNode, Game TheGame)
        {
            System.Xml.XmlNode TempNode;

            TempNode = Game.GetXMLSection(ref CurNode, "direction");
            if (TempNode != null)
            {
                this.Direction = (Directions)Enum.Parse(typeof(Directions), TempNode.InnerText, true);
            }
            TempNode = Game.GetXMLSection(ref CurNode, "active");
            if (TempNode != null)
            {
                this.bActive = Convert.ToBoolean(TempNode.InnerText);
            }
            TempNode = Game.GetXMLSection(ref CurNode, "portalobjectname");
            if (TempNode != null)
            {
                this.PortalObjectName = TempNode.InnerText;
            }
            TempNode = Game.GetXMLSection(ref CurNode, "destinationroom");
            if (TempNode != null)
            {
                this.DestinationRoom = TempNode.InnerText;
            }
        }

    }
}
