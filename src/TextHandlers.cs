/*
 * Renders marked-up game text into a RichTextBox and builds the list of text references a user can
 * insert. AddTextToRTF first expands the game's text replacements until they stop changing the
 * text. For default black regular text it then runs one pass per tag kind. Each pass clears
 * several other tag kinds with a RemoveTagsFor helper, removes its own tags, and records each
 * tagged span's start offset and text in a ColorFormat or StyleFormat. The plain text from
 * TextOnly is appended, and those records are then applied through ApplyColor and ApplyStyle.
 * insertVariableToolStripMenuItem fills a picker dialog through PopulateComboWithVariablesForText
 * and returns the chosen line, while ScaleToFit is independent image geometry.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace Rags
{
	/// <summary>
	/// Holder of static helpers only; no member keeps state between calls, so the instance made by
	/// the empty constructor carries no data.
	/// </summary>
	public sealed class TextHandlers
	{
		public TextHandlers()
		{
		}

		/// <summary>
		/// Returns the largest rectangle with the image's aspect ratio that fits inside targetArea,
		/// centred along the axis that has spare room. All arithmetic is integer, so sizes and
		/// centring offsets round toward zero.
		/// </summary>
		public static Rectangle ScaleToFit(Rectangle targetArea, System.Drawing.Image img)
		{
			Rectangle newRectangle = new Rectangle(targetArea.Location, targetArea.Size);
	
			// Cross-multiplied ratio test with no floating point: true when the area is relatively
			// wider than the image, so the height is kept and the width shrinks. Example: a
			// 200x100 area and a 100x100 image give 100*100=10000 <= 200*100=20000, so the width
			// becomes 100*100/100=100 and X moves right by (200-100)/2=50.
			if (newRectangle.Height * img.Width <= newRectangle.Width * img.Height)
			{
				newRectangle.Width = (newRectangle.Height * img.Width) / img.Height;
				// Offset is taken from targetArea's width, because newRectangle's width has just
				// been reduced.
				newRectangle.X += (targetArea.Width - newRectangle.Width) / 2;
			}
			else
			{
				// Area relatively taller than the image: the width is kept and the height shrinks.
				// Example: a 200x100 area and a 400x100 image fail the test (40000 > 20000), so
				// the height becomes 200*100/400=50 and Y moves down by (100-50)/2=25.
				newRectangle.Height = (newRectangle.Width * img.Height) / img.Width;
				newRectangle.Y += (targetArea.Height - newRectangle.Height) / 2;
			}
			return newRectangle;
		}

        /// <summary>
        /// Add text to a RichTextBox.
        /// </summary>
        /// <param name="rtcontrol">The RichTextBox.</param>
        /// <param name="TheGame">Game object.</param>
        /// <param name="text">Text to add.</param>
        /// <param name="clr">Color of text.</param>
        /// <param name="fontst">FontStyle to use.</param>
		public static void AddTextToRTF(ref RichTextBox rtcontrol, ref Game TheGame, string text, Color clr, FontStyle fontst)
		{
			// Length before appending; every recorded offset below is relative to the start of the
			// appended text, so this value is added to each one when selecting.
			int newtextlocation = rtcontrol.Text.Length;
			// Swaps the string at 26482 for the one at 26479 before replacements run. The swap is
			// repeated after them because replacement output can bring it back.
			text = text.Replace(StringTable.Get(26482), StringTable.Get(26479));

			if (TheGame != null)
			{
				string lasttext = string.Empty;
				// Re-applies the game's replacements until a pass leaves the text unchanged, so
				// replacement results that contain further replaceable text are expanded too. The
				// loop ends only when the text stops changing. A null game skips replacements
				// entirely.
				while (!lasttext.Equals(text))
				{
					lasttext = text;
					text = TheGame.PerformTextReplacements(text, null);
				}
			}
			text = text.Replace(StringTable.Get(26482), StringTable.Get(26479));
			// Keeps the replaced but still marked-up text. Every style pass below restarts from
			// this copy, and the appended plain text is derived from it too.
			string currenttext = text;
			// Markup is parsed only when the caller asks for black regular text. Any other colour
			// or style takes the else branch, which leaves the tags unparsed and formats the whole
			// chunk at once.
			if ((fontst == FontStyle.Regular) && (clr == Color.Black))
			{
				// Collects ColorFormat records, each holding the covered text, its colour and its
				// start offset in the tag-free text.
				ArrayList AL = new ArrayList();
				// Other tag kinds are stripped first so that offsets found here line up with the
				// plain text that will be appended.
				text = RemoveTagsForColor(text);
				// Finds the next colour opening tag. The search starts from index 0 each time
				// because every handled tag is cut out of text, so the next one may sit at an
				// earlier position.
				int pos = text.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
				while (pos >= 0)
				{
					// The colour value runs from two characters after the tag start up to the next
					// terminator at 26460.
					int poscomma = text.IndexOf(StringTable.Get(26460), pos);
					pos = pos + 2;
					string colorstring = text.Substring(pos, poscomma - pos).Trim();
					Color c = new Color();
					// A separator at 26570 marks a numeric red, green, blue triple; otherwise the
					// value is treated as a colour name. Example: the parts 10, 20 and 30 give
					// Color.FromArgb(10, 20, 30). A part that fails TryParse is left as 0, and a
					// part outside 0-255 makes FromArgb throw ArgumentException.
					int colorint = colorstring.IndexOf(StringTable.Get(26570));
					if (colorint > -1)
					{
						int colorValueR = 0, colorValueG = 0, colorValueB = 0;
						string temp = colorstring.Substring(0, colorstring.IndexOf(StringTable.Get(26570)));
						// Cuts off the red part and its separator, so the next IndexOf finds the
						// separator between green and blue.
						colorstring = colorstring.Remove(0, colorstring.IndexOf(StringTable.Get(26570)) + 1).Trim();
						Int32.TryParse(temp, out colorValueR);
						temp = colorstring.Substring(0, colorstring.IndexOf(StringTable.Get(26570)));
						colorstring = colorstring.Remove(0, colorstring.IndexOf(StringTable.Get(26570)) + 1).Trim();
						Int32.TryParse(temp, out colorValueG);
						temp = colorstring;
						Int32.TryParse(temp, out colorValueB);
						c = Color.FromArgb(colorValueR, colorValueG, colorValueB);
					}
					else
					{
						// Color.FromName returns a colour with all components zero for a name it
						// does not know; it does not throw.
						c = Color.FromName(colorstring);
					}
					// Moves back to the tag start and removes the whole opening tag through its
					// terminator, so pos now indexes the first covered character.
					pos = pos - 2;
					text = text.Remove(pos, poscomma - pos + 1);
					// The closing tag is searched only after pos, and Remove cuts a fixed four
					// characters. Without a closing tag, the opening tag is still dropped but no
					// colour is recorded.
					poscomma = text.IndexOf(StringTable.Get(26573), pos, StringComparison.OrdinalIgnoreCase);
					if (poscomma >= 0)
					{
						text = text.Remove(poscomma, 4);
						// The covered text is read after the closing tag has been removed, so it
						// ends exactly where the closing tag was.
						ColorFormat f = new ColorFormat(text.Substring(pos, poscomma - pos), c, pos);
						int theindex = AL.Add(f);
					}
					pos = text.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
				}
				// Collects StyleFormat records from the font, bold, italic, underline and
				// strikeout passes. They are sorted together before being applied.
				ArrayList AL2 = new ArrayList();
				// Restarts from the marked-up copy rather than the colour pass result, because
				// that result no longer holds font tags.
				text = RemoveTagsForFont(currenttext);
				pos = text.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
				while (pos >= 0)
				{
					int poscomma = text.IndexOf(StringTable.Get(26460), pos);
					pos = pos + 2;
					string fontstring = text.Substring(pos, poscomma - pos).Trim();
					// The font tag value is split on the separator at 26570 into a font name and a
					// size.
					string[] split = fontstring.Split(new string[] { StringTable.Get(26570) }, StringSplitOptions.None);
					pos = pos - 2;
					text = text.Remove(pos, poscomma - pos + 1);
					poscomma = text.IndexOf(StringTable.Get(26625), pos, StringComparison.OrdinalIgnoreCase);
					if (poscomma >= 0)
					{
						text = text.Remove(poscomma, 4);
						if (split.Length > 1)
						{
							double fontSize = 0;
							try
							{
								fontSize = Convert.ToDouble(split[1]);
							}
							catch
							{
								fontSize = 0;
							}
							if (fontSize != 0)
							{
								// split[0] becomes the font name; an empty name with a size makes
								// ApplyStyle change only the size.
								StyleFormat f2 = new StyleFormat(pos, text.Substring(pos, poscomma - pos), split[0], (Convert.ToDouble(split[1])));
								AL2.Add(f2);
							}
						}
					}
					pos = text.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
				}
				// Bold pass, same pattern: the fixed removal counts of three and four must equal
				// the lengths of the bold opening and closing tag strings, or the offsets drift.
				text = RemoveTagsForBold(currenttext);
				pos = text.IndexOf(StringTable.Get(26463), 0, StringComparison.OrdinalIgnoreCase);
				while (pos >= 0)
				{
					// The opening tag is removed before the closing tag is searched, so pos
					// already points at the first bold character.
					text = text.Remove(pos, 3);
					int poscomma = text.IndexOf(StringTable.Get(26470), pos, StringComparison.OrdinalIgnoreCase);
					if (poscomma >= 0)
					{
						text = text.Remove(poscomma, 4);
						StyleFormat f2 = new StyleFormat(pos, text.Substring(pos, poscomma - pos), FontStyle.Bold);
						int t = AL2.Add(f2);
					}
					pos = text.IndexOf(StringTable.Get(26463), 0, StringComparison.OrdinalIgnoreCase);
				}
				// Italic pass, identical in shape to the bold pass, with its own tag strings and
				// the same three- and four-character removals.
				text = RemoveTagsForItalic(currenttext);
				pos = text.IndexOf(StringTable.Get(26531), 0, StringComparison.OrdinalIgnoreCase);
				while (pos >= 0)
				{
					text = text.Remove(pos, 3);
					int poscomma = text.IndexOf(StringTable.Get(26538), pos, StringComparison.OrdinalIgnoreCase);
					if (poscomma >= 0)
					{
						text = text.Remove(poscomma, 4);
						StyleFormat f2 = new StyleFormat(pos, text.Substring(pos, poscomma - pos), FontStyle.Italic);
						int t = AL2.Add(f2);
					}
					pos = text.IndexOf(StringTable.Get(26531), 0, StringComparison.OrdinalIgnoreCase);
				}
				// Underline pass, again the same shape, with its own tag strings.
				text = RemoveTagsForUnderline(currenttext);
				pos = text.IndexOf(StringTable.Get(26547), 0, StringComparison.OrdinalIgnoreCase);
				while (pos >= 0)
				{
					text = text.Remove(pos, 3);
					int poscomma = text.IndexOf(StringTable.Get(26554), pos, StringComparison.OrdinalIgnoreCase);
					if (poscomma >= 0)
					{
						text = text.Remove(poscomma, 4);
						StyleFormat f2 = new StyleFormat(pos, text.Substring(pos, poscomma - pos), FontStyle.Underline);
						int t = AL2.Add(f2);
					}
					pos = text.IndexOf(StringTable.Get(26547), 0, StringComparison.OrdinalIgnoreCase);
				}
				// Strikeout pass, using eight- and nine-character removals. ApplyStyle turns these
				// records into centred paragraphs rather than a font change.
				text = RemoveTagsForStrikeout(currenttext);
				pos = text.IndexOf(StringTable.Get(108071), 0, StringComparison.OrdinalIgnoreCase);
				while (pos >= 0)
				{
					text = text.Remove(pos, 8);
					int poscomma = text.IndexOf(StringTable.Get(108088), pos, StringComparison.OrdinalIgnoreCase);
					if (poscomma >= 0)
					{
						text = text.Remove(poscomma, 9);
						StyleFormat f2 = new StyleFormat(pos, text.Substring(pos, poscomma - pos), FontStyle.Strikeout);
						int t = AL2.Add(f2);
					}
					pos = text.IndexOf(StringTable.Get(108071), 0, StringComparison.OrdinalIgnoreCase);
				}
				// Only the tag-free text is appended. Formatting is applied afterwards by
				// selecting ranges within it.
				rtcontrol.AppendText(TextOnly(currenttext));
				// Colours are applied before styles; setting SelectionColor leaves the font alone,
				// so colour and style formatting do not overwrite each other.
				foreach (ColorFormat c3 in AL)
				{
					ApplyColor(ref rtcontrol, newtextlocation, c3.text, c3.colorval, newtextlocation + c3.beginningindex);
				}
				// ArrayList.Sort uses StyleFormat's own comparison, which fixes the order in which
				// styles are applied. The order matters because ApplyStyle often builds on the
				// font already under the selection.
				AL2.Sort();
				foreach (StyleFormat c3 in AL2)
				{
					ApplyStyle(ref rtcontrol, newtextlocation, c3.text, c3.style, newtextlocation + c3.theindex, c3.FontName, c3.FontSize);
				}
			}
			else
			{
				// No markup parsing on this path: any tags stay visible as text, and the whole
				// chunk gets clr plus a copy of the control's font with fontst.
				rtcontrol.AppendText(text);
				rtcontrol.Select(newtextlocation, text.Length);
				rtcontrol.SelectionColor = clr;
				rtcontrol.SelectionFont = new Font(rtcontrol.Font, fontst);
			}
			// Leaves the caret after the last character and scrolls it into view; without this,
			// the last formatted range would stay selected.
			rtcontrol.Select(rtcontrol.Text.Length, 0);
			rtcontrol.ScrollToCaret();
		}

		/// <summary>
		/// Prepares text for the colour pass. It removes font tag pairs, the markers at 52192 and
		/// 52128, and the strikeout, italic and underline tags, and leaves colour tags in place. A
		/// font opening tag is cut from its start through the next terminator at 26460, together
		/// with its value.
		/// </summary>
		private static string RemoveTagsForColor(string instring)
		{
			int pos = instring.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				int poscomma = instring.IndexOf(StringTable.Get(26460), pos);
				instring = instring.Remove(pos, poscomma - pos + 1);
				poscomma = instring.IndexOf(StringTable.Get(26625), pos, StringComparison.OrdinalIgnoreCase);
				if (poscomma >= 0)
				{
					instring = instring.Remove(poscomma, 4);
				}
				pos = instring.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
			}
			// Single tags are removed in place, and the search resumes at the same index because
			// the following text has shifted into it.
			pos = instring.IndexOf(StringTable.Get(52192), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(52192), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(52128), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(52128), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108071), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 8);
				pos = instring.IndexOf(StringTable.Get(108071), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108088), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				instring = instring.Remove(pos, 9);
				pos = instring.IndexOf(StringTable.Get(108088), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26531), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(26531), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26538), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(26538), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26547), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(26547), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26554), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(26554), pos, StringComparison.OrdinalIgnoreCase);
			}
			return instring;
		}

		/// <summary>
		/// Counterpart of RemoveTagsForColor for the font pass. It removes colour tag pairs instead
		/// of font pairs, plus the same single markers and the strikeout, italic and underline
		/// tags, and leaves font tags for the caller.
		/// </summary>
		private static string RemoveTagsForFont(string instring)
		{
			int pos = instring.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				int poscomma = instring.IndexOf(StringTable.Get(26460), pos);
				instring = instring.Remove(pos, poscomma - pos + 1);
				poscomma = instring.IndexOf(StringTable.Get(26573), pos, StringComparison.OrdinalIgnoreCase);
				if (poscomma >= 0)
				{
					instring = instring.Remove(poscomma, 4);
				}
				// Each colour pair is removed as a unit, so the search restarts from index 0 on
				// the shortened string.
				pos = instring.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(52192), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(52192), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(52128), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(52128), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108071), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 8);
				pos = instring.IndexOf(StringTable.Get(108071), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108088), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 9);
				pos = instring.IndexOf(StringTable.Get(108088), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26531), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(26531), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26538), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(26538), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26547), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(26547), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26554), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(26554), pos, StringComparison.OrdinalIgnoreCase);
			}
			return instring;
		}

		/// <summary>
		/// Prepares text for the bold pass. It removes font and colour pairs and the strikeout,
		/// italic and underline tags, and leaves bold tags. The markers at 52192 and 52128 are not
		/// touched here.
		/// </summary>
		private static string RemoveTagsForBold(string instring)
		{
			int pos = instring.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				int poscomma = instring.IndexOf(StringTable.Get(26460), pos);
				instring = instring.Remove(pos, poscomma - pos + 1);
				poscomma = instring.IndexOf(StringTable.Get(26625), pos, StringComparison.OrdinalIgnoreCase);
				if (poscomma >= 0)
				{
					instring = instring.Remove(poscomma, 4);
				}
				pos = instring.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				int poscomma = instring.IndexOf(StringTable.Get(26460), pos);
				instring = instring.Remove(pos, poscomma - pos + 1);
				poscomma = instring.IndexOf(StringTable.Get(26573), pos, StringComparison.OrdinalIgnoreCase);
				if (poscomma >= 0)
				{
					instring = instring.Remove(poscomma, 4);
				}
				pos = instring.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108071), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 8);
				pos = instring.IndexOf(StringTable.Get(108071), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108088), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 9);
				pos = instring.IndexOf(StringTable.Get(108088), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26531), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(26531), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26538), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(26538), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26547), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(26547), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26554), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(26554), pos, StringComparison.OrdinalIgnoreCase);
			}
			return instring;
		}

		/// <summary>
		/// Prepares text for the italic pass. It removes font and colour pairs and the strikeout,
		/// bold and underline tags, and leaves italic tags in place.
		/// </summary>
		private static string RemoveTagsForItalic(string instring)
		{
			int pos = instring.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				int poscomma = instring.IndexOf(StringTable.Get(26460), pos);
				instring = instring.Remove(pos, poscomma - pos + 1);
				poscomma = instring.IndexOf(StringTable.Get(26625), pos, StringComparison.OrdinalIgnoreCase);
				if (poscomma >= 0)
				{
					instring = instring.Remove(poscomma, 4);
				}
				pos = instring.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				int poscomma = instring.IndexOf(StringTable.Get(26460), pos);
				instring = instring.Remove(pos, poscomma - pos + 1);
				poscomma = instring.IndexOf(StringTable.Get(26573), pos, StringComparison.OrdinalIgnoreCase);
				if (poscomma >= 0)
				{
					instring = instring.Remove(poscomma, 4);
				}
				pos = instring.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108071), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 8);
				pos = instring.IndexOf(StringTable.Get(108071), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108088), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 9);
				pos = instring.IndexOf(StringTable.Get(108088), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26463), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(26463), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26470), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(26470), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26547), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(26547), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26554), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(26554), pos, StringComparison.OrdinalIgnoreCase);
			}
			return instring;
		}

		/// <summary>
		/// Prepares text for the strikeout pass. It removes font and colour pairs and the italic,
		/// bold and underline tags, and leaves strikeout tags in place.
		/// </summary>
		private static string RemoveTagsForStrikeout(string instring)
		{
			int pos = instring.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				int poscomma = instring.IndexOf(StringTable.Get(26460), pos);
				instring = instring.Remove(pos, poscomma - pos + 1);
				poscomma = instring.IndexOf(StringTable.Get(26625), pos, StringComparison.OrdinalIgnoreCase);
				if (poscomma >= 0)
				{
					instring = instring.Remove(poscomma, 4);
				}
				pos = instring.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				int poscomma = instring.IndexOf(StringTable.Get(26460), pos);
				instring = instring.Remove(pos, poscomma - pos + 1);
				poscomma = instring.IndexOf(StringTable.Get(26573), pos, StringComparison.OrdinalIgnoreCase);
				if (poscomma >= 0)
				{
					instring = instring.Remove(poscomma, 4);
				}
				pos = instring.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26531), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(26531), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26538), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(26538), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26463), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(26463), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26470), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(26470), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26547), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(26547), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26554), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(26554), pos, StringComparison.OrdinalIgnoreCase);
			}
			return instring;
		}

		/// <summary>
		/// Prepares text for the underline pass. It removes font and colour pairs and the
		/// strikeout, italic and bold tags, and leaves underline tags in place.
		/// </summary>
		private static string RemoveTagsForUnderline(string instring)
		{
			int pos = instring.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				int poscomma = instring.IndexOf(StringTable.Get(26460), pos);
				instring = instring.Remove(pos, poscomma - pos + 1);
				poscomma = instring.IndexOf(StringTable.Get(26625), pos, StringComparison.OrdinalIgnoreCase);
				if (poscomma >= 0)
				{
					instring = instring.Remove(poscomma, 4);
				}
				pos = instring.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				int poscomma = instring.IndexOf(StringTable.Get(26460), pos);
				instring = instring.Remove(pos, poscomma - pos + 1);
				poscomma = instring.IndexOf(StringTable.Get(26573), pos, StringComparison.OrdinalIgnoreCase);
				if (poscomma >= 0)
				{
					instring = instring.Remove(poscomma, 4);
				}
				pos = instring.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108071), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 8);
				pos = instring.IndexOf(StringTable.Get(108071), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(108088), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 9);
				pos = instring.IndexOf(StringTable.Get(108088), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26531), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(26531), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26538), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(26538), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26463), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 3);
				pos = instring.IndexOf(StringTable.Get(26463), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = instring.IndexOf(StringTable.Get(26470), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				instring = instring.Remove(pos, 4);
				pos = instring.IndexOf(StringTable.Get(26470), pos, StringComparison.OrdinalIgnoreCase);
			}
			return instring;
		}

		/// <summary>
		/// Removes font and colour pairs and the strikeout, italic, bold and underline tags, which
		/// yields the text that AddTextToRTF appends and the text the recorded offsets refer to.
		/// The markers at 52192 and 52128 are left in place.
		/// </summary>
		public static string TextOnly(string temptext)
		{
			int pos = temptext.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				int poscomma = temptext.IndexOf(StringTable.Get(26460), pos);
				// A paired opening tag is removed together with its value up to the terminator.
				// The loop restarts at index 0 after each pair.
				temptext = temptext.Remove(pos, poscomma - pos + 1);
				poscomma = temptext.IndexOf(StringTable.Get(26625), pos, StringComparison.OrdinalIgnoreCase);
				if (poscomma >= 0)
				{
					temptext = temptext.Remove(poscomma, 4);
				}
				pos = temptext.IndexOf(StringTable.Get(108066), 0, StringComparison.OrdinalIgnoreCase);
			}
			pos = temptext.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				int poscomma = temptext.IndexOf(StringTable.Get(26460), pos);
				temptext = temptext.Remove(pos, poscomma - pos + 1);
				poscomma = temptext.IndexOf(StringTable.Get(26573), pos, StringComparison.OrdinalIgnoreCase);
				if (poscomma >= 0)
				{
					temptext = temptext.Remove(poscomma, 4);
				}
				pos = temptext.IndexOf(StringTable.Get(108061), 0, StringComparison.OrdinalIgnoreCase);
			}
			pos = temptext.IndexOf(StringTable.Get(108071), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				temptext = temptext.Remove(pos, 8);
				pos = temptext.IndexOf(StringTable.Get(108071), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = temptext.IndexOf(StringTable.Get(108088), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				temptext = temptext.Remove(pos, 9);
				pos = temptext.IndexOf(StringTable.Get(108088), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = temptext.IndexOf(StringTable.Get(26531), 0, StringComparison.OrdinalIgnoreCase);
			while (pos >= 0)
			{
				temptext = temptext.Remove(pos, 3);
				pos = temptext.IndexOf(StringTable.Get(26531), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = temptext.IndexOf(StringTable.Get(26538), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				temptext = temptext.Remove(pos, 4);
				pos = temptext.IndexOf(StringTable.Get(26538), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = temptext.IndexOf(StringTable.Get(26463), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				temptext = temptext.Remove(pos, 3);
				pos = temptext.IndexOf(StringTable.Get(26463), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = temptext.IndexOf(StringTable.Get(26470), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				temptext = temptext.Remove(pos, 4);
				pos = temptext.IndexOf(StringTable.Get(26470), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = temptext.IndexOf(StringTable.Get(26547), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				temptext = temptext.Remove(pos, 3);
				pos = temptext.IndexOf(StringTable.Get(26547), pos, StringComparison.OrdinalIgnoreCase);
			}
			pos = temptext.IndexOf(StringTable.Get(26554), 0, StringComparison.OrdinalIgnoreCase);
			while (pos > -1)
			{
				temptext = temptext.Remove(pos, 4);
				pos = temptext.IndexOf(StringTable.Get(26554), pos, StringComparison.OrdinalIgnoreCase);
			}
			return temptext;
		}

		/// <summary>
		/// Selects pos plus the length of strText and colours that range. Only the length of
		/// strText matters, not its content.
		/// </summary>
		private static void ApplyColor(ref RichTextBox rtb, int idx, string strText, Color color, int pos)
		{
			rtb.Select(pos, strText.Length);
			rtb.SelectionColor = color;
		}

		/// <summary>
		/// Applies one StyleFormat record to the range starting at pos. A strikeout record centres
		/// the paragraph. A font name with a positive size replaces the font and keeps the current
		/// style, and a size alone keeps the current font name. Otherwise the style bit is toggled
		/// with XOR, so a range made bold twice ends up not bold.
		/// </summary>
		private static void ApplyStyle(ref RichTextBox rtb, int idx, string strText, FontStyle style, int pos, string fontName, double fontSize)
		{
			if (rtb == null)
			{
				return;
			}
			rtb.Select(pos, strText.Length);
			if (style == FontStyle.Strikeout)
			{
				// SelectionAlignment acts on whole paragraphs, so every line the range touches is
				// centred.
				rtb.SelectionAlignment = HorizontalAlignment.Center;
			}
			else if ((fontName != string.Empty) && (fontSize > 0.0))
			{
				try
				{
					rtb.SelectionFont = new Font(fontName, (float)fontSize, rtb.SelectionFont.Style);
				}
				catch (Exception e)
				{
					// Any exception from creating the font is shown in a message box, and the
					// range keeps its previous font.
					MessageBox.Show(e.Message);
				}
			}
			else if ((fontName == string.Empty) && (fontSize > 0.0))
			{
				rtb.SelectionFont = new Font(rtb.SelectionFont.Name, (float)fontSize, rtb.SelectionFont.Style);
			}
			else if (rtb.SelectionFont != null)
			{
				// SelectionFont is null when the selection mixes fonts, so the toggle is skipped
				// for such ranges.
				rtb.SelectionFont = new Font(rtb.SelectionFont, rtb.SelectionFont.Style ^ style);
			}
		}

		/// <summary>
		/// Shows the variable picker and returns the chosen entry's text. It returns an empty
		/// string when the dialog is not confirmed with OK or nothing is selected.
		/// </summary>
		public static string insertVariableToolStripMenuItem(Game TheGame)
		{
			string retstring = string.Empty;
			InsertVariableFrm ivf = new InsertVariableFrm();
			PopulateComboWithVariablesForText(ivf.lbVariables, TheGame);
			// The fixed entries are each inserted at index 0 ahead of the generated list, so they
			// appear in reverse order: the one at 12973 ends up first, and the one at 12535 sits
			// just before the generated entries.
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12535));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12560));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12583));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12604));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12633));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12648));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12671));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12698));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12719));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12762));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12775));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12798));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12821));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12840));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12863));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12882));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12909));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12942));
			ivf.lbVariables.Items.Insert(0, StringTable.Get(12973));
			if (ivf.ShowDialog() == DialogResult.OK)
			{
				if (ivf.lbVariables.SelectedItem != null)
				{
					retstring = ivf.lbVariables.SelectedItem.ToString();
				}
			}
			ivf.Dispose();
			return (retstring);
		}

		public static void PopulateComboWithVariablesForText(ListBox cb, Game TheGame)
		{
			// Clears cb first, so calling this again rebuilds the list rather than adding
			// duplicates.
			cb.Items.Clear();

			List<string> TempList = new List<string>();
			for (int counter = 0; counter < TheGame.VariableList.Count; counter++)
			{
				GameVariable gv = (GameVariable)TheGame.VariableList[counter];
				// Array variables get one entry per element index. When an element is itself an
				// ArrayList, the entry also carries its last valid index. Example: element 2
				// holding a four-item ArrayList gives an entry containing 2 and 3.
				if ((gv.vartype == GameVariable.VarType.VT_DATETIMEARRAY) || (gv.vartype == GameVariable.VarType.VT_NUMBERARRAY) || (gv.vartype == GameVariable.VarType.VT_STRINGARRAY))
				{
					for (int xcoord = 0; xcoord < gv.VarArray.Count; xcoord++)
					{
						if (gv.VarArray[xcoord] is ArrayList)
						{
							TempList.Add(StringTable.Get(26446) + gv.varname + StringTable.Get(6006) + xcoord.ToString() + StringTable.Get(6009) + (((ArrayList)gv.VarArray[xcoord]).Count - 1).ToString() + StringTable.Get(26455));
						}
						else
						{
							TempList.Add(StringTable.Get(26446) + gv.varname + StringTable.Get(6006) + xcoord.ToString() + StringTable.Get(26455));
						}
					}
				}
				else
				{
					// Non-array variables get a single entry built from the name and the
					// terminator at 26460.
					TempList.Add(StringTable.Get(26446) + gv.varname + StringTable.Get(26460));
				}
			}
			// Each group is sorted on its own and then appended, so entries from different groups
			// are never interleaved and the groups keep this fixed order.
			TempList.Sort();
			foreach (string temp in TempList)
			{
				int i = cb.Items.Add(temp);
			}
			TempList.Clear();

			// A second scan adds one whole-array entry, with its own prefix, for each array
			// variable.
			for (int counter = 0; counter < TheGame.VariableList.Count; counter++)
			{
				GameVariable gv = (GameVariable)TheGame.VariableList[counter];
				if ((gv.vartype == GameVariable.VarType.VT_DATETIMEARRAY) || (gv.vartype == GameVariable.VarType.VT_NUMBERARRAY) || (gv.vartype == GameVariable.VarType.VT_STRINGARRAY))
				{
					TempList.Add(StringTable.Get(108107) + gv.varname + StringTable.Get(26460));
				}
			}
			TempList.Sort();
			foreach (string temp in TempList)
			{
				int i = cb.Items.Add(temp);
			}
			TempList.Clear();

			// Only rooms that have custom properties contribute entries.
			foreach (Room r in TheGame.RoomList)
			{
				if (r.CustomProperties.Count > 0)
				{
					// The count includes r itself, so a value above 1 means another room shares
					// the name. The nested scan makes this quadratic in the number of rooms.
					int numoccurrences = 0;
					foreach (Room rm in TheGame.RoomList)
					{
						if (rm.Name == r.Name) { numoccurrences++; }
					}
					if (numoccurrences > 1)
					{
						foreach (CustomProperty cp in r.CustomProperties)
						{
							// When the name is shared, UniqueID is put in front of it so that
							// entries for same-named rooms can be told apart.
							TempList.Add(StringTable.Get(108120) + r.UniqueID.ToString() + StringTable.Get(6006) + r.Name + StringTable.Get(108131) + cp.Name + StringTable.Get(26460));
						}
					}
					else
					{
						foreach (CustomProperty cp in r.CustomProperties)
						{
							TempList.Add(StringTable.Get(108120) + r.Name + StringTable.Get(5740) + cp.Name + StringTable.Get(26460));
						}
					}
				}
			}
			TempList.Sort();
			foreach (string temp in TempList)
			{
				int i = cb.Items.Add(temp);
			}
			TempList.Clear();
			// Player properties need no owner name, only the property name.
			foreach (CustomProperty cp in TheGame.ThePlayer.CustomProperties)
			{
				TempList.Add(StringTable.Get(108136) + cp.Name + StringTable.Get(26460));
			}
			TempList.Sort();
			foreach (string temp in TempList)
			{
				int i = cb.Items.Add(temp);
			}
			TempList.Clear();
			// Objects follow the same rule as rooms: a shared name adds UniqueIdentifier to each
			// entry.
			foreach (GameObject o in TheGame.ObjectList)
			{
				if (o.CustomProperties.Count > 0)
				{
					int numoccurrences = 0;
					foreach (GameObject ob in TheGame.ObjectList)
					{
						if (ob.name == o.name) { numoccurrences++; }
					}
					if (numoccurrences > 1)
					{
						foreach (CustomProperty cp in o.CustomProperties)
						{
							TempList.Add(StringTable.Get(108147) + o.UniqueIdentifier.ToString() + StringTable.Get(6006) + o.name + StringTable.Get(108158) + cp.Name + StringTable.Get(26460));
						}
					}
					else
					{
						foreach (CustomProperty cp in o.CustomProperties)
						{
							TempList.Add(StringTable.Get(108147) + o.name + StringTable.Get(108167) + cp.Name + StringTable.Get(26460));
						}
					}
				}
			}
			TempList.Sort();
			foreach (string temp in TempList)
			{
				int i = cb.Items.Add(temp);
			}
			TempList.Clear();
			// Characters, variables and timers are listed by name only, with no check for
			// duplicate names.
			foreach (Character c in TheGame.CharacterList)
			{
				if (c.CustomProperties.Count > 0)
				{
					foreach (CustomProperty cp in c.CustomProperties)
					{
						TempList.Add(StringTable.Get(108174) + c.Charname + StringTable.Get(108167) + cp.Name + StringTable.Get(26460));
					}
				}
			}
			TempList.Sort();
			foreach (string temp in TempList)
			{
				int i = cb.Items.Add(temp);
			}
			TempList.Clear();
			foreach (GameVariable gv in TheGame.VariableList)
			{
				if (gv.CustomProperties.Count > 0)
				{
					foreach (CustomProperty cp in gv.CustomProperties)
					{
						TempList.Add(StringTable.Get(108185) + gv.varname + StringTable.Get(108167) + cp.Name + StringTable.Get(26460));
					}
				}
			}
			TempList.Sort();
			foreach (string temp in TempList)
			{
				int i = cb.Items.Add(temp);
			}
			TempList.Clear();
			foreach (Timer timer in TheGame.TimerList)
			{
				if (timer.CustomProperties.Count > 0)
				{
					foreach (CustomProperty cp in timer.CustomProperties)
					{
						TempList.Add(StringTable.Get(108196) + timer.Name + StringTable.Get(108167) + cp.Name + StringTable.Get(26460));
					}
				}
			}
			TempList.Sort();
			foreach (string temp in TempList)
			{
				int i = cb.Items.Add(temp);
			}
			TempList.Clear();

		}
	}
}
