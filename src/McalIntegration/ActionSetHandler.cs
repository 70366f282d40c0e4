/*
 * Runs configured actions against a SIP directory tree: Execute picks a handler from the action's
 * type, and each handler first checks the optional condition through CheckActionCondition, then
 * copies, deletes, renames or patches files, or defines a variable. Paths and patterns from the
 * configuration go through ActionDataHandler.ReplaceAllVars before use, so a variable set by
 * ActionDefVar is visible to actions that run after it. Most paths are resolved below
 * ConfigReader.Config.SipBase_PathAbs. ActionCopyPackage writes PathInSip_Rel on the package,
 * which ActionRemovePackage later reads and clears, so the two share that field. Every regular
 * expression here is matched case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using McalIntegration;
using static McalIntegration.ConfigReader;
using System.ComponentModel;
using System.Text.RegularExpressions;



namespace McalIntegration
{
    /// <summary>
    /// The Action Set Handler module performs the Actions of each Action Set, generates the Action data in the Sip and 
    /// modifies Action options within GUI element instances accordingly (for example to enabled/dissable a widget within
    /// another widget)
    /// 
    /// 
    /// </summary>
    public class ActionSetHandler
    {
        /// <summary>
        /// Pairs one of the three ResultType states (Running, Ok or Failed) with a message text.
        /// </summary>
        public class Feedback
        {
            public enum ResultType { Running, Ok, Failed };
            public ResultType Result
            {
                get;
                set;
            }

            public string Message
            {
                get;
                set;
            }
        }


        /// <summary>
        /// Execute given Action Set
        /// 
        /// Throws exception 
        /// - Exception, if Action is unknown
        /// </summary>
        /// <param name="actionSet"></param>
        public static void Execute(ActionSet actionSet, BackgroundWorker backgroundWorker)
        {
            // Dispatch on the configured action type; each handler casts actionSet.Action to its
            // own config type, so the type value and the object must agree. The worker is handed
            // to every handler, and some pass it on to directory copy and delete helpers.
            switch (actionSet.Action.ActionType)
            {
                case ConfigActionTypes.ActionCopyPackage:
                    ActionCopyPackage(actionSet,backgroundWorker);
                    break;
                case ConfigActionTypes.ActionPatchFile:
                    ActionPatchFile(actionSet,backgroundWorker);
                    break;
                case ConfigActionTypes.ActionCopyPattern:
                    ActionCopyPattern(actionSet,backgroundWorker);
                    break;
                case ConfigActionTypes.ActionRenameFile:
                    ActionRenameFile(actionSet,backgroundWorker);
                    break;
                case ConfigActionTypes.ActionRemovePackage:
                    ActionRemovePackage(actionSet,backgroundWorker); 
                    break;
                case ConfigActionTypes.ActionDefVar:
                    ActionDefVar(actionSet, backgroundWorker);
                    break;
                case ConfigActionTypes.ActionRemove:
                    ActionRemove(actionSet, backgroundWorker);
                    break;

                default:
                    // An action type without a case here stops the run with a general exception,
                    // so adding a ConfigActionTypes value needs a new case.
                    throw new System.Exception("Internal error: unknown Action " + actionSet.Action.ActionType.ToString());
            }
        }


        /// <summary>
        /// Perform Action CopyPackage with given Action Set
        /// 
        /// Throws exception:
        /// - InvalidDataException, if Action Set or referenced McalPackage are not existing
        /// - DirectoryNotFoundException, if source path doesn't exist 
        /// - IOException, if a file or directory already exists
        /// </summary>
        /// <param name="actionSet"></param>
        public static void ActionCopyPackage(ActionSet actionSet, BackgroundWorker backgroundWorker)
        {

            // The destination is McalSupply_PathAbs joined with what GetDirectoryNameLong returns
            // for CopyFrom_Abs.
            string sip_projectpath = "";

            // Compositon of Sip or Gip package path
                sip_projectpath = FileDirectoryExt.PathCombineLong(ConfigReader.Config.McalSupply_PathAbs, FileDirectoryExt.GetDirectoryNameLong(actionSet.McalPackage.CopyFrom_Abs));
            
            Logging.Log(1, "Copy directory, source", actionSet.McalPackage.CopyFrom_Abs);
            // After the recursive copy, the destination is stored on the package relative to
            // SipBase_PathAbs; ActionRemovePackage rebuilds the absolute path from that value, so
            // it must run after this action for the same package.
            Logging.Log(1, "               -> dest", sip_projectpath);

            // Copy all files and directories recursively
            FileDirectoryExt.CopyDirectoryLong(actionSet.McalPackage.CopyFrom_Abs, sip_projectpath, true, backgroundWorker);

            // find the relative path of this package within SIP
            actionSet.McalPackage.PathInSip_Rel = FileDirectoryExt.RelativePath(ConfigReader.Config.SipBase_PathAbs, sip_projectpath);
        }



        /// <summary>
        /// Perform Action RemovePackage with given Action Set
        /// 
        /// Throws exception:
        /// - InvalidDataException, if Action Set or referenced McalPackage are not existing
        /// - DirectoryNotFoundException, if sourec path doesn't exist 
        /// </summary>
        /// <param name="actionSet"></param>
        public static void ActionRemovePackage(ActionSet actionSet, BackgroundWorker backgroundWorker)
        {

            // Rebuilds the absolute path from SipBase_PathAbs and the relative path that
            // ActionCopyPackage stored on the package.
            string path = FileDirectoryExt.PathCombineLong(ConfigReader.Config.SipBase_PathAbs, actionSet.McalPackage.PathInSip_Rel);
            Logging.Log(1, "Remove directory, path", path);

            // Delete all files and directories recursively
            FileDirectoryExt.DeleteDirectoryLong(path, backgroundWorker);

            // Remove that relative path from Actin Set, because now the package doesn't exist anymore
            actionSet.McalPackage.PathInSip_Rel = "";

        }

        /// <summary>
        /// Actions on files in the SIP base directory
        /// 
        /// Action PatchFile
        /// 
        /// </summary>
        /// <param name="activeSet"></param>
        public static void ActionPatchFile(ActionSet actionSet, BackgroundWorker backgroundWorker)
        {
            // The as-cast gives null if the action is not a ConfigActionPatchFile; Execute only
            // routes ActionPatchFile actions here.
            ConfigActionPatchFile action = actionSet.Action as ConfigActionPatchFile;


            // When the condition is false the action does nothing and no file is patched.
            if (CheckActionCondition(action.Condition))
            {
                
                // MultiFile chooses between patching every path found for the resolved PathRel and
                // patching a single resolved path.
                if (action.MultiFile)
                {
                    // determines file list

                    List<string> resolvedFiles = FileDirectoryExt.LookForFileOrDirPathsWithException(ConfigReader.Config.SipBase_PathAbs,
                        ActionDataHandler.ReplaceAllVars(action.PathRel, true));

                    // An empty result is only logged; the loop below then patches nothing and the
                    // action still completes.
                    if (resolvedFiles.Count == 0)
                    {
                        Logging.Log(1, "No resolved paths of files", "Files with following relative (relative to SIP base path) path cannot be found:  PathRel=" + action.PathRel);
                    }

                    foreach (string file in resolvedFiles)                    
                    {
                        Logging.Log(1, "Resolved path of file", file);
                        // Variables in Pattern, ReplaceBOP and SkipPattern are replaced before the
                        // call, so they can refer to values from earlier DefVar actions.
                        PatchFiles.PatchFileGeneric(file, 
                            ActionDataHandler.ReplaceAllVars(action.Pattern, true), 
                            ActionDataHandler.ReplaceAllVars(action.ReplaceBOP, true),
                            ActionDataHandler.ReplaceAllVars(action.SkipPattern, true));

                    }

                }
                else
                {
                    // Only one path is resolved here; an empty or null result is logged as not
                    // found.
                    string resolvedPath = FileDirectoryExt.LookForFileOrDirPath(ConfigReader.Config.SipBase_PathAbs,
                        ActionDataHandler.ReplaceAllVars(action.PathRel, true));
                    
                    
                    if (String.IsNullOrEmpty(resolvedPath))
                    {
                        Logging.Log(1, "No resolved path of file", "File with following relative (relative to SIP base path) path cannot be found:  PathRel=" + action.PathRel);
                    }else
                    {
                        Logging.Log(1, "Resolved path of file", resolvedPath);
                    }
                    PatchFiles.PatchFileGeneric(resolvedPath,
                        ActionDataHandler.ReplaceAllVars(action.Pattern, true),
                        ActionDataHandler.ReplaceAllVars(action.ReplaceBOP, true),
                        ActionDataHandler.ReplaceAllVars(action.SkipPattern, true));
                }
            }

        }



        /// <summary>
        /// Actions on files in the SIP base directory
        /// 
        /// Action CopyPattern
        /// 
        /// </summary>
        /// <param name="activeSet"></param>
        public static void ActionCopyPattern(ActionSet actionSet, BackgroundWorker backgroundWorker)
        {
            ConfigActionCopyPattern action = actionSet.Action as ConfigActionCopyPattern;

            if (CheckActionCondition(action.Condition))
            {


                    // Both roots are resolved below SipBase_PathAbs from variable-replaced
                    // relative paths; matches are searched in the source root and the results are
                    // written into the target root.
                    string sourceRoot = FileDirectoryExt.LookForFileOrDirPath(ConfigReader.Config.SipBase_PathAbs,
                        ActionDataHandler.ReplaceAllVars(action.SourceRootRel, true));

                    string targetRoot = FileDirectoryExt.LookForFileOrDirPath(ConfigReader.Config.SipBase_PathAbs,
                        ActionDataHandler.ReplaceAllVars(action.TargetRootRel, true));
                    
                    Logging.Log(1, "Source root", sourceRoot);
                    Logging.Log(1, "Target root", targetRoot);

                    // Each entry GetDirectoriesLong returns is tested against the patterns and, on
                    // a match, copied or deleted as a whole directory.
                    var sourceDirs = FileDirectoryExt.GetDirectoriesLong(sourceRoot);

                    // Set once any directory passes both the source and the exclude test, so the
                    // no-directories message is logged only when nothing was handled.
                    bool foundDir = false;

                    foreach (var sourceDir in sourceDirs)
                    {
                        // get path of the match
                        string sourceDirName = FileDirectoryExt.GetDirectoryNameLong(sourceDir);

                        // SourcePattern is tested against the value GetDirectoryNameLong returned,
                        // not against the full entry path.
                        if (Regex.IsMatch(sourceDirName, action.SourcePattern, RegexOptions.IgnoreCase))
                        {
                            // then exclude matching pattern
                            if (action.ExcludePattern == ""
                                || !Regex.IsMatch(sourceDirName, action.ExcludePattern, RegexOptions.IgnoreCase))
                            {

                                // An empty ExcludePattern excludes nothing; otherwise a name
                                // matching it is skipped even though it matched SourcePattern.
                                foundDir = true;

                                // found directory matching pattern
                                string targetDirName = Regex.Replace(sourceDirName, action.SourcePattern, action.TargetBOP, RegexOptions.IgnoreCase);

                                // Target name example: SourcePattern ^(\w+)_tpl$ with TargetBOP $1
                                // turns Can_tpl into Can, so the target is targetRoot joined with
                                // Can.
                                string targetDirPath = FileDirectoryExt.PathCombineLong(targetRoot, targetDirName);

                                // Undo recomputes the same target names from the current source
                                // entries and deletes them, so it removes what a forward run
                                // created only while the source tree and patterns are unchanged.
                                if (actionSet.Action.Undo)
                                {
                                    // in case of undo, we need to delete the dir, that has been copied before during action execution
                                    Logging.Log(2, "Delete", targetDirPath);
                                    FileDirectoryExt.DeleteDirectoryLong(targetDirPath, backgroundWorker);

                                }
                                else
                                {
                                    // in non undo case, we need to copy the dir
                                    Logging.Log(2, "Copy", sourceDir);
                                    Logging.Log(2, "To", targetDirPath);

                                    // Each matched directory is copied recursively to its computed
                                    // target.
                                    FileDirectoryExt.CopyDirectoryLong(sourceDir, targetDirPath, true);
                                }

                            }
                        }

                    }

                    #region informing the user, that there was no subdirectorie to copy
                    // Logging only; finding nothing is not treated as an error.
                    if (!foundDir)
                    {
                        if (actionSet.Action.Undo)
                        {
                            Logging.Log(2, "No directories to delete", "No directories found in root folder=" + sourceRoot + ", which match to pattern=" + action.SourcePattern);
                        }
                        else
                        {
                            Logging.Log(2, "No directories to copy", "No directories found in root folder=" + sourceRoot + ", which match to pattern=" + action.SourcePattern);
                        }

                    }
                    #endregion

                    // now the same for the copy of a single file

                    var sourceFiles = FileDirectoryExt.GetFilesLong(sourceRoot);
                    {
                        // Files in the source root go through the same source and exclude tests
                        // and TargetBOP renaming as the directories, with their own found flag.
                        bool foundFile = false;

                        foreach (var sourceFile in sourceFiles)
                        {

                            // get path of the match
                            string sourceFileName = FileDirectoryExt.GetDirectoryNameLong(sourceFile);

                            if (Regex.IsMatch(sourceFileName, action.SourcePattern, RegexOptions.IgnoreCase))
                            {

                                // then exclude matching pattern
                                if (action.ExcludePattern == ""
                                    || !Regex.IsMatch(sourceFileName, action.ExcludePattern, RegexOptions.IgnoreCase))
                                {
                                    foundFile = true;

                                    // found file matching pattern
                                    string targetFileName = Regex.Replace(sourceFileName, action.SourcePattern, action.TargetBOP, RegexOptions.IgnoreCase);

                                    string targetFilePath = FileDirectoryExt.PathCombineLong(targetRoot, targetFileName);

                                    if (actionSet.Action.Undo)
                                    {
                                        // in case of undo, we need to delete the file, thad has been copied before during action execution
                                        Logging.Log(2, "Delete", targetFilePath);
                                        // The existence check lets undo pass over a target file
                                        // that is already gone without calling delete on it.
                                        if (FileDirectoryExt.ExistsFile(targetFilePath))
                                            FileDirectoryExt.DeleteFileLong(targetFilePath);

                                    }
                                    else
                                    {
                                        // in non undo case, we need to copy the file
                                        Logging.Log(2, "Copy", sourceFile);
                                        Logging.Log(2, "To", targetFilePath);

                                        // The file is copied into targetRoot under its renamed
                                        // name.
                                        FileDirectoryExt.CopyFileLong(sourceFile, targetFilePath, true);
                                    }


                                }

                            }
                        }
                        if (!foundFile)
                        {
                            // informing the user, that there was no file to copy
                            if (actionSet.Action.Undo)
                            {
                                Logging.Log(2, "No files to delete", "No files found in root folder=" + sourceRoot + ", which match to pattern=" + action.SourcePattern);

                            }
                            else
                            {
                                Logging.Log(2, "No files to copy", "No files found in root folder=" + sourceRoot + ", which match to pattern=" + action.SourcePattern);
                            }
                        }

                    }

            }
        }



        /// <summary>
        /// Actions on files in the SIP base directory
        /// 
        /// Action RenameFiles
        /// 
        /// </summary>
        /// <param name="activeSet"></param>
        public static void ActionRenameFile(ActionSet actionSet, BackgroundWorker backgroundWorker)
        {
            ConfigActionRenameFile action = actionSet.Action as ConfigActionRenameFile;

            if (CheckActionCondition(action.Condition))
            {
                // Each tuple holds the original file name, the new file name and the directory, in
                // that order; the loop further down turns each one into a move in either
                // direction.
                List<Tuple<string, string, string>> result = new List<Tuple<string,string,string>>();

                string fileName = "";

                // Single-file mode renames the one file named in PathRel to NewName; multi-file
                // mode derives each new name by regex replacement on the found paths.
                if (!action.MultiFile)
                {                
                    string path = ActionDataHandler.ReplaceAllVars(action.PathRel, true);
                    // Only the directory part is resolved below the SIP base. The file name is
                    // taken from PathRel as written, after variable replacement, and so is the
                    // new name.
                    string subpath = FileDirectoryExt.GetPathLong(path);

                    string directory = FileDirectoryExt.LookForFileOrDirPath(ConfigReader.Config.SipBase_PathAbs,
                        subpath);
                    fileName = FileDirectoryExt.GetFileNameLong(path);
                    string ren = ActionDataHandler.ReplaceAllVars(action.NewName, false);

                    if (action.ExcludePattern != null)
                    {
                        if (action.ExcludePattern == ""
                            || !Regex.IsMatch(fileName, action.ExcludePattern, RegexOptions.IgnoreCase))
                        {
                            result.Add(new Tuple<string, string, string>(fileName,ren,directory));
                        }
                    }

                }
                else
                {
                    List<string> paths = new List<string>();

                    // PathRel serves twice: to find the files below SipBase_PathAbs and, below, as
                    // the regex that is replaced in each found path.
                    string pathRel = ActionDataHandler.ReplaceAllVars(action.PathRel, true);

                    string newName = ActionDataHandler.ReplaceAllVars(action.NewName, true);

                    paths = FileDirectoryExt.LookForFileOrDirPaths(ConfigReader.Config.SipBase_PathAbs,
                        pathRel);

                    foreach (string path in paths)
                    {
                        string sp = FileDirectoryExt.GetPathLong(path);
                        fileName = FileDirectoryExt.GetFileNameLong(path);
                        // The replacement runs on the whole path and only the file name of the
                        // result is kept; with PathRel (\w+)_old\.c and NewName $1_new.c, a found
                        // path ending in Can_old.c gives the new name Can_new.c.
                        string ren = Regex.Replace(path, pathRel, newName, RegexOptions.IgnoreCase);
                        string n = FileDirectoryExt.GetFileNameLong(ren);

                        // An empty ExcludePattern keeps every file; a file name matching it is
                        // left out.
                        if (action.ExcludePattern == ""
                            || !Regex.IsMatch(fileName, action.ExcludePattern, RegexOptions.IgnoreCase))
                        {
                            result.Add(new Tuple<string, string, string>(fileName, n, sp));
                        }
                    }

                }

                // fileName holds only the name of the last examined file, so in multi-file mode the
                // message names just one file.
                if (result.Count() == 0 && action.ExcludePattern != null)
                {
                    Logging.Log(0, "No file to rename", "File=" + fileName + " is excluded due to exclude pattern="+action.ExcludePattern);
                }

                foreach (Tuple<string, string, string> t in result)
                {
                    string oldName = ""; 
                    string file = "";
                    string path = "";
                    string newName = "";

                    string sp = t.Item3;

                    // Forward, the file under its original name (Item1) is moved to Item2; undo
                    // moves the file under Item2 back to Item1. In both cases path is the name
                    // expected now and file the name wanted after the move.
                    if (action.Undo)
                    {
                        oldName = t.Item1;
                        newName = t.Item2;
                        path = FileDirectoryExt.PathCombineLong(sp, newName);
                        file = FileDirectoryExt.PathCombineLong(sp, oldName);
                    }
                    else
                    {
                        newName = t.Item1;
                        file = FileDirectoryExt.PathCombineLong(sp, t.Item2);
                        path = FileDirectoryExt.PathCombineLong(sp, newName);
                    }

                    
                    Logging.Log(0, "Rename file: ", path);
                    Logging.Log(1, "to: ", file);


                    // A missing source with an existing target counts as already done, so a
                    // repeated run only logs; if neither exists an error is logged and the next
                    // tuple is processed.
                    if (FileDirectoryExt.ExistsFile(path))
                    {
                        FileDirectoryExt.Move(path, file);
                    }
                    else if (FileDirectoryExt.ExistsFile(file))
                    {
                        Logging.Log(0, "Result", "File already seems to be renamed. Found: " + file);
                    }
                    else
                    {
                        Logging.Error("Neither file nor the renamed one has been found!", "");
                        Logging.Log(1, "FilePath", path);
                        Logging.Log(1, "Renamed FilePath", file);
                    }
                }
                

            }
        }



        /// <summary>
        /// Actions on files in the SIP base directory
        /// 
        /// Action Remove
        /// 
        /// </summary>
        /// <param name="activeSet"></param>
        public static void ActionRemove(ActionSet actionSet, BackgroundWorker backgroundWorker)
        {

            ConfigActionRemove action = actionSet.Action as ConfigActionRemove;
                       
            if (CheckActionCondition(action.Condition))
            {
                // The pattern is logged before variable replacement; the replaced form is logged
                // only when nothing is found.
                Logging.Log(1, "Path pattern", action.PathRel);

                // Every path found for the variable-replaced PathRel is deleted; the list may hold
                // directories and files alike.
                var pathsToDelete = FileDirectoryExt.LookForFileOrDirPaths(ConfigReader.Config.SipBase_PathAbs, 
                    ActionDataHandler.ReplaceAllVars(action.PathRel, true));
                
                
                if (pathsToDelete.Count() == 0)
                {
                    Logging.Log(2, "No directories found", "No directories found in SIP base path which match relative path RelPath=" + action.PathRel
                        + ", Replaced Variables: RelPath="+ ActionDataHandler.ReplaceAllVars(action.PathRel, true));
                }

                foreach (var path in pathsToDelete)
                {
                    Logging.Log(2, "deleting", path);

                    // Directories are removed recursively with the worker; anything else is
                    // deleted as a file.
                    if (FileDirectoryExt.ExistsDirectory(path))                    
                        FileDirectoryExt.DeleteDirectoryLong(path, backgroundWorker);
                    else
                        FileDirectoryExt.DeleteFileLong(path);
                }
            }
        }


        /// <summary>
        /// Exception type carrying only a message; it adds no members of its own.
        /// </summary>
        public class ActionHandlerWarning : System.Exception
        {
            public ActionHandlerWarning(string Message)
                : base(Message)
            {
            }

        }


        /// <summary>
        /// Actions on files in the SIP base directory
        /// 
        /// Action DefVar
        /// 
        /// </summary>
        /// <param name="activeSet"></param>
        public static void ActionDefVar(ActionSet actionSet, BackgroundWorker backgroundWorker)
        {

            ConfigActionDefVar action = actionSet.Action as ConfigActionDefVar;

            // DefVar has four forms, tried in this order: a path pattern, a pattern inside a file,
            // a literal Value, and a BaseValue with BasePattern. The first non-empty setting
            // decides; if that form finds no match the variable stays undefined and the later
            // forms are not tried.
            if (CheckActionCondition(action.Condition))
            {

                // Type 1) 
                if (action.LookForPathPattern != "")
                {

                    // The variable-replaced pattern is used both to resolve a path below
                    // SipBase_PathAbs and as the regex run against that resolved path.
                    string path = ActionDataHandler.ReplaceAllVars(action.LookForPathPattern, true);

                    string resolvedPath = FileDirectoryExt.LookForFileOrDirPath(ConfigReader.Config.SipBase_PathAbs,path);

                    Logging.Log(1, "Def. var. using a path", path);
                    Logging.Log(2, "resolved path", resolvedPath);



                    if (Regex.IsMatch(resolvedPath, path, RegexOptions.IgnoreCase))
                    {
                        Logging.Log(2, "applying pattern", path);

                        // The leading .* swallows everything before the match, so the value is
                        // ValueBOP plus any text after the match: resolved path C:/sip/Can_4.2/x
                        // with pattern Can_(\d\.\d) and ValueBOP $1 gives 4.2/x.
                        string value = Regex.Replace(resolvedPath, ".*" + path, action.ValueBOP, RegexOptions.IgnoreCase);

                        // store variable
                        ActionDataHandler.SetVariable(action.Name, value);
                        Logging.Log(2, "result", action.Name + " = " + value);

                        // Returning here skips the no-match logging below.
                        return;
                    }
                    Logging.Log(2, "no match of value pattern", path);
                    Logging.Log(2, "result", "variable not defined");
    
                }

                // Type 2)
                else
                    if (action.LookForPatternInFile != "")
                    {

                        string pattern = ActionDataHandler.ReplaceAllVars(action.LookForPatternInFile, true);

                        // The file comes from the variable-replaced PathRel; it is read line by
                        // line and each line is searched with the pattern.
                        string path = FileDirectoryExt.LookForFileOrDirPath(ConfigReader.Config.SipBase_PathAbs,
                            ActionDataHandler.ReplaceAllVars(action.PathRel, true));

                        Logging.Log(1, "Def. var. using a pattern", pattern);
                        Logging.Log(2, "File path", path);


                        System.IO.StreamReader f = new System.IO.StreamReader(path);
                        string line = "";


                        // Counts assignments; only the first non-empty match anywhere in the file
                        // sets the variable.
                        int matches = 0;

                        // The reader is disposed also when a pattern or a read throws.
                        using (f)
                        while ((line = f.ReadLine()) != null)
                        {
                            var result = Regex.Matches(line, pattern, RegexOptions.IgnoreCase);

                            // Two or more matches in one line log an error here, and every match
                            // after the first logs again in the loop below, while the variable
                            // keeps the value from the first match.
                            if (result.Count>1)
                            {
                                Logging.Error("LookForPatternInFile", "Pattern was found more than once");
                            }

                            foreach (Match nextMatch in result)
                            {
                                if (matches > 0)
                                {
                                    Logging.Error("LookForPatternInFile", "Pattern was found more than once");
                                }
                                else
                                if (nextMatch.Length > 0)
                                {

                                    // Replace runs on the whole line, so text outside the match is
                                    // kept: with pattern VERSION\s+(\d+) and ValueBOP $1, the line
                                    // #define VERSION 42 becomes #define 42.
                                    string value = Regex.Replace(line, pattern, action.ValueBOP, RegexOptions.IgnoreCase);

                                    // store variable
                                    ActionDataHandler.SetVariable(action.Name, value);
                                    Logging.Log(2, "result", action.Name + " = " + value);
                                    matches++;
                                }
                            }
                        }
                        f.Close();
                        // With no match the variable is left undefined and only logged.
                        if (matches == 0)
                        {

                            Logging.Log(2, "no match of value pattern", pattern);
                            Logging.Log(2, "result", "variable not defined");
                            return;
                        }
                    
                    }
                    else
                    {
                        // A literal Value is stored as written, without variable replacement.
                        if (action.Value != null && action.Value != "")
                        {
                                // Type 3)
                                Logging.Log(1, "Define variable","");

                                // store variable
                                ActionDataHandler.SetVariable(action.Name, action.Value);
                                Logging.Log(2, "result", action.Name + " = "+ action.Value);

                                return;
                            

                        }
                        // Type 4)
                        else if (action.BaseValue != null && action.BaseValue != "")
                        {

                            Logging.Log(1, "Define variable using base value and a pattern", "");
                            Logging.Log(2, "Base value", action.BaseValue);
                            Logging.Log(2, "Base pattern", action.BasePattern);
                            Logging.Log(2, "Value based on Pattern", action.ValueBOP);


                            // BaseValue and BasePattern are variable-replaced, ValueBOP is used as
                            // written: BaseValue resolving to 4.2.1 with BasePattern
                            // ^(\d+)\.(\d+).* and ValueBOP $1$2 gives 42.
                            string baseValue = ActionDataHandler.ReplaceAllVars(action.BaseValue, true);
                            string basePattern = ActionDataHandler.ReplaceAllVars(action.BasePattern, true);

                            if (Regex.IsMatch(baseValue, basePattern, RegexOptions.IgnoreCase))
                            {

                                string value = Regex.Replace(baseValue, basePattern, action.ValueBOP, RegexOptions.IgnoreCase);

                                // store variable
                                ActionDataHandler.SetVariable(action.Name, value);
                                Logging.Log(2, "Resulting value", value);

                                return;
                            }
                            // No match leaves the variable undefined; only a log entry is written.
                            Logging.Log(2, "No resulting value found", "base pattern=" + basePattern +" not found in resolved base value="+ baseValue);
                        }
                    }


            }
        }


        /// <summary>
        /// Check if condition is met
        /// 
        /// Throws: InvalidDataException if at least one referenced action set does not exist
        /// </summary>
        /// <param name="activeSet"></param>
        public static bool CheckActionCondition(ConfigActionCondition condition)
        {
            // No condition means it's per se true
            if (condition != null)
            {
                // Match is the regex and the variable-replaced Pattern is the text searched:
                // Pattern resolving to 4.2.1 with Match ^4\. gives true, with Match ^5 gives
                // false.
                Logging.Log(1, "Evaluate condition for action", "" );

                string pattern = ActionDataHandler.ReplaceAllVars(condition.Pattern, true);
                string match = ActionDataHandler.ReplaceAllVars(condition.Match, true);

                if (Regex.IsMatch(pattern, match, RegexOptions.IgnoreCase))
                {
                    Logging.Log(2, "condition evaluated to true", pattern + " within " + match);
                    return true;
                }
                Logging.Log(2, "condition evaluated to false", pattern + " not within " + match);
                return false;
            }
            return true;
        }


    
    }
}
