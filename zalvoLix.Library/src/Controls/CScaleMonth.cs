using System;
using System.ComponentModel;
using zalvoLix.Library.Traceing;
using zalvoLix.Library.Utilities;

namespace zalvoLix.Library.Controls
{
    /// <summary>
    ///     Describes periodically majors and minors ticks on a time axis.
    ///     Majors are placed on the beginning of months on a time axis.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class CScaleMonth : CScaleBase
    {
        public CScaleMonth()
        {
            // "MMM" labels each major with the abbreviated month name.
            m_Format = "MMM";
        }

        /// <summary>
        /// Months are counted from year 0, so stepping over a year boundary is plain addition.
        /// March 2024 gives 2024*12+2 = 24290.
        /// </summary>
        private static int _DateTime2YearMonth(DateTime dt)
        {
            return (dt.Year * 12) + dt.Month - 1;
        }

        /// <summary>
        /// Inverse of _DateTime2YearMonth, and always the first day of the month. 24290 gives
        /// 24290/12 = 2024 and 24290%12+1 = 3, so 1 March 2024.
        /// </summary>
        private static DateTime _YearMonth2DateTime(int YearMonth)
        {
            return new DateTime(YearMonth / 12, (YearMonth % 12) + 1, 1);
        }

        /// <summary>
        ///     Prepares the array m_arrTicks
        /// </summary>
        public override void SetDateTimeRange(DateTime minDateTime, DateTime maxDateTime, int pxMinimum, int pxMaximum)
        {
            try
            {
                base.SetDateTimeRange(minDateTime, maxDateTime, pxMinimum, pxMaximum);

                // Round minDateTime to the beginning of the next month
                int minYearMonth;
                // Any time after midnight on the first counts as inside the month, so the first
                // major is the next month.
                if (m_minDateTime > new DateTime(m_minDateTime.Year, m_minDateTime.Month, 1))
                {
                    minYearMonth = _DateTime2YearMonth(m_minDateTime) + 1;
                }
                else
                {
                    minYearMonth = _DateTime2YearMonth(m_minDateTime);
                }

                // Count the number of majors
                int tickCount = _DateTime2YearMonth(m_maxDateTime) - minYearMonth + 1;

                // The same limits apply as for minutes: at least one tick, no more than m_maxTicks
                // when that is positive, and enough pixels for each.
                if (tickCount > 0 &&
                    (tickCount <= m_maxTicks || m_maxTicks <= 0) &&
                    Math.Abs(m_pxMaximum - m_pxMinimum + 1) / tickCount >= m_maxDensity)
                {
                    // Construct a date array
                    m_arrTicks = new DateTime[tickCount];
                    // i is declared in the for statement, so the array is filled in order from
                    // index 0.
                    for (int yearMonth = minYearMonth, i = 0; yearMonth <= _DateTime2YearMonth(m_maxDateTime); yearMonth++)
                    {
                        m_arrTicks[i++] = _YearMonth2DateTime(yearMonth);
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
            return "DateTimeScaleMonth";
        }
    }
}
