/*
 * Turns a sensor's status sequence into named flags that can be serialized. Each entry is read as
 * an integer by position, and any non-zero value becomes true. The parameterless constructor
 * leaves every flag false, while the other constructor fills them from a Sensor.
 */
using System.Runtime.Serialization;
using SensorClassCore;
using SensorCommunicationCore.Contracts.Resources.SensorEnums;
using System;

namespace SensorCommunicationCore.Contracts { 
    /// <summary>
    /// The contract namespace is part of the serialized identity, so clients must use the same
    /// value.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class SensorStatus
    {
        public SensorStatus() { }
        /// <summary>
        /// Entries 0 through 13 are read with no length check, so the status must hold at least 14
        /// entries. Each entry must also parse as an integer, or int.Parse throws. For example, a
        /// status starting "10" gives DataInvalid true and DataInvalidLatched false, because
        /// Convert.ToBoolean maps 0 to false and any other integer to true.
        /// </summary>
        public SensorStatus(Sensor SensorToSerialize) {
            // Each flag takes the entry at its fixed index, so the property order below mirrors
            // the order of the sensor's status positions.
            DataInvalid = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[0].ToString()));
            DataInvalidLatched = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[1].ToString()));
            Unreliable = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[2].ToString()));
            UnreliableLatched = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[3].ToString()));
            Offscale = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[4].ToString()));
            OffscaleLatched = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[5].ToString()));
            DigitalIn1 = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[6].ToString()));
            DigitalIO2 = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[7].ToString()));
            SensorHot = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[8].ToString()));
            SensorHotLatched = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[9].ToString()));
            SensorCold = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[10].ToString()));
            SensorColdLatched = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[11].ToString()));
            AutoTrackStatus = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[12].ToString()));
            AutoTrackStatusLatched = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[13].ToString()));
            // The fifteenth entry is optional. A shorter status leaves DigitalIODirection at its
            // default of false.
            if(SensorToSerialize.SensorStatus.Length >= 15)DigitalIODirection = Convert.ToBoolean(int.Parse(SensorToSerialize.SensorStatus[14].ToString()));
        }
        [DataMember]
        public bool DataInvalid { get; set; }
        [DataMember]
        public bool DataInvalidLatched { get; set; }
        [DataMember]
        public bool Unreliable { get; set; }
        [DataMember]
        public bool UnreliableLatched { get; set; }
        [DataMember]
        public bool Offscale { get; set; }
        [DataMember]
        public bool OffscaleLatched { get; set; }
        [DataMember]
        public bool DigitalIn1 { get; set; }
        [DataMember]
        public bool DigitalIO2 { get; set; }
        [DataMember]
        public bool SensorHot { get; set; }
        [DataMember]
        public bool SensorHotLatched { get; set; }
        [DataMember]
        public bool SensorCold { get; set; }
        [DataMember]
        public bool SensorColdLatched { get; set; }
        [DataMember]
        public bool AutoTrackStatus { get; set; }
        [DataMember]
        public bool AutoTrackStatusLatched { get; set; }
        [DataMember]
        public bool DigitalIODirection { get; set; }
    }

}
