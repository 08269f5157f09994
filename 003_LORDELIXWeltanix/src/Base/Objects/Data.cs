using System;
using System.Xml.Serialization;

namespace LORDELIX.Weltanix.Base.Objects
{
    /// <summary>
    /// The planning's data files: the planning file (.dhp) and its preview image (.jpg), kept as
    /// bytes so they travel inside the .dhpx XML.
    /// </summary>
    [Serializable]
    public class Data : BaseClass
    {
        public Data()
            : base()
        { }

        public byte[] File_DHP { get; set; }

        public byte[] File_IMG { get; set; }

        /// <summary>
        /// The bytes are copied, so the clone does not share them with this instance.
        /// </summary>
        public override object Clone()
        {
            Data data = new Data();
            data.File_DHP = this.File_DHP == null ? null : (byte[])this.File_DHP.Clone();
            data.File_IMG = this.File_IMG == null ? null : (byte[])this.File_IMG.Clone();
            return data;
        }

        public override void Dispose()
        {
            this.File_DHP = null;
            this.File_IMG = null;
            base.Dispose();
        }
    }
}
