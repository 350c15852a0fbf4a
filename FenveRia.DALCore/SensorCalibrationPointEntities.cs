/*
 * Maps one row of the SensorCalibrationPoint table, with the same columns as CalibrationPoint plus
 * a TableNumber, tied to its SensorCalibrationEntities parent through CalibrationId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FenveRia.DALCore;

[Table("SensorCalibrationPoint")]
public class SensorCalibrationPointEntities
{
    [Column("ID", TypeName = "uniqueidentifier")]
    public string Id { get; set; }

    [Column("CalibrationID", TypeName = "uniqueidentifier")]
    [Required]
    public string CalibrationId { get; set; }

    [Column(TypeName = "float")] public double? Unscaled { get; set; }

    [Column(TypeName = "float")] public double? Moisture { get; set; }

    /// <summary>
    /// A bit column held as a string, like Include on CalibrationPointEntities.
    /// </summary>
    [Column(TypeName = "bit")] public string Include { get; set; }

    [Column(TypeName = "nvarchar(100)")] public string Person { get; set; }

    [Column(TypeName = "datetime")] public string Date { get; set; }

    [Column(TypeName = "float")] public double? ModeF { get; set; }

    [Column(TypeName = "float")] public double? ModeA { get; set; }

    [Column(TypeName = "float")] public double? ModeV { get; set; }

    [Column(TypeName = "float")] public double? ModeE { get; set; }

    [Column(TypeName = "float")] public double? ModeI { get; set; }

    [Column(TypeName = "int")]
    public long? TableNumber { get; set; }

    /// <summary>
    /// CalibrationId is Required, so a point cannot be saved without a parent calibration.
    /// </summary>
    [ForeignKey("CalibrationId")]
    [InverseProperty("SensorCalibrationPointEntities")]
    public virtual SensorCalibrationEntities Calibration { get; set; }
}
