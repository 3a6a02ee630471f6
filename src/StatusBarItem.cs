/*
 * One item of the game's status bar: a name, the text it shows (text replacements apply when it is
 * shown) and its width. It is read from a tblStatBar row, written to the StatusBarItems table, and
 * moved through the game's XML and the binary formatter.
 */
using System;
using System.Data.SqlServerCe;
using System.Text;
using System.Xml;

namespace Rags
{
	[Serializable]
	public sealed class StatusBarItem
	{
		public string Name = string.Empty;
		public string Text = string.Empty;
		public int Width = 100;

		public StatusBarItem()
		{
		}

		public StatusBarItem(SqlCeDataReader dr)
		{
			Name = dr["Name"].ToString();
			Text = dr["Text"].ToString();
			Width = (int)dr["Width"];
		}

		public void UpdateDatabase()
		{
			SqlCeCommand cmd = new SqlCeCommand("INSERT INTO StatusBarItems (Name, Text, Width) VALUES (@Name, @Text, @Width)", Game.GetDBConnection());
			cmd.Parameters.AddWithValue("@Name", Name);
			cmd.Parameters.AddWithValue("@Text", Text);
			cmd.Parameters.AddWithValue("@Width", Width);
			cmd.ExecuteNonQuery();
			cmd.Dispose();
		}

		public void GetXMLData(ref StringBuilder CurDoc)
		{
			CurDoc.Append("<StatusBarItem>");
			Game.AddXMLSection(ref CurDoc, "Name", Name);
			Game.AddXMLSection(ref CurDoc, "Text", Text);
			Game.AddXMLSection(ref CurDoc, "Width", Width.ToString());
			CurDoc.Append("</StatusBarItem>");
		}

		/// <summary>
		/// A missing section leaves that field's current value as it was.
		/// </summary>
		public void SetXMLData(ref XmlNode CurNode)
		{
			XmlNode myNode = Game.GetXMLSection(ref CurNode, "Name");
			if (myNode != null)
				Name = myNode.InnerText;
			myNode = Game.GetXMLSection(ref CurNode, "Text");
			if (myNode != null)
				Text = myNode.InnerText;
			myNode = Game.GetXMLSection(ref CurNode, "Width");
			if (myNode != null)
				Width = Convert.ToInt32(myNode.InnerText);
		}
	}
}
