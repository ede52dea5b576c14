#region âš¡â›„â˜£ Using directives..

using System;
using System.IO;
using System.Collections.Generic;

using zalvoLix.Library.Traceing;

#endregion âš¡â›„â˜£ Using directives..

namespace zalvoLix.Library.Utilities
{
    /// <summary>Environment utilities that complements the built-in System.Environment
    /// functionality.</summary>
    public static class CEnvironment
    {
        #region âš¡â›„â˜£ Attributes..

        /// <summary>
        /// Cache filled on the first call to GetFrameworkVersions and kept for the process
        /// lifetime; it is never refreshed, so frameworks installed afterwards are not seen.
        /// </summary>
        private static List<Version> m_ListVersion = null;


        #endregion âš¡â›„â˜£ Attributes..

        #region âš¡â›„â˜£ Methods..


        /// <summary>Check whether a particular Framework version has been installed on
        /// this system.</summary>
        /// <param name="major">Major version of the Framework to check.</param>
        /// <param name="minor">Minor version of the Framework to check.</param>
        /// <returns>True of at least one version of the Framework with the specified
        /// major and minor values has been installed.</returns>
        public static bool IsFrameworkInstalled(int major, int minor)
        {
            foreach(Version selected in GetFrameworkVersions())
                if (selected.Major == major && selected.Minor == minor)
                    return true;
            return false;
        }

        /// <summary>Get the last version of the Framework that has been installed
        /// on this system.</summary>
        /// <returns>Last Framework version, or null in case no framework has been
        /// installed.</returns>
        public static Version LastFrameworkInstalled()
        {
            // Picks the highest version by comparing Major, then Minor, then Build, then Revision.
            // A version with no Build or Revision holds -1 there, so 4.0.30319 ranks above 4.0.
            List<Version> listVersions = GetFrameworkVersions();
            Version version = null;

            foreach(Version selected in listVersions)
            {
                if (version == null)
                {
                    version = selected;
                }
                else if (selected.Major > version.Major)
                {
                    version = selected;
                }
                else if (selected.Major == version.Major && selected.Minor > version.Minor)
                {
                    version = selected;
                }
                else if (selected.Major == version.Major && selected.Minor == version.Minor && selected.Build > version.Build)
                {
                    version = selected;
                }
                else if (selected.Major == version.Major && selected.Minor == version.Minor && selected.Build == version.Build && selected.Revision > version.Revision)
                {
                    version = selected;
                }
            }

            return version;
        }

        /// <summary>
        /// Lists the Framework versions found as "v*.*" folders under Microsoft.NET\Framework, a
        /// sibling of the system folder. The result is cached and the same list instance is
        /// returned to every caller, so changes a caller makes to it are seen by later callers.
        /// </summary>
        public static List<Version> GetFrameworkVersions()
        {
            if (m_ListVersion == null)
            {
                m_ListVersion = new List<Version>();

                string baseDir = Environment.GetFolderPath(Environment.SpecialFolder.System);
                // The system folder's parent is taken as the Windows directory, e.g.
                // C:\Windows\System32 gives C:\Windows.
                int lastIndex  = baseDir.LastIndexOf(Path.DirectorySeparatorChar);

                string srcDir = Path.Combine(baseDir.Substring(0, lastIndex), "Microsoft.NET\\Framework");
                string[] srcFolders = Directory.GetDirectories(srcDir, "v*.*", SearchOption.TopDirectoryOnly);

                foreach (string srcFolder in srcFolders)
                {
                    lastIndex = srcFolder.LastIndexOf(Path.DirectorySeparatorChar);
                    // Skips the separator and the leading 'v', e.g. "v4.0.30319" gives "4", "0",
                    // "30319".
                    string[] strVersions = srcFolder.Substring(lastIndex + 2).Split('.');

                    try
                    {
                        // Two to four parts map onto the Version constructor overloads. Any other
                        // count skips that folder.
                        if (strVersions.Length >= 2 && strVersions.Length <= 4)
                        {
                            int? build = null;
                            int? rev   = null;

                            if (strVersions.Length > 3)
                                rev = int.Parse(strVersions[3]);
                            if (strVersions.Length > 2)
                                build = int.Parse(strVersions[2]);

                            int major = int.Parse(strVersions[0]);
                            int minor = int.Parse(strVersions[1]);

                            if (build.HasValue && rev.HasValue)
                            {
                                m_ListVersion.Add(new Version(major, minor, build.Value, rev.Value));
                            }
                            else if (build.HasValue)
                            {
                                m_ListVersion.Add(new Version(major, minor, build.Value));
                            }
                            else
                            {
                                m_ListVersion.Add(new Version(major, minor));
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }
                    catch
                    {
                        // A part that is not a number is logged and only that folder is skipped;
                        // the scan goes on.
                        TraceHandler.DateTimeTrace(enmMessageSeverity.Error, "Cannot parse '{0}' as 'major.minor", srcFolder);
                    }
                }
            }

            return m_ListVersion;
        }

        #endregion âš¡â›„â˜£ Methods..
    }
}
