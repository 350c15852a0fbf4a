/*
 * Carries one network interface's settings as a serializable data contract: name, address, subnet,
 * gateway, DNS and MAC address as strings, plus a DHCP flag.
 */
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    [DataContract(Namespace = "http://schemas.dalvevio.example/sensorcommunicationservicelibrary")]
    public class NetworkInterface
    {
        [DataMember]
        public string name { get; set; }

        [DataMember]
        public string address { get; set; }

        [DataMember]
        public string subnet { get; set; }

        [DataMember]
        public string gateway { get; set; }

        [DataMember]
        public string dns { get; set; }

        [DataMember]
        public bool dhcpEnabled { get; set; }

        [DataMember]
        public string macaddress { get; set; }
    }

    /// <summary>
    /// Holds the same members except macaddress, and carries no DataContract attribute or
    /// namespace, unlike the class above.
    /// </summary>
    public class NetworkInterface_v0
    {
        [DataMember]
        public string name { get; set; }

        [DataMember]
        public string address { get; set; }

        [DataMember]
        public string subnet { get; set; }

        [DataMember]
        public string gateway { get; set; }

        [DataMember]
        public string dns { get; set; }

        [DataMember]
        public bool dhcpEnabled { get; set; }
    }
}
