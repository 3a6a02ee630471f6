/*
 * Holds small data items for combo lists and rich text. The combo entries return their shown name
 * from ToString. The text constructors of ColorFormat and StyleFormat strip each <...> tag pair,
 * rescanning from the start after every removal; an unclosed '<' stops the stripping. StyleFormat
 * orders by theindex, so its runs can be sorted.
 */
using System;
namespace Rags
{
	/// <summary>
	/// Summary description for RoomComboItem.
	/// </summary>
	public sealed class RoomComboItem
	{
		public string RoomName = string.Empty;

		public Guid UniqueID;

		public RoomComboItem(){	}

		public RoomComboItem(Guid Uid, string name)
		{
			UniqueID = Uid;

			RoomName = name;
		}

		public override string ToString()
		{
			return RoomName;
		}

	}


	

	public sealed class CommandConditionComboItem
	{
		public Command.CommandType ctindex;

		public Condition.ConditionType cndindex;

		

		public string Name = string.Empty;

		public CommandConditionComboItem(){	}

		/// <summary>
		/// Only the matching enum field is set; the other keeps its default value.
		/// </summary>
		public CommandConditionComboItem(Command.CommandType idx, string name)
		{
			ctindex = idx;

			Name = name;
		}

		public CommandConditionComboItem(Condition.ConditionType idx, string name)
		{
			cndindex = idx;

			Name = name;
		}

		public override string ToString()
		{
			return Name;
		}


	}





	public sealed class ColorFormat
	{
		public string text = string.Empty;
		public int start;
		public int length;
		public int beginningindex;
		public System.Drawing.Color colorval = System.Drawing.Color.Black;

		public ColorFormat(int start, int length, System.Drawing.Color clr)
		{
			this.start = start;
			this.length = length;
			colorval = clr;
		}

		public ColorFormat(string txt, System.Drawing.Color clr, int startindex)
		{
			beginningindex = startindex;

			// Only a tag at position 0 shifts beginningindex, and only while beginningindex
			// exceeds that tag's length. For example, a start index of 10 with a leading "<b>"
			// (length 3) becomes 7.
			int num = txt.IndexOf("<");

			while(num > -1)
			{
				int end = txt.IndexOf(">", num);
				if(end > -1)
				{
					txt = txt.Remove(num, end - num + 1);
					if(num == 0)
					{
						if(beginningindex > (end - num + 1))
						{
							beginningindex -= (end - num + 1);
						}
					}
					num = txt.IndexOf("<");
				}
				else
				{
					break;
				}


			}
			text = txt;
			colorval = clr;
		}



	}

	public sealed class StyleFormat : IComparable
	{
		public string text = string.Empty;
		public System.Drawing.FontStyle style;
		public int theindex;
		public string FontName = string.Empty;
		public double FontSize;


		public StyleFormat(int tempindex, string txt, System.Drawing.FontStyle sty)
		{
			
			theindex = tempindex;

			int num = txt.IndexOf("<");

			while(num > -1)
			{
				int end = txt.IndexOf(">", num);
				if(end > -1)
				{
					txt = txt.Remove(num, end - num + 1);
					num = txt.IndexOf("<");
				}
				else
					break;

			}
			txt = txt.Replace("/*", "*/");
			text = txt;
			style = sty;
		}



		public StyleFormat(int tempindex, string txt, string fname, double fsize)
		{
			theindex = tempindex;

			int num = txt.IndexOf("<");

			while(num > -1)
			{
				int end = txt.IndexOf(">", num);
				if(end > -1)
				{
					txt = txt.Remove(num, end - num + 1);
					num = txt.IndexOf("<");
				}
				else
					break;

			}

			txt = txt.Replace("/*", "*/");
			text = txt;
			this.FontName = fname;
			this.FontSize = fsize;

		}

		/// <summary>
		/// Throws ArgumentException for any object that is not a StyleFormat, including null.
		/// Otherwise it compares theindex values.
		/// </summary>
		public int CompareTo(object obj) 
		{
			if(!(obj is StyleFormat))
				throw new ArgumentException("Object is not an instance of StyleFormat");

			StyleFormat sf = (StyleFormat)obj;

			return this.theindex.CompareTo(sf.theindex);
		}


	}
}
