/*
 * Handles user input for the action editor panel. Key presses in the actions/conditions tree are
 * mapped to paste, copy, cut, delete, undo, hotkey assignment and numbered clipboard slots, each
 * routed through DelSomething with objPageType, BeforeChangeAction (the undo snapshot), PasteFromClipboard or methods on
 * CurrentGame. Selection and combo changes resize tvCommands and show or hide the string-table controls.
 * Text edits write straight into the Action or Command held in the selected tree node's Tag.
 * Clicks on operand fields open a modal RagsEditor bound to the sending control, and the
 * SharpSpell misspelling menu swaps in suggestions at the range recorded in currentMisspelling.
 */
using System;
using System.Windows.Forms;
using System.Data;
using TachyonLabs.SharpSpell;
using TachyonLabs.SharpSpell.UI;


namespace Rags
{
	/// <summary>
	/// Summary description for Action Insert/Edit Control.
	/// </summary>
	public sealed partial class ActionControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// KeyData holds the key plus every modifier, so each branch matches one exact chord:
		/// Ctrl+Shift+3 never matches the Ctrl+3 branch. Only the first matching branch runs, and
		/// keys matching no branch are ignored.
		/// </summary>
		private void tvActionsConditions_KeyDown(object o, KeyEventArgs e)
		{
			if(e.KeyData == (Keys.Control | Keys.V))
			{
				// Paste needs no selection for an action; it takes the undo snapshot and then pastes what
				// the clipboard holds with PasteFromClipboard.
				BeforeChangeAction();
				PasteFromClipboard();
			}
			else if (e.KeyData == (Keys.Control | Keys.Z))
			{
				Undo();
			}
			else if (e.KeyData == (Keys.Control | Keys.C))
			{	// ctrl+c copy the selected node on TACO window
				// With no selection nothing is copied. A node whose Tag is not a Command,
				// Condition or Action fails all three tests and is ignored.
				if(tvActionsConditions.SelectedNode == null)
					return;
				// The Tag's type picks the key sent to DelSomething along with objPageType; for
				// example, a Condition node sends "CopyCondition".
				if (tvActionsConditions.SelectedNode.Tag is Command)
				{
					DelSomething(objPageType,"CopyCommand");
				}
				else if (tvActionsConditions.SelectedNode.Tag is Condition)
				{
					DelSomething(objPageType,"CopyCondition");
				}
				else if (tvActionsConditions.SelectedNode.Tag is Action)
				{
					DelSomething(objPageType,"CopyAction");
				}
			}
			else if (e.KeyData == (Keys.Control | Keys.X))
			{
				// ctrl+x copy, plus delete the selected node on TACO window
				if(tvActionsConditions.SelectedNode == null)
					return;
				// Cut runs BeforeChangeAction first and then sends the Copy key before the plain key, so
				// DelSomething is asked to copy the node before it is asked to remove it.
				BeforeChangeAction();
				if (tvActionsConditions.SelectedNode.Tag is Command)
				{
					DelSomething(objPageType,"CopyCommand");
					DelSomething(objPageType,"Command");
				}
				else if (tvActionsConditions.SelectedNode.Tag is Condition)
				{
					DelSomething(objPageType,"CopyCondition");
					DelSomething(objPageType,"Condition");
				}
				else if (tvActionsConditions.SelectedNode.Tag is Action)
				{
					DelSomething(objPageType,"CopyAction");
					DelSomething(objPageType,"Action"); 
				}
			}
			else if (e.KeyData == Keys.Delete)
			{
				if(tvActionsConditions.SelectedNode == null)
					return;
				// Delete also returns early on a null Tag; such a Tag would fail every type test
				// below anyway.
				if(tvActionsConditions.SelectedNode.Tag == null)
					return;
				BeforeChangeAction();
				if (tvActionsConditions.SelectedNode.Tag is Command)
				{
					DelSomething(objPageType,"Command");
				}
				else if (tvActionsConditions.SelectedNode.Tag is Condition)
				{
					DelSomething(objPageType,"Condition");
				}
				else if (tvActionsConditions.SelectedNode.Tag is Action)
				{
					DelSomething(objPageType,"Action");
				}
			}
			else if (e.KeyData == (Keys.Control | Keys.Shift | Keys.D0))
			{
				if(tvActionsConditions.SelectedNode == null)
					return;
				if(tvActionsConditions.SelectedNode.Tag == null)
					return;
				// Ctrl+Shift+digit hands the selected node's Tag to CurrentGame.AssignHotKey, using the
				// digit as the slot; for example, Ctrl+Shift+3 assigns slot 3. A missing selection
				// or Tag leaves hotkeys unchanged.
				CurrentGame.AssignHotKey(0, tvActionsConditions.SelectedNode.Tag);
			}
			else if (e.KeyData == (Keys.Control | Keys.Shift | Keys.D1))
			{
				if(tvActionsConditions.SelectedNode == null)
					return;
				if(tvActionsConditions.SelectedNode.Tag == null)
					return;
				CurrentGame.AssignHotKey(1, tvActionsConditions.SelectedNode.Tag);
			}
			else if (e.KeyData == (Keys.Control | Keys.Shift | Keys.D2))
			{
				if (tvActionsConditions.SelectedNode == null)
					return;
				if(tvActionsConditions.SelectedNode.Tag == null)
					return;
				CurrentGame.AssignHotKey(2, tvActionsConditions.SelectedNode.Tag);
			}	
			else if (e.KeyData == (Keys.Control | Keys.Shift | Keys.D3))
			{
				if(tvActionsConditions.SelectedNode == null)
					return;
				if(tvActionsConditions.SelectedNode.Tag == null)
					return;
				CurrentGame.AssignHotKey(3, tvActionsConditions.SelectedNode.Tag);
			}
			else if (e.KeyData == (Keys.Control | Keys.Shift | Keys.D4))
			{
				if(tvActionsConditions.SelectedNode == null)
					return;
				if(tvActionsConditions.SelectedNode.Tag == null)
					return;
				CurrentGame.AssignHotKey(4, tvActionsConditions.SelectedNode.Tag);
			}
			else if (e.KeyData == (Keys.Control | Keys.Shift | Keys.D5))
			{
				if(tvActionsConditions.SelectedNode == null)
					return;
				if(tvActionsConditions.SelectedNode.Tag == null)
					return;
				CurrentGame.AssignHotKey(5, tvActionsConditions.SelectedNode.Tag);
			}
			else if (e.KeyData == (Keys.Control | Keys.Shift | Keys.D6))
			{
				if(tvActionsConditions.SelectedNode == null)
					return;
				if(tvActionsConditions.SelectedNode.Tag == null)
					return;
				CurrentGame.AssignHotKey(6, tvActionsConditions.SelectedNode.Tag);
			}
			else if (e.KeyData == (Keys.Control | Keys.Shift | Keys.D7))
			{
				if(tvActionsConditions.SelectedNode == null)
					return;
				if(tvActionsConditions.SelectedNode.Tag == null)
					return;
				CurrentGame.AssignHotKey(7, tvActionsConditions.SelectedNode.Tag);
			}
			else if	(e.KeyData == (Keys.Control | Keys.Shift | Keys.D8))
			{
				if(tvActionsConditions.SelectedNode == null)
					return;
				if(tvActionsConditions.SelectedNode.Tag == null)
					return;
				CurrentGame.AssignHotKey(8, tvActionsConditions.SelectedNode.Tag);
			}
			else if (e.KeyData == (Keys.Control | Keys.Shift | Keys.D9))
			{
				if(tvActionsConditions.SelectedNode == null)
					return;
				if(tvActionsConditions.SelectedNode.Tag == null)
					return;
				CurrentGame.AssignHotKey(9, tvActionsConditions.SelectedNode.Tag);
			}
			else if (e.KeyData == (Keys.Control | Keys.D0))
			{
				// Ctrl+digit asks CurrentGame.SetClipboardData for that slot. The snapshot and the paste
				// refresh run only when it returns true, so a failed slot leaves the tree exactly
				// as it was.
				bool success = CurrentGame.SetClipboardData(0);
				if(success ==false)
					return; // don't delete those nodes!
				BeforeChangeAction();
				PasteFromClipboard();
			}
			else if (e.KeyData == (Keys.Control | Keys.D1))
			{	
				bool success = CurrentGame.SetClipboardData(1);
				if(success ==false)
					return; // don't delete those nodes!
				BeforeChangeAction();
				PasteFromClipboard();
			}
			else if (e.KeyData == (Keys.Control | Keys.D2))
			{	
				bool success = CurrentGame.SetClipboardData(2);
				if(success ==false)
					return; // don't delete those nodes!
				BeforeChangeAction();
				PasteFromClipboard();
			}
			else if (e.KeyData == (Keys.Control | Keys.D3))
			{	
				bool success = CurrentGame.SetClipboardData(3);
				if(success ==false)
					return; // don't delete those nodes!
				BeforeChangeAction();
				PasteFromClipboard();
			}
			else if (e.KeyData == (Keys.Control | Keys.D4))
			{	
				bool success = CurrentGame.SetClipboardData(4);
				if(success ==false)
					return; // don't delete those nodes!
				BeforeChangeAction();
				PasteFromClipboard();
			}
			else if (e.KeyData == (Keys.Control | Keys.D5))
			{	
				bool success = CurrentGame.SetClipboardData(5);
				if(success ==false)
					return; // don't delete those nodes!
				BeforeChangeAction();
				PasteFromClipboard();
			}
			else if (e.KeyData == (Keys.Control | Keys.D6))
			{
				bool success = CurrentGame.SetClipboardData(6);
				if(success ==false)
					return; // don't delete those nodes!
				BeforeChangeAction();
				PasteFromClipboard();
			}
			else if (e.KeyData == (Keys.Control | Keys.D7))
			{	
				bool success = CurrentGame.SetClipboardData(7);
				if(success ==false)
					return; // don't delete those nodes!
				BeforeChangeAction();
				PasteFromClipboard();
			}
			else if (e.KeyData == (Keys.Control | Keys.D8))
			{	
				bool success = CurrentGame.SetClipboardData(8);
				if(success ==false)
					return; // don't delete those nodes!
				BeforeChangeAction();
				PasteFromClipboard();
			}
			else if (e.KeyData == (Keys.Control | Keys.D9))
			{

				// Slot 9 follows the same rule as slots 0 to 8.
				bool success = CurrentGame.SetClipboardData(9);
				if(success ==false)
					return; // don't delete those nodes!
				BeforeChangeAction();
				PasteFromClipboard();
			}
		}

