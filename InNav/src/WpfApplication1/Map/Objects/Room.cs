/*
 * A room with a RoomType and one entrance cell. EntrX, EntrY and EntrZ store the entrance
 * coordinates; loading resolves them to a grid cell. After its cells are placed, each room cell
 * that touches the entrance gets a door on the shared wall.
 */
using System;
using System.Xml.Serialization;

namespace WpfApplication1.Map.Objects
{
    public class Room : MapObject
    {
        [XmlAttribute("RoomType")]
        public string RoomType { get; set; } = "none";

        public Room()
        {
            Type = EnumMapObject.Room;
        }

        [XmlIgnore]
        public MapItem Entrance { get; set; }

        /// <summary>
        /// The getter reads the Entrance cell's position; the setter changes only EntrX, EntrY and
        /// EntrZ, and only for length-3 arrays. Entrance is not updated until FromXML runs again.
        /// </summary>
        [XmlIgnore]
        public int[] EntrancePosition
        {
            get { return Entrance.Position; }
            set
            {
                if (value.Length == 3)
                {
                    EntrX = value[0];
                    EntrY = value[1];
                    EntrZ = value[2];
                }
            }
        }

        [XmlAttribute("EntrX")]
        public int EntrX { get; set; }

        [XmlAttribute("EntrY")]
        public int EntrY { get; set; }

        [XmlAttribute("EntrZ")]
        public int EntrZ { get; set; }

        //Binds the attributes with the object
        public override void FromXML(Building b)
        {
            // The entrance is looked up before this room's own cells are placed, so that cell must
            // already be in the grid. That requires the object owning it to have been loaded
            // earlier.
            Entrance = b.Map[EntrX, EntrY, EntrZ];
            base.FromXML(b);
            isDoor();
        }

        /// <summary>
        /// Runs after base.FromXML, so Door replaces the Wall that isBorder set. Example: Entrance
        /// at (5,3,0) with a room cell at (6,3,0) gives the room cell WallA = Door and the entrance
        /// WallC = Door.
        /// </summary>
        private void isDoor()
        {
            // Get item on the right side of Entrance and is it exists
            MapItem wallBackNeighbours = Items.Find(item => item.X == Entrance.X + 1 && item.Y == Entrance.Y && item.Z == Entrance.Z);
            if (wallBackNeighbours != null)
            {
                wallBackNeighbours.WallA = MapItem.EnumWall.Door;
                Entrance.WallC = MapItem.EnumWall.Door;
            }

            // Get item on the left side of Entrance and is it exists
            wallBackNeighbours = Items.Find(item => item.X == Entrance.X - 1 && item.Y == Entrance.Y && item.Z == Entrance.Z);
            if (wallBackNeighbours != null)
            {
                wallBackNeighbours.WallC = MapItem.EnumWall.Door;
                Entrance.WallA = MapItem.EnumWall.Door;
            }

            // Get item below Entrance and is it exists
            wallBackNeighbours = Items.Find(item => item.X == Entrance.X && item.Y == Entrance.Y + 1 && item.Z == Entrance.Z);
            if (wallBackNeighbours != null)
            {
                wallBackNeighbours.WallD = MapItem.EnumWall.Door;
                Entrance.WallB = MapItem.EnumWall.Door;
            }

            // Get item above Entrance and is it exists
            wallBackNeighbours = Items.Find(item => item.X == Entrance.X && item.Y == Entrance.Y - 1 && item.Z == Entrance.Z);
            if (wallBackNeighbours != null)
            {
                wallBackNeighbours.WallB = MapItem.EnumWall.Door;
                Entrance.WallD = MapItem.EnumWall.Door;
            }
        }
    }
}
