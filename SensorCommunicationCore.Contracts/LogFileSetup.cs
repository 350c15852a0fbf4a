using System.Collections.Generic;
using System.Runtime.Serialization;


namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// Details of the logfile parameters for logging data
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.example/sensorcommunicationservicelibrary")]
    public class LogFileSetup
    {
        /// <summary>
        /// Name of the file
        /// </summary>
        [DataMember]
        public string fileName { get; set; }

        /// <summary>
        /// Software version information
        /// </summary>
        [DataMember]
        public string softwareVersionInfo { get; set; }

        /// <summary>
        /// Number of Hz that data will be collected
        /// </summary>
        [DataMember]
        public int logRate { get; set; }

        /// <summary>
        /// List of Parameters that will be logged
        /// </summary>
        [DataMember]
        public List<LoggingParameter> loggingParameters { get; set; }

        /// <summary>
        /// Will the data be writted to a file
        /// </summary>
        [DataMember]
        public bool writeToFile { get; set; }
    }


}
