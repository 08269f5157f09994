/*
 * Stores a customer number, user name and password for automatic login in a per-user file. Each
 * value is encrypted with the current user's data protection, and then the whole XML text is
 * encrypted again, so Login.GetAutoLogin must remove the outer layer before the inner one. The
 * path comes from Login.GetAutologinFile, and each call rewrites the file from scratch.
 */
using System.IO;
using System.Xml;

namespace LORDELIX.AutoLogin
{
    public class Config
    {
        //##################################################################################################################
        public Config()
        {
        }

        //##################################################################################################################
        public void Get_Config(string configName, string kdNr, string Username, string password)
        {
            var file = Login.GetAutologinFile(configName);

            FileInfo fi = new FileInfo(file);
            // The folder is created only when the file is missing, so that the StreamWriter below
            // can open the file on the first save.
            if (!File.Exists(file))
            {
                fi.Directory.Create();
            }
            // Erstellt ein neues Dokument (Wird normalerweise vom XmlReader erstellt)

            const string xmlData = "<?xml version=\"1.0\" encoding=\"utf-8\" ?><configuration/>";

            XmlDocument doc = new XmlDocument();

            // Fügt die xml Baumstruktur ein
            doc.LoadXml(xmlData);

            XmlNode mainnode = doc.GetElementsByTagName("configuration")[0];

            XmlNode Elem = null;

            // An empty customer number is left out, and GetAutoLogin then keeps the caller's
            // value. User and password elements are always written.
            if (!string.IsNullOrEmpty(kdNr))
            {
                Elem = doc.CreateNode(XmlNodeType.Element, "Customernumber", "");
                Elem.InnerText = Crypt(kdNr);
                mainnode.AppendChild(Elem);
            }

            Elem = doc.CreateNode(XmlNodeType.Element, "User", "");
            Elem.InnerText = Crypt(Username);
            mainnode.AppendChild(Elem);

            Elem = doc.CreateNode(XmlNodeType.Element, "Password", "");
            Elem.InnerText = Crypt(password);
            mainnode.AppendChild(Elem);

            StreamWriter sw = new StreamWriter(file);
            // The already encrypted values are encrypted a second time as part of the whole
            // document, so the file holds one base64 string rather than readable XML.
            sw.Write(Crypt(doc.OuterXml));
            sw.Close();
        }


        private string Crypt(string text)
        {
            return Cypher.Crypt.LocalMachineEncrypt(text);

        }
        //##################################################################################################################
    }
}
