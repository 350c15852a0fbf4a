/*
 * Adds no members to the generic repository; it only passes the given DbContext on to the base.
 */
using DatabaseOperationsLinqCore;
using Microsoft.EntityFrameworkCore;

namespace FenveRia.DALCore;

public class SensorCalibrationPointRepository : Repository<SensorCalibrationPointEntities>
{
    public SensorCalibrationPointRepository(DbContext Context) : base(Context)
    {
    }
}
