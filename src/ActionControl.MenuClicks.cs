/*
 * Handles clicks on the action editor's menu entries. A template entry walks its preset actions.
 * With overwrite set, the first same-named action in the current list is removed first. Each
 * action that passes the name check is read back through the clipboard, has its pass commands,
 * fail commands and conditions handed to the per-item helpers, and is then appended and shown. On
 * the passive page, traits the template needs are switched on for the named object and listed in
 * one dialog. Any other entry adds a single action named by its text.
 */
using System;
using System.Collections;
using System.Windows.Forms;
namespace Rags
{
	public sealed partial class ActionControl : UserControl
	{
		private void QuickMenuItem_Click(object sender, EventArgs e)
		{
			ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;
			// Template entries carry a QuickMenuItem in Tag and plain entries do not, so this test
			// picks the branch.
			if (toolStripMenuItem.Tag is QuickMenuItem)
			{
				// Called before any action is added, the same as at the start of the plain branch.
				this.BeforeChangeAction();
				QuickMenuItem quickMenuItem = toolStripMenuItem.Tag as QuickMenuItem;
				foreach (Action action in quickMenuItem.Actions)
				{
					if (quickMenuItem.bOverwrite)
					{
						ArrayList arrayList = this.FindActionList();
						int num = 0;
						// Only the first action with a matching name is removed, because the loop
						// breaks right after it, so a second duplicate stays. Names compare with
						// case-sensitive string equality, so "Open" does not replace "open".
						while (num < arrayList.Count)
						{
							if (action.name == ((Action)arrayList[num]).name)
							{
								arrayList.RemoveAt(num);
								this.RefreshActions();
								break;
							}
							num++;
						}
					}
					// An action that fails this check for the current page is not added; the else
					// branch shows a message with its name instead.
					if (this.checkCondScriptNameSame(this.objPageType, action.name))
					{
						// The action is placed on the clipboard in the editor's action format and
						// read back. The later steps work on the read-back object, and whatever
						// the clipboard held before is replaced.
						Clipboard.SetDataObject(new DataObject(ActionControl.ActionFormat.Name, action));
						IDataObject dataObject = Clipboard.GetDataObject();
						Action readBack = dataObject.GetData(ActionControl.ActionFormat.Name) as Action;
						// If the read-back is not an Action, nothing is added and no message is
						// shown.
						if (readBack != null)
						{
							int num2 = 0;
							while (num2 < readBack.PassCommands.Count)
							{
								// A list entry may be a Command or a Condition, so both casts are
								// tried and each non-null result goes to its own helper.
								Command command = readBack.PassCommands[num2] as Command;
								Condition condition = readBack.PassCommands[num2] as Condition;
								if (command != null)
								{
									this.ReconcileCommand(ref command);
								}
								if (condition != null)
								{
									this.ReconcileCondition(ref condition);
								}
								num2++;
							}
							for (int i = 0; i < readBack.FailCommands.Count; i++)
							{
								Command command = readBack.FailCommands[i] as Command;
								Condition condition = readBack.FailCommands[i] as Condition;
								if (command != null)
								{
									this.ReconcileCommand(ref command);
								}
								if (condition != null)
								{
									this.ReconcileCondition(ref condition);
								}
							}
							// Top-level conditions are cast directly, so an entry of any other
							// type here throws InvalidCastException.
							for (int j = 0; j < readBack.Conditions.Count; j++)
							{
								Condition condition2 = (Condition)readBack.Conditions[j];
								this.ReconcileCondition(ref condition2);
							}
							this.FindActionList().Add(readBack);
							this.createActionNode(readBack, -1, false);
							if (this.objPageType == ActionControl.PageType.Passive)
							{
								GameObject objectByName = this.CurrentGame.GetObjectByName(this.strObjName);
								if (objectByName != null)
								{
									string text = string.Empty;
									// Each trait is set only when the template needs it and the
									// object lacks it, so a trait that is already on adds no text.
									// For example, a template needing carryable and openable, used
									// on an object that is already openable, sets only carryable
									// and adds one text fragment.
									if (quickMenuItem.bCarryable && !objectByName.bCarryable)
									{
										objectByName.bCarryable = true;
										text += A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7393);
									}
									if (quickMenuItem.bContainer && !objectByName.bContainer)
									{
										objectByName.bContainer = true;
										text += A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7486);
									}
									if (quickMenuItem.bEnterable && !objectByName.bEnterable)
									{
										objectByName.bEnterable = true;
										text += A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7579);
									}
									if (quickMenuItem.bLockable && !objectByName.bLockable)
									{
										objectByName.bLockable = true;
										text += A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7672);
									}
									if (quickMenuItem.bOpenable && !objectByName.bOpenable)
									{
										objectByName.bOpenable = true;
										text += A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7763);
									}
									if (quickMenuItem.bReadable && !objectByName.bReadable)
									{
										objectByName.bReadable = true;
										text += A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7854);
									}
									if (quickMenuItem.bWearable && !objectByName.bWearable)
									{
										objectByName.bWearable = true;
										text += A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7945);
									}
									// The dialog appears at most once per added action, and only
									// when at least one trait was switched on.
									if (text != string.Empty)
									{
										MessageBox.Show(text, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(8036));
									}
								}
							}
						}
					}
					else
					{
						MessageBox.Show(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(8073) + action.name + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(8142));
					}
				}
			}
			else
			{
				this.BeforeChangeAction();
				// Non-template entries pass the current page and the entry's visible text.
				this.RunMenuEntry(this.objPageType, toolStripMenuItem.Text);
			}
		}
	}
}
