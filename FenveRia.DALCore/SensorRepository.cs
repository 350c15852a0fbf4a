/*
 * Reads and writes sensor rows through the generic repository, looking every sensor up by its
 * SensorId text rather than its GUID Id. Create and update copy each public property of a
 * SensorConfiguration onto the same-named entity property by reflection. They skip nulls and Id
 * and convert CustomConfigs to int. The read path runs the same name match in reverse to rebuild a
 * configuration. Update falls back to create when no row matches, and create goes through the
 * overridden Insert, which refuses a duplicate SensorId.
 */
using System;
using System.Linq;
using DatabaseOperationsLinqCore;
using Microsoft.EntityFrameworkCore;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using SensorCommunicationCore.Contracts;
using System.Reflection;
using System.Linq.Expressions;
using HelperClassesCore;

namespace FenveRia.DALCore
{
    public class SensorRepository : Repository<SensorEntities>
    {
        

        public SensorRepository(DbContext Context) : base(Context)
        {
        }

        /// <summary>
        /// Keeps SensorId unique across rows: a match raises ArgumentException and nothing is
        /// inserted.
        /// </summary>
        public override void Insert(SensorEntities entity)
        {
            SensorEntities e = SearchFor(x => x.SensorId == entity.SensorId).FirstOrDefault();
            if (e == null)
            {
                base.Insert(entity);
            }
            else
            {
                throw new ArgumentException("A sensor with this ID already exists");
            }
        }

        /// <summary>
        /// Does nothing when a row already has the configuration's Id. Both the lookup and the
        /// stored SensorId come from ConfigurationObject.Id.
        /// </summary>
        public void CreateFromDataTransferObject(string SiteID, string SensorID, SensorConfiguration ConfigurationObject)
        {
            SensorEntities e = SearchFor(x => x.SensorId == ConfigurationObject.Id).FirstOrDefault(); //Get the sensor
                                                                                                     // if it's not there, create it.
            if (e == null)
            {
                e = new SensorEntities();
                e.Id = Guid.NewGuid().ToString();
                PropertyInfo[] ConfigProps = ConfigurationObject.GetType().GetProperties();
                // Each configuration property must exist on SensorEntities under the same name.
                // Otherwise GetProperty returns null and the SetValue call throws
                // NullReferenceException.
                foreach (var ConfigProp in ConfigProps)
                {
                    var val = ConfigurationObject.GetType().GetProperty(ConfigProp.Name).GetValue(ConfigurationObject, null);
                    // CustomConfigs is converted to int first and is written even when null, since
                    // Convert.ToInt32 turns null into 0.
                    if (ConfigProp.Name == "CustomConfigs")
                    {
                        e.GetType().GetProperty(ConfigProp.Name).SetValue(e, Convert.ToInt32(val), null);
                    }
                    else if (val != null & ConfigProp.Name != "Id")
                    {
                        // Nulls are skipped so the entity keeps its default, and Id is skipped so
                        // the new GUID set above is not overwritten.
                        e.GetType().GetProperty(ConfigProp.Name).SetValue(e, val, null);
                    }
                }

                // Set after the loop so the configuration Id and the caller's site ID win over
                // anything copied above.
                e.SensorId = ConfigurationObject.Id;
                e.SiteId = SiteID.ToString();
                // Goes through the overridden Insert, which repeats the duplicate SensorId check.
                this.Insert(e);

            }
        }

        public override void CreateFromDataTransferObject<U>(U DataTransferObject)
        {
            throw new NotSupportedException("This method can not be used as the site ID is required to create the entity");
        }

