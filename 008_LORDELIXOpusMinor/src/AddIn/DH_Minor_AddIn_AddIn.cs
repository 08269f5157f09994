/*
 * Loads add-in descriptions from XML files. GetAddInList scans one directory for *.addin files and
 * passes each to Read, which deserializes the whole text into an AddIn through
 * BaseClass._Deserialze. Each AddIn holds one AddIn_Configuration whose attributes and wrapped
 * lists describe the name, file, jump point, parameters, properties and methods. A file that fails
 * to load is reported as a warning through Core.TraceObject and left out, so the list holds only
 * files that parsed.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace LORDELIX.Opus.Minor.AddIn
{
    [Serializable]
    public class AddIn : BaseClass
    {
        public AddIn()
        {
            // A file without a Configuration element still yields a non-null Configuration, which
            // ToString relies on.
            this.Configuration = new AddIn_Configuration();
        }
        public AddIn_Configuration Configuration { get; set; }

        public static List<AddIn> GetAddInList(string path)
        {
            List<AddIn> retVal = new List<AddIn>();

            // A missing directory gives an empty list, never null.
            if (!Directory.Exists(path))
            {
                return retVal;
            }

            var files = Directory.GetFiles(
                path, "*.addin",
                SearchOption.TopDirectoryOnly);

            AddIn tmpAddIn;
            foreach (var file in files)
            {
                // Read returns null on any failure, so this check skips broken files without
                // stopping the scan.
                tmpAddIn = Read(file);
                if (tmpAddIn != null)
                {
                    retVal.Add(tmpAddIn);
                }
            }
            return retVal;
        }
        public static AddIn Read(string path)
        {
            AddIn retVal = null;

            StreamReader inputFile = null;
            try
            {
                // The whole file is read as text and deserialized in one step. Any exception from
                // opening, reading or parsing leads to the catch below.
                inputFile = new StreamReader(path);

                retVal = (AddIn)AddIn._Deserialze(typeof(AddIn), inputFile.ReadToEnd());

                inputFile.Close();
                // Clearing the reference keeps the catch block from closing the reader a second
                // time.
                inputFile = null;
            }
            catch (Exception ex)
            {
                Core.TraceObject.Warning(ex.ToString());
                if (inputFile != null)
                {
                    try
                    {
                        // Closing here releases the file handle when parsing failed after the file
                        // was opened. The inner catch ensures Read itself never throws.
                        inputFile.Close();
                    }
                    catch
                    {
                    }
                }
            }
            return retVal;
        }

        public override string ToString()
        {
            // For example, Name "Demo", File "demo.dll" and JumpPoint "Start" give
            // "Name=Demo;File=demo.dll;JumpPoint=Start". A null value appears as empty text.
            return
                "Name=" + this.Configuration.Name + 
                ";File=" + this.Configuration.File + 
                ";JumpPoint=" + this.Configuration.JumpPoint;
        }
    }

    [Serializable]
    public class AddIn_Configuration : BaseClass
    {
        public AddIn_Configuration()
        {
            // These defaults survive deserialization when the attribute or element is absent, so
            // the lists are empty rather than null.
            this.Modular = false;
            this.Parameter = new List<AddIn_Parameter>();
            this.Properties = new List<AddIn_Property>();
            this.Methods = new List<AddIn_Method>();
        }

        [System.Xml.Serialization.XmlAttribute("Name")]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttribute("File")]
        public string File { get; set; }

        [System.Xml.Serialization.XmlAttribute("JumpPoint")]
        public string JumpPoint { get; set; }

        [System.Xml.Serialization.XmlAttribute("Modular")]
        public bool Modular { get; set; }

        /// <summary>
        /// Serialized as a Parameters element wrapping one Parameter element per entry.
        /// </summary>
        [System.Xml.Serialization.XmlArray("Parameters")]
        [System.Xml.Serialization.XmlArrayItem("Parameter")]
        public List<AddIn_Parameter> Parameter { get; set; }

        [System.Xml.Serialization.XmlArray("Properties")]
        [System.Xml.Serialization.XmlArrayItem("Property")]
        public List<AddIn_Property> Properties { get; set; }

        [System.Xml.Serialization.XmlArray("Methods")]
        [System.Xml.Serialization.XmlArrayItem("Method")]
        public List<AddIn_Method> Methods { get; set; }
    }

    [Serializable]
    public class AddIn_Method : BaseClass
    {
        public AddIn_Method()
        {
            this.Parameter = new List<AddIn_Parameter>();
        }
        public AddIn_Method(string name)
        {
            this.Name = name;
            this.Parameter = new List<AddIn_Parameter>();
        }

        [System.Xml.Serialization.XmlAttribute("Name")]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttribute("BeforeShow")]
        public bool BeforeShow { get; set; }

        /// <summary>
        /// Uses the same AddIn_Parameter type as the configuration, but under the Method_Parameters
        /// and Method_Parameter element names.
        /// </summary>
        [System.Xml.Serialization.XmlArray("Method_Parameters")]
        [System.Xml.Serialization.XmlArrayItem("Method_Parameter")]
        public List<AddIn_Parameter> Parameter { get; set; }
    }

    [Serializable]
    public class AddIn_Parameter : BaseClass
    {
        public AddIn_Parameter()
        {
        }
        public AddIn_Parameter(string name, string type)
        {
            this.PName = name;
            this.PType = type;
        }

        /// <summary>
        /// The C# names PName, PType and PValue map to the XML attributes Name, Type and Value.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("Name")]
        public string PName { get; set; }

        [System.Xml.Serialization.XmlAttribute("Type")]
        public string PType { get; set; }

        [System.Xml.Serialization.XmlAttribute("Value")]
        public string PValue { get; set; }
    }

    [Serializable]
    public class AddIn_Property : BaseClass
    {
        public AddIn_Property()
        {
        }
        /// <summary>
        /// Unlike AddIn_Parameter, this constructor sets the name and value and leaves PType null.
        /// </summary>
        public AddIn_Property(string name, string value)
        {
            this.PName = name;
            this.PValue = value;
        }

        [System.Xml.Serialization.XmlAttribute("Name")]
        public string PName { get; set; }

        [System.Xml.Serialization.XmlAttribute("Type")]
        public string PType { get; set; }

        [System.Xml.Serialization.XmlAttribute("Value")]
        public string PValue { get; set; }
    }
}
