/*
 * Wire-level enums for the averaging settings. One gives the hold delay as fixed steps from zero
 * to twenty seconds; the other switches between raw and filtered input.
 */
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// Serializers see the contract name given here, not the C# type name, so the two can differ
    /// without breaking clients.
    /// </summary>
    [DataContract(Name = "ConfigAverageHoldDeley")]
    public enum ConfigAverageHoldDelay
    {
        [EnumMember]
        ZeroSecond,
        [EnumMember]
        HalfSecond,
        [EnumMember]
        OneSecond,
        [EnumMember]
        OneAndHalfSecond,
        [EnumMember]
        TwoSecond,
        [EnumMember]
        FiveSecond,
        [EnumMember]
        TenSecond,
        [EnumMember]
        TwentySecond
    }
    [DataContract(Name = "ConfigAveragingMode")]
    public enum ConfigAveragingMode
    {
        [EnumMember]
        Raw,
        [EnumMember]
        Filtered
    }
}
