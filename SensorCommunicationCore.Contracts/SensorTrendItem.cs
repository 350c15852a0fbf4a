/*
 * Holds one sample of sensor readings for trending and sends it as a data contract. CopySensorData
 * fills an instance by name from any object. It walks the public properties of the compile-time
 * type T and copies each value into the property of the same name on this item.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class SensorTrendItem
    {
        public SensorTrendItem() { }

        /// <summary>
        /// The property list comes from T. The value is read from the runtime type of sensorData,
        /// and the write goes to this object. Each name must therefore exist on all three, and the
        /// value must be assignable to the target property, or reflection throws. The method
        /// returns this, so a call can be chained right after construction.
        /// </summary>
        public SensorTrendItem CopySensorData<T>(T sensorData)
        {
            PropertyInfo[] properties = typeof(T).GetProperties();
            foreach (PropertyInfo item in properties)
            {
                // If a NullReferenceException is raised while reading or writing a property, the
                // handler tries to set that property on this item to null. Exceptions of any other
                // kind are not caught here and leave the method.
                try
                {
                    object value = sensorData.GetType().GetProperty(item.Name).GetValue(sensorData, null);
                    GetType().GetProperty(item.Name).SetValue(this, value, null);
                }
                catch (NullReferenceException)
                {
                    GetType().GetProperty(item.Name).SetValue(this, null, null);
                }
            }
            // Properties that sensorData does not have keep their defaults, because the loop only
            // visits properties declared on T.
            return this;
        }

        [DataMember]
        public int Frequency { get; set; }
        [DataMember]
        public int Amplitude { get; set; }
        [DataMember]
        public double Reference { get; set; }
        [DataMember]
        public double Bandwidth { get; set; }
        [DataMember]
        public double RawMoisture { get; set; }
        [DataMember]
        public double FilteredMoisture { get; set; }
        [DataMember]
        public double AverageMoisture { get; set; }
        [DataMember]
        public double RawUnscaled { get; set; }
        /// <summary>
        /// This name is matched as written when copying by reflection, so the source property must
        /// use exactly this spelling.
        /// </summary>
        [DataMember]
        public double RawUscaled2 { get; set; }
        [DataMember]
        public double FilteredUnscaled { get; set; }
        [DataMember]
        public double FilteredUnscaled2 { get; set; }
        [DataMember]
        public double AverageUnscaled { get; set; }
        [DataMember]
        public double Brix { get; set; }
        [DataMember]
        public double Strain { get; set; }
        [DataMember]
        public double ElectronicsTemperature { get; set; }
        [DataMember]
        public double ResonatorTemperature { get; set; }
        [DataMember]
        public double MaterialTemperature { get; set; }
        [DataMember]
        public double FilteredBrix { get; set; }
        [DataMember]
        public double AutoTrackValue { get; set; }
        [DataMember]
        public double AutoTrackDeviation { get; set; }
        [DataMember]
        public bool AveragingStatus { get; set; }
        [DataMember]
        public double ModeF { get; set; }
        [DataMember]
        public double ModeA { get; set; }
        [DataMember]
        public double ModeV { get; set; }
        [DataMember]
        public double ModeE { get; set; }
        [DataMember]
        public double ModeI { get; set; }
    }

}
