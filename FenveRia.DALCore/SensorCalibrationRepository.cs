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
        // UTC in the same ISO 8601 form as written for Calibration.
        entity.LastModified = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture);

        DatabaseSet.Add(entity);
    }

    public override void Update(SensorCalibrationEntities entity)
    {
        if (entity != null)
        {
            // Applies the same form as Insert, so the two stay consistent.
            entity.LastModified = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture);
            base.Update(entity);
        }
    }
}
