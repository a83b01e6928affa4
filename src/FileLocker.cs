/*
 * Marks a file as in use with a sidecar file named after it plus ".lock", holding an XML Locker
 * record. Lock state is reported by trying to open the file itself for writing.
 */
using System.IO;

namespace LorreTro.Manager.Interfaces
{
    public static class FileLocker
    {

        // Overwrites any locker left open
        public static bool Lock(string filePath, Locker by)
        {
            if (IsLocked(filePath))
                return false;
            using (var fs = File.Create(LockerFile(filePath)))
                by.SerializeTo(fs);
            return true;
        }

        public static bool UnLock(string filePath)
        {
            File.Delete(LockerFile(filePath));
            return true;
        }

        /// <summary>
        /// The returned flag comes only from whether filePath can be opened for writing, and any
        /// exception counts as locked. The lock file only supplies who, which stays null when that
        /// file is absent. A malformed lock file throws before the write check is reached.
        /// </summary>
        public static bool IsLocked(string filePath, out Locker who)
        {

            who = null;

            if (File.Exists(LockerFile(filePath)))
                using (var fs = File.OpenRead(LockerFile(filePath)))
                {
                    who = Locker.DeserializeFrom(fs);
                }

            try
            {
                using (File.OpenWrite(filePath))
                {
                    return false;
                }
            }
            catch
            {
                return true;
            }

        }

        public static bool IsLocked(string filePath)
        {
            Locker who;
            return IsLocked(filePath, out who);
        }

        private static string LockerFile(string filePath)
        {
            return filePath + ".lock";
        }

    }
}
