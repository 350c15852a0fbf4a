/*
 * Data contract that describes the host system and its settings to clients. It covers the OS,
 * architecture, culture and unit system, the software version, fieldbus details, baud rate limits
 * and a custom NTP setting.
 */
using SensorCommunicationCore.Contracts.Resources.SensorEnums;
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class SystemInfo
    {
        public SystemInfo() { }
        [DataMember]
        public string osversion { get; set; }

        [DataMember]
        public string architecture { get; set; }
        [DataMember]
        public string culture { get; set; }
        [DataMember]
        public bool ismetric { get; set; }
        /// <summary>
        /// This member is a public field, not a property. Data-contract serialization handles
        /// marked fields too, so it goes onto the wire like the rest.
        /// </summary>
        [DataMember]
        public int dateFormat;
        [DataMember]
        public string softwareversion { get; set; }
        [DataMember]
        public string fieldbusAddress { get; set; }
        [DataMember]
        public string fieldbusDataSheet { get; set; }
        [DataMember]
        public int maxBaudRate { get; set; }
        /// <summary>
        /// This flag sits next to maxBaudRate, so clients receive both the upper limit and whether
        /// the rate is fixed.
        /// </summary>
        [DataMember]
        public bool isFixedBaudRate { get; set; }
        [DataMember]
        public string customNtp { get; set; }
    }
}
