using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Experimental.IO.Interop;

namespace Microsoft.Experimental.IO
{
    /// <summary>
    /// Creates, tests and lists directories with paths longer than 260 characters.
    /// </summary>
    public static class LongPathDirectory
    {
        /// <summary>
        /// True when path names an existing directory; false for a file or a missing path.
        /// </summary>
        public static bool Exists(string path)
        {
            bool isDirectory;
            return LongPathCommon.Exists(path, out isDirectory) && isDirectory;
        }

        /// <summary>
        /// Creates the directory; its parent must exist. An existing directory is left as it is.
        /// </summary>
        public static void Create(string path)
        {
            string normalizedPath = LongPathCommon.NormalizeLongPath(path);
            if (!NativeMethods.CreateDirectory(normalizedPath, System.IntPtr.Zero))
            {
                int errorCode = Marshal.GetLastWin32Error();
                if (errorCode != NativeMethods.ERROR_ALREADY_EXISTS || !Exists(path))
                {
                    throw LongPathCommon.GetExceptionFromWin32Error(errorCode, "path");
                }
            }
        }

        /// <summary>
        /// The files directly in path, each as path joined to its name with one backslash.
        /// </summary>
        public static IEnumerable<string> EnumerateFiles(string path)
        {
            return Enumerate(path, false);
        }

        /// <summary>
        /// The subdirectories directly in path, each as path joined to its name with one backslash.
        /// </summary>
        public static IEnumerable<string> EnumerateDirectories(string path)
        {
            return Enumerate(path, true);
        }

        /// <summary>
        /// The whole listing is read before it is returned, so callers may delete or create
        /// entries of the directory while they walk the result.
        /// </summary>
        private static List<string> Enumerate(string path, bool directories)
        {
            List<string> result = new List<string>();
            string prefix = path.EndsWith("\\") ? path : path + "\\";
            NativeMethods.WIN32_FIND_DATA findData;

            using (SafeFindHandle handle = NativeMethods.FindFirstFile(LongPathCommon.NormalizeLongPath(path) + "\\*", out findData))
            {
                if (handle.IsInvalid)
                {
                    throw LongPathCommon.GetExceptionFromLastWin32Error();
                }
                do
                {
                    bool isDirectory = (findData.dwFileAttributes & FileAttributes.Directory) != 0;
                    if (isDirectory == directories && findData.cFileName != "." && findData.cFileName != "..")
                    {
                        result.Add(prefix + findData.cFileName);
                    }
                }
                while (NativeMethods.FindNextFile(handle, out findData));

                int errorCode = Marshal.GetLastWin32Error();
                if (errorCode != NativeMethods.ERROR_NO_MORE_FILES)
                {
                    throw LongPathCommon.GetExceptionFromWin32Error(errorCode, "path");
                }
            }
            return result;
        }
    }
}
