/*
 * One tag-to-text pair, read from the Tag and Text XML attributes.
 */
using System.Xml.Serialization;

namespace Languages
{
	public class Message
	{
		#region Fields

		[XmlAttribute("Tag")]
		public string Tag { get; set; }

		[XmlAttribute("Text")]
		public string Text { get; set; }

		#endregion
	}
}
