/*
 * Holds ticket columns as an ordered list of key/value pairs, with dictionary-style lookups on
 * top. The parallel Keys list lets Add reject a duplicate key and lets ContainsKey answer without
 * walking the pairs, while value and name lookups scan the pairs in order. Add, Remove(int) and
 * SetValue raise OnListChanged after a change so subscribers can refresh. Keys and the event are
 * kept only by this class's own Add, Remove(int) and SetValue, not by the inherited List methods.
 */
using System;                                                      
using System.Collections.Generic;                                  

namespace LORDELIX.Opus.Transferro.Tickets                               
{                                                                  
	[Serializable()]                                               
	public sealed class TicketColumn_List : List<TicketColumn_KVP>   
	{
        public delegate void ListChangedDelegate();          
        public event ListChangedDelegate OnListChanged;      
        /// <summary>
        /// Holds the key of every pair added through Add(int, TicketColumn); it must stay in step
        /// with the pairs, which is why Remove(int) drops the key as well.
        /// </summary>
        public List<int> Keys = new List<int>();                   

        public TicketColumn_List()
        {
            this.Keys = new List<int>();
        }

        public bool ContainsKey(int key)
        {
            return this.Keys.Contains(key);
        }

        public bool ContainsValue(TicketColumn value)
        {
            foreach (TicketColumn_KVP KeyValuePair in this)
            {
                if (KeyValuePair.Value == value)
                    return true;
            }
            return false;
        }

        public bool ContainsColumnName(String columnName)
        {
            foreach (TicketColumn_KVP KeyValuePair in this)
            {
                // Lower-cases both sides, so "Price" and "PRICE" match; the first match in list
                // order wins.
                if (KeyValuePair.Value.Name.ToLower() == columnName.ToLower())
                    return true;
            }
            return false;
        }

        public TicketColumn GetValue(int key)
        {
            foreach (TicketColumn_KVP KeyValuePair in this)
            {
                if (KeyValuePair.Key == key)
                    return KeyValuePair.Value;
            }
            return null;
        }

        public TicketColumn GetValue(String columnName)
        {
            foreach (TicketColumn_KVP KeyValuePair in this)
            {
                if (KeyValuePair.Value.Name.ToLower() == columnName.ToLower())
                    return KeyValuePair.Value;
            }
            return null;
        }

        /// <summary>
        /// Replaces the value of every pair with this key and raises OnListChanged once per match;
        /// an unknown key changes nothing and raises no event.
        /// </summary>
        public void SetValue(int key, TicketColumn value)
        {
            foreach (TicketColumn_KVP KeyValuePair in this)
            {
                if (KeyValuePair.Key == key)
                {
                    KeyValuePair.Key = key;
                    KeyValuePair.Value = value;

                    if (OnListChanged != null)
                        OnListChanged();
                }
            }
        }

        /// <summary>
        /// Finds the pair first and removes it after the loop, because removing inside the foreach
        /// would make the enumerator throw.
        /// </summary>
        public void Remove(int key)
        {
            TicketColumn_KVP gekeyVal = null;
            foreach (TicketColumn_KVP KeyValuePair in this)
            {
                if (KeyValuePair.Key == key)
                {
                    gekeyVal = KeyValuePair;
                    break;
                }
            }

            if (gekeyVal != null)
            {
                this.Remove(gekeyVal);
                this.Keys.Remove(key);

                if (OnListChanged != null)
                    OnListChanged();
            }
        }

        /// <summary>
        /// A key already present is ignored silently, with no event, so the first value added under
        /// a key is the one kept.
        /// </summary>
        public void Add(int key, TicketColumn value)
        {          
            if (!this.Keys.Contains(key))
            {                                                                    
                base.Add(new TicketColumn_KVP(key, value));
                this.Keys.Add(key);

                if (OnListChanged != null)
                    OnListChanged();
            }
        }
    }           
}
