/*
 * Rebuilds a command's tree label once its editing ends. OnCommandEdited collapses the edit panel
 * and takes the Command stored in the selected node's Tag. It then runs
 * refreshAction and, if a node is still selected, sets that node's text from
 * GetCommandText. GetCommandText starts from the name of the command type and appends up to three
 * target parts and a shortened text. Each target is resolved through lookups on
 * CurrentGame.
 */
using System;
using System.Windows.Forms;

namespace Rags
{
    public sealed partial class ActionControl : UserControl
    {
        private void OnCommandEdited(object sender, EventArgs e)
        {
            // Panel2Collapsed is the SplitContainer property that hides the second panel, so this
            // runs before the label is touched.
            this.splitContainer6.Panel2Collapsed = true;
            // The command is read before refreshAction runs, so the label is
            // built from the node that was selected when editing ended. A Tag that is not a
            // Command gives null, and GetCommandText then returns an empty string.
            Command command = this.tvActionsConditions.SelectedNode.Tag as Command;
            this.refreshAction();
            TreeNode selectedNode = this.tvActionsConditions.SelectedNode;
            // If refreshAction leaves no node selected, the label update is
            // skipped.
            if (selectedNode == null)
            {
                return;
            }
            this.tvActionsConditions.SelectedNode.Text = GetCommandText(command);
        }

        /// <summary>
        /// Builds the label by appending, in fixed order, part 2, part 3, part 4 and then the text.
        /// A part equal to string.Empty adds nothing, so a command with only a type gets just its
        /// type name.
        /// </summary>
        private string GetCommandText(Command command)
        {
            string str = string.Empty;
            if (command != null)
            {
                str = Command.GetCommandName(command.cmdtype);
                if (command.CommandPart2 != string.Empty)
                {
                    // The part is first treated as a Guid. The three special guids are checked
                    // before any lookup. Next comes a room with that ID, and last an object found
                    // by the guid's string form. GetRoomByID is called a second time to read the
                    // name.
                    try
                    {
                        Guid guid = new Guid(command.CommandPart2);
                        if (guid == Room.CurrentRoomGuid)
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a11);
                        }
                        else if (guid == Room.VoidRoomGuid)
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a30);
                        }
                        else if (guid == GameObject.SelfObjectGuid)
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a41);
                        }
                        else if (this.CurrentGame.GetRoomByID(guid) != null)
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a56) + this.CurrentGame.GetRoomByID(guid).Name;
                        }
                        else
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a56) + this.CurrentGame.GetObjectByName(guid.ToString()).name;
                        }
                    }
                    catch
                    {
                        // Any exception in the try falls back to appending the raw part after the
                        // same string used for named targets. One case is the FormatException
                        // raised by new Guid when the part is plain text such as "Kitchen".
                        str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a56) + command.CommandPart2;
                    }
                }
                // Parts 3 and 4 append the same strings as each other. These differ from part 2's
                // strings except in the self-object case, which uses the same call in all three
                // parts.
                if (command.CommandPart3 != string.Empty)
                {
                    try
                    {
                        Guid guid2 = new Guid(command.CommandPart3);
                        if (guid2 == Room.CurrentRoomGuid)
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a5b);
                        }
                        else if (guid2 == Room.VoidRoomGuid)
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a7a);
                        }
                        else if (guid2 == GameObject.SelfObjectGuid)
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a41);
                        }
                        else if (this.CurrentGame.GetRoomByID(guid2) != null)
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a8b) + this.CurrentGame.GetRoomByID(guid2).Name;
                        }
                        else
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a8b) + this.CurrentGame.GetObjectByName(guid2.ToString()).name;
                        }
                    }
                    catch
                    {
                        str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a8b) + command.CommandPart3;
                    }
                }
                if (command.CommandPart4 != string.Empty)
                {
                    try
                    {
                        Guid guid3 = new Guid(command.CommandPart4);
                        if (guid3 == Room.CurrentRoomGuid)
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a5b);
                        }
                        else if (guid3 == Room.VoidRoomGuid)
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a7a);
                        }
                        else if (guid3 == GameObject.SelfObjectGuid)
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a41);
                        }
                        else if (this.CurrentGame.GetRoomByID(guid3) != null)
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a8b) + this.CurrentGame.GetRoomByID(guid3).Name;
                        }
                        else
                        {
                            str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a8b) + this.CurrentGame.GetObjectByName(guid3.ToString()).name;
                        }
                    }
                    catch
                    {
                        str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a8b) + command.CommandPart4;
                    }
                }
                // Only text longer than 20 characters is cut, and it then gets an extra trailing
                // string. A 25-character text keeps its first 20 characters plus that string,
                // while a text of exactly 20 characters is added whole without it.
                if (command.CommandText != string.Empty)
                {
                    if (command.CommandText.Length > 20)
                    {
                        str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a8b) + command.CommandText.Substring(0, 20) + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a90);
                    }
                    else
                    {
                        str = str + A.cad404c1fb42ece56868c101a14679d0a.cd2153e78b9a71234f45fec6fab6c38be(0x0a8b) + command.CommandText;
                    }
                }
            }
            // For a null command this is still the empty string it started as.
            return str;
        }
    }
}
