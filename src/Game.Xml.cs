/*
 * Serializes the game's settings and content lists into one RagsGame XML string, and reads such
 * XML back into the current game. Saving writes each list as a wrapper element whose children are
 * written by the item's own GetXMLData. Loading looks up each wrapper with GetXMLSection and
 * builds a new item per child; an item with the same key as an existing one replaces it. Zones and
 * room groups are replaced wholesale instead. Helpers look up variables and status bar items by
 * name, resolve a room from an id string, and detach objects from a room.
 */
using System;
using System.Xml;
using System.Text;
using System.Threading;
using System.Web;

namespace Rags
{
	public sealed partial class Game
	{
		/// <summary>
		/// The flags choose which lists are written, and an empty list writes no wrapper at all.
		/// Clothing zones and room groups ignore the flags and are written whenever they are
		/// non-empty. Rooms come before the player in the output.
		/// </summary>
		public void GetXMLData(ref StringBuilder CurDoc, bool bRooms,bool bCharacters,bool bObjects, bool bVariables, bool bTimers, bool bStatusBarItems, bool bPlayer, bool bImages)
		{
			CurDoc.Append("<RagsGame>\n");

			AddXMLSection(ref CurDoc,"Title",Title);
			AddXMLSection(ref CurDoc,"OpeningMessage",OpeningMessage);
			AddXMLSection(ref CurDoc,"HideMainPicDisplay",bHideMainPicDisplay.ToString());
            AddXMLSection(ref CurDoc, "UseInlineImages", bUseInlineImages.ToString());
			AddXMLSection(ref CurDoc,"HidePortrait",bHidePortrait.ToString());
			AddXMLSection(ref CurDoc,"AuthorName",AuthorName.ToString());

			AddXMLSection(ref CurDoc,"GameVersion",GameVersion.ToString());

            AddXMLSection(ref CurDoc, "GameInformation", GameInformation.ToString());
	
			AddXMLSection(ref CurDoc,"bgmusic",bgMusic.ToString());
			AddXMLSection(ref CurDoc,"BGMusicRepeat",bRepeatbgMusic.ToString());
	
			if (bRooms && RoomList.Count>0)
			{
				CurDoc.Append("<Rooms>\n");
					
				foreach(Room rm in RoomList)
				{
					rm.GetXMLData(ref CurDoc);
				}
				CurDoc.Append("</Rooms>\n");
			}

			if (bPlayer)
			{
				ThePlayer.GetXMLData(ref CurDoc);
			}

			if (bCharacters && CharacterList.Count>0)
			{
				CurDoc.Append("<Characters>\n");
					
				foreach(Character ch in CharacterList)
				{
					ch.GetXMLData(ref CurDoc);
				}
				CurDoc.Append("</Characters>\n");
			}

			if (bObjects && ObjectList.Count>0)
			{
				CurDoc.Append("<Objects>\n");
					
				foreach(GameObject go in ObjectList)
				{
					go.GetXMLData(ref CurDoc);
				}
				CurDoc.Append("</Objects>\n");
			}

			if (bVariables)
			{
				if (VariableList.Count>0)
				{
					CurDoc.Append("<Variables>\n");
					foreach(GameVariable gv in VariableList)
					{
						gv.GetXMLData(ref CurDoc);
					}
					CurDoc.Append("</Variables>\n");
				}
			}

			if (bTimers && TimerList.Count>0)
			{
				CurDoc.Append("<Timers>\n");
					
				foreach(Timer tmr in TimerList)
				{
					tmr.GetXMLData(ref CurDoc);
				}
				CurDoc.Append("</Timers>\n");
			}

			if (bStatusBarItems && StatusBarItems.Count>0)
			{
				CurDoc.Append("<StatusBarItems>\n");
					
				foreach(StatusBarItem sbi in StatusBarItems)
				{
					sbi.GetXMLData(ref CurDoc);
				}
				CurDoc.Append("</StatusBarItems>\n");
			}

			if (bImages && PictureList.Count>0)
			{
				CurDoc.Append("<Images>\n");
				
				foreach(GamePicture gp in PictureList)
				{
					gp.GetXMLData(ref CurDoc);
				}

				CurDoc.Append("</Images>\n");
			}

			if (LayeredClothingZones.Count>0)
			{
				CurDoc.Append("<LayeredClothingZones>\n");
				foreach(string clothingzone in LayeredClothingZones)
				{
					AddXMLSection(ref CurDoc,"Zone",clothingzone);
				}
				CurDoc.Append("</LayeredClothingZones>\n");
			}

			if (RoomGroups.Count>0)
			{
				CurDoc.Append("<RoomGroups>\n");
				foreach(string groupname in RoomGroups)
				{
					AddXMLSection(ref CurDoc,"Name",groupname);
				}
				CurDoc.Append("</RoomGroups>\n");
			}
			
			CurDoc.Append("</RagsGame>\n");

		}

