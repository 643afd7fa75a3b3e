/*
 * Marks a map object as a stairway spanning Floors levels from BaseFloor; Building.MakeNeighbors
 * uses these two values to decide which vertical links stairway cells get.
 */
using System.Xml.Serialization;

namespace WpfApplication1.Map.Objects
{
    public class Stairway : MapObject
    {
        [XmlAttribute("Floors")]
        public int Floors = 0;

        [XmlAttribute("BaseFloor")]
        public int BaseFloor = 0;

        public Stairway()
        {
            Type = EnumMapObject.Stairway;
        }
    }
}
