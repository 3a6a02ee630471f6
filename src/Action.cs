/*
 * Holds one player action: its input type, custom choice list, conditions and the commands run on
 * pass or fail, and moves it between memory, .NET binary serialization and an XML text form.
 * Binary saving goes through GetObjectData and the protected constructor, which must agree on key
 * names. XML saving appends markup to a shared StringBuilder through GetXMLData, and the string
 * constructor parses it back through SetXMLData. The pass and fail lists may mix Command and
 * Condition objects, and the XML code keeps that mix; the name lookups then search one list each.
 */
using System;
using System.Runtime.Serialization;
using System.Xml;
using System.Text;
using System.Collections;

namespace Rags
{
	/// <summary>
	/// Summary description for Action.
	/// </summary>
	[Serializable()]
	public sealed class Action : ISerializable
	{
		public string name = Game.ENGINE_NAME + " Action";
		public ActionInputType InputType;
		public bool bActive = true;
		public string overridename = String.Empty;
		public bool bConditionFailOnFirst = true;
		/// <summary>
		/// Declared order fixes the numbers: None is 0, so a new Action starts as None, and
		/// Inventory is 6.
		/// </summary>
		public enum ActionInputType
		{
			None = 0,
			Object,
			Character,
			ObjectOrCharacter,
			Text,
			Custom,
			Inventory,
			// A click on the map; only the action editor's lists test for it.
			MapClick,
		};

		/// <summary>
		/// Pass and fail lists can hold both Command and Condition objects; the XML writer skips
		/// anything else without error.
		/// </summary>
		public ArrayList PassCommands = new ArrayList();
		public ArrayList FailCommands = new ArrayList();
		public ArrayList Conditions = new ArrayList();

		/// <summary>
		/// Entries must be strings, because GetXMLData iterates this list as string and would throw
		/// on any other type.
		/// </summary>
		public ArrayList CustomChoices = new ArrayList();
		public EnhancedInputData EnhInputData = new EnhancedInputData();
		public string CustomChoiceTitle = String.Empty;
		public Action()
			: base()
		{
		}

		public Action(string xmldata)
			: base()
		{
			// Replace matches exact text, so each empty marker is listed in both spellings,
			// "<nul/>" and "<nul />"; removing them first means they never reach SetXMLData as
			// child nodes.
			xmldata = xmldata.Replace("<nul/>", String.Empty);
			xmldata = xmldata.Replace("<nul />", String.Empty);
			xmldata = xmldata.Replace("<nil/>", String.Empty);
			xmldata = xmldata.Replace("<nil />", String.Empty);
			xmldata = xmldata.Replace("<null/>", String.Empty);
			xmldata = xmldata.Replace("<null />", String.Empty);
			xmldata = xmldata.Replace("<false/>", String.Empty);
			xmldata = xmldata.Replace("<false />", String.Empty);
			XmlDocument xdoc = new XmlDocument();
			// With no resolver, LoadXml does not fetch external DTDs or entities named in the
			// text.
			xdoc.XmlResolver = null;
			xdoc.LoadXml(xmldata);
			// The first child of the parsed document is taken as the action node and handed to
			// SetXMLData.
			XmlNode xn = xdoc.FirstChild;
			SetXMLData(ref xn);
		}

