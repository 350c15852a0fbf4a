using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// Class containing the output variable details for Logging
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.example/sensorcommunicationservicelibrary")]
    public class OutputVariable
    {
        /// <summary>
        /// Index of the variable is the list of variables
        /// </summary>
        [DataMember]
        public int index { get; set; }
        
        /// <summary>
        /// Name of the variable
        /// </summary>
        [DataMember]
        public string parameter { get; set; }
        
        /// <summary>
        /// Fast trend parameter information
        /// </summary>
        [DataMember]
        public int fastTrendParameter { get; set; }
        
        /// <summary>
        /// Description of the variable
        /// </summary>
        [DataMember]
        public string description { get; set; }
    }
}
