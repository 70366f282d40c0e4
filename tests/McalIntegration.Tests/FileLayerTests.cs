/*
 * Tests for FileDirectoryExt's long path methods on fresh temporary folders, and for one single
 * command run through the program. CopyFileLong is exercised with the static ActionMode switched
 * to Prepare and switched back to UserMode in a finally block, so later tests see user mode again.
 * LookForFileOrDirPath takes a base folder and a regex over the path below it, and returns a
 * single path or throws ArgumentException.
 */
using System;
using System.IO;
using McalIntegration;
using Xunit;
using static McalIntegration.Tests.TestSip;

namespace McalIntegration.Tests
{
    /// <summary>
    /// FileDirectoryExt through the long path layer and the kernel32 stand-in, and the single
    /// commands.
    /// </summary>
    public class FileLayerTests
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so Init runs before each one.
        /// </summary>
        public FileLayerTests()
        {
            Init();
        }

        [Fact]
        public void CopyDirectoryLong_copies_the_tree_and_DeleteDirectoryLong_removes_it()
        {
            string root = NewDir();
            Write(Path.Combine(root, "src", "a.txt"), "A");
            Write(Path.Combine(root, "src", "sub", "deeper", "b.txt"), "B");
            Directory.CreateDirectory(Path.Combine(root, "src", "empty"));
            // Neither out nor new exists yet, so the copy has to create the whole parent chain.
            string target = Win(Path.Combine(root, "out", "new", "dst"));

            FileDirectoryExt.CopyDirectoryLong(Win(Path.Combine(root, "src")), target, true);

            Assert.Equal("A", File.ReadAllText(Path.Combine(root, "out", "new", "dst", "a.txt")));
            Assert.Equal("B", File.ReadAllText(Path.Combine(root, "out", "new", "dst", "sub", "deeper", "b.txt")));
            // Empty folders are copied as well.
            Assert.True(Directory.Exists(Path.Combine(root, "out", "new", "dst", "empty")));
            // GetDirectoriesLong returns full paths joined with a backslash, here in the order
            // empty, sub.
            Assert.Equal(new[] { target + "\\empty", target + "\\sub" }, FileDirectoryExt.GetDirectoriesLong(target));

            FileDirectoryExt.DeleteDirectoryLong(target, null);

            Assert.False(Directory.Exists(Path.Combine(root, "out", "new", "dst")));
            // Deleting the copy leaves the source tree untouched.
            Assert.True(Directory.Exists(Path.Combine(root, "src", "sub", "deeper")));
            // For a path on a drive the test expects to be absent, the method returns false
            // instead of throwing.
            Assert.False(FileDirectoryExt.CreateDirectoryLongRec(@"Q:\nowhere\dst"));
        }

        [Fact]
        public void LookForFileOrDirPath_needs_exactly_one_match()
        {
            string root = NewDir();
            Write(Path.Combine(root, "Pkg_A", "cfg", "Can.h"), "");
            Write(Path.Combine(root, "Pkg_A", "cfg", "Backup", "cfg", "Can.h"), "");
            Write(Path.Combine(root, "Pkg_B", "cfg", "Lin.h"), "");
            Write(Path.Combine(root, "Pkg_B", "cfg", "Lin_Cfg.h"), "");

            // Only one path comes back, although Pkg_A\cfg\Backup\cfg\Can.h also ends in
            // cfg\Can.h.
            Assert.Equal(Win(Path.Combine(root, "Pkg_A", "cfg", "Can.h")), FileDirectoryExt.LookForFileOrDirPath(Win(root), @"Pkg_.*\\cfg\\Can\.h"));
            // With a base ending in a backslash, the leading .. in the pattern climbs out of
            // Pkg_B, and the result is the path without the .. segment.
            Assert.Equal(Win(Path.Combine(root, "Pkg_A", "cfg", "Can.h")), FileDirectoryExt.LookForFileOrDirPath(Win(Path.Combine(root, "Pkg_B")) + "\\", @"..\\Pkg_.*\\cfg\\Can\.h"));
            // No match at all throws ArgumentException.
            Assert.Throws<ArgumentException>(() => FileDirectoryExt.LookForFileOrDirPath(Win(root), @"Pkg_.*\\cfg\\Dio\.h"));
            // The pattern has no end anchor, so it matches both Lin.h and Lin_Cfg.h and the
            // message reports more than one.
            ArgumentException several = Assert.Throws<ArgumentException>(() => FileDirectoryExt.LookForFileOrDirPath(Win(root), @"Pkg_B\\cfg\\Lin"));
            Assert.Contains("More than one", several.Message);
        }

        [Fact]
        public void Copy_over_a_read_only_target_clears_the_flag_outside_user_mode()
        {
            string root = NewDir();
            string source = Path.Combine(root, "new.cfg");
            string target = Path.Combine(root, "old.cfg");
            Write(source, "new");
            Write(target, "old");
            // The target is made read-only so that a plain overwrite would fail.
            new FileInfo(target).IsReadOnly = true;
            Program.CommandLineParser.ActionMode = Program.CommandLineParser.ActionModeType.Prepare;
            try
            {
                FileDirectoryExt.CopyFileLong(Win(source), Win(target), true);
            }
            finally
            {
                // ActionMode is static; resetting it in finally keeps the rest of the run in
                // UserMode even if the copy throws.
                Program.CommandLineParser.ActionMode = Program.CommandLineParser.ActionModeType.UserMode;
            }

            Assert.Equal("new", File.ReadAllText(target));
        }

        [Fact]
        public void Single_command_copydir_returns_0_and_a_malformed_one_returns_2()
        {
            string root = NewDir();
            Write(Path.Combine(root, "src", "sub", "x.txt"), "X");

            // The command and its arguments are separated by semicolons; a successful copydir
            // exits with 0.
            Assert.Equal(0, Run(root, "-cmd:copydir;" + Win(Path.Combine(root, "src")) + ";" + Win(Path.Combine(root, "dst"))));
            Assert.Equal("X", File.ReadAllText(Path.Combine(root, "dst", "sub", "x.txt")));

            // Without the target argument the command is malformed and exits with 2.
            Assert.Equal(2, Run(root, "-cmd:copydir;" + Win(Path.Combine(root, "src"))));
        }
    }
}