		/// <summary>
		/// Selecting in tvCommands enlarges tvCommands to 190 pixels high, 10 pixels narrower than
		/// groupBox1. Choosing a command type shrinks it back to 69 pixels and the combo's width.
		/// </summary>
		private void tvCommands_AfterSelect(object sender, System.EventArgs e)
		{
			tvCommands.Height=190;
			tvCommands.Width=groupBox1.Width-10;
		}

		private void cbCommandType_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			tvCommands.Height=69;
			tvCommands.Width=cbCommandStep1.Width;
		}

		private void tvCommands_LayoutChoices(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			// tvCommands nodes carry a Command.CommandType in Tag. Any other Tag, including null,
			// makes the unboxing cast throw, so the node is treated as CT_UNINITIALIZED and the
			// layout is left alone.
			if(tvCommands.SelectedNode != null)
			{
				Command.CommandType commandType = Command.CommandType.CT_UNINITIALIZED;
				try
				{
					commandType = (Command.CommandType) tvCommands.SelectedNode.Tag;
				}
				catch(Exception)
				{
					commandType = Command.CommandType.CT_UNINITIALIZED;
				}
				if(commandType != Command.CommandType.CT_UNINITIALIZED)
				{
					tvCommands.Height=69;
					tvCommands.Width=cbCommandStep1.Width;
					switch (commandType)
					{
						// Only CT_SETSTRINGTABLE opens the second split panel and shows the
						// string-table list with its add, delete and save buttons. Every other
						// type collapses the panel and hides them.
						case Command.CommandType.CT_SETSTRINGTABLE :
							splitContainer6.Panel2Collapsed = false;
							label4.Visible = true;
							listBox1.Visible = true;
							buttonDelSelected.Visible = true;
							buttonAddNewItem.Visible = true;
							btSaveStringTable.Visible = true;
							break;
						default:
							splitContainer6.Panel2Collapsed = true;
							label4.Visible = false;
							listBox1.Visible = false;
							buttonDelSelected.Visible = false;
							buttonAddNewItem.Visible = false;
							btSaveStringTable.Visible = false;
							break;
					}
					// Making the parent the top node keeps the chosen command and its siblings in
					// view once the tree shrinks to 69 pixels.
					tvCommands.TopNode = tvCommands.SelectedNode.Parent;
				}
			}
		}

		private void tvActionsConditions_AfterLabelEdit(object sender, EventArgs e)
		{
		
		}

		private void btHelp_Click(object sender, EventArgs e)
		{
			// Opens a modal HelpFrm titled with the step-one combo text and filled from
			// Command.GetCommandHelpText, using the selected item's ctindex. ShowDialog does not
			// dispose the form on close, so Dispose is called explicitly.
			HelpFrm help = new HelpFrm();
			help.lblTitle.Text = cbCommandStep1.Text;
			help.rtText.AppendText(Command.GetCommandHelpText(((CommandConditionComboItem)cbCommandStep1.SelectedItem).ctindex));
			help.ShowDialog();
			help.Dispose();

		}

		private void textBox7_TextChanged(object sender, EventArgs e)
		{
		}

		private void txCustomChoicePopupTitle_TextChanged(object sender, EventArgs e)
		{
			// Title edits go straight into the selected Action on every keystroke. When the node
			// holds anything else, the text is not stored.
			Action a = tvActionsConditions.SelectedNode.Tag as Action;
			if(a !=null)
			{
				a.CustomChoiceTitle = txCustomChoicePopupTitle.Text;
			}
		}

		private void OpenRagsEditor_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Shared by text boxes and combo boxes: the sender is passed by ref to a modal
			// RagsEditor together with CurrentGame. Any other sender type opens nothing.
			TextBox tb = sender as TextBox;
			ComboBox comboBox = sender as ComboBox;	
			Form editor = null;
			if(tb != null)
			{
				editor = new RagsEditor(ref tb, CurrentGame);
				
			}
			else if(comboBox !=null)
			{
				editor = new RagsEditor(ref comboBox, CurrentGame);
				
			}
			if(editor !=null)
			{
				editor.ShowDialog();
				editor.Dispose();
			}
		}

		private void OpenRagsEditor_KeyDown(object sender, EventArgs e)
		{
			// Whenever it is raised, this opens the same RagsEditor as OpenRagsEditor_MouseDoubleClick.
			TextBox tb = sender as TextBox;
			ComboBox comboBox = sender as ComboBox;	
			RagsEditor editor = null;
			if(tb != null)
			{
				editor = new RagsEditor(ref tb, CurrentGame);
				
			}
			else if(comboBox !=null)
			{
				editor = new RagsEditor(ref comboBox, CurrentGame);
				
			}
			if(editor !=null)
			{
				editor.ShowDialog();
				editor.Dispose();
			}
		}

		private void Operand_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void ComboFirstOperand_Click(object sender, System.EventArgs e)
		{
			// Detects double clicks by hand. A click on the remembered combo within the system
			// double-click time opens RagsEditor; a click on a different combo only remembers it.
			// For example, with a 500 ms setting, clicks 300 ms apart open the editor and clicks
			// 600 ms apart do not.
			ComboBox currentComboBox = sender as ComboBox;
			if(cbLastClicked==currentComboBox)
			{
				TimeSpan myTimeSpan = DateTime.Now - dtLastComboClick;
				TimeSpan myDoubleClickSpan = TimeSpan.FromMilliseconds( SystemInformation.DoubleClickTime ) ;
				if (myTimeSpan.TotalMilliseconds  <= myDoubleClickSpan.TotalMilliseconds)
				{
					// Double Click!
					RagsEditor caller = new RagsEditor(ref currentComboBox, CurrentGame);
					if(caller !=null)
					{
						caller.ShowDialog();
						caller.Dispose();
					}
				}
			}
			else
				// Single Click
				cbLastClicked = currentComboBox;
			// dtLastComboClick is updated on every click, so the interval is always measured from the
			// previous click on any combo.
			dtLastComboClick = DateTime.Now;
		}

		private void rbEpisodic_CheckedChanged(object sender, System.EventArgs e)
		{
			// Episodic mode disables the actions group, listBox2, the title box and three buttons.
			// In this file only rbSteps_CheckedChanged turns any of them back on, and only the
			// group and the title box.
			if(radioButton1.Checked)
			{
				groupActions.Enabled = false;
				listBox2.Enabled = false;
				txCustomChoicePopupTitle.Enabled = false;
				button16.Enabled = false;
				button14.Enabled = false;
				button13.Enabled = false;
			}
		}

		private void rbSteps_CheckedChanged(object sender, System.EventArgs e)
		{
			RadioButton r = (RadioButton)sender;
			// Steps mode enables the actions group and the title box but keeps listBox2 and the
			// three buttons disabled; unchecking changes nothing.
			if(r != null && r.Checked)
			{
				groupActions.Enabled = true;
				listBox2.Enabled = false;
				txCustomChoicePopupTitle.Enabled = true;
				button16.Enabled = false;
				button14.Enabled = false;
				button13.Enabled = false;
			}
		}

		private void SharpSpellLive1_DisplayMenu(object sender, DisplayMenuEventArgs e)
		{
			//ссылка на слово с ошибкой
			currentMisspelling = e.Word;
			//контрол на который наложили SharpSpell
			SharpSpellLive editor = sender as SharpSpellLive;
			//Создание пустого контекстного меню
			ContextMenu mnu=new ContextMenu();
			//спросить у словаря варианты для слова с ошибкой
			//получаем коллекцию возможных вариантов (есть различные методы)
			SuggestionCollection list = new SuggestionCollection(e.Dictionary, e.Word.Value);

			// Each suggestion becomes a menu item whose Tag holds the spell-checked control, so
			// suggest knows which box to edit.
			foreach(Suggestion s in list)
			{
				MenuItem item=mnu.MenuItems.Add(s.Value, new EventHandler(this.suggest)) ;
				item.Tag = editor.TextBox;
				//при выборе одного из вариантов,
				// этот вариант вставится вместо слова с ошибкой
			}

			// Add custom options to the bottom of the list
			mnu.MenuItems.Add("-");
			mnu.MenuItems.Add("Add To Dictionary", new EventHandler(AddToDictionary));
			mnu.MenuItems.Add("Ignore All", new EventHandler(IgnoreWord));

			// The menu opens at the mouse position reported by SharpSpell, over the checked text
			// box.
			mnu.Show(editor.TextBox, e.MousePosition);
		}

		private void suggest(object sender, EventArgs e)
		{
			//выбранный пользователем вариант
			MenuItem item = sender as MenuItem;
			//выбранный вариант
			string suggestion = item.Text;
			//попытка получить контрол источника
			TextBox sourceTb =item.Tag as TextBox;
			// The control may be either box type, depending on what SharpSpell reports. The
			// replacement range comes from the most recent DisplayMenu: a word at index 12 with
			// length 5 selects characters 12 to 16 before the suggestion overwrites them.
			RichTextBox sourceRtb =item.Tag as RichTextBox;
			if(sourceTb !=null)
			{
				//Заменяем неправильное слово правильным
				sourceTb.Select(currentMisspelling.Index, currentMisspelling.Value.Length);
				sourceTb.SelectedText = suggestion;
			}
			else if(sourceRtb!=null)
			{
				//Заменяем неправильное слово правильным
				sourceRtb.Select(currentMisspelling.Index, currentMisspelling.Value.Length);
				sourceRtb.SelectedText = suggestion;
			}
		}

		private void AddToDictionary(object sender, EventArgs e)
		{
		}

		private void IgnoreWord(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Edits the engine-wide overlay data from GetSelectedAction() and needs no tree
		/// selection. btAdvancedOverlay_Click edits the selected Command's EnhInputData instead;
		/// both pass CurrentGame by ref.
		/// </summary>
		private void buttonAdvancedOverlay_Click(object sender, EventArgs e)
		{
			// no node selection
			AdvancedOverlayFrm f = new AdvancedOverlayFrm(ref GetSelectedAction().EnhInputData, ref CurrentGame);
			f.ShowDialog();
		}

		private void btAdvancedOverlay_Click(object sender, EventArgs e)
		{
			// Only a Command node opens the dialog; other tags, or no selection, leave all overlay
			// data untouched.
			if(tvActionsConditions.SelectedNode == null)
				return;
			Command c = tvActionsConditions.SelectedNode.Tag as Command;
			if(c != null)
			{
				AdvancedOverlayFrm f = new AdvancedOverlayFrm(ref c.EnhInputData, ref CurrentGame);
				f.ShowDialog();
			}
		}

		private void tbOverrideName_TextChanged(object sender, EventArgs e)
		{
			// The override name is written into the selected Action's overridename on every text
			// change; non-Action nodes ignore it.
			Action a =  tvActionsConditions.SelectedNode.Tag as Action;
			if(a!=null)
			{
				a.overridename = tbOverrideName.Text;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on explicit disposal, while the base call runs
			// in both cases so the control's own cleanup always happens.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

	}
}
