/*
 * Holds per-case column settings and a keyed list of them. CaseConfig stores one column's name and
 * its flags, and exposes each flag both as a bool and as a 0/1 int for code that stores numbers.
 * CaseConfig_List keeps CaseConfig_KVP pairs in insertion order plus a parallel Keys list that key
 * lookups read. Its own Add and Remove change both lists together and then raise OnListChanged, so
 * pairs put in through the inherited List methods are seen neither by ContainsKey nor by the
 * duplicate check in Add.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Transferro.Tickets
{
    #region Case_Config / CaseConfig [

    [Serializable]
    public sealed class CaseConfig : BaseClass
    {
        public CaseConfig() {
        }

        /// <summary>
        /// Any positive visible counts as shown, while zero and negatives hide the column; for
        /// example, 5 gives true and -1 gives false.
        /// </summary>
        public CaseConfig(int id, int caseId, string columnName, int visible) {
            _id = id;
            _caseId = caseId;
            _columnName = columnName;
            _visible = ((visible > 0 ? 1 : 0)  != 0);
        }

        #region Properties

        private int _id;

        public int Id {
            get { return _id; }
            set { _id = value; }
        }

        private int _caseId;
        public int CaseId {
            get { return _caseId; }
            set { _caseId = value; }
        }

        private string _columnName;
        public string ColumnName {
            get { return _columnName; }
            set { _columnName = value; }
        }

        /// <summary>
        /// True by default, so a CaseConfig made with the parameterless constructor is visible
        /// until set otherwise.
        /// </summary>
        private bool _visible = true;
        public bool Visible {
            get { return _visible; }
            set { _visible = value; }
        }

        /// <summary>
        /// Int view of Visible: it reads back 1 or 0, so writing 3 stores true and then reads 1,
        /// while writing 0 or -2 stores false. The other _INT properties below follow the same
        /// rule.
        /// </summary>
        public int Visible_INT {
            get { return _visible ? 1 : 0; }
            set { _visible = ((value > 0 ? 1 : 0)  != 0); }
        }


        private bool _multiselect;
        public bool MultiSelect {
            get { return _multiselect; }
            set { _multiselect = value; }
        }

        public int MultiSelect_INT {
            get { return _multiselect ? 1 : 0; }
            set { _multiselect = ((value > 0 ? 1 : 0)  != 0); }
        }


        private bool _isSelect;

        public bool IsSelect {
            get { return _isSelect; }
            set { _isSelect = value; }
        }

        public int IsSelect_INT {
            get { return _isSelect ? 1 : 0; }
            set { _isSelect = ((value > 0 ? 1 : 0) != 0); }
        }

        private bool _isSelectSP;
        public bool IsSelectSP {
            get { return _isSelectSP; }
            set { _isSelectSP = value; }
        }

        public int IsSelectSP_INT {
            get { return _isSelectSP ? 1 : 0; }
            set { _isSelectSP = ((value > 0 ? 1 : 0) != 0); }
        }

        private bool _addValue;
        public bool CanAddValue {
            get { return _addValue; } 
            set { _addValue = value; }
        }

        public int CanAddValue_INT {
            get { return _addValue ? 1 : 0; } 
            set { _addValue = ((value > 0 ? 1 : 0) != 0); }
        }
        #endregion

    }
    #endregion


    [Serializable]
    public  sealed class CaseConfig_KVP
    {
        public CaseConfig_KVP() {
        }

        public CaseConfig_KVP(int key, CaseConfig value) {
            Key = key;
            Value = value;
        }

        public int Key;
        public CaseConfig Value;
    }

    [Serializable]
    public sealed class CaseConfig_List : List<CaseConfig_KVP>
    {
        /// <summary>
        /// Mirror of the pair keys, with one entry per pair added through Add; ContainsKey and Add
        /// consult only this list, never the pairs.
        /// </summary>
        public List<int> Keys = new List<int>();
        public delegate void ListChangedDelegate();

        public event ListChangedDelegate OnListChanged;

        public CaseConfig_List()
        {
            Keys = new List<int>();
        }

        /// <summary>
        /// Prüft ob der KEy vorhanden ist anhand der Keys Liste
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool ContainsKey(int key)
        {
            return Keys.Contains(key);
        }

        /// <summary>
        /// Scans the pairs in order and compares each value with ==; an empty list gives false.
        /// </summary>
        public bool ContainsValue(CaseConfig value)
        {
            bool retVal = false;
            foreach (CaseConfig_KVP obj in this)
            {
                if (obj.Value == value)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Linear scan that returns the value of the first pair with this key, or null when the key
        /// is absent; a null result can also mean the stored value itself was null.
        /// </summary>
        public CaseConfig GetValue(int key)
        {
            CaseConfig retVal = null;
            foreach (CaseConfig_KVP obj in this)
            {
                if (obj.Key == key) { retVal = obj.Value; break; }
            }

            return retVal;
        }

        /// <summary>
        /// Case-insensitive match via ToLower on both sides, where the first hit wins; a null
        /// argument, or a pair whose value or column name is null, throws a NullReferenceException.
        /// </summary>
        public CaseConfig GetValueByColumnName(string columnName)
        {
            CaseConfig retVal = null;
            foreach (CaseConfig_KVP obj in this)
            {
                if (obj.Value.ColumnName.ToLower() == columnName.ToLower())
                {
                    retVal = obj.Value;
                    break;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Replaces the value of every pair carrying this key and raises OnListChanged once per
        /// match; an unknown key changes nothing, adds nothing and raises no event.
        /// </summary>
        public void SetValue(int key, CaseConfig value)
        {
            foreach (CaseConfig_KVP kvp in this)
            {
                if (kvp.Key == key)
                {
                    kvp.Key = key;  // aus Verweisgründen notwendig!
                    kvp.Value = value;
                    if (OnListChanged != null) { OnListChanged(); }
                }
            }
        }

        
        /// <summary>
        /// Removes the first pair with this key from both the list and Keys, then raises
        /// OnListChanged; an unknown key is ignored without an event.
        /// </summary>
        public void Remove(int key)
        {
            CaseConfig_KVP temp = null;
            foreach (CaseConfig_KVP KVP in this)
            {
                if (KVP.Key == key) { temp = KVP; break; }
            }

            if (temp != null)
            {
                base.Remove(temp);	//Aus List<keyValuePair> löschen
                Keys.Remove(key);	//aus meiner KEy Liste auch löschen
                if (OnListChanged != null) { OnListChanged(); }
            }
        }

        
        /// <summary>
        /// A key already in Keys is skipped silently with no event, which keeps the keys unique.
        /// Otherwise the pair is appended at the end, so list order is insertion order.
        /// </summary>
        public void Add(int key, CaseConfig value)
        {
            if (!Keys.Contains(key))
            {
                base.Add(new CaseConfig_KVP(key, value));	//Das eigentliche KEY|Value paar
                Keys.Add(key);	//Zum nachschlagen Liste erzeugen
                if (OnListChanged != null) { OnListChanged(); }
            }
        }


    }



}
