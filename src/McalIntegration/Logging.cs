using System;
using System.IO;
using System.Threading;

namespace McalIntegration
{
    /// <summary>
    /// This class handles the logging.
    /// </summary>
    class Logging
    {
        /// <summary>
        /// Named indentation levels for the level parameter of Log.
        /// </summary>
        public static class ErrorLevel
        {
            public const int ERROR = 0;
            public const int INFO = 1;
            public const int WARNING = 2;
        }

        // global variables
        private static readonly string Logging_FilePathRel = "3rdPartyMcalIntegrationHelper.log";

        /// <summary>
        /// The file to log to (opened in Logging.Create());
        /// </summary>
        private static StreamWriter logfile;

        /// <summary>
        /// The file-path to the log-file (will be set in Logging.Create();)        
        /// </summary>
        public static string Logging_FilePathAbs { get; set; }

        /// <summary>
        /// to lock the used log-file by another tool form the main method
        /// </summary>
        private static bool Locked = false;

        /// <summary>
        /// Creates a log-file, with write access.
        /// </summary>
        public static void Create()
        {
            
            // create file path
            Logging_FilePathAbs = FileDirectoryExt.PathCombineLong(Environment.CurrentDirectory, Logging_FilePathRel);

            // check read only
            FileDirectoryExt.CheckReadOnly(Logging_FilePathAbs,false);

            // create log file
            logfile = new StreamWriter(Logging_FilePathAbs);
            // Every write reaches the file at once, so entries are on disk even if the process
            // ends without Close.
            logfile.AutoFlush = true;

        }

        /// <summary>
        /// Locks the log-file for a current tool. Means that no other tool can write to this log-file then.
        /// </summary>
        public static void Lock()
        {
            Locked = true;
        }

        /// <summary>
        /// Unlocks the logfile.
        /// </summary>
        public static void Unlock()
        {
            Locked = false;
        }

        /// <summary>
        /// Writes a headline in the log.
        /// </summary>
        /// <param name="line">The string to be displayed in the headline.</param>
        public static void Headline(string line)
        {
            SeparatorBig();
            logfile.WriteLine(line);
            SeparatorBig();
        }

        /// <summary>
        /// Logs a whole line.
        /// </summary>
        /// <param name="line">The string to be logged.</param>
        public static void Line(string line)
        {
            logfile.WriteLine(line);
        }

        
        /// <summary>
        /// Logs the given title and the assigned message added with some whitespaces and "|" for a better structure. 
        /// </summary>
        /// <param name="level">Level 0 is a normal description in the log, Level > 0 are shifted to the right</param>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public static void Log(int level, string title, string message)
        {
            // Keeps a multi-line message on one log line. A "\r" is left in place, so "\r\n"
            // becomes "\r | ".
            message = message.Replace("\n", " | ");
            // Indents by two spaces per level, e.g. level 2 turns "Copy" into "    Copy". Padding
            // to 35 lines up the '|' column; longer titles are not cut and push it right.
            title   = title.PadLeft((title.Length + (level * 2)), ' ');
            title   = title.PadRight(35);
            
            logfile.WriteLine(title + "|  " + message);

        }


        /// <summary>
        /// Logs a line with given title.
        /// </summary>
        /// <param name="level"></param>
        /// <param name="title"></param>
        public static void Log(int level, string title)
        {
            // Same indentation and padding as the three-argument Log, without the message column.
            title   = title.PadLeft((title.Length + (level * 2)), ' ');
            title   = title.PadRight(35);
            
            logfile.WriteLine(title);
        }

        /// <summary>
        /// Logs an error.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public static void Error(string title, string message)
        {
            SeparatorError();
            // Errors get no level indent and always start at column 0.
            title   = title.PadRight(35);
            logfile.WriteLine(title + "|  " + message);            
            SeparatorError();
        }


        /// <summary>
        /// Writes a separator line.
        /// </summary>
        public static void Separator()
        {
            logfile.WriteLine("------------------------------------------------------------------------------------------");
        }

        /// <summary>
        /// Writes a separator line at a given level. 
        /// </summary>
        /// <param name="level"></param>
        public static void Separator(int level)
        {

            string line = "------------------------------------------------------------------------------------------";
            // Indents by two spaces per level, then cuts back to 90 characters, so the line keeps
            // the full width. Level 3 gives 6 spaces and 84 dashes.
            line = line.PadLeft((line.Length + (level * 2)), ' ');
            line = line.Substring(0, 90);
            logfile.WriteLine(line);

        }

        /// <summary>
        /// Write a line spanning over whole width.
        /// </summary>
        public static void SeparatorBig()
        {
            logfile.WriteLine("==========================================================================================");
        }
        /// <summary>
        /// Writes a line with exclamation marks to separate errors etc.
        /// </summary>
        public static void SeparatorError()
        {      
            logfile.WriteLine("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!");
        }

        /// <summary>
        /// Flushes the log-file
        /// </summary>
        public static void Flush()
        {
            // AutoFlush is already on, so this writes out nothing new.
            logfile.Flush();
        }

        /// <summary>
        /// Cloes the log-file.
        /// </summary>
        public static void Close()
        {
            // Any write after this throws ObjectDisposedException.
            logfile.Close();
        }


        /// <summary>
        /// Method for log-message buffer task(never used)!!!
        /// </summary>
        /// <param name="state"></param>
        private static void Task1s(object state)
        {
        }
    }
}
