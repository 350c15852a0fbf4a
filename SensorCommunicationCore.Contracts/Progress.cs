using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// Class containing the progress of a FilterUpdate operation
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.example/sensorcommunicationservicelibrary")]
    public class Progress
    {
        /// <summary>
        /// Progress Value
        /// </summary>
        [DataMember]
        public int Value { get; set; }
    }
}
