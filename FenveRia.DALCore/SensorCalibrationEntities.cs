/*
 * Maps one row of the SensorCalibration table, with the same coefficient, R2 error, per-mode and
 * integer columns as the Calibration table except CalibrationNumber. Its points are
 * SensorCalibrationPointEntities rows joined through CalibrationId, and SensorIdentity links it to
 * a sensor row. Name and SensorIdentity are Required, so a row with either one null cannot be
 * saved.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FenveRia.DALCore;

[Table("SensorCalibration")]
public class SensorCalibrationEntities
{
    public SensorCalibrationEntities()
    {
        // Starts empty so points can be added before the row is saved or loaded.
        SensorCalibrationPointEntities = new HashSet<SensorCalibrationPointEntities>();
    }

    /// <summary>
    /// Named Id, so EF Core treats it as the primary key by convention; it is stored as the text
    /// given.
    /// </summary>
    [Column("ID", TypeName = "uniqueidentifier")]
    public string Id { get; set; }

    [Required]
    [Column(TypeName = "nvarchar(100)")]
    public string Name { get; set; }

    [Required]
    [Column(TypeName = "uniqueidentifier")]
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
    /// Text in a datetime column; the repository writes UTC in ISO 8601 form.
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

    [Column(TypeName = "int")] public long? RuleType { get; set; }

    /// <summary>
    /// Pairs with the Calibration property on the point, so the same relationship is seen from both
    /// ends.
    /// </summary>
    [InverseProperty("Calibration")]
    public virtual ICollection<SensorCalibrationPointEntities> SensorCalibrationPointEntities { get; set; }

    /// <summary>
    /// Pairs with the SensorCalibrationEntities collection named on SensorEntities, with
    /// SensorIdentity as the foreign key.
    /// </summary>
    [ForeignKey("SensorIdentity")]
    [InverseProperty("SensorCalibrationEntities")]
    public virtual SensorEntities SensorIdentityNavigation { get; set; }
}
