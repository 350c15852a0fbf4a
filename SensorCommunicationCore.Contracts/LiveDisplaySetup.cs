using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// Live Display Setup
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.example/sensorcommunicationservicelibrary")]
    public class LiveDisplaySetup
    {
        /// <summary>
        /// Live Display for graph 1
        /// </summary>
        [DataMember]
        public LiveDisplaySetupItem liveDisplay1 { get; set; }

        /// <summary>
        /// Live Display for graph 2
        /// </summary>
        [DataMember]
        public LiveDisplaySetupItem liveDisplay2 { get; set; }

        /// <summary>
        /// Live Display for graph 3
        /// </summary>
        [DataMember]
        public LiveDisplaySetupItem liveDisplay3 { get; set; }

        /// <summary>
        /// Live Display for graph 4
        /// </summary>
        [DataMember]
        public LiveDisplaySetupItem liveDisplay4 { get; set; }

        /// <summary>
        /// Live Display for graph 5
        /// </summary>
        [DataMember]
        public LiveDisplaySetupItem liveDisplay5 { get; set; }

        /// <summary>
        /// Live Display for graph 6
        /// </summary>
        [DataMember]
        public LiveDisplaySetupItem liveDisplay6 { get; set; }
    }
}
