using System;
using System.Text;
using System.IO;

namespace zalvoLix.Library.Utilities
{
    public static class FilenameChecker
    {
        /// <summary>
        /// Replaces all invalid characters within path/filename, with replacement
        /// </summary>
        /// <param name="pathName">full name, including path and file name and extension</param>
        /// <param name="replacement">a character, which shall be used replacing the unwanted char</param>
        /// <returns></returns>
        public static string RemoveInvalidPathnameChars(string pathName, char replacement)
        {
            // The first pass handles invalid path characters over the whole string, separators
            // included.
            StringBuilder res = new StringBuilder(pathName);
            foreach (char c in Path.GetInvalidPathChars())
                res.Replace(c, replacement);
            pathName = res.ToString();

            string invalidFnCharacters = new string(Path.GetInvalidFileNameChars());
            // The root, such as "C:\", is kept verbatim. The file-name pass would otherwise
            // replace its ':' and '\'.
            string root = Path.GetPathRoot(pathName);
            string path = (String.IsNullOrEmpty(root)) ? pathName : pathName.Substring(root.Length, pathName.Length - root.Length);

            // The split uses DirectorySeparatorChar only, so an AltDirectorySeparatorChar '/'
            // stays inside a part and is replaced, since '/' is also an invalid file-name
            // character.
            string[] pathParts = path.Split(Path.DirectorySeparatorChar);
            res = new StringBuilder(root);
            string separator = string.Empty;
            foreach (string s in pathParts)
            {
                // The separator is empty before the first part, so no extra separator is placed
                // after the root.
                res.Append(separator);
                foreach (char c in s)
                    if (invalidFnCharacters.IndexOf(c) >= 0) // checks, wether c is in IFNC ...
                        res.Append(replacement);
                    else
                        res.Append(c);
                separator = Path.DirectorySeparatorChar.ToString();
            }
            return ((res.ToString()));
        }

        /// <summary>
        /// Replaces all invalid characters within file name (without path), with replacement
        /// </summary>
        /// <param name="fileName">must not be a full name including path and filename</param>
        /// <param name="replacement">a character, which shall be used replacing the unwanted char</param>
        /// <returns></returns>
        public static string RemoveInvalidFilenameChars(string fileName, char replacement)
        {
            // Separators are invalid file-name characters too, so a full path would be flattened
            // into a single name.
            StringBuilder res = new StringBuilder(fileName);
            foreach (char c in Path.GetInvalidFileNameChars())
                res.Replace(c, replacement);
            return res.ToString();
        }
    }
}
