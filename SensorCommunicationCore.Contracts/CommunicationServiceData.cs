/*
 * Declares the data contracts that adapter settings, sensor readings and calibration rows are
 * serialized in by DataContractSerializer. The classes are plain auto-properties with no
 * validation, so values pass through as set: unset numbers serialize as 0 and unset strings as
 * null. Four classes share one XML namespace, which is part of each contract's wire identity;
 * BasicTimeZoneInfo has no contract attribute. The moisture and unscaled classes share one shape:
 * raw, filtered and average values for modes F, A, V, E and I, plus three temperatures and a
 * status flag.
 */
using System.Runtime.Serialization;
using System;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// Only members marked DataMember are serialized, and since none sets Name, the property names
    /// are the element names, so renaming a property changes the contract for both ends.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class Adapter
    {
        [DataMember]
        public string Address { get; set; }

        [DataMember]
        public Int64 Port { get; set; }

        [DataMember]
        public bool DHCP { get; set; }

        [DataMember]
        public string Gateway { get; set; }

        [DataMember]
        public int BaudRate { get; set; }

        [DataMember]
        public bool ExternalAdapter { get; set; }

        /// <summary>
        /// Returns Address so that a list or log showing an adapter shows its address. This is null
        /// when Address was never set, and ToString is not part of the serialized contract.
        /// </summary>
        public override string ToString()
        {
            return Address;
        }
    }

    /// <summary>
    /// Pairs a deviation and a value for each of the five modes, together with the same three
    /// temperatures the other reading classes carry.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class AllAutoTrackData
    {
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

        [DataMember]
        public bool AutoTrackStatus { get; set; }
    }

    /// <summary>
    /// With no Order given, DataContractSerializer writes these members alphabetically rather than
    /// in declaration order: the Average members, then AveragingStatus, ElectronicsTemperature, the
    /// Filtered members, MaterialTemperature, the Raw members and ResonatorTemperature.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class AllMoistureData
    {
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

        [DataMember]
        public double ElectronicsTemperature { get; set; }

        [DataMember]
        public double ResonatorTemperature { get; set; }

        [DataMember]
        public double MaterialTemperature { get; set; }

        [DataMember]
        public bool AveragingStatus { get; set; }
    }

    /// <summary>
    /// Mirrors AllMoistureData member for member, with Unscaled in place of Moisture in the names.
    /// Because the element names differ, the two are distinct contracts and one cannot be read as
    /// the other.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class AllUnscaledData
    {
        [DataMember]
        public double RawUnscaledModeF { get; set; }

        [DataMember]
        public double RawUnscaledModeA { get; set; }

        [DataMember]
        public double RawUnscaledModeV { get; set; }

        [DataMember]
        public double RawUnscaledModeE { get; set; }

        [DataMember]
        public double RawUnscaledModeI { get; set; }

        [DataMember]
        public double FilteredUnscaledModeF { get; set; }

        [DataMember]
        public double FilteredUnscaledModeA { get; set; }

        [DataMember]
        public double FilteredUnscaledModeV { get; set; }

        [DataMember]
        public double FilteredUnscaledModeE { get; set; }

        [DataMember]
        public double FilteredUnscaledModeI { get; set; }

        [DataMember]
        public double AverageUnscaledModeF { get; set; }

        [DataMember]
        public double AverageUnscaledModeA { get; set; }

        [DataMember]
        public double AverageUnscaledModeV { get; set; }

        [DataMember]
        public double AverageUnscaledModeE { get; set; }

        [DataMember]
        public double AverageUnscaledModeI { get; set; }

        [DataMember]
        public double ElectronicsTemperature { get; set; }

        [DataMember]
        public double ResonatorTemperature { get; set; }

        [DataMember]
        public double MaterialTemperature { get; set; }

        [DataMember]
        public bool AveragingStatus { get; set; }
    }    

    /// <summary>
    /// Has no DataContract attribute, so DataContractSerializer treats it as a plain type. It
    /// serializes every public read/write property under a namespace derived from the CLR
    /// namespace, not the one the other classes use.
    /// </summary>
    public class BasicTimeZoneInfo
    {
        /// <summary>
        /// Holds the offset in minutes as a double, so an offset of five hours 45 minutes is stored
        /// as 345.
        /// </summary>
        public double UtcOffsetMinutes { get; set; }
        public string DaylightName { get; set; }
        public string DisplayName { get; set; }
        public string Id { get; set; }
        public string StandardName { get; set; }
        public string Abbreviation { get; set; }
    }

    /// <summary>
    /// One row of calibration input, pairing the five mode readings with a Moisture value.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class CalibrationRecord
    {
        [DataMember]
        public double ModeF { get; set; }

        [DataMember]
        public double ModeA { get; set; }

        [DataMember]
        public double ModeV { get; set; }

        [DataMember]
        public double ModeE { get; set; }

        [DataMember]
        public double ModeI { get; set; }

        [DataMember]
        public double Moisture { get; set; }

        [DataMember]
        public int SampleTime { get; set; }

        /// <summary>
        /// This flag travels with each row, so a caller can keep a row in a set while marking
        /// whether it takes part. Nothing in this class acts on it.
        /// </summary>
        [DataMember]
        public bool Include { get; set; }

        [DataMember]
        public string Note { get; set; }
    }
}
