using System;
using System.IO;
using System.Linq;
using System.Threading;

namespace zalvoLix.Tests.Device
{
    /// <summary>
    /// Plugs simulated loggers (stubs/utl3sim.c) in for a test: writes a loggers file of this
    /// process and points UTL3SIM_LOGGERS at it. The next rescan sees exactly these loggers.
    /// </summary>
    public static class SimulatedLoggers
    {
        private static readonly string s_File = Path.Combine(Path.GetTempPath(), "utl3sim-" + System.Diagnostics.Process.GetCurrentProcess().Id + ".txt");
        private static int s_LastId = 20000;

        /// <summary>
        /// Plugs in loggers described as "firmware [samples] [sampling] [boot]" (e.g. "2.00 500")
        /// under new ids, unplugs all others, and returns the ids (= serial numbers) in order.
        /// </summary>
        public static int[] Plug(params string[] loggers)
        {
            int[] ids = loggers.Select(l => Interlocked.Increment(ref s_LastId)).ToArray();
            Set(loggers.Select((l, i) => ids[i] + " " + l).ToArray());
            return ids;
        }

        /// <summary>
        /// Writes the loggers file with these lines ("id firmware ..."); plugs in a known id again.
        /// </summary>
        public static void Set(params string[] lines)
        {
            File.WriteAllLines(s_File, lines);
            Environment.SetEnvironmentVariable("UTL3SIM_LOGGERS", s_File);
        }
    }
}
