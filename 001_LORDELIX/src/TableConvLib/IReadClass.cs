namespace LORDELIX.TableConvLib
{
    /// <summary>
    /// A table source: fills the converter's rows.
    /// </summary>
    public interface IReadClass
    {
        void SetInputSource(object Source);
        bool ReadData(CTableConverter Target);
    }

    /// <summary>
    /// A table target: writes the converter's rows.
    /// </summary>
    public interface IWriteClass
    {
        void SetOutputTarget(object Target);
        bool WriteData(CTableConverter Source);
    }
}
