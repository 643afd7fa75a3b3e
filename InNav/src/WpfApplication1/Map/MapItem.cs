using System.Collections.Generic;
using System.Xml.Serialization;
using WpfApplication1.Map.Objects;

namespace WpfApplication1.Map
{
    /// <summary>
    /// One cell of the building's grid, stored as X, Y, Z attributes; its walls, owner and
    /// neighbours are worked out again on every load. WallA faces -x, WallC +x, WallB +y, WallD -y.
    /// </summary>
    public class MapItem
    {
        [XmlAttribute("X")]
        public int X { get; set; }

        [XmlAttribute("Y")]
        public int Y { get; set; }

        [XmlAttribute("Z")]
        public int Z { get; set; }

        [XmlIgnore]
        public EnumWall WallA = EnumWall.None;

        [XmlIgnore]
        public EnumWall WallB = EnumWall.None;

        [XmlIgnore]
        public EnumWall WallC = EnumWall.None;

        [XmlIgnore]
        public EnumWall WallD = EnumWall.None;

        /// <summary>
        /// The map object whose cell this is.
        /// </summary>
        [XmlIgnore]
        public MapObject owner;

        /// <summary>
        /// Cells reachable in one step, filled by Building.MakeNeighbors.
        /// </summary>
        [XmlIgnore]
        public List<MapItem> NextBlocks = new List<MapItem>();

        [XmlIgnore]
        public int[] Position
        {
            get { return new int[] { X, Y, Z }; }
        }

        public enum EnumWall
        {
            None,
            Wall,
            InvWall,
            Door
        }
    }
}
