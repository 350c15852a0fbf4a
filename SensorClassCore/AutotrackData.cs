/*
 * Data contract that carries a sensor's autotrack readings for serialization: a deviation and a
 * value for each of the modes F, A, V, E and I, three temperatures and one flag, each a
 * [DataMember] written under its own property name.
 */
using HydroLinkCore;
using System.Runtime.Serialization;


namespace SensorClassCore
{
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class AutoTrackData
    {

        #region Variable definition

        /// <summary>
        /// Deviation readings, one per mode; the suffix letter names the mode.
        /// </summary>
        [DataMember]
        public double AutoTrackDeviationModeF { get; set; }
        [DataMember]
        public double AutoTrackDeviationModeA { get; set; }
        [DataMember]
        public double AutoTrackDeviationModeV { get; set; }
        [DataMember]
        public double AutoTrackDeviationModeE { get; set; }
        [DataMember]
        public double AutoTrackDeviationModeI { get; set; }

        /// <summary>
        /// Value readings, laid out with the same mode suffixes as the deviations above.
        /// </summary>
        [DataMember]
        public double AutoTrackValueModeF { get; set; }
        [DataMember]
        public double AutoTrackValueModeA { get; set; }
        [DataMember]
        public double AutoTrackValueModeV { get; set; }
        [DataMember]
        public double AutoTrackValueModeE { get; set; }
        [DataMember]
        public double AutoTrackValueModeI { get; set; }

        [DataMember]
        public double ElectronicsTemperature { get; set; }
        [DataMember]
        public double ResonatorTemperature { get; set; }
        [DataMember]
        public double MaterialTemperature { get; set; }

        /// <summary>
        /// Single flag for the autotrack state, held beside the per-mode numbers.
        /// </summary>
        [DataMember]
        public bool AutoTrackStatus { get; set; }

        #endregion
    }
}
