/*
 * The numbered look-ups by which the code hides some of its own strings. They hold no text: each
 * returns a text that names its number and nothing more, so two look-ups of one number agree.
 */
namespace Rags
{
	public static class StringTable
	{
		public static string Get(int id)
		{
			return "[" + id + "]";
		}
	}

	public static class EncodedStrings
	{
		public static string Get(int id)
		{
			return StringTable.Get(id);
		}
	}

	public static class Language
	{
		public static string getLangString(int id)
		{
			return StringTable.Get(id);
		}
	}

	public static class A
	{
		public static class cad404c1fb42ece56868c101a14679d0a
		{
			public static string cd2153e78b9a71234f45fec6fab6c38be(int id)
			{
				return Rags.StringTable.Get(id);
			}
		}
	}

	public sealed partial class Game
	{
		public static class StringTable
		{
			public static string GetString(int id)
			{
				return Rags.StringTable.Get(id);
			}
		}

		public string trans(int id)
		{
			return Rags.StringTable.Get(id);
		}
	}
}
