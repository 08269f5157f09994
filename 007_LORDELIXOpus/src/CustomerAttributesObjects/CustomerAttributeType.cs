/*
 * Pairs a numeric ID with a type name. The empty constructor and public setters let XmlSerializer
 * and data binding create and fill instances.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace LORDELIX.Opus.CustomerAttributesObjects
{
    [Serializable]
    public class CustomerAttributeType
    {

        #region atributes

        private int m_iID;
        private string m_sType;

        #endregion

        #region constructors

        public CustomerAttributeType()
        {
        }


        public CustomerAttributeType(int id, string type)
        {
            this.m_iID = id;
            this.m_sType = type;
        }

        #endregion

        #region properties

        [Browsable(true)]
        public int ID
        {
            get { return this.m_iID; }
            set { this.m_iID = value; }
        }

        [Browsable(true)]
        public string Type
        {
            get { return this.m_sType; }
            set { this.m_sType = value; }
        }

        #endregion
    }
}
