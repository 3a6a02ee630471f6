/*
 * One picture of the game, known by its name: a tblPictures row, an Image element of the game's
 * XML (the bytes in base64) or an entry of the binary formatter. Game.GetPictureByName reads its
 * bytes from the Images table and falls back to ImageData.
 */
using System;
using System.Data.SqlServerCe;
using System.Text;
using System.Xml;

namespace Rags
{
	[Serializable]
	public sealed class GamePicture
	{
		public string TheName = string.Empty;
		public byte[] ImageData;

		public GamePicture()
		{
		}

		public GamePicture(SqlCeDataReader dr)
		{
			TheName = dr["Name"].ToString();
			if (dr["Image"] != DBNull.Value)
				ImageData = (byte[])dr["Image"];
		}

		public override string ToString()
		{
			return TheName;
		}

		public void GetXMLData(ref StringBuilder CurDoc)
		{
			CurDoc.Append("<Image>");
			Game.AddXMLSection(ref CurDoc, "Name", TheName);
			if (ImageData != null)
				Game.AddXMLSection(ref CurDoc, "Data", Convert.ToBase64String(ImageData));
			CurDoc.Append("</Image>");
		}

		/// <summary>
		/// A missing section leaves that field's current value as it was.
		/// </summary>
		public void SetXMLData(ref XmlNode CurNode)
		{
			XmlNode myNode = Game.GetXMLSection(ref CurNode, "Name");
			if (myNode != null)
				TheName = myNode.InnerText;
			myNode = Game.GetXMLSection(ref CurNode, "Data");
			if (myNode != null)
				ImageData = Convert.FromBase64String(myNode.InnerText);
		}
	}
}
