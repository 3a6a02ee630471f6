/*
 * Supports editing the scripted actions of game elements: Alt+V splices a picked variable name
 * into a text or combo box at the caret, drags reorder and dialogs rename the custom choices of
 * actions and commands, and clipboard handlers paste commands, conditions or actions. Each drag
 * follows one pattern: MouseDown arms a flag, MouseMove starts a drag carrying a marker string,
 * DragEnter accepts only that marker, and DragDrop moves the selected entry to the drop row.
 * cloneProg stores a copy of a whole action list in alItems, and
 * pasteProg later writes it over the current element. Both choose that element by
 * objPageType and strObjName.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Data;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Rags
{
	public sealed partial class ActionControl : UserControl
	{
		/// <summary>
		/// Shows the variable picker modally and returns the chosen entry's text. It returns
		/// string.Empty when the dialog is cancelled or closed with nothing selected, and callers
		/// treat that as "insert nothing".
		/// </summary>
		public string ChooseVariable()
		{
			string result = string.Empty;

			InsertVariableFrm ivf = new InsertVariableFrm();

			// Populate the combo box with variables

			TextHandlers.PopulateComboWithVariablesForText(ivf.lbVariables, CurrentGame);

			// Insert some built in ones

			ivf.lbVariables.Items.Insert (0, Strings.PLAYERSROOM);
			// Every insert goes to index 0 and pushes earlier entries down, so the built-ins end
			// up above the game variables in reverse order of these calls, with PROGRAMTIME first
			// and PLAYERSROOM last.
			ivf.lbVariables.Items.Insert (0, Strings.PLAYERSINVENTORY);
			ivf.lbVariables.Items.Insert (0, Strings.PLAYERSAUTHOR);
			ivf.lbVariables.Items.Insert (0, Strings.PLAYERSSCORE);
			ivf.lbVariables.Items.Insert (0, Strings.PLAYERSHEALTH);

			ivf.lbVariables.Items.Insert(0, Strings.ROOMSWEATHER);
			ivf.lbVariables.Items.Insert(0, Strings.ROOMSAUTHOR);
			ivf.lbVariables.Items.Insert(0, Strings.ROOMSNAME);
			ivf.lbVariables.Items.Insert(0, Strings.ROOMSID);

			ivf.lbVariables.Items.Insert (0, Strings.OBJECTSWEIGHTLEFT);
			ivf.lbVariables.Items.Insert (0, Strings.OBJECTSVOLUMELEFT);
			ivf.lbVariables.Items.Insert (0, Strings.OBJECTSVISIBLE);
			ivf.lbVariables.Items.Insert (0, Strings.OBJECTSAUTHOR);
			ivf.lbVariables.Items.Insert (0, Strings.OBJECTSNAME);

			ivf.lbVariables.Items.Insert (0, Strings.PROGRAMEND);
			ivf.lbVariables.Items.Insert (0, Strings.PROGRAMAUTHOR);
			ivf.lbVariables.Items.Insert (0, Strings.PROGRAMBUILD);
			ivf.lbVariables.Items.Insert (0, Strings.PROGRAMDATE);
			ivf.lbVariables.Items.Insert (0, Strings.PROGRAMTIME);

			if (ivf.ShowDialog () == DialogResult.OK)
			{
				if (ivf.lbVariables.SelectedItem != null)
				{
					result = ivf.lbVariables.SelectedItem.ToString ();
				}
			}
			ivf.Dispose ();

			return result;
		}

		void lbCommandChoices_Click(object sender, System.EventArgs e)
		{
			// Records the clicked control in objCurrent.
			this.objCurrent = sender;
		}

		void lbCommandChoices_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
		}

		/// <summary>
		/// Alt+V in a text box or combo box prompts for a variable and inserts it at the caret.
		/// Alt+V from any other control still opens the picker but inserts nothing. The boxes hand
		/// on their key-down: under Mono, MainFrm's menu takes the key-up of Alt+V.
		/// </summary>
		void InsertVariable_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Doing InsertVariable command
			if (e.KeyData == (Keys.V | Keys.Alt))
			{
				TextBox tb = sender as TextBox;
				ComboBox cb = sender as ComboBox;

				// The caret is read before the modal dialog opens. For example, with the caret at
				// 5 in "Hello world", the chosen name lands right after "Hello" and the rest of
				// the text follows it.
				int caretPos = 0;

				if (cb != null)
				{
					caretPos = cb.SelectionStart;
				}
				if (tb != null)
				{
					caretPos = tb.SelectionStart;
				}

				string varName = ChooseVariable ();

				if (varName != string.Empty)
				{
					if (tb != null)
					{
						tb.Text = tb.Text.Insert (caretPos, varName);
					}
					else
					{
						if (cb != null)
						{
							cb.Text = cb.Text.Insert (caretPos, varName);
						}
					}
				}
			}
		}

		/// <summary>
		/// Arms the choice drag on a left press only. lbActionChoices_MouseUp disarms it, so a drag
		/// starts only while the left button stays down after a press on this list.
		/// </summary>
		void lbActionChoices_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				bActionChoiceDragArmed = true;
			}
		}

		void lbActionChoices_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				if (bActionChoiceDragArmed)
				{
					if (listBox2.SelectedItems.Count > 0)
					{
						// The payload is only a marker string for lbActionChoices_DragEnter to check;
						// the moved entry itself is read from the list's SelectedIndex at drop
						// time.
						DoDragDrop("enbf7ce007b7c4934b59a6eaeec344bc9", DragDropEffects.All);
					}
				}
			}
		}

		void lbActionChoices_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			bActionChoiceDragArmed = false;
		}

		void lbActionChoices_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			// Only a drag carrying the choices marker gets an effect. Any other data leaves Effect
			// at None, so the list refuses the drop.
			if (e.Data.GetDataPresent(DataFormats.StringFormat))
			{
				string s = (string)e.Data.GetData(DataFormats.StringFormat);

				if (s == "enbf7ce007b7c4934b59a6eaeec344bc9")
				{
					e.Effect = DragDropEffects.All;
				}
			}
		}

		void lbActionChoices_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.StringFormat))
			{
				// Where is it being dropped?
				int index = listBox2.IndexFromPoint(listBox2.PointToClient(new Point(e.X, e.Y)));

				if (index > -1)
				{
					Action currentAction = GetSelectedAction();

					// Remove the items
					int firstItem = listBox2.SelectedIndex;

					string item = currentAction.CustomChoices[firstItem].ToString();

					currentAction.CustomChoices.RemoveAt(firstItem);

					// Insert at new place

					currentAction.CustomChoices.Insert(index, item);

					refreshAction();

				}
			}
		}

		void lbCommandChoices_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				// Same arming pattern as the choice list, but with its own flag so the two drags
				// don't interfere.
				bCommandChoiceDragArmed = true;
			}
		}

		void lbCommandChoices_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Left)
			{
				if (bCommandChoiceDragArmed)
				{
					if (listBox1.SelectedItems.Count > 0)
					{
						// Uses a different marker from the choice list, so lbCommandChoices_DragEnter
						// refuses drags started from the choice list and vice versa.
						DoDragDrop("d48167cbd3aa78f6bf740dea3eb4fe24", DragDropEffects.All);
					}
				}
			}
		}

		void lbCommandChoices_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			bCommandChoiceDragArmed = false;
		}

		void lbCommandChoices_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.StringFormat))
			{
				string s = (string)e.Data.GetData(DataFormats.StringFormat);

				if (s == "d48167cbd3aa78f6bf740dea3eb4fe24")
				{
					e.Effect = DragDropEffects.All;
				}
			}
		}

		void lbCommandChoices_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.StringFormat))
			{
				// Where is it being dropped?
				int index = listBox1.IndexFromPoint(listBox1.PointToClient(new Point(e.X, e.Y)));

				if (index > -1)
				{
					// Reordering applies only when the selected tree node carries a Command; for
					// any other tag the drop does nothing.
					Command currentCommand = tvActionsConditions.SelectedNode.Tag as Command;

					if (currentCommand != null)
					{
						// Remove the items
						int firstItem = listBox1.SelectedIndex;

						string item = currentCommand.CustomChoices[firstItem].ToString();

						currentCommand.CustomChoices.RemoveAt(firstItem);

						// Insert at new place

						currentCommand.CustomChoices.Insert(index, item);

						refreshAction();
					}
				}
			}
		}

		/// <summary>
		/// Replaces the selected custom choice of the selected Command with the name typed in
		/// GetNameFrm, keeping its position. Blank or whitespace-only entries are ignored, while
		/// the stored text keeps any surrounding spaces.
		/// </summary>
		void cmdRenameCommandChoice_Click(object sender, System.EventArgs e)
		{
			// Check an action is selected
			if (listBox1.SelectedIndex != -1)
			{
				int index = listBox1.SelectedIndex;

				GetNameFrm gn = new GetNameFrm("Rename Action", ref CurrentGame);
				gn.txtEntry.Text = listBox1.SelectedItem.ToString();
					
				if (gn.ShowDialog () == DialogResult.OK)
				{
					if (gn.txtEntry.Text.Trim() != string.Empty)
					{
						Command currentCommand = tvActionsConditions.SelectedNode.Tag as Command;

						if (currentCommand != null)
						{
							// Removing and then inserting at the same index acts as an in-place
							// replace.
							currentCommand.CustomChoices.RemoveAt(index);
							currentCommand.CustomChoices.Insert(index, gn.txtEntry.Text);
						}

						// Runs even when the node holds no Command, so the display is redrawn
						// without any change.
						refreshAction();
					}
				}
				gn.Dispose ();
			}
		}

		/// <summary>
		/// Same rename flow as cmdRenameCommandChoice_Click, applied to the Action on the selected tree
		/// node.
		/// </summary>
		void cmdRenameActionChoice_Click(object sender, System.EventArgs e)
		{
			if (listBox2.SelectedIndex != -1)
			{
				int index = listBox2.SelectedIndex;

				GetNameFrm gn = new GetNameFrm("Rename Action", ref CurrentGame);
				gn.txtEntry.Text = listBox2.SelectedItem.ToString();
					
				if (gn.ShowDialog () == DialogResult.OK)
				{
					if (gn.txtEntry.Text.Trim() != string.Empty)
					{
						Action currentAction = tvActionsConditions.SelectedNode.Tag as Action;

						if (currentAction != null)
						{
							currentAction.CustomChoices.RemoveAt(index);
							currentAction.CustomChoices.Insert(index, gn.txtEntry.Text);
						}

						refreshAction();
					}
				}
				gn.Dispose ();
			}
		}

		/// <summary>
		/// Walks up from the selected node to the nearest node whose text is "conditions" or
		/// "commands", stopping at the root. It returns true only when that node is "conditions",
		/// so a node under "commands", or one with neither ancestor, gives false. It needs a
		/// selected node.
		/// </summary>
		bool isItemAConditionOrCommand()
		{
			bool result = false;

			TreeNode tn = tvActionsConditions.SelectedNode;

			string text = tn.Text;

			while (text != "conditions" && text != "commands" && tn.Parent != null)
			{
				tn = tn.Parent;
				text = tn.Text;
			}

			if (text == "conditions")
			{
				result = true;
			}

			return result;
		}

		/// <summary>
		/// Returns the selected node itself if its text is "conditions" or "commands", otherwise
		/// its nearest such ancestor, or the tree root when none matches.
		/// </summary>
		TreeNode getParentProgRoot()
		{
			TreeNode result = tvActionsConditions.SelectedNode;
			string text = result.Text;

			while (result.Parent != null)
			{
				if (text == "conditions" || text == "commands")
				{
					break;
				}

				result = result.Parent;
				text = result.Text;
			}

			return result;
		}

		/// <summary>
		/// Checks the clipboard for a Command, then a Condition, then an Action. It hands the first
		/// match to appendCommandToTree with a mode string of "paste", "cpaste" or "apaste", and
		/// ignores clipboard data of none of these types.
		/// </summary>
		void PasteFromClipboard()
		{
			IDataObject d = Clipboard.GetDataObject();

			if (d.GetData(CommandFormat.Name) is Command)
			{
				appendCommandToTree(objPageType, "paste");
				return;
			}
			if (d.GetData(ConditionFormat.Name) is Condition)
			{
				appendCommandToTree(objPageType, "cpaste");
				return;
			}
			if (d.GetData(ActionFormat.Name) is Action)
			{
				appendCommandToTree(objPageType, "apaste");
			}
		}

		/// <summary>
		/// Copies the Actions list of the element selected by objPageType
		/// into alItems. For rooms, strObjName
		/// must parse as a Guid; for the other kinds it is used as a name.
		/// </summary>
		private void cloneProg()
		{
			// Get the data
			System.IO.MemoryStream mStream = new System.IO.MemoryStream();
			BinaryFormatter bFormatter = new BinaryFormatter();

			switch (objPageType)
			{
				case PageType.objects:
					{
						GameObject selectedObject = CurrentGame.GetObjectByName(strObjName);

						if (selectedObject != null)
						{
							bFormatter.Serialize(mStream, selectedObject.Actions);
						}
						break;
					}
				case PageType.player:
					{
						bFormatter.Serialize(mStream, CurrentGame.ThePlayer.Actions);
						break;
					}
				case PageType.room:
					{
						Room selectedRoom = CurrentGame.GetRoomByID(new Guid(strObjName));

						if (selectedRoom != null)
						{
							bFormatter.Serialize(mStream, selectedRoom.Actions);
						}
						break;
					}
				case PageType.characters:
					{
						Character selectedPlayerCharacter = CurrentGame.GetCharacterByName(strObjName);

						if (selectedPlayerCharacter != null)
						{
							bFormatter.Serialize(mStream, selectedPlayerCharacter.Actions);
						}
						break;
					}
				case PageType.timers:
					{
						Timer selectedTimer = CurrentGame.GetTimerByName(strObjName);

						if (selectedTimer != null)
						{
							bFormatter.Serialize(mStream, selectedTimer.Actions);
						}
						break;
					}
				case PageType.quickcommand:
					{
						QuickMenuItem selectedMenuItem = CurrentGame.GetMenuItemByID(strObjName);

						if (selectedMenuItem != null)
						{
							bFormatter.Serialize(mStream, selectedMenuItem.Actions);
						}
						break;
					}
			}

			// Write it to the clipboard
			mStream.Seek (0, SeekOrigin.Begin);
			// Serializing and then deserializing the list builds a new object graph, so later
			// edits to the source element don't change the stored copy. When no element was found
			// nothing was written, and nothing is stored for pasteProg.
			alItems = mStream.Length > 0 ? (ArrayList)bFormatter.Deserialize(mStream) : null;
		}

		void pasteProg()
		{
			if (alItems != null)
			{
				System.IO.MemoryStream mStream = new System.IO.MemoryStream();
				BinaryFormatter bFormatter = new BinaryFormatter();

				// Serializes the stored list again so each paste deserializes a fresh copy. The
				// target never shares objects with the stored list, and the same copy can be
				// pasted into several elements.
				bFormatter.Serialize(mStream, alItems);
				mStream.Seek (0, SeekOrigin.Begin);

				switch (objPageType)
				{
					case PageType.objects:
						{
							GameObject selectedObject = CurrentGame.GetObjectByName(strObjName);

							if (selectedObject != null)
							{
								// The pasted list replaces the element's whole Actions list rather
								// than adding to it.
								selectedObject.Actions = (ArrayList)bFormatter.Deserialize(mStream);
							}
							break;
						}
					case PageType.player:
						{
							CurrentGame.ThePlayer.Actions = (ArrayList)bFormatter.Deserialize(mStream);
							break;
						}
					case PageType.room:
						{
							Room selectedRoom = CurrentGame.GetRoomByID(new Guid(strObjName));

							if (selectedRoom != null)
							{
								selectedRoom.Actions = (ArrayList)bFormatter.Deserialize(mStream);
							}
							break;
						}
					case PageType.characters:
						{
							Character selectedPlayerCharacter = CurrentGame.GetCharacterByName(strObjName);

							if (selectedPlayerCharacter != null)
							{
								selectedPlayerCharacter.Actions = (ArrayList)bFormatter.Deserialize(mStream);
							}
							break;
						}
					case PageType.timers:
						{
							Timer selectedTimer = CurrentGame.GetTimerByName(strObjName);

							if (selectedTimer != null)
							{
								selectedTimer.Actions = (ArrayList)bFormatter.Deserialize(mStream);
							}
							break;
						}
					case PageType.quickcommand:
						{
							QuickMenuItem selectedMenuItem = CurrentGame.GetMenuItemByID(strObjName);

							if (selectedMenuItem != null)
							{
								selectedMenuItem.Actions = (ArrayList)bFormatter.Deserialize(mStream);
							}
							break;
						}
				}

				// Runs after every paste attempt, even when no matching element was found.
				RefreshActions();
			}
		}
	}
}
