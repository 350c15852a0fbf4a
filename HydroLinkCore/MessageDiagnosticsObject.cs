/*
 * Bundles one message's timing tick counts, sent and reply bytes, timestamp text and error message
 * and code as plain settable properties, all marked for data-contract serialization.
 */
namespace HydroLinkCore
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Serialized data is qualified by this namespace, so changing it breaks exchange with peers
    /// expecting the current one.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class MessageDiagnosticsObject
    {
        [DataMember]
        public string TimeStamp { get; set; }

        [DataMember]
        public long TotalMessageTimeTicks { get; set; }

        [DataMember]
        public long SendTransmissionTimeTicks { get; set; }

        [DataMember]
        public long ReceiveTransmissionTimeTicks { get; set; }

        [DataMember]
        public long TotalTransmissionTimeTicks { get; set; }

        [DataMember]
        public long TurnAroundTimeTicks { get; set; }

        [DataMember]
        public byte[] BytesSent { get; set; }

        [DataMember]
        public byte[] Reply { get; set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        [DataMember]
        public long ErrorCode { get; set; }

        public MessageDiagnosticsObject()
        {
        }
    }
}
