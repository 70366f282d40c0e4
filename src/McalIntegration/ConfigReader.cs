/*
 * Reads an XML configuration file into the static Config and defines the types that hold it: sets
 * of expected packages, ordered action lists for the install, prepare, undo-prepare, remove and
 * finalize sections, and settings for scanning and copying Bswmd derivatives. ParseConfig is the
 * entry point. It replaces Config, resolves the SipBase and McalSupply paths, and for schema
 * versions beginning with "2" calls ReadPackageSets, then ReadActions for each section, then
 * ReadBswmdDef. The readers share a line counter passed by reference, so any failure is rethrown
 * with the line of the element last being read. Undo entries copy actions already stored in
 * PrepareActions, so Prepare has to be parsed before UndoPrepare.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;

namespace McalIntegration
{
    /// <summary>
    /// Outer container whose nested types model the configuration and whose static methods fill
    /// Config. GetPackages reads Config, so ParseConfig must have run first or the call fails on a
    /// null reference.
    /// </summary>
    public class ConfigReader
    {
        /// <summary>
        /// Result of the last ParseConfig call, shared by every static reader here. Each parse
        /// assigns a fresh MipConfig before reading anything, so results from an earlier file never
        /// mix with a new one.
        /// </summary>
        public static MipConfig Config;

        /// <summary>
        /// One Packages element of the file; ReadPackageSets creates one instance per Packages
        /// element found anywhere in the document, in document order.
        /// </summary>
        public class ConfigPackageSet
        {
            public string Summary { get; set; }
            public List<ConfigPackage> Packages { get; set; }

            public ConfigPackageSet()
            {
                this.Summary = "";
                this.Packages = new List<ConfigPackage>();
            }

        }

        /// <summary>
        /// Describes one expected package. It is identified either by a name (NameExpected,
        /// optionally used as a regex) or by a folder tree (ExpectedMcalStructure), never both, as
        /// enforced in ReadPackageSets.
        /// </summary>
        public class ConfigPackage
        {
            public string Summary { get; set; }
            /// <summary>
            /// Starts at -1 so an unparsed package is distinguishable; ReadPackageSets overwrites
            /// it from the required Id attribute and rejects duplicates within one set.
            /// </summary>
            public int Id;
            public string NameExpected { get; set; }
            public string AcceptedPackages { get; set; }
            public bool UsesStructureExpected { get; set; }
            public string NameDescription { get; set; }
            public string Description { get; set; }
            public bool Mandatory { get; set; }
            /// <summary>
            /// True only when the package had a NameDescription element and NameExpected contains
            /// '*' or '|'; CheckIfCompatible depends on it.
            /// </summary>
            public bool UsesRegex { get; set; }
            /// <summary>
            /// Neither this nor the two lists below are filled by the readers in this class; the
            /// match starts as null and the lists start empty.
            /// </summary>
            public McalPackageInSip_Comparisson MatchingPackageInSip { get; set; }
            public List<McalPackageInSip_Comparisson> CompatiblePackagesInSip { get; set; }
            public List<McalPackageInSip_Comparisson> ComparablePackagesInSip { get; set; }
            /// <summary>
            /// Root of the expected folder tree. ReadPackageSets names it "StructureExpected" and
            /// ReadFolder hangs the configured Folder elements beneath it; it stays an empty
            /// unnamed folder for name-based packages.
            /// </summary>
            public Folder ExpectedMcalStructure { get; set; }

            public ConfigPackage()
            {
                this.Summary = "";
                this.NameExpected = "";
                this.AcceptedPackages = "";
                this.UsesStructureExpected = false;
                this.NameDescription = "";
                this.Description = "";
                this.Mandatory = false;
                this.Id = -1;
                this.UsesRegex = false;
                this.CompatiblePackagesInSip = new List<McalPackageInSip_Comparisson>();
                this.ComparablePackagesInSip = new List<McalPackageInSip_Comparisson>();
                this.ExpectedMcalStructure = new Folder();
            }

            /// <summary>
            /// Treats NameExpected as a case-insensitive regular expression and reports whether it
            /// matches anywhere in PackageName; for example "can.*drv" matches "MyCanDrv_v2".
            /// Packages with UsesRegex false are never compatible, whatever the name.
            /// </summary>
            public bool CheckIfCompatible(string PackageName)
            {
                if (this.UsesRegex)
                {
                    if (System.Text.RegularExpressions.Regex.IsMatch(PackageName, this.NameExpected, System.Text.RegularExpressions.RegexOptions.IgnoreCase))
                    {
                        return true;
                    }

                    return false;
                }
                else
                {
                    return false;
                }
            }

            /// <summary>
            /// Classic edit distance between NameExpected and the given name, counting
            /// single-character inserts, deletes and substitutions, all case-sensitive. For
            /// NameExpected "abc" and to "abd", only the final substitution costs 1, so the result
            /// is 1.
            /// </summary>
            public int ComputeLevenshteinDistanceOfPackageName(string to)
            {
                // With one side empty the distance is the other's length, e.g. "" against "abcd"
                // gives 4; this also avoids building a table with an empty dimension.
                if (this.NameExpected.Length == 0 || to.Length == 0)
                {
                    return to.Length + this.NameExpected.Length;

                }

                var n = this.NameExpected.Length;
                var m = to.Length;
                // d[i, j] holds the distance between the first i characters of NameExpected and
                // the first j characters of to, so the final answer sits at d[n, m].
                var d = new int[n + 1, m + 1];

                // initialize the top and right of the table to 0, 1, 2, ...
                for (var i = 0; i <= n; d[i, 0] = i++) ;
                for (var j = 1; j <= m; d[0, j] = j++) ;

                for (var i = 1; i <= n; i++)
                {
                    for (var j = 1; j <= m; j++)
                    {
                        int cost;
                        // Equal characters let the diagonal step carry over unchanged; different
                        // ones cost one substitution.
                        if (to[j - 1] == this.NameExpected[i - 1])
                        {
                            cost = 0;
                        }
                        else
                        {
                            cost = 1;
                        }

                        // min1 deletes a character of NameExpected, min2 inserts one from to, and
                        // min3 keeps or substitutes; the cell takes the cheapest of the three.
                        var min1 = d[i - 1, j] + 1;
                        var min2 = d[i, j - 1] + 1;
                        var min3 = d[i - 1, j - 1] + cost;
                        d[i, j] = Math.Min(Math.Min(min1, min2), min3);
                    }
                }
                return Math.Abs(d[n, m]);
            }
        }

        /// <summary>
        /// Node of an expected directory tree; ReadFolder requires each configured folder to have a
        /// Name, so only the root built in ReadPackageSets gets its name assigned directly.
        /// </summary>
        public class Folder
        {
            public string name { get; set; }
            public List<Folder> subFolders { get; set; }

            public Folder()
            {
                subFolders = new List<Folder>();
                name = "";
            }
        }

        /// <summary>
        /// Shared marker for actions declared inside one ActionGroup element. ReadActions creates
        /// one instance per group and assigns the same reference to every action in it.
        /// </summary>
        public class ConfigActionGroup
        {
            public string Summary { get; set; }
            public int row1 { get; set; }
            public int row2 { get; set; }
            public ConfigActionInterface firstAction { get; set; }
            public ConfigActionInterface lastAction { get; set; }
            public bool errorOccured { get; set; }

            /// <summary>
            /// row1 and row2 start at -1, the action references at null and the error flag at
            /// false; ReadActions sets only the summary, leaving the rest for later processing.
            /// </summary>
            public ConfigActionGroup(string SummaryText)
            {
                Summary = SummaryText;
                row1 = -1;
                row2 = -1;
                firstAction = null;
                lastAction = null;
                errorOccured = false;
            }

        }

        /// <summary>
        /// Optional Pattern/Match pair read from an action's Condition child; both attributes must
        /// be present when the element is there.
        /// </summary>
        public class ConfigActionCondition
        {

            public ConfigActionCondition(string p, string m)
            {
                Pattern = p;
                Match = m;
            }

            public string Pattern { get; set; }
            public string Match { get; set; }

        }

        /// <summary>
        /// Member names double as XML element names: ReadActions compares each element's name to ns
        /// plus the member's ToString(), so renaming a member changes the accepted element name.
        /// </summary>
        public enum ConfigActionTypes
        {
            ActionCopyPackage,
            ActionPatchFile,
            ActionCopyPattern,
            ActionRenameFile,
            ActionRemovePattern,
            ActionRemovePackage,
            ActionDefVar,
            ActionRemove,
            ActionGroup
        }
        /// <summary>
        /// Common shape of every action so that each section can be held in one ordered List.
        /// ActionType is fixed per class and tells callers which concrete type to cast to.
        /// </summary>
        public interface ConfigActionInterface
        {
            ConfigActionTypes ActionType { get; }
            string Summary { get; set; }
            int RelatedPackage { get; set; }
            int ActionId { get; set; }
            bool Undo { get; set; }
            ConfigActionCondition Condition { get; set; }
            ConfigActionGroup actionGroup { get; set; }
            /// <summary>
            /// Returns an undo-ready copy or null. ReadActions treats null as "undo not defined"
            /// and throws when an Undo element targets such an action.
            /// </summary>
            object Duplicate();

        }

        /// <summary>
        /// Action of type ActionCopyPackage that refers to a package by its Id through
        /// RelatedPackage; ReadActionCopyPackage fills it.
        /// </summary>
        public class ConfigActionCopyFolder : ConfigActionInterface
        {
            private ConfigActionTypes myConfigActionType = ConfigActionTypes.ActionCopyPackage;
            private bool undo = false;
            public ConfigActionTypes ActionType
            {
                get
                {
                    return myConfigActionType;
                }
            }
            public string Summary { get; set; }
            public int RelatedPackage { get; set; }
            public int ActionId { get; set; }

            public bool Undo
            {
                get
                {
                    return this.undo;
                }
                set
                {
                    this.undo = value;
                }
            }
            public ConfigActionCondition Condition { get; set; }
            public ConfigActionGroup actionGroup { get; set; }
            /// <summary>
            /// Copies the plain fields and reuses the same Condition reference. The copy keeps type
            /// ActionCopyPackage, which the Undo handling in ReadActions does not accept, so
            /// undoing this action fails there.
            /// </summary>
            public object Duplicate()
            {
                return new ConfigActionCopyFolder
                {
                    Summary = this.Summary,
                    RelatedPackage = this.RelatedPackage,
                    ActionId = this.ActionId,
                    Undo = this.Undo,
                    Condition = this.Condition
                    // actionGroup will be handled by adding function
                };
            }

            public ConfigActionCopyFolder()
            {
                this.actionGroup = null;
            }
        }

        /// <summary>
        /// Copy action described by relative source and target roots, a source pattern, a target
        /// expression and an exclude pattern, all taken from required child elements.
        /// </summary>
        public class ConfigActionCopyPattern : ConfigActionInterface
        {
            private ConfigActionTypes myConfigActionType = ConfigActionTypes.ActionCopyPattern;
            private bool undo = false;
            public ConfigActionTypes ActionType
            {
                get
                {
                    return myConfigActionType;
                }
            }
            public string Summary { get; set; }
            public int RelatedPackage { get; set; }
            public string SourceRootRel { get; set; }
            public string TargetRootRel { get; set; }
            public string SourcePattern { get; set; }
            public string TargetBOP { get; set; }
            public string ExcludePattern { get; set; }
            public int ActionId { get; set; }
            public bool Undo
            {
                get
                {
                    return this.undo;
                }
                set
                {
                    this.undo = value;
                }
            }
            public ConfigActionCondition Condition { get; set; }
            public ConfigActionGroup actionGroup { get; set; }
            /// <summary>
            /// Used by the Undo handling, which marks the copy with Undo = true, replaces its
            /// summary and adds 10000 to its id; Condition is shared with the original, not copied.
            /// </summary>
            public object Duplicate()
            {
                return new ConfigActionCopyPattern
                {
                    Summary = this.Summary,
                    RelatedPackage = this.RelatedPackage,
                    ActionId = this.ActionId,
                    Undo = this.Undo,
                    // ActionType is read-only (set to ActionCopyPattern in constructor)
                    SourceRootRel = this.SourceRootRel,
                    SourcePattern = this.SourcePattern,
                    TargetRootRel = this.TargetRootRel,
                    TargetBOP = this.TargetBOP,
                    ExcludePattern = this.ExcludePattern,
                    Condition = this.Condition
                    // actionGroup will be handled by adding function
                };
            }

            public ConfigActionCopyPattern()
            {
                this.actionGroup = null;
            }
        }

        /// <summary>
        /// File patch action; MultiFile defaults to false and is set only when the MultiFile
        /// attribute exists.
        /// </summary>
        public class ConfigActionPatchFile : ConfigActionInterface
        {
            private ConfigActionTypes myConfigActionType = ConfigActionTypes.ActionPatchFile;
            private bool undo = false;
            private bool multifile = false;
            public ConfigActionTypes ActionType
            {
                get
                {
                    return myConfigActionType;
                }
            }
            public string Summary { get; set; }
            public int RelatedPackage { get; set; }
            public string PathRel { get; set; }
            public string Pattern { get; set; }
            public string ReplaceBOP { get; set; }
            public string SkipPattern { get; set; }
            public int ActionId { get; set; }
            public bool Undo
            {
                get
                {
                    return this.undo;
                }
                set
                {
                    this.undo = value;
                }
            }

            public bool MultiFile
            {
                get
                {
                    return this.multifile;
                }
                set
                {
                    this.multifile = value;
                }
            }
            public ConfigActionCondition Condition { get; set; }
            public ConfigActionGroup actionGroup { get; set; }

            /// <summary>
            /// Returning null means an Undo element that refers to a patch action is rejected with
            /// an exception in ReadActions.
            /// </summary>
            public object Duplicate()
            {
                return null;
            }

            public ConfigActionPatchFile()
            {
                this.actionGroup = null;
            }
        }

        /// <summary>
        /// Removal action reported as ActionRemovePackage. ReadActions builds it inline for
        /// ActionRemovePackage elements with only Summary and RelatedPackage, and
        /// ReadActionRemoveFolder builds one with ActionId and Condition as well.
        /// </summary>
        public class ConfigActionRemoveFolder : ConfigActionInterface
        {
            private ConfigActionTypes myConfigActionType = ConfigActionTypes.ActionRemovePackage;
            private bool undo = false;
            public ConfigActionTypes ActionType
            {
                get
                {
                    return myConfigActionType;
                }
            }
            public string Summary { get; set; }
            public int RelatedPackage { get; set; }

            public int ActionId { get; set; }

            public bool Undo
            {
                get
                {
                    return this.undo;
                }
                set
                {
                    this.undo = value;
                }
            }

            public ConfigActionCondition Condition { get; set; }
            public ConfigActionGroup actionGroup { get; set; }

            /// <summary>
            /// Null here makes any Undo element targeting this action fail in ReadActions.
            /// </summary>
            public object Duplicate()
            {
                return null;
            }

            public ConfigActionRemoveFolder()
            {
                this.actionGroup = null;
            }
        }

        /// <summary>
        /// Rename action; ExcludePattern is set to an empty string when absent, and MultiFile is
        /// set explicitly to false when the attribute is missing.
        /// </summary>
        public class ConfigActionRenameFile : ConfigActionInterface
        {
            private ConfigActionTypes myConfigActionType = ConfigActionTypes.ActionRenameFile;
            private bool multifile = false;
            private bool undo = false;
            public ConfigActionTypes ActionType
            {
                get
                {
                    return myConfigActionType;
                }
            }
            public string Summary { get; set; }
            public int RelatedPackage { get; set; }
            public string PathRel { get; set; }
            public string NewName { get; set; }
            public bool MultiFile
            {
                get
                {
                    return this.multifile;
                }
                set
                {
                    this.multifile = value;
                }
            }
            public bool Undo
            {
                get
                {
                    return this.undo;
                }
                set
                {
                    this.undo = value;
                }
            }
            public int ActionId { get; set; }
            public ConfigActionCondition Condition { get; set; }
            public ConfigActionGroup actionGroup { get; set; }
            public string ExcludePattern { get; set; }
            /// <summary>
            /// Undo support: ReadActions accepts copies of this type along with
            /// ConfigActionCopyPattern. MultiFile and ExcludePattern carry over, so the undo acts
            /// on the same file selection.
            /// </summary>
            public object Duplicate()
            {
                return new ConfigActionRenameFile
                {
                    Summary = this.Summary,
                    RelatedPackage = this.RelatedPackage,
                    ActionId = this.ActionId,
                    MultiFile = this.MultiFile,
                    Undo = this.Undo,
                    // ActionType is read-only (set to ActionRenameFile in constructor)
                    PathRel = this.PathRel,
                    ExcludePattern = this.ExcludePattern,
                    NewName = this.NewName,
                    Condition = this.Condition
                    // actionGroup will be handled by adding function
                };
            }

            public ConfigActionRenameFile()
            {
                this.actionGroup = null;
            }
        }

        /// <summary>
        /// Path-based removal action read by ReadActionRemove; it gets its group from ReadActions
        /// after construction rather than through a parameter.
        /// </summary>
        public class ConfigActionRemove : ConfigActionInterface
        {
            private ConfigActionTypes myConfigActionType = ConfigActionTypes.ActionRemove;
            private bool undo = false;
            private bool multifile = false;
            public ConfigActionTypes ActionType
            {
                get
                {
                    return myConfigActionType;
                }
            }
            public string Summary { get; set; }
            public int RelatedPackage { get; set; }
            public string PathRel { get; set; }
            public int ActionId { get; set; }
            public bool Undo
            {
                get
                {
                    return this.undo;
                }
                set
                {
                    this.undo = value;
                }
            }

            public bool MultiFile
            {
                get
                {
                    return this.multifile;
                }
                set
                {
                    this.multifile = value;
                }
            }
            public ConfigActionCondition Condition { get; set; }
            public ConfigActionGroup actionGroup { get; set; }

            /// <summary>
            /// A null copy makes ReadActions reject Undo elements that refer to this action.
            /// </summary>
            public object Duplicate()
            {
                return null;
            }

            public ConfigActionRemove()
            {
                this.actionGroup = null;
            }
        }

        /// <summary>
        /// Defines a named variable. ReadActionDefVar fills exactly one of four source variants: a
        /// path pattern with ValueBOP, a pattern in a file with ValueBOP and PathRel, a BaseValue
        /// with BasePattern and ValueBOP, or a literal Value.
        /// </summary>
        public class ConfigActionDefVar : ConfigActionInterface
        {
            private ConfigActionTypes myConfigActionType = ConfigActionTypes.ActionDefVar;
            /// <summary>
            /// These public fields start as empty strings, so an unused variant reads as "" instead
            /// of null; the Value/BaseValue properties below stay null when their variant is not
            /// chosen.
            /// </summary>
            public string Name = "";
            public string LookForPathPattern = "";
            public string LookForPatternInFile = "";
            public string PathRel = "";
            public string ValuePattern = "";
            private bool undo = false;
            public ConfigActionTypes ActionType
            {
                get
                {
                    return myConfigActionType;
                }
            }
            public string Summary { get; set; }
            public int RelatedPackage { get; set; }
            public int ActionId { get; set; }
            public bool ExecuteHidden { get; set; }
            public bool Undo
            {
                get
                {
                    return this.undo;
                }
                set
                {
                    this.undo = value;
                }
            }
            /// <summary>
            /// Set by ReadBswmdDef only on the variable named BswmdMcalFolder; exactly one such
            /// variable is allowed per Bswmd element.
            /// </summary>
            public bool definesBswmdFolder { get; set; }
            public string Value { get; set; }
            public string BaseValue { get; set; }
            public string ValueBOP { get; set; }
            public string BasePattern { get; set; }
            public ConfigActionCondition Condition { get; set; }
            public ConfigActionGroup actionGroup { get; set; }

            /// <summary>
            /// Variable definitions return null, so they cannot be the target of an Undo element.
            /// </summary>
            public object Duplicate()
            {
                return null;
            }

            public ConfigActionDefVar()
            {
                this.definesBswmdFolder = false;
                this.actionGroup = null;
            }
        }

        /// <summary>
        /// One derivative listed explicitly; ConditionName stays null when the derivative has no
        /// condition.
        /// </summary>
        public class BswmdDerivativeConfig
        {
            public string Name { get; set; }
            public string Value { get; set; }
            public string ConditionName { get; set; }
        }

        /// <summary>
        /// One Copy entry of the Bswmd section. All fields come from required attributes and
        /// children except RenesasType (false unless the Renesas attribute is given) and condition
        /// (null unless a Condition child exists).
        /// </summary>
        public class BswmdCopyConfig
        {
            public int RelatedPackage { get; set; }
            public string Pattern { get; set; }
            public string ExcludePattern { get; set; }
            public string TargetBOP { get; set; }
            public string RemovePattern { get; set; }
            public bool RenesasType { get; set; }
            public ConfigActionCondition condition { get; set; }
        }

        /// <summary>
        /// Named condition. The reader stores the LookForExistingPathPattern text in Condition;
        /// EvalResult starts false and is not set by the reader.
        /// </summary>
        public class BswmdDerivativeCondition
        {
            public string Name { get; set; }
            public object Condition { get; set; }
            public bool EvalResult { get; set; }
        }

        /// <summary>
        /// Settings of the optional Bswmd element. Derivatives come either from an explicit list or
        /// from a scan pattern, as chosen by UsePatternToGetDerivatives, and variables are split by
        /// whether they appear before or after the DerivativeScan element.
        /// </summary>
        public class BswmdDerivativesConfig
        {
            public string ScanPattern { get; set; }
            public string DisplayName { get; set; }
            public string IdentifyingFileFragment { get; set; }
            public List<BswmdCopyConfig> CopyConfig { get; set; }
            public List<BswmdDerivativeConfig> Derivatives { get; set; }
            public bool UsePatternToGetDerivatives { get; set; }
            public List<ConfigActionDefVar> VarActionsBeforeScan { get; set; }
            public List<ConfigActionDefVar> VarActionsBeforeCopy { get; set; }

            public List<BswmdDerivativeCondition> Conditions { get; set; }
            public BswmdDerivativesConfig()
            {
                this.ScanPattern = "";
                this.DisplayName = "";
                this.CopyConfig = new List<BswmdCopyConfig>();
                this.Derivatives = new List<BswmdDerivativeConfig>();
                this.VarActionsBeforeScan = new List<ConfigActionDefVar>();
                this.VarActionsBeforeCopy = new List<ConfigActionDefVar>();
                this.Conditions = new List<BswmdDerivativeCondition>();
            }

            /// <summary>
            /// Appends without checking names, so duplicates can coexist; both lookups below return
            /// the first one added.
            /// </summary>
            public void AddCondition(string name, string value)
            {
                this.Conditions.Add(new BswmdDerivativeCondition { Name = name, Condition = value });
            }

            /// <summary>
            /// Linear search for the first condition with this exact, case-sensitive name; an
            /// unknown name yields an empty string instead of null.
            /// </summary>
            public object GetCondition(string name)
            {
                foreach (BswmdDerivativeCondition condition in this.Conditions)
                {
                    if (condition.Name == name)
                    {
                        return condition.Condition;
                    }
                }
                return "";
            }

            /// <summary>
            /// Same lookup as GetCondition, but an unknown name reads as false, the same as an
            /// unevaluated condition.
            /// </summary>
            public bool GetConditionEvalResult(string name)
            {
                foreach (BswmdDerivativeCondition condition in this.Conditions)
                {
                    if (condition.Name == name)
                    {
                        return condition.EvalResult;
                    }
                }
                return false;
            }

            /// <summary>
            /// An empty conditionName leaves ConditionName null, e.g. AddDerivative("A", "x")
            /// stores Name "A", Value "x" and no condition.
            /// </summary>
            public void AddDerivative(string name, string value, string conditionName = "")
            {
                if (conditionName == "")
                    this.Derivatives.Add(new BswmdDerivativeConfig { Name = name, Value = value });
                else
                    this.Derivatives.Add(new BswmdDerivativeConfig { Name = name, Value = value, ConditionName = conditionName });
            }
        }

        /// <summary>
        /// Root of the parsed configuration. Every list starts empty and every path and the version
        /// start as "N/A", so fields that the parser does not reach keep these values.
        /// </summary>
        public class MipConfig
        {
            public string Version { get; set; }
            public string McalSupply_PathRel { get; set; }
            public string McalSupply_PathAbs { get; set; }
            public string SipBase_PathRel { get; set; }
            public string SipBase_PathAbs { get; set; }
            public List<ConfigPackageSet> PackageSets { get; set; }

            /// <summary>
            /// Each list holds actions in document order, and grouped actions are flattened into
            /// the same list; consumers rely on this order when running them.
            /// </summary>
            public List<ConfigActionInterface> InstallActions { get; set; }
            public List<ConfigActionInterface> PrepareActions { get; set; }
            public List<ConfigActionInterface> UndoPrepareActions { get; set; }
            public List<ConfigActionInterface> RemoveActions { get; set; }

            public List<ConfigActionInterface> FinalizeActions { get; set; }

            public BswmdDerivativesConfig BswmdDerivativesCfg { get; set; }



            /// <summary>
            /// Defaults that show in logs when a path or version could not be resolved.
            /// </summary>
            public MipConfig()
            {
                Version = "N/A";
                McalSupply_PathRel = "N/A";
                McalSupply_PathAbs = "N/A";
                SipBase_PathRel = "N/A";
                SipBase_PathAbs = "N/A";
                PackageSets = new List<ConfigPackageSet>();
                InstallActions = new List<ConfigActionInterface>();
                PrepareActions = new List<ConfigActionInterface>();
                UndoPrepareActions = new List<ConfigActionInterface>();
                RemoveActions = new List<ConfigActionInterface>();
                FinalizeActions = new List<ConfigActionInterface>();
                BswmdDerivativesCfg = new BswmdDerivativesConfig();
            }



            /// <summary>
            /// Writes each set's summary, then its packages, then a separator, at the given log
            /// level.
            /// </summary>
            public void LogPackageSets(int level)
            {
                foreach (ConfigPackageSet pSet in this.PackageSets)
                {
                    Logging.Log(level, "Summary", pSet.Summary);
                    LogPackages(pSet.Packages, level);
                    Logging.Separator(level);
                }
            }

            /// <summary>
            /// Logs the fields of each package followed by a separator; the folder tree and the SIP
            /// comparison lists are not logged.
            /// </summary>
            public void LogPackages(List<ConfigPackage> Packages, int level)
            {
                foreach (ConfigPackage p in Packages)
                {
                    Logging.Log(level, "Summary", p.Summary);
                    Logging.Log(level, "NameExpected", p.NameExpected);
                    Logging.Log(level, "UsesStructureExpected", p.UsesStructureExpected.ToString());
                    // AcceptedPackages only has a value for structure-based packages, so it is
                    // logged only for those.
                    if (p.UsesStructureExpected == true)
                    {
                        Logging.Log(level, "AcceptedPackages", p.AcceptedPackages);
                    }

                    Logging.Log(level, "NameDescription", p.NameDescription);
                    Logging.Log(level, "Description", p.Description);
                    Logging.Log(level, "Mandatory", p.Mandatory.ToString());
                    Logging.Log(level, "Id", p.Id.ToString());
                    Logging.Log(level, "UsesRegex", p.UsesRegex.ToString());
                    Logging.Separator(level);
                }
            }
        }

        /// <summary>
        /// Parses the file at path into a new Config. Any exception, including those from the
        /// readers, is rethrown as a plain Exception whose message carries the last recorded line
        /// and the original message.
        /// </summary>
        public static void ParseConfig(string path)
        {
            // Replaced before parsing starts, so a failed parse leaves Config partly filled, not
            // the previous result.
            Config = new MipConfig();

            // Stays -1 until a reader records an element line, so failures in version or path
            // handling report line -1.
            int curLineInFile = -1;
            try
            {
                // Line info is needed because the readers cast elements to IXmlLineInfo to report
                // where a failure occurred.
                XDocument doc = XDocument.Load(path, LoadOptions.SetLineInfo);
                // Parse config version
                string configVersion = doc.Root.LastAttribute.Value;
                // Takes the text after " MIP" and drops its last four characters. For a made-up
                // attribute value "schemas MIP2_1.xsd", the text after " MIP" is "2_1.xsd", and
                // dropping four characters leaves "2_1". If " MIP" is absent, IndexOf returns -1
                // and the text from index 3 on is used.
                int schemaIndex = configVersion.IndexOf(" MIP");
                configVersion = configVersion.Substring(schemaIndex + 4);
                configVersion = configVersion.Substring(0, configVersion.Length - 4);
                Config.Version = configVersion;

                Logging.Log(1, "Schema version", Config.Version);

                // Working with namespaces:
                // http://msdn.microsoft.com/de-de/library/bb387098.aspx
                // http://stackoverflow.com/questions/8966056/get-descendants-with-linq-to-xml-does-not-return-elements
                XNamespace ns = doc.Root.GetDefaultNamespace();

                // All element lookups combine the document's default namespace with local names;
                // without ns they would not find elements declared in that namespace.
                XElement GeneralInformation = doc.Element(ns + "MipConfig").Element(ns + "GeneralInformation");

                Config.SipBase_PathRel = GeneralInformation.Element(ns + "SipBase_RelPath").Value;
                // SipBase is resolved relative to the directory of the configuration file; an
                // empty result is only logged, and the McalSupply lookup below then runs against
                // it.
                Config.SipBase_PathAbs = FileDirectoryExt.LookForFileOrDirPath(FileDirectoryExt.GetPathAbs(path), Config.SipBase_PathRel);
                if (string.IsNullOrEmpty(Config.SipBase_PathAbs))
                {
                    Logging.Log(1, "SipBase absolute path", "No absolute path found for SipBase_RelPath= " + Config.SipBase_PathRel + ", SipBase_RelPath must be relative to path of MIPConfig.xml=" + path);
                }
                else
                {
                    Logging.Log(1, "SipBase absolute path", Config.SipBase_PathAbs);
                }

                Config.McalSupply_PathRel = GeneralInformation.Element(ns + "McalSupply_RelPath").Value;
                // If the McalSupply lookup throws, the path is split into its last folder name and
                // the part before it. The part before it is resolved against SipBase, the folder
                // name is appended, and the directory is created recursively.
                try
                {
                    Config.McalSupply_PathAbs = FileDirectoryExt.LookForFileOrDirPath(Config.SipBase_PathAbs, Config.McalSupply_PathRel);
                }
                catch
                {
                    // Try to create it
                    string mcalSupplyFolder = FileDirectoryExt.GetDirectoryNameLong(Config.McalSupply_PathRel);
                    // Removes the trailing folder name by length, e.g. "..\\Supply\\Mcal" with
                    // folder "Mcal" leaves "..\\Supply\\".
                    string driveAndPathToMcalSupply = Config.McalSupply_PathRel.Substring(0, Config.McalSupply_PathRel.Length - mcalSupplyFolder.Length);
                    driveAndPathToMcalSupply = FileDirectoryExt.LookForFileOrDirPath(Config.SipBase_PathAbs, driveAndPathToMcalSupply);

                    Config.McalSupply_PathAbs = FileDirectoryExt.PathCombineLong(driveAndPathToMcalSupply, mcalSupplyFolder);
                    FileDirectoryExt.CreateDirectoryLongRec(Config.McalSupply_PathAbs);
                }

                // The relative path is recomputed from the two absolute paths, so the stored value
                // may differ from the text in the file, for example after the fallback above.
                Config.McalSupply_PathRel = FileDirectoryExt.RelativePath(Config.SipBase_PathAbs, Config.McalSupply_PathAbs);
                if (string.IsNullOrEmpty(Config.McalSupply_PathAbs))
                {
                    Logging.Log(1, "McalSupply absolute path", "No absolute path found for McalSupply_RelPath=" + Config.McalSupply_PathRel + ", McalSupply_RelPath must be relative to SipBase path=" + Config.SipBase_PathAbs);
                }
                else
                {
                    Logging.Log(1, "McalSupply absolute path", Config.McalSupply_PathAbs);
                }

                // Only versions whose text starts with "2" get sections read; any other version
                // returns with paths resolved and all lists empty.
                if (Config.Version.StartsWith("2"))
                {
                    ReadPackageSets(doc, ns, ref curLineInFile);

                    //Read the "Actions" element.
                    XElement actions = doc.Element(ns + "MipConfig").Element(ns + "Install");
                    ReadActions(Config.InstallActions, actions, ns, ref curLineInFile, null);

                    // Install, Prepare, UndoPrepare and Remove are passed straight to ReadActions,
                    // so each must exist; a missing one fails there and surfaces as the wrapped
                    // parsing error.
                    actions = doc.Element(ns + "MipConfig").Element(ns + "Prepare");
                    ReadActions(Config.PrepareActions, actions, ns, ref curLineInFile, null);
                    // Must come after Prepare, because Undo elements look up their targets in
                    // Config.PrepareActions.
                    actions = doc.Element(ns + "MipConfig").Element(ns + "UndoPrepare");
                    ReadActions(Config.UndoPrepareActions, actions, ns, ref curLineInFile, null);

                    actions = doc.Element(ns + "MipConfig").Element(ns + "Remove");
                    ReadActions(Config.RemoveActions, actions, ns, ref curLineInFile, null);

                    // Bswmd is optional: ReadBswmdDef does nothing when this lookup returns null.
                    actions = doc.Element(ns + "MipConfig").Element(ns + "Bswmd");
                    ReadBswmdDef(actions, ns, ref curLineInFile);

                    // Finalize is detected by searching the serialized root element for the
                    // literal tag "<Finalize>". This keeps ReadActions from receiving a null
                    // element when the section is absent.
                    string s = doc.Element(ns + "MipConfig").ToString();

                    if (s.Contains("<Finalize>") == true)
                    {
                        actions = doc.Element(ns + "MipConfig").Element(ns + "Finalize");
                        ReadActions(Config.FinalizeActions, actions, ns, ref curLineInFile, null);
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message of the inner exception is kept. The line is the one last stored
                // in curLineInFile, which for package errors is the line of the enclosing Packages
                // element.
                throw new Exception("XML Parsing error" + "\n" + "Error in container starting at line: " + curLineInFile + "\n\n" + "Message: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds one ConfigPackageSet per Packages element and one ConfigPackage per Package
        /// descendant. It enforces the name-or-structure rule, required attributes and children,
        /// and unique ids within each set.
        /// </summary>
        private static void ReadPackageSets(XDocument doc, XNamespace ns, ref int curLineInFile)
        {
            //Read all the "PackageSet" element.
            foreach (XElement packageSetElement in doc.Descendants(ns + "Packages"))
            {
                ConfigPackageSet packageSet = new ConfigPackageSet();
                if (packageSetElement.Attribute("Summary") != null)
                {
                    packageSet.Summary = packageSetElement.Attribute("Summary").Value;
                }
                // Descendants also finds Package elements nested deeper inside the set, not only
                // direct children.
                foreach (XElement packageNode in packageSetElement.Descendants(ns + "Package"))
                {
                    // Records the line of the Packages element, not of the package, so errors
                    // point at the start of the whole set.
                    curLineInFile = ((System.Xml.IXmlLineInfo)packageSetElement).HasLineInfo() ? ((System.Xml.IXmlLineInfo)packageSetElement).LineNumber : -1;
                    ConfigPackage package = new ConfigPackage();
                    package.Summary = packageNode.Attribute("Summary").Value;
                    package.Id = Convert.ToInt32(packageNode.Attribute("Id").Value);

                    XElement nameExpected = packageNode.Element(ns + "NameExpected");
                    XElement structureExpected = packageNode.Element(ns + "StructureExpected");

                    // Exactly one of the two elements is allowed: both missing or both present is
                    // an error.
                    if ((nameExpected == null) && (structureExpected == null) || (nameExpected != null) && (structureExpected != null))
                    {
                        throw new Exception("Either NameExpected or StructureExpected element must be specified for package with summary: " + package.Summary + " and id: " + package.Id);
                    }

                    if (nameExpected != null)
                    {
                        package.NameExpected = nameExpected.Value;
                    }

                    if (structureExpected != null)
                    {

                        // AcceptedPackages is required whenever a structure is given; it is stored
                        // as raw text.
                        XAttribute attribute = structureExpected.Attribute("AcceptedPackages");

                        if (attribute == null)
                        {
                            throw new Exception("Attribute AcceptedPackages is missing!");
                        }

                        package.AcceptedPackages = attribute.Value;


                        // At least one direct Folder child is required; deeper levels may be
                        // empty.
                        if (!structureExpected.Elements(ns + "Folder").Any())
                        {
                            throw new Exception("StructureExpected Element must contain at least one Folder!");
                        }

                        package.ExpectedMcalStructure.name = "StructureExpected";
                        package.UsesStructureExpected = true;
                        // The return value is ignored because ReadFolder fills the root's
                        // subFolders in place.
                        ReadFolder(structureExpected, ns, package.ExpectedMcalStructure);

                    }

                    // The test runs on the package element's serialized text, so the word
                    // appearing anywhere in it selects this branch, which then reads the
                    // NameDescription child.
                    if (packageNode.ToString().Contains("NameDescription") == true)
                    {
                        package.NameDescription = packageNode.Element(ns + "NameDescription").Value;
                        // Regex mode is chosen only here, e.g. NameExpected "Can.*" with a
                        // NameDescription gives UsesRegex true, while the same name without
                        // NameDescription keeps it false.
                        if (package.NameExpected.Contains("*") || package.NameExpected.Contains("|"))
                        {
                            package.UsesRegex = true;
                        }
                    }

                    package.Description = packageNode.Element(ns + "Description").Value;
                    package.Mandatory = Convert.ToBoolean(packageNode.Element(ns + "Mandatory").Value);
                    //Ensure no duplicates are present
                    foreach (ConfigPackage packageii in packageSet.Packages)
                    {
                        // Uniqueness is checked only against packages of the same set; equal ids
                        // in different sets are accepted.
                        if (packageii.Id == package.Id)
                        {
                            throw new Exception("Duplicated package ID found: ID=" + packageii.Id + ", packages: " + packageii.Summary + ", " + package.Summary);
                        }
                    }

                    packageSet.Packages.Add(package);
                }
                // The set is added after all its packages, so a failure inside a set leaves it out
                // of Config.PackageSets.
                Config.PackageSets.Add(packageSet);
            }
        }

        /// <summary>
        /// Depth-first walk that mirrors each Folder element under parentXElement into a new Folder
        /// added to parentFolder.subFolders. For Folder "A" containing Folder "B", the root gets
        /// [A] and A gets [B].
        /// </summary>
        private static Folder ReadFolder(XElement parentXElement, XNamespace ns, Folder parentFolder)
        {
            Folder Folder = null;
            int curLineInFile = -1;

            foreach (XElement folder in parentXElement.Elements(ns + "Folder"))
            {

                Folder = new Folder();
                //set value
                curLineInFile = ((System.Xml.IXmlLineInfo)folder).HasLineInfo() ? ((System.Xml.IXmlLineInfo)folder).LineNumber : -1;
                if (folder.Attribute("Name") != null)
                {
                    Folder.name = folder.Attribute("Name").Value;
                }
                else
                {
                    throw new Exception("Folder in line " + curLineInFile + " must have a name!");
                }

                // Recursion fills the new folder's children before it is attached, so the tree
                // keeps document order at every level.
                ReadFolder(folder, ns, Folder);
                parentFolder.subFolders.Add(Folder);
            }
            // Returns the last folder created at this level, or null when there were none; the
            // built tree is reached through parentFolder.
            return Folder;
        }

        /// <summary>
        /// Reads the children of a section element in order into list. ActionGroup elements are
        /// flattened into the same list, group is non-null only while reading inside one, and Undo
        /// and ActionRemovePackage elements go to fixed Config lists instead of list.
        /// </summary>
        private static void ReadActions(List<ConfigActionInterface> list, XElement actions, XNamespace ns, ref int curLineInFile, ConfigActionGroup group)
        {
            foreach (XElement action in actions.Elements())
            {
                // Kept current per action so the wrapping error in ParseConfig names the action
                // being read.
                curLineInFile = ((System.Xml.IXmlLineInfo)action).HasLineInfo() ? ((System.Xml.IXmlLineInfo)action).LineNumber : -1;
                if (action.Name == ns + ConfigActionTypes.ActionGroup.ToString())
                {
                    string SummaryText = "";
                    // Groups nest one level only: a group found while group is set is rejected.
                    if (group != null)
                    {
                        throw new Exception("An action group may not include other action groups!");
                    }
                    if (action.Attribute("Summary") != null)
                    {
                        SummaryText = action.Attribute("Summary").Value;
                    }
                    else
                    {
                        throw new Exception("The attribute 'Summary' must be specified fo every Action Group!");
                    }
                    // Reads the group's children into the same list, so grouped actions sit inline
                    // with ungrouped ones and share one ConfigActionGroup reference.
                    ReadActions(list, action, ns, ref curLineInFile, new ConfigActionGroup(SummaryText));
                }
                else if (action.Name == ns + ConfigActionTypes.ActionCopyPackage.ToString())
                {
                    // ActionCopyPackage and ActionRemove receive no group argument. Inside an
                    // ActionGroup they get the group here.
                    ConfigActionCopyFolder configAction = ReadActionCopyPackage(action, ns);
                    configAction.actionGroup = group;
                    list.Add(configAction);
                }
                else if (action.Name == ns + ConfigActionTypes.ActionCopyPattern.ToString())
                {
                    // CopyPattern, PatchFile, RenameFile and DefVar readers take the group as a
                    // parameter and assign it themselves when it is non-null.
                    ConfigActionCopyPattern configAction = ReadActionCopyPattern(action, ns, group);
                    list.Add(configAction);
                }
                else if (action.Name == ns + ConfigActionTypes.ActionPatchFile.ToString())
                {
                    ConfigActionPatchFile configAction = ReadActionPatchFile(action, ns, group);
                    list.Add(configAction);
                }
                else if (action.Name == ns + ConfigActionTypes.ActionRenameFile.ToString())
                {
                    ConfigActionRenameFile configAction = ReadActionRenameFile(action, ns, group);
                    list.Add(configAction);
                }
                else if (action.Name == ns + ConfigActionTypes.ActionDefVar.ToString())
                {
                    ConfigActionDefVar configAction = ReadActionDefVar(action, ns, group);
                    list.Add(configAction);
                }
                else if (action.Name == ns + ConfigActionTypes.ActionRemove.ToString())
                {
                    ConfigActionRemove configAction = ReadActionRemove(action, ns);
                    configAction.actionGroup = group;
                    list.Add(configAction);
                }
                else if (action.Name == ns + "Undo")
                {
                    // Undo requires ActionId. The undo copy is placed in Config.UndoPrepareActions
                    // regardless of which section holds the Undo element.
                    int actionId = -1;
                    if (action.Attribute("ActionId") != null)
                    {
                        actionId = Convert.ToInt32(action.Attribute("ActionId").Value);
                    }
                    else
                    {
                        throw new Exception("The attribute 'ActionId' must be specified fo every undo operation!");
                    }
                    // Only Prepare actions can be undone, and the first one with that id wins.
                    // Actions read without an ActionId keep the default 0, so id 0 matches the
                    // first such action.
                    ConfigActionInterface originalAction = Config.PrepareActions.Find(i => i.ActionId == actionId);
                    if (originalAction != null)
                    {
                        // Duplicate returns null for patch, remove, remove-folder and variable
                        // actions, which leads to the exception below.
                        var originalActionDuplicate = originalAction.Duplicate();
                        if (originalActionDuplicate != null)
                        {
                            // Only CopyPattern and RenameFile copies are turned into undo actions;
                            // any other type, including a CopyPackage copy, reaches the throw.
                            if (((ConfigActionInterface)originalActionDuplicate).ActionType == ConfigActionTypes.ActionCopyPattern)
                            {
                                ConfigActionCopyPattern undoAction = (ConfigActionCopyPattern)originalActionDuplicate;
                                undoAction.Undo = true;
                                undoAction.Summary = action.Attribute("Summary").Value;
                                // The offset separates undo ids from the original's, e.g. Prepare
                                // action 7 becomes undo action 10007; the group is cleared so the
                                // undo action stands alone.
                                undoAction.ActionId = undoAction.ActionId + 10000;
                                undoAction.actionGroup = null;
                                Config.UndoPrepareActions.Add(undoAction);
                            }
                            else if (((ConfigActionInterface)originalActionDuplicate).ActionType == ConfigActionTypes.ActionRenameFile)
                            {
                                ConfigActionRenameFile undoAction = (ConfigActionRenameFile)originalActionDuplicate;
                                undoAction.Undo = true;
                                undoAction.Summary = action.Attribute("Summary").Value;
                                undoAction.ActionId = undoAction.ActionId + 10000;
                                undoAction.actionGroup = null;
                                Config.UndoPrepareActions.Add(undoAction);
                            }
                            else
                            {
                                throw new Exception("The undo operation is not defined for this action: ActionId=" + actionId + ", related ActionType=" + originalAction.ActionType);
                            }
                        }
                        else
                        {
                            throw new Exception("The undo operation is not defined for this action: ActionId=" + actionId + ", related ActionType=" + originalAction.ActionType);
                        }
                    }
                    else
                    {
                        throw new Exception("No related action found for this undo operation: ActionId=" + actionId);
                    }
                }
                else if (action.Name == ns + ConfigActionTypes.ActionRemovePackage.ToString())
                {
                    // Built inline rather than by ReadActionRemoveFolder, so it gets no ActionId,
                    // Condition or group and is added directly to Config.RemoveActions.
                    ConfigActionRemoveFolder configAction = new ConfigActionRemoveFolder();
                    configAction.Summary = action.Attribute("Summary").Value;
                    configAction.RelatedPackage = Convert.ToInt32(action.Attribute("RelatedPackage").Value);
                    Config.RemoveActions.Add(configAction);
                }
                else
                {
                    // Any element name not handled above stops parsing, including misspelled
                    // action names.
                    throw new Exception("Unknown action type found: " + action.Name);
                }
            }
        }

        /// <summary>
        /// Summary and RelatedPackage are required; without ActionId the id stays 0.
        /// </summary>
        private static ConfigActionCopyFolder ReadActionCopyPackage(XElement action, XNamespace ns)
        {
            ConfigActionCopyFolder configAction = new ConfigActionCopyFolder();
            configAction.Summary = action.Attribute("Summary").Value;
            configAction.RelatedPackage = Convert.ToInt32(action.Attribute("RelatedPackage").Value);
            if (action.Attribute("ActionId") != null)
            {
                configAction.ActionId = Convert.ToInt32(action.Attribute("ActionId").Value);
            }
            // A Condition child element is optional; when present, Pattern and Match are both
            // required.
            if (action.Element(ns + "Condition") != null)
            {
                XElement condition = action.Element(ns + "Condition");
                configAction.Condition = new ConfigActionCondition(condition.Attribute("Pattern").Value, condition.Attribute("Match").Value);
            }
            return configAction;
        }

        /// <summary>
        /// Reads a pattern copy; all five path and pattern children are required, and Undo may be
        /// preset by attribute.
        /// </summary>
        private static ConfigActionCopyPattern ReadActionCopyPattern(XElement action, XNamespace ns, ConfigActionGroup group)
        {
            ConfigActionCopyPattern configAction = new ConfigActionCopyPattern();
            configAction.Summary = action.Attribute("Summary").Value;
            if (group != null)
            {
                configAction.actionGroup = group;
            }
            configAction.RelatedPackage = Convert.ToInt32(action.Attribute("RelatedPackage").Value);
            configAction.SourceRootRel = action.Element(ns + "SourceRootRel").Value;
            configAction.TargetRootRel = action.Element(ns + "TargetRootRel").Value;
            configAction.SourcePattern = action.Element(ns + "SourcePattern").Value;
            configAction.TargetBOP = action.Element(ns + "TargetBOP").Value;
            // ExcludePattern is required here even if empty, unlike in ReadActionRenameFile, where
            // it is optional.
            configAction.ExcludePattern = action.Element(ns + "ExcludePattern").Value;
            if (action.Attribute("ActionId") != null)
            {
                configAction.ActionId = Convert.ToInt32(action.Attribute("ActionId").Value);
            }
            // Convert.ToBoolean accepts "true" or "false" in any letter case; other text throws
            // and ends the parse.
            if (action.Attribute("Undo") != null)
            {
                configAction.Undo = Convert.ToBoolean(action.Attribute("Undo").Value);
            }
            if (action.Element(ns + "Condition") != null)
            {
                XElement condition = action.Element(ns + "Condition");
                configAction.Condition = new ConfigActionCondition(condition.Attribute("Pattern").Value, condition.Attribute("Match").Value);
            }
            return configAction;
        }

        /// <summary>
        /// Reads a patch action; PathRel, Pattern, ReplaceBOP and SkipPattern are all required
        /// children.
        /// </summary>
        private static ConfigActionPatchFile ReadActionPatchFile(XElement action, XNamespace ns, ConfigActionGroup group)
        {
            ConfigActionPatchFile configAction = new ConfigActionPatchFile();
            configAction.Summary = action.Attribute("Summary").Value;
            if (group != null)
            {
                configAction.actionGroup = group;
            }
            configAction.RelatedPackage = Convert.ToInt32(action.Attribute("RelatedPackage").Value);
            configAction.PathRel = action.Element(ns + "PathRel").Value;
            configAction.Pattern = action.Element(ns + "Pattern").Value;
            configAction.ReplaceBOP = action.Element(ns + "ReplaceBOP").Value;
            configAction.SkipPattern = action.Element(ns + "SkipPattern").Value;

            if (action.Attribute("ActionId") != null)
            {
                configAction.ActionId = Convert.ToInt32(action.Attribute("ActionId").Value);
            }
            if (action.Attribute("MultiFile") != null)
            {
                configAction.MultiFile = Convert.ToBoolean(action.Attribute("MultiFile").Value);
            }
            if (action.Element(ns + "Condition") != null)
            {
                XElement condition = action.Element(ns + "Condition");
                configAction.Condition = new ConfigActionCondition(condition.Attribute("Pattern").Value, condition.Attribute("Match").Value);
            }
            return configAction;
        }

        /// <summary>
        /// Reads a rename action; ExcludePattern is optional and falls back to an empty string.
        /// </summary>
        private static ConfigActionRenameFile ReadActionRenameFile(XElement action, XNamespace ns, ConfigActionGroup group)
        {
            ConfigActionRenameFile configAction = new ConfigActionRenameFile();
            configAction.Summary = action.Attribute("Summary").Value;
            if (group != null)
            {
                configAction.actionGroup = group;
            }
            configAction.RelatedPackage = Convert.ToInt32(action.Attribute("RelatedPackage").Value);
            configAction.PathRel = action.Element(ns + "PathRel").Value;
            configAction.NewName = action.Element(ns + "NewName").Value;

            if (action.Attribute("MultiFile") != null)
            {
                configAction.MultiFile = Convert.ToBoolean(action.Attribute("MultiFile").Value);
            }
            else
            {
                configAction.MultiFile = false;
            }
            if (action.Attribute("ActionId") != null)
            {
                configAction.ActionId = Convert.ToInt32(action.Attribute("ActionId").Value);
            }
            if (action.Element(ns + "Condition") != null)
            {
                XElement condition = action.Element(ns + "Condition");
                configAction.Condition = new ConfigActionCondition(condition.Attribute("Pattern").Value, condition.Attribute("Match").Value);
            }
            // Presence is judged from the element's serialized text, so the word appearing in any
            // attribute or value also selects this branch.
            if (action.ToString().Contains("ExcludePattern"))
            {
                configAction.ExcludePattern = action.Element(ns + "ExcludePattern").Value;
            }
            else
            {
                configAction.ExcludePattern = "";
            }
            return configAction;
        }

        /// <summary>
        /// Builds a ConfigActionRemoveFolder with the optional ActionId and Condition that the
        /// inline ActionRemovePackage branch of ReadActions leaves out.
        /// </summary>
        private static ConfigActionRemoveFolder ReadActionRemoveFolder(XElement action, XNamespace ns)
        {
            ConfigActionRemoveFolder configAction = new ConfigActionRemoveFolder();
            configAction.Summary = action.Attribute("Summary").Value;
            configAction.RelatedPackage = Convert.ToInt32(action.Attribute("RelatedPackage").Value);
            if (action.Attribute("ActionId") != null)
            {
                configAction.ActionId = Convert.ToInt32(action.Attribute("ActionId").Value);
            }
            if (action.Element(ns + "Condition") != null)
            {
                XElement condition = action.Element(ns + "Condition");
                configAction.Condition = new ConfigActionCondition(condition.Attribute("Pattern").Value, condition.Attribute("Match").Value);
            }
            return configAction;
        }

        /// <summary>
        /// Reads a variable definition. ExecuteHidden defaults to false, Name is required, and the
        /// source variant is chosen from the element's serialized text.
        /// </summary>
        private static ConfigActionDefVar ReadActionDefVar(XElement action, XNamespace ns, ConfigActionGroup group)
        {
            ConfigActionDefVar configAction = new ConfigActionDefVar();
            configAction.Summary = action.Attribute("Summary").Value;
            if (group != null)
            {
                configAction.actionGroup = group;
            }
            if (action.Attribute("ExecuteHidden") != null)
            {
                configAction.ExecuteHidden = Convert.ToBoolean(action.Attribute("ExecuteHidden").Value);
            }
            else
            {
                configAction.ExecuteHidden = false;
            }
            configAction.RelatedPackage = Convert.ToInt32(action.Attribute("RelatedPackage").Value);
            configAction.Name = action.Element(ns + "Name").Value;
            // The checks run on the serialized text in a fixed order, so the earlier, more
            // specific words win. An element with BaseValue also contains "Value" but takes the
            // BaseValue branch because it is tested first.
            if (action.ToString().Contains("LookForPathPattern") == true)
            {
                configAction.LookForPathPattern = action.Element(ns + "LookForPathPattern").Value;
                if (action.ToString().Contains("ValueBOP") == false)
                {
                    throw new Exception("If using 'LookForPathPattern' the element 'ValueBOP' must be specified!");
                }
                configAction.ValueBOP = action.Element(ns + "ValueBOP").Value;
            }
            else if (action.ToString().Contains("LookForPatternInFile") == true)
            {
                // The in-file variant needs ValueBOP and PathRel as well; each missing one gets
                // its own message.
                configAction.LookForPatternInFile = action.Element(ns + "LookForPatternInFile").Value;
                if (action.ToString().Contains("ValueBOP") == false)
                {
                    throw new Exception("If using 'LookForPatternInFile' the element 'ValueBOP' must be specified!");
                }
                configAction.ValueBOP = action.Element(ns + "ValueBOP").Value;
                if (action.ToString().Contains("PathRel") == false)
                {
                    throw new Exception("If using 'LookForPatternInFile' the element 'PathRel' must be specified!");
                }
                configAction.PathRel = action.Element(ns + "PathRel").Value;
            }
            else if (action.ToString().Contains("BaseValue") == true)
            {
                // BaseValue requires both BasePattern and ValueBOP; with either missing the action
                // is rejected.
                if ((action.ToString().Contains("BasePattern") == false) || (action.ToString().Contains("ValueBOP") == false))
                {
                    throw new Exception("If using 'BaseValue' also the elements 'BasePattern' and 'ValueBOP' must be specified!");
                }
                configAction.BaseValue = action.Element(ns + "BaseValue").Value;
                configAction.ValueBOP = action.Element(ns + "ValueBOP").Value;
                configAction.BasePattern = action.Element(ns + "BasePattern").Value;
            }
            else if (action.ToString().Contains("Value") == true)
            {
                // Literal variant, reached when none of the earlier words appear but "Value" does
                // somewhere in the text.
                configAction.Value = action.Element(ns + "Value").Value;
            }
            else
            {
                // Also reached when the element mentions none of the variant words at all.
                throw new Exception("Either the combination of elements 'LookForPathPattern' and 'ValueBOP' or the 'Value' element must be specified!");
            }
            // Read last, so a variant error is reported before an invalid ActionId would be.
            if (action.Attribute("ActionId") != null)
            {
                configAction.ActionId = Convert.ToInt32(action.Attribute("ActionId").Value);
            }
            return configAction;
        }

        /// <summary>
        /// Reads a path removal; PathRel is required, while ActionId, MultiFile and Condition are
        /// optional.
        /// </summary>
        private static ConfigActionRemove ReadActionRemove(XElement action, XNamespace ns)
        {
            ConfigActionRemove configAction = new ConfigActionRemove();
            configAction.Summary = action.Attribute("Summary").Value;
            configAction.RelatedPackage = Convert.ToInt32(action.Attribute("RelatedPackage").Value);
            configAction.PathRel = action.Element(ns + "PathRel").Value;
            if (action.Attribute("ActionId") != null)
            {
                configAction.ActionId = Convert.ToInt32(action.Attribute("ActionId").Value);
            }
            if (action.Attribute("MultiFile") != null)
            {
                configAction.MultiFile = Convert.ToBoolean(action.Attribute("MultiFile").Value);
            }
            if (action.Element(ns + "Condition") != null)
            {
                XElement condition = action.Element(ns + "Condition");
                configAction.Condition = new ConfigActionCondition(condition.Attribute("Pattern").Value, condition.Attribute("Match").Value);
            }
            return configAction;
        }

        /// <summary>
        /// Fills Config.BswmdDerivativesCfg from the optional Bswmd element: conditions, explicit
        /// derivatives or a scan pattern, copy entries, and variable definitions split around the
        /// scan. Exactly one variable named BswmdMcalFolder is required.
        /// </summary>
        private static void ReadBswmdDef(XElement actions, XNamespace ns, ref int curLineInFile)
        {
            // Without a Bswmd element, the empty settings created by the MipConfig constructor
            // remain.
            if (actions != null)
            {
                Config.BswmdDerivativesCfg = new BswmdDerivativesConfig();
                // Turns false once DerivativeScan is read, so later ActionDefVar elements go to
                // VarActionsBeforeCopy instead of VarActionsBeforeScan.
                bool beforeScan = true;
                // Counts variables named BswmdMcalFolder; after the loop, zero or more than one is
                // an error.
                int nrOfvarActionFolder = 0;
                int firstLine = -1;

                foreach (XElement action in actions.Elements())
                {
                    curLineInFile = ((System.Xml.IXmlLineInfo)action).HasLineInfo() ? ((System.Xml.IXmlLineInfo)action).LineNumber : -1;
                    // Remembers the first child's line so the BswmdMcalFolder checks can report
                    // where the Bswmd content starts.
                    if (firstLine == -1)
                    {
                        firstLine = curLineInFile;
                    }
                    if (action.Name == ns + "Conditions")
                    {
                        foreach (XElement condition in action.Elements())
                        {
                            if (condition.Name == ns + "Condition")
                            {
                                // Only Condition children are taken; each needs a Name attribute
                                // and a LookForExistingPathPattern child.
                                Config.BswmdDerivativesCfg.AddCondition(condition.Attribute("Name").Value, condition.Element(ns + "LookForExistingPathPattern").Value);
                            }
                        }
                    }
                    else if (action.Name == ns + "Derivatives")
                    {
                        // Derivatives and DerivativeScan both set this flag, so whichever comes
                        // later in the file decides the mode.
                        Config.BswmdDerivativesCfg.UsePatternToGetDerivatives = false;
                        foreach (XElement derivative in action.Elements())
                        {
                            if (derivative.Attribute("ConditionName") != null)
                            {
                                Config.BswmdDerivativesCfg.AddDerivative(derivative.Attribute("DisplayName").Value, derivative.Attribute("IdentifyingFileFragment").Value, derivative.Attribute("ConditionName").Value);
                            }
                            else
                            {
                                Config.BswmdDerivativesCfg.AddDerivative(derivative.Attribute("DisplayName").Value, derivative.Attribute("IdentifyingFileFragment").Value);
                            }
                        }
                    }
                    else if (action.Name == ns + "DerivativeScan")
                    {
                        // The scan reads its pattern and the two BOP expressions from required
                        // children.
                        Config.BswmdDerivativesCfg.UsePatternToGetDerivatives = true;
                        Config.BswmdDerivativesCfg.ScanPattern = action.Element(ns + "Pattern").Value;
                        Config.BswmdDerivativesCfg.DisplayName = action.Element(ns + "DisplayNameBOP").Value;
                        Config.BswmdDerivativesCfg.IdentifyingFileFragment = action.Element(ns + "IdentifyingFileFragmentBOP").Value;
                        beforeScan = false;
                    }
                    else if (action.Name == ns + "Copy")
                    {
                        int relatedPackage = Convert.ToInt32(action.Attribute("RelatedPackage").Value);
                        string pattern = action.Element(ns + "Pattern").Value;
                        string targetBOP = action.Element(ns + "TargetBOP").Value;
                        // ExcludePattern and RemovePattern are both required for every Copy entry,
                        // even when empty.
                        string excludePattern = action.Element(ns + "ExcludePattern").Value;
                        string removePattern = action.Element(ns + "RemovePattern").Value;
                        ConfigActionCondition condition = null;
                        if (action.Element(ns + "Condition") != null)
                        {
                            XElement cond = action.Element(ns + "Condition");
                            condition = new ConfigActionCondition(cond.Attribute("Pattern").Value, cond.Attribute("Match").Value);
                        }
                        bool renesasType = false;
                        // The Renesas attribute is optional and false by default.
                        if (action.Attribute("Renesas") != null)
                        {
                            renesasType = Convert.ToBoolean(action.Attribute("Renesas").Value);
                        }
                        Config.BswmdDerivativesCfg.CopyConfig.Add(new BswmdCopyConfig { Pattern = pattern, ExcludePattern = excludePattern, TargetBOP = targetBOP, RemovePattern = removePattern, RelatedPackage = relatedPackage, RenesasType = renesasType, condition = condition });
                    }
                    else if (action.Name == ns + ConfigActionTypes.ActionDefVar.ToString())
                    {
                        // Bswmd variables get no group and sit in the two Bswmd lists, not in any
                        // action section.
                        ConfigActionDefVar configAction = ReadActionDefVar(action, ns, null);
                        if (beforeScan == true)
                        {
                            Config.BswmdDerivativesCfg.VarActionsBeforeScan.Add(configAction);
                        }
                        else
                        {
                            Config.BswmdDerivativesCfg.VarActionsBeforeCopy.Add(configAction);
                        }
                        // The name match is exact and case-sensitive; only matching variables are
                        // counted and flagged.
                        if (configAction.Name.Equals("BswmdMcalFolder") == true)
                        {
                            nrOfvarActionFolder += 1;
                            configAction.definesBswmdFolder = true;
                        }
                    }

                }
                // Zero BswmdMcalFolder variables is logged as an error and then thrown, which
                // ParseConfig wraps again.
                if (nrOfvarActionFolder == 0)
                {
                    Logging.SeparatorError();
                    Logging.Log(0, "If using 'Bswmd' the element 'ActionDefVar' with name 'BswmdMcalFolder' must be specified!", "If MIPConfig file contains the element 'Bswmd' the element 'ActionDefVar' with name 'BswmdMcalFolder' must be specified as sub element of 'Bswmd' element. Reason: This ActionDefVar contains the path to definition files for subsequent copy actions. Error in container starting at line: " + firstLine);
                    Logging.SeparatorError();
                    throw new Exception("If using 'Bswmd' the element 'ActionDefVar' with name 'BswmdMcalFolder' must be specified!" + "\n" + "Error in container starting at line: " + firstLine);
                }
                // Two or more BswmdMcalFolder variables are rejected the same way, with the count
                // in both messages.
                if (nrOfvarActionFolder > 1)
                {
                    Logging.SeparatorError();
                    Logging.Log(0, "The element 'ActionDefVar' with name 'BswmdMcalFolder' must be specified only once!", "If MIPConfig file contains the element 'Bswmd' the element 'ActionDefVar' with name 'BswmdMcalFolder' must be specified as sub element of 'Bswmd' element only once but it is currently specified: " + nrOfvarActionFolder + " times. Error in container starting at line: " + firstLine);
                    Logging.SeparatorError();
                    throw new Exception("The element 'ActionDefVar' with name 'BswmdMcalFolder' must be specified only once! Currently specified: " + nrOfvarActionFolder + "times." + "\n" + "Error in container starting at line: " + firstLine);
                }
            }
        }

        /// <summary>
        /// Returns only the first package set; other sets are not included. It needs ParseConfig to
        /// have run and at least one Packages element, or the list index throws.
        /// </summary>
        public static List<ConfigPackage> GetPackages()
        {
            return Config.PackageSets[0].Packages;
        }

    }
}
