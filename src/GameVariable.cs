/*
 * Keeps one game variable's values, limits, note, list items and custom properties, and moves them
 * between three stores: a database row read by the reader constructor and written by
 * UpdateDatabase, the game's XML text through GetXMLData and SetXMLData, and binary serialization
 * through GetObjectData and the protected constructor. In the database and the XML, list items go
 * as one <item> per element. A nested list of strings is joined with newlines, and on reading any
 * item text that contains a newline is split back into a nested ArrayList. The reader constructor
 * runs a second query for the custom properties on the connection from Game.GetDBConnection while
 * the caller's reader is still on its row.
 */
using System;
using System.Collections;
using System.Data.SqlServerCe;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using System.Xml;

namespace Rags
{
	[Serializable()]
	public sealed class GameVariable : ISerializable
	{
		/// <summary>
		/// The array kinds decide how plain &lt;item&gt; texts are converted when list data is read
		/// back, and the scalar kinds keep no plain items.
		/// </summary>
		public enum VarType 
		{
			VT_UNINITIALIZED, VT_NUMBER, VT_STRING, VT_DATETIME, VT_NUMBERARRAY, VT_STRINGARRAY, VT_DATETIMEARRAY
		}

		public double dNumType;
		/// <summary>
		/// Limits are kept as text and never parsed in this class; they default to empty and are
		/// only copied between stores.
		/// </summary>
		public string dMin = "";
		public string dMax = "";
		public string sString = "";
		public string varname="";
		/// <summary>
		/// Defaults to the moment of construction, and the deserializing constructor also falls
		/// back to the current time when the field is absent.
		/// </summary>
		public DateTime dtDateTime = DateTime.Now;
		public bool bEnforceRestrictions = false;
		public string VarComment = string.Empty;
		public VarType vartype;
		/// <summary>
		/// Holds doubles, strings or DateTimes that match vartype, or nested ArrayLists of strings;
		/// the writers iterate nested lists as strings, so any other element type throws
		/// InvalidCastException.
		/// </summary>
		public ArrayList VarArray = new ArrayList();
		/// <summary>
		/// Holds CustomProperty objects, since every writer casts each element to CustomProperty.
		/// </summary>
		public ArrayList CustomProperties = new ArrayList();

		public GameVariable(string vname)
		{
			varname = vname;
		}

		/// <summary>
		/// Expects the reader to be on a row with all the columns read below; the casts throw if
		/// dNumType, bEnforceRestrictions, dtDateTime or vartype is DBNull or of another type.
		/// </summary>
		public GameVariable(SqlCeDataReader dr)
		{
			varname = dr["name"].ToString();
			sString = dr["sString"].ToString();
			dNumType = (double)dr["dNumType"];
			dMin = dr["dMin"].ToString();
			dMax = dr["dMax"].ToString();
			bEnforceRestrictions = (bool)dr["bEnforceRestrictions"];
			VarComment = dr["VarComment"].ToString();
			dtDateTime = (DateTime)dr["dtDateTime"];
			vartype = (VarType)dr["vartype"];

			// The list XML is optional: empty or malformed text makes LoadXml throw, and a failed
			// conversion stops the loop; either way the empty catch keeps the items added so far.
			string xmlarray = dr["VarArray2"].ToString();
			XmlDocument doc = new XmlDocument();

			try
			{
				doc.LoadXml(xmlarray);
				// FirstChild is the <varArray> element, and each of its children is one item.
				XmlNode docNode = doc.FirstChild;
				if (docNode != null)
				{
					for (int i=0; i<docNode.ChildNodes.Count; i++)
					{
						XmlNode curnode = docNode.ChildNodes[i];
						string val = curnode.InnerText;
						// Example: text "red\nblue" becomes the nested list ["red","blue"]
						// whatever vartype is, while a nested list of one string was written
						// without a newline and comes back as a plain item.
						if (val.IndexOf("\n")>-1)
						{
							ArrayList al = new ArrayList();
							VarArray.Add(al);
							string[] val2 = val.Split(new string[] { "\n" }, StringSplitOptions.None);
							foreach (string item in val2)
							{
								al.Add(item);
							}
							continue;
						}
						// Plain items are typed by vartype, and for the scalar kinds no case
						// matches, so the item is dropped.
						switch (vartype)
						{
							case VarType.VT_STRINGARRAY:
								VarArray.Add(val);
								break;
							case VarType.VT_NUMBERARRAY:
								VarArray.Add(Convert.ToDouble(val));
								break;
							case VarType.VT_DATETIMEARRAY:
								VarArray.Add(Convert.ToDateTime(val));
								break;
						}
					}
				}
			}
			catch
			{
			}

			SqlCeConnection cn = Game.GetDBConnection();
			// ORDER BY propname loads CustomProperties sorted by name.
			using (SqlCeCommand cmd = new SqlCeCommand("SELECT varname,propname,value FROM vars_properties WHERE varname=@varname ORDER BY propname ASC",cn))
			{
				cmd.Parameters.AddWithValue("@varname", varname);
				using (SqlCeDataReader dr2 = cmd.ExecuteReader())
				{
					while (dr2.Read())
					{
						CustomProperties.Add(new CustomProperty(dr2));
					}
					dr2.Close();
				}
			}
		}

