/*
 * Models MCAL packages while they are integrated into a SIP. McalPackageConfig holds the
 * configured description of an expected package, McalPackage adds the integration context (closest
 * SIP package name and its edit distance, state, selected action, copy source and relative SIP
 * path), and McalPackageInSip stands for a package found in the SIP.
 * ComputeLevenshteinDistanceOfPackageName yields the integer distance that
 * McalPackageInSip_Comparisson pairs with a SIP package and that NameDistance holds. The POA_
 * arrays list action choices with their display texts, and the Log methods write the fields as
 * label/value pairs through Logging.Log.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;


namespace McalIntegration {
    /// <summary>
    /// This class describes an available MCAL package
    /// </summary>
    public class McalPackageConfig {
        public string Summary { get; set; }
        public string Description { get; set; }
        public string NameExpected { get; set; }
        public string NameDescription { get; set; }
        public bool Mandatory { get; set; }


        /// <summary>
        /// This call binds to McalPackageConfig.Init. Init is not virtual, so a derived class's own
        /// Init is not reached from here and must be called by that class's constructor.
        /// </summary>
        public McalPackageConfig() {
            Init();
        }

        public void Init() {
            Summary = "";
            Description = "";
            NameExpected = "";
            NameDescription = "";
            Mandatory = false;
        }

        /// <summary>
        /// Summary is logged under the label "Abstract", so log searches for "Summary" will not
        /// find it.
        /// </summary>
        public void Log(int level) {
            Logging.Log(level, "Abstract", Summary);
            Logging.Log(level, "Description", Description);
            Logging.Log(level, "NameExpected", NameExpected);
            Logging.Log(level, "NameDescription", NameDescription);
            Logging.Log(level, "Mandatory", Mandatory.ToString());
        }
    }

    /// <summary>
    /// This class extends the <see cref="McalPackageConfig"/> by an integrational context, namely
    /// is this package already present in the SIP (and which package for example)
    /// </summary>
    public class McalPackage : McalPackageConfig {
        /// <summary>
        /// Information for the ConfigReader where this package is (was) described
        /// </summary>
        public ConfigReader.ConfigPackage PackageConfig;

        /// <summary>
        /// Name of the package available in the SIP
        /// </summary>
        public string NameAvailableInSip { get; set; }
        /// <summary>
        /// Distance measurement between the <see cref="McalPackageConfig.NameExpected"/> and <see cref="NameAvailableInSip"/>
        /// </summary>
        public int NameDistance { get; set; }
        /// <summary>
        /// copy from path in the MCAL package
        /// </summary>
        public string CopyFrom_Abs { get; set; }

        /// <summary>
        /// Relative path of the package in the SIP
        /// </summary>
        public string PathInSip_Rel { get; set; }

        /// <summary>
        /// Init does not set this list, so it stays null until a caller assigns it.
        /// </summary>
        public List<McalPackageInSip_Comparisson> SelectablePackages {
            get; set;
        }

        /// <summary>
        /// The state of the integrational process with respect to this package
        /// </summary>
        public PossibleStates State {
            get;
            set;
        }

        /// <summary>
        /// The user action selected for this package
        /// </summary>
        public OverallAction.IDs OverallActionSelected {
            get;
            set;
        }

        /// <summary>
        /// Init assigns a new instance, so this is non-null after construction unless a caller sets
        /// it to null.
        /// </summary>
        public Step1.UserSettingError UserSettingError {
            get;
            set;
        }

        /// <summary>
        /// Shared static option sets that pair each action ID with its display text. The arrays and
        /// their OverallAction objects are mutable and shared by all instances, so changing one
        /// entry changes it everywhere.
        /// </summary>
        public static OverallAction[] POA_COPY = new OverallAction[]{
            new OverallAction(OverallAction.IDs.COPY, "Copy into SIP from...")
        };
        public static OverallAction[] POA_IGNORE_COPY = new OverallAction[]{
            new OverallAction(OverallAction.IDs.IGNORE, "I don't use this package"),
            new OverallAction(OverallAction.IDs.COPY, "Copy into SIP from...")
        };
        public static OverallAction[] POA_IGNORE_REMOVE = new OverallAction[]{
            new OverallAction(OverallAction.IDs.IGNORE, "Ignore it"),
            new OverallAction(OverallAction.IDs.REMOVE, "Remove it")
        };
        public static OverallAction[] POA_KEEP_REPLACE_REMOVE_IGNORE = new OverallAction[]{
            new OverallAction(OverallAction.IDs.KEEP, "Keep it"),
            new OverallAction(OverallAction.IDs.REPLACE, "Replace it with..."),
            new OverallAction(OverallAction.IDs.REMOVE, "Remove it"),
            new OverallAction(OverallAction.IDs.IGNORE, "Ignore it")
        };
        public static OverallAction[] POA_KEEP_REPLACE_IGNORE = new OverallAction[]{
            new OverallAction(OverallAction.IDs.KEEP, "Keep it"),
            new OverallAction(OverallAction.IDs.REPLACE, "Replace it with..."),
            new OverallAction(OverallAction.IDs.IGNORE, "Ignore it")
        };

        /// <summary>
        /// State describing the mapping between the <b>expected package</b> <see cref="McalPackageConfig.NameExpected"/> and 
        /// the <b>package in SIP</b>, which came closest 
        /// ( <see cref="NameAvailableInSip"/>, <see cref="NameDistance"/> )
        /// </summary>
        public enum PossibleStates {
            /// <summary>
            /// Initial value assigned by Init before any matching has been done.
            /// </summary>
            NA,
            AVAILABLE_EXPECTED,
            AVAILABLE_COMPATIBLE,
            AVAILABLE_COMPATIBLE_X,
            AVAILABLE_COMPARABLE,
            AVAILABLE_COMPARABLE_X,
            NOT_AVAILABLE,
            UNKOWN_PACKAGE
        }

        public class OverallAction{

            public IDs ID { get; set; }
            public string Description { get; set; }

            /// <summary>
            /// The default matches the IGNORE default that Init gives OverallActionSelected.
            /// </summary>
            public OverallAction() {
                ID = IDs.IGNORE;
                Description = "";
            }

            public OverallAction(IDs id, string desc) {
                ID = id;
                Description = desc;
            }

            public enum IDs{
                IGNORE,
                COPY,
                REMOVE,
                KEEP,
                REPLACE
            }
        }

        /// <summary>
        /// The base constructor runs first and resets the configuration fields through
        /// McalPackageConfig.Init. This private Init then resets the integration fields.
        /// </summary>
        public McalPackage() {
            Init();
        }

        /// <summary>
        /// Only the five configuration values are copied from mpc. PackageConfig stays null as set
        /// by Init, so mpc itself is not kept.
        /// </summary>
        public McalPackage(ConfigReader.ConfigPackage mpc) {
            Init();
            Summary = mpc.Summary;
            Description = mpc.Description;
            NameExpected = mpc.NameExpected;
            NameDescription = mpc.NameDescription;
            Mandatory = mpc.Mandatory;
        }

        /// <summary>
        /// This Init hides the public base Init instead of overriding it. Calling Init through a
        /// McalPackageConfig reference resets only the configuration fields.
        /// </summary>
        private void Init() {
            NameAvailableInSip = "";
            // Int32.MaxValue stands for "no match yet", so any computed distance compares as
            // smaller.
            NameDistance = Int32.MaxValue;
            State = PossibleStates.NA;
            CopyFrom_Abs = "";
            PathInSip_Rel = "";
            OverallActionSelected = OverallAction.IDs.IGNORE;
            PackageConfig = null;
            UserSettingError = new Step1.UserSettingError();
        }

        /// <summary>
        /// This Log hides the base Log, which is not virtual. Through a McalPackageConfig reference
        /// only the five base fields are logged. Mandatory appears here under the label
        /// "IsMandatory".
        /// </summary>
        public void Log(int level) {
            Logging.Log(level, "Abstract", Summary );
            Logging.Log(level, "Description", Description );
            Logging.Log(level, "NameExpected", NameExpected);
            Logging.Log(level, "NameDescription", NameDescription);
            Logging.Log(level, "NameAvailableInSip", NameAvailableInSip);
            Logging.Log(level, "NameDistance", "" + NameDistance);
            Logging.Log(level, "IsMandatory", "" + Mandatory);
            Logging.Log(level, "State", "" + State);
            Logging.Log(level, "CopyFrom_Abs", CopyFrom_Abs);
            Logging.Log(level, "PathInSip_Rel", PathInSip_Rel);
            Logging.Log(level, "ActionSelected", "" + OverallActionSelected);
        }
    }

    /// <summary>
    /// Pairs a SIP package with a distance, as returned by ComputeLevenshteinDistanceOfPackageName.
    /// </summary>
    public class McalPackageInSip_Comparisson {

        public McalPackageInSip packageInSip;
        public int distance;

    }

    public class McalPackageInSip{

        public string Name { get; set; }
        public string Path_Abs { get; set; }
        public bool PackageIdentified { get; set; }


        public McalPackageInSip() {
            Name = "";
            Path_Abs = "";
            PackageIdentified = false;
        }
            
        public void Log(int level) {
            Logging.Log(level, "Name", Name);
            Logging.Log(level, "Path_Abs", Path_Abs);
            Logging.Log(level, "PackageIdentified", PackageIdentified.ToString());
        }

        /// <summary>
        /// Only the identification flag is cleared; Name and Path_Abs are kept.
        /// </summary>
        public void ResetMatchingPackage() {
            PackageIdentified = false;
        }

        /// <summary>
        /// Returns the minimum number of single-character insertions, deletions and substitutions
        /// that turn Name into to. The comparison is case-sensitive, so "can" against "Can" gives
        /// 1. Example: Name "CanIf" and to "Can" give 2, and "Adc" against "Adx" gives 1.
        /// </summary>
        public int ComputeLevenshteinDistanceOfPackageName(string to){
            // -1 flags a null operand and cannot occur as a real distance.
            if (Name == null || to == null){
                return -1;
            }

            // With one side empty the distance is the other side's length, for example "" against
            // "Port" gives 4. The sum works because one term is zero.
            if (Name.Length == 0 || to.Length == 0){
                return to.Length + Name.Length;
            }

            // see http://de.wikipedia.org/wiki/Levenshtein-Distanz for the algorithm
            var fromLength = Name.Length;
            var toLength = to.Length;
            // Cell [i, j] holds the distance between the first i characters of Name and the first
            // j characters of to. The table needs (fromLength+1)*(toLength+1) ints of memory.
            var distance = new int[fromLength + 1, toLength + 1];

            // The first column and row give the cost of building a prefix from the empty string,
            // so [i, 0] = i and [0, j] = j.
            for (var i = 0; i <= fromLength; i++){
                distance[i, 0] = i;
            }

            for (var j = 1; j <= toLength; j++){
                distance[0, j] = j;
            }

            // Rows are filled in order because each cell reads its upper, left and upper-left
            // neighbours, which must already be final.
            for (var i = 1; i <= fromLength; i++){
                for (var j = 1; j <= toLength; j++){
                    // Cost is 0 only when the characters match exactly, so a match lets the
                    // diagonal value carry over unchanged.
                    var cost = ((to[j - 1] == Name[i - 1]) ? 0 : 1);

                    var insertion = distance[i - 1, j] + 1;
                    var deletion = distance[i, j - 1] + 1;
                    var substitution = distance[i - 1, j - 1] + cost;

                    distance[i, j] = System.Math.Min(System.Math.Min(insertion, deletion), substitution);
                }
            }

            return System.Math.Abs(distance[fromLength, toLength]);
        }

    }
}
