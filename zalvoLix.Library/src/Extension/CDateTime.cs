using System;
using System.Windows.Forms;
 
namespace zalvoLix.Library.Extension
{
    /// <summary>
    /// Every method works on raw Ticks, so DateTime.Kind is not carried into the result, which
    /// always comes back as Unspecified.
    /// </summary>
    public static class CDateTime
    {
        /// <summary>
        /// DateTime to second based, mathematical round
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>Rounded DateTime</returns>
        public static DateTime RoundToSecond(DateTime dateTime, int Round)
        {
            // Rounding adds half of the step and then cuts. With Round 10, 12:00:04.9 becomes
            // 12:00:09.9 and cuts to 12:00:00, while 12:00:05 becomes 12:00:10 and stays 12:00:10.
            return (CutToSecond(dateTime + TimeSpan.FromSeconds(Round / 2d), Round));
        }

        /// <summary>
        /// DateTime to minute based, mathematical round
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>Rounded DateTime</returns>
        public static DateTime RoundToMinute(DateTime dateTime, int Round)
        {
            // Half of an odd step is fractional and still works. With Round 5, 2.5 minutes are
            // added before cutting to the 5-minute grid.
            return (CutToMinute(dateTime + TimeSpan.FromMinutes(Round / 2d), Round));
        }

        /// <summary>
        /// DateTime to hour based, mathematical round
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>Rounded DateTime</returns>
        public static DateTime RoundToHour(DateTime dateTime, int Round)
        {
            return (CutToHour(dateTime + TimeSpan.FromHours(Round / 2d), Round));
        }

        /// <summary>
        /// DateTime to day based, mathematical round
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>Rounded DateTime</returns>
        public static DateTime RoundToDay(DateTime dateTime, int Round)
        {
            // With Round 1, 11:59 stays on the same day and 12:00 moves to the next day.
            return (CutToDay(dateTime + TimeSpan.FromDays(Round / 2d), Round));
        }

        /// <summary>
        /// Cuts milli and microseconds from DateTime
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>DateTime to whole second</returns>
        public static DateTime CutToSecond(DateTime dateTime)
        {
            return CutToSecond(dateTime, 1);
        }

        /// <summary>
        /// Cuts milli and microseconds from DateTime
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>DateTime to whole second</returns>
        public static DateTime CutToSecond(DateTime dateTime, int Round)
        {
            // Only zero is rejected. A negative Round makes the modulus divisor negative, and the
            // remainder keeps the sign of Ticks.
            if (Round == 0) throw new ArgumentException("Value may not be 0 or less", "Round"); 
            // Steps are aligned to tick 0 (1 Jan 0001), not to the minute or day. With Round 7 the
            // boundaries fall on multiples of 7 seconds since then, not on every minute.
            long Cut = dateTime.Ticks % (Round * TimeSpan.TicksPerSecond);
            return (new DateTime(dateTime.Ticks - Cut));
        }

        /// <summary>
        /// Cuts seconds, milli and microseconds from DateTime
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>DateTime to whole minute</returns>
        public static DateTime CutToMinute(DateTime dateTime)
        {
            return CutToMinute(dateTime, 1); 
        }

        /// <summary>
        /// Cuts seconds, milli and microseconds from DateTime
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>DateTime to whole minute</returns>
        public static DateTime CutToMinute(DateTime dateTime, int Round)
        {
            if (Round == 0) throw new ArgumentException("Value may not be 0 or less", "Round");

            // The int Round is promoted to long here, so large steps do not overflow.
            long Cut = dateTime.Ticks % (Round * TimeSpan.TicksPerMinute);
            return (new DateTime(dateTime.Ticks - Cut));
        }

        /// <summary>
        /// Cuts minutes, seconds, milli and microseconds from DateTime
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>DateTime to whole hour</returns>
        public static DateTime CutToHour(DateTime dateTime)
        {
            return CutToHour(dateTime, 1);
        }