		/// <summary>
		/// Each optional field is read in its own try and gets its default when it is absent.
		/// dNumType, sString, varname and vartype have no fallback, so if one is missing the outer
		/// catch aborts the whole load.
		/// </summary>
		protected GameVariable(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
				throw new System.ArgumentNullException("info");
			try
			{
				dNumType = (double)info.GetValue("dNumType", dNumType.GetType());
				try
				{
					dMin = info.GetValue("dMin", dMin.GetType()).ToString();
				}
				catch
				{
					dMin = "";
				}
				try
				{
					dMax = info.GetValue("dMax", dMax.GetType()).ToString();
				}
				catch
				{
					dMax = "";
				}
				sString = (string)info.GetValue("sString", sString.GetType());
				varname = (string)info.GetValue("varname", varname.GetType());
				try
				{
					bEnforceRestrictions = (bool)info.GetValue("bEnforceRestrictions", bEnforceRestrictions.GetType());
				}
				catch
				{
					bEnforceRestrictions = false;
				}
				try {
					VarComment = info.GetValue("VarComment", VarComment.GetType()).ToString();
				} catch {
					VarComment = string.Empty;
				}
				try
				{
					dtDateTime = (DateTime)info.GetValue("dtDateTime", dtDateTime.GetType());
				}
				catch
				{
					dtDateTime = DateTime.Now;
				}
				vartype = (VarType)info.GetValue("vartype", vartype.GetType());
				try
				{
					VarArray = (ArrayList)info.GetValue("VarArray2", VarArray.GetType());
				}
				catch
				{
					VarArray = new ArrayList();
				}
				try
				{
					CustomProperties = (ArrayList)info.GetValue("CustomProperties", CustomProperties.GetType());
				}
				catch
				{
					CustomProperties = new ArrayList();
				}
			}
			catch(Exception ex)
			{
				throw new Exception("Unexpected exception encountered while deserializiation. Current object and Serialization Data are unstable.", ex.InnerException);
			}
		}

		/// <summary>
		/// Numbers and dates are written with current-culture ToString, and SetXMLData reads them
		/// back with Convert under the current culture, so the text round-trips only under the same
		/// culture settings.
		/// </summary>
		public void GetXMLData(ref StringBuilder CurDoc)
		{
			CurDoc.Append("<GameVariable>\n");
			Game.AddXMLSection(ref CurDoc, "varname", varname);
			Game.AddXMLSection(ref CurDoc, "VarComment", VarComment);
			Game.AddXMLSection(ref CurDoc, "vartype", vartype.ToString());
			Game.AddXMLSection(ref CurDoc, "bEnforceRestrictions", bEnforceRestrictions.ToString());
			Game.AddXMLSection(ref CurDoc, "dNumType", dNumType.ToString());
			Game.AddXMLSection(ref CurDoc, "sString", sString);
			Game.AddXMLSection(ref CurDoc, "dtDateTime", dtDateTime.ToString());
			Game.AddXMLSection(ref CurDoc, "dMin", dMin.ToString());
			Game.AddXMLSection(ref CurDoc, "dMax", dMax.ToString());
			// An empty VarArray writes no <varArray> element, while <CustomProperties> is always
			// written, even when empty.
			if (VarArray.Count>0)
			{
				CurDoc.Append("<varArray>");
				for (int i=0;i<VarArray.Count;i++)
				{
					if (VarArray[i] is ArrayList)
					{
						// Example: nested ["a","b","c"] is joined to "a\nb\nc", and the curpos
						// check keeps a newline from starting the text.
						string val = string.Empty;
						int curpos = 0;
						foreach (string item in (ArrayList)VarArray[i])
						{
							if (curpos>0)
								val+= "\n";
							val+=item;
							curpos++;
						}
						Game.AddXMLSection(ref CurDoc, "item", val);
					}
					else
					{
						Game.AddXMLSection(ref CurDoc, "item", VarArray[i].ToString());
					}
				}
				CurDoc.Append("</varArray>");
			}
			CurDoc.Append("<CustomProperties>");
			foreach (CustomProperty cp in CustomProperties)
			{
				cp.GetXMLData(ref CurDoc);
			}
			CurDoc.Append("</CustomProperties>");
			CurDoc.Append("</GameVariable>\n");
		}

