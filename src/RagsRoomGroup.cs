/*
 * RoomData pairs a Room with a map position and two drawing flags. RoomGroup collects RoomData
 * entries under a map group name, and stores a start point and min and max coordinates that all
 * begin at zero.
 */
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
namespace Rags
{
    public sealed class RoomData
    {
        public Room TheRoom;
        public bool DrawnAlready;
        public bool DrawThisRoom;
        public Point pos = new Point();
        public RoomData(Point curpoint, Room temproom)
        {
            this.TheRoom = temproom;
            this.pos = curpoint;
        }
    }
    public sealed class RoomGroup
    {
        public string MapGroupName = string.Empty;
        public ArrayList DrawRooms = new ArrayList();
        public int maxx, maxy, minx, miny;
        public Point OrigStart;

        public RoomGroup(string name)
        {
            this.MapGroupName = name;
        }
    }
}
