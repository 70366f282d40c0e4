// Stand-in for the Windows Script Host COM library (IWshRuntimeLibrary), which cannot be had off
// Windows. It holds only what the program calls: the start-menu folder and a shortcut that is
// saved as a small text file naming its target.
using System;
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        void Save();
    }

    public class WshShell
    {
        public WshShell()
        {
            SpecialFolders = new WshCollection();
        }

        public WshCollection SpecialFolders { get; private set; }

        /// <summary>
        /// A shortcut at pathLink; nothing is written before Save.
        /// </summary>
        public object CreateShortcut(string pathLink)
        {
            return new WshShortcut(pathLink);
        }
    }

    public class WshCollection
    {
        /// <summary>
        /// The folder of the given Environment.SpecialFolder name; where the host has none, a
        /// folder of this library's own under the user's home.
        /// </summary>
        public object Item(ref object index)
        {
            Environment.SpecialFolder folder = (Environment.SpecialFolder)Enum.Parse(typeof(Environment.SpecialFolder), index.ToString(), true);
            string path = Environment.GetFolderPath(folder);
            if (path == "")
            {
                string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
                path = Path.Combine(Path.Combine(home, ".IWshRuntimeLibrary"), folder.ToString());
            }
            return path;
        }
    }

    public class WshShortcut : IWshShortcut
    {
        private readonly string fullName;

        public WshShortcut(string pathLink)
        {
            fullName = pathLink.Replace('\\', Path.DirectorySeparatorChar);
        }

        public string TargetPath { get; set; }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(fullName));
            File.WriteAllText(fullName, "[Shortcut]" + Environment.NewLine + "TargetPath=" + TargetPath + Environment.NewLine);
        }
    }
}
