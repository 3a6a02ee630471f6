using System;
using System.Collections;

namespace Rags
{
	/// <summary>
	/// One entry of the quick menu: a named set of actions, with flags that pick the kind of
	/// element (and the kind of item) that the entry applies to. Kept whole by BinaryFormatter.
	/// </summary>
	[Serializable]
	public sealed class QuickMenuItem
	{
		public Guid UniqueID = Guid.NewGuid();
		public string Name = string.Empty;
		public ArrayList Actions = new ArrayList();
		public bool bCharacters;
		public bool bObjects;
		public bool bPlayer;
		public bool bRooms;
		public bool bCarryable;
		public bool bContainer;
		public bool bEnterable;
		public bool bLockable;
		public bool bOpenable;
		public bool bReadable;
		public bool bWearable;
		public bool bOverwrite;

		public override string ToString()
		{
			return Name;
		}

		/// <summary>
		/// The first action whose name matches, ignoring case, or null.
		/// </summary>
		public Action GetActionByName(string actionname)
		{
			foreach (Action a in Actions)
			{
				if (string.Compare(actionname, a.name, true) == 0)
				{
					return a;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// The file, in the per-user data folder, that holds the quick menu's entries.
	/// </summary>
	public static class QuickCommandsFile
	{
		public static string Name = "QuickCommands.dat";
	}

	public static class AppImageLists
	{
		/// <summary>
		/// The indexes of the action editor's tree images.
		/// </summary>
		public enum ActionIcons
		{
			DarkBlueGear,
			GreenQuestion,
			OrangeCondition,
			YellowWrench
		}
	}
}
