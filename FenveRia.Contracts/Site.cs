/*
 * Carries one site record over the service's data contract. Each property is a DataMember, so the
 * serializer writes it under its own name in the given namespace, and renaming one changes the
 * wire form as well as the copy to and from the entity.
 */
using System.Runtime.Serialization;

namespace FenveRia.Contracts
{
    /// <summary>
    /// A customer site; the members match SiteEntities by name, as SiteRepository copies them across.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/FenveRiaServiceLibrary")]
    public class Site
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string CompanyId { get; set; }
        [DataMember]
        public string SiteName { get; set; }
        [DataMember]
        public string AddressLine1 { get; set; }
        [DataMember]
        public string AddressLine2 { get; set; }
        [DataMember]
        public string AddressLine3 { get; set; }
        [DataMember]
        public string County { get; set; }
        [DataMember]
        public string Country { get; set; }
        [DataMember]
        public string PostCode { get; set; }
        [DataMember]
        public string SiteContactName { get; set; }
        [DataMember]
        public string TelephoneNumber { get; set; }
        [DataMember]
        public string EmailAddress { get; set; }
        [DataMember]
        public string Host { get; set; }
        /// <summary>
        /// Port is text, while the four purpose-specific ports further down are long, so the two
        /// kinds of port need different conversions when read or written.
        /// </summary>
        [DataMember]
        public string Port { get; set; }
        [DataMember]
        public string Dnsidentity { get; set; }
        /// <summary>
        /// Both connection-enabled flags are strings, not bools. The example sets the matching
        /// entity field to the text "True", so a reader has to compare or parse the text.
        /// </summary>
        [DataMember]
        public string BasicHttpConnectionEnabled { get; set; }
        [DataMember]
        public string WshttpConnectionEnabled { get; set; }
        [DataMember]
        public long BasicHttpNetworkDiscoveryPort { get; set; }
        [DataMember]
        public long WshttpNetworkDiscoveryPort { get; set; }
        [DataMember]
        public long BasicHttpSensorCommunicationPort { get; set; }
        [DataMember]
        public long WshttpSensorCommunicationPort { get; set; }
    }
}
