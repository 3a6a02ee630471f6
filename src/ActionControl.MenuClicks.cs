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
		private void QuickMenuItem_Click(object e, EventArgs g)
		{
			ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)e;
			// Template entries carry a QuickMenuItem in Tag and plain entries do not, so this test
			// picks the branch.
			bool flag = toolStripMenuItem.Tag is QuickMenuItem;
			if (flag)
			{
				// Called before any action is added, the same as at the start of the plain branch.
				this.BeforeChangeAction();
				QuickMenuItem quickMenuItem = toolStripMenuItem.Tag as QuickMenuItem;
				foreach (Action action in quickMenuItem.Actions)
				{
					bool bOverwrite = quickMenuItem.bOverwrite;
					if (bOverwrite)
					{
						ArrayList arrayList = this.FindActionList();
						int num = 0;
						// Only the first action with a matching name is removed, because the loop
						// breaks right after it, so a second duplicate stays. Names compare with
						// case-sensitive string equality, so "Open" does not replace "open".
						while (num < arrayList.Count)
						{
							bool flag3 = action.name == ((Action)arrayList[num]).name;
							if (flag3)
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
					bool flag4 = this.checkCondScriptNameSame(this.objPageType, action.name);
					if (flag4)
					{
						// The action is placed on the clipboard in the editor's action format and
						// read back. The later steps work on the read-back object, and whatever
						// the clipboard held before is replaced.
						Clipboard.SetDataObject(new DataObject(ActionControl.ActionFormat.Name, action));
						IDataObject dataObject = Clipboard.GetDataObject();
						Action action2 = dataObject.GetData(ActionControl.ActionFormat.Name) as Action;
						// If the read-back is not an Action, nothing is added and no message is
						// shown.
						bool flag5 = action2 != null;
						if (flag5)
						{
							int num2 = 0;
							while (num2 < action2.PassCommands.Count)
							{
								// A list entry may be a Command or a Condition, so both casts are
								// tried and each non-null result goes to its own helper.
								Command command = action2.PassCommands[num2] as Command;
								Condition condition = action2.PassCommands[num2] as Condition;
								bool flag6 = command != null;
								if (flag6)
								{
									this.ReconcileCommand(ref command);
								}
								bool flag7 = condition != null;
								if (flag7)
								{
									this.ReconcileCondition(ref condition);
								}
								num2++;
							}
							for (int i = 0; i < action2.FailCommands.Count; i++)
							{
								Command command = action2.FailCommands[i] as Command;
								Condition condition = action2.FailCommands[i] as Condition;
								bool flag8 = command != null;
								if (flag8)
								{
									this.ReconcileCommand(ref command);
								}
								bool flag9 = condition != null;
								if (flag9)
								{
									this.ReconcileCondition(ref condition);
								}
							}
							// Top-level conditions are cast directly, so an entry of any other
							// type here throws InvalidCastException.
							for (int j = 0; j < action2.Conditions.Count; j++)
							{
								Condition condition2 = (Condition)action2.Conditions[j];
								this.ReconcileCondition(ref condition2);
							}
							this.FindActionList().Add(action2);
							this.createActionNode(action2, -1, false);
							bool flag10 = this.objPageType == ActionControl.PageType.Passive;
							if (flag10)
							{
								GameObject objectByName = this.CurrentGame.GetObjectByName(this.strObjName);
								bool flag11 = objectByName != null;
								if (flag11)
								{
									string text = string.Empty;
									// Each trait is set only when the template needs it and the
									// object lacks it, so a trait that is already on adds no text.
									// For example, a template needing carryable and openable, used
									// on an object that is already openable, sets only carryable
									// and adds one text fragment.
									bool flag12 = quickMenuItem.bCarryable && !objectByName.bCarryable;
									if (flag12)
									{
										objectByName.bCarryable = true;
										string text2 = text;
										text = text2 + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7393);
									}
									bool flag13 = quickMenuItem.bContainer && !objectByName.bContainer;
									if (flag13)
									{
										objectByName.bContainer = true;
										string text3 = text;
										text = text3 + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7486);
									}
									bool flag14 = quickMenuItem.bEnterable && !objectByName.bEnterable;
									if (flag14)
									{
										objectByName.bEnterable = true;
										string text4 = text;
										text = text4 + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7579);
									}
									bool flag15 = quickMenuItem.bLockable && !objectByName.bLockable;
									if (flag15)
									{
										objectByName.bLockable = true;
										string text5 = text;
										text = text5 + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7672);
									}
									bool flag16 = quickMenuItem.bOpenable && !objectByName.bOpenable;
									if (flag16)
									{
										objectByName.bOpenable = true;
										string text6 = text;
										text = text6 + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7763);
									}
									bool flag17 = quickMenuItem.bReadable && !objectByName.bReadable;
									if (flag17)
									{
										objectByName.bReadable = true;
										string text7 = text;
										text = text7 + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7854);
									}
									bool flag18 = quickMenuItem.bWearable && !objectByName.bWearable;
									if (flag18)
									{
										objectByName.bWearable = true;
										string text8 = text;
										text = text8 + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(7945);
									}
									// The dialog appears at most once per added action, and only
									// when at least one trait was switched on.
									bool flag19 = text != string.Empty;
									if (flag19)
									{
										MessageBox.Show(text, A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(8036));
									}
								}
							}
						}
					}
					else
					{
						DialogResult dialogResult = MessageBox.Show(A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(8073) + action.name + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(8142));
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
