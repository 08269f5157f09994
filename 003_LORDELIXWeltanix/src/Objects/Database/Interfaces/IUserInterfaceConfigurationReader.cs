using System;
using System.Collections.Generic;

using LORDELIX.Weltanix.Base.Objects;

namespace LORDELIX.Weltanix.Objects.Database.Interfaces
{
    /// <summary>
    /// Represents a service which is able to read UI configendos (planning objects)
    /// </summary>
    public interface IUserInterfaceConfigurationReader
    {
        /// <summary>
        /// The returned map is keyed by string, with each layout held as a Planning object.
        /// </summary>
        Dictionary<String, Planning> ReadCustomUIsInDirectory(String pathDirectory);
        /// <summary>
        /// Layouts are returned as Planning objects, the same type used for plans.
        /// </summary>
        Planning GetCombinedUIConfiguration();
        Planning GetStandardUIConfiguration();
        Planning ReadWeltanixDefaultUI();
    }
}
