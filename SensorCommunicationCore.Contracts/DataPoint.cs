using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// One point of a calibration fit or a resonator graph.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class DataPoint
    {
        public DataPoint() { }

        /// <summary>
        /// The regressions pass an empty label with each point; the contract carries X and Y only.
        /// </summary>
        public DataPoint(double x, double y, string label)
        {
            X = x;
            Y = y;
        }

        [DataMember]
        public double X { get; set; }
        [DataMember]
        public double Y { get; set; }
    }
}
