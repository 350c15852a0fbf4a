using System.Collections.Generic;
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// Class containing the parameter information used for logging to file
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.example/sensorcommunicationservicelibrary")]
    public class LoggingParameter
    {
        /// <summary>
        /// Name of the sensor the parameter is recorded against
        /// </summary>
        [DataMember]
        public string sensor { get; set; }
        
        /// <summary>
        /// Parameter that is logged
        /// </summary>
        [DataMember]
        public int parameter { get; set; }
        
        /// <summary>
        /// Mode of the sensor that is collected information
        /// </summary>
        [DataMember]
        public int mode { get; set; }
        
        /// <summary>
        /// Current active tab in the UI
        /// </summary>
        [DataMember]
        public int activeTab { get; set; }
        
        /// <summary>
        /// Default Color of the graph line that the parameter shows in
        /// </summary>
        [DataMember]
        public string color { get; set; }

        /// <summary>
        /// Is the mode disabled
        /// </summary>
        [DataMember]
        public bool modeDisabled { get; set; }

        /// <summary>
        /// List of parameters that can be plotted
        /// </summary>
        [DataMember]
        public List<OutputVariable> availableParameters { get; set; }

        /// <summary>
        /// Mode used for unscaled 1
        /// </summary>
        [DataMember]
        public int unscaled1Mode { get; set; }

        /// <summary>
        /// Mode used for unscaled 2
        /// </summary>
        [DataMember]
        public int unscaled2Mode { get; set; }
    }
}
