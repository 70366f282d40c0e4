using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Experimental.IO.Interop;

namespace Microsoft.Experimental.IO
{
    /// <summary>
    /// Path normalization, attribute access and Win32 error translation shared by LongPathFile and
    /// LongPathDirectory.
    /// </summary>
    public static class LongPathCommon
    {
        private const string LongPathPrefix = @"\\?\";

        /// <summary>
        /// Result of the Try... attribute setters.
        /// </summary>
        public enum HResultType { Ok, Failed };

        /// <summary>
        /// The full path behind the \\?\ prefix, e.g. C:\a\..\b.txt gives \\?\C:\b.txt.
        /// </summary>
        public static string NormalizeLongPath(string path)
        {
            return NormalizeLongPath(path, "path");
        }

        /// <summary>
        /// As NormalizeLongPath(path); parameterName names the argument in the exceptions thrown.
        /// </summary>
        public static string NormalizeLongPath(string path, string parameterName)
        {
            if (path == null)
            {
                throw new ArgumentNullException(parameterName);
            }
            if (path.Length == 0)
            {
                throw new ArgumentException("The path is empty.", parameterName);
            }

            StringBuilder buffer = new StringBuilder(path.Length + 1);
            uint length = NativeMethods.GetFullPathName(path, (uint)buffer.Capacity, buffer, IntPtr.Zero);
            // A result larger than the buffer is the size it needs, zero terminator included.
            if (length > buffer.Capacity)
            {
                buffer.Capacity = (int)length;
                length = NativeMethods.GetFullPathName(path, length, buffer, IntPtr.Zero);
            }
            if (length == 0)
            {
                throw GetExceptionFromLastWin32Error(parameterName);
            }

            string fullPath = buffer.ToString();
            return fullPath.StartsWith(LongPathPrefix) ? fullPath : LongPathPrefix + fullPath;
        }

        /// <summary>
        /// True when path names an existing file or directory; isDirectory tells which.
        /// </summary>
        public static bool Exists(string path, out bool isDirectory)
        {
            isDirectory = false;
            string normalizedPath;
            try
            {
                normalizedPath = NormalizeLongPath(path);
            }
            catch (Exception)
            {
                return false;
            }

            FileAttributes attributes;
            if (TryGetFileAttributes(normalizedPath, out attributes) != 0)
            {
                return false;
            }
            isDirectory = attributes.HasFlag(FileAttributes.Directory);
            return true;
        }

        /// <summary>
        /// Returns 0 with the attributes of path, or the Win32 error code with no attributes.
        /// </summary>
        public static int TryGetFileAttributes(string path, out FileAttributes attributes)
        {
            attributes = (FileAttributes)0;
            uint result = NativeMethods.GetFileAttributes(NormalizeLongPath(path));
            if (result == NativeMethods.INVALID_FILE_ATTRIBUTES)
            {
                return Marshal.GetLastWin32Error();
            }
            attributes = (FileAttributes)result;
            return 0;
        }

        /// <summary>
        /// Sets the attributes of path; Failed when the file system refuses.
        /// </summary>
        public static HResultType TrySetFileAttributes(string path, FileAttributes attributes)
        {
            return NativeMethods.SetFileAttributes(NormalizeLongPath(path), attributes) ? HResultType.Ok : HResultType.Failed;
        }

        /// <summary>
        /// The .NET exception that matches the last Win32 error of the calling thread.
        /// </summary>
        public static Exception GetExceptionFromLastWin32Error()
        {
            return GetExceptionFromLastWin32Error("path");
        }

        internal static Exception GetExceptionFromLastWin32Error(string parameterName)
        {
            return GetExceptionFromWin32Error(Marshal.GetLastWin32Error(), parameterName);
        }

        internal static Exception GetExceptionFromWin32Error(int errorCode, string parameterName)
        {
            string message = new Win32Exception(errorCode).Message;
            switch (errorCode)
            {
                case NativeMethods.ERROR_FILE_NOT_FOUND:
                    return new FileNotFoundException(message);
                case NativeMethods.ERROR_PATH_NOT_FOUND:
                    return new DirectoryNotFoundException(message);
                case NativeMethods.ERROR_ACCESS_DENIED:
                    return new UnauthorizedAccessException(message);
                case NativeMethods.ERROR_FILENAME_EXCED_RANGE:
                    return new PathTooLongException(message);
                case NativeMethods.ERROR_INVALID_NAME:
                    return new ArgumentException(message, parameterName);
                case NativeMethods.ERROR_FILE_EXISTS:
                case NativeMethods.ERROR_ALREADY_EXISTS:
                    return new IOException(message, errorCode);
                default:
                    return new IOException(message + " (Win32 error " + errorCode + ")", errorCode);
            }
        }
    }
}
