/*
 * Holds one sample of a sensor's live readings for the sensor communication service. Every
 * serialized value is a double property. They come in groups: raw, filtered and average moisture,
 * the same three for unscaled readings, and auto-track value and deviation, each group in the five
 * measurement modes F, A, V, E and I. Temperatures, Brix and averaging status follow. The five
 * Mode properties at the end are unserialized views of the raw unscaled group, so one value can be
 * reached under two names.
 */
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// One row of live values of a sensor: a double for each CommonLiveParameterType name, which
    /// the logger reads and writes by that name. TimeStamp is in milliseconds since 1970-01-01 UTC.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class CommonLiveParameters
    {
        /// <summary>
        /// SensorId is the only text member and ties the row to a sensor. Every double defaults to
        /// 0 when nothing sets it, so an unset reading cannot be told apart from a measured zero.
        /// </summary>
        [DataMember]
        public string SensorId { get; set; }
        /// <summary>
        /// A double holds every whole number up to 2^53 exactly, so a millisecond count such as
        /// 1,700,000,000,000 survives the round trip without rounding.
        /// </summary>
        [DataMember]
        public double TimeStamp { get; set; }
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
        /// <summary>
        /// The filtered and average groups repeat the raw group's mode order F, A, V, E, I. A
        /// member is named by the group prefix plus the mode suffix, for example FilteredMoisture
        /// plus ModeE gives FilteredMoistureModeE.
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
        /// <summary>
        /// The unscaled groups mirror the moisture groups member for member. The raw unscaled five
        /// are also the ones the Mode aliases below read and write.
        /// </summary>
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
        /// <summary>
        /// Auto-track has a value and a deviation per mode, in the same five-mode order as the
        /// groups above.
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
        /// The three temperatures are single values, not split by mode.
        /// </summary>
        [DataMember]
        public double ElectronicsTemperature { get; set; }
        [DataMember]
        public double ResonatorTemperature { get; set; }
        [DataMember]
        public double MaterialTemperature { get; set; }
        [DataMember]
        public double FilteredBrix { get; set; }
        /// <summary>
        /// AveragingStatus is carried as a double like every other reading here, so a status
        /// arrives as a number rather than as a flag or enum.
        /// </summary>
        [DataMember]
        public double AveragingStatus { get; set; }

        // ModeF to ModeI are the CommonLiveParameterType aliases of RawUnscaledModeF to I.
        public double ModeF { get => RawUnscaledModeF; set => RawUnscaledModeF = value; }
        /// <summary>
        /// Like ModeF, these four have no DataMember attribute, so they add nothing to the
        /// serialized form. A value set through ModeA lands in RawUnscaledModeA and travels under
        /// that name.
        /// </summary>
        public double ModeA { get => RawUnscaledModeA; set => RawUnscaledModeA = value; }
        public double ModeV { get => RawUnscaledModeV; set => RawUnscaledModeV = value; }
        public double ModeE { get => RawUnscaledModeE; set => RawUnscaledModeE = value; }
        public double ModeI { get => RawUnscaledModeI; set => RawUnscaledModeI = value; }
    }
}
