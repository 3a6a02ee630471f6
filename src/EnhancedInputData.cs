/*
 * Keeps the look of a text-input prompt in public fields with defaults, and moves those fields
 * along two paths. Binary serialization goes through the protected constructor and GetObjectData,
 * which must use the same six key names. The game's XML goes through SetXMLData and AddXMLData,
 * which use Game helpers to read or write one named section per field. Loading from XML overwrites
 * only fields whose section is present, so the rest keep their defaults.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Rags;

namespace Rags
{
	[Serializable]
	public sealed class EnhancedInputData : ISerializable
	{
		/// <summary>
		/// Alpha 140 out of 255 makes the default background a partly see-through white.
		/// </summary>
		public Color BackgroundColor = Color.FromArgb(140, Color.White);

		public Color TextColor = Color.Black;

		public Font TextFont = new Font("Tahoma", 12f);

		public string Imagename = string.Empty;

		public bool bUseEnhancedGraphics = true;

		public string NewImage = string.Empty;

		public EnhancedInputData()
		{
		}

		/// <summary>
		/// The formatter calls this constructor on deserialization, and each key read here must
		/// match one written in GetObjectData.
		/// </summary>
		protected EnhancedInputData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			BackgroundColor = (Color)info.GetValue("BackgroundColor", BackgroundColor.GetType());
			TextColor = (Color)info.GetValue("TextColor", TextColor.GetType());
			TextFont = (Font)info.GetValue("TextFont", TextFont.GetType());
			Imagename = info.GetString("Imagename");
			bUseEnhancedGraphics = info.GetBoolean("bUseEnhancedGraphics");
			// GetString throws when the stream has no NewImage entry, so the catch leaves NewImage
			// empty rather than failing the whole load.
			try
			{
				NewImage = info.GetString("NewImage");
			}
			catch
			{
				NewImage = string.Empty;
			}
		}

		[SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.SerializationFormatter)]
		public void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			if (info == null)
			{
				throw new ArgumentNullException("info");
			}
			info.AddValue("BackgroundColor", BackgroundColor, BackgroundColor.GetType());
			info.AddValue("TextColor", TextColor, TextColor.GetType());
			info.AddValue("TextFont", TextFont, TextFont.GetType());
			info.AddValue("Imagename", Imagename, Imagename.GetType());
			info.AddValue("bUseEnhancedGraphics", bUseEnhancedGraphics, bUseEnhancedGraphics.GetType());
			info.AddValue("NewImage", NewImage, NewImage.GetType());
		}

		public void SetXMLData(ref XmlNode CurNode)
		{
			// AddXMLData writes Color.ToString, "Color [Black]" or "Color [A=140, R=255, G=255,
			// B=255]": the Color converter reads the name or the numbers inside the brackets.
			TypeConverter colorconverter = TypeDescriptor.GetConverter(typeof(Color));
			XmlNode xmlSection = Game.GetXMLSection(ref CurNode, "BackgroundColor");
			if (xmlSection != null)
			{
				BackgroundColor = (Color)colorconverter.ConvertFromInvariantString(Regex.Replace(xmlSection.InnerText, @"Color \[|[ARGB]=|\]", string.Empty));
			}
			xmlSection = Game.GetXMLSection(ref CurNode, "TextColor");
			if (xmlSection != null)
			{
				TextColor = (Color)colorconverter.ConvertFromInvariantString(Regex.Replace(xmlSection.InnerText, @"Color \[|[ARGB]=|\]", string.Empty));
			}
			xmlSection = Game.GetXMLSection(ref CurNode, "Imagename");
			if (xmlSection != null)
			{
				Imagename = xmlSection.InnerText;
			}
			xmlSection = Game.GetXMLSection(ref CurNode, "bUseEnhancedGraphics");
			if (xmlSection != null)
			{
				// Convert.ToBoolean accepts only "True" or "False", ignoring case, and any other
				// text throws FormatException.
				bUseEnhancedGraphics = Convert.ToBoolean(xmlSection.InnerText);
			}
			xmlSection = Game.GetXMLSection(ref CurNode, "NewImage");
			if (xmlSection != null)
			{
				NewImage = xmlSection.InnerText;
			}
			// The Font converter turns the text that AddXMLData wrote back into a Font, so both
			// methods must use this same converter.
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
			xmlSection = Game.GetXMLSection(ref CurNode, "TextFont");
			if (xmlSection != null)
			{
				TextFont = (Font)converter.ConvertFromString(xmlSection.InnerText);
			}
		}

		internal void AddXMLData(ref StringBuilder Result)
		{
			Game.AddXMLSection(ref Result, "BackgroundColor", BackgroundColor.ToString());
			Game.AddXMLSection(ref Result, "TextColor", TextColor.ToString());
			Game.AddXMLSection(ref Result, "Imagename", Imagename);
			Game.AddXMLSection(ref Result, "bUseEnhancedGraphics", bUseEnhancedGraphics.ToString());
			Game.AddXMLSection(ref Result, "NewImage", NewImage);
			TypeConverter converter = TypeDescriptor.GetConverter(typeof(Font));
			Game.AddXMLSection(ref Result, "TextFont", converter.ConvertToString(TextFont));
		}
	}
}
