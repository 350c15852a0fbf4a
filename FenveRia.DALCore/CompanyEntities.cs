/*
 * Maps a Company row, identified by Id with a required name, whose sites are reached through the
 * SiteEntities collection, which starts empty so sites can be added at once.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FenveRia.DALCore;

[Table("Company")]
public class CompanyEntities
{
    public CompanyEntities()
    {
        SiteEntities = new HashSet<SiteEntities>();
    }

    [Column("ID", TypeName = "uniqueidentifier")]
    public string Id { get; set; }

    [Required]
    [Column(TypeName = "nvarchar(100)")]
    public string CompanyName { get; set; }

    [InverseProperty("Company")]
    public virtual ICollection<SiteEntities> SiteEntities { get; set; }
}
