/*
 * A plain List<CopyData> with a parameterless constructor, adding no members.
 */
namespace LORDELIX.TransferLib.Objects
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class CopyDataList : List<CopyData>
    {
        public CopyDataList()
        {

        }
    }
    
}