		/// <summary>
		/// Each section is applied only when present, so a missing one keeps the field's current
		/// value. vartype is parsed case-insensitively from the enum name, and an unknown name
		/// throws. List items and custom properties are added after any the instance already holds.
		/// </summary>
		public void SetXMLData(ref XmlNode CurNode)
		{
			XmlNode CurNode2 = Game.GetXMLSection(ref CurNode, "varname");
			if (CurNode2!=null) {
				varname = CurNode2.InnerText;
			}
			CurNode2 = Game.GetXMLSection(ref CurNode, "VarComment");
			if (CurNode2!=null) {
				VarComment = CurNode2.InnerText;
			}
			CurNode2 = Game.GetXMLSection(ref CurNode, "vartype");
			if (CurNode2!=null) {
				vartype = (VarType)Enum.Parse(typeof(VarType),CurNode2.InnerText,true);
			}
			CurNode2 = Game.GetXMLSection(ref CurNode, "bEnforceRestrictions");
			if (CurNode2!=null) {
				bEnforceRestrictions = Convert.ToBoolean(CurNode2.InnerText);
			}
			CurNode2 = Game.GetXMLSection(ref CurNode, "dNumType");
			if (CurNode2!=null) {
				dNumType = Convert.ToDouble(CurNode2.InnerText);
			}
			CurNode2 = Game.GetXMLSection(ref CurNode, "dMin");
			if (CurNode2!=null) {
				dMin = CurNode2.InnerText;
			}
			CurNode2 = Game.GetXMLSection(ref CurNode, "dMax");
			if (CurNode2!=null) {
				dMax = CurNode2.InnerText;
			}
			CurNode2 = Game.GetXMLSection(ref CurNode, "sString");
			if (CurNode2!=null) {
				sString = CurNode2.InnerText;
			}
			CurNode2 = Game.GetXMLSection(ref CurNode, "dtDateTime");
			if (CurNode2!=null) {
				dtDateTime = Convert.ToDateTime(CurNode2.InnerText);
			}
			// vartype must already be set above, because the switch below uses it to convert each
			// plain item.
			CurNode2 = Game.GetXMLSection(ref CurNode, "varArray");
			
			if (CurNode2!=null) {
				for (int i=0; i<CurNode2.ChildNodes.Count; i++)
				{
					XmlNode curnode = CurNode2.ChildNodes[i];
					string val = curnode.InnerText;
					if (val.IndexOf("\n")>-1)
					{
						ArrayList al = new ArrayList();
						VarArray.Add(al);
						string[] val2 = val.Split(new string[] { "\n" }, StringSplitOptions.None);
						foreach (string item in val2)
						{
							al.Add(item);
						}
						continue;
					}
					switch (vartype)
					{
						case VarType.VT_STRINGARRAY:
							VarArray.Add(val);
							break;
						case VarType.VT_NUMBERARRAY:
							VarArray.Add(Convert.ToDouble(val));
							break;
						case VarType.VT_DATETIMEARRAY:
							VarArray.Add(Convert.ToDateTime(val));
							break;
					}
				}
			}
			CurNode2 = Game.GetXMLSection(ref CurNode, "CustomProperties");
			if (CurNode2!=null)
			{
				for (int i=0;i<CurNode2.ChildNodes.Count;i++)
				{
					XmlNode curnode = CurNode2.ChildNodes[i];
					CustomProperty cp = new CustomProperty();
					cp.SetXMLData(ref curnode);
					CustomProperties.Add(cp);
				}
			}
			
		}