		/// <summary>
		/// Called by the binary formatter; it must read the same keys GetObjectData writes.
		/// </summary>
		protected Action(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			if (info == null)
				throw new System.ArgumentNullException("info");
			try
			{
				// The name, flags and input type have no fallback here, so a stream missing any of
				// them fails the whole load.
				this.name = (string)info.GetValue("name", this.name.GetType());
				this.bActive = (bool)info.GetValue("bActive", (bActive.GetType()));
				this.bConditionFailOnFirst = (bool)info.GetValue("bConditionFailOnFirst", (bConditionFailOnFirst.GetType()));
				this.InputType = (ActionInputType)info.GetValue("InputType", (InputType.GetType()));
				try
				{
					this.PassCommands = (ArrayList)info.GetValue("PassCommands", (PassCommands.GetType()));
				}
				catch
				{
					this.PassCommands = new ArrayList();
					ArrayList tarr = new ArrayList();
					tarr = (ArrayList)info.GetValue("PassCommands", tarr.GetType());
					foreach (object o in tarr)
					{
						this.PassCommands.Add(o);
					}
				}
				try
				{
					this.FailCommands = (ArrayList)info.GetValue("FailCommands", (FailCommands.GetType()));

				}
				catch
				{
					this.FailCommands = new ArrayList();
					ArrayList tarr = new ArrayList();
					tarr = (ArrayList)info.GetValue("FailCommands", tarr.GetType());
					foreach (object o in tarr)
					{
						this.FailCommands.Add(o);
					}
				}
				try
				{
					this.Conditions = (ArrayList)info.GetValue("Conditions", (Conditions.GetType()));

				}
				catch
				{
					this.Conditions = new ArrayList();
					ArrayList tarr = new ArrayList();
					tarr = (ArrayList)info.GetValue("Conditions", tarr.GetType());
					foreach (object o in tarr)
					{
						this.Conditions.Add(o);
					}
				}
				try
				{
					// The last three values have default fallbacks, so a stream without them still
					// loads with an empty choice list, fresh EnhancedInputData and an empty title.
					this.CustomChoices = (ArrayList)info.GetValue("CustomChoices", (CustomChoices.GetType()));

				}
				catch
				{
					this.CustomChoices = new ArrayList();
				}
				try
				{
					this.EnhInputData = (EnhancedInputData)info.GetValue("EnhInputData", (EnhInputData.GetType()));

				}
				catch
				{
					this.EnhInputData = new EnhancedInputData();
				}
				try
				{
					this.CustomChoiceTitle = (string)info.GetValue("CustomChoiceTitle", (CustomChoiceTitle.GetType()));

				}
				catch
				{
					this.CustomChoiceTitle = "";
				}
			}
			catch (Exception exc)
			{
				// Any failure in the block above is reported as a version mismatch.
				throw new Exception("Error in Serialization due to incompatible versions", exc);
			}
		}


		#region IGameSerialize Members

