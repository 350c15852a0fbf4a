/*
 * Maps a user account row for Entity Framework Core with a required name, a required password
 * column, a numeric access level and a GUID Id held as text.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using HelperClassesCore;

namespace FenveRia.DALCore
{
    public class UserEntities
    {
        [Required]
        [Column(TypeName = "nvarchar(100)")]
        public string UserName { get; set; }
        [Column(TypeName = "int")]
        public long AccessLevel { get; set; }
        [Column("ID", TypeName = "uniqueidentifier")]
        public string Id { get; set; }
        [Required]
        [Column(TypeName = "nvarchar(4000)")]
        public string Password { get; set; }
    }
}
