/*
 * Turns CalibrationPoint data objects into CalibrationPointEntities rows. Both methods look the
 * row up by the data object's Id. Update copies every public property by name onto the found row
 * and passes it to Update, or falls through to create when none is found; create builds a new row
 * the same way and inserts it only when no row has that Id. Bool values become strings on the way,
 * to fit the string-typed entity fields.
 */
using System.Linq;
using DatabaseOperationsLinqCore;
using FenveRia.Contracts;
using Microsoft.EntityFrameworkCore;

namespace FenveRia.DALCore;

public class CalibrationPointRepository : Repository<CalibrationPointEntities>
{
    public CalibrationPointRepository(DbContext Context) : base(Context)
    {
    }

    public void UpdateFromDataTransferObject(string CalibrationPointID, CalibrationPoint ConfigurationObject)
    {
        var point = SearchFor(x => x.Id == ConfigurationObject.Id).FirstOrDefault();
        if (point != null)
        {
            var properties = ConfigurationObject.GetType().GetProperties();

            foreach (var p in properties)
            {
                // Properties are matched by name only: each public property of the data object
                // needs a same-named, assignable property on the entity, or GetProperty returns
                // null and SetValue throws.
                var val = ConfigurationObject.GetType().GetProperty(p.Name).GetValue(ConfigurationObject, null);
                // Null values are copied as well here, so a null on the data object clears that
                // field on the stored row.
                if (val != null && val.GetType() == typeof(bool))
                {
                    point.GetType().GetProperty(p.Name).SetValue(point, val.ToString(), null); 
                }
                else
                    point.GetType().GetProperty(p.Name).SetValue(point, val, null);
            }

            Update(point);
        }
        else
        {
            CreateFromDataTransferObject(CalibrationPointID, ConfigurationObject);
        }
    }

    public void CreateFromDataTransferObject(string CalibrationPointID, CalibrationPoint ConfigurationObject)
    {
        var point = SearchFor(x => x.Id == ConfigurationObject.Id).FirstOrDefault();
        // When a row with this Id already exists nothing happens; existing rows change only
        // through the update method.
        if (point == null)
        {
            point = new CalibrationPointEntities();
            // A new Id is set first, but the property loop copies the data object's Id over it, so
            // a non-null Id there wins and a null one keeps the new Id.
            point.Id = System.Guid.NewGuid().ToString();

            var properties = ConfigurationObject.GetType().GetProperties();

            foreach (var p in properties)
            {
                var val = ConfigurationObject.GetType().GetProperty(p.Name).GetValue(ConfigurationObject, null);
                if (val != null && val.GetType() == typeof(bool))
                {
                    point.GetType().GetProperty(p.Name).SetValue(point, val.ToString(), null); 
                }
                else if (val != null || p.Name != "Id")
                    point.GetType().GetProperty(p.Name).SetValue(point, val, null);
            }

            Insert(point);
        }
    }
}