        /// <summary>
        /// Copies onto the existing row with the same rules as create, so null values leave the
        /// stored ones unchanged. With no match it creates the sensor instead.
        /// </summary>
        public void UpdateFromDataTransferObject(string SiteID, string SensorID, SensorConfiguration ConfigurationObject)
        {
            SensorEntities sensor = SearchFor(x => x.SensorId == ConfigurationObject.Id).FirstOrDefault();
            if (sensor != null)
            {
                PropertyInfo[] ConfigProps = ConfigurationObject.GetType().GetProperties();
                foreach (var ConfigProp in ConfigProps)
                {
                    var val = ConfigurationObject.GetType().GetProperty(ConfigProp.Name).GetValue(ConfigurationObject, null);
                    if (ConfigProp.Name == "CustomConfigs")
                    {
                        sensor.GetType().GetProperty(ConfigProp.Name).SetValue(sensor, Convert.ToInt32(val), null);
                    }
                    else if (val != null & ConfigProp.Name != "Id")
                    {
                        sensor.GetType().GetProperty(ConfigProp.Name).SetValue(sensor, val, null);
                    }
                }
                sensor.SiteId = SiteID.ToString();
                sensor.SensorId = ConfigurationObject.Id;
                this.Update(sensor);

            }
            else
            {
                this.CreateFromDataTransferObject(SiteID, ConfigurationObject.Id, ConfigurationObject);
            }
        }

        /// <summary>
        /// Throws NullReferenceException when no sensor matches and FormatException when SiteId is
        /// not a GUID; unlike GetSensorEntityID, nothing is caught.
        /// </summary>
        public Guid GetSiteID(string SensorID)
        {
            SensorEntities sensor = SearchFor(x => x.SensorId == SensorID).FirstOrDefault();
            return Guid.Parse(sensor.SiteId);
        }

        /// <summary>
        /// Returns null when the predicate matches nothing. Otherwise the first match is copied
        /// property by property, so every configuration property needs a same-named entity
        /// property.
        /// </summary>
        public SensorConfiguration GetDataTransferObject(Expression<Func<SensorEntities, bool>> Predicate)
        {
            SensorEntities ent = SearchFor(Predicate).FirstOrDefault();
            SensorConfiguration dto = new SensorConfiguration();
            if (ent!=null)
            {
                PropertyInfo[] ConfigProps = dto.GetType().GetProperties();
                foreach (var ConfigProp in ConfigProps)
                {
                    var val = ent.GetType().GetProperty(ConfigProp.Name).GetValue(ent, null);
                    if (ConfigProp.Name == "CustomConfigs")
                    {
                        // The stored long is narrowed with Convert.ToInt32, which throws
                        // OverflowException outside the int range, then cast to SensorConfig.
                        dto.GetType().GetProperty(ConfigProp.Name).SetValue(dto, (SensorClassCore.Sensor.SensorConfig)Convert.ToInt32(val), null);
                    }
                    else if (val != null & ConfigProp.Name != "Id")
                    {
                        Guid g = new Guid();
                        // String values that parse as a Guid are set as Guid values where the
                        // configuration's property is a Guid; string properties keep the text.
                        if (ConfigProp.PropertyType == typeof(Guid) && val.GetType() == typeof(String) && Guid.TryParse((String)val,out g))
                        {
                            dto.GetType().GetProperty(ConfigProp.Name).SetValue(dto, Guid.Parse((string)val), null);
                        }
                        else
                        {
                            dto.GetType().GetProperty(ConfigProp.Name).SetValue(dto, val, null);
                        }
                    }

                }
                // Set after the loop because Id was skipped: the configuration's Id carries the
                // entity's SensorId, not its GUID Id.
                dto.Id = ent.SensorId;
                return dto;
            }
            return null;
        }

        /// <summary>
        /// Runs one query per entity by re-reading each through its SensorId, so the result order
        /// follows EntityList.
        /// </summary>
        public List<SensorConfiguration> GetDataTransferObjectList(List<SensorEntities> EntityList)
        {
            List<SensorConfiguration> dtos = new List<SensorConfiguration>();
            foreach(var ent in EntityList)
            {
                dtos.Add(GetDataTransferObject(x => x.SensorId == ent.SensorId));
            }
            return dtos;
        }

        /// <summary>
        /// Returns Guid.Empty when the sensor is missing or its Id cannot be parsed, because both
        /// failures are caught; a failing query throws.
        /// </summary>
        public Guid  GetSensorEntityID(string SensorID)
        {
            try
            {
                return Guid.Parse(SearchFor(x => x.SensorId == SensorID).FirstOrDefault().Id);

            }
            catch (Exception e) when (e is NullReferenceException or FormatException)
            {
                return new Guid();
            }

        }

    }
}