		[System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
		{
			if (info == null)
				throw new System.ArgumentNullException("info");
			// overridename is not written, so after a binary round trip it keeps its default empty
			// value.
			info.AddValue("name", this.name, this.name.GetType());
			info.AddValue("bActive", this.bActive, this.bActive.GetType());
			info.AddValue("bConditionFailOnFirst", this.bConditionFailOnFirst, this.bConditionFailOnFirst.GetType());
			info.AddValue("InputType", InputType, InputType.GetType());
			info.AddValue("PassCommands", this.PassCommands, this.PassCommands.GetType());
			info.AddValue("FailCommands", this.FailCommands, this.FailCommands.GetType());
			info.AddValue("Conditions", this.Conditions, this.Conditions.GetType());
			info.AddValue("CustomChoices", this.CustomChoices, this.CustomChoices.GetType());
			info.AddValue("CustomChoiceTitle", this.CustomChoiceTitle, this.CustomChoiceTitle.GetType());
			info.AddValue("EnhInputData", this.EnhInputData, this.EnhInputData.GetType());

		}


		#endregion

		#region IXmlSerialize Members

		/// <summary>
		/// Appends to CurDoc and never clears it, so one builder can collect many actions in
		/// sequence.
		/// </summary>
		public void GetXMLData(ref System.Text.StringBuilder CurDoc)
		{
			CurDoc.Append("<action>");
			Game.AddXMLSection(ref CurDoc,"name",name);
			Game.AddXMLSection(ref CurDoc,"overridename",overridename);
			// bool.ToString gives "True" or "False", which Convert.ToBoolean in SetXMLData reads
			// back.
			Game.AddXMLSection(ref CurDoc,"active",bActive.ToString());
			Game.AddXMLSection(ref CurDoc,"conditionrequired",bConditionFailOnFirst.ToString());
			// The enum is written by name, for example "Inventory", and parsed back by name
			// ignoring case.
			Game.AddXMLSection(ref CurDoc,"inputtype",InputType.ToString());
			Game.AddXMLSection(ref CurDoc,"customchoicesTitle",CustomChoiceTitle);
			// Empty collections write no wrapper element at all; SetXMLData then finds no section
			// and leaves that list as it was.
			if (CustomChoices.Count > 0)
			{
				CurDoc.Append("<customchoices>");
				foreach (string s in this.CustomChoices)
				{					
					CurDoc.Append("<customchoice>");
					Game.AddXMLSection(ref CurDoc,"name",s);
					CurDoc.Append("</customchoice>");
				}
				CurDoc.Append("</customchoices>");				
			}
			if (Conditions.Count > 0)
			{
				CurDoc.Append("<conditions>");
				// Each Condition writes its own element, so the markup inside the conditions
				// wrapper is defined by Condition.GetXMLData.
				foreach (Condition c in Conditions)
				{
					c.GetXMLData(ref CurDoc);
				}
				CurDoc.Append("</conditions>");
			}
			if (PassCommands.Count > 0)
			{
				CurDoc.Append("<passcommands>");
				// Each entry is tested as Command first, then as Condition, so a mixed list keeps
				// its order in the output.
				for (int x = 0; x < PassCommands.Count; x++)
				{
					Command c = PassCommands[x] as Command;
					Condition cc = PassCommands[x] as Condition;
					if (c != null)
					{
						c.GetXMLData (ref CurDoc);
					}
					else if (cc != null)
					{
						cc.GetXMLData (ref CurDoc);
					}
				}
				CurDoc.Append("</passcommands>");
			}
			if (FailCommands.Count > 0)
			{
				CurDoc.Append("<failcommands>");
				for (int x=0;x<FailCommands.Count;x++)
				{
					Command c = FailCommands[x] as Command;
					Condition cc = FailCommands[x] as Condition;
					if (c != null)
					{
						c.GetXMLData (ref CurDoc);
					}	
					else if (cc != null)
					{
						cc.GetXMLData (ref CurDoc);
					}
				}
				CurDoc.Append("</failcommands>");
			}
			CurDoc.Append("</action>");
		}

		/// <summary>
		/// Missing sections leave the field's current value, and the list sections add to the
		/// existing lists without clearing them, so loading into a populated Action appends.
		/// </summary>
		public void SetXMLData(ref XmlNode CurNode)
		{
			XmlNode xn = Game.GetXMLSection (ref CurNode,"name");
			if (xn != null)
			{
				name = xn.InnerText;
			}
			xn = Game.GetXMLSection (ref CurNode,"overridename");
			if (xn != null)
			{
				this.overridename = xn.InnerText;
			}
			xn = Game.GetXMLSection (ref CurNode,"customchoicesTitle");
			if (xn != null)
			{
				this.CustomChoiceTitle = xn.InnerText;
			}
			xn = Game.GetXMLSection (ref CurNode,"active");
			if (xn != null)
			{
				// Convert.ToBoolean accepts "True" or "False" in any case and throws on other
				// text.
				this.bActive = Convert.ToBoolean (xn.InnerText);
			}
			xn = Game.GetXMLSection (ref CurNode,"conditionrequired");
			if (xn != null)
			{
				this.bConditionFailOnFirst = Convert.ToBoolean (xn.InnerText);
			}
			xn = Game.GetXMLSection (ref CurNode,"inputtype");
			if (xn != null)
			{
				this.InputType =(ActionInputType)Enum.Parse(typeof (ActionInputType), xn.InnerText,true);
			}

			xn = Game.GetXMLSection (ref CurNode,"customchoices");
			if (xn != null)
			{
				// Each child's whole inner text becomes one choice string, regardless of the
				// child's tag name.
				for (int x=0;x<xn.ChildNodes.Count;x++)
				{
					XmlNode xn2 = xn.ChildNodes[x];
					string s = xn2.InnerText;
					this.CustomChoices.Add(s);
				}

			}


			xn = Game.GetXMLSection (ref CurNode,"conditions");
			if (xn != null)
			{
				// Every child of the conditions section is read as a Condition, whatever its tag.
				for (int x=0;x<xn.ChildNodes.Count;x++)
				{
					XmlNode xn2 = xn.ChildNodes[x];
					Condition c = new Condition();
					c.SetXMLData (ref xn2);
					Conditions.Add (c);
				}
			}

			xn = Game.GetXMLSection (ref CurNode,"passcommands");
			if (xn != null)
			{
				for (int x=0;x<xn.ChildNodes.Count;x++)
				{
					XmlNode xn2 = xn.ChildNodes[x];
					Command c = new Command();
					Condition cc = new Condition();
					// A child tagged "condition" in any case becomes a Condition; every other
					// child is read as a Command, matching the mixed list GetXMLData writes.
					if (string.Compare (xn2.Name,"condition",true) == 0)
					{
						cc.SetXMLData (ref xn2);
						PassCommands.Add (cc);
					}
					else
					{
						c.SetXMLData (ref xn2);
						PassCommands.Add (c);				
					}					
				}
			}
			xn = Game.GetXMLSection (ref CurNode,"failcommands");
			if (xn != null)
			{
				for (int x=0;x<xn.ChildNodes.Count;x++)
				{
					XmlNode xn2 = xn.ChildNodes[x];
					Command c = new Command();
					Condition cc = new Condition();
					if (string.Compare (xn2.Name,"condition",true) == 0)
					{
						cc.SetXMLData (ref xn2);
						FailCommands.Add (cc);
					}
					else
					{
						c.SetXMLData (ref xn2);
						FailCommands.Add (c);				
					}
				}
			}

		}
		#endregion

		/// <summary>
		/// Every InputType value reaches the same break, so the call returns without using obj.
		/// </summary>
		public void CallAction(object obj)
		{
			switch (this.InputType)
			{
				default:
				case ActionInputType.None:
					break;
			}

		}

		/// <summary>
		/// This will check the pass commands for the specified command
		/// </summary>
		/// <param name="cmdname">name to search for</param>
		/// <returns>the command</returns>
		public Command GetPassCommandByName (string cmdname)
		{
			
			// The match ignores case and returns the first hit, for example "ShowMessage" finds
			// "showmessage"; Condition entries in the list fail the as-cast and are passed over,
			// and null is returned when nothing matches.
			for (int x=0;x<PassCommands.Count;x++)
			{
				Command c = PassCommands[x] as Command;
				if (c != null && string.Compare (cmdname,c.CommandName,true) ==0)
					return c;
			}
			return null;
		}

		/// <summary>
		/// This will check the fail commands for the specified command
		/// </summary>
		/// <param name="cmdname">name to search for</param>
		/// <returns>the command</returns>
		public Command GetFailCommandByName (string cmdname)
		{
			
			// Same search as GetPassCommandByName, run over the fail list.
			for (int x=0;x<FailCommands.Count;x++)
			{
				Command c = FailCommands[x] as Command;
				if (c != null && string.Compare (cmdname,c.CommandName,true) ==0)
					return c;
			}
			return null;
		}

		/// <summary>
		/// This will check the conditions for the specified condition
		/// </summary>
		/// <param name="condname">name to search for</param>
		/// <returns>the condition</returns>
		public Condition GetConditionByName (string condname)
		{
			
			for (int x=0;x<Conditions.Count;x++)
			{
				// Each entry is cast directly to Condition, so this list must hold only Condition
				// objects; the compare ignores case and the first match wins.
				if (string.Compare (condname,((Condition)Conditions[x]).conditionname,true) ==0)
					return ((Condition)Conditions[x]);
			}
			return null;
		}

		/// <summary>
		/// Builds a text report of problems found by Command.ValidateCommand and
		/// Check.ValidateCheck, without rewriting anything itself. An empty string means nothing
		/// was reported. Only Command entries are checked in the pass and fail lists, and
		/// conditions nested inside those lists are not visited. Game.ValidateCommandsAndConditions
		/// gathers these reports for every owner of actions.
		/// </summary>
		public string ValidateCommandsAndConditions(Game g)
		{
			string thelist = string.Empty;
			for (int i = 0; i < PassCommands.Count; i++)
			{
				Command apc = PassCommands[i] as Command;
				if (apc != null)
				{
					// Messages from the action's own pass and fail commands are appended with no
					// heading.
					thelist += Command.ValidateCommand(ref apc, ref g);
				}
			}
			for (int j = 0; j < FailCommands.Count; j++)
			{
				Command afc = FailCommands[j] as Command;
				if (afc != null)
				{
					thelist += Command.ValidateCommand(ref afc, ref g);
				}
			}
			for (int k = 0; k < Conditions.Count; k++)
			{
				// hastitle makes each condition's heading appear once, before its first message,
				// and only when it has at least one. Example: a condition named OpenDoor with two
				// failing checks adds a newline, "OpenDoor:", then both messages.
				bool hastitle = false;
				Condition thecond = (Condition)Conditions[k];
				for (int j = 0; j < thecond.Checks.Count; j++)
				{
					Check achk = (Check)thecond.Checks[j];
					string tempstr = Check.ValidateCheck(ref achk, ref g);
					if (tempstr.Length > 0)
					{
						if (!hastitle)
						{
							hastitle = true;
							// The heading is shared by messages from the condition's checks, pass
							// commands and fail commands, whichever produces one first.
							thelist += System.Environment.NewLine + thecond.conditionname + ":";
						}
						thelist += tempstr;
					}

				}
				for (int j = 0; j < thecond.PassCommands.Count; j++)
				{
					Command apc2 = thecond.PassCommands[j] as Command;
					if (apc2 != null)
					{
						string templist = Command.ValidateCommand(ref apc2, ref g);
						if (templist.Length > 0)
						{
							if (!hastitle)
							{
								hastitle = true;
								thelist += System.Environment.NewLine + thecond.conditionname + ":";
							}
							thelist += templist;
						}
					}

				}
				for (int j = 0; j < thecond.FailCommands.Count; j++)
				{
					Command afc2 = thecond.FailCommands[j] as Command;
					if (afc2 != null)
					{
						string templist = Command.ValidateCommand(ref afc2, ref g);
						if (templist.Length > 0)
						{
							if (!hastitle)
							{
								hastitle = true;
								thelist += System.Environment.NewLine + thecond.conditionname + ":";
							}
							thelist += templist;
						}
					}

				}
			}
			// Messages are joined exactly as returned by the validators, so any separators between
			// them come from those methods.
			return thelist;
		}
	}
}
