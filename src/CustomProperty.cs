/*
 * Holds one named text property and moves it between a SQL Server Compact reader row, the
 * ISerializable round trip (GetObjectData writes, the protected constructor reads) and XML
 * appended to a shared StringBuilder or read from a node. Both directions of each pair use the
 * same "Name" and "Value" keys, so renaming one side breaks round trips.
 */
namespace Rags {
    using System;
    using System.Data.SqlServerCe;
    using System.Text;
    using System.Windows.Forms;
    using System.Xml;
    using System.Security.Permissions;
    using System.Runtime.Serialization;

    [Serializable()]
    public sealed class CustomProperty : ISerializable {

        public string Name;
        public string Value;

        public CustomProperty() {
            Name = string.Empty;
            Value = string.Empty;
        }

        /// <summary>
        /// The reader's row must have "Name" and "Value" columns, and a DBNull value becomes an
        /// empty string through ToString.
        /// </summary>
        public CustomProperty(SqlCeDataReader dr) {
            Name = dr["Name"].ToString();
            Value = dr["Value"].ToString();
        }

        public CustomProperty(string name, string val) {
            Name = name;
            Value = val;
        }

        protected CustomProperty(SerializationInfo info, StreamingContext context) {
            if (info == null) {
                throw new ArgumentNullException("info");
            }

            // A missing entry falls back instead of failing: no "Name" gives "unknown", and no
            // "Value" gives empty text.
            try {
                Name = info.GetString("Name");
            } catch {
                Name = "unknown";
            }

            try {
                Value = info.GetString("Value");
            } catch {
                Value = string.Empty;
            }
        }

        [SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public void GetObjectData(SerializationInfo info, StreamingContext context) {
            if (info == null) {
                throw new ArgumentNullException("info");
            }
            // Both fields must be non-null here, because GetType is called on them.
            info.AddValue("Name", this.Name, this.Name.GetType());
            info.AddValue("Value", this.Value, this.Value.GetType());
        }

        public void GetXMLData(ref StringBuilder CurDoc) {
            CurDoc.Append("<Custom>");
            Game.AddXMLSection(ref CurDoc, "Name", Name);
            Game.AddXMLSection(ref CurDoc, "Value", Value);
            CurDoc.Append(@"</Custom>");
        }

        /// <summary>
        /// A missing section leaves that field's current value as it was.
        /// </summary>
        public void SetXMLData(ref XmlNode CurNode) {
            XmlNode myNode = Game.GetXMLSection(ref CurNode, "Name");
            if (myNode != null) {
                Name = myNode.InnerText;
            }
            myNode = Game.GetXMLSection(ref CurNode, "Value");
            if (myNode != null) {
                Value = myNode.InnerText;
            }
        }
    }
}