		/// <summary>
		/// Writes the value, escaped for XML, between an opening and a closing tag, the closing
		/// tag followed by a newline. For example, ("Title", "Cave &amp; Co") gives "&lt;Title&gt;",
		/// then "Cave &amp;amp; Co", then "&lt;/Title&gt;\n", which reads back as the value given.
		/// </summary>
		public static void AddXMLSection(ref StringBuilder CurDoc, string titlename,string value)
		{
			CurDoc.Append("<"+titlename+">");
			CurDoc.Append(System.Security.SecurityElement.Escape(string.Format("{0}",value)));
			CurDoc.Append("</"+titlename+">\n");
		}
		/// <summary>
		/// Searches only direct children, with a case-sensitive name match. It returns the first
		/// match, or null when there is none.
		/// </summary>
		public static XmlNode GetXMLSection(ref XmlNode node, string titlename)
		{
			XmlNode returnnode=null;

			foreach(XmlNode subnode in node.ChildNodes)
			{
				if (subnode.Name == titlename)
				{
					returnnode = subnode;
					break;
				}
			}

			return returnnode;
		}

		/// <summary>
		/// Each setting is overwritten only when its element is present, so omitted elements keep
		/// their current values. Convert.ToBoolean accepts only "True" or "False" in any case, plus
		/// surrounding whitespace; other text throws FormatException.
		/// </summary>
		public void SetXMLData(ref XmlNode CurNode)
		{
			XmlNode node = GetXMLSection(ref CurNode,"Title");
			if (node!=null)
				Title = node.InnerText;

			node = GetXMLSection(ref CurNode,"OpeningMessage");
			if (node!=null)
				OpeningMessage = node.InnerText;

			node = GetXMLSection(ref CurNode,"HideMainPicDisplay");
			if (node!=null)
                bHideMainPicDisplay =Convert.ToBoolean(node.InnerText);

            node = GetXMLSection(ref CurNode, "UseInlineImages");
            if (node != null)
                bUseInlineImages = Convert.ToBoolean(node.InnerText);

			node = GetXMLSection(ref CurNode,"HidePortrait");
			if (node!=null)
				bHidePortrait =Convert.ToBoolean(node.InnerText);

			node = GetXMLSection(ref CurNode,"AuthorName");
			if (node!=null)
				AuthorName = node.InnerText;

			node = GetXMLSection(ref CurNode,"GameVersion");
			if (node!=null)
				GameVersion = node.InnerText;

			node = GetXMLSection(ref CurNode,"GameInformation");
			if (node!=null)
				GameInformation = node.InnerText;
			
			node = GetXMLSection(ref CurNode,"bgmusic");
			if (node!=null)
				bgMusic = node.InnerText;

			node = GetXMLSection(ref CurNode,"BGMusicRepeat");
			if (node!=null)
				bRepeatbgMusic =Convert.ToBoolean(node.InnerText);
			
			node = GetXMLSection(ref CurNode,"Rooms");
			if (node!=null)
			{
				// First pass. A room whose UniqueID matches the player's starting room becomes the
				// new StartingRoom object.
				for (int i=0;i<node.ChildNodes.Count;i++)
				{
					XmlNode roomnode = node.ChildNodes[i];
					Room TheRoom = new Room();
					TheRoom.SetXMLData(ref roomnode,this);

					foreach(Room rm in RoomList)
					{
						if (rm.UniqueID == TheRoom.UniqueID)
						{
							// The break right after Remove is needed. Continuing a foreach after
							// changing the list would throw InvalidOperationException. Only the
							// first matching entry is removed.
							RoomList.Remove(rm);
							break;
						}
					}
					// The replacement goes at the end of the list, so reloaded rooms change their
					// order.
					RoomList.Add(TheRoom);
					if (ThePlayer.StartingRoom!=null)
					{
						if (TheRoom.UniqueID==ThePlayer.StartingRoom.UniqueID)
							ThePlayer.StartingRoom = TheRoom;
					}
				}

				// Second pass. Each room element is parsed again, now with every room from the
				// section already in RoomList. This new instance replaces the first-pass instance
				// by UniqueID, and again becomes the player's StartingRoom when it is that room.
				for (int i=0;i<node.ChildNodes.Count;i++)
				{
					XmlNode roomnode = node.ChildNodes[i];
					Room TheRoom = new Room();
					TheRoom.SetXMLData(ref roomnode,this);

					foreach(Room rm in RoomList)
					{
						if (rm.UniqueID == TheRoom.UniqueID)
						{
							RoomList.Remove(rm);
							break;
						}
					}
					RoomList.Add(TheRoom);
					if (ThePlayer.StartingRoom!=null)
					{
						if (TheRoom.UniqueID==ThePlayer.StartingRoom.UniqueID)
							ThePlayer.StartingRoom = TheRoom;
					}
				}
			}

			node = GetXMLSection(ref CurNode,"Player");
			if (node!=null)
			{
				ThePlayer.SetXMLData(ref node,this);
			}
			
			node = GetXMLSection(ref CurNode,"Characters");
			if (node!=null)
			{
				for (int i=0;i<node.ChildNodes.Count;i++)
				{
					XmlNode charnode = node.ChildNodes[i];
					// Every character element must contain a Name child. Otherwise InnerText
					// is read on null and a NullReferenceException stops the load.
					Character ch 	 = new Character(GetXMLSection(ref charnode,"Name").InnerText);
					ch.SetXMLData(ref charnode);

					foreach(Character dupch in CharacterList)
					{
						if (dupch.Charname==ch.Charname)
						{
							CharacterList.Remove(dupch);
							break;
						}
					}
					CharacterList.Add(ch);
				}
			}

			node = GetXMLSection(ref CurNode,"Objects");
			if (node!=null)
			{
				for (int i=0;i<node.ChildNodes.Count;i++)
				{
					XmlNode objnode = node.ChildNodes[i];
					GameObject obj 	 = new GameObject();
					obj.SetXMLData(ref objnode);

					foreach(GameObject dupobj in ObjectList)
					{
						if (dupobj.name==obj.name)
						{
							ObjectList.Remove(dupobj);
							break;
						}
					}
					ObjectList.Add(obj);
				}
			}

			node = GetXMLSection(ref CurNode,"Variables");
			if (node!=null)
			{
				for (int i=0;i<node.ChildNodes.Count;i++)
				{
					XmlNode varnode = node.ChildNodes[i];
					// As with characters, a variable element without a varname child throws before
					// any merging happens.
					GameVariable gv 	 = new GameVariable(GetXMLSection(ref varnode,"varname").InnerText);
					gv.SetXMLData(ref varnode);

					foreach(GameVariable dupgv in VariableList)
					{
						if (dupgv.varname==gv.varname)
						{
							VariableList.Remove(dupgv);
							break;
						}
					}
					VariableList.Add(gv);
				}
			}

			node = GetXMLSection(ref CurNode,"Timers");
			if (node!=null)
			{
				for (int i=0;i<node.ChildNodes.Count;i++)
				{
					XmlNode timernode = node.ChildNodes[i];
					Timer tim 	 = new Timer();
					tim.SetXMLData(ref timernode);

					foreach(Timer duptim in TimerList)
					{
						if (duptim.Name==tim.Name)
						{
							TimerList.Remove(duptim);
							break;
						}
					}
					TimerList.Add(tim);
				}
			}

			node = GetXMLSection(ref CurNode,"StatusBarItems");
			if (node!=null)
			{
				for (int i=0;i<node.ChildNodes.Count;i++)
				{
					XmlNode statusnode = node.ChildNodes[i];
					StatusBarItem sbi 	 = new StatusBarItem();
					sbi.SetXMLData(ref statusnode);

					foreach(StatusBarItem dupsbi in StatusBarItems)
					{
						if (dupsbi.Name==sbi.Name)
						{
							StatusBarItems.Remove(dupsbi);
							break;
						}
					}
					StatusBarItems.Add(sbi);
				}
			}

			node = GetXMLSection(ref CurNode,"Images");
			if (node!=null)
			{
				for (int i=0;i<node.ChildNodes.Count;i++)
				{
					XmlNode imagenode = node.ChildNodes[i];
					GamePicture gp 	 = new GamePicture();
					gp.SetXMLData(ref imagenode);

					foreach(GamePicture dupimg in PictureList)
					{
						if (dupimg.TheName==gp.TheName)
						{
							PictureList.Remove(dupimg);
							break;
						}
					}
					PictureList.Add(gp);
				}
			}

            node = GetXMLSection(ref CurNode, "LayeredClothingZones");
			if (node!=null)
			{
				// Unlike the merged lists, zones are cleared and rebuilt. Every child's text
				// becomes a zone, whatever the child element is called.
				LayeredClothingZones.Clear();

				for (int i=0;i<node.ChildNodes.Count;i++)
				{
					XmlNode clothing = node.ChildNodes[i];
					if (clothing!=null)
						LayeredClothingZones.Add(clothing.InnerText);
				}
			}

			node = GetXMLSection(ref CurNode,"RoomGroups");
			if (node!=null)
			{
				// Room groups are cleared and rebuilt from every child's text, in document order.
				RoomGroups.Clear();

				for (int i=0;i<node.ChildNodes.Count;i++)
				{
					XmlNode groupname = node.ChildNodes[i];
					if (groupname!=null)
						RoomGroups.Add(groupname.InnerText);
				}
			}

		}

