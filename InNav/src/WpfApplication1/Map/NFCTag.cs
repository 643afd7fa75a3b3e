/*
 * Records the grid cell and the wall side of one NFC tag, stored as XML attributes inside
 * Building's Tags list.
 */
using System.Xml.Serialization;

namespace WpfApplication1.Map
{
    public class NfcTag
    {
        [XmlAttribute("X")]
        public int X { get; set; }

        [XmlAttribute("Y")]
        public int Y { get; set; }

        [XmlAttribute("Z")]
        public int Z { get; set; }

        /// <summary>
        /// The getter builds a new array on each call, so writing into it does not change the tag;
        /// the setter ignores arrays whose length is not 3.
        /// </summary>
        [XmlIgnore]
        public int[] Position
        {
            get { return new int[] {X, Y, Z}; }
            set
            {
                if (value.Length == 3)
                {
                    X = value[0];
                    Y = value[1];
                    Z = value[2];
                }
            }
        }

        [XmlAttribute("Wall")]
        public string Wall { get; set; }
    }
}
