using System;
using System.IO;
using Microsoft.Experimental.IO.Interop;
using Microsoft.Win32.SafeHandles;

using McalIntegration;
using System.Windows.Forms;

namespace Microsoft.Experimental.IO
{
    /// <summary>
    /// Handles opening and writing long file paths. Modify other file methods and classes as needed.
    /// </summary>
    public static class LongPathFile
    {
        /// <summary>
        /// Last answer to the read-only prompt, shared by CheckReadOnly, Delete, DeleteDirectory
        /// and Copy for the whole process. Once All or None is stored, no prompt appears again. Yes
        /// and No only cover the path they were given for.
        /// </summary>
        private static MessageBoxRO.ResultTypes resultReadOnlyMsgBox = MessageBoxRO.ResultTypes.Undefined;

        /// <summary>
        /// Determines whether the specified path refers to an existing file.
        /// </summary>
        /// <param name="path">The path to the file. (Required)</param>
        public static bool Exists(string path)
        {
            bool isDirectory;
            // False for a missing path and also for a directory.
            return LongPathCommon.Exists(path, out isDirectory) && !isDirectory;
        }

        /// <summary>
        /// check the rea-only status of a path.
        /// </summary>
        /// <param name="path"></param>
        public static void CheckReadOnly(string path, bool askToChange = true)
        {
            var normalizedPath = LongPathCommon.NormalizeLongPath(path);

            // check read only
            var fileAttributes = (FileAttributes)0;
            LongPathCommon.TryGetFileAttributes(normalizedPath, out fileAttributes);
            if (fileAttributes.HasFlag(FileAttributes.ReadOnly))
            {
                if(askToChange)
                {
                    // The prompt appears only in UserMode and only while no All
                    // or None answer is stored.
                    if (resultReadOnlyMsgBox != MessageBoxRO.ResultTypes.All && resultReadOnlyMsgBox != MessageBoxRO.ResultTypes.None && Program.CommandLineParser.ActionMode == Program.CommandLineParser.ActionModeType.UserMode)
                    {
                        MessageBoxRO msg = new MessageBoxRO("Following path is read only, but tool needs writing access to it:\n" + normalizedPath + "\n\nBy choosing 'Yes' the read-only flag will be removed for this path only. By choosing 'Yes to All' read-only flags will be removed for all files/paths this tool needs access to. If you choose 'No', exceptions will be thrown and stored in logfile for further analysis.", "Remove read-only file attribute");
                        msg.ShowDialog();
                        resultReadOnlyMsgBox = msg.Result;
                    }

                    // In any mode other than UserMode the flag is cleared without asking.
                    if (resultReadOnlyMsgBox == MessageBoxRO.ResultTypes.All || resultReadOnlyMsgBox == MessageBoxRO.ResultTypes.Yes || Program.CommandLineParser.ActionMode != Program.CommandLineParser.ActionModeType.UserMode)
                    {
                        // Only ReadOnly is cleared; Hidden, System and the other flags stay.
                        LongPathCommon.TrySetFileAttributes(normalizedPath, fileAttributes & ~FileAttributes.ReadOnly);
                    }
                }
                else
                {
                    // With askToChange false the flag is cleared silently, whatever the mode or
                    // stored answer.
                    LongPathCommon.TrySetFileAttributes(normalizedPath, fileAttributes & ~FileAttributes.ReadOnly);
                }             
            }
        }

