/*
 * Carries one job's settings as XML attributes with short names, using BaseClass for
 * serialization. A cDatabase handle can be kept in a private field, which XmlSerializer leaves
 * out. GetAndCheckJob(cDatabase) stores the handle and then calls the parameterless overload,
 * which returns true.
 */
using System;
using LORDELIX.Database;

namespace LORDELIX.Opus.Transferro.Burn
{
    public class Job : BaseClass
    {
        private cDatabase _db;

        #region "ctor"
        /// <summary>
        /// XmlSerializer needs this parameterless constructor; _db then stays null.
        /// </summary>
        public Job()
        { }

        public Job(cDatabase db)
        {
            _db = db;
        }
        #endregion

        #region "variables"
        /// <summary>
        /// Custom XML Job
        /// </summary>
        [System.Xml.Serialization.XmlAttribute("G")]
        public int Guid { get; set; }
        [System.Xml.Serialization.XmlAttribute("TP")]
        public string TemplatePrint { get; set; }
        [System.Xml.Serialization.XmlAttribute("TI")]
        public string TemplateInfo { get; set; }
        [System.Xml.Serialization.XmlAttribute("L")]
        public int License { get; set; }
        [System.Xml.Serialization.XmlAttribute("ED_L")]
        public DateTime? License_EndDate { get; set; }
        [System.Xml.Serialization.XmlAttribute("ED_F")]
        public DateTime? EndDate_Fixed { get; set; }
        [System.Xml.Serialization.XmlAttribute("GT")]
        public bool GenerateTicket { get; set; }
        [System.Xml.Serialization.XmlAttribute("GM")]
        public bool GenerateMail { get; set; }
        [System.Xml.Serialization.XmlElement("MI")]
        public ManufacturerBurn.ManufacturerInfo ManufacturerInfo { get; set; }
        [System.Xml.Serialization.XmlAttribute("UE")]
        public int User_Edit { get; set; }
        #endregion

        #region "methods"
        /// <summary>
        /// Replaces any handle given to the constructor before the check runs.
        /// </summary>
        public bool GetAndCheckJob(cDatabase db)
        {
            _db = db;
            return GetAndCheckJob();
        }
        public bool GetAndCheckJob()
        {
            return true;
        }

        #endregion
    }
}
