/*
 * Tests FileLocker on a temporary file. Lock writes the Locker as XML into a companion file with a
 * .lock suffix. IsLocked names the holder only while the file itself is open, and a second Lock is
 * refused then. UnLock removes the companion file.
 */
using System.IO;
using Xunit;

namespace LorreTro.Manager.Interfaces.Tests
{
    public class FileLockerTests
    {
        [Fact]
        public void Lock_IsRefusedWhileFileIsOpen_AndIsLockedNamesTheHolder()
        {
            string file = Path.GetTempFileName();
            try
            {
                var locker = new Locker { Who = Locker.HVmanagerId, VMName = "web", VMId = "42", VMHost = "hv1" };
                Assert.True(FileLocker.Lock(file, locker));
                Assert.Contains("<VMName>web</VMName>", File.ReadAllText(file + ".lock"));

                Locker who;
                // The .lock file exists, but the file is not open, so IsLocked reports false.
                Assert.False(FileLocker.IsLocked(file, out who));
                using (File.OpenRead(file))
                {
                    Assert.True(FileLocker.IsLocked(file, out who));
                    Assert.Equal("web on hv1", who.LockedBy());
                    Assert.False(FileLocker.Lock(file, Locker.FileManager));
                }
                Assert.Equal("ZENVIVIO File Manager", Locker.FileManager.LockedBy());

                Assert.True(FileLocker.UnLock(file));
                Assert.False(File.Exists(file + ".lock"));
            }
            finally
            {
                // The finally block deletes the temporary file even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}
