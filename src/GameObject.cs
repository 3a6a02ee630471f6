/*
 * Models a single game item and moves it between three forms: database rows, an XML fragment and
 * binary serialization. Each form has a loader and a writer that must agree on field names. The
 * database constructor (on a tblObject row) and UpdateDatabase (into GameObject) share the
 * GameObjectAction, GameObjectCustomProperty and GameObjectLayeredZoneLevel tables, whose rows are
 * keyed by the item's Guid string. The
 * display methods build text from sdesc or name, the preposition and the open or worn state.
 * ToString and Display also call through the static TheGame, so it must be assigned before either
 * is used.
 */
using System;
using System.Text;
using System.Xml;
using System.Collections;
using System.Data.SqlServerCe;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Rags
{
	[Serializable()]
	public sealed class GameObject : ISerializable
	{
		/// <summary>
		/// LT_NULL is the first member, so a new instance starts with it until a loader sets the
		/// location type.
		/// </summary>
		public enum LocationType { LT_NULL,LT_IN_OBJECT, LT_ON_OBJECT, LT_ROOM, LT_PLAYER, LT_CHARACTER, LT_PORTAL }
		/// <summary>
		/// When this is LT_IN_OBJECT, Display expects locationname to hold the container's Guid
		/// string.
		/// </summary>
		public LocationType locationtype;
		/// <summary>
		/// A fresh Guid is made for every instance, and each loader overwrites it. Its string form
		/// is the key for every child row UpdateDatabase writes and the constructor reads back.
		/// </summary>
		public Guid UniqueIdentifier = System.Guid.NewGuid();
		public string locationname = "";
		public string GroupName = string.Empty;
		public bool bCarryable = false;
		public bool bWearable = false;
		public bool bOpenable = false;
		public bool bLockable = false;
		public bool bEnterable = false;
		public bool bReadable = false;
		public bool bContainer = false;
		public double dWeight = 0.00;
		public string name = "";
		public string description = "";
		public string sdesc = "";
		/// <summary>
		/// An empty preposition drops the article and its trailing space from GetDisplayString and
		/// GetDisplayStringNameOnly.
		/// </summary>
		public string preposition = "a";
		public bool bWorn = false;
		public bool bRead = false;
		public bool bLocked = false;
		public bool bOpen = false;
		public bool bEntered = false;
		public bool bVisible = true;
		public bool bEnterFirstTime = false;
		public bool bLeaveFirstTime = false;
		/// <summary>
		/// Holds Action instances. GetActionByName and GetXMLData cast every element to Action, so
		/// nothing else may be added.
		/// </summary>
		public ArrayList Actions = new ArrayList();
		/// <summary>
		/// Holds plain strings, written to XML as zonelayeruid elements and to the database one row
		/// each.
		/// </summary>
		public ArrayList LayeredZoneLevels = new ArrayList();
		public ArrayList CustomProperties = new ArrayList();
		/// <summary>
		/// Shared by every instance. ToString and Display dereference it, so it must be set before
		/// they run.
		/// </summary>
		public static Game TheGame= null;
		public static Guid SelfObjectGuid = new Guid("04F2FA5D-05A9-4ea4-B321-F950AE07F266");
		
		public GameObject()
		{
			Action newaction = new Action();
			newaction.name = "before";
			Actions.Add(newaction);
			newaction = new Action();
			newaction.name = "after";
			Actions.Add(newaction);
			// The action is added before it is named, but the list holds the same reference, so
			// the name set next still applies.
			newaction = new Action();
			Actions.Add(newaction);
			newaction.name = "todo";
			newaction = new Action();
			Actions.Add(newaction);
			newaction.name = "talk";
		}


		/// <summary>
		/// Builds the item from the current row of a tblObject reader, then runs three more
		/// queries for its child rows. It does not chain to the parameterless constructor, so
		/// Actions holds only the stored actions. The connection comes from Game.GetDBConnection
		/// and is not closed here.
		/// </summary>
		public GameObject(SqlCeDataReader dr)
		{
			this.UniqueIdentifier = new Guid(dr["UniqueIdentifier"].ToString());
			this.name = dr["name"].ToString(); 
			this.description = dr["description"].ToString();
			this.sdesc = dr["sdesc"].ToString();
			this.preposition = dr["preposition"].ToString();
			this.locationname = dr["locationname"].ToString();
			// The column value is unboxed straight to the enum, so the stored value must unbox to
			// the enum's underlying type.
			this.locationtype = (GameObject.LocationType)dr["locationtype"];
			this.bCarryable = (bool)dr["bCarryable"];
			this.bWearable = (bool)dr["bWearable"];
			this.bLockable = (bool)dr["bLockable"];
			this.bEnterable = (bool)dr["bEnterable"];
			this.bReadable = (bool)dr["bReadable"];
			this.bContainer = (bool)dr["bContainer"];
			this.dWeight = (double)dr["dWeight"];
			this.bWorn = (bool)dr["bWorn"];
			this.bRead = (bool)dr["bRead"];
			this.bLocked = (bool)dr["bLocked"];
			this.bOpen = (bool)dr["bOpen"];
			this.bOpenable = (bool)dr["bOpenable"];
			this.bEntered = (bool)dr["bEntered"];
			this.bVisible = (bool)dr["bVisible"];
			this.bEnterFirstTime = (bool)dr["bEnterFirstTime"];
			this.bLeaveFirstTime = (bool)dr["bLeaveFirstTime"];
			this.GroupName = dr["GroupName"].ToString();

			SqlCeConnection theDBConnection = Game.GetDBConnection();

			// Layer strings are stored in a column named GameObjectActionUIDVersion, and
			// UpdateDatabase writes them to that same column.
			SqlCeCommand cmd = new SqlCeCommand("SELECT * FROM GameObjectLayeredZoneLevel WHERE (UniqueIdentifier=@UniqueIdentifier)", theDBConnection);
			cmd.Parameters.AddWithValue("UniqueIdentifier",this.UniqueIdentifier.ToString());
			SqlCeDataReader dreader = cmd.ExecuteReader();
			for (;dreader.Read();) 
			{
				// Each row adds one layer string in reader order.
				this.LayeredZoneLevels.Add(dreader["GameObjectActionUIDVersion"].ToString());
			}
			dreader.Close();
			dreader.Dispose();
			cmd.Dispose();

			//load customproperties
			cmd = new SqlCeCommand("SELECT * FROM GameObjectCustomProperty WHERE (UniqueIdentifier=@UniqueIdentifier)", theDBConnection);
			SqlCeParameter cpUniqueID= cmd.Parameters.AddWithValue("UniqueIdentifier",this.UniqueIdentifier.ToString());
			dreader = cmd.ExecuteReader();
			for (;dreader.Read();) 
			{
				// CustomProperty builds itself from the reader's current row.
				this.CustomProperties.Add(new CustomProperty(dreader));
			}
			dreader.Close();
			dreader.Dispose();
			cmd.Dispose();

			

			// load actions
			cmd = new SqlCeCommand("SELECT * FROM GameObjectAction WHERE (UniqueIdentifier=@UniqueIdentifier)", theDBConnection);
			cmd.Parameters.AddWithValue("UniqueIdentifier",this.UniqueIdentifier.ToString());
			dreader = cmd.ExecuteReader();
			for (;dreader.Read();) 
			{
				// Each row holds the XML fragment UpdateDatabase produced with Action.GetXMLData, and the
				// Action constructor rebuilds the action from that string.
				this.Actions.Add(new Action(dreader["GameObjectActionUIDVersion"].ToString()));
			}
			dreader.Close();
			dreader.Dispose();
			cmd.Dispose();
		}

		/// <summary>
		/// Field initializers have already run by this point, so calls such as
		/// locationname.GetType() work on their non-null initial values. A field whose initializer
		/// became null would throw here. Keys wrapped in their own try blocks are optional and fall
		/// back to defaults; a missing key outside them fails the whole load.
		/// </summary>
		protected GameObject(SerializationInfo info, StreamingContext context)
		{
			if(info==null)
				throw new System.ArgumentNullException("info");
			try
			{
				// The key names here must match those written by GetObjectData.
				locationname = (string)info.GetValue("locationname", locationname.GetType());
				locationtype = (GameObject.LocationType)info.GetValue("locationtype", locationtype.GetType());
				name = (string)info.GetValue("name",name.GetType());
				try
				{
					this.UniqueIdentifier = (Guid)info.GetValue("UniqueIdentifier",UniqueIdentifier.GetType());
				}
				catch
				{
					// With no stored identifier, the item gets a new Guid, so its database child
					// rows would be keyed to a value never seen before.
					this.UniqueIdentifier = System.Guid.NewGuid();
				}
				description=(string)info.GetValue("description",description.GetType());
				sdesc=(string)info.GetValue("sdesc",sdesc.GetType());
				try
				{
					preposition=(string)info.GetValue("preposition",preposition.GetType());
				}
				catch
				{
					preposition="a";
				}
				// Replaces the four seeded actions outright rather than merging with them.
				Actions = (ArrayList)info.GetValue("Actions", Actions.GetType());
				bCarryable=(bool)info.GetValue("bCarryable",bCarryable.GetType());
				bWearable=(bool)info.GetValue("bWearable",bWearable.GetType());
				bOpenable=(bool)info.GetValue("bOpenable",bOpenable.GetType());
				bLockable=(bool)info.GetValue("bLockable",bLockable.GetType());
				bEnterable=(bool)info.GetValue("bEnterable",bEnterable.GetType());
				bReadable=(bool)info.GetValue("bReadable",bReadable.GetType());
				try
				{
					bContainer=(bool)info.GetValue("bContainer",bContainer.GetType());
				}
				catch
				{
					bContainer=false;
				}
				dWeight=(double)info.GetValue("dWeight",dWeight.GetType());
				bWorn=(bool)info.GetValue("bWorn",bWorn.GetType());
				bRead=(bool)info.GetValue("bRead",bRead.GetType());
				bLocked=(bool)info.GetValue("bLocked",bLocked.GetType());
				bOpen=(bool)info.GetValue("bOpen",bOpen.GetType());
				bEntered=(bool)info.GetValue("bEntered",bEntered.GetType());
				try
				{
					bVisible=(bool)info.GetValue("bVisible",bVisible.GetType());
				}
				catch
				{
					bVisible=true;
				}
				try
				{
					bEnterFirstTime=(bool)info.GetValue("bEnterFirstTime",bEnterFirstTime.GetType());
				}
				catch
				{
					bEnterFirstTime=false;
				}
				try
				{
					bLeaveFirstTime=(bool)info.GetValue("bLeaveFirstTime",bLeaveFirstTime.GetType());
				}
				catch
				{
					bLeaveFirstTime=false;
				}
				
				try
				{
					// A missing key leaves an empty list rather than null, so later Count checks
					// and foreach loops still work.
					LayeredZoneLevels = (ArrayList)info.GetValue("LayeredZoneLevels", LayeredZoneLevels.GetType());
				}
				catch
				{
					LayeredZoneLevels = new ArrayList();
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
				// Any failure outside the inner try blocks surfaces as this single exception type
				// with a fixed message.
				throw new Exception("error in deserialize of gameobject",ex);
			}
		}

		/// <summary>
		/// Appends a GameObject element indented with spaces and ended with CRLF. bEntered,
		/// bEnterFirstTime, bLeaveFirstTime and GroupName are not written, so an XML round trip
		/// leaves them at whatever the reading object already holds.
		/// </summary>
		public void GetXMLData(ref StringBuilder CurDoc)
		{
			CurDoc.Append("    <GameObject>\r\n");

			Game.AddXMLSection(ref CurDoc, "name", this.name);
			Game.AddXMLSection(ref CurDoc, "UniqueIdentifier", this.UniqueIdentifier.ToString());
			// The enum is written by member name, and SetXMLData parses the name back.
			Game.AddXMLSection(ref CurDoc, "locationtype", this.locationtype.ToString());
			Game.AddXMLSection(ref CurDoc, "locationname", this.locationname);
			Game.AddXMLSection(ref CurDoc, "description", this.description);
			Game.AddXMLSection(ref CurDoc, "sdesc", this.sdesc);
			Game.AddXMLSection(ref CurDoc, "preposition", this.preposition);
			Game.AddXMLSection(ref CurDoc, "bCarryable", this.bCarryable.ToString());
			Game.AddXMLSection(ref CurDoc, "bWearable", this.bWearable.ToString());
			Game.AddXMLSection(ref CurDoc, "bOpenable", this.bOpenable.ToString());
			Game.AddXMLSection(ref CurDoc, "bLockable", this.bLockable.ToString());
			Game.AddXMLSection(ref CurDoc, "bEnterable", this.bEnterable.ToString());
			Game.AddXMLSection(ref CurDoc, "bReadable", this.bReadable.ToString());
			Game.AddXMLSection(ref CurDoc, "bContainer", this.bContainer.ToString());
			Game.AddXMLSection(ref CurDoc, "dWeight", this.dWeight.ToString());
			Game.AddXMLSection(ref CurDoc, "bWorn", this.bWorn.ToString());
			Game.AddXMLSection(ref CurDoc, "bRead", this.bRead.ToString());
			Game.AddXMLSection(ref CurDoc, "bLocked", this.bLocked.ToString());
			Game.AddXMLSection(ref CurDoc, "bOpen", this.bOpen.ToString());
			Game.AddXMLSection(ref CurDoc, "bVisible", this.bVisible.ToString());

			// The Actions and LayeredZoneLevels wrappers are left out when empty, but
			// CustomProperties is always written, possibly empty.
			if (this.Actions.Count > 0) 
			{
				CurDoc.Append("        <Actions>\r\n");
				foreach(Action a in this.Actions) 
				{
					a.GetXMLData(ref CurDoc);
				}
				CurDoc.Append("        </Actions>\r\n");
			}

			if (this.LayeredZoneLevels.Count > 0)
			{
				CurDoc.Append("        <LayeredZoneLevels>\r\n");
				foreach (string layer in this.LayeredZoneLevels)
				{
					Game.AddXMLSection(ref CurDoc, "zonelayeruid", layer);
				}
				CurDoc.Append("        </LayeredZoneLevels>\r\n");
			}

			CurDoc.Append("        <CustomProperties>\r\n");
			foreach (CustomProperty cp in this.CustomProperties) 
			{
				cp.GetXMLData(ref CurDoc);
			}
			CurDoc.Append("        </CustomProperties>\r\n");


			CurDoc.Append("    </GameObject>\r\n");
		}

		/// <summary>
		/// Each section is optional, and a missing one keeps the field's current value, with one
		/// exception. A missing UniqueIdentifier is replaced with a fresh Guid, so reloading such
		/// XML never reproduces the same identity.
		/// </summary>
		public void SetXMLData(ref XmlNode CurNode)
		{
			XmlNode curnode = Game.GetXMLSection(ref CurNode, "name");
			if (curnode != null) this.name = curnode.InnerText;

			curnode = Game.GetXMLSection(ref CurNode, "UniqueIdentifier");
			if (curnode != null) this.UniqueIdentifier = new Guid(curnode.InnerText);
			else this.UniqueIdentifier = Guid.NewGuid();

			curnode = Game.GetXMLSection(ref CurNode, "locationtype");
			// Parsing ignores case, so "lt_room" and "LT_ROOM" both give LT_ROOM. An unknown name
			// throws.
			if (curnode != null) this.locationtype = (GameObject.LocationType)(Enum.Parse(typeof(GameObject.LocationType),curnode.InnerText,true));
			
			curnode = Game.GetXMLSection(ref CurNode, "locationname");
			if (curnode != null) this.locationname = curnode.InnerText;

			curnode = Game.GetXMLSection(ref CurNode, "description");
			if (curnode != null) this.description = curnode.InnerText;

			curnode = Game.GetXMLSection(ref CurNode, "sdesc");
			if (curnode != null) this.sdesc = curnode.InnerText;

			curnode = Game.GetXMLSection(ref CurNode, "preposition");
			if (curnode != null) this.preposition = curnode.InnerText;

			curnode = Game.GetXMLSection(ref CurNode, "bCarryable");
			// Convert.ToBoolean accepts the "True"/"False" text that bool.ToString writes,
			// ignoring case.
			if (curnode != null) this.bCarryable = Convert.ToBoolean(curnode.InnerText);

			curnode = Game.GetXMLSection(ref CurNode, "bWearable");
			if (curnode != null) this.bWearable = Convert.ToBoolean(curnode.InnerText);

			curnode = Game.GetXMLSection(ref CurNode, "bOpenable");
			if (curnode != null) this.bOpenable = Convert.ToBoolean(curnode.InnerText);

			curnode = Game.GetXMLSection(ref CurNode, "bLockable");
			if (curnode != null) this.bLockable = Convert.ToBoolean(curnode.InnerText);

			curnode = Game.GetXMLSection(ref CurNode, "bEnterable");
			if (curnode != null) this.bEnterable = Convert.ToBoolean(curnode.InnerText);

			curnode = Game.GetXMLSection(ref CurNode, "bReadable");
			if (curnode != null) this.bReadable = Convert.ToBoolean(curnode.InnerText);

			curnode = Game.GetXMLSection(ref CurNode, "bContainer");
			if (curnode != null) this.bContainer = Convert.ToBoolean(curnode.InnerText);

			curnode = Game.GetXMLSection(ref CurNode, "dWeight");
			if (curnode != null) this.dWeight = Convert.ToDouble(curnode.InnerText);

			curnode = Game.GetXMLSection(ref CurNode, "bWorn");
			if (curnode != null) this.bWorn = Convert.ToBoolean(curnode.InnerText);

			curnode = Game.GetXMLSection(ref CurNode, "bRead");
			if (curnode != null) this.bRead = Convert.ToBoolean(curnode.InnerText);

			curnode = Game.GetXMLSection(ref CurNode, "bLocked");
			if (curnode != null) this.bLocked = Convert.ToBoolean(curnode.InnerText);

			curnode = Game.GetXMLSection(ref CurNode, "bOpen");
			if (curnode != null) this.bOpen = Convert.ToBoolean(curnode.InnerText);

			curnode = Game.GetXMLSection(ref CurNode, "bVisible");
			if (curnode != null) this.bVisible = Convert.ToBoolean(curnode.InnerText);

			curnode = Game.GetXMLSection(ref CurNode, "Actions");
			if (curnode != null) 
			{
				// Each child is read as an Action, then any existing action with exactly the same
				// name (case-sensitive) is removed and the new one appended. For example, loading
				// "after" into a fresh object removes the seeded "after" and adds the loaded one
				// at the end of the list, so the list order changes.
				for (int x=0;x<curnode.ChildNodes.Count;x++) 
				{
					XmlNode curactionnode = curnode.ChildNodes[x];
					Action newact = new Action();
					newact.SetXMLData(ref curactionnode);
					
					foreach (Action a in this.Actions) 
					{
						if (a.name == newact.name) 
						{
							this.Actions.Remove(a);
							// Breaking right after Remove stops the enumeration before the
							// modified list is touched again, which would otherwise throw.
							break;
						}
					}
					this.Actions.Add(newact);
				}
			}

			curnode = Game.GetXMLSection(ref CurNode, "LayeredZoneLevels");
			if (curnode != null) 
			{
				// Layers are replaced wholesale, unlike actions (matched by name) and custom
				// properties (appended).
				this.LayeredZoneLevels.Clear();
				for (int x=0;x<curnode.ChildNodes.Count;x++)
				{
					XmlNode locallayer = curnode.ChildNodes[x];
					// Takes each child's inner text, the zonelayeruid values written by
					// GetXMLData.
					this.LayeredZoneLevels.Add(locallayer.InnerText);
				}
			}


			curnode = Game.GetXMLSection(ref CurNode, "CustomProperties");
			if (curnode != null) 
			{
				// The list is not cleared first, so properties already present stay and the loaded
				// ones follow them.
				for (int x=0;x<curnode.ChildNodes.Count;x++) 
				{
					XmlNode curcpnode = curnode.ChildNodes[x];
					CustomProperty cp = new CustomProperty();
					cp.SetXMLData(ref curcpnode);
					this.CustomProperties.Add(cp);
				}
			}


		}

		/// <summary>
		/// Refreshes GroupName from this item's database row. If no row matches, the current value
		/// is kept. GroupName is not part of the serialized or XML data, so this is the only place
		/// shown that restores it after those loads.
		/// </summary>
		public void UpdateGroupName()
		{
			SqlCeConnection theDBConnection = Game.GetDBConnection();
			SqlCeCommand cmd = new SqlCeCommand("SELECT * FROM GameObject WHERE (UniqueIdentifier=@UniqueIdentifier)", theDBConnection);
			SqlCeParameter p0 = cmd.Parameters.AddWithValue("UniqueIdentifier",this.UniqueIdentifier.ToString());
			SqlCeDataReader dr = cmd.ExecuteReader();
			if (dr.Read()) 
			{
				this.GroupName = dr["GroupName"].ToString();
			}
			dr.Close();
			dr.Dispose();
			cmd.Dispose();
		}
		/// <summary>
		/// Only inserts rows; it never updates or deletes them. The item row comes first, then one
		/// row per action, per custom property and per layer, each keyed by the same Guid string
		/// the database constructor queries.
		/// </summary>
		internal void UpdateDatabase()
		{
			SqlCeConnection theDBConnection = Game.GetDBConnection();
			SqlCeCommand cmd = new SqlCeCommand("INSERT INTO GameObject(UniqueIdentifier,name,description,sdesc,preposition,locationname,locationtype,bCarryable,bWearable,bOpenable,bLockable,bEnterable,bReadable,bContainer,dWeight,bWorn,bRead,bLocked,bOpen,bEntered,bVisible,bEnterFirstTime,bLeaveFirstTime,GroupName) VALUES(@UniqueIdentifier,@name,@description,@sdesc,@preposition,@locationname,@locationtype,@bCarryable,@bWearable,@bOpenable,@bLockable,@bEnterable,@bReadable,@bContainer,@dWeight,@bWorn,@bRead,@bLocked,@bOpen,@bEntered,@bVisible,@bEnterFirstTime,@bLeaveFirstTime,@GroupName)",theDBConnection);
			SqlCeParameter p1 = cmd.Parameters.AddWithValue("UniqueIdentifier",this.UniqueIdentifier.ToString());
			SqlCeParameter p2 = cmd.Parameters.AddWithValue("name",this.name);
			SqlCeParameter p3 = cmd.Parameters.AddWithValue("description",this.description);
			SqlCeParameter p4 = cmd.Parameters.AddWithValue("sdesc",this.sdesc);
			SqlCeParameter p5 = cmd.Parameters.AddWithValue("preposition",this.preposition);
			SqlCeParameter p6 = cmd.Parameters.AddWithValue("locationname",this.locationname);
			SqlCeParameter p7 = cmd.Parameters.AddWithValue("locationtype",this.locationtype);
			SqlCeParameter p8 = cmd.Parameters.AddWithValue("bCarryable",this.bCarryable);
			SqlCeParameter p9 = cmd.Parameters.AddWithValue("bWearable",this.bWearable);
			SqlCeParameter p10 = cmd.Parameters.AddWithValue("bOpenable",this.bOpenable);
			SqlCeParameter p11 = cmd.Parameters.AddWithValue("bLockable",this.bLockable);
			SqlCeParameter p12 = cmd.Parameters.AddWithValue("bEnterable",this.bEnterable);
			SqlCeParameter p13 = cmd.Parameters.AddWithValue("bReadable",this.bReadable);
			SqlCeParameter p14 = cmd.Parameters.AddWithValue("bContainer",this.bContainer);
			SqlCeParameter p15 = cmd.Parameters.AddWithValue("dWeight",this.dWeight);
			SqlCeParameter p16 = cmd.Parameters.AddWithValue("bWorn",this.bWorn);
			SqlCeParameter p17 = cmd.Parameters.AddWithValue("bRead",this.bRead);
			SqlCeParameter p18 = cmd.Parameters.AddWithValue("bLocked",this.bLocked);
			SqlCeParameter p19 = cmd.Parameters.AddWithValue("bOpen",this.bOpen);
			SqlCeParameter p20 = cmd.Parameters.AddWithValue("bEntered",this.bEntered);
			SqlCeParameter p21 = cmd.Parameters.AddWithValue("bVisible",this.bVisible);
			SqlCeParameter p22 = cmd.Parameters.AddWithValue("bEnterFirstTime",this.bEnterFirstTime);
			SqlCeParameter p23 = cmd.Parameters.AddWithValue("bLeaveFirstTime",this.bLeaveFirstTime);
			SqlCeParameter p24 = cmd.Parameters.AddWithValue("GroupName",this.GroupName);
			
			int iResult = cmd.ExecuteNonQuery();  
			cmd.Dispose();
			

			//save the actions
			foreach (Action ga in this.Actions ) 
			{

				cmd = new SqlCeCommand("INSERT INTO GameObjectAction(UniqueIdentifier, GameObjectActionUIDVersion) VALUES(@UniqueIdentifier, @actiondata)", theDBConnection);
				SqlCeParameter pact1 = cmd.Parameters.AddWithValue("UniqueIdentifier",this.UniqueIdentifier.ToString());
				// The action is stored as its own XML fragment, the text the database constructor
				// passes to new Action(string).
				StringBuilder sb = new StringBuilder();
				ga.GetXMLData(ref sb);
				SqlCeParameter pact2 = cmd.Parameters.AddWithValue("actiondata",sb.ToString());
				int actioninsert = cmd.ExecuteNonQuery();
				cmd.Dispose();
			}

			//save the custom properties
			foreach (CustomProperty cp in this.CustomProperties) 
			{
				cmd = new SqlCeCommand("INSERT INTO GameObjectCustomProperty(UniqueIdentifier, CustomPropertyName, CustomPropertyValue) VALUES(@UniqueIdentifier, @name, @CustomPropertyValue)", theDBConnection);
				SqlCeParameter pcp1 = cmd.Parameters.AddWithValue("UniqueIdentifier",this.UniqueIdentifier.ToString());
				SqlCeParameter pcp2 = cmd.Parameters.AddWithValue("name",cp.Name);
				SqlCeParameter pcp3 = cmd.Parameters.AddWithValue("CustomPropertyValue",cp.Value);
				int cpiresult = cmd.ExecuteNonQuery();
				cmd.Dispose();
			}
			//save the layered zones
			foreach (string layeruid in this.LayeredZoneLevels) 
			{
				// Layers reuse the GameObjectActionUIDVersion column name, matching the
				// constructor's read.
				cmd = new SqlCeCommand("INSERT INTO GameObjectLayeredZoneLevel(UniqueIdentifier, GameObjectActionUIDVersion ) VALUES(@UniqueIdentifier, @actiondata)", theDBConnection);
				SqlCeParameter pact1 = cmd.Parameters.AddWithValue("UniqueIdentifier",this.UniqueIdentifier.ToString());
				SqlCeParameter play2 = cmd.Parameters.AddWithValue("actiondata",layeruid);
				int actioninsert = cmd.ExecuteNonQuery();
				cmd.Dispose();
			}
			
		}

		/// <summary>
		/// Builds a list label with no article. For example, LT_IN_OBJECT, empty sdesc, name "box",
		/// openable and not open gives "In the box (closed)". Unlike the other display methods, a
		/// non-blank sdesc goes through TheGame.PerformTextReplacements first.
		/// </summary>
		public override string ToString() 
		{
			string s = string.Empty;

			if ((this.locationtype == GameObject.LocationType.LT_IN_OBJECT) || (this.locationtype == GameObject.LocationType.LT_CHARACTER)) 
			{
				s += "In the ";
			}

			// An sdesc made only of whitespace counts as empty, so name is used instead.
			if (this.sdesc.Trim().Length>0)
			{
				s += TheGame.PerformTextReplacements(this.sdesc, null);
			}
			else
			{
				s += this.name;
			}

			// The two state checks are exclusive, so an openable item always gets exactly one of
			// "(closed)" or "(opened)".
			if ((this.bOpenable) && (!this.bOpen))
			{
				s += " (closed)";
			}

			if ((this.bOpenable) && (this.bOpen))
			{
				s += " (opened)";
			}

			

			if (this.bWorn) 
			{
				s += " (worn)";
			}

			return s;
		}

		/// <summary>
		/// For example, preposition "a" and name "lamp" with blank sdesc give "a lamp". A non-blank
		/// sdesc is used raw, with no text replacement.
		/// </summary>
		public string GetDisplayStringNameOnly() 
		{
			string s = string.Empty;

			if (this.preposition.Length > 0) 
			{
				s = s + this.preposition + " ";
			}

			if (this.sdesc.Trim().Length>0)
			{
				s += this.sdesc;
			}
			else
			{
				s += this.name;
			}

			return s;
		}
		/// <summary>
		/// Same as GetDisplayStringNameOnly plus state suffixes. For example, preposition "a",
		/// sdesc "cloak", openable, open and worn gives "a cloak (opened) (worn)".
		/// </summary>
		public string GetDisplayString() 
		{
			string s = string.Empty;

			if (this.preposition.Length > 0) 
			{
				s = s + this.preposition + " ";
			}

			if (this.sdesc.Trim().Length>0)
			{
				s += this.sdesc;
			}
			else
			{
				s += this.name;
			}

			if ((this.bOpenable) && (!this.bOpen))
			{
				s += " (closed)";
			}

			if ((this.bOpenable) && (this.bOpen))
			{
				s += " (opened)";
			}

			if (this.bWorn) 
			{
				s += " (worn)";
			}

			return s;
		}

		/// <summary>
		/// A non-blank sdesc is returned as stored, untrimmed. Only the blank test uses Trim.
		/// </summary>
		public string GetDisplayName()
		{
			string s = string.Empty;
			if (this.sdesc.Trim().Length>0)
			{
				s += this.sdesc;
			}
			else
			{
				s += this.name;
			}
			return s;
		}
		/// <summary>
		/// The link demand limits direct callers to code holding the serialization formatter
		/// permission.
		/// </summary>
		[SecurityPermissionAttribute(SecurityAction.LinkDemand,Flags=SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if(info==null)
				throw new System.ArgumentNullException("info");
			// Each key must match the one read by the serialization constructor. GroupName is not
			// written here.
			info.AddValue("locationname", locationname, locationname.GetType());
			info.AddValue("locationtype", locationtype, locationtype.GetType());
			info.AddValue("name",name, name.GetType());
			info.AddValue("UniqueIdentifier",UniqueIdentifier, UniqueIdentifier.GetType());
			info.AddValue("description",description,description.GetType());
			info.AddValue("sdesc",sdesc,sdesc.GetType());
			info.AddValue("preposition",preposition,preposition.GetType());
			info.AddValue("Actions", Actions , Actions.GetType());
			info.AddValue("bCarryable",bCarryable,bCarryable.GetType());
			info.AddValue("bWearable",bWearable,bWearable.GetType());
			info.AddValue("bOpenable",bOpenable,bOpenable.GetType());
			info.AddValue("bLockable",bLockable,bLockable.GetType());
			info.AddValue("bEnterable",bEnterable,bEnterable.GetType());
			info.AddValue("bReadable",bReadable,bReadable.GetType());
			info.AddValue("bContainer",bContainer,bContainer.GetType());
			info.AddValue("dWeight",dWeight,dWeight.GetType());
			info.AddValue("bWorn",bWorn,bWorn.GetType());
			info.AddValue("bRead",bRead,bRead.GetType());
			info.AddValue("bLocked",bLocked,bLocked.GetType());
			info.AddValue("bOpen",bOpen,bOpen.GetType());
			info.AddValue("bEntered",bEntered,bEntered.GetType());
			info.AddValue("bVisible",bVisible,bVisible.GetType());
			info.AddValue("bEnterFirstTime",bEnterFirstTime,bEnterFirstTime.GetType());
			info.AddValue("bLeaveFirstTime",bLeaveFirstTime,bLeaveFirstTime.GetType());
			info.AddValue("LayeredZoneLevels", LayeredZoneLevels, LayeredZoneLevels.GetType());
			info.AddValue("CustomProperties", CustomProperties, CustomProperties.GetType());
			
		}

		/// <summary>
		/// The comparison ignores case, so "TALK" finds "talk". The first match wins, and null is
		/// returned when none matches.
		/// </summary>
		public Action GetActionByName(string actionname) 
		{
			for (int x=0;x<this.Actions.Count;x++) 
			{
				if (string.Compare(actionname, ((Action)this.Actions[x]).name,true)==0) 
				{
					return (Action)this.Actions[x];
				}
			}
			return null;
		}

		/// <summary>
		/// Display the object in a room, indented properly and preceding each object with the preposition
		/// </summary>
		/// <param name="ObjectList">A list of objects that are preceding this object</param>
		/// <returns>the formatted string</returns>
		public string Display(ref ArrayList ObjectList)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(this.description);
			if (this.bOpenable) 
			{
				if (this.bOpen) 
				{
					sb.Append(" " + TheGame.trans(38578) +  " ");
				}
				else 
				{
					sb.Append(" " + TheGame.trans(38579) + " ");
				}
			}
			if (this.bContainer) 
			{
				if ((!this.bOpenable) || (this.bOpen))
				{
					// Contents are the visible items in ObjectList with LT_IN_OBJECT whose
					// locationname equals this item's Guid string. Guid.ToString is lowercase, so
					// the comparison matches only that exact text.
					if (this.locationtype != LocationType.LT_PORTAL) 
					{
						int IncomingObjectCount = 0;
						sb.Append(TheGame.trans(38592));
						for (int x=0;x<ObjectList.Count;x++) 
						{
							GameObject o = (GameObject)ObjectList[x];
							if ((o.locationtype==LocationType.LT_IN_OBJECT) && (o.locationname==this.UniqueIdentifier.ToString()) && (o.bVisible)) 
							{
								// One table string goes before the first item and two before each
								// later item. With contents "a key" and "a coin", that gives table
								// + "a key" + table + table + "a coin".
								sb.Append(TheGame.table);
								if (IncomingObjectCount > 0) 
								{
									sb.Append( TheGame.table );
								}
								sb.Append(o.preposition + " " + o.GetDisplayName());
								IncomingObjectCount++;
							}		
						}
						
						// An empty container still gets a table string and the fixed
						// empty-contents text.
						if (IncomingObjectCount==0) 
						{
							sb.Append(TheGame.table);
							sb.Append(TheGame.trans(38637));
						}
					}
				}
			}
			// Every result ends with one table string, whatever branch ran.
			sb.Append(TheGame.table);
			return sb.ToString();
		}
	}
}
