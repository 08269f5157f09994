/*
 * Holds one manufacturer's id and country with public lists of role and program ids, serialized as
 * RoleList/Role and ProgramList/Program.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORDELIX.Opus.Transferro.ManufacturerBurn
{
    [System.Serializable()]
    public class ManufacturerInfo : BaseClass
    {
        public int _ID;
        public int _Country;
        [XmlArray("RoleList")]
        [XmlArrayItem("Role")]
        public List<int> _Roles = new List<int>();
        [XmlArray("ProgramList")]
        [XmlArrayItem("Program")]
        public List<int> _Programs = new List<int>();
        public ManufacturerInfo() { }
    }
}
