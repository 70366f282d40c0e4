using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace McalIntegration
{
    /// <summary>
    /// Text changes in files: the configured patches and the exit code in the starting batch file.
    /// </summary>
    public static class PatchFiles
    {
        /// <summary>
        /// The line of the starting batch file that receives the exit code, e.g.
        /// "set MIP_ERRORLEVEL=0"; the batch reads the variable after the run.
        /// </summary>
        private const string ErrorLevelLinePattern = @"^(\s*set\s+MIP_ERRORLEVEL=)[^\r\n]*";

        /// <summary>
        /// Replaces pattern by replaceBOP (regex, ignore case, $n groups) in the file at path. A
        /// non-empty skipPattern that already matches means the patch is in place, and the file is
        /// left as it is; so is a file the replacement does not change.
        /// </summary>
        public static void PatchFileGeneric(string path, string pattern, string replaceBOP, string skipPattern)
        {
            Encoding encoding;
            string text = ReadText(path, out encoding);

            if (!string.IsNullOrEmpty(skipPattern) && Regex.IsMatch(text, skipPattern, RegexOptions.IgnoreCase))
            {
                Logging.Log(2, "Patch skipped", "Skip pattern found, file is patched already: " + skipPattern);
                return;
            }

            string patched = Regex.Replace(text, pattern, replaceBOP, RegexOptions.IgnoreCase);
            if (patched == text)
            {
                Logging.Log(2, "Nothing patched", "Pattern not found: " + pattern);
                return;
            }

            FileDirectoryExt.CheckReadOnly(path);
            File.WriteAllText(path, patched, encoding);
            Logging.Log(2, "Patched", pattern + " -> " + replaceBOP);
        }

        /// <summary>
        /// Writes code into the "set MIP_ERRORLEVEL=" line of the batch file that started the
        /// program with -b:.
        /// </summary>
        public static void SetErrorLevelInBatch(string batchPath, int code)
        {
            Encoding encoding;
            string text = ReadText(batchPath, out encoding);
            Regex line = new Regex(ErrorLevelLinePattern, RegexOptions.IgnoreCase | RegexOptions.Multiline);
            if (!line.IsMatch(text))
            {
                Logging.Log(1, "Batch error level", "No 'set MIP_ERRORLEVEL=' line in " + batchPath);
                return;
            }

            FileDirectoryExt.CheckReadOnly(batchPath, false);
            File.WriteAllText(batchPath, line.Replace(text, "${1}" + code), encoding);
            Logging.Log(1, "Batch error level", batchPath + ": MIP_ERRORLEVEL=" + code);
        }

        private static string ReadText(string path, out Encoding encoding)
        {
            using (StreamReader reader = new StreamReader(path, new UTF8Encoding(false), true))
            {
                string text = reader.ReadToEnd();
                encoding = reader.CurrentEncoding;
                return text;
            }
        }
    }
}
