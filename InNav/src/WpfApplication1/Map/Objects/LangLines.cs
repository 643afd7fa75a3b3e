/*
 * Holds the text lines one map object shows in a single language, with "en" as the default
 * language.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace WpfApplication1.Map.Objects
{
    public class LangLines
    {

        /// <summary>
        /// The attribute is named "Langlanguage", so the XML must use that spelling.
        /// </summary>
        [XmlAttribute("Langlanguage")]
        public string Language = "en";


        [XmlArray("Lines")]
        [XmlArrayItem("Line", typeof(Line))]
        public List<Line> Lines = new List<Line>();

        public LangLines()
        {

        }

    }
}
