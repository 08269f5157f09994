/*
 * Holds one customer attribute: a numeric ID, a string value and the CustomerAttributeType it
 * belongs to. The parameterless constructor and read-write properties let XmlSerializer and data
 * binding create and fill it.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;


namespace LORDELIX.Opus.CustomerAttributesObjects
{
    /// <summary>
    /// XmlInclude registers CustomerAttributeType with XmlSerializer when this class is serialized,
    /// and Serializable allows binary serialization.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(CustomerAttributeType))]
    public class CustomerAttribute
    {

        #region attributes

        private int m_iID;
        private string m_sValue;
        private CustomerAttributeType m_Type;

        #endregion

        #region constructor

        public CustomerAttribute()
        {
        }


        public CustomerAttribute(int id, CustomerAttributeType type, string value)
        {
            this.m_iID = id;
            this.m_Type = type;
            this.m_sValue = value;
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
        public CustomerAttributeType CustomerAttributeType
        {
            get { return this.m_Type; }
            set { this.m_Type = value; }
        }

        [Browsable(true)]
        public string Value
        {
            get { return this.m_sValue; }
            set { this.m_sValue = value; }
        }

        #endregion

    }
}
