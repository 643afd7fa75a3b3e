/*
 * Base type for everything that occupies grid cells. XmlInclude lets a single MapObject
 * deserializer return a Hall, Room, WC or Stairway as recorded in the file. FromXML places the
 * object's cells into the building grid and sets walls on every side that does not face another
 * cell of the same object; subclasses extend that step.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WpfApplication1.Map.Objects
{
    [XmlInclude(typeof(Hall))]
    [XmlInclude(typeof(Room))]
    [XmlInclude(typeof(WC))]
    [XmlInclude(typeof(Stairway))]
    public class MapObject
    {
        #region xml attributes

        /// <summary>
        /// Set by each subclass constructor and also read from the Type attribute. Building uses it
        /// to pick the dictionary, and ToXml uses it to pick the folder name.
        /// </summary>
        [XmlAttribute("Type")]
        public EnumMapObject Type;

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlArray("LangLines")]
        [XmlArrayItem("LangLines", typeof(LangLines))]
        public List<LangLines> LangLines = new List<LangLines>();

        /// <summary>
        /// Not initialized here: deserialization fills it, and FromXML and isBorder need it to be
        /// non-null.
        /// </summary>
        [XmlArray("Items")]
        [XmlArrayItem("Item", typeof(MapItem))]
        public List<MapItem> Items;

        #endregion

        [XmlIgnore]
        public MapItem[,,] Map;

        public MapObject() { }

        //All building elements get Attributes from XML file
        public virtual void FromXML(Building b)
        {
            // Each cell gets this object as its owner and is written into b.Map at its own
            // coordinates, replacing whatever an earlier object put there. Coordinates must lie
            // inside the grid.
            foreach (MapItem item in Items)
            {
                item.owner = this;
                b.Map[item.X, item.Y, item.Z] = item;
                isBorder(item);
            }
        }

        // Is border if i dont have any neighbour, which belong to me
        public void isBorder(MapItem mapItem)
        {
            if (Items.Find(i => i.X == mapItem.X + 1 && i.Y == mapItem.Y && i.Z == mapItem.Z) == null)
            {
                mapItem.WallC = MapItem.EnumWall.Wall;
            }
            if (Items.Find(i => i.X == mapItem.X - 1 && i.Y == mapItem.Y && i.Z == mapItem.Z) == null)
            {
                mapItem.WallA = MapItem.EnumWall.Wall;
            }
            if (Items.Find(i => i.X == mapItem.X && i.Y == mapItem.Y + 1 && i.Z == mapItem.Z) == null)
            {
                mapItem.WallB = MapItem.EnumWall.Wall;
            }
            if (Items.Find(i => i.X == mapItem.X && i.Y == mapItem.Y - 1 && i.Z == mapItem.Z) == null)
            {
                mapItem.WallD = MapItem.EnumWall.Wall;
            }
        }

        #region enum

        /// <summary>
        /// Each value's name is also the folder name ToXml writes objects of that type into.
        /// </summary>
        public enum EnumMapObject
        {
            Hall = 1,
            Room = 2,
            WC = 4,
            Stairway = 8,
        }

        #endregion
    }
}
