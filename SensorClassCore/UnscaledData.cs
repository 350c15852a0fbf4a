using System;
using System.Runtime.Serialization;

namespace SensorClassCore
{
    /// <summary>
    /// 
    /// The unscaled data returned as part of the STREAMASYNC message for
    /// any of the Mix family and probe series of sensor.
    /// 
    /// Each of the values will be used to scale the unscaled value as 
    /// the value for the specific measurement type.
    /// 
    /// Please see the documentation provided with the sensor for more details.
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
    public class UnscaledData
    {
        /// <summary>
        /// The value that is the unscaled value of the sensor,
        /// will be used for scaling as a mode F value.
        /// </summary>
        [DataMember]
        public Double RawUnscaledModeF { get; set; }

        /// <summary>
        ///  
        /// Mode A value used in the scaling of the Unscaled value 
        /// </summary>
        [DataMember]
        public Double RawUnscaledModeA { get; set; }

        /// <summary>
        /// 
        /// Mode V value  used in the scaling of the Unscaled value 
        /// </summary>
        [DataMember]
        public Double RawUnscaledModeV { get; set; }

        /// <summary>
        /// 
        /// Mode E value  used in the scaling of the Unscaled value 
        /// </summary>
        [DataMember]
        public Double RawUnscaledModeE { get; set; }

        /// <summary>
        /// 
        /// Mode I value  used in the scaling of the Unscaled value 
        /// </summary>
        [DataMember]
        public Double RawUnscaledModeI { get; set; }

        /// <summary>
        /// 
        /// The structure that holds the values for the different modes as the 
        /// real unscaled number  
        ///  
        /// The filtered unscaled value that will be used
        /// for the mode F scaling of the value.
        /// </summary>
        [DataMember]
        public Double FilteredUnscaledModeF { get; set; }

        /// <summary>
        /// 
        /// Mode A value used in the scaling of the Unscaled value 
        /// </summary>
        [DataMember]
        public Double FilteredUnscaledModeA { get; set; }

        /// <summary>
        /// 
        /// Mode V value  used in the scaling of the Unscaled value 
        /// </summary>
        [DataMember]
        public Double FilteredUnscaledModeV { get; set; }

        /// <summary>
        /// 
        /// Mode E value  used in the scaling of the Unscaled value 
        /// </summary>
        [DataMember]
        public Double FilteredUnscaledModeE { get; set; }

        /// <summary>
        /// 
        /// Mode I value  used in the scaling of the Unscaled value 
        /// </summary>
        [DataMember]
        public Double FilteredUnscaledModeI { get; set; }


        /// <summary>
        /// 
        /// The structure that holds the values for the different modes as the 
        /// real unscaled number  
        /// 
        /// The average unscaled value that will be used
        /// for the mode F scaling of the value.
        /// </summary>
        [DataMember]
        public Double AverageUnscaledModeF { get; set; }

        /// <summary>
        /// 
        /// Mode A value used in the scaling of the Unscaled value 
        /// </summary>
        [DataMember]
        public Double AverageUnscaledModeA { get; set; }

        /// <summary>
        /// 
        /// Mode V value  used in the scaling of the Unscaled value 
        /// </summary>
        [DataMember]
        public Double AverageUnscaledModeV { get; set; }

        /// <summary>
        /// 
        /// Mode E value  used in the scaling of the Unscaled value 
        /// </summary>
        [DataMember]
        public Double AverageUnscaledModeE { get; set; }

        /// <summary>
        /// 
        /// Mode I value  used in the scaling of the Unscaled value 
        /// </summary>
        [DataMember]
        public Double AverageUnscaledModeI { get; set; }

        /// <summary>
        /// Value of electronics temperature, 
        /// </summary>
        [DataMember]
        public Double ElectronicsTemperature { get; set; }

        /// <summary>
        /// Value of resonator temperature
        /// </summary>
        [DataMember]
        public Double ResonatorTemperature { get; set; }

        /// <summary>
        /// Value of the 'Material' temperature
        /// </summary>
        [DataMember]
        public Double MaterialTemperature { get; set; }

        /// <summary>
        /// Averaging status indicates whether averaging was on at the time.
        /// </summary>
        [DataMember]
        public Boolean AveragingStatus { get; set; }

    }
}
