/*
 * Describes one event-log record for the service. It holds counters of run time, corruptions,
 * flash writes and resets together with the reset cause, plus an EventDescription whose boolean
 * flags mark which conditions were present. Both classes are data contracts serialized member by
 * member under their names.
 */
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// One record of the sensor's event log. ResestCause keeps the spelling that the backup file
    /// uses.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class EventLogEventEntry
    {
        [DataMember]
        public int MinutesRun { get; set; }
        /// <summary>
        /// EventDescription is a reference type and stays null unless the code filling the entry
        /// sets it, so readers should check it before reading its flags.
        /// </summary>
        [DataMember]
        public EventDescription EventDescription { get; set; }
        [DataMember]
        public int CorruptCount { get; set; }
        [DataMember]
        public int FlashWrites { get; set; }
        [DataMember]
        public int ResetCount { get; set; }
        /// <summary>
        /// The serialized name follows the property name, so correcting the spelling here would
        /// change the member name on the wire as well.
        /// </summary>
        [DataMember]
        public int ResestCause { get; set; }
    }

    /// <summary>
    /// The flags of one event log record.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class EventDescription
    {
        /// <summary>
        /// Each flag is independent of the others, so a record can carry any combination of them,
        /// or none.
        /// </summary>
        [DataMember]
        public bool DataInvalid { get; set; }
        [DataMember]
        public bool Unreliable { get; set; }
        [DataMember]
        public bool Offscale { get; set; }
        [DataMember]
        public bool SensorTooHot { get; set; }
        [DataMember]
        public bool SensorTooCold { get; set; }
        [DataMember]
        public bool AutoTrackStatus { get; set; }
        [DataMember]
        public bool MaterialTemperatureTooHot { get; set; }
        [DataMember]
        public bool MaterialTemperatureTooCold { get; set; }
        [DataMember]
        public bool CalibrationOutOfRange { get; set; }
        [DataMember]
        public bool FrequencyOrAmplitudeOutOfRange { get; set; }
        [DataMember]
        public bool InternalSupplyVoltageOutOfTolerance { get; set; }
        [DataMember]
        public bool RFRecalibrationError { get; set; }
    }
}