        /// <summary>
        /// Deletes the specified file.
        /// </summary>
        /// <param name="path">The path to the file. (Required)</param>
        public static void Delete(string path)
        {
            var normalizedPath = LongPathCommon.NormalizeLongPath(path);

            // check read only 
            var fileAttributes = (FileAttributes)0;
            LongPathCommon.TryGetFileAttributes(normalizedPath, out fileAttributes);
            if (fileAttributes.HasFlag(FileAttributes.ReadOnly))
            {
                if (resultReadOnlyMsgBox != MessageBoxRO.ResultTypes.All && resultReadOnlyMsgBox != MessageBoxRO.ResultTypes.None && Program.CommandLineParser.ActionMode == Program.CommandLineParser.ActionModeType.UserMode)
                {
                    MessageBoxRO msg = new MessageBoxRO("Following path is read only, but tool needs to delete it:\n" + normalizedPath + "\n\nBy choosing 'Yes' the read-only flag will be removed for this path only. By choosing 'Yes to All' read-only flags will be removed for all files/paths this tool needs acces to. If you choose 'No', exceptions will be thrown and stored in logfile for further analysis.", "Delete read-only file");
                    msg.ShowDialog();
                    resultReadOnlyMsgBox = msg.Result;
                }

                if (resultReadOnlyMsgBox == MessageBoxRO.ResultTypes.All || resultReadOnlyMsgBox == MessageBoxRO.ResultTypes.Yes || Program.CommandLineParser.ActionMode != Program.CommandLineParser.ActionModeType.UserMode)
                {
                    LongPathCommon.TrySetFileAttributes(normalizedPath, System.IO.FileAttributes.Normal);
                }
            }

            // If the flag was kept (No or None), DeleteFile fails and the Win32 error becomes the
            // exception the prompt text promises.
            if (!NativeMethods.DeleteFile(normalizedPath))
            {
                throw LongPathCommon.GetExceptionFromLastWin32Error();
            }
        }

        /// <summary>
        /// Deletes the specified empty directory.
        /// </summary>
        /// <param name="path">The path to the directory. (Required)</param>
        public static void DeleteDirectory(string path)
        {
            var normalizedPath = LongPathCommon.NormalizeLongPath(path);

            // check read only 
            var fileAttributes = (FileAttributes)0;
            LongPathCommon.TryGetFileAttributes(normalizedPath, out fileAttributes);
            if (fileAttributes.HasFlag(FileAttributes.ReadOnly))
            {
                if (resultReadOnlyMsgBox != MessageBoxRO.ResultTypes.All && resultReadOnlyMsgBox != MessageBoxRO.ResultTypes.None && Program.CommandLineParser.ActionMode == Program.CommandLineParser.ActionModeType.UserMode)
                {
                    MessageBoxRO msg = new MessageBoxRO("Following path is read only, but tool needs to delete it:\n" + normalizedPath + "\n\nBy choosing 'Yes' the read-only flag will be removed for this path only. By choosing 'Yes to All' read-only flags will be removed for all files/paths this tool needs acces to. If you choose 'No', exceptions will be thrown and stored in logfile for further analysis.", "Delete read-only directory");
                    msg.ShowDialog();
                    resultReadOnlyMsgBox = msg.Result;
                }

                if (resultReadOnlyMsgBox == MessageBoxRO.ResultTypes.All || resultReadOnlyMsgBox == MessageBoxRO.ResultTypes.Yes || Program.CommandLineParser.ActionMode != Program.CommandLineParser.ActionModeType.UserMode)
                {
                    LongPathCommon.TrySetFileAttributes(normalizedPath, System.IO.FileAttributes.Normal);
                }
            }

            // RemoveDirectory only removes an empty directory; a non-empty one ends in an
            // exception here.
            if (!NativeMethods.RemoveDirectory(normalizedPath))
            {
                throw LongPathCommon.GetExceptionFromLastWin32Error();
            }
        }

        /// <summary>
        /// Moves a specified file to a new location, providing the option to specify a new file name.
        /// </summary>
        /// <param name="sourcePath">The path to the file which will be moved. This must include a file name. (Required)</param>
        /// <param name="destinationPath">The path to the file which will be moved. Can specify a different file name than the source. (Required)</param>
        public static void Move(string sourcePath, string destinationPath)
        {
            var normalizedSourcePath = LongPathCommon.NormalizeLongPath(sourcePath, "sourcePath");
            var normalizedDestinationPath = LongPathCommon.NormalizeLongPath(destinationPath, "destinationPath");
            
            // No read-only check or prompt here, and MoveFile fails if the destination already
            // exists.
            if (!NativeMethods.MoveFile(normalizedSourcePath, normalizedDestinationPath))
            {
                throw LongPathCommon.GetExceptionFromLastWin32Error();
            }
        }

