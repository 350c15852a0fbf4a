/*
 * Looks up sites by company name, resolving the company first and then matching sites against its
 * Id.
 */
using DatabaseOperationsLinqCore;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using HelperClassesCore;

namespace FenveRia.DALCore
{
    public class SiteRepository : Repository<SiteEntities>
    {
        public SiteRepository(DbContext Context) : base(Context)
        {
        }

        /// <summary>
        /// Returns null when either the company or the site is missing; a found site is copied into
        /// the contract type by shared property names.
        /// </summary>
        public Contracts.Site GetSite(string SiteName, string CompanyName)
        {
            // Shares this repository's context, so the cast fails if the context is not a
            // FenveRiaDBContext.
            CompanyRepository cr = new CompanyRepository((FenveRiaDBContext)this.DataContext);
            CompanyEntities comp = cr.SearchFor(x => x.CompanyName == CompanyName).FirstOrDefault();
            if (comp == null)
            {
                return null;
            }
            SiteEntities site = base.SearchFor(x => x.SiteName == SiteName & x.CompanyId == comp.Id).FirstOrDefault();
            if (site != null)
            {
                Contracts.Site api = new Contracts.Site();
                Copy.CopyCommonProperties(site, ref api);
                return api;
            }
            else
            {
                return null;
            }
        }

        public IQueryable<SiteEntities> SearchByCompanyName(string CompanyName)
        {
            // The company is read through a separate context that is disposed on return. The
            // returned query runs later against this repository's own set and needs only the
            // captured Company.Id.
            using (FenveRiaDBContext dBContext = new FenveRiaDBContext())
            {
                CompanyEntities Company = (from x in dBContext.CompanyEntities where x.CompanyName == CompanyName select x).FirstOrDefault();
                if (Company != null)
                {
                    return
                        from y in this.DatabaseSet where y.CompanyId == Company.Id select y;
                } 
            }
            // Null, not an empty query, when no company has the given name.
            return null;
        }
    }
}
