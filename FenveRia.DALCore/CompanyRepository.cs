/*
 * Adds a duplicate-name check to company inserts: the base Insert runs only when no company with
 * the same name is found.
 */
using System.Linq;
using DatabaseOperationsLinqCore;
using Microsoft.EntityFrameworkCore;

namespace FenveRia.DALCore;

public class CompanyRepository : Repository<CompanyEntities>
{
    public CompanyRepository(DbContext Context) : base(Context)
    {
    }

    public override void Insert(CompanyEntities entity)
    {
        // verify the name doesn't already exist, if it does, throw exception
        var company =
            SearchFor(x => x.CompanyName == entity.CompanyName)
                .FirstOrDefault();
        if (company == null)
        {
            base.Insert(entity);
        }
        else
        {
            // Nothing is added in this case, so callers must catch this exception to handle a
            // taken name.
            throw new ArgumentException("Company name already exists");
        }
    }
}
