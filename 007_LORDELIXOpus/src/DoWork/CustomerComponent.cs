/*
 * A work item that carries only a component file reference. It reuses Base for saving and loading,
 * and is tagged with TypeOfWork CustomerComponent so that lookup by type name finds this class.
 */
using System;

namespace LORDELIX.Opus.DoWork
{
    [Serializable]
    public class CustomerComponent : Base
    {
        #region Construtors/Destructors

        public CustomerComponent()
        {
            ComponentFile = null;
            TypeOfWork = WorkType.CustomerComponent;
        }

        public CustomerComponent(string componentFile)
        {
            ComponentFile = componentFile;
            TypeOfWork = WorkType.CustomerComponent;
        }


        #endregion


        #region Properties

        public string ComponentFile { get; set; }

        #endregion

        #region Methods

        public static CustomerComponent ReadFile(string fileName)
        {
            object result = Deserialize(fileName, typeof(CustomerComponent), true);

            if (result == null)
                return null;

            return result as CustomerComponent;
        }

        public static CustomerComponent ReadXml(string xml)
        {
            object result = Deserialize(xml, typeof(CustomerComponent), false);

            if (result == null)
                return null;

            return result as CustomerComponent;

        }

        /// <summary>
        /// Takes a directory, not a file path as Base.Save(string) does, and writes a GUID-named
        /// .JOB file there; returns false if writing fails.
        /// </summary>
        public bool Save(string directory)
        {
            return Save(directory, typeof(CustomerComponent));
        }

        #endregion

    }
}
