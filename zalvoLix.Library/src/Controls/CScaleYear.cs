using System;
using System.ComponentModel;
using zalvoLix.Library.Traceing;
using zalvoLix.Library.Utilities;

namespace zalvoLix.Library.Controls
{
    /// <summary>
    ///     Describes periodically majors and minors ticks on a time axis.
    ///     Majors are placed on the beginning of years on a time axis.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CScaleYear : CScaleBase
    {
        public CScaleYear()
        {
            m_Format = "yyyy";
        }

        /// <summary>
        ///     Prepares the array m_arrTicks
        /// </summary>
        public override void SetDateTimeRange(DateTime minDateTime, DateTime maxDateTime, int pxMinimum, int pxMaximum)
        {
            try
            {
                base.SetDateTimeRange(minDateTime, maxDateTime, pxMinimum, pxMaximum);

                // Round minDateTime to next year
                int minYear;
                // Anything after midnight on 1 January starts the majors at the next year.
                if (m_minDateTime > new DateTime(m_minDateTime.Year, 1, 1))
                {
                    // Switch to the year following the rounded year
                    minYear = m_minDateTime.Year + 1;
                }
                else
                {
                    minYear = m_minDateTime.Year;
                }

                // Count the number of majors
                int tickCount = m_maxDateTime.Year - minYear + 1;

                if (tickCount > 0 &&
                    (tickCount <= m_maxTicks || m_maxTicks <= 0) &&
                    Math.Abs(m_pxMaximum - m_pxMinimum + 1) / tickCount >= m_maxDensity)
                {
                    // Construct a date array
                    m_arrTicks = new DateTime[tickCount];
                    // The array holds 1 January of each year from minYear up to the year of
                    // maxDateTime.
                    for (int year = minYear, i = 0; year <= m_maxDateTime.Year; year++)
                    {
                        m_arrTicks[i++] = new DateTime(year, 1, 1);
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
            return "DateTimeScaleYear";
        }
    }
}
