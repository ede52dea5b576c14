using System;
using System.ComponentModel;
using zalvoLix.Library.Traceing;
using zalvoLix.Library.Utilities;

namespace zalvoLix.Library.Controls
{
    /// <summary>
    ///     Describes periodically majors and minors ticks on a time axis.
    ///     Majors are placed on the beginning of weeks on a time axis.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CScaleWeek : CScaleBase
    {
        public CScaleWeek()
        {
            // An empty format leaves the label text to the base class or the caller.
            m_Format = "";
        }

        /// <summary>
        ///     Prepares the array m_arrTicks
        /// </summary>
        public override void SetDateTimeRange(DateTime minDateTime, DateTime maxDateTime, int pxMinimum, int pxMaximum)
        {
            try
            {
                base.SetDateTimeRange(minDateTime, maxDateTime, pxMinimum, pxMaximum);

                // Round minDateTime to the beginning of next week
                int days = (8 - (int)m_minDateTime.DayOfWeek) % 7;
                DateTime start = m_minDateTime.Date.AddDays(days);
                // A Monday with a time of day is later than its own midnight, so the start moves
                // on one week.
                if (start < m_minDateTime)
                {
                    // Switch to the week following the rounded week
                    start = start.AddDays(7);
                }

                // Round maxDateTime to the beginning of the week
                days = -((6 + (int)m_maxDateTime.DayOfWeek) % 7);
                DateTime end = m_maxDateTime.Date.AddDays(days);

                // Count the number of majors
                int tickCount = (int)end.Subtract(start).TotalDays / 7 + 1;

                if (tickCount > 0 &&
                    (tickCount <= m_maxTicks || m_maxTicks <= 0) &&
                    Math.Abs(m_pxMaximum - m_pxMinimum + 1) / tickCount >= m_maxDensity)
                {
                    // Construct a date array
                    m_arrTicks = new DateTime[tickCount];
                    int i = 0;
                    // The loop steps 7 days from start, so it fills exactly tickCount slots.
                    for (DateTime dateTime = start; dateTime <= end; dateTime = dateTime.AddDays(7))
                    {
                        m_arrTicks[i++] = dateTime;
                    }
                }
                else
                {
                    m_arrTicks = null;
                }
            }
            catch (Exception ex)
            {
                TraceHandler.DateTimeTrace(enmMessageSeverity.Error, ex);
            }
        }

        public override string ToString()
        {
            return "DateTimeScaleWeek";
        }
    }
}
