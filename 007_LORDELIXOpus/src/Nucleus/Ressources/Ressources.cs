using System.Collections.Generic;
using System.Collections;
using System.Xml;

namespace LORDELIX.Opus.Nucleus.Ressources
{
	/// <summary>
	/// Reads settings from the XML held in the embedded resource string
	/// </summary>
	public sealed class Ressources 
	{
		/// <summary>
		/// Get a single string
		/// </summary>
		/// <param name="key">Value\Setting of which string we need</param>
		/// <param name="group">Uses group or user Settings</param>
		/// <returns>Inner text of the matching element</returns>
		public static string GetString(string key, bool group)
		{
			// Stays null when no "r"+key element exists, or when the document has no "group" (or
			// "user") element.
			string sReturn = null;
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(LORDELIX.Opus.Resource.needed);

			if (group == true)
			{
				IEnumerator ienumGroup = xmlDoc.GetElementsByTagName("group").GetEnumerator();
				while (ienumGroup.MoveNext())
				{
					XmlNode xmlGroup = (XmlNode)ienumGroup.Current;

					// The search covers the whole document, not only this group. When several
					// elements match, the last one in document order wins.
					foreach (XmlNode xmlNode in xmlDoc.GetElementsByTagName("r" + key))
					{
						sReturn = xmlNode.InnerText;
					}
				}
			}
			else
			{
				IEnumerator ienumGroup = xmlDoc.GetElementsByTagName("user").GetEnumerator();
				while (ienumGroup.MoveNext())
				{
					XmlNode xmlGroup = (XmlNode)ienumGroup.Current;

					foreach (XmlNode xmlNode in xmlDoc.GetElementsByTagName("r" + key))
					{
						sReturn = xmlNode.InnerText;
					}
				}
			}

			return sReturn;
		}

		/// <summary>
		/// Returns the element name ("r"+key) instead of its text, and only for group settings.
		/// With group false it always returns null.
		/// </summary>
		public static string ReadNotAlter(string key, bool group)
		{
			string sReturn = null;

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(LORDELIX.Opus.Resource.needed);

			if (group == true)
			{
				IEnumerator ienumGroup = xmlDoc.GetElementsByTagName("group").GetEnumerator();
				while (ienumGroup.MoveNext())
				{
					XmlNode xmlGroup = (XmlNode)ienumGroup.Current;

					foreach (XmlNode xmlNode in xmlDoc.GetElementsByTagName("r" + key))
					{
						sReturn = xmlNode.Name;
					}
				}
			}

            return sReturn;
		}

	}

}
