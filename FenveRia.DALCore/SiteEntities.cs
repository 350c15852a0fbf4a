/*
 * Maps a site row for Entity Framework Core: contact and address text, connection host and port
 * settings, and the sensors that belong to the site. Each site belongs to one company through the
 * required CompanyId foreign key, and its sensor collection pairs with SensorEntities.Site.
 * SiteRepository finds a site by name within a company by comparing CompanyId with the company's
 * Id.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FenveRia.DALCore
{
    public class SiteEntities
    {
        /// <summary>
        /// Starts the sensor collection empty, so a new site never has a null collection.
        /// </summary>
        public SiteEntities()
        {
            SensorEntities = new HashSet<SensorEntities>();
        }

        /// <summary>
        /// GUID column held as text; sensors point at it through their SiteId.
        /// </summary>
        [Column("ID", TypeName = "uniqueidentifier")]
        public string Id { get; set; }
        [Required]
        [Column("CompanyID", TypeName = "uniqueidentifier")]
        public string CompanyId { get; set; }
        [Column(TypeName = "nvarchar(100)")]
        public string SiteName { get; set; }
        [Column(TypeName = "nvarchar(100)")]
        public string AddressLine1 { get; set; }
        [Column(TypeName = "nvarchar(100)")]
        public string AddressLine2 { get; set; }
        [Column(TypeName = "nvarchar(100)")]
        public string AddressLine3 { get; set; }
        [Column(TypeName = "nvarchar(100)")]
        public string County { get; set; }
        [Column(TypeName = "nvarchar(100)")]
        public string Country { get; set; }
        [Column(TypeName = "nvarchar(100)")]
        public string PostCode { get; set; }
        [Column(TypeName = "nvarchar(100)")]
        public string SiteContactName { get; set; }
        [Column(TypeName = "nvarchar(100)")]
        public string TelephoneNumber { get; set; }
        [Column(TypeName = "nvarchar(100)")]
        public string EmailAddress { get; set; }
        [Column(TypeName = "nvarchar(25)")]
        public string Host { get; set; }
        [Column(TypeName = "nvarchar(25)")]
        public string Port { get; set; }
        [Column("DNSIdentity", TypeName = "nvarchar(100)")]
        public string Dnsidentity { get; set; }
        /// <summary>
        /// Both connection flags map to bit columns but are held as strings.
        /// </summary>
        [Column(TypeName = "bit")]
        public string BasicHttpConnectionEnabled { get; set; }
        [Column("WSHttpConnectionEnabled", TypeName = "bit")]
        public string WshttpConnectionEnabled { get; set; }
        [Column(TypeName = "int")]
        public long? BasicHttpNetworkDiscoveryPort { get; set; }
        [Column("WSHttpNetworkDiscoveryPort", TypeName = "int")]
        public long? WshttpNetworkDiscoveryPort { get; set; }
        [Column(TypeName = "int")]
        public long? BasicHttpSensorCommunicationPort { get; set; }
        [Column("WSHttpSensorCommunicationPort", TypeName = "int")]
        public long? WshttpSensorCommunicationPort { get; set; }

        [InverseProperty("Site")]
        public virtual ICollection<SensorEntities> SensorEntities { get; set; }

        /// <summary>
        /// Pairs with the company's SiteEntities collection. CompanyId is required, so every site
        /// row names a company.
        /// </summary>
        [ForeignKey("CompanyId")]
        [InverseProperty("SiteEntities")]
        public virtual CompanyEntities Company { get; set; }
    }
}
