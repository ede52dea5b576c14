using System;
using System.ComponentModel;
using zalvoLix.Library.Traceing;
using zalvoLix.Library.Utilities;

namespace zalvoLix.Library.Controls
{
    /// <summary>
    ///     Describes periodically majors and minors ticks on a time axis.
    ///     Majors are placed on the beginning of days on a time axis.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CScaleDay : CScaleBase
    {
        public CScaleDay()
        {
            m_Format = "dd";
        }

        /// <summary>
        ///     Prepares the array m_arrTicks
        /// </summary>
        public override void SetDateTimeRange(DateTime minDateTime, DateTime maxDateTime, int pxMinimum, int pxMaximum)
        {
            try
            {
                base.SetDateTimeRange(minDateTime, maxDateTime, pxMinimum, pxMaximum);

                // Round minDateTime to the beginning of the next day
                DateTime start = m_minDateTime.Date;
                if (start < m_minDateTime)
                {
                    start = start.AddDays(1);
                }

                // Round maxDateTime to the beginning of the day
                DateTime end = m_maxDateTime.Date;

                // Count the number of majors
                int tickCount = (int)end.Subtract(start).TotalDays + 1;

                if (tickCount > 0 &&
                    (tickCount <= m_maxTicks || m_maxTicks <= 0) &&
                    Math.Abs(m_pxMaximum - m_pxMinimum + 1) / tickCount >= m_maxDensity)
                {
                    // Construct a date array
                    m_arrTicks = new DateTime[tickCount];
                    int i = 0;
                    for (DateTime dateTime = start; dateTime <= end; dateTime = dateTime.AddDays(1))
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
            return "DateTimeScaleDay";
        }
    }
}
