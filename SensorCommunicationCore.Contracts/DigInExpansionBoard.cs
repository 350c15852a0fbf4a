/*
 * Carries a snapshot of the 16-input expansion board for the service: a connection flag, one bool
 * per input DI0 to DI15, a trigger flag and two whole numbers. Each member is a DataMember
 * serialized under its own name, so a rename changes the wire form as well as the by-name copy.
 */
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// The state of the 16-input GPIO expansion board, copied by property name from HHUB16DigIn.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class DigInExpansionBoard
    {
        [DataMember]
        public bool IsConnected { get; set; }
        /// <summary>
        /// DI0 to DI15 map one-to-one to the board's sixteen inputs. Each defaults to false when
        /// the copy does not set it.
        /// </summary>
        [DataMember]
        public bool DI0 { get; set; }
        [DataMember]
        public bool DI1 { get; set; }
        [DataMember]
        public bool DI2 { get; set; }
        [DataMember]
        public bool DI3 { get; set; }
        [DataMember]
        public bool DI4 { get; set; }
        [DataMember]
        public bool DI5 { get; set; }
        [DataMember]
        public bool DI6 { get; set; }
        [DataMember]
        public bool DI7 { get; set; }
        [DataMember]
        public bool DI8 { get; set; }
        [DataMember]
        public bool DI9 { get; set; }
        [DataMember]
        public bool DI10 { get; set; }
        [DataMember]
        public bool DI11 { get; set; }
        [DataMember]
        public bool DI12 { get; set; }
        [DataMember]
        public bool DI13 { get; set; }
        [DataMember]
        public bool DI14 { get; set; }
        [DataMember]
        public bool DI15 { get; set; }
        /// <summary>
        /// Trigger is carried apart from the sixteen numbered inputs.
        /// </summary>
        [DataMember]
        public bool Trigger { get; set; }
        /// <summary>
        /// The two numbers are ints and default to 0 when no value has been copied in.
        /// </summary>
        [DataMember]
        public int SensorNumber { get; set; }
        [DataMember]
        public int CalibrationNumber { get; set; }
    }
}