        /// <summary>
        /// Copies an existing file to a new file.
        /// </summary>
        /// <param name="sourcePath">The file to copy.</param>
        /// <param name="destinationPath">The name of the destination file. This cannot be a directory.</param>
        /// <param name="overwrite"><b>true</b> if the destination file can be overwritten; otherwise, <b>false</b>.</param>
        public static void Copy(string sourcePath, string destinationPath, bool overwrite)
        {
            var normalizedSourcePath = LongPathCommon.NormalizeLongPath(sourcePath, "sourcePath");
            var normalizedDestinationPath = LongPathCommon.NormalizeLongPath(destinationPath, "destinationPath");

            // check read only 
            var fileAttributes = (FileAttributes)0;
            LongPathCommon.TryGetFileAttributes(normalizedDestinationPath, out fileAttributes);
            // Only the destination is checked, and only when it already exists and would be
            // overwritten. The source may stay read-only.
            if (overwrite && Exists(normalizedDestinationPath) && fileAttributes.HasFlag(FileAttributes.ReadOnly))
            {
                if (resultReadOnlyMsgBox != MessageBoxRO.ResultTypes.All && resultReadOnlyMsgBox != MessageBoxRO.ResultTypes.None && Program.CommandLineParser.ActionMode == Program.CommandLineParser.ActionModeType.UserMode)
                {
                    MessageBoxRO msg = new MessageBoxRO("Following path is read only, but tool needs to copy files to it:\n" + normalizedDestinationPath + "\n\nBy choosing 'Yes' the read-only flag will be removed for this path only. By choosing 'Yes to All' read-only flags will be removed for all files/paths this tool needs acces to. If you choose 'No', exceptions will be thrown and stored in logfile for further analysis.", "Remove read-only flag");
                    msg.ShowDialog();
                    resultReadOnlyMsgBox = msg.Result;
                }

                if (resultReadOnlyMsgBox == MessageBoxRO.ResultTypes.All || resultReadOnlyMsgBox == MessageBoxRO.ResultTypes.Yes || Program.CommandLineParser.ActionMode != Program.CommandLineParser.ActionModeType.UserMode)
                {
                    LongPathCommon.TrySetFileAttributes(normalizedDestinationPath, System.IO.FileAttributes.Normal);
                }
            }

            // The third argument of CopyFile means "fail if the destination exists", hence the
            // negation of overwrite.
            if (!NativeMethods.CopyFile(normalizedSourcePath, normalizedDestinationPath, !overwrite))
            {
                throw LongPathCommon.GetExceptionFromLastWin32Error();
            }
        }

        /// <summary>
        /// Opens a <see cref="System.IO.FileStream"/> on the specified path with read/write access with no sharing.
        /// </summary>
        /// <param name="path">The file to open. (Required)</param>
        /// <param name="mode">A <see cref="System.IO.FileMode"/> value that specifies whether a file is created if one does not exist, and determines whether the contents of existing files are retained or overwritten.</param>
        /// <param name="access">A <see cref="System.IO.FileAccess"/> value that specifies the operations that can be performed on the file.</param>
        /// <returns>A <see cref="System.IO.FileStream"/> on the specified path.</returns>
        public static FileStream Open(string path, FileMode mode, FileAccess access)
        {
            // Same defaults as .Net
            return Open(path, mode, access, FileShare.None, 0, FileOptions.None);
        }

