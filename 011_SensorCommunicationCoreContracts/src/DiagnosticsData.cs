using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// The sensor's diagnostics that a backup file records.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class DiagnosticsData
    {
        [DataMember]
        public double MinimumTemperature { get; set; }
        [DataMember]
        public double MaximumTemperature { get; set; }
        [DataMember]
        public List<DataPoint> ResonatorGraphData { get; set; } = new List<DataPoint>();
    }
}
