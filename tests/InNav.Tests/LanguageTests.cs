/*
 * Checks that the shipped en.xml and cs.xml in the test output's Langs folder read through
 * XmlSerialization with the expected name and texts, and that a Lang written into a folder that
 * doesn't exist yet reads back whole.
 */
using System;
using System.IO;
using Languages;
using Xunit;
using XUtils.Xml;

namespace InNav.Tests
{
    /// <summary>
    /// The language files and their XML reading and writing, as LangManager and XML_MouseDown use
    /// them (LangManager itself needs WPF).
    /// </summary>
    public class LanguageTests
    {
        private static readonly string langs = Path.Combine(AppContext.BaseDirectory, "Langs");

        [Fact]
        public void ShippedFilesGiveEachTagInItsLanguage()
        {
            Lang en = XmlSerialization.XmlFileToClass<Lang>(langs, "en.xml");
            Lang cs = XmlSerialization.XmlFileToClass<Lang>(langs, "cs.xml");

            Assert.Equal("en", en.name);
            Assert.Equal("cs", cs.name);
            Assert.Equal("Back", en.GetText("Back"));
            Assert.Equal("Zpět", cs.GetText("Back"));
            Assert.Equal("CZ", en.GetText("OpositLang"));
            Assert.Equal("EN", cs.GetText("OpositLang"));
            Assert.Equal("[Missing]", cs.GetText("Missing"));
        }

        [Fact]
        public void LangWrittenIntoANewFolderReadsBackWhole()
        {
            // A fresh Guid folder keeps runs apart, and its Langs subfolder doesn't exist yet, so
            // ClassToXmlFile must create it.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "Langs");
            Lang written = new Lang() { name = "cs" };
            written.Messages.Add(new Message() { Tag = "POI", Text = "Body zájmu" });

            XmlSerialization.ClassToXmlFile<Lang>(dir, "cs.xml", written, XmlSerialization.EnumParams.None);
            Lang read = XmlSerialization.XmlFileToClass<Lang>(dir, "cs.xml");

            Assert.Equal("cs", read.name);
            Assert.Single(read.Messages);
            Assert.Equal("Body zájmu", read.GetText("POI"));
            // No de.xml was written, so the read fails and XmlFileToClass returns default(T),
            // which is null for a class.
            Assert.Null(XmlSerialization.XmlFileToClass<Lang>(dir, "de.xml"));
            // Deletes the Guid folder, the parent of Langs, with everything in it.
            Directory.Delete(Path.GetDirectoryName(dir), true);
        }
    }
}