		/// <summary>
		/// Updates only the existing row whose name equals varname; if no row matches, nothing is
		/// inserted and ExecuteNonQuery returns zero.
		/// </summary>
		public void UpdateDatabase()
		{
			SqlCeConnection cn = Game.GetDBConnection();
			using (SqlCeCommand cmd = new SqlCeCommand("UPDATE variables SET sString=@sString,dNumType=@dNumType,dMin=@dMin,dMax=@dMax,bEnforceRestrictions=@bEnforceRestrictions,VariableComment=@VariableComment,dtDateTime=@dtDateTime,vartype=@vartype,arrayxml=@arrayxml WHERE name=@varname",cn))
			{
				cmd.Parameters.AddWithValue("@varname",varname);
				cmd.Parameters.AddWithValue("@sString",sString);
				cmd.Parameters.AddWithValue("@dNumType",dNumType);
				cmd.Parameters.AddWithValue("@dMin",dMin);
				cmd.Parameters.AddWithValue("@dMax",dMax);
				cmd.Parameters.AddWithValue("@bEnforceRestrictions",bEnforceRestrictions);
				cmd.Parameters.AddWithValue("@VariableComment",VarComment);
				cmd.Parameters.AddWithValue("@dtDateTime",dtDateTime);
				cmd.Parameters.AddWithValue("@vartype",vartype);

				// Builds the same <varArray> text that GetXMLData writes, or an empty string when
				// VarArray is empty.
				StringBuilder arrayxml = new StringBuilder();
				if (VarArray.Count>0)
				{
					arrayxml.Append("<varArray>");
					for (int i=0;i<VarArray.Count;i++)
					{
						if (VarArray[i] is ArrayList)
						{
							string val = string.Empty;
							int curpos = 0;
							foreach (string item in (ArrayList)VarArray[i])
							{
								if (curpos>0)
									val += "\n";
								val+=item;
								curpos++;
							}
							Game.AddXMLSection(ref arrayxml, "item", val);
						}
						else
						{
							Game.AddXMLSection(ref arrayxml, "item", VarArray[i].ToString());
						}
					}
					arrayxml.Append("</varArray>");
				}
				cmd.Parameters.AddWithValue("@arrayxml",arrayxml.ToString());
				int retval = cmd.ExecuteNonQuery();
			}
			// Property rows are updated by varname and propname only; a property with no row is
			// not added, and rows for properties that are no longer in the list stay.
			foreach (CustomProperty cp in CustomProperties)
			{
				using (SqlCeCommand cmd = new SqlCeCommand("UPDATE vars_properties SET value=@value WHERE varname=@varname AND propname=@propname",cn))
				{
					cmd.Parameters.AddWithValue("@varname",varname);
					cmd.Parameters.AddWithValue("@propname",cp.Name);
					cmd.Parameters.AddWithValue("@value",cp.Value);
					int retval = cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Writes every field under the key names that the protected constructor reads, with the
		/// list under VarArray2. Both ArrayLists are serialized with their elements, so nested
		/// lists and CustomProperty items must be serializable themselves.
		/// </summary>
		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(info == null)
				throw new ArgumentNullException("info");
			info.AddValue("dNumType", dNumType, dNumType.GetType());
			info.AddValue("dMin", dMin, dMin.GetType());
			info.AddValue("dMax", dMax, dMax.GetType());
			info.AddValue("sString", sString, sString.GetType());
			info.AddValue("varname", varname, varname.GetType());
			info.AddValue("bEnforceRestrictions", bEnforceRestrictions, bEnforceRestrictions.GetType());
			info.AddValue("dtDateTime", dtDateTime, dtDateTime.GetType());
			info.AddValue("vartype", vartype, vartype.GetType());
			info.AddValue("VarComment", VarComment, VarComment.GetType());
			info.AddValue("VarArray2", VarArray, VarArray.GetType());
			info.AddValue("CustomProperties", CustomProperties, CustomProperties.GetType());
		}
	}
}
