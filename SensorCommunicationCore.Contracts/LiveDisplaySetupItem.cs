using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{

    /// <summary>
    /// Live Display Setup
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.example/sensorcommunicationservicelibrary")]
    public class LiveDisplaySetupItem
    {
        /// <summary>
        /// Y axis high
        /// </summary>
        [DataMember]
        public double yAxisHigh { get; set; }

        /// <summary>
        /// Y axis low
        /// </summary>
        [DataMember]
        public double yAxisLow { get; set; }

        /// <summary>
        /// History of data in secnods
        /// </summary>
        [DataMember]
        public double historySeconds { get; set; }
    }
}