		/// <summary>
		/// Returns null instead of throwing when rmid is null or not a valid Guid string. Any
		/// exception from GetRoomByID also gives null.
		/// </summary>
		public Room GetRoomForValidation(string rmid)
		{
			Room dupRoom = null;
			
			try
			{
				dupRoom = GetRoomByID(new Guid(rmid));
			}
			catch
			{
				dupRoom = null;
			}
			
			return dupRoom;
		}

		/// <summary>
		/// Objects are not removed from ObjectList. Each matching object only has its location type
		/// set to LT_NULL. Nothing happens when the room id does not resolve.
		/// </summary>
		public void RemoveRoomObject(Guid RoomID, string ObjectName)
		{
			Room theroom = GetRoomByID(RoomID);
			if (theroom != null)
			{
				foreach(GameObject curobj in ObjectList)
				{
					// locationname is compared with Guid.ToString(), which is the lowercase
					// hyphenated form. Every object with that name in that room is changed, not
					// just the first.
					if (curobj.locationtype == GameObject.LocationType.LT_ROOM && 
						curobj.locationname == RoomID.ToString() &&
						curobj.name == ObjectName)
					{
						curobj.locationtype = GameObject.LocationType.LT_NULL;
					}
				}
			}
		}

		public GameVariable GetVariableByName(string varname)
		{
            // Everything from the first '[' on is dropped before the lookup. For example,
            // "Score[2]" searches for "Score". A null varname throws here.
            int index = varname.IndexOf("[");
            if (index > -1)
                varname = varname.Substring(0, varname.IndexOf("["));

			for(int i=0;i<VariableList.Count;i++)
			{
				// The match ignores case and returns the first hit, so "score" finds "Score".
				if (String.Compare(varname, ((GameVariable)this.VariableList[i]).varname,true)==0)
				{
					return ((GameVariable)this.VariableList[i]);
				}
			}

			return null;
		}

        /// <summary>
        /// Works like GetVariableByName without the '[' trimming. It is a case-insensitive,
        /// first-match scan that returns null when nothing matches.
        /// </summary>
        public StatusBarItem GetStatusBarItemByName(string name)
        {
            for (int i = 0; i < StatusBarItems.Count; i++)
			{
                if (String.Compare(name, ((StatusBarItem)this.StatusBarItems[i]).Name, true) == 0)
				{
                    return ((StatusBarItem)this.StatusBarItems[i]);
				}
			}

			return null;
        }

	}
}
