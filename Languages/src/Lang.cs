/*
 * Holds a deserialized list of tagged messages and looks up display text by tag.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Languages
{
    public class Lang
    {
        #region Fields

        [XmlArray("Messages")]
		[XmlArrayItem("Messages", typeof(Message))]
        public List<Message> Messages = new List<Message>();

        [XmlElement("Name")]
        public string name { get; set; }
        #endregion

        #region Methods

        public string GetText(string tag)
        {
            try {
                // Find yields null when nothing matches, so reading Text throws and the catch
                // returns the tag bracketed, e.g. "[Save]".
                return Messages.Find(Item => Item.Tag == tag).Text;
            }
            catch {
                return  "[" + tag + "]";
            }
        }

        #endregion
    }
}
