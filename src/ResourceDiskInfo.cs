namespace LorreTro.Manager.Interfaces
{
    /// <summary>
    ///     Contains info about disk resource
    /// </summary>
    public class ResourceDiskInfo
    {
        /// <summary>
        /// Plain data holder. Nothing here checks Size, DisplayName or Path.
        /// </summary>
        public int Size { get; set; }
        public string DisplayName { get; set; }
        public string Path { get; set; }
    }
}
