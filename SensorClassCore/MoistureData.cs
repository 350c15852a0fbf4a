/*
 * Data contract that carries a sensor's moisture readings for serialization: raw, filtered and
 * average moisture for each of the modes F, A, V, E and I, three temperatures and an averaging
 * flag, each a [DataMember] written under its own property name.
 */
using HydroLinkCore;
using System.Runtime.Serialization;

namespace SensorClassCore
{
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class MoistureData
    {

        #region Variable definition
        
        #region Raw Moisture        
        /// <summary>
        /// One value per mode for each moisture kind; the suffix letter names the mode.
        /// </summary>
        [DataMember]
        public double RawMoistureModeF { get; set; }
        [DataMember]
        public double RawMoistureModeA { get; set; }
        [DataMember]
        public double RawMoistureModeV { get; set; }
        [DataMember]
        public double RawMoistureModeE { get; set; }
        [DataMember]
        public double RawMoistureModeI { get; set; }
        #endregion

        #region Filtered Moisture
        /// <summary>
        /// Filtered counterparts of the raw values above, again one per mode.
        /// </summary>
        [DataMember]
        public double FilteredMoistureModeF { get; set; }
        [DataMember]
        public double FilteredMoistureModeA { get; set; }
        [DataMember]
        public double FilteredMoistureModeV { get; set; }
        [DataMember]
        public double FilteredMoistureModeE { get; set; }
        [DataMember]
        public double FilteredMoistureModeI { get; set; }
        #endregion

        #region Average Moisture
        /// <summary>
        /// Averaged counterparts, following the same five mode suffixes.
        /// </summary>
        [DataMember]
        public double AverageMoistureModeF { get; set; }
        [DataMember]
        public double AverageMoistureModeA { get; set; }
        [DataMember]
        public double AverageMoistureModeV { get; set; }
        [DataMember]
        public double AverageMoistureModeE { get; set; }
        [DataMember]
        public double AverageMoistureModeI { get; set; }
        #endregion

        #region Temperature
        /// <summary>
        /// Same three temperature properties as in AutoTrackData.
        /// </summary>
        [DataMember]
        public double ElectronicsTemperature { get; set; }
        [DataMember]
        public double ResonatorTemperature { get; set; }
        [DataMember]
        public double MaterialTemperature { get; set; }
        #endregion

        #region Averaging Control
        /// <summary>
        /// Single flag for the averaging state, held alongside the per-mode numbers.
        /// </summary>
        [DataMember]
        public bool AveragingStatus { get; set; }
        #endregion

        #endregion

    }
}
