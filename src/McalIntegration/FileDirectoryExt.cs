/*
 * Wraps the Microsoft.Experimental.IO long-path classes to copy, move, delete and test files and
 * directories whose paths can exceed 260 characters. It also adds string helpers that treat a path
 * as backslash-separated segments. The central search, LookForFileOrDirPaths, walks a directory
 * tree and collects every file or directory whose full path matches a case-insensitive regex. It
 * stores the search root in a static field that the recursive walk reads to skip directories
 * deeper than the pattern allows. LookForFileOrDirPath builds on it to require exactly one match
 * and lets a pattern climb above the base with leading ..\\ segments, while directory copy and
 * delete recurse depth-first and can report progress to a BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Collections;
using System.Text.RegularExpressions;
using System.ComponentModel;
using Microsoft.Experimental.IO;

namespace McalIntegration
{
    public static class FileDirectoryExt
    {
        // -----------------------------------------------------------------------------
        /// <summary>
        /// Copy directory with paths longer than 260 signs
        /// </summary>
        // -----------------------------------------------------------------------------
        public static void CopyDirectoryLong(string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Passing null as the worker turns off progress reporting.
            CopyDirectoryLong(sourceDirName, destDirName, copySubDirs, null);
        }
        // -----------------------------------------------------------------------------
        /// <summary>
        /// Copy directory with paths longer than 260 signs
        /// </summary>
        // -----------------------------------------------------------------------------
        public static void CopyDirectoryLong(string sourceDirName, string destDirName, bool copySubDirs, BackgroundWorker backgroundWorker)
        {
            // The check runs before anything is created at the destination.
            if (LongPathDirectory.Exists(sourceDirName) == false)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + LongPathCommon.NormalizeLongPath(sourceDirName));
            }

            {
                // Creates the destination and any missing parents. The bool result is ignored.
                CreateDirectoryLongRec(destDirName);
            }

            if (backgroundWorker != null)
            {
                backgroundWorker.ReportProgress(0, new ActionSetHandler.Feedback() { Result = ActionSetHandler.Feedback.ResultType.Running, Message = "Copy directory: " + sourceDirName });
            }

            IEnumerable<string> fileList = LongPathDirectory.EnumerateFiles(sourceDirName);
            foreach (string filePath in fileList)
            {
                // Files at this level are copied first, keep their own name and overwrite existing
                // ones.
                LongPathFile.Copy(filePath, PathCombineLong(destDirName, Path.GetFileName(filePath)), true);
            }

            // Subdirectories are listed even when copySubDirs is false, but only used when it is
            // true.
            IEnumerable<string> directoryList = LongPathDirectory.EnumerateDirectories(sourceDirName);
            if (copySubDirs)
            {
                foreach (string subDirPath in directoryList)
                {
                    // The new directory takes the last segment of the source subdirectory, which
                    // is what GetDirectoryNameLong returns, not the parent path.
                    string newDir = FileDirectoryExt.PathCombineLong(destDirName, FileDirectoryExt.GetDirectoryNameLong(subDirPath));
                    if (backgroundWorker != null)
                    {
                        // Each subdirectory is reported here and again at the start of the
                        // recursive call.
                        backgroundWorker.ReportProgress(0, new ActionSetHandler.Feedback() { Result = ActionSetHandler.Feedback.ResultType.Running, Message = "Copy directory: " + subDirPath });
                    }
                    CopyDirectoryLong(subDirPath, newDir, true, backgroundWorker);
                }
            }
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static void CopyFileLong(string sourceFileName, string destFileName, bool overwrite)
        {
            // A missing source is logged as an error and raised as InvalidOperationException
            // before any copy is tried.
            if (FileDirectoryExt.ExistsFile(sourceFileName) == false)
            {
                Logging.Log(Logging.ErrorLevel.ERROR, "Following file does not exist: " + LongPathCommon.NormalizeLongPath(sourceFileName));
                throw new InvalidOperationException("Following file does not exist: " + LongPathCommon.NormalizeLongPath(sourceFileName));
            }
            LongPathFile.Copy(sourceFileName, destFileName, overwrite);
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static void DeleteFileLong(string filepath)
        {
            LongPathFile.Delete(filepath);
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static void DeleteDirectoryLong(string dirName, BackgroundWorker backgroundWorker)
        {
            // A missing directory is not an error, and the call just returns.
            if (LongPathDirectory.Exists(dirName) == false)
            {
                return;
            }

            // Children are removed first, then files, then the directory itself, because a
            // directory has to be empty before it can be deleted.
            IEnumerable<string> directoryList = LongPathDirectory.EnumerateDirectories(dirName);
            foreach (string dirPath in directoryList)
            {
                if (backgroundWorker != null)
                {
                    backgroundWorker.ReportProgress(0, new ActionSetHandler.Feedback() { Result = ActionSetHandler.Feedback.ResultType.Running, Message = "Delete directory: " + dirPath });
                }
                DeleteDirectoryLong(dirPath, backgroundWorker);
            }
            
            if (backgroundWorker != null)
            {
                backgroundWorker.ReportProgress(0, new ActionSetHandler.Feedback() { Result = ActionSetHandler.Feedback.ResultType.Running, Message = "Delete directory: " + dirName });
            }

            IEnumerable<string> fileList = LongPathDirectory.EnumerateFiles(dirName);
            foreach (string filePath in fileList)
            {
                LongPathFile.Delete(filePath);                
            }
            LongPathFile.DeleteDirectory(dirName);
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static void Move(string filePath, string newPath)
        {
            // After the move the read-only flag is cleared, so the file can be changed in its new
            // place. Whatever TryGetFileAttributes leaves in fileAttributes is what the flag test
            // uses.
            LongPathFile.Move(filePath, newPath);
            FileAttributes fileAttributes = System.IO.FileAttributes.Normal;
            LongPathCommon.TryGetFileAttributes(newPath, out fileAttributes);
            {
                if (fileAttributes.HasFlag(FileAttributes.ReadOnly))
                {
                    // The warning is logged only when clearing the flag succeeded.
                    if (LongPathCommon.TrySetFileAttributes(newPath, fileAttributes & ~FileAttributes.ReadOnly) == LongPathCommon.HResultType.Ok)
                    {
                        Logging.Log(Logging.ErrorLevel.WARNING, "change file attribute:", newPath + ": file was read-only. Read-only flag was removed in order that file is changeable.");
                    }
                }
            }
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static bool ExistsFile(string filepath)
        {
            // An empty path gives false without calling the library. A null path throws at the
            // Length access.
            if (filepath.Length == 0)
            {
                return false;
            }

            return LongPathFile.Exists(filepath);
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static bool ExistsDirectory(string path)
        {

            // Same rule as ExistsFile: empty gives false and null throws.
            if (path.Length == 0)
            {
                return false;
            }

            return LongPathDirectory.Exists(path);
        }
        
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static void CheckReadOnly(string path, bool askToChange = true)
        {
            // Delegates, passing askToChange, which defaults to true.
            LongPathFile.CheckReadOnly(path, askToChange);
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static IEnumerable<string> GetDirectoriesLong(string sourceDirName)
        {
            // Unlike DeleteDirectoryLong, a missing directory raises DirectoryNotFoundException.
            // The recursive search lists each level through this method and GetFilesLong, so a
            // missing search root ends the search with that exception.
            if (LongPathDirectory.Exists(sourceDirName) == false)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + LongPathCommon.NormalizeLongPath(sourceDirName));
            }

            IEnumerable<string> directoryList = LongPathDirectory.EnumerateDirectories(sourceDirName);

            return directoryList;
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static IEnumerable<string> GetFilesLong(string sourceDirName)
        {
            if (LongPathDirectory.Exists(sourceDirName) == false)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + LongPathCommon.NormalizeLongPath(sourceDirName));
            }

            IEnumerable<string> fileList = LongPathDirectory.EnumerateFiles(sourceDirName);

            return fileList;
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static string NormalizeLongPath(string filepath)
        {
            return LongPathCommon.NormalizeLongPath(filepath);
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static bool CreateDirectoryLongRec(string path)
        {
            // One trailing backslash is removed so the last segment is the directory name rather
            // than an empty string.
            if (path.EndsWith("\\"))
            {
                path = path.Substring(0, path.Length - 1);
            }

            {
                string[] pathSplit = path.Split(new char[] {'\\'});
                // basePath is the parent with its trailing backslash. Example: C:\a\b gives C:\a\,
                // the recursive call trims that to C:\a, and its parent is C:\.
                string basePath = path.Substring(0, path.Length - pathSplit[pathSplit.Length - 1].Length);
                if (LongPathDirectory.Exists(basePath) == false)
                {
                    // An empty base means that no ancestor exists, such as a missing drive.
                    if (basePath == "" || !CreateDirectoryLongRec(basePath))
                    {
                        // A false from any ancestor is passed down unchanged, so no directory is
                        // created when the chain cannot be completed.
                        return false;
                    }
                }

                // Parents exist before this call, because each level recurses upward before it
                // creates its own directory.
                LongPathDirectory.Create(path);
                return true;
            }
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static string RelativePath(this string absPath, string relTo)
        {
            string[] absDirs = absPath.Split('\\');
            string[] relDirs = relTo.Split('\\');

            // Get the shortest of the two paths
            int len = absDirs.Length < relDirs.Length ? absDirs.Length : relDirs.Length;

            // Use to determine where in the loop we exited
            int lastCommonRoot = -1;
            int index;

            // Find common root
            for (index = 0; index < len; index++)
            {
                if (absDirs[index] == relDirs[index])
                {
                    lastCommonRoot = index;
                }
                else
                {
                    break;
                }
            }

            // If we didn't find a common prefix then throw
            if (lastCommonRoot == -1)
            {
                // Raised when even the first segments differ, such as paths on different drives.
                throw new ArgumentException("Paths do not have a common base");
            }

            // Build up the relative path
            StringBuilder relativePath = new StringBuilder();

            // Add on the ..
            for (index = lastCommonRoot + 1; index < absDirs.Length; index++)
            {
                // Empty segments are skipped, so a trailing backslash on absPath, which splits
                // into a final empty segment, does not add an extra ..\.
                if (absDirs[index].Length > 0)
                {
                    relativePath.Append("..\\");
                }
            }

            // Add on the folders
            for (index = lastCommonRoot + 1; index < relDirs.Length - 1; index++)
            {
                relativePath.Append(relDirs[index] + "\\");
            }
            // The last segment is added without a trailing backslash.
            relativePath.Append(relDirs[relDirs.Length - 1]);

            return relativePath.ToString();
        }
        public static string PathCombineLong(string p1, string p2)
        {
            // Leaves exactly one separator between the parts, though only a single leading
            // backslash of p2 is removed. Example: C:\a and \b give C:\a\b.
            if (!p1.EndsWith("\\"))
            {
                p1 += "\\";
            }
            if (p2.StartsWith("\\"))
            {
                p2 = p2.Substring(1);
            }

            return p1 + p2;
        }
        /// <summary>
        /// Drops nr trailing segments and returns the rest with a trailing backslash. Example:
        /// C:\a\b\c with nr 1 gives C:\a\b\. With nr 0 the whole path comes back with a backslash
        /// added, and nr at or above the segment count gives an empty string.
        /// </summary>
        public static string DirUp(string p1, int nr)
        {
            if (p1.EndsWith("\\"))
            {
                p1 = p1.Substring(0, p1.Length - 1);
            }

            string[] values = p1.Split(new char[] { '\\' });
            string r = "";
            for (int i = 0; i < values.Length - nr; i++)
            {
                r += values[i] + "\\";
            }

            return r;
        }
        public static string GetDirectoryNameLong(this string path)
        {
            // Removing the trailing backslash lets C:\a\b\ still yield b.
            if (path.EndsWith("\\"))
            {
                path = path.Substring(0, path.Length - 1);
            }

            string[] values = path.Split(new char[] { '\\' });
            return values[values.Length - 1];
        }
        /// <summary>
        /// Returns the text after the last backslash. That is empty for a path ending in a
        /// backslash and the whole string when there is no backslash.
        /// </summary>
        public static string GetFileNameLong(string path)
        {
            string[] values = path.Split(new char[] { '\\' });
            return values[values.Length - 1];
        }
        /// <summary>
        /// Keeps the trailing backslash: C:\a\f.txt gives C:\a\.
        /// </summary>
        public static string GetPathLong(string path)
        {
            string fileName = GetFileNameLong(path);
            return path.Substring(0, path.Length - fileName.Length);
        }
        /// <summary>
        /// Drops the file name and its separator: C:\a\f.txt gives C:\a. A path with no backslash
        /// makes the length -1, and Substring throws ArgumentOutOfRangeException.
        /// </summary>
        public static string GetPathAbs(string path)
        {
            return path.Substring(0, path.Length - GetFileNameLong(path).Length - 1);
        }
        /// <summary>
        /// Search root shared by LookForFileOrDirPaths and the recursive walk. Because it is
        /// static, a new search overwrites it, so only one search can be in progress at a time.
        /// </summary>
        private static string basePathAtBegin = "";
        /// <summary>
        /// Each full path is tested unanchored and case-insensitive, so the pattern may match any
        /// part of it. Files at a level are checked before its subdirectories.
        /// </summary>
        private static void LookForFileOrDirPathsRec(string basePath, string pattern, ref List<string> list)
        {
            IEnumerable<string> files = FileDirectoryExt.GetFilesLong(basePath);
            foreach (string file in files)
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(file, pattern, RegexOptions.IgnoreCase))
                {
                    list.Add(file);
                }
            }

            IEnumerable<string> directories = FileDirectoryExt.GetDirectoriesLong(basePath);
            foreach (string directory in directories)
            {
                // A matching directory is added but not searched further, so nothing below it is
                // collected.
                if (System.Text.RegularExpressions.Regex.IsMatch(directory, pattern, RegexOptions.IgnoreCase))
                {
                    list.Add(directory);
                }
                else
                {
                    // The depth test uses the path relative to the original search root, not to
                    // the current level.
                    string dir_rel = RelativePath(basePathAtBegin, directory);
                    if (MatchIsPossible(dir_rel, pattern))
                    {
                        LookForFileOrDirPathsRec(directory, pattern, ref list);
                    }
                }
            }
        }
        /// <summary>
        /// Returns false only when the relative path has more segments than the pattern, and it
        /// compares counts only, not contents. Example: pattern text Mcal\\Bswmd\\.*\.arxml has
        /// three segments, so Mcal\Bswmd is searched but Mcal\Bswmd\old\x is skipped. A pattern
        /// therefore has to spell out each directory level with \\ for deeper paths to be reached.
        /// </summary>
        public static bool MatchIsPossible(string start, string pattern)
        {
            // The relative path is split on its single backslashes, and the pattern on the
            // two-character text \\, that is an escaped backslash in a regex pattern, so pattern
            // segments line up with path segments.
            string[] stringSeparators = new string[] { "\\\\" };
            string[] start_Split = start.Split('\\');
            string[] pattern_Split = pattern.Split(stringSeparators, StringSplitOptions.None);

            if (start_Split.Length > pattern_Split.Length)
            {
                return false;
            }

            return true;
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static string LookForFileOrDirPath(string basePath, string pattern)
        {
            // Each leading ..\\, the regex text for ..\, removes one segment from basePath.
            // Example: basePath C:\sip\base with pattern ..\\x searches C:\sip for x.
            while (pattern.StartsWith("..\\\\"))
            {
                pattern = pattern.Substring(4);
                basePath = basePath.TrimEnd('\\');
                basePath = basePath.Substring(0, basePath.Length - FileDirectoryExt.GetFileNameLong(basePath).Length - 1);
            }

            // A trailing \\ is dropped so a pattern written as dir\\ still matches the directory's
            // path, which has no trailing backslash.
            if (pattern.EndsWith("\\\\"))
            {
                pattern = pattern.Substring(0, pattern.Length - 2);
            }

            // A pattern that is empty after trimming means the adjusted basePath itself, which is
            // returned without a search or an existence check.
            if (pattern == "")
            {
                return basePath;
            }

            // All matches are collected, then exactly one is required.
            List<string> list = LookForFileOrDirPaths(basePath, pattern);

            if (list.Count == 1)
            {
                return list[0];
            }

            if (list.Count > 1)
            {
                string listStr = "More than one files/directories found with path: " + pattern + "\n";
                foreach (string file in list)
                {
                    listStr += file + "\n";
                }

                // Several matches raise ArgumentException listing every match, one per line.
                throw new ArgumentException(listStr);
            }

            throw new ArgumentException("No files/directories found with path: " + pattern);
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static List<string> LookForFileOrDirPaths(string basePath, string pattern)
        {
            // Each call gets a fresh list, and an empty result is returned as it is.
            List<string> list = new List<string>();
            list.Clear();

            // Must be set before the walk, since the recursion skips directories by their path
            // relative to this root.
            basePathAtBegin = basePath;
            LookForFileOrDirPathsRec(basePath, pattern, ref list);
            return list;
        }
        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public static List<string> LookForFileOrDirPathsWithException(string basePath, string pattern)
        {
            // Same search as LookForFileOrDirPaths, except that no match raises ArgumentException.
            List<string> list = new List<string>();
            list.Clear();

            basePathAtBegin = basePath;
            LookForFileOrDirPathsRec(basePath, pattern, ref list);
            if (list.Count == 0)
            {
                throw new ArgumentException("No files/directories found with path: " + pattern);
            }
            return list;
        }
    }
}
