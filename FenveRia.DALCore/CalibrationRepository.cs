/*
 * Stores calibrations for sensors. Insert and Update stamp LastModified with the current UTC time
 * before handing the entity on. The two data-object methods copy a Calibration's public properties
 * onto a CalibrationEntities row by name and then call those overrides, so the stamp always
 * replaces whatever LastModified the copy brought in. Update falls back to create when the Id is
 * not found.
 */
using System.Linq;
using DatabaseOperationsLinqCore;
using FenveRia.Contracts;
using Microsoft.EntityFrameworkCore;

namespace FenveRia.DALCore;

public class CalibrationRepository : Repository<CalibrationEntities>
{
    public CalibrationRepository(DbContext Context) : base(Context)
    {
    }

    public override void Insert(CalibrationEntities entity)
    {
        var cal =
            SearchFor(x => x.SensorIdentity == entity.SensorIdentity && x.Name == entity.Name)
            .FirstOrDefault();
        // Invariant culture keeps the dash and colon separators fixed; T and Z are copied
        // literally, giving a sortable text from a four-digit year down to three-digit
        // milliseconds.
        entity.LastModified = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture);

        DatabaseSet.Add(entity);
    }

    public override void Update(CalibrationEntities entity)
    {
        // A null entity is ignored without error.
        if (entity != null)
        {
            entity.LastModified = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", System.Globalization.CultureInfo.InvariantCulture);
            base.Update(entity);
        }
    }

    public void CreateFromDataTransferObject(string SensorID, Calibration ConfigurationObject)
    {
        var cal = SearchFor(x => x.Id == ConfigurationObject.Id).FirstOrDefault();
        if (cal == null)
        {
            cal = new CalibrationEntities();
            // Kept when the data object's Id is null; the loop copies any other Id over it.
            cal.Id = System.Guid.NewGuid().ToString();

            var properties = ConfigurationObject.GetType().GetProperties();

            foreach (var p in properties)
            {
                var val = ConfigurationObject.GetType().GetProperty(p.Name).GetValue(ConfigurationObject, null);
                // Values are copied as they are here, with no bool-to-string step, unlike the
                // update method.
                if (val != null || p.Name != "Id")
                    cal.GetType().GetProperty(p.Name).SetValue(cal, val, null);
            }

            Insert(cal);
        }
    }

    public void UpdateFromDataTransferObject(string SensorID, Calibration ConfigurationObject)
    {
        var cal = SearchFor(x => x.Id == ConfigurationObject.Id).FirstOrDefault();
        if (cal != null)
        {
            var properties = ConfigurationObject.GetType().GetProperties();

            foreach (var p in properties)
            {
                var val = ConfigurationObject.GetType().GetProperty(p.Name).GetValue(ConfigurationObject, null);
                // A bool is written as its text, True or False; every other value, null included,
                // is copied unchanged and overwrites the stored one.
                if (val != null && val.GetType() == typeof(bool))
                {
                    cal.GetType().GetProperty(p.Name).SetValue(cal, val.ToString(), null);
                }
                else
                {
                    cal.GetType().GetProperty(p.Name).SetValue(cal, val, null);
                }
               
            }

            Update(cal);
        }
        else
        {
            CreateFromDataTransferObject(SensorID, ConfigurationObject);
        }
    }
}
