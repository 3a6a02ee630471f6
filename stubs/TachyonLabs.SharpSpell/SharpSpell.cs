// Stand-in for TachyonLabs.SharpSpell, a commercial spell checker that no registry serves: only the
// members that ActionControl calls. Checking and suggestions are handed to the WeCantSpell.Hunspell
// package with Debian's English dictionary (package hunspell-en-us).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using WeCantSpell.Hunspell;

namespace TachyonLabs.SharpSpell
{
	/// <summary>
	/// A misspelt word of the watched text and where it starts in it.
	/// </summary>
	public sealed class Misspelling
	{
		public int Index;
		public string Value;

		public Misspelling(int index, string value)
		{
			Index = index;
			Value = value;
		}
	}

	public sealed class DisplayMenuEventArgs : EventArgs
	{
		public Misspelling Word;
		public WordList Dictionary;
		public Point MousePosition;

		public DisplayMenuEventArgs(Misspelling word, WordList dictionary, Point mousePosition)
		{
			Word = word;
			Dictionary = dictionary;
			MousePosition = mousePosition;
		}
	}

	public sealed class Suggestion
	{
		public string Value;

		public Suggestion(string value)
		{
			Value = value;
		}
	}

	/// <summary>
	/// The dictionary's suggestions for a word, best first.
	/// </summary>
	public sealed class SuggestionCollection : IEnumerable<Suggestion>
	{
		private List<Suggestion> items = new List<Suggestion>();

		public SuggestionCollection(WordList dictionary, string word)
		{
			foreach (string s in dictionary.Suggest(word))
			{
				items.Add(new Suggestion(s));
			}
		}

		public IEnumerator<Suggestion> GetEnumerator()
		{
			return items.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}
}

namespace TachyonLabs.SharpSpell.UI
{
	/// <summary>
	/// Watches one text box: a right press on a word the dictionary does not know raises
	/// DisplayMenu with that word, the dictionary and the click position in the box.
	/// </summary>
	public sealed class SharpSpellLive : System.ComponentModel.Component
	{
		private const string DictionaryPath = "/usr/share/hunspell/en_US";
		private static WordList dictionary;
		private TextBoxBase textBox;

		public event EventHandler<DisplayMenuEventArgs> DisplayMenu;

		public TextBoxBase TextBox
		{
			get { return textBox; }
			set
			{
				if (textBox != null)
				{
					textBox.MouseDown -= new MouseEventHandler(TextBox_MouseDown);
				}
				textBox = value;
				if (textBox != null)
				{
					textBox.MouseDown += new MouseEventHandler(TextBox_MouseDown);
				}
			}
		}

		private static WordList Dictionary
		{
			get
			{
				if (dictionary == null)
				{
					dictionary = WordList.CreateFromFiles(DictionaryPath + ".dic", DictionaryPath + ".aff");
				}
				return dictionary;
			}
		}

		private void TextBox_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Right || DisplayMenu == null)
			{
				return;
			}
			Misspelling word = WordAt(textBox.Text, textBox.GetCharIndexFromPosition(e.Location));
			if (word != null && !Dictionary.Check(word.Value))
			{
				DisplayMenu(this, new DisplayMenuEventArgs(word, Dictionary, e.Location));
			}
		}

		/// <summary>
		/// The word (letters and inner apostrophes) around the character at index, or null.
		/// </summary>
		private static Misspelling WordAt(string text, int index)
		{
			if (index < 0 || index >= text.Length || !char.IsLetter(text[index]))
			{
				return null;
			}
			int start = index;
			while (start > 0 && (char.IsLetter(text[start - 1]) || (text[start - 1] == '\'' && start > 1 && char.IsLetter(text[start - 2]))))
			{
				start--;
			}
			int end = index + 1;
			while (end < text.Length && (char.IsLetter(text[end]) || (text[end] == '\'' && end + 1 < text.Length && char.IsLetter(text[end + 1]))))
			{
				end++;
			}
			return new Misspelling(start, text.Substring(start, end - start));
		}
	}
}
