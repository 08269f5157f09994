using System;

namespace LORDELIX.Opus.DeliveryTimeObjects
{
    /// <summary>
    /// One row of a DeliveryTimeList and the flags that say what still has to be saved.
    /// </summary>
    public interface IDeliveryTimeData
    {
        /// <summary>
        /// Raised when ToDelete is set, so the list can hide the row.
        /// </summary>
        event EventHandler visibilityChange;
        bool ToDelete { get; }
        bool IsNew { get; }
        bool ChangedAfterInit { get; }
    }

    /// <summary>
    /// A list the grid shows and the controller sends; in sending mode it includes deleted rows.
    /// </summary>
    public interface IDeliveryTimeObject
    {
        bool SendingMode { get; set; }
    }
}
