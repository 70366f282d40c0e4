/*
 * Runs a Windows Forms integration wizard, or with a single command given on the command line, one
 * file operation with no GUI. Main reads the arguments into CommandLineParser's static properties.
 * It then either runs the command and returns, or takes a named mutex and hands over to StartGui.
 * StartGui sets up logging, creates the step forms, parses the config, lists the supply packages,
 * picks a package set and runs the message loop on the first step. The exit code starts as ERROR
 * and may be changed through SetExitCode until Exit locks it. OnApplicationExit, run on
 * ThreadExit, logs the code, writes it into the starting batch file, closes the log and sets
 * ExitFinished, which StartGui waits on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;
using System.Threading;

namespace McalIntegration
{
    static public class Program
    {
        #region Exit logic

        /// <summary>
        /// The numeric values are what Main returns as the process exit code.
        /// </summary>
        public enum ExitCodes { OK = 0, CANCEL = 1, ERROR = 2 };
        /// <summary>
        /// Starts as ERROR, so any path that never records a result reports failure (2).
        /// </summary>
        private static ExitCodes ExitCode = ExitCodes.ERROR;
        /// <summary>
        /// Set by Exit. After that, SetExitCode calls are ignored, while a further Exit still
        /// overwrites the code.
        /// </summary>
        static bool lockExitCode = false;
        /// <summary>
        /// Set only at the end of OnApplicationExit. StartGui spins on it, and Exit under Mono
        /// checks it to decide whether a loop must be started.
        /// </summary>
        static bool ExitFinished = false;

        /// <summary>
        /// The form count is taken before Application.Exit, because that call closes the open
        /// forms.
        /// </summary>
        public static void Exit(Program.ExitCodes eCode)
        {
            Program.ExitCode = eCode;
            lockExitCode = true;
            int openForms = Application.OpenForms.Count;
            Application.Exit();
            // The runtime is detected by whether the Mono.Runtime type can be loaded.
            if (Type.GetType("Mono.Runtime") != null)
            {
                // Mono's Application.Exit disposes the forms, and its quit message ends only the
                // innermost message loop, while the loop of each step shown below it waits for a
                // quit of its own: each loop that goes idle gets one.
                if (openForms > 0)
                {
                    // Removing before adding keeps repeated Exit calls from subscribing the
                    // handler more than once.
                    Application.Idle -= PassQuitOn;
                    Application.Idle += PassQuitOn;
                }
                // With no loop running, Mono raises no ThreadExit, which StartGui waits for: a
                // loop that ends on the quit at once raises it.
                else if (!ExitFinished)
                {
                    Application.Run(new ApplicationContext());
                }
            }
        }

        /// <summary>
        /// A short-lived dialog sends a quit message through its own window, which the message
        /// loop of a disposed form cannot do any more.
        /// </summary>
        private static void PassQuitOn(object sender, EventArgs e)
        {
            using (Form closer = new Form() { ShowInTaskbar = false })
            {
                // Quitting as soon as the dialog is shown ends its modal loop and posts the quit
                // to the loop beneath it.
                closer.Shown += delegate { Application.Exit(); };
                // An ObjectDisposedException from ShowDialog is ignored, so the idle handler still
                // returns normally.
                try
                {
                    closer.ShowDialog();
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }

        /// <summary>
        /// Has no effect once Exit has run, so a code passed to Exit cannot be replaced this way.
        /// </summary>
        public static void SetExitCode(Program.ExitCodes eCode)
        {
            if (lockExitCode == false)
            {
                Program.ExitCode = eCode;
            }
        }

        #endregion Exit logic

        /// <summary>
        /// Every member of CommandLineParser is static, so this instance holds no state of its own.
        /// </summary>
        static public CommandLineParser CommandLine = new CommandLineParser();

        /// <summary>
        /// Forms shared by all wizard steps. StartGui sets currentForm to step0Form and lastForm to
        /// null; only the step forms get the executable's icon.
        /// </summary>
        static public Intro introForm;
        static public Step0 step0Form;
        static public Step1 step1Form;
        static public Step2 step2Form;
        static public Step3 step3Form;
        static public Step4 step4Form;
        static public Form lastForm;
        static public Form currentForm;

        /// <summary>
        /// Uses WSH COM to write a Start Menu .lnk that targets this executable. It runs on each
        /// GUI start.
        /// </summary>
        static void CreateShortcut()
        {
            object shortcutLocation = "StartMenu";
            object _name = "3rdPartyMcalIntegrationHelper";
            var wshShell = new IWshRuntimeLibrary.WshShell();
            string shortcutAddress = wshShell.SpecialFolders.Item(ref shortcutLocation) + @"\" + _name + ".lnk";
            IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)wshShell.CreateShortcut(shortcutAddress);
            shortcut.TargetPath = Application.ExecutablePath;
            shortcut.Save();
        }

        /// <summary>
        /// The single-threaded apartment is needed by Windows Forms and by the WshShell COM object.
        /// </summary>
        [STAThread]
        static int Main(string[] cargs)
        {
            // Reads Environment.GetCommandLineArgs rather than cargs; an old-style argument throws
            // here, outside any try.
            CommandLineParser.ReadCommandLine();

            if (CommandLineParser.ActionMode == CommandLineParser.ActionModeType.SingleCommand)
            {
                // For example, "copyfile;a.txt;b.txt" gives three parts. A path holding a ';' adds
                // a part, misses every branch and leaves ERROR.
                string[] cmd = CommandLineParser.SingleCommand.Split(';');
                if (cmd.Length == 3 && "copyfile" == cmd[0])
                {
                    FileDirectoryExt.CopyFileLong(cmd[1], cmd[2], true);
                    Program.SetExitCode(Program.ExitCodes.OK);
                }
                else if (cmd.Length == 3 && "copydir" == cmd[0])
                {
                    FileDirectoryExt.CopyDirectoryLong(cmd[1], cmd[2], true);
                    Program.SetExitCode(Program.ExitCodes.OK);
                }
                else if ("remtresoslic" == cmd[0])
                {
                    // remtresoslic has no length check, so any fields after the name are ignored.
                    string tresosConfigDir = FileDirectoryExt.DirUp(Environment.CurrentDirectory, 2);
                    string tresosLicPath = FileDirectoryExt.LookForFileOrDirPath(tresosConfigDir, @"ThirdParty\\Mcal_.*\\Supply\\Tresos\\configuration\\dreisoft.tresos.launcher2.plugin\\License.dat");
                    FileDirectoryExt.DeleteFileLong(tresosLicPath);
                    Program.SetExitCode(Program.ExitCodes.OK);
                }

                // A handled command that completes returns OK (0); an unhandled or malformed one
                // keeps ERROR (2).
                Program.Exit(Program.ExitCode);
                return (int)ExitCode;
            }

            // The mutex is named after the assembly's GuidAttribute, and index 0 requires that
            // attribute to be present.
            GuidAttribute attr = (GuidAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), true)[0];
            bool createdNew = true;
            // The using block keeps the mutex held for the whole of StartGui. createdNew is false
            // when another process already owns the name.
            using (Mutex mutex = new Mutex(true, attr.Value, out createdNew))
            {
                if (createdNew)
                {
                    return StartGui(cargs);
                }
                else
                {
                    // A second instance changes no code, so it returns ERROR (2).
                    MessageBox.Show("3rd Party MCAL Integration Helper Tool is already running.");
                    Program.Exit(Program.ExitCode);
                    return (int)ExitCode;
                }
            }
        }

        /// <summary>
        /// Logging.Create must come before any Log call, and the ThreadExit handler must be
        /// registered before the loop runs.
        /// </summary>
        static int StartGui(string[] cargs)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            CreateShortcut();

            Logging.Create();

            if (CommandLineParser.StartingBatchPathAbs != "")
            {
                Logging.Log(1, "Started by batch file", CommandLineParser.StartingBatchPathAbs);
            }

            Logging.Log(0, "Timestamp", DateTime.Now.ToString());

            Logging.Headline("Starting...");


            Logging.Log(1, "Tool version", System.Windows.Forms.Application.ProductVersion);
            // Registered only on the GUI path, so single commands neither log an exit nor patch a
            // batch file.
            Application.ThreadExit += OnApplicationExit;

            // Joined with a trailing space; for example, {"-f:a.xml","-b:x.bat"} gives "-f:a.xml
            // -b:x.bat ".
            string cmdlineargs = "";
            foreach (string ca in cargs)
            {
                cmdlineargs += ca + " ";
            }
            Logging.Log(1, "Command line args", cmdlineargs);
            Logging.Log(1, "Execution path", Application.ExecutablePath);
            Logging.Log(1, "Calling path", Environment.CurrentDirectory);

            String configName = GetConfigFile();
            // An empty name is only logged here; it is still passed to ParseConfig below.
            if (configName.Equals(String.Empty))
            {
                Logging.Log(1, "Config file", "Config File not found"); 
            }
            else
            {
                Logging.Log(1, "Config file", configName);
            }

            try
            {
                Program.introForm = new Intro();
                Program.step0Form = new Step0();
                Program.step0Form.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
                Program.step1Form = new Step1();
                Program.step1Form.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
                Program.step2Form = new Step2();
                Program.step2Form.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
                Program.step3Form = new Step3();
                Program.step3Form.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
                Program.step4Form = new Step4();
                Program.step4Form.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
                Program.lastForm = null;

                Logging.Headline("Parsing config...");
                ConfigReader.ParseConfig(configName);
                Logging.Separator(0);
                Logging.Log(0, "Configured packages");
                Logging.Separator(0);
                ConfigReader.Config.LogPackageSets(1);

                Logging.Headline("Packages found in SIP");
                // Must follow ParseConfig, because it reads the supply path from the parsed
                // config.
                ReadPackagesFromSip();
                DataContainer.LogMcalPackagesInSip(1);

                // With several sets, each set whose mandatory packages are all found is assigned
                // in turn, so the last one in config order wins. If sets A and B both qualify, B
                // is selected; if none qualifies, nothing is selected here. A single set is taken
                // without any check, and with zero sets nothing is selected.
                if (ConfigReader.Config.PackageSets.Count > 1)
                {
                    foreach (ConfigReader.ConfigPackageSet package_set in ConfigReader.Config.PackageSets)
                    {
                        bool all_found = true;

                        foreach (ConfigReader.ConfigPackage package in package_set.Packages)
                        {
                            // Only NOK counts as missing, and a missing optional package never
                            // disqualifies a set.
                            if (DataContainer.IsPackageInSip(package.NameExpected) == DataContainer.PackageFound.NOK && package.Mandatory == true)
                            {
                                 all_found = false;
                            }
                        }
                        if(all_found == true)
                        {
                            Program.step0Form.SelectedConfigPackageSet = package_set;
                        }
                    }
                }
                else if (ConfigReader.Config.PackageSets.Count == 1)
                {
                    Program.step0Form.SelectedConfigPackageSet = ConfigReader.Config.PackageSets[0];
                }


                currentForm = step0Form;

                Program.step0Form.LoadData();
                // Blocks until the main form closes or the application quits.
                Application.Run(Program.step0Form);
            }
            catch (Exception ex)
            {
                Logging.SeparatorError();
                Logging.Log(0, "Exception", ex.Message);
                Logging.SeparatorError();

                MessageBox.Show("Error occured.\n\n" + ex.Message + "\n\nPlease see 3rdPartyMcalIntegrationHelper.log for details!", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // If a form already called Exit, the lock keeps that earlier code.
                SetExitCode(ExitCodes.ERROR);
            }

            // The wait returns only after OnApplicationExit has logged the code, patched the batch
            // file and closed the log.
            Program.Exit(Program.ExitCode);
            while (ExitFinished == false) ;

            return (int)ExitCode;
        }

        /// <summary>
        /// A -f: path is used as given when that file exists. Otherwise it is joined to the current
        /// directory without any existence check. Without -f:, the search is in the current
        /// directory when its name is VectorIntegration, and otherwise through the relative pattern
        /// from the current directory.
        /// </summary>
        private static string GetConfigFile()
        {
            string configFile = string.Empty;
            if (CommandLineParser.XmlConfigFileRelPath != "")
            {
                if (FileDirectoryExt.ExistsFile(CommandLineParser.XmlConfigFileRelPath))
                {
                    configFile = CommandLineParser.XmlConfigFileRelPath;
                }
                else
                {
                    configFile = FileDirectoryExt.PathCombineLong(Environment.CurrentDirectory, CommandLineParser.XmlConfigFileRelPath);
                }
            }
            else
            {
                if (FileDirectoryExt.GetDirectoryNameLong(Directory.GetCurrentDirectory()) == "VectorIntegration")
                {
                    configFile = FileDirectoryExt.LookForFileOrDirPath(Directory.GetCurrentDirectory(), "MIPconfig.xml$");
                }
                else
                {
                    configFile = FileDirectoryExt.LookForFileOrDirPath(Directory.GetCurrentDirectory(), @"..\\Mcal_.*\\VectorIntegration\\MIPconfig.xml$");
                }
            }

            return configFile;
		}

        /// <summary>
        /// Each subdirectory of the configured supply path becomes one entry, holding its absolute
        /// path and name, appended to the shared list.
        /// </summary>
        private static void ReadPackagesFromSip()
        {
            IEnumerable<string> dir_list = FileDirectoryExt.GetDirectoriesLong(ConfigReader.Config.McalSupply_PathAbs);

            foreach (string dir in dir_list)
            {
                McalPackageInSip p = new McalPackageInSip();
                p.Path_Abs = dir;
                p.Name = FileDirectoryExt.GetDirectoryNameLong(dir);
                DataContainer.McalPackagesInSip.Add(p);
            }
        }

        public class CommandLineParser
        {
            #region Properties
            public enum ActionModeType { UserMode = 0, Prepare = 1, UndoPrepare = 2, Remove = 3, SingleCommand = 4 };

            public static ActionModeType ActionMode { get; set; }

            public static bool CloseAfterExecution { get; set; }
            public static String XmlConfigFileRelPath { get; set; }
            public static String StartingBatchPathAbs { get; set; }
            public static String SingleCommand { get; set; }
            public static String DerivativeFileFragment { get; set; }
            #endregion Properties

            /// <summary>
            /// The strings are reset first; DerivativeFileFragment is not, so it keeps its value
            /// when -derivative: is absent. The scanned arguments include the program path, and a
            /// later option overrides an earlier one of the same kind.
            /// </summary>
            public static void ReadCommandLine()
            {
                XmlConfigFileRelPath = "";
                StartingBatchPathAbs = "";
                SingleCommand = "";
                string[] args = System.Environment.GetCommandLineArgs();
                ActionMode = ActionModeType.UserMode;

                // ReadCommandLine parameters
                foreach (String cmd in args)
                {
                    if (cmd.StartsWith("-t:") || cmd.StartsWith("-p:"))
                    {
                        throw new Exception("unknown 'oldstyle' command line parameters found -> exit");
                    }

                    if (cmd.StartsWith("-f:"))
                    {
                        XmlConfigFileRelPath = cmd.Substring(3);
                    }
                    if (cmd.StartsWith("-b:"))
                    {
                        StartingBatchPathAbs = cmd.Substring(3);
                    }

                    if (cmd.StartsWith("-mode:"))
                    {
                        // The value is compared case-insensitively, and an unknown value leaves
                        // the previous mode unchanged. -mode:singlecommand without -cmd: leaves
                        // SingleCommand empty, which Main splits into one empty part and answers
                        // with ERROR.
                        String tmpCmd = cmd.Substring(6);
                        tmpCmd = tmpCmd.ToLower();
                        if (tmpCmd == "prepare") ActionMode = ActionModeType.Prepare;
                        if (tmpCmd == "undoprepare") ActionMode = ActionModeType.UndoPrepare;
                        if (tmpCmd == "remove") ActionMode = ActionModeType.Remove;
                        if (tmpCmd == "singlecommand") ActionMode = ActionModeType.SingleCommand;
                    }

                    // Sets the mode to SingleCommand whatever -mode: says. The text keeps its
                    // case, and Main compares command names case-sensitively.
                    if (cmd.StartsWith("-cmd:"))
                    {
                        ActionMode = ActionModeType.SingleCommand;
                        SingleCommand = cmd.Substring(5);
                    }

                    if (cmd.StartsWith("-derivative:"))
                    {
                        // 12 is the length of "-derivative:".
                        DerivativeFileFragment = cmd.Substring(12);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on ThreadExit. ExitFinished is set last, so StartGui returns only after the log is
        /// closed and the batch file has the code.
        /// </summary>
        private static void OnApplicationExit(object sender, EventArgs e)
        {
            Logging.SeparatorBig();
            Logging.Log(0, "Exit with code", ExitCode.ToString());
            

            if (CommandLineParser.StartingBatchPathAbs != "")
            {
                PatchFiles.SetErrorLevelInBatch(CommandLineParser.StartingBatchPathAbs, (int)ExitCode);
            }

            Logging.Close();
            ExitFinished = true;
        }
    }
}
