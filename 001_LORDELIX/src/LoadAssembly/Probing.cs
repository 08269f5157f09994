/*
 * Builds the list of directories used for assembly probing. The application base directory comes
 * first, followed by each entry of the privatePath attribute on the first "probing" element in the
 * entry program's config file, each combined with that base directory. The config is loaded into
 * an XmlDocument with no resolver, and the element is found by a depth-first name search. The
 * attribute value is then cut out of the element's OuterXml text rather than read as an XML
 * attribute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Reflection;

namespace LORDELIX.LoadAssembly
{
    public class Probing
    {
        public Probing()
        {}

        public static List<string> GetPrivatePaths()
        {
            List<string> list = new List<string>();
            string runTimeDirectory = AppDomain.CurrentDomain.BaseDirectory;
            string configFileName = GetConfigFileName();

            string pathToFile = IO.Path.Combine(runTimeDirectory, configFileName);
            list.Add(runTimeDirectory);

            XmlReader reader = new XmlTextReader(pathToFile) { XmlResolver = null };
            XmlDocument dokument = new XmlDocument();
            // Load throws if the config file is missing, and nothing here catches it.
            dokument.Load(reader);
            XmlNode probingNode = FindNode(dokument.ChildNodes, "probing");

            if (probingNode != null && !String.IsNullOrEmpty(probingNode.OuterXml))
            {
                // The match is on raw text, and OuterXml starts with '<', so a found attribute
                // always has an index above 0.
                int index = probingNode.OuterXml.IndexOf("privatePath");
                if (index > 0)
                {
                    string stringToSearch = probingNode.OuterXml.Substring(index);
                    if (stringToSearch.Contains("="))
                    {
                        // Example: for <probing privatePath="bin;lib" /> the text after the first
                        // '=' is "bin;lib" />, still wrapped in its quotes. The quote slice keeps
                        // the opening quote and drops the closing one, which splits into "bin and
                        // lib. After quote removal these give base\bin and base\lib.
                        string pathsOutside = stringToSearch.Split('=')[1];
                        if (pathsOutside.Contains("\""))
                        {
                            int start; int end;
                            string searchResult;
                            start = pathsOutside.IndexOf("\"");
                            end = pathsOutside.LastIndexOf("\"");
                            searchResult = pathsOutside.Substring(start, end - start);
                            string[] pathToProbe = searchResult.Split(';');
                            foreach (string path in pathToProbe)
                            {
                                // An empty entry, such as one after a trailing ';', combines to
                                // the base directory itself, which then appears twice in the list.
                                String cleanedUpPath = path.Replace("\"", "").Replace(";", "");
                                String configPath = IO.Path.Combine(runTimeDirectory, cleanedUpPath);
                                list.Add(configPath);
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Searches depth-first in document order and returns the first node whose Name matches
        /// exactly (case-sensitive), or null.
        /// </summary>
        private static XmlNode FindNode(XmlNodeList list, string nodeName)
        {
            if (list.Count > 0)
            {
                foreach (XmlNode node in list)
                {
                    if (node.Name.Equals(nodeName))
                        return node;
                    if (node.HasChildNodes)
                    {
                        XmlNode found = FindNode(node.ChildNodes, nodeName);
                        if (found != null)
                            return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Built from the first module of the entry assembly, e.g. "App.exe" gives
        /// "App.exe.config"; in a domain not started from a program, the domain's own config file.
        /// </summary>
        private static string GetConfigFileName()
        {
            if (Assembly.GetEntryAssembly() == null)
                return System.IO.Path.GetFileName(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile);
            Module[] modules = Assembly.GetEntryAssembly().GetModules();
            // The file name of the first module is used as the base of the config name.
            string moduleName = modules[0].Name;

            return moduleName + ".config";
        }
    }
}
