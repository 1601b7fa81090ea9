/*
 * Tests FileUtil and DataStoreUtil in temporary folders. Each data store test points
 * CrestronDataStoreStatic.Folder at its own folder and restores it afterwards. Values are kept per
 * scope in local.json and global.json. Get returns a stored value only when asked for the type it
 * was set as. The SimplHost Host can call the generic methods from text commands.
 */
using System;
using System.IO;
using Crestron.SimplSharp.CrestronDataStore;
using Xunit;
using ZENLETIX.SimplSharp.Library.File.Utilities;

namespace Tests.ZenletixFiles
{
    /// <summary>The file and data-store helpers (012).</summary>
    public class FileUtilTests
    {
        [Fact]
        public void FilesAndDataStoreValuesAreWrittenAndReadBack()
        {
            var folder = Path.Combine(Path.GetTempPath(), "t012-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            var before = CrestronDataStoreStatic.Folder;
            try
            {
                var file = Path.Combine(folder, "a.txt");
                FileUtil.WriteFile(file, "first, longer text");
                // Writing a shorter text after a longer one leaves only the shorter text, so
                // nothing of the old content remains past it.
                FileUtil.WriteFile(file, "second");
                Assert.Equal("second", FileUtil.ReadFile(file));
                // Offset 1 and count 2 write only the middle two bytes, read back as "BC".
                FileUtil.WriteFile(file, new byte[] { 0x41, 0x42, 0x43, 0x44 }, 1, 2);
                Assert.Equal("BC", FileUtil.ReadFile(file));
                Assert.Equal("", FileUtil.ReadFile(Path.Combine(folder, "missing.txt")));

                CrestronDataStoreStatic.Folder = folder;
                // Both scopes get the same keys, so each value read back must come from its own
                // scope's file.
                foreach (var type in new[] { DataStoreType.Local, DataStoreType.Global })
                {
                    DataStoreUtil.Set(type, "on", true);
                    DataStoreUtil.Set(type, "gain", -3.5);
                    DataStoreUtil.Set(type, "count", -7);
                    DataStoreUtil.Set(type, "big", long.MinValue);
                    DataStoreUtil.Set(type, "name", "Hall A");
                    DataStoreUtil.Set(type, "id", uint.MaxValue);
                    DataStoreUtil.Set(type, "total", ulong.MaxValue);
                }
                // A new store instance reads the files: every value comes back with its type, per scope.
                foreach (var type in new[] { DataStoreType.Local, DataStoreType.Global })
                {
                    Assert.True(DataStoreUtil.Get<bool>(type, "on"));
                    Assert.Equal(-3.5, DataStoreUtil.Get<double>(type, "gain"));
                    Assert.Equal(-7, DataStoreUtil.Get<int>(type, "count"));
                    Assert.Equal(long.MinValue, DataStoreUtil.Get<long>(type, "big"));
                    Assert.Equal("Hall A", DataStoreUtil.Get<string>(type, "name"));
                    Assert.Equal(uint.MaxValue, DataStoreUtil.Get<uint>(type, "id"));
                    Assert.Equal(ulong.MaxValue, DataStoreUtil.Get<ulong>(type, "total"));
                }
                Assert.True(File.Exists(Path.Combine(folder, "local.json")) && File.Exists(Path.Combine(folder, "global.json")));
                // Keys are stored as the lowercase hex MD5 of their UTF-8 text, so the file is
                // searched for that hash rather than for "name".
                var tag = Convert.ToHexString(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes("name"))).ToLowerInvariant();
                Assert.Contains(tag, File.ReadAllText(Path.Combine(folder, "local.json")));
            }
            finally { CrestronDataStoreStatic.Folder = before; Directory.Delete(folder, true); }
        }

        /// <summary>Runs body with the data store in a new folder, then puts the store back.</summary>
        static void InNewStore(Action body)
        {
            // The folder is not created here but by the store's first write. The finally deletes
            // it only if it exists.
            var folder = Path.Combine(Path.GetTempPath(), "t012-" + Guid.NewGuid().ToString("N"));
            var before = CrestronDataStoreStatic.Folder;
            CrestronDataStoreStatic.Folder = folder;
            try { body(); }
            finally { CrestronDataStoreStatic.Folder = before; if (Directory.Exists(folder)) Directory.Delete(folder, true); }
        }

        [Fact]
        public void DataStoreGetOfAnUnsetKeyOrOtherTypeGivesTheDefault()
        {
            InNewStore(() =>
            {
                DataStoreUtil.Set(DataStoreType.Local, "level", 5);
                // An int set under "level" reads as 0 when asked for as long, and as 0 from Global
                // scope. A key never set reads as an empty string, not null.
                Assert.Equal(0L, DataStoreUtil.Get<long>(DataStoreType.Local, "level"));
                Assert.Equal(0, DataStoreUtil.Get<int>(DataStoreType.Global, "level"));
                Assert.Equal(string.Empty, DataStoreUtil.Get<string>(DataStoreType.Local, "never set"));
            });
        }

        [Fact]
        public void TheHostCallsGenericMethodsWithTheTypeArgumentWrittenOrGivenByTheArguments()
        {
            InNewStore(() =>
            {
                // Only calls that return a value or fail add a line to host.Lines, so the two Set
                // commands add none.
                var host = new SimplHost.Host(null);
                host.Execute("DataStoreUtil.Set(Local, volume, 42)");
                host.Execute("DataStoreUtil.Set(Local, room, \"Hall A\")");
                host.Execute("DataStoreUtil.Get<int>(Local, volume)");
                host.Execute("DataStoreUtil.Get<long>(Local, volume)");
                host.Execute("DataStoreUtil.Get<string>(Local, room)");
                // Without a written type argument, no Get matches these arguments, and the host
                // records an ArgumentException line rather than throwing.
                host.Execute("DataStoreUtil.Get(Local, volume)");
                Assert.Equal(new[] { "DataStoreUtil.Get -> 42", "DataStoreUtil.Get -> 0", "DataStoreUtil.Get -> Hall A",
                    "error: ArgumentException: DataStoreUtil has no method Get taking 2 arguments like these" }, host.Lines);
            });
        }
    }
}
