/*
 * Mutable, serializable key/value pair that the delivery time rows use to hand out an id and a
 * name together.
 */
using System;


namespace LORDELIX.Opus.DeliveryTimeObjects.SimpleDataFormats
{
    /// <summary>
    /// Being a struct, it is copied on assignment and on each property read, so setting Key or
    /// Value on a returned copy leaves the source unchanged.
    /// </summary>
    [Serializable]
    public struct KeyValuePair<K, V>
    {

        #region Attributes
        K _key;
        V _value;
        #endregion

        #region Constructors
        public KeyValuePair(K p1, V p2)
        {
            _key = p1;
            _value = p2;
        }
        #endregion

        #region properties
        public K Key
        {
            get
            {
                return _key;
            }
            set
            {
                _key = value;
            }
        }

        public V Value
        {
            get
            {
                return _value;
            }
            set
            {
                _value = value;
            }
        }
        #endregion
    }
}
