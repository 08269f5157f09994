/*
 * Distinct bit flags, combinable with OR: Key|Value gives 5.
 */
using System;

namespace LORDELIX.Weltanix.Objects.Registry
{
    [Flags()]
    public enum RegChangeNotifyFilter
    {
        Key = 1,
        Attribute = 2,
        Value = 4,
        Security = 8,
    }
}
