/*
 * Lists every live value a client can ask for from a sensor. It covers moisture and unscaled
 * readings at each processing stage, auto-track values per mode, temperatures, filtered Brix and
 * averaging status. All members are marked for data-contract serialization, so these names make up
 * the shared contract.
 */
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// Members take implicit values from 0 upward in declaration order. Inserting or reordering a
    /// member shifts the number of every later member.
    /// </summary>
    [DataContract(Name = "CommonLiveParameterType")]
    public enum CommonLiveParameterType
    {
        /// <summary>
        /// Each block of five follows the mode order F, A, V, E, I. RawMoistureModeF is 0,
        /// FilteredMoistureModeF is 5 and AverageMoistureModeF is 10.
        /// </summary>
        [EnumMember]
        RawMoistureModeF,
        [EnumMember]
        RawMoistureModeA,
        [EnumMember]
        RawMoistureModeV,
        [EnumMember]
        RawMoistureModeE,
        [EnumMember]
        RawMoistureModeI,

        [EnumMember]
        FilteredMoistureModeF,
        [EnumMember]
        FilteredMoistureModeA,
        [EnumMember]
        FilteredMoistureModeV,
        [EnumMember]
        FilteredMoistureModeE,
        [EnumMember]
        FilteredMoistureModeI,

        [EnumMember]
        AverageMoistureModeF,
        [EnumMember]
        AverageMoistureModeA,
        [EnumMember]
        AverageMoistureModeV,
        [EnumMember]
        AverageMoistureModeE,
        [EnumMember]
        AverageMoistureModeI,


        /// <summary>
        /// The unscaled blocks follow on: RawUnscaledModeF is 15, FilteredUnscaledModeF is 20 and
        /// AverageUnscaledModeF is 25.
        /// </summary>
        [EnumMember]
        RawUnscaledModeF,
        [EnumMember]
        RawUnscaledModeA,
        [EnumMember]
        RawUnscaledModeV,
        [EnumMember]
        RawUnscaledModeE,
        [EnumMember]
        RawUnscaledModeI,

        [EnumMember]
        FilteredUnscaledModeF,
        [EnumMember]
        FilteredUnscaledModeA,
        [EnumMember]
        FilteredUnscaledModeV,
        [EnumMember]
        FilteredUnscaledModeE,
        [EnumMember]
        FilteredUnscaledModeI,

        [EnumMember]
        AverageUnscaledModeF,
        [EnumMember]
        AverageUnscaledModeA,
        [EnumMember]
        AverageUnscaledModeV,
        [EnumMember]
        AverageUnscaledModeE,
        [EnumMember]
        AverageUnscaledModeI,


        /// <summary>
        /// AutoTrackValueModeF is 30 and AutoTrackDeviationModeF is 35, so the eight five-member
        /// blocks fill 0 through 39.
        /// </summary>
        [EnumMember]
        AutoTrackValueModeF,
        [EnumMember]
        AutoTrackValueModeA,
        [EnumMember]
        AutoTrackValueModeV,
        [EnumMember]
        AutoTrackValueModeE,
        [EnumMember]
        AutoTrackValueModeI,

        [EnumMember]
        AutoTrackDeviationModeF,
        [EnumMember]
        AutoTrackDeviationModeA,
        [EnumMember]
        AutoTrackDeviationModeV,
        [EnumMember]
        AutoTrackDeviationModeE,
        [EnumMember]
        AutoTrackDeviationModeI,


        /// <summary>
        /// After the blocks come single values. ElectronicsTemperature is 40 and AveragingStatus
        /// ends the list at 44.
        /// </summary>
        [EnumMember]
        ElectronicsTemperature,
        [EnumMember]
        ResonatorTemperature,
        [EnumMember]
        MaterialTemperature,


        [EnumMember]
        FilteredBrix,
        [EnumMember]
        AveragingStatus,

        // Aliases that the logger uses for the raw unscaled values; not part of the contract.
        ModeF = RawUnscaledModeF,
        /// <summary>
        /// Each alias has the same underlying value as its RawUnscaled member. For example, ModeF
        /// equals RawUnscaledModeF at 15, so comparisons and switch statements cannot tell the two
        /// names apart.
        /// </summary>
        ModeA = RawUnscaledModeA,
        ModeV = RawUnscaledModeV,
        ModeE = RawUnscaledModeE,
        ModeI = RawUnscaledModeI,

    }
}
