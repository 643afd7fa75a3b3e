/*
 * Loads English plus one chosen language from XML files in a Langs folder under the application
 * base directory and returns localized strings by key. ChangeLang replaces the current language at
 * runtime. A static helper walks a WPF visual tree for elements of a given type.
 */
using Languages;
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Collections.Generic;
using System;
using XUtils.Xml;
using System.Xml;

namespace Languages
{
    public class LangManager
    {
        string path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Langs");
        Lang english = new Lang();
        Lang current = new Lang();

        public LangManager(string language)
        {
            english = XUtils.Xml.XmlSerialization.XmlFileToClass<Lang>(path, "en.xml");
            current = XUtils.Xml.XmlSerialization.XmlFileToClass<Lang>(path, language + ".xml");
        }

        public string getString(string Name)
        {
            if (Name != null)
            {
                // Strips trailing digits so numbered keys share one message, e.g. "Button12" looks
                // up "Button".
                Name = Name.TrimEnd(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
                // English is used only when the whole current language is null; a tag missing from
                // a loaded language still yields "[tag]".
                if (current != null)
                {
                    return current.GetText(Name);
                }
                else
                {
                    return english.GetText(Name);
                }
            }
            return null;
        }

        public void ChangeLang(string lang)
        {
            current = XUtils.Xml.XmlSerialization.XmlFileToClass<Lang>(path, lang + ".xml");
        }

        public string GetCurrentLocalisation()
        {
            // Reports the English name when no current language is loaded.
            return current != null ? current.name : english.name;
        }

        public static IEnumerable<T> FindVisualChildren<T>(DependencyObject depObj) where T : DependencyObject
        {
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child != null && child is T)
                    {
                        yield return (T)child;
                    }

                    // Recursing after each child gives depth-first pre-order: a parent comes
                    // before its descendants.
                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
