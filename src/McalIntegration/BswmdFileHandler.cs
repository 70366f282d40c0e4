/*
 * Finds the BSWMD derivatives available in the SIP, then builds and runs the file copies for one
 * chosen derivative, and can also delete files by pattern. GetDerivatives fills the derivative
 * list in one of two ways: it scans the SIP base with a regex, or it filters the configured
 * derivatives through file-existence conditions. The caller passes one entry's FileNameFragment to
 * DetermineListOfBswmdFiles, which rebuilds BswmdFilesToCopy from the copy configs. CopyBswmdFiles
 * works on whatever that last call left, so it must run afterwards. DeleteBswmdFiles uses the copy
 * configs' remove patterns on its own, and both report progress through a BackgroundWorker.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace McalIntegration
{
    /// <summary>
    /// Keeps the derivative list and the pending copy list between calls, so one instance has to be
    /// used across GetDerivatives, DetermineListOfBswmdFiles and the copy step.
    /// </summary>
    internal class BswmdFileHandler
    {
        // The following definitions are used to obtain the BSWMDs for evaluation
        public class BswmdDerivative
        {
            /// <summary>
            /// Name comes from the display text, and FileNameFragment is the text later passed to
            /// DetermineListOfBswmdFiles and matched against file names.
            /// </summary>
            public string Name { get; set; }
            public string FileNameFragment { get; set; }
        }

        public class BswmdDerivatives
        {            
            public BswmdDerivatives()
            {
                Derivatives = new List<BswmdDerivative>();
            }

            public List<BswmdDerivative> Derivatives;
            
            public void Add(string name, string fileNameFragment)
            {
                Derivatives.Add(new BswmdDerivative() { Name = name, FileNameFragment = fileNameFragment});
            }
        }

        /// <summary>
        /// Replaced by a new instance on every GetDerivatives call, so a list returned earlier is
        /// not changed by a later scan.
        /// </summary>
        private BswmdDerivatives Derivatives;
        /// <summary>
        /// Cleared and refilled by DetermineListOfBswmdFiles. GetListOfBswmdFiles returns this same
        /// instance, so a caller holding it sees the next rebuild.
        /// </summary>
        private List<CopyTask> BswmdFilesToCopy;
        public BswmdFileHandler()
        {
            Derivatives = new BswmdDerivatives();
            BswmdFilesToCopy = new List<CopyTask>();
        }
        public BswmdDerivatives GetDerivatives()
        {
            // Starting from an empty list keeps repeated calls from piling up entries.
            Derivatives = new BswmdDerivatives();
            if( ConfigReader.Config.BswmdDerivativesCfg.UsePatternToGetDerivatives == true )
            {
                // Variables are substituted before the text is used as a regex.
                string dpScanPattern = ActionDataHandler.ReplaceAllVars(ConfigReader.Config.BswmdDerivativesCfg.ScanPattern, true);
                // Recursive regex search below the SIP base. When nothing matches, the result is
                // an empty list rather than an exception.
                List<string> filepaths = FileDirectoryExt.LookForFileOrDirPaths(ConfigReader.Config.SipBase_PathAbs, dpScanPattern);
                if (filepaths.Count == 0)
                {
                    Logging.Log(Logging.ErrorLevel.INFO, "No derivatives found", "Pattern used for scan=" + dpScanPattern + ", Searched files in folder and all sub folders of SipBase absolute path=" + ConfigReader.Config.SipBase_PathAbs);
                }
                
                foreach (string filepath in filepaths)
                {
                    // The ".*" prefix makes the match start at the beginning of the path, so the
                    // DisplayName replacement, which may use the scan pattern's groups, replaces
                    // the whole path up to the end of the match. Example: path
                    // C:\sip\Mcal_X1\a.arxml, pattern Mcal_(\w+)\\a\.arxml and DisplayName $1 give
                    // X1.
                    string dpName = System.Text.RegularExpressions.Regex.Replace(filepath, ".*" + dpScanPattern, ConfigReader.Config.BswmdDerivativesCfg.DisplayName, RegexOptions.IgnoreCase);
                    // The same replacement with IdentifyingFileFragment gives the fragment stored
                    // next to the name.
                    string dpValue = System.Text.RegularExpressions.Regex.Replace(filepath, ".*" + dpScanPattern, ConfigReader.Config.BswmdDerivativesCfg.IdentifyingFileFragment, RegexOptions.IgnoreCase);
                    Derivatives.Add( dpName, dpValue );
                    Logging.Log(Logging.ErrorLevel.INFO, "Found derivative", "Name=" + dpName + ", IdentifyingFileFragment=" + dpValue);
                }
            }
            else
            {
                // evaluate the configured conditions first
                foreach (ConfigReader.BswmdDerivativeCondition derivativeCondition in ConfigReader.Config.BswmdDerivativesCfg.Conditions)
                {
                    // A condition is true when its pattern resolves to exactly one file or
                    // directory. LookForFileOrDirPath throws when it finds none or several, and
                    // the catch turns both cases into false.
                    try
                    {
                        if ((string)derivativeCondition.Condition != "")
                        {
                            string conditionPattern = ActionDataHandler.ReplaceAllVars((string)derivativeCondition.Condition, true);
                            if (FileDirectoryExt.LookForFileOrDirPath(ConfigReader.Config.SipBase_PathAbs, conditionPattern) != "")
                            {
                                derivativeCondition.EvalResult = true;
                            }
                            else
                            {
                                derivativeCondition.EvalResult = false;
                            }
                        }
                        else
                        {
                            // An empty condition counts as met.
                            derivativeCondition.EvalResult = true;
                        }
                    }
                    catch
                    {
                        // no unique file or directory found for the condition
                        derivativeCondition.EvalResult = false;
                    }
                }

                // Derivatives are filtered only after every condition above has its EvalResult
                // set. A derivative without a ConditionName is always listed.
                foreach (ConfigReader.BswmdDerivativeConfig derivative in ConfigReader.Config.BswmdDerivativesCfg.Derivatives)
                {
                    if ((derivative.ConditionName == "") || (derivative.ConditionName == null))
                    {
                        Logging.Log(Logging.ErrorLevel.INFO, "Found derivative", "Name=" + derivative.Name + ", IdentifyingFileFragment=" + derivative.Value);
                        Derivatives.Add(derivative.Name, derivative.Value);
                    }
                    else if (ConfigReader.Config.BswmdDerivativesCfg.GetConditionEvalResult(derivative.ConditionName))
                    {
                        Logging.Log(Logging.ErrorLevel.INFO, "Found derivative", "Name=" + derivative.Name + ", IdentifyingFileFragment=" + derivative.Value + " ConditionName: " + derivative.ConditionName);
                        Derivatives.Add(derivative.Name, derivative.Value);
                    }
                    else
                    {
                        // A derivative whose condition failed is only logged and is left out of
                        // the list.
                        Logging.Log(Logging.ErrorLevel.INFO, "No derivatvie found", "No derivative found: Name=" + derivative.Name + ", IdentifyingFileFragment=" + derivative.Value + " due to failed condition with ConditionName: " + derivative.ConditionName);
                    }
                }
            }
            return Derivatives;
        }
        /// <summary>
        /// Runs each configured variable action as a single-action ActionSet, in list order.
        /// </summary>
        public void EvaluateVariables(List<ConfigReader.ConfigActionDefVar> config)
        {
            foreach (ConfigReader.ConfigActionDefVar action_def_var in config)
            {
                ActionSetHandler.Execute( new ActionSet() { Action = action_def_var }, null);
            }
        }
        /// <summary>
        /// The fragment is stored as the variable IdentifyingFileFragment before the pre-copy
        /// variable actions run and before any pattern is resolved. That way those actions and the
        /// ReplaceAllVars calls below see the chosen derivative.
        /// </summary>
        public void DetermineListOfBswmdFiles(string fileFragement)
        {
            Logging.Log(Logging.ErrorLevel.INFO, "Chosen IdentifyingFileFragement", fileFragement);
            ActionDataHandler.SetVariable("IdentifyingFileFragment", fileFragement);

            EvaluateVariables(ConfigReader.Config.BswmdDerivativesCfg.VarActionsBeforeCopy);

            // Cleared once per call, then the entries from every applicable copy config are
            // appended.
            BswmdFilesToCopy.Clear();

            foreach (ConfigReader.BswmdCopyConfig copyConfig in
            ConfigReader.Config.BswmdDerivativesCfg.CopyConfig)
            {
                // A copy config without a condition always applies. Otherwise CheckActionCondition
                // decides.
                if ((copyConfig.condition == null) || ((copyConfig.condition != null) && ActionSetHandler.CheckActionCondition(copyConfig.condition))
                )
                {
                    // Get McalPackage object of the related package
                    McalPackage package = DataContainer.GetMcalPackageIfAvailable(copyConfig.RelatedPackage);
                    // A config whose package is not available, or has an empty PathInSip_Rel, is
                    // skipped entirely.
                    if ((package != null) && (package.PathInSip_Rel != ""))
                    {
                        string pattern = ActionDataHandler.ReplaceAllVars(copyConfig.Pattern, true);
                        string excludePattern = ActionDataHandler.ReplaceAllVars(copyConfig.ExcludePattern, true);
                        string targetBOP = ActionDataHandler.ReplaceAllVars(copyConfig.TargetBOP, true);

                        List<string> list = FileDirectoryExt.LookForFileOrDirPaths(ConfigReader.Config.SipBase_PathAbs, pattern);

                        // Exclusion runs only when the configured ExcludePattern text is
                        // non-empty. The matching itself then uses the variable-resolved form.
                        if (copyConfig.ExcludePattern != "")
                        {
                            bool notifyFound = false;
                            // Walking backwards keeps RemoveAt from shifting entries that have not
                            // been visited yet.
                            for (int i = list.Count - 1; i >= 0; i--)
                            {
                                if (System.Text.RegularExpressions.Regex.IsMatch(list[i], excludePattern, RegexOptions.IgnoreCase))
                                {
                                    Logging.Log(Logging.ErrorLevel.INFO, "Excluded Files", "File excluded: " + list[i] + ", Used Exclude Pattern=" + excludePattern);
                                    list.RemoveAt(i);
                                    notifyFound = true;
                                }
                            }
                            // give log information if no files are excluded
                            if (notifyFound == false)
                            {
                                Logging.Log(Logging.ErrorLevel.INFO, "No Excluded Files", "No Files found to exclude. Used Exclude Pattern=" + excludePattern + ", searched files with pattern=" + pattern);
                                
                            }
                        }

                        // remove all files that does not match to bswmd file name
                        if (copyConfig.RenesasType)
                        {
                            // Backwards again because of RemoveAt. Only the file name segment is
                            // tested, so a fragment that appears only in a directory name does not
                            // keep a file.
                            for (int i = list.Count - 1; i >= 0; i--)
                            {
                                string tmpPath = FileDirectoryExt.GetFileNameLong(list[i]);

                                // A range like 03_to_05 in the file name is expanded to _03_04_05,
                                // so a fragment such as 04 matches a file that covers several
                                // derivatives. Only a range with two digits at both ends is expanded.
                                System.Text.RegularExpressions.MatchCollection replaceMatches = System.Text.RegularExpressions.Regex.Matches(
                                    tmpPath, "([0-9]{2}_to_[0-9]{2})", RegexOptions.IgnoreCase);

                                string expandedRanges = "";
                                for (int m = 0; m < replaceMatches.Count; m++)
                                {
                                    string val = replaceMatches[m].Value;

                                    // The two digits before and after _to_ are the range bounds. A
                                    // reversed range such as 05_to_03 adds nothing, because the
                                    // inner loop does not run.
                                    int first = System.Convert.ToInt32(val.Substring(0, 2));
                                    int second = System.Convert.ToInt32(val.Substring(val.Length - 2, 2));

                                    for (int j = first; j <= second; j++)
                                    {
                                        // D2 keeps the two-digit form, so 03_to_05 appends
                                        // _03_04_05.
                                        expandedRanges += "_" + String.Format("{0:D2}", j);
                                    }
                                }

                                tmpPath += expandedRanges;
                                // The fragment goes into the regex as it is and must follow an
                                // underscore. Example: Foo_03_to_05.arxml becomes
                                // Foo_03_to_05.arxml_03_04_05, which fragment 04 keeps and
                                // fragment 06 removes.
                                if (!System.Text.RegularExpressions.Regex.IsMatch(tmpPath, ".*_" + fileFragement + ".*", RegexOptions.IgnoreCase))
                                {
                                    list.RemoveAt(i);
                                }
                            }
                        }

                        foreach (string bswmd in list)
                        {
                            // Only the part of the path matched by pattern is replaced by
                            // targetBOP, and text before and after the match is kept. The target
                            // is therefore the source path with that section rewritten.
                            string target = System.Text.RegularExpressions.Regex.Replace(bswmd, pattern, targetBOP, RegexOptions.IgnoreCase);
                            BswmdFilesToCopy.Add(new CopyTask() { FilePath = bswmd, TargetPath = target });
                        }


                    }
                }

                // Logged inside the copy-config loop, so the count is the running total after each
                // config.
                Logging.Log(Logging.ErrorLevel.INFO, "Found " + BswmdFilesToCopy.Count + " files", "");
            }

        }
        /// <summary>
        /// Returns the live list, not a copy.
        /// </summary>
        public List<CopyTask> GetListOfBswmdFiles()
        {
            return BswmdFilesToCopy;
        }
        /// <summary>
        /// One source path and the destination it is copied to.
        /// </summary>
        public class CopyTask
        {
            public string FilePath { get; set; }
            public string TargetPath { get; set; }
        }
        /// <summary>
        /// Copies in list order and overwrites existing targets. CopyFileLong throws on a missing
        /// source, which ends the loop and leaves the later files uncopied. The progress percent is
        /// always 0 and only the message changes.
        /// </summary>
        public object CopyBswmdFiles(System.ComponentModel.BackgroundWorker backgroundWorker)
        {
            foreach (CopyTask task in BswmdFilesToCopy)
            {
                Logging.Log(Logging.ErrorLevel.INFO, "File", task.FilePath);
                Logging.Log(Logging.ErrorLevel.WARNING, "to", task.TargetPath);
                FileDirectoryExt.CopyFileLong(task.FilePath, task.TargetPath, true);
                backgroundWorker.ReportProgress(0, new ActionSetHandler.Feedback() { Result = ActionSetHandler.Feedback.ResultType.Running, Message = "Copy file: " + task.FilePath });
            }

            return new ActionSetHandler.Feedback() { Result = ActionSetHandler.Feedback.ResultType.Ok, Message = "" };
        }

        // -----------------------------------------------------------------------------
        // -----------------------------------------------------------------------------
        public object DeleteBswmdFiles(System.ComponentModel.BackgroundWorker backgroundWorker)
        {
            // Every copy config is used here, with no condition or package check, and its
            // RemovePattern is resolved with the current variable values.
            foreach (ConfigReader.BswmdCopyConfig copyConfig in ConfigReader.Config.BswmdDerivativesCfg.CopyConfig)
            {
                string pattern = ActionDataHandler.ReplaceAllVars(copyConfig.RemovePattern, true);

                List<string> list = FileDirectoryExt.LookForFileOrDirPaths(ConfigReader.Config.SipBase_PathAbs, pattern);

                // Finding no files is only logged, not treated as an error.
                if (list.Count() == 0)
                {
                    Logging.Log(Logging.ErrorLevel.INFO, "No files to delete found", "No files found in SIP which match pattern=" + pattern + ", SipBase absolute path=" + ConfigReader.Config.SipBase_PathAbs);
                }

                foreach (string bswmd in list)
                {
                    Logging.Log(Logging.ErrorLevel.INFO, "Delete file", bswmd);
                    FileDirectoryExt.DeleteFileLong(bswmd);
                    backgroundWorker.ReportProgress(0, new ActionSetHandler.Feedback() { Result = ActionSetHandler.Feedback.ResultType.Running, Message = "Delete file: " + bswmd });
                }
            }

            return new ActionSetHandler.Feedback() { Result = ActionSetHandler.Feedback.ResultType.Ok, Message = "" };
        }
    }
}
