/*
 * Reads the per-user editor configuration file under the application data folder, creating the
 * Advantage folder and a default file when they are missing. Returns the names listed as forbidden
 * for either commands or conditions; the condition list feeds the filtering in
 * Condition.PopulateComboWithConditions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace Rags
{
    public sealed class XMLUtilities
    {
        public enum FilterType
        {
            FT_Command,
            FT_Condition
        }
        public XMLUtilities()
        {
        }
        /// <summary>
        /// Returns an empty list when the file lists nothing for the requested type, as with the
        /// default file written below.
        /// </summary>
        public static List<string> LoadXMLConfiguration(XMLUtilities.FilterType type)
        {
            List<string> filtereditems = new List<string>();
            // Time to create our Advantage subdirectory in the user's application path.
            string basepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Advantage");
            if (!Directory.Exists(basepath))
            {
                Directory.CreateDirectory(basepath);
            }
            // Our XML file is assumed to be at Advantage\\AdvConfig.xml
            string filepath = Path.Combine(basepath, "AdvConfig.xml");
            if (!File.Exists(filepath))
            {
                // The default file has empty forbidden and advanced sections, so a first run
                // filters nothing.
                string advinit = "<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n<advcfg>\r\n<editeroptions>\r\n<forbidden>\r\n<!-- Forbidden commands and conditions, which do not appear in the editor-->\r\n</forbidden>\r\n<advanced>\r\n<!-- Advanced commands and conditions, which do not appear in the editor if SimpleEditor is set to true, the default -->\r\n</advanced>\r\n</editeroptions>\r\n</advcfg>";
                File.WriteAllText(filepath, advinit);
            }
            // load the doc, find the right section
            XmlDocument advcfg = new XmlDocument();
            // With no resolver, loading does not fetch external resources referenced by the file.
            advcfg.XmlResolver = null;
            advcfg.Load(filepath);
            XmlNodeList forbiddenlist = null;
            // The paths match command or condition elements at any depth under forbidden.
            switch (type)
            {
                case FilterType.FT_Command:
                    forbiddenlist = advcfg.SelectNodes("//advcfg//editeroptions//forbidden//command");
                    break;
                case FilterType.FT_Condition:
                    forbiddenlist = advcfg.SelectNodes("//advcfg//editeroptions//forbidden//condition");
                    break;
            }

            if (forbiddenlist != null)
            {
                // Names come from the children of each matched element, not from the element
                // itself: a condition element holding a child with name X yields X. Children
                // without attributes, such as comments, and children without a name attribute are
                // skipped.
                foreach (XmlNode forbiddennode in forbiddenlist)
                {
                    foreach (XmlNode item in forbiddennode.ChildNodes)
                    {
                        XmlAttribute nameattribute = item.Attributes == null ? null : item.Attributes["name"];
                        if (nameattribute != null)
                        {
                            filtereditems.Add(nameattribute.Value);
                        }
                    }
                }
            }
            return filtereditems;
        }
    }
}
