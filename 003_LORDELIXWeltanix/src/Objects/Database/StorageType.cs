namespace LORDELIX.Weltanix.Objects.Database
{
    /// <summary>
    /// Additional database information
    /// </summary>
    public enum StorageType
    {
        /// <summary>
        /// Zero is the default value of the enum, so an unset field reads as None.
        /// </summary>
        None = 0,
        IndexedStorage = 1,
        MongoStorage = 2
    }
}