        /// <summary>
        /// Opens a <see cref="System.IO.FileStream"/> on the specified path with the specified mode and access with no sharing.
        /// </summary>
        /// <param name="path">The file to open. (Required)</param>
        /// <param name="mode">A <see cref="System.IO.FileMode"/> value that specifies whether a file is created if one does not exist, and determines whether the contents of existing files are retained or overwritten.</param>
        /// <param name="access">A <see cref="System.IO.FileAccess"/> value that specifies the operations that can be performed on the file.</param>
        /// <param name="share">A <see cref="System.IO.FileShare"/> value specifying the type of access other threads have to the file.</param>
        /// <returns>A <see cref="System.IO.FileStream"/> on the specified path.</returns>
        public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share)
        {
            // Same defaults as .Net
            return Open(path, mode, access, share, 0, FileOptions.None);
        }

        /// <summary>
        /// Opens a <see cref="System.IO.FileStream"/> on the specified path, having the specified mode with read, write, or read/write access and the specified sharing option.
        /// </summary>
        /// <param name="path">The file to open. (Required)</param>
        /// <param name="mode">A <see cref="System.IO.FileMode"/> value that specifies whether a file is created if one does not exist, and determines whether the contents of existing files are retained or overwritten.</param>
        /// <param name="access">A <see cref="System.IO.FileAccess"/> value that specifies the operations that can be performed on the file.</param>
        /// <param name="share">A <see cref="System.IO.FileShare"/> value specifying the type of access other threads have to the file.</param>
        /// <param name="bufferSize">The number of bytes buffered for reads and writes to the file. <b>0</b> or less sets the the default size, <b>1024</b>.</param>
        /// <param name="options">A <see cref="System.IO.FileOptions"/> value that specifies additional file options.</param>
        /// <returns>A <see cref="System.IO.FileStream"/> on the specified path.</returns>
        public static FileStream Open(string path, FileMode mode, FileAccess access, FileShare share, int bufferSize, FileOptions options)
        {
            // Same defaults as .Net
            if (bufferSize == 0)
            {
                // Only exactly 0 is replaced with 1024. A negative size reaches FileStream, which
                // throws ArgumentOutOfRangeException.
                bufferSize = 1024;
            }

            var normalizedPath = LongPathCommon.NormalizeLongPath(path);
            var handle = GetFileHandle(normalizedPath, mode, access, share, options);

            // The stream's async flag must match how the handle was opened, so it is taken from
            // the same options.
            var stream = new FileStream(handle, access, bufferSize, (options & FileOptions.Asynchronous) == FileOptions.Asynchronous);
            // Append writes from the end of the file, as with .Net.
            if (mode == FileMode.Append)
            {
                stream.Seek(0, SeekOrigin.End);
            }
            return stream;
        }

        private static SafeFileHandle GetFileHandle(string normalizedPath, FileMode mode, FileAccess access, FileShare share, FileOptions options)
        {
            var accessValue = GetUnderlyingAccess(access);
            
            // FileMode, FileShare and FileOptions are cast straight to the Win32 creation
            // disposition, share mode and flags. This relies on their numeric values matching,
            // which Append has no match for: it opens as OpenOrCreate (OPEN_ALWAYS).
            var safeHandle = NativeMethods.CreateFile(normalizedPath, accessValue, (uint)share, IntPtr.Zero, (uint)(mode == FileMode.Append ? FileMode.OpenOrCreate : mode), (uint)options, IntPtr.Zero);

            if (safeHandle.IsInvalid)
            {
                throw LongPathCommon.GetExceptionFromLastWin32Error();
            }
            
            return safeHandle;
        }

        private static NativeMethods.EFileAccess GetUnderlyingAccess(System.IO.FileAccess access)
        {
            switch (access)
            {
                case FileAccess.Read:
                    return NativeMethods.EFileAccess.GenericRead;
                case FileAccess.Write:
                    return NativeMethods.EFileAccess.GenericWrite;
                case FileAccess.ReadWrite:
                    return NativeMethods.EFileAccess.GenericRead | NativeMethods.EFileAccess.GenericWrite;
                default:
                    // Reached for any value outside Read, Write and ReadWrite.
                    throw new ArgumentOutOfRangeException("access");
            }
        }
    }
}
