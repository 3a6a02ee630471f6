/*
 * Lays out and draws a map of game rooms. When the control loads, GenerateAllMapRooms walks exits
 * depth-first from the player's starting room through PlaceExitRooms. Each newly reached room
 * is placed 120 units from the room it was reached from, and AdjustAdjacentRoomCords pushes rooms
 * aside when that slot is taken. A room reached through an In, Out, Up or Down exit that no group
 * holds yet starts its own RoomGroup, so RoomGroups holds "Main" first and then one group per such
 * entry. Load then shifts each group so its smallest coordinates become zero and lists the group
 * names, and both painting and combo selection find the chosen group by name and draw it with
 * DrawExits.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.Design;

namespace Rags
{
    /// <summary>
    /// TheGame must be assigned before the Load event, because the layout is built only once, at
    /// load; with no game, RoomGroups stays empty.
    /// </summary>
    public sealed class MapCntrl :System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.Label label1;
        public Game TheGame;
        /// <summary>
        /// Eight-point serif font for room names, built in the constructor from myFontFamily.
        /// </summary>
        Font CurrentFont;
        /// <summary>
        /// Red pen used for both the room boxes and the connecting lines.
        /// </summary>
        Pen MyPen = new Pen(Brushes.Red);
        FontFamily myFontFamily = new FontFamily(System.Drawing.Text.GenericFontFamilies.Serif);
        SolidBrush myBrush = new SolidBrush(Color.Red);
        /// <summary>
        /// RoomGroup entries in creation order, with the Main group at index 0 when a game is set.
        /// Groups are matched to the combo box by MapGroupName, so two groups with the same name
        /// resolve to the first one.
        /// </summary>
        private ArrayList RoomGroups = new ArrayList();

        public MapCntrl()
        {
            InitializeComponent();
            CurrentFont = new Font(myFontFamily,8);
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
                MyPen.Dispose();
                myBrush.Dispose();
                CurrentFont.Dispose();
                myFontFamily.Dispose();
            }
            base.Dispose( disposing );
        }
               

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(3, 49);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(347, 208);
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            // 
            // comboBox1
            // 
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new System.Drawing.Point(3, 22);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new System.Drawing.Size(191, 21);
            this.comboBox1.TabIndex = 1;
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Map Groups";
            // 
            // MapCntrl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.comboBox1);
            this.Controls.Add(this.panel1);
            this.Name = "MapCntrl";
            this.Size = new System.Drawing.Size(356, 260);
            this.Load += new System.EventHandler(this.MapCntrl_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Builds every group, then shifts its coordinates so nothing is drawn at negative
        /// positions. Example: a group with minx -240 and miny -120 has 240 added to every X and
        /// 120 to every Y, so its leftmost room sits at X 0 and maxx grows by 240.
        /// </summary>
        private void MapCntrl_Load(object sender, EventArgs e)
        {
            // The panel starts empty and is resized to the selected group when that group is
            // drawn.
            panel1.Width = 0;
            panel1.Height = 0;
            GenerateAllMapRooms();
            comboBox1.Items.Clear();

            foreach (RoomGroup MapRoomGroup in RoomGroups)
            {
                if (MapRoomGroup != null)
                {
                    MapRoomGroup.OrigStart.X += MapRoomGroup.minx * -1;
                    MapRoomGroup.OrigStart.Y += MapRoomGroup.miny * -1;
                    MapRoomGroup.maxx = MapRoomGroup.maxx + (MapRoomGroup.minx * -1);
                    MapRoomGroup.maxy = MapRoomGroup.maxy + (MapRoomGroup.miny * -1);

                    foreach (RoomData rd in MapRoomGroup.DrawRooms)
                    {
                        rd.pos.X += MapRoomGroup.minx * -1;
                        rd.pos.Y += MapRoomGroup.miny * -1;
                    }
                }

                // Combo items follow RoomGroups order, so index 0 selects the Main group.
                comboBox1.Items.Add(MapRoomGroup.MapGroupName);
            }

            if (comboBox1.Items.Count > 0)
            {
                // Setting the index raises SelectedIndexChanged, which draws the first group.
                comboBox1.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Redraws the selected group whenever the panel repaints, finding it by comparing each
        /// group name with the selected combo item.
        /// </summary>
        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.Clear(panel1.BackColor);

            RoomGroup CurrentGroup = null;
            foreach (RoomGroup TestRG in RoomGroups)
            {
                if (TestRG.MapGroupName == comboBox1.SelectedItem.ToString())
                {
                    CurrentGroup = TestRG;
                    break;
                }
            }

            if (CurrentGroup != null)
            {
                if (panel1.Width != CurrentGroup.maxx)
                {
                    // Sizes the panel to the group's far edge plus a 20-unit margin. Because Load
                    // shifted the coordinates to start at zero, maxx and maxy are the full width
                    // and height.
                    panel1.Width = CurrentGroup.maxx + 20;
                }

                if (panel1.Height != CurrentGroup.maxy)
                {
                    panel1.Height = CurrentGroup.maxy + 20;
                }

                // Resets the flag that CreateRoomLabel sets while drawing; DrawExits itself picks
                // rooms by DrawThisRoom.
                foreach (RoomData rd in CurrentGroup.DrawRooms)
                {
                    rd.DrawnAlready = false;
                }

                DrawExits(e.Graphics, CurrentGroup);
            }
        }

        /// <summary>
        /// Starts the Main group at the player's starting room. Further groups are added to
        /// RoomGroups during this call, as PlaceExitRooms finds In, Out, Up and Down
        /// destinations.
        /// </summary>
        private void GenerateAllMapRooms()
        {
            if (TheGame != null)
            {
                Room StartingRoom = TheGame.ThePlayer.StartingRoom;
                RoomGroup tmpGroup = new RoomGroup("Main");

                // The group is added before it is filled, so IsUnmapped can already see its
                // rooms while the walk runs.
                RoomGroups.Add(tmpGroup);
                CreateMapGroup(StartingRoom, tmpGroup);
            }
        }

        /// <summary>
        /// Places inStart at the origin of TheGroup and lays out everything reachable from it. The
        /// null Graphics makes CreateRoomLabel only mark the room as visited, so nothing is drawn
        /// during layout.
        /// </summary>
        private void CreateMapGroup(Room inStart, RoomGroup TheGroup)
        {
            RoomData rd = new RoomData(new Point(0, 0), inStart);

            int t = TheGroup.DrawRooms.Add(rd);
            // The starting box's far edges count in the bounds too, so a group of one room is
            // drawn whole.
            TheGroup.maxx = 100;
            TheGroup.maxy = 100;

            rd.DrawThisRoom = true;

            CreateRoomLabel(null, rd);
            PlaceExitRooms(null, rd, TheGroup);
        }

        /// <summary>
        /// Searches one group in order for the entry whose room has the same UniqueID, and returns
        /// null when the room is not in this group.
        /// </summary>
        private RoomData GetRoomByUID(Room inRoom, RoomGroup TheGroup)
        {
            RoomData Result = null;

            foreach (RoomData rd in TheGroup.DrawRooms)
            {
                if (inRoom.UniqueID == rd.TheRoom.UniqueID)
                {
                    Result = rd;
                    break;
                }
            }

            return (Result);
        }

        /// <summary>
        /// Draws each room flagged DrawThisRoom, plus one line per exit whose destination is in the
        /// same group and is also flagged. Lines join facing points of the 100 by 100 boxes. For a
        /// North exit from a room at (0,120) to one at (0,0), the line runs from the top middle
        /// (50,120) to the bottom middle (50,100). Diagonals join corners, and In, Out, Up and Down
        /// exits match no case, so they draw nothing.
        /// </summary>
        private void DrawExits(System.Drawing.Graphics e, RoomGroup TheGroup)
        {
            if (TheGame != null)
            {
                foreach (RoomData rd in TheGroup.DrawRooms)
                {
                    if (rd.DrawThisRoom == true)
                    {
                        CreateRoomLabel(e, rd);

                        foreach (Exit tmpex in rd.TheRoom.Exits)
                        {
                            RoomData destRD = null;

                            if (!string.IsNullOrEmpty(tmpex.DestinationRoom))
                            {
                                // Destination IDs are stored as GUID strings and are resolved
                                // through the game before the group lookup.
                                destRD = GetRoomByUID(TheGame.GetRoomByID(new Guid(tmpex.DestinationRoom)), TheGroup);
                            }

                            if ((tmpex.DestinationRoom != null) && (destRD != null))
                            {
                                if (destRD.DrawThisRoom)
                                {
                                    switch (tmpex.Direction)
                                    {

                                        case Exit.Directions.North:
                                            e.DrawLine(MyPen, new Point(rd.pos.X + 50, rd.pos.Y), new Point(destRD.pos.X + 50, destRD.pos.Y + 100));
                                            break;

                                        case Exit.Directions.South:
                                            e.DrawLine(MyPen, new Point(rd.pos.X + 50, rd.pos.Y + 100), new Point(destRD.pos.X + 50, destRD.pos.Y));
                                            break;

                                        case Exit.Directions.East:
                                            e.DrawLine(MyPen, new Point(rd.pos.X + 100, rd.pos.Y + 50), new Point(destRD.pos.X, destRD.pos.Y + 50));
                                            break;

                                        case Exit.Directions.West:
                                            e.DrawLine(MyPen, new Point(rd.pos.X, rd.pos.Y + 50), new Point(destRD.pos.X + 100, destRD.pos.Y + 50));
                                            break;

                                        case Exit.Directions.NorthWest:
                                            e.DrawLine(MyPen, new Point(rd.pos.X, rd.pos.Y), new Point(destRD.pos.X + 100, destRD.pos.Y + 100));
                                            break;

                                        case Exit.Directions.NorthEast:
                                            e.DrawLine(MyPen, new Point(rd.pos.X + 100, rd.pos.Y), new Point(destRD.pos.X, destRD.pos.Y + 100));
                                            break;

                                        case Exit.Directions.SouthWest:
                                            e.DrawLine(MyPen, new Point(rd.pos.X, rd.pos.Y + 100), new Point(destRD.pos.X + 100, destRD.pos.Y));
                                            break;

                                        case Exit.Directions.SouthEast:
                                            e.DrawLine(MyPen, new Point(rd.pos.X + 100, rd.pos.Y + 100), new Point(destRD.pos.X, destRD.pos.Y));
                                            break;
                                    }
                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lays out rooms depth-first and recursively. For each exit it finds or creates the
        /// destination entry. If that room has not been visited yet, it places it one grid step
        /// away, recurses into it and widens the group bounds. The grid step is 120: a 100-unit box
        /// plus a 20-unit gap.
        /// </summary>
        private void PlaceExitRooms(Graphics e, RoomData rd, RoomGroup TheGroup)
        {
            Point ExitLoc = new Point();
            foreach (Exit tmpex in rd.TheRoom.Exits)
            {
                RoomData destRD = null;

                // Exits with no destination are skipped.
                if (string.IsNullOrEmpty(tmpex.DestinationRoom))
                {
                    continue;
                }

                destRD = GetRoomByUID(TheGame.GetRoomByID(new Guid(tmpex.DestinationRoom)), TheGroup);

                // A destination not yet in this group joins it when the exit is a compass
                // direction; its real position is set further down.
                if ((destRD == null) && (tmpex.Direction != Exit.Directions.In) && (tmpex.Direction != Exit.Directions.Out) && (tmpex.Direction != Exit.Directions.Up) && (tmpex.Direction != Exit.Directions.Down))
                {
                    destRD = new RoomData(new Point(0, 0), TheGame.GetRoomByID(new Guid(tmpex.DestinationRoom)));
                    TheGroup.DrawRooms.Add(destRD);
                }
                else
                    if (destRD == null && ((IsUnmapped(TheGame.GetRoomByID(new Guid(tmpex.DestinationRoom)))) == true))
                {
                    // Reached only when the destination is missing from this group and the exit is
                    // In, Out, Up or Down. If no group holds the room yet, it starts a new group
                    // named after the direction and room, for example "Up: Attic". That group is
                    // laid out recursively before this loop goes on, and destRD stays null, so
                    // this group gets no line to it.
                    RoomGroup TmpGroup;
                    TmpGroup = new RoomGroup(tmpex.Direction.ToString() + ": " + TheGame.GetRoomByID(new Guid(tmpex.DestinationRoom)).Name);
                    int k = this.RoomGroups.Add(TmpGroup);

                    CreateMapGroup(TheGame.GetRoomByID(new Guid(tmpex.DestinationRoom)), TmpGroup);

                }
                // DrawnAlready marks rooms already placed in this walk, which stops the recursion
                // from coming back to them through return exits.
                if ((destRD != null) && (destRD.DrawnAlready == false))
                {
                    switch (tmpex.Direction)
                    {
                        case Exit.Directions.North:
                            // Example: from a room at (0,0) the North slot is (0,-120). If another
                            // room already sits there, AdjustAdjacentRoomCords first moves it, and
                            // everything above it, up by another 120.
                            ExitLoc = new Point(rd.pos.X, rd.pos.Y - 120);
                            AdjustAdjacentRoomCords(ExitLoc, Exit.Directions.North, TheGroup);
                            break;

                        case Exit.Directions.South:
                            ExitLoc = new Point(rd.pos.X, rd.pos.Y + 120);
                            AdjustAdjacentRoomCords(ExitLoc, Exit.Directions.South, TheGroup);
                            break;

                        case Exit.Directions.West:
                            ExitLoc = new Point(rd.pos.X - 120, rd.pos.Y);
                            AdjustAdjacentRoomCords(ExitLoc, Exit.Directions.West, TheGroup);
                            break;

                        case Exit.Directions.East:
                            ExitLoc = new Point(rd.pos.X + 120, rd.pos.Y);
                            AdjustAdjacentRoomCords(ExitLoc, Exit.Directions.East, TheGroup);
                            break;

                        case Exit.Directions.NorthEast:
                            ExitLoc = new Point(rd.pos.X + 120, rd.pos.Y - 120);
                            AdjustAdjacentRoomCords(ExitLoc, Exit.Directions.NorthEast, TheGroup);
                            break;

                        case Exit.Directions.NorthWest:
                            ExitLoc = new Point(rd.pos.X - 120, rd.pos.Y - 120);
                            AdjustAdjacentRoomCords(ExitLoc, Exit.Directions.NorthWest, TheGroup);
                            break;

                        case Exit.Directions.SouthEast:
                            ExitLoc = new Point(rd.pos.X + 120, rd.pos.Y + 120);
                            AdjustAdjacentRoomCords(ExitLoc, Exit.Directions.SouthEast, TheGroup);
                            break;

                        case Exit.Directions.SouthWest:
                            ExitLoc = new Point(rd.pos.X - 120, rd.pos.Y + 120);
                            AdjustAdjacentRoomCords(ExitLoc, Exit.Directions.SouthWest, TheGroup);
                            break;
                    }

                    // Set after the shift, so the new room lands exactly on the freed slot even if
                    // the shift moved its placeholder.
                    destRD.pos = ExitLoc;
                    destRD.DrawThisRoom = true;
                    CreateRoomLabel(e, destRD);

                    // The recursion comes before the bounds update, so this room's position is
                    // recorded only after its whole subtree has been placed.
                    PlaceExitRooms(e, destRD, TheGroup);

                    // maxx and maxy track the far edges of boxes (position plus 100), while minx
                    // and miny track top-left corners, which Load later shifts to zero.
                    if (destRD.pos.X + 100 > TheGroup.maxx)
                    {
                        TheGroup.maxx = destRD.pos.X + 100;
                    }

                    if (destRD.pos.Y + 100 > TheGroup.maxy)
                    {
                        TheGroup.maxy = destRD.pos.Y + 100;
                    }

                    if (destRD.pos.X < TheGroup.minx)
                    {
                        TheGroup.minx = destRD.pos.X;
                    }

                    if (destRD.pos.Y < TheGroup.miny)
                    {
                        TheGroup.miny = destRD.pos.Y;
                    }
                }
            }
        }

        /// <summary>
        /// With a Graphics, draws the room as a 100 by 100 box with its name 25 units below the top
        /// edge; with null, it only records the room as visited. Both layout and drawing rely on it
        /// to set DrawnAlready.
        /// </summary>
        private void CreateRoomLabel(Graphics e, RoomData tmprm)
        {
            if (e != null)
            {
                e.DrawRectangle(MyPen, new Rectangle(tmprm.pos.X, tmprm.pos.Y, 100, 100));

                e.DrawString(tmprm.TheRoom.Name, CurrentFont, myBrush, tmprm.pos.X, tmprm.pos.Y + 25);
            }

            tmprm.DrawnAlready = true;
        }

        /// <summary>
        /// When RoomPos is already taken, opens the slot by moving every room on that side of it,
        /// the occupant included, one grid step further in the exit direction. Example: for North
        /// into an occupied (0,-120), every room with Y at or below -120 moves to Y minus 120. The
        /// occupant goes to (0,-240) and rooms south of the slot stay put. Diagonal exits shift
        /// both axes. The group's bounds grow to take in each placed room that moves.
        /// </summary>
        private void AdjustAdjacentRoomCords(Point RoomPos, Exit.Directions RoomExitDirection, RoomGroup TheGroup)
        {
            bool FoundSame = false;

            //determine if position specified is occupied

            foreach (RoomData rd in TheGroup.DrawRooms)
            {
                // Only an exact match on the top-left corner counts as taken; a room that partly
                // overlaps the slot does not.
                if (rd.pos == RoomPos)
                {
                    FoundSame = true;
                    break;
                }
            }

            if (FoundSame)
            {
                bool UpdateNorth, UpdateSouth, UpdateWest, UpdateEast;

                UpdateNorth = false;
                UpdateSouth = false;
                UpdateWest = false;
                UpdateEast = false;

                switch (RoomExitDirection)
                {
                    case Exit.Directions.North:
                        UpdateNorth = true;
                        break;

                    case Exit.Directions.South:
                        UpdateSouth = true;
                        break;

                    case Exit.Directions.East:
                        UpdateEast = true;
                        break;

                    case Exit.Directions.West:
                        UpdateWest = true;
                        break;

                    case Exit.Directions.NorthWest:
                        UpdateWest = true;
                        UpdateNorth = true;
                        break;

                    case Exit.Directions.NorthEast:
                        UpdateEast = true;
                        UpdateNorth = true;
                        break;
                    case Exit.Directions.SouthWest:
                        UpdateWest = true;
                        UpdateSouth = true;
                        break;

                    case Exit.Directions.SouthEast:
                        UpdateEast = true;
                        UpdateSouth = true;
                        break;
                }

                foreach (RoomData rd in TheGroup.DrawRooms)
                {
                    if (UpdateNorth)
                    {
                        if (rd.pos.Y <= RoomPos.Y)
                        {
                            rd.pos.Y = rd.pos.Y - 120;
                        }

                    }

                    if (UpdateSouth)
                    {
                        if (rd.pos.Y >= RoomPos.Y)
                        {
                            rd.pos.Y = rd.pos.Y + 120;
                        }
                    }

                    if (UpdateWest)
                    {
                        if (rd.pos.X <= RoomPos.X)
                        {
                            rd.pos.X = rd.pos.X - 120;
                        }
                    }
                    if (UpdateEast)
                    {
                        if (rd.pos.X >= RoomPos.X)
                        {
                            rd.pos.X = rd.pos.X + 120;
                        }
                    }

                    // A placed room may now lie past the bounds already recorded for it.
                    if (rd.DrawThisRoom)
                    {
                        TheGroup.minx = Math.Min(TheGroup.minx, rd.pos.X);
                        TheGroup.miny = Math.Min(TheGroup.miny, rd.pos.Y);
                        TheGroup.maxx = Math.Max(TheGroup.maxx, rd.pos.X + 100);
                        TheGroup.maxy = Math.Max(TheGroup.maxy, rd.pos.Y + 100);
                    }

                }
            }
        }

        /// <summary>
        /// Draws the newly selected group straight onto the panel through its own Graphics, using
        /// the same lookup, sizing and flag reset as panel1_Paint.
        /// </summary>
        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            Graphics g = panel1.CreateGraphics();
            g.Clear(panel1.BackColor);

            RoomGroup CurrentGroup = null;
            foreach (RoomGroup TestRG in RoomGroups)
            {
                if (TestRG.MapGroupName == comboBox1.SelectedItem.ToString())
                {
                    CurrentGroup = TestRG;
                    break;
                }
            }

            if (CurrentGroup != null)
            {
                if (panel1.Width != CurrentGroup.maxx)
                {
                    panel1.Width = CurrentGroup.maxx + 20;
                }

                if (panel1.Height != CurrentGroup.maxy)
                {
                    panel1.Height = CurrentGroup.maxy + 20;
                }

                foreach (RoomData rd in CurrentGroup.DrawRooms)
                {
                    rd.DrawnAlready = false;
                }

                DrawExits(g, CurrentGroup);
            }
            g.Dispose();
        }

        /// <summary>
        /// Searches every group by UniqueID. Returns false as soon as any group holds TestRoom and
        /// true only when none does; PlaceExitRooms starts a new group only on true.
        /// </summary>
        private bool IsUnmapped(Room TestRoom)
        {
            foreach (RoomGroup TmpGroup in RoomGroups)
            {
                foreach (RoomData rd in TmpGroup.DrawRooms)
                {
                    if (rd.TheRoom.UniqueID == TestRoom.UniqueID)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
    }
}
