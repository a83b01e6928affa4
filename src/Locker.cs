/*
 * Describes who holds a file lock, either the file manager or a VM on a host, and round-trips
 * itself as XML for FileLocker's lock files.
 */
using System.IO;
using System.Xml.Serialization;

namespace LorreTro.Manager.Interfaces
{
    public class Locker
    {
        public const string FileManagerId = "FileManager";
        public const string HVmanagerId = "HyperVmanager";

        public string Who { get; set; }

        public string VMName { get; set; }
        public string VMId { get; set; }
        public string VMHost { get; set; }

        /// <summary>
        /// One shared instance with settable properties, so changing it changes it for every user.
        /// </summary>
        public static readonly Locker FileManager = new Locker { Who = FileManagerId };

        /// <summary>
        /// Any Who other than FileManagerId is shown as the VM name and its host.
        /// </summary>
        public string LockedBy()
        {
            if (Who == FileManagerId)
            {
                return "ZENVIVIO File Manager";
            }
            return VMName + " on " + VMHost;
        }

        internal void SerializeTo(Stream to)
        {

            var x = new XmlSerializer(typeof(Locker));
            x.Serialize(to, this);

        }

        internal static Locker DeserializeFrom(Stream from)
        {

            var x = new XmlSerializer(typeof(Locker));
            return (Locker)x.Deserialize(from);

        }

    }
}
