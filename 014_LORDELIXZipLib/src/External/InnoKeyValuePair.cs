/*
 * Holds one installable entry: a component, the manufacturer value it belongs to and a display
 * name, plus a flag that routes it to the separately handled distribution components. Setting the
 * flag writes a line to the ZipEx log.
 */
using System;
namespace LORDELIX.ZipLib.External {
	[Serializable]
	public class InnoKeyValuePair<K, V, M> {
	    private bool _isDistributionComponent;
	    /// <summary>
	    /// XmlSerializer needs this parameterless constructor to create entries.
	    /// </summary>
	    public InnoKeyValuePair() {
		    
	    }

	    /// <summary>
	    /// Leaves IsDistributionComponent false, without a log line.
	    /// </summary>
	    public InnoKeyValuePair(K key, V value, M displayName) {
			Component = key;
			Manufacturer = value;
			ManufacturerDisplayName = displayName;
		}

        public InnoKeyValuePair(K key, V value, M displayName, bool isDistributionComponent) {
            Component = key;
            Manufacturer = value;
            ManufacturerDisplayName = displayName;
            IsDistributionComponent = isDistributionComponent;
        }

        public K Component { get; set; }

	    public V Manufacturer { get; set; }

        public M ManufacturerDisplayName { get; set; }

        public bool IsDistributionComponent
        {
            get { return _isDistributionComponent; }
            set
            {
                _isDistributionComponent = value;
                ZipEx.WriteLog("Manufacturer: " + ManufacturerDisplayName + " distributionComponent? :" + _isDistributionComponent);
            }
        }

        public int Position { get; set; }
	}
}
