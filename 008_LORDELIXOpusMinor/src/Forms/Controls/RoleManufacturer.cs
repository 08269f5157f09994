using System.Collections.Generic;

namespace LORDELIX.Opus.Minor.Forms.Controls
{
    /// <summary>
    /// A manufacturer's configuration (role) of a downloaded version: the VERSION rows of
    /// opus_dversion.dht carry RoleName and RoleDescr of the entry whose Directory (or, without
    /// one, ManufacturerName) names the manufacturer.
    /// </summary>
    public class RoleManufacturer
    {
        public int Manufacturer { get; set; }
        public string ManufacturerName { get; set; }
        public string Directory { get; set; }
        public int Role { get; set; }
        public string RoleName { get; set; }
        public string RoleDescr { get; set; }
    }

    public class RoleManufacturerList : List<RoleManufacturer>
    {
    }

    /// <summary>
    /// The manufacturers assigned to a customer; GenerateOpusDVersionInfo writes only their versions.
    /// </summary>
    public class CustomerManufacturerList : List<int>
    {
        public bool ContainsManufacturer(int manufacturerId)
        {
            return Contains(manufacturerId);
        }
    }
}