        /// <summary>
        /// Cuts minutes, seconds, milli and microseconds from DateTime
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>DateTime to whole hour</returns>
        public static DateTime CutToHour(DateTime dateTime, int Round)
        {
            if (Round == 0) throw new ArgumentException("Value may not be 0 or less", "Round"); 
            long Cut = dateTime.Ticks % (Round * TimeSpan.TicksPerHour);
            return (new DateTime(dateTime.Ticks - Cut));
        }

        /// <summary>
        /// Cuts hours, minutes, seconds, milli and microseconds from DateTime
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>DateTime to whole day</returns>
        public static DateTime CutToDay(DateTime dateTime)
        {
            return CutToDay(dateTime, 1);
        }

        /// <summary>
        /// Cuts hours, minutes, seconds, milli and microseconds from DateTime
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>DateTime to whole day</returns>
        public static DateTime CutToDay(DateTime dateTime, int Round)
        {
            if (Round == 0) throw new ArgumentException("Value may not be 0 or less", "Round"); 
            // With Round 7 the grid is 7-day blocks since 1 Jan 0001, so the result is not a fixed
            // weekday.
            long Cut = dateTime.Ticks % (Round * TimeSpan.TicksPerDay);
            return (new DateTime(dateTime.Ticks - Cut));
        }

        /// <summary>
        /// Cuts (round down) DateTime to second, then add one second and return
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>Next full second</returns>
        public static DateTime NextSecondBreak(DateTime dateTime)
        {
            // A value already on a whole second still moves forward, so 12:00:00 gives 12:00:01.
            return (CutToSecond(dateTime).AddSeconds(1)); 
        }

        /// <summary>
        /// Cuts (round down) DateTime to second, then add 1..n seconds and return
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="Seconds"></param>
        /// <returns>Next full second, plus n seconds</returns>
        public static DateTime NextSecondBreak(DateTime dateTime, int Seconds)
        {
            // Seconds is both the grid and the step. With Seconds 15, 12:00:20 cuts to 12:00:15
            // and returns 12:00:30. Zero throws from CutToSecond.
            return (CutToSecond(dateTime, Seconds).AddSeconds(Seconds));
        }

        /// <summary>
        /// Cuts (round down) DateTime to minute, then add one minute and return
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>Next full minute</returns>
        public static DateTime NextMinuteBreak(DateTime dateTime)
        {
            return (CutToMinute(dateTime).AddMinutes(1)); 
        }

        /// <summary>
        /// Cuts (round down) DateTime to minute, then add 1..n minutes and return
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="Minutes"></param>
        /// <returns>Next full minute plus n minutes</returns>
        public static DateTime NextMinuteBreak(DateTime dateTime, int Minutes)
        {
            return (CutToMinute(dateTime, Minutes).AddMinutes(Minutes));
        }

        /// <summary>
        /// Cuts (round down) DateTime to hour, then add one hour and return
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>Next full hour</returns>
        public static DateTime NextHourBreak(DateTime dateTime)
        {
            return (CutToHour(dateTime).AddHours(1)); 
        }

        /// <summary>
        /// Cuts (round down) DateTime to hour, then add 1..n hours and return
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="Hours"></param>
        /// <returns>Next full hour</returns>
        public static DateTime NextHourBreak(DateTime dateTime, int Hours)
        {
            return (CutToHour(dateTime, Hours).AddHours(Hours));
        }

        /// <summary>
        /// Cuts (round down) DateTime to day, then add one day and return
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns>Next full day</returns>
        public static DateTime NextDayBreak(DateTime dateTime)
        {
            return (CutToDay(dateTime).AddDays(1)); 
        }

        /// <summary>
        /// Cuts (round down) DateTime to day, then add 1..n Days and return
        /// </summary>
        /// <param name="dateTime"></param>
        /// <param name="Days"></param>
        /// <returns>Next full day plus n Days</returns>
        public static DateTime NextDayBreak(DateTime dateTime, int Days)
        {
            // AddDays works on the Round-day grid from tick 0. With Days 7 this gives the next
            // 7-day block, not the next calendar week.
            return (CutToDay(dateTime, Days).AddDays(Days));
        }
    } 
}
