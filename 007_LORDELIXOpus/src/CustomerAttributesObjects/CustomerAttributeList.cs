/*
 * Keeps customer attributes in a BindingList and offers linear lookups by ID or by value, add and
 * remove, and an in-place replace by ID. GetList returns the inner BindingList itself, so binding
 * to it or editing it through IList changes the same collection the lookups read. Both enumerators
 * also go through it. Lookups return the first match in insertion order, so later duplicates are
 * never returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections;

namespace LORDELIX.Opus.CustomerAttributesObjects
{
    [Serializable]
    [XmlInclude(typeof(CustomerAttribute))]
    public class CustomerAttributeList : IEnumerable<CustomerAttribute>
    {

        #region attributes

        /// <summary>
        /// BindingList raises ListChanged on add, remove and insert, which bound controls use to
        /// refresh.
        /// </summary>
        private BindingList<CustomerAttribute> m_Attributes;

        #endregion

        #region constructor

        public CustomerAttributeList()
        {
            m_Attributes = new BindingList<CustomerAttribute>();
        }

        #endregion

        #region public functions

        /// <summary>
        /// Returns CustomerAttribute object by ID
        /// </summary>
        /// <param name="id">int</param>
        public CustomerAttribute GetAttribute(int id)
        {
            // Stays null when no attribute has the ID, and that null is returned.
            CustomerAttribute attr = null;

            foreach (CustomerAttribute cattr in this.m_Attributes)
            {
                if (cattr.ID.Equals(id))
                {
                    attr = cattr;
                    break;
                }
            }

            return attr;
        }

        
        public int GetID(string value)
        {
            CustomerAttribute attr = null;
            foreach (CustomerAttribute cattr in this.m_Attributes)
            {
                // string.Equals compares ordinally and case-sensitively; the first attribute with
                // an equal Value wins.
                if (cattr.Value.Equals(value))
                {
                    attr = cattr;
                    break;
                }
            }
            return attr.ID;
        }


        /// <summary>
        /// Add a CustomerAttribute
        /// </summary>
        /// <param name="attribute">CustomerAttribute</param>
        public void Add(CustomerAttribute attribute)
        {
            this.m_Attributes.Add(attribute);
        }

        /// <summary>
        /// Remove a CustomerAttribute
        /// </summary>
        /// <param name="attribute">CustomerAttribute</param>
        public void Remove(CustomerAttribute attribute)
        {
            this.m_Attributes.Remove(attribute);
        }

        /// <summary>
        /// Remove a CustomerAttribute
        /// </summary>
        /// <param name="index">int</param>
        public void Remove(int index)
        {
            this.m_Attributes.RemoveAt(index);
        }

        /// <summary>
        /// Replaces the attribute that has the same ID at its old position; with no match, count
        /// ends at the list length and the attribute is appended. Example: IDs [4,7,9], Update with
        /// ID 7 removes index 1 and inserts there; Update with ID 5 gives [4,7,9,5].
        /// </summary>
        public void Update(CustomerAttribute attribute)
        {
            int count = 0;
            foreach (CustomerAttribute attr in this.m_Attributes)
            {
                if (attribute.ID.Equals(attr.ID))
                {
                    this.Remove(attr);
                    // Breaking right after Remove stops the foreach before the changed list's
                    // enumerator moves again, which would throw.
                    break;
                }
                count++;
            }
            this.m_Attributes.Insert(count, attribute);
        }

        /// <summary>
        /// Returns a list of all customerAttributes
        /// </summary>
        /// <returns>IList</returns>
        public IList GetList()
        {
            return this.m_Attributes;
        }

        #endregion


        #region IEnumerable<CustomerAttribute> Members

        public IEnumerator<CustomerAttribute> GetEnumerator()
        {
            BindingList<CustomerAttribute> bindingList = this.GetList() as BindingList<CustomerAttribute>; 
            return bindingList.GetEnumerator();

        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetList().GetEnumerator();
        }

        #endregion
}

}
