using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// Log Graph Setup
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.example/sensorcommunicationservicelibrary")]
    public class LogGraphSetupItem
    {
        /// <summary>
        /// High value for Y Axis
        /// </summary>
        [DataMember]
        public double yAxisHigh { get; set; }

        /// <summary>
        /// Low Value for Y Axis
        /// </summary>
        [DataMember]
        public double yAxisLow { get; set; }

        /// <summary>
        /// Length of time the y axis should plot in senconds
        /// </summary>
        [DataMember]
        public double historySeconds { get; set; }

        /// <summary>
        /// Should the high and low values be peristed
        /// </summary>
        [DataMember]
        public bool persist { get; set; }
    }
}
