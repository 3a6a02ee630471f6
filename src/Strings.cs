/*
 * Holds fixed label, message and token strings as constants, grouped into comparison operators,
 * event-timing operators, input-check messages and bracketed variable tokens.
 */
namespace Rags
{
	/// <summary>
	/// The action editor's display texts: operator names, messages and the built-in text variables.
	/// </summary>
	internal static class Strings
	{
		internal const string Value = "Value";
		/// <summary>
		/// The value is the digit zero as text, not a number.
		/// </summary>
		internal const string _0 = "0";
		/// <summary>
		/// The trailing space is part of the value, so text appended after it needs no separator of
		/// its own.
		/// </summary>
		internal const string MY_at_ = "MY at ";
		/// <summary>
		/// These six comparison labels come in pairs: equal and not equal, then greater and less,
		/// each with and without "or Equal to".
		/// </summary>
		internal const string Is__Equal_ = "Is (Equal)";
		internal const string Is_Not__Not_Equal_ = "Is Not (Not Equal)";
		internal const string Is_Greater_Than_ = "Is Greater Than";
		internal const string Is_Greater_Than_or_Equal_to_ = "Is Greater Than or Equal to";
		internal const string Is_Less_Than_ = "Is Less Than";
		internal const string Is_Less_Than_or_Equal_to_ = "Is Less Than or Equal to";
		/// <summary>
		/// This is the negated partner of the previous label.
		/// </summary>
		internal const string Contains = "Contains";
		internal const string Does_Not_Contain = "Does Not Contain";
		/// <summary>
		/// These nine timing labels form three groups of three: plain, "At Least" and "Did Not",
		/// each with no qualifier, "Before" and "After".
		/// </summary>
		internal const string Occurred = "Occurred";
		internal const string Occurred_Before = "Occurred Before";
		internal const string Occurred_After = "Occurred After";
		internal const string Occurred_At_Least = "Occurred At Least";
		internal const string Occurred_Before_At_Least = "Occurred Before At Least";
		internal const string Occurred_After_At_Least = "Occurred After At Least";
		internal const string Did_Not_Occur = "Did Not Occur";
		internal const string Did_Not_Occur_Before = "Did Not Occur Before";
		internal const string Did_Not_Occur_After = "Did Not Occur After";
		/// <summary>
		/// These two are messages rather than operator labels.
		/// </summary>
		internal const string Value_must_be_a__date_time_ = "Value must be a (date/time)";
		internal const string Variable_values_must_be_numbers = "Variable values must be numbers";
		/// <summary>
		/// The square brackets are part of each token's value, so any text matched against a token
		/// must include them.
		/// </summary>
		internal const string PLAYERSROOM = "[PLAYERSROOM]";
		internal const string PLAYERSINVENTORY = "[PLAYERSINVENTORY]";
		internal const string PLAYERSAUTHOR = "[PLAYERSAUTHOR]";
		internal const string PLAYERSSCORE = "[PLAYERSSCORE]";
		internal const string PLAYERSHEALTH = "[PLAYERSHEALTH]";
		internal const string ROOMSWEATHER = "[ROOMSWEATHER]";
		internal const string ROOMSAUTHOR = "[ROOMSAUTHOR]";
		internal const string ROOMSNAME = "[ROOMSNAME]";
		internal const string ROOMSID = "[ROOMSID]";
		internal const string OBJECTSWEIGHTLEFT = "[OBJECTSWEIGHTLEFT]";
		internal const string OBJECTSVOLUMELEFT = "[OBJECTSVOLUMELEFT]";
		internal const string OBJECTSVISIBLE = "[OBJECTSVISIBLE]";
		internal const string OBJECTSAUTHOR = "[OBJECTSAUTHOR]";
		internal const string OBJECTSNAME = "[OBJECTSNAME]";
		internal const string PROGRAMEND = "[PROGRAMEND]";
		internal const string PROGRAMAUTHOR = "[PROGRAMAUTHOR]";
		internal const string PROGRAMBUILD = "[PROGRAMBUILD]";
		internal const string PROGRAMDATE = "[PROGRAMDATE]";
		internal const string PROGRAMTIME = "[PROGRAMTIME]";
	}
}
