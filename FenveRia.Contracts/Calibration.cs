/*
 * Holds one calibration record as a WCF data contract: identifiers, a link to a sensor, a base set
 * of four coefficients, three coefficients and an error value for each of five lettered modes, and
 * several numeric type and index fields. Every property is a plain auto-property marked as a data
 * member, so the class does no checking and keeps no state beyond what callers set.
 */
using System.Runtime.Serialization;

namespace FenveRia.Contracts
{
    /// <summary>
    /// The contract namespace becomes part of the serialized XML names, so changing it stops
    /// messages from matching peers built against the current value.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/FenveRiaServiceLibrary")]
    public class Calibration
    {
        /// <summary>
        /// Returns Name as is, so it yields null when Name was never set.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }

        [DataMember]
        public string Id { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public string SensorIdentity { get; set; }
        [DataMember]
        public long CalibrationType { get; set; }
        [DataMember]
        public double Acoeff { get; set; }
        [DataMember]
        public double Bcoeff { get; set; }
        [DataMember]
        public double Ccoeff { get; set; }
        [DataMember]
        public double Dcoeff { get; set; }

        /// <summary>
        /// Each mode letter gets its own A, B and C set, with no D term unlike the base set above.
        /// </summary>
        [DataMember]
        public double AcoeffModeF { get; set; }
        [DataMember]
        public double BcoeffModeF { get; set; }
        [DataMember]
        public double CcoeffModeF { get; set; }
        [DataMember]
        public double AcoeffModeA { get; set; }
        [DataMember]
        public double BcoeffModeA { get; set; }
        [DataMember]
        public double CcoeffModeA { get; set; }
        [DataMember]
        public double AcoeffModeV { get; set; }
        [DataMember]
        public double BcoeffModeV { get; set; }
        [DataMember]
        public double CcoeffModeV { get; set; }
        [DataMember]
        public double AcoeffModeE { get; set; }
        [DataMember]
        public double BcoeffModeE { get; set; }
        [DataMember]
        public double CcoeffModeE { get; set; }
        [DataMember]
        public double AcoeffModeI { get; set; }
        [DataMember]
        public double BcoeffModeI { get; set; }
        [DataMember]
        public double CcoeffModeI { get; set; }

        [DataMember]
        public long RuleType { get; set; }
        /// <summary>
        /// Kept as a string, so no date format is enforced here.
        /// </summary>
        [DataMember]
        public string LastModified { get; set; }

        [DataMember]
        public double R2error { get; set; }

        /// <summary>
        /// These per-mode error values line up with the per-mode coefficient sets above, one for
        /// each letter.
        /// </summary>
        [DataMember]
        public double R2errorModeF { get; set; }
        [DataMember]
        public double R2errorModeA { get; set; }
        [DataMember]
        public double R2errorModeV { get; set; }
        [DataMember]
        public double R2errorModeE { get; set; }
        [DataMember]
        public double R2errorModeI { get; set; }
        [DataMember]
        public long TableNumber { get; set; }
        [DataMember]
        public long CalibrationNumber { get; set; }
    }
}
