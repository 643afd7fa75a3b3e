// Replaces the XUtils library's XmlSerialization (namespace XUtils.Xml), which no registry serves,
// with only the members that InNav calls: a class read from and written to an XML file.
using System;
using System.IO;
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

namespace XUtils.Xml
{
    /// <summary>
    /// Reads and writes a class as an XML file through XmlSerializer.
    /// </summary>
    public static class XmlSerialization
    {
        /// <summary>
        /// When true, a failed read or write is also shown in a MessageBox.
        /// </summary>
        public static bool ShowExceptions { get; set; }

        /// <summary>
        /// Reads Path.Combine(fileDir, fileName); null (the default of T) when the file is missing
        /// or can't be read.
        /// </summary>
        public static T XmlFileToClass<T>(string fileDir, string fileName)
        {
            try
            {
                using (FileStream stream = File.OpenRead(Path.Combine(fileDir, fileName)))
                {
                    return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
                }
            }
            catch (Exception e)
            {
                if (ShowExceptions)
                    Show(e);
                return default(T);
            }
        }

        /// <summary>
        /// Writes t, indented, into fileDir/fileName, creating fileDir when it is missing.
        /// </summary>
        public static void ClassToXmlFile<T>(string fileDir, string fileName, T t, EnumParams param = EnumParams.None)
        {
            try
            {
                Directory.CreateDirectory(fileDir);
                using (XmlWriter writer = XmlWriter.Create(Path.Combine(fileDir, fileName), new XmlWriterSettings() { Indent = true }))
                {
                    new XmlSerializer(typeof(T)).Serialize(writer, t);
                }
            }
            catch (Exception e)
            {
                if (ShowExceptions)
                    Show(e);
            }
        }

        /// <summary>
        /// Kept apart so that reading and writing never load WPF unless a failure is shown.
        /// </summary>
        private static void Show(Exception e)
        {
            MessageBox.Show(e.Message, "XmlSerialization", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        public enum EnumParams
        {
            None
        }
    }
}
