/*
 * Lightweight data contract carrying only the basic measurement readings. It holds the frequency
 * and amplitude counts and the electronics and resonator temperatures, without any of the
 * processed values.
 */
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class ShortMeasurement
    {
        [DataMember]
        public int Frequency { get; set; }
        [DataMember]
        public int Amplitude { get; set; }
        [DataMember]
        public double ElectronicsTemperature { get; set; }
        [DataMember]
        public double ResonatorTemperature { get; set; }
    }
}
