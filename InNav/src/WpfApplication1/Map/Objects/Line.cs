/*
 * Describes one line of display text with its size and colour. The colour is serialized only as
 * the R, G and B byte attributes, which read and write TextColor's channels directly.
 */
using System.Windows.Media;
using System.Xml.Serialization;

namespace WpfApplication1.Map.Objects
{
    public class Line
    {
        [XmlIgnore]
        public Color TextColor = System.Windows.Media.Colors.Black;


        [XmlAttribute("Size")]
        public int Size { get; set; } = 15;


        [XmlAttribute("Text")]
        public string Text { get; set; } = "";



        /// <summary>
        /// Color is a struct, so assigning TextColor.R changes the field in place; alpha is not
        /// serialized and keeps Black's value of 255.
        /// </summary>
        [XmlAttribute("R")]
        public byte R
        {
            get { SetDefaulTextColor(); return TextColor.R; }
            set { SetDefaulTextColor(); TextColor.R = value; }
        }

        [XmlAttribute("G")]
        public byte G
        {
            get { SetDefaulTextColor(); return TextColor.G; }
            set { SetDefaulTextColor(); TextColor.G = value; }
        }

        [XmlAttribute("B")]
        public byte B
        {
            get { SetDefaulTextColor(); return TextColor.B; }
            set { SetDefaulTextColor(); TextColor.B = value; }
        }

        private void SetDefaulTextColor()
        {
            if (TextColor == null)
                TextColor = System.Windows.Media.Colors.Black;
        }

        public Line()
        {

        }
    }
}
