namespace Rags.Properties
{
	/// <summary>
	/// The markup that opens and closes one exit in the game's XML; Room.SetXMLData reads each
	/// child of Exits as one exit.
	/// </summary>
	internal static class Resources
	{
		internal static string exitnode = "<Exit>";
		internal static string closesquare = "</Exit>";
	}
}
