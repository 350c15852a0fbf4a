using System.Linq;
using DatabaseOperationsLinqCore;
using Microsoft.EntityFrameworkCore;

namespace FenveRia.DALCore;

public class SensorCalibrationRepository : Repository<SensorCalibrationEntities>
{
    public SensorCalibrationRepository(DbContext Context) : base(Context)
    {
    }

    /// <summary>
    /// The search result is not used, so a duplicate name for the same sensor is still added.
    /// </summary>
    public override void Insert(SensorCalibrationEntities entity)
    {
        var cal =
            SearchFor(x => x.SensorIdentity == entity.SensorIdentity && x.Name == entity.Name)
                .FirstOrDefault();
        // Local time in the current culture's format, unlike the UTC ISO form written for
        // Calibration.
        entity.LastModified = DateTime.Now.ToString();

        DatabaseSet.Add(entity);
    }

    public override void Update(SensorCalibrationEntities entity)
    {
        if (entity != null)
        {
            // Applies the same local culture format as Insert, so the two stay consistent.
            entity.LastModified = DateTime.Now.ToString();
            base.Update(entity);
        }
    }
}
