/*
 * Describes one virtual machine DVD drive by its IDE controller address, drive address and
 * connection string.
 */
namespace LorreTro.Manager.Interfaces
{
    public class DVDDriveInfo
    {
        public int IDEControllerAddress;
        public int DVDDriveAddress;
        public string Connection;

        /// <summary>
        /// Both addresses start at -1, the same default that EjectDVD uses for them.
        /// </summary>
        public DVDDriveInfo()
        {
            IDEControllerAddress = -1;
            DVDDriveAddress = -1;
        }
    }
}
