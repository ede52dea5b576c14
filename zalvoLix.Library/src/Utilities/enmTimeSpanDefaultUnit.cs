using System;
namespace zalvoLix.Library.Utilities
{
    /// <summary>
    /// A value of type TimeSpan is defined with its days, hours, minutes, and seconds.
    /// If only one value is assigned to TimeSpan, the other values become zero.
    /// Their default values are ZERO.
    /// This enum defines the unit that has been set to one
    /// and therefore became non-zero.
    /// </summary>
    public enum enmTimeSpanDefaultUnit
    {
        /// <summary>
        /// Order follows size, from smallest to largest unit.
        /// </summary>
        Millisecond,
        Second,
        Minute,
        Hour,
        Day
    }
}
