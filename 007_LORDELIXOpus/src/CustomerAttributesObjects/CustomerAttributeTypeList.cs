/*
 * Keeps CustomerAttributeType objects in a BindingList with lookups by ID or by name, add and
 * remove, and replace by ID. GetList is private here, so outside code reaches the items only
 * through these methods and enumeration. Lookups scan in insertion order and stop at the first
 * match.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections;



namespace LORDELIX.Opus.CustomerAttributesObjects
{
    [Serializable]
    [XmlInclude(typeof(CustomerAttributeType))]
    public class CustomerAttributeTypeList : IEnumerable<CustomerAttributeType>
    {

        #region atributes

        private BindingList<CustomerAttributeType> m_types;
    
        #endregion

        #region constructors

        public CustomerAttributeTypeList()
        {
            this.m_types = new BindingList<CustomerAttributeType>();
        }

        #endregion

        #region public functions

        /// <summary>
        /// Returns CustomerAttributeType object by ID
        /// </summary>
        /// <param name="id">int</param>
        public CustomerAttributeType GetTypeObject(int id)
        {
            // Stays null, and is returned as null, when no type has the given ID.
            CustomerAttributeType type = null;
            foreach (CustomerAttributeType t in this.m_types)
            {
                if (t.ID.Equals(id))
                {
                    type = t;
                    break;
                }
            }
            return type;
        }

        /// <summary>
        /// Returns the ID of the first type whose name equals the argument (case-sensitive), or -1
        /// when none does; a stored ID of -1 cannot be told apart from not found.
        /// </summary>
        public int GetID(string type)
        {
            int id = -1;
            foreach (CustomerAttributeType t in this.m_types)
            {
                if (t.Type.Equals(type))
                {
                    id = t.ID;
                    break;
                }
            }
            return id;
        }


        /// <summary>
        /// Add a new CustomerAttributeType
        /// </summary>
        /// <param name="type">CustomerAttributeType</param>
        public void Add(CustomerAttributeType type)
        {
            this.m_types.Add(type);
        }

        /// <summary>
        /// Remove a CustomerAttributeType
        /// </summary>
        /// <param name="type">CustomerAttributeType</param>
        public void Remove(CustomerAttributeType type)
        {
            this.m_types.Remove(type);
        }

        /// <summary>
        /// Remove a CustomerAttributeType
        /// </summary>
        /// <param name="index">Index</param>
        public void Remove(int index)
        {
            this.m_types.RemoveAt(index);
        }

        /// <summary>
        /// Update a customerAttributeType
        /// </summary>
        public void Update(CustomerAttributeType cat)
        {
            // count is the number of entries before the match; with no match it reaches the list
            // length, so the object is appended. Example: IDs [1,2,3], Update with ID 2 removes
            // index 1 and inserts at index 1; Update with ID 8 inserts at index 3.
            int count = 0;
            foreach (CustomerAttributeType type in this.m_types)
            {
                if (cat.ID.Equals(type.ID))
                {
                    this.Remove(type);
                    // Breaking right after Remove ends the foreach before the changed list's
                    // enumerator is advanced again.
                    break;
                }
                count++;
            }
            this.m_types.Insert(count, cat);
        }

        /// <summary>
        /// Returns a list of all CustomerAttributeTypes
        /// </summary>
        /// <returns>IList</returns>
        private IList GetList()
        {
            return this.m_types;
        }

        #endregion

        #region IEnumerable<CustomerAttributeType> Members

        /// <summary>
        /// The as-cast succeeds because GetList returns the BindingList field set in the
        /// constructor.
        /// </summary>
        public IEnumerator<CustomerAttributeType> GetEnumerator()
        {
            BindingList<CustomerAttributeType> bindingList = this.GetList() as BindingList<CustomerAttributeType>; 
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
