/*
 * Maps one row of the CalibrationPoint table: an unscaled value and a moisture value, a value for
 * each of the modes F, A, V, E and I, an include flag and Person and Date fields, belonging to one
 * calibration through CalibrationId.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FenveRia.DALCore;

[Table("CalibrationPoint")]
public class CalibrationPointEntities
{
    [Column("ID", TypeName = "uniqueidentifier")]
    public string Id { get; set; }

    [Column("CalibrationID", TypeName = "uniqueidentifier")]
    [Required]
    public string CalibrationId { get; set; }

    [Column(TypeName = "float")] 
    public double? Unscaled { get; set; }

    [Column(TypeName = "float")] 
    public double? Moisture { get; set; }

    /// <summary>
    /// A bit column held as a string; CalibrationPointRepository writes bool values here as their
    /// ToString text, True or False.
    /// </summary>
    [Column(TypeName = "bit")] 
    public string Include { get; set; }

    [Column(TypeName = "nvarchar(100)")] 
    public string Person { get; set; }

    [Column(TypeName = "datetime")] 
    public string Date { get; set; }

    [Column(TypeName = "float")] 
    public double? ModeF { get; set; }

    [Column(TypeName = "float")] 
    public double? ModeA { get; set; }

    [Column(TypeName = "float")] 
    public double? ModeV { get; set; }

    [Column(TypeName = "float")] 
    public double? ModeE { get; set; }

    [Column(TypeName = "float")] 
    public double? ModeI { get; set; }
    
    [ForeignKey("CalibrationId")]
    [InverseProperty("CalibrationPointEntities")]
    public virtual CalibrationEntities Calibration { get; set; }

}
