/*
 * Maps one row of the Calibration table: a named calibration for one sensor with overall
 * coefficients A to D and an R2 error, then A, B and C coefficients and an R2 error again for each
 * of the modes F, A, V, E and I, plus integer settings. Its points hang off the
 * CalibrationPointEntities collection, tied by their CalibrationId. CalibrationRepository fills
 * these properties by copying same-named values from a Calibration data object through reflection,
 * so names here must keep matching that type.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FenveRia.DALCore;

[Table("Calibration")]
public class CalibrationEntities
{
    public CalibrationEntities()
    {
        // Starts empty rather than null, so points can be added to a new calibration before it is
        // saved or loaded.
        CalibrationPointEntities = new HashSet<CalibrationPointEntities>();
    }

    /// <summary>
    /// Named Id, so EF Core takes it as the primary key by convention; when the data object gives
    /// no Id, CalibrationRepository's create method fills it with a new Guid's text.
    /// </summary>
    [Column("ID", TypeName = "uniqueidentifier")]
    public string Id { get; set; }
    
    [Column(TypeName = "nvarchar(100)")]
    [Required]
    public string Name { get; set; }

    [Column(TypeName = "uniqueidentifier")]
    [Required]
    public string SensorIdentity { get; set; }

    [Column("ACoeff", TypeName = "float")]
    public double? Acoeff { get; set; }

    [Column("BCoeff", TypeName = "float")]
    public double? Bcoeff { get; set; }

    [Column("CCoeff", TypeName = "float")]
    public double? Ccoeff { get; set; }

    [Column("DCoeff", TypeName = "float")]
    public double? Dcoeff { get; set; }

    /// <summary>
    /// Kept as text; CalibrationRepository overwrites it on every Insert and Update with the
    /// current UTC time, so a value copied in from a data object does not survive.
    /// </summary>
    [Column(TypeName = "datetime")]
    public string LastModified { get; set; }

    [Column("R2Error", TypeName = "float")]
    public double? R2error { get; set; }

    [Column("ACoeffModeF", TypeName = "float")]
    public double? AcoeffModeF { get; set; }

    [Column("ACoeffModeA", TypeName = "float")]
    public double? AcoeffModeA { get; set; }

    [Column("ACoeffModeV", TypeName = "float")]
    public double? AcoeffModeV { get; set; }

    [Column("ACoeffModeE", TypeName = "float")]
    public double? AcoeffModeE { get; set; }

    [Column("ACoeffModeI", TypeName = "float")]
    public double? AcoeffModeI { get; set; }

    [Column("BCoeffModeF", TypeName = "float")]
    public double? BcoeffModeF { get; set; }

    [Column("BCoeffModeA", TypeName = "float")]
    public double? BcoeffModeA { get; set; }

    [Column("BCoeffModeV", TypeName = "float")]
    public double? BcoeffModeV { get; set; }

    [Column("BCoeffModeE", TypeName = "float")]
    public double? BcoeffModeE { get; set; }

    [Column("BCoeffModeI", TypeName = "float")]
    public double? BcoeffModeI { get; set; }

    [Column("CCoeffModeF", TypeName = "float")]
    public double? CcoeffModeF { get; set; }

    [Column("CCoeffModeA", TypeName = "float")]
    public double? CcoeffModeA { get; set; }

    [Column("CCoeffModeV", TypeName = "float")]
    public double? CcoeffModeV { get; set; }

    [Column("CCoeffModeE", TypeName = "float")]
    public double? CcoeffModeE { get; set; }

    [Column("CCoeffModeI", TypeName = "float")]
    public double? CcoeffModeI { get; set; }

    [Column("R2ErrorModeF", TypeName = "float")]
    public double? R2errorModeF { get; set; }

    [Column("R2ErrorModeA", TypeName = "float")]
    public double? R2errorModeA { get; set; }

    [Column("R2ErrorModeV", TypeName = "float")]
    public double? R2errorModeV { get; set; }

    [Column("R2ErrorModeE", TypeName = "float")]
    public double? R2errorModeE { get; set; }

    [Column("R2ErrorModeI", TypeName = "float")]
    public double? R2errorModeI { get; set; }

    [Column(TypeName = "int")]
    public long? CalibrationType { get; set; }

    [Column(TypeName = "int")]
    public long? TableNumber { get; set; }

    [Column(TypeName = "int")]
    public long? RuleType { get; set; }

    [Column(TypeName = "int")]
    public long? CalibrationNumber { get; set; }
    
    [InverseProperty("Calibration")]
    public virtual ICollection<CalibrationPointEntities> CalibrationPointEntities { get; set; }

    /// <summary>
    /// Pairs with the CalibrationEntities collection named on SensorEntities, with SensorIdentity
    /// as the foreign key; SensorIdentity is Required, so a calibration cannot be stored without a
    /// sensor.
    /// </summary>
    [ForeignKey("SensorIdentity")]
    [InverseProperty("CalibrationEntities")]
    public virtual SensorEntities SensorIdentityNavigation { get; set; }
}
