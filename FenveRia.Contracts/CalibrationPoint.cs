using System.Runtime.Serialization;

namespace FenveRia.Contracts
{
    /// <summary>
    /// One measured point of a calibration; the members match CalibrationPointEntities by name, as
    /// CalibrationPointRepository copies them across (Include is stored as its text).
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/FenveRiaServiceLibrary")]
    public class CalibrationPoint
    {
        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string CalibrationId { get; set; }
        [DataMember]
        public double Unscaled { get; set; }
        [DataMember]
        public double Moisture { get; set; }
        [DataMember]
        public bool Include { get; set; }
        [DataMember]
        public string Person { get; set; }
        [DataMember]
        public string Date { get; set; }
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
    }
}
