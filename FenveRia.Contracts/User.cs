using System.Runtime.Serialization;

namespace FenveRia.Contracts
{
    /// <summary>
    /// A user login; the members match UserEntities by name, as UserRepository copies them across.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/FenveRiaServiceLibrary")]
    public class User
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string UserName { get; set; }
        [DataMember]
        public string Password { get; set; }
        [DataMember]
        public long AccessLevel { get; set; }
    }
}
