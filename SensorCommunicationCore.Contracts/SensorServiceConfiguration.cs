/*
 * Holds the service's settings as a serializable data contract, grouped as basic HTTP, WS HTTP,
 * serial relay and Ethernet relay; each group pairs a bool enable flag with its ports, names or
 * addresses.
 */
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// Configuration for the Sensor Communication Core service
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.example/sensorcommunicationservicelibrary")]
    public class SensorServiceConfiguration
    {
        #region SensorServiceConfig variables

        [DataMember]
        public bool EnableBasicHttp { get; set; }
        [DataMember]
        public int BasicHTTPNetworkDiscoveryPort { get; set; }
        [DataMember]
        public int BasicHTTPSensorCommunicationPort { get; set; }
        
        /// <summary>
        /// The WS HTTP group adds DNSIdentity, a string, beside its enable flag and two ports.
        /// </summary>
        [DataMember]
        public bool EnableWSHttp { get; set; }
        [DataMember]
        public int WSHTTPNetworkDiscoveryPort { get; set; }
        [DataMember]
        public int WSHTTPSensorCommunicationPort { get; set; }
        [DataMember]
        public string DNSIdentity { get; set; }
        
        [DataMember]
        public bool SerialPortRelayEnabled { get; set; }
        [DataMember]
        public string ControlSystemSerialPort { get; set; }
        [DataMember]
        public string SensorNetworkSerialPort { get; set; }

        /// <summary>
        /// The Ethernet relay keeps its IP address as a string and its relay port as an int, while
        /// its sensor network port is a string.
        /// </summary>
        [DataMember]
        public bool EthernetRelayEnabled { get; set; }
        [DataMember]
        public string EthernetRelayIPAddress { get; set; }
        [DataMember]
        public int EthernetRelayPort { get; set; }
        [DataMember]
        public string EthernetRelaySensorNetworkPort { get; set; }

        #endregion
    }
}
