/*
 * Carries, as public fields, a distribution version, user id, print template and a
 * ManufacturerInfo list serialized as ManufacturerInfoList/ManufacturerInfo. It also holds ticket,
 * media-count and license settings with fixed defaults.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Transferro.ManufacturerBurn
{
    [System.Serializable()]
    public class Container : BaseClass
    {
        public int _DistributionVersion;
        public int _UserId;
        public string _PrintTemplate;
        [XmlArray("ManufacturerInfoList")]
        [XmlArrayItem("ManufacturerInfo")]
        public List<ManufacturerInfo> _ManufacturerInfoList = new List<ManufacturerInfo>();
        public bool _GenerateTicket = true;
        public int _MediaCount = 10;
        public int _License = 1;
        /// <summary>
        /// new DateTime(1, 1, 1) equals DateTime.MinValue.
        /// </summary>
        public DateTime _LicenseEndDate = new System.DateTime(1, 1, 1);
        public Container() { }
    }
}
