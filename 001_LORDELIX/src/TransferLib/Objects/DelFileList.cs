/*
 * A plain List<DelFile> with a parameterless constructor, adding no members.
 */
namespace LORDELIX.TransferLib.Objects
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class DelFileList : List<DelFile>
    {
        public DelFileList()
        {

        }
    }
}
