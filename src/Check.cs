/*
 * Holds one stored test for a condition rule and moves it in and out of the game's two save
 * formats. CondType picks the kind of test, and the three ConditionStep strings hold its operands,
 * such as names of items, characters, rooms or variables. ValidateCheck reads those operands
 * through the Game instance and gathers one message line per operand it can't resolve.
 * GetObjectData and the deserialization constructor form a matched pair, as do GetXMLData and
 * SetXMLData, so a key renamed in one must be renamed in its partner.
 */
namespace Rags
{
	using System;
	using System.Runtime.Serialization;
	using System.Security.Permissions;
	using System.Text;
	using System.Xml;

	/// <summary>
	/// Implements ISerializable so that the constructor and GetObjectData control the stored form
	/// rather than the default field-by-field layout.
	/// </summary>
	[Serializable]
	public sealed class Check : ISerializable
	{
		public CheckType CkType;
		/// <summary>
		/// A new Check tests an item held by the player until CondType is set or loaded.
		/// </summary>
		public Condition.ConditionType CondType = Condition.ConditionType.CT_Item_Held_By_Player;
		/// <summary>
		/// Each operand starts as an empty string, so the serialization code can call GetType on it
		/// and get System.String.
		/// </summary>
		public string ConditionStep2 = "";
		public string ConditionStep3 = "";
		public string ConditionStep4 = "";

		public Check()
		{
		}

		//Deserialization Constructor
		protected Check(SerializationInfo info, StreamingContext context)
		{
			if(info == null) throw new System.ArgumentNullException("info");
			try
			{
				try
				{
					// GetObjectData writes CondType as its name string, so this first read parses
					// that name, ignoring case.
					CondType = (Condition.ConditionType) Enum.Parse(
						typeof(Condition.ConditionType),
						(string) info.GetValue("CondType", ConditionStep2.GetType()),
						true);
				}
				catch
				{
					try
					{
						// Runs when the stored value is not a parsable string, for data that holds
						// the enum value itself.
						CondType = (Condition.ConditionType) info.GetValue("CondType", CondType.GetType());
					}
					catch
					{
						// When neither form can be read, the check becomes uninitialized instead
						// of failing the whole load.
						CondType = Condition.ConditionType.CT_Uninitialized;
					}
				}
				CkType = (CheckType) info.GetValue("CkType", CkType.GetType());
				ConditionStep2 = (string) info.GetValue("ConditionStep2", ConditionStep2.GetType());
				ConditionStep3 = (string) info.GetValue("ConditionStep3", ConditionStep3.GetType());
				// The XML character reference for a pipe is turned back into a literal "|" in the
				// third operand only.
				int i = ConditionStep3.IndexOf("&#124;");
				if(i > -1)
					ConditionStep3 = ConditionStep3.Replace("&#124;", "|");
				ConditionStep4 = (string) info.GetValue("ConditionStep4", ConditionStep4.GetType());
			}
			catch(Exception e)
			{
				// Any failure reading the remaining fields is rethrown as a general
				// deserialization exception.
				throw new System.Exception("Error Deserializing Check object.", e);
			}
		}

