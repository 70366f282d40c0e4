using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace McalIntegration
{
    /// <summary>
    /// The packages the wizard works on: the package folders found in the SIP's supply folder and
    /// the configured packages of the chosen package set, matched against them.
    /// </summary>
    public static class DataContainer
    {
        /// <summary>
        /// A SIP package whose name is at most this many single-character edits away from the
        /// expected name counts as comparable.
        /// </summary>
        private const int ComparableDistanceMax = 5;

        public enum PackageFound { OK, NOK };

        /// <summary>
        /// Every direct subfolder of the supply folder, filled by Program.ReadPackagesFromSip.
        /// </summary>
        public static List<McalPackageInSip> McalPackagesInSip = new List<McalPackageInSip>();

        /// <summary>
        /// The packages of the chosen package set followed by the unknown SIP packages, filled by
        /// MatchPackages.
        /// </summary>
        public static List<McalPackage> McalPackages = new List<McalPackage>();

        public static void LogMcalPackagesInSip(int level)
        {
            foreach (McalPackageInSip p in McalPackagesInSip)
            {
                p.Log(level);
                Logging.Separator(level);
            }
        }

        public static void LogMcalPackages(int level)
        {
            foreach (McalPackage p in McalPackages)
            {
                p.Log(level);
                Logging.Separator(level);
            }
        }

        /// <summary>
        /// OK when a package folder of the SIP has the expected name or, where the name is a
        /// pattern (it holds '*' or '|', as ConfigReader decides), matches it.
        /// </summary>
        public static PackageFound IsPackageInSip(string nameExpected)
        {
            bool isPattern = nameExpected.Contains("*") || nameExpected.Contains("|");
            foreach (McalPackageInSip p in McalPackagesInSip)
            {
                if (p.Name == nameExpected || (isPattern && Regex.IsMatch(p.Name, nameExpected, RegexOptions.IgnoreCase)))
                {
                    return PackageFound.OK;
                }
            }
            return PackageFound.NOK;
        }

        /// <summary>
        /// The package whose configured Id is id, or null.
        /// </summary>
        public static McalPackage GetMcalPackageIfAvailable(int id)
        {
            return McalPackages.Find(p => p.PackageConfig != null && p.PackageConfig.Id == id);
        }

        /// <summary>
        /// Fills McalPackages from scratch for the given package set. Exact names are matched first
        /// for all packages, so a SIP package with the expected name is never taken as compatible
        /// or comparable by another package. Every SIP package taken is marked PackageIdentified;
        /// each one left over becomes an UNKOWN_PACKAGE entry.
        /// </summary>
        public static void MatchPackages(ConfigReader.ConfigPackageSet packageSet)
        {
            McalPackages.Clear();
            foreach (McalPackageInSip p in McalPackagesInSip)
            {
                p.ResetMatchingPackage();
            }

            foreach (ConfigReader.ConfigPackage config in packageSet.Packages)
            {
                McalPackage package = new McalPackage(config) { PackageConfig = config };
                config.MatchingPackageInSip = null;
                config.CompatiblePackagesInSip.Clear();
                config.ComparablePackagesInSip.Clear();
                McalPackageInSip expected = McalPackagesInSip.Find(p => p.Name == config.NameExpected);
                if (expected != null)
                {
                    config.MatchingPackageInSip = new McalPackageInSip_Comparisson() { packageInSip = expected, distance = 0 };
                    expected.PackageIdentified = true;
                    package.State = McalPackage.PossibleStates.AVAILABLE_EXPECTED;
                    SetPackageInSip(package, config.MatchingPackageInSip);
                }
                McalPackages.Add(package);
            }

            foreach (McalPackage package in McalPackages)
            {
                if (package.State == McalPackage.PossibleStates.AVAILABLE_EXPECTED)
                {
                    continue;
                }
                ConfigReader.ConfigPackage config = package.PackageConfig;
                foreach (McalPackageInSip p in McalPackagesInSip)
                {
                    if (!p.PackageIdentified && IsCompatible(config, p))
                    {
                        config.CompatiblePackagesInSip.Add(new McalPackageInSip_Comparisson() { packageInSip = p, distance = config.ComputeLevenshteinDistanceOfPackageName(p.Name) });
                    }
                }
                if (config.CompatiblePackagesInSip.Count == 0)
                {
                    foreach (McalPackageInSip p in McalPackagesInSip)
                    {
                        int distance = config.ComputeLevenshteinDistanceOfPackageName(p.Name);
                        if (!p.PackageIdentified && distance <= ComparableDistanceMax)
                        {
                            config.ComparablePackagesInSip.Add(new McalPackageInSip_Comparisson() { packageInSip = p, distance = distance });
                        }
                    }
                }

                List<McalPackageInSip_Comparisson> found = config.CompatiblePackagesInSip.Count > 0 ? config.CompatiblePackagesInSip : config.ComparablePackagesInSip;
                package.SelectablePackages = found;
                foreach (McalPackageInSip_Comparisson c in found)
                {
                    c.packageInSip.PackageIdentified = true;
                }
                if (found.Count == 0)
                {
                    package.State = McalPackage.PossibleStates.NOT_AVAILABLE;
                }
                else if (found == config.CompatiblePackagesInSip)
                {
                    package.State = found.Count == 1 ? McalPackage.PossibleStates.AVAILABLE_COMPATIBLE : McalPackage.PossibleStates.AVAILABLE_COMPATIBLE_X;
                }
                else
                {
                    package.State = found.Count == 1 ? McalPackage.PossibleStates.AVAILABLE_COMPARABLE : McalPackage.PossibleStates.AVAILABLE_COMPARABLE_X;
                }
                // With several candidates Step1 sets name and path from the one the user picks.
                if (found.Count == 1)
                {
                    SetPackageInSip(package, found[0]);
                }
            }

            foreach (McalPackageInSip p in McalPackagesInSip)
            {
                if (!p.PackageIdentified)
                {
                    McalPackage unknown = new McalPackage() { Summary = p.Name, NameAvailableInSip = p.Name, State = McalPackage.PossibleStates.UNKOWN_PACKAGE };
                    unknown.PathInSip_Rel = ConfigReader.Config.SipBase_PathAbs.RelativePath(p.Path_Abs);
                    McalPackages.Add(unknown);
                }
            }
        }

        private static void SetPackageInSip(McalPackage package, McalPackageInSip_Comparisson match)
        {
            package.NameAvailableInSip = match.packageInSip.Name;
            package.NameDistance = match.distance;
            package.PathInSip_Rel = ConfigReader.Config.SipBase_PathAbs.RelativePath(match.packageInSip.Path_Abs);
        }

        /// <summary>
        /// A name pattern that matches, or for a package given by StructureExpected, a folder that
        /// holds the expected folder tree and whose name matches AcceptedPackages.
        /// </summary>
        private static bool IsCompatible(ConfigReader.ConfigPackage config, McalPackageInSip p)
        {
            if (config.UsesStructureExpected)
            {
                return Regex.IsMatch(p.Name, config.AcceptedPackages, RegexOptions.IgnoreCase) && HoldsFolders(p.Path_Abs, config.ExpectedMcalStructure);
            }
            return config.CheckIfCompatible(p.Name);
        }

        private static bool HoldsFolders(string path, ConfigReader.Folder folder)
        {
            foreach (ConfigReader.Folder sub in folder.subFolders)
            {
                string subPath = FileDirectoryExt.PathCombineLong(path, sub.name);
                if (!FileDirectoryExt.ExistsDirectory(subPath) || !HoldsFolders(subPath, sub))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
