using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// Class containing the Mode Analysis Parameters
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.example/sensorcommunicationservicelibrary")]
    public class ModeAnalysisParameters
    {
        /// <summary>
        /// Mode F
        /// </summary>
        [DataMember]
        public double ModeF { get; set; }

        /// <summary>
        /// Mode A
        /// </summary>
        [DataMember]
        public double ModeA { get; set; }

        /// <summary>
        /// Mode E
        /// </summary>
        [DataMember]
        public double ModeE { get; set; }

        /// <summary>
        /// Mode I
        /// </summary>
        [DataMember]
        public double ModeI { get; set; }

        /// <summary>
        /// Mode V
        /// </summary>
        [DataMember]
        public double ModeV { get; set; }

        /// <summary>
        /// Current electronics temperature
        /// </summary>
        [DataMember]
        public double ElectronicsTemperature { get; set; }

        /// <summary>
        /// Current Resonator temperature
        /// </summary>
        [DataMember]
        public double ResonatorTemperature { get; set; }

        /// <summary>
        /// The current material temperature.
        /// </summary>
        [DataMember]
        public double MaterialTemperature { get; set; }
    }
}