		/// <summary>
		/// Returns an empty string when every operand it looks up resolves. Otherwise it returns
		/// one CRLF-ended line per lookup that fails, so an item-in-object check with both items
		/// missing yields "Object not found." twice.
		/// </summary>
		public static string ValidateCheck(ref Check check, ref Game TheGame)
		{
			string ret = string.Empty;
			Character tempc = null;
			Room temproom = null;
			GameObject tempo = null;
			GameVariable tempv = null;

			//Perform any text replacements (like capitalization, command words, etc)
			string CS2 = TheGame.PerformTextReplacements(check.ConditionStep2, null);
			// Most object and room lookups use these replaced operands, while character lookups
			// use the raw ConditionStep2.
			string CS3 = TheGame.PerformTextReplacements(check.ConditionStep3, null);

			//Make sure locations exist
			switch(check.CondType)
			{
				case Condition.ConditionType.CT_Item_Held_By_Character:
					tempc = TheGame.GetCharacterByName(check.ConditionStep2);
					if(tempc == null)
						ret += "Character not found.\r\n";
					// Each item lookup tries GetObjectByName first and falls back to
					// GetObjectByNameOld, reporting a miss only when both return null.
					tempo = TheGame.GetObjectByName(CS3);
					if(tempo == null)
						tempo = TheGame.GetObjectByNameOld(CS3);
					if(tempo == null)
						ret += "Object not found.\r\n";
					break;
				case Condition.ConditionType.CT_Item_Held_By_Player:
					tempo = TheGame.GetObjectByName(CS2);
					if(tempo == null)
						tempo = TheGame.GetObjectByNameOld(CS2);
					if(tempo == null)
						ret += "Object not found.\r\n";
					break;
				case Condition.ConditionType.CT_Item_In_Object:
					tempo = TheGame.GetObjectByName(CS2);
					if(tempo == null)
						tempo = TheGame.GetObjectByNameOld(CS2);
					if(tempo == null)
						ret += "Object not found.\r\n";
					tempo = TheGame.GetObjectByName(CS3);
					if(tempo == null)
						tempo = TheGame.GetObjectByNameOld(CS3);
					if(tempo == null)
						ret += "Object not found.\r\n";
					break;
				case Condition.ConditionType.CT_Item_In_Room:
					tempo = TheGame.GetObjectByName(CS2);
					if(tempo == null)
						tempo = TheGame.GetObjectByNameOld(CS2);
					if(tempo == null)
						ret += "Object not found.\r\n";
					// An operand equal to the current-room or void-room GUID string is accepted
					// without any room lookup.
					if(check.ConditionStep3 != Room.CurrentRoomGuid.ToString()
						&& check.ConditionStep3 != Room.VoidRoomGuid.ToString())
					{
						// Tries GetRoomForValidation first, then falls back to a lookup by name.
						// Because CS3 is passed by ref, that call can change it.
						temproom = TheGame.GetRoomForValidation(CS3);
						if(temproom == null)
							temproom = TheGame.GetRoomByName(ref CS3);
						if(temproom == null)
							ret += "Room not found.\r\n";
					}
					break;
				case Condition.ConditionType.CT_Item_Not_Held_By_Player:
					tempo = TheGame.GetObjectByName(CS2);
					// Same two-step fallback as the other item cases, written as a nested
					// assignment.
					if(tempo == null)
						if ((tempo = TheGame.GetObjectByNameOld(CS2)) == null)
							ret += "Object not found.\r\n";
					break;
				case Condition.ConditionType.CT_Item_State_Check:
					tempo = TheGame.GetObjectByName(CS2);
					if(tempo == null)
						tempo = TheGame.GetObjectByNameOld(CS2);
					if(tempo == null)
						ret += "Object not found.\r\n";
					break;
				case Condition.ConditionType.CT_Player_In_Room:
					if(check.ConditionStep2 != Room.CurrentRoomGuid.ToString() &&
						check.ConditionStep2 != Room.VoidRoomGuid.ToString())
					{
						temproom = TheGame.GetRoomForValidation(CS2);
						if(temproom == null)
							temproom = TheGame.GetRoomByName(ref CS2);
						if(temproom == null)
							ret += "Room not found.\r\n";
					}
					break;
				// The current-room and void-room GUIDs are skipped here too, even though the
				// lookup is for a character.
				case Condition.ConditionType.CT_Player_In_Same_Room_As:
					if(check.ConditionStep2 != Room.CurrentRoomGuid.ToString()
						&& check.ConditionStep2 != Room.VoidRoomGuid.ToString())
					{
						tempc = TheGame.GetCharacterByName(check.ConditionStep2);
						if(tempc == null)
							ret += "Character not found.\r\n";
					}
					break;
				case Condition.ConditionType.CT_Variable_Comparison:
					tempv = TheGame.GetVariableByName(TheGame.PerformTextReplacements(check.ConditionStep2, null));
					if(tempv == null)
						ret += "Variable not found.\r\n";
					break;
				case Condition.ConditionType.CT_Variable_To_Variable_Comparison:
					tempv = TheGame.GetVariableByName(TheGame.PerformTextReplacements(check.ConditionStep2, null));
					if(tempv == null)
						ret += "Variable not found.\r\n";
					// For a variable-to-variable test, the second variable's name is in
					// ConditionStep4, not ConditionStep3.
					tempv = TheGame.GetVariableByName(TheGame.PerformTextReplacements(check.ConditionStep4, null));
					if(tempv == null)
						ret += "Variable not found.\r\n";
					break;
				// These types, and any type not listed, pass without checks.
				case Condition.ConditionType.CT_Item_In_RoomGroup:
					break;
				case Condition.ConditionType.CT_Item_Not_In_Object:
					break;
				case Condition.ConditionType.CT_Player_In_RoomGroup:
					break;
			}
			return ret;
		}

