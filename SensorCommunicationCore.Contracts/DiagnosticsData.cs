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
        // Fields, not properties: WriteBackupToFile writes these two by name and then loops over the properties.
        [DataMember]
        public double MinimumTemperature;
        [DataMember]
        public double MaximumTemperature;
        [DataMember]
        public List<DataPoint> ResonatorGraphData { get; set; } = new List<DataPoint>();
    }
}