		/// <summary>
		/// 	Serialization - Serializes object
		/// </summary>
		[SecurityPermissionAttribute(SecurityAction.LinkDemand, Flags=SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{

			if(info == null) throw new System.ArgumentNullException("info");
			// CondType is stored as its name string with the string type, which the constructor's
			// first parse expects.
			info.AddValue("CondType", CondType.ToString(), ConditionStep2.GetType());
			info.AddValue("CkType", CkType, CkType.GetType());
			info.AddValue("ConditionStep2", ConditionStep2, ConditionStep2.GetType());
			info.AddValue("ConditionStep3", ConditionStep3, ConditionStep3.GetType());
			info.AddValue("ConditionStep4", ConditionStep4, ConditionStep4.GetType());
		}

		/// <summary>
		/// Appends one &lt;Check&gt; element with a child for each field and ends it with CRLF. The
		/// child element names match the ones SetXMLData reads.
		/// </summary>
		public void GetXMLData(ref StringBuilder CurDoc)
		{
			CurDoc.Append("\t\t\t<Check>");
			Game.AddXMLSection(ref CurDoc, "CondType", CondType.ToString());
			Game.AddXMLSection(ref CurDoc, "CkType", CkType.ToString());
			Game.AddXMLSection(ref CurDoc, "ConditionStep2", ConditionStep2);
			Game.AddXMLSection(ref CurDoc, "ConditionStep3", ConditionStep3);
			Game.AddXMLSection(ref CurDoc, "ConditionStep4", ConditionStep4);
			CurDoc.Append("</Check>\r\n");
		}

		/// <summary>
		/// Any section that is absent leaves its field unchanged. Enum.Parse throws on a CondType
		/// or CkType name it doesn't recognise.
		/// </summary>
		public void SetXMLData(ref XmlNode CurNode)
		{
			XmlNode tempnode = Game.GetXMLSection(ref CurNode, "CondType");
			if(tempnode != null)
			{
				CondType = (Condition.ConditionType) Enum.Parse(typeof(Condition.ConditionType), tempnode.InnerText, true);
			}
			tempnode = Game.GetXMLSection(ref CurNode, "CkType");
			if(tempnode != null)
				CkType = (CheckType) Enum.Parse(typeof(CheckType), tempnode.InnerText, true);
			tempnode = Game.GetXMLSection(ref CurNode, "ConditionStep2");
			if(tempnode != null)
			{
				ConditionStep2 = tempnode.InnerText;
			}
			tempnode = Game.GetXMLSection(ref CurNode, "ConditionStep3");
			if(tempnode != null)
			{
				ConditionStep3 = tempnode.InnerText;
			}
			tempnode = Game.GetXMLSection(ref CurNode, "ConditionStep4");
			if(tempnode != null)
				ConditionStep4 = tempnode.InnerText;
		}
	}
}
