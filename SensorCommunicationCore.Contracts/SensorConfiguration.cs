using SensorClassCore;
using System;
using System.Runtime.Serialization;

namespace SensorCommunicationCore.Contracts
{
    /// <summary>
    /// Class containing the sensor configuration
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.example/sensorcommunicationservicelibrary")]
    public class SensorConfiguration
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public SensorConfiguration()
        {
        }

        /// <summary>
        /// Copy constructor from Sensor Object
        /// </summary>
        /// <param name="SensorToSerialize"></param>
        public SensorConfiguration(Sensor SensorToSerialize)
        {
            // Copies every public property of this class from the Sensor property with the same
            // name, matched case-sensitively. Renaming a property here or on Sensor still
            // compiles, and that member then falls into the catch below and ends up null or zero.
            System.Reflection.PropertyInfo[] sensorConfigProps = typeof(SensorConfiguration).GetProperties();
            foreach (System.Reflection.PropertyInfo propInfo in sensorConfigProps)
            {
                // Only a NullReferenceException raised here is caught. An exception thrown inside
                // a Sensor getter or one of these setters arrives wrapped in
                // TargetInvocationException and leaves the constructor.
                try
                {
                    // Sensor exposes the identity as "ID". The default GetProperty lookup is
                    // case-sensitive, so "Id" would not be found without this mapping.
                    if (propInfo.Name == "Id")
                    {
                        object value = SensorToSerialize.GetType().GetProperty("ID").GetValue(SensorToSerialize, null);
                        this.GetType().GetProperty(propInfo.Name).SetValue(this, value, null);
                    }
                    else
                    {
                        // The value read must be one this property can accept. Otherwise SetValue
                        // throws ArgumentException, which is not caught here.
                        object value = SensorToSerialize.GetType().GetProperty(propInfo.Name).GetValue(SensorToSerialize, null);
                        this.GetType().GetProperty(propInfo.Name).SetValue(this, value, null);
                    }
                }
                // If the parameter has a null value but is accessed using reflection, a NullReferenceException is thrown.
                catch (NullReferenceException )
                {
                    // This runs when Sensor has no property of this name, because GetProperty
                    // returns null and GetValue then throws. Assigning null leaves reference
                    // members null and gives value-type members their default, 0 or false.
                    this.GetType().GetProperty(propInfo.Name).SetValue(this, null, null);
                }
            }
        }

        /// <summary>
        /// Copy constructor from Fenveria Object
        /// </summary>
        /// <param name="sensorConfiguration"></param>
        public SensorConfiguration(FenveRiaSensorConfiguration sensorConfiguration)
        {
            // This is the same copy as the Sensor constructor, but source names are matched
            // ignoring case. A source property named ID or id therefore fills Id without a special
            // case.
            System.Reflection.PropertyInfo[] sensorConfigProps = typeof(SensorConfiguration).GetProperties();
            foreach (System.Reflection.PropertyInfo propInfo in sensorConfigProps)
            {
                try
                {
                    // If FenveRiaSensorConfiguration has no property of this name, GetProperty
                    // returns null and GetValue throws, which lands in the catch below.
                    object value = sensorConfiguration.GetType().GetProperty(
                        propInfo.Name,
                        System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase).GetValue(sensorConfiguration, null);
                    // value != null must come first so that value.GetType() is never called on
                    // null. The current value of this property is read to learn its type: a long
                    // member holds a boxed long, so an int from the source is widened (5 becomes
                    // 5L). If this member is a reference type that is still null, the GetType call
                    // throws and the catch resets the member.
                    if (value != null && value.GetType() == typeof(Int32) && this.GetType().GetProperty(propInfo.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase).GetValue(this).GetType() == typeof(Int64))
                    {
                        // Every Int32 fits in Int64, so this conversion cannot overflow.
                        this.GetType().GetProperty(propInfo.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase).SetValue(this, Convert.ToInt64(value), null);
                    }
                    // The modbus configuration has a guid for the "id", but we need to store it as a string. This is because the FenveRia does not know what a guid is.
                    else if(value != null && value.GetType() == typeof(System.Guid) && this.GetType().GetProperty(propInfo.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase).PropertyType == typeof(string))
                    {
                        // Guid.ToString() gives the hyphenated 8-4-4-4-12 hex digit form. This
                        // test uses PropertyType rather than the current value, so it still works
                        // while the string member is null.
                        this.GetType().GetProperty(propInfo.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase).SetValue(this, value.ToString(), null);
                    }
                    else
                    {
                        // All other values are assigned as read. A null value gives a value-type
                        // member its default, and a value the member cannot accept throws
                        // ArgumentException, which is not caught.
                        this.GetType().GetProperty(propInfo.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase).SetValue(this, value, null);
                    }

                }
                // If the parameter has a null value but is accessed using reflection, a NullReferenceException is thrown.
                catch (NullReferenceException ) 
                {
                    // This is also reached when the Int32 test above reads a null current value.
                    // In both cases the member is reset to null, or to 0 or false for value types.
                    this.GetType().GetProperty(propInfo.Name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.IgnoreCase).SetValue(this, null, null);
                }
            }
        }



        /// <summary>
        /// IsHS0102 - checks the sensors config type is one that matches the expected parameters that HS0102 primary/secondary will contain
        /// </summary>
        /// <returns>True is sensor is a HS0102 primary/secondary</returns>
        public bool IsHS0102()
        {
            // This list and the IsHS0089 list share no config. Configs in neither list, such as
            // Standard or the Legacy ones, make both methods return false.
            switch (this.CustomConfigs)
            {
                case Sensor.SensorConfig.IndependentSmall:
                case Sensor.SensorConfig.IndependentLarge:
                case Sensor.SensorConfig.OrbiterPrimaryLarge:
                case Sensor.SensorConfig.OrbiterSecondaryLarge:
                case Sensor.SensorConfig.HSMultiMixedModePrimary:
                case Sensor.SensorConfig.HSMultiMixedModeSecondary:
                case Sensor.SensorConfig.IndependentLightype:
                case Sensor.SensorConfig.HSMultiMixedModePrimaryRTV1:
                case Sensor.SensorConfig.HSMultiMixedModePrimarySmall:
                case Sensor.SensorConfig.HSMultiMixedModeSecondarySmall:
                case Sensor.SensorConfig.HSMultiMixedModePrimaryLarge:
                case Sensor.SensorConfig.HSMultiMixedModeSecondaryLarge:
                case Sensor.SensorConfig.HSMultiMixedModePrimaryLightType:
                case Sensor.SensorConfig.HSMultiMixedModeSecondaryLightType:
                case Sensor.SensorConfig.HSMultiMixedModeSecondaryRTV1:
                    return true;

                // Any unlisted value, including a number with no named SensorConfig member,
                // returns false.
                default:
                    return false;
                    
            }
        }

        /// <summary>
        /// IsHS0089 - checks the sensors config type is one that matches the expected parameters that HS0089 will contain
        /// </summary>
        /// <returns>True is sensor is a HS0089</returns>
        public bool IsHS0089()
        {
            // Configs not listed leave the switch and reach the false below.
            switch (this.CustomConfigs)
            {
                case Sensor.SensorConfig.OrbiterPrimarySmall:
                case Sensor.SensorConfig.OrbiterSecondarySmall:
                case Sensor.SensorConfig.BrixOnlySmallSmooth:
                case Sensor.SensorConfig.IndependentSmallSmooth:
                case Sensor.SensorConfig.IndependentLargeSmooth:
                case Sensor.SensorConfig.OrbiterSecondaryLightype:
                {
                return true;
                }
            }
            return false;
        }

        /// <summary>
        /// IsModeRestricted - checks the sensors config type is restricted to a single mode
        /// </summary>
        /// <returns>True is sensor is mode restricted</returns>
        public bool IsModeRestricted()
        {
            // Only the three Independent configs listed are mode-restricted, and none of them is
            // multi-mode under either IsMultiMode overload.
            switch (this.CustomConfigs)
            {
                case Sensor.SensorConfig.IndependentSmall:
                case Sensor.SensorConfig.IndependentLarge:
                case Sensor.SensorConfig.IndependentLightype:
                {
                return true;
                }
            }
            return false;
        }

        /// <summary>
        /// IsModeRestricted - checks the sensors config type is restricted to a single mode
        /// </summary>
        /// <returns>True is sensor is mode restricted</returns>
        public static bool IsModeRestricted( Sensor.SensorConfig ConfigurationType )
        {
            // This is the same list as the instance IsModeRestricted. Keep the two in step so that
            // a stored configuration and a bare SensorConfig value give the same answer.
            switch (ConfigurationType)
            {
                case Sensor.SensorConfig.IndependentSmall:
                case Sensor.SensorConfig.IndependentLarge:
                case Sensor.SensorConfig.IndependentLightype:
                    {
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// IsMultiMode - checks the sensors config type is multi mode restricted
        /// </summary>
        /// <returns>True is sensor is multi mode restricted</returns>
        public bool IsMultiMode()
        {
            // A config can be both HS0102 and multi-mode, for example OrbiterPrimaryLarge.
            // OrbiterPrimarySmallSmooth is multi-mode but in neither the HS0102 nor the HS0089
            // list.
            switch (this.CustomConfigs)
            {
                case Sensor.SensorConfig.OrbiterPrimaryLarge:
                case Sensor.SensorConfig.OrbiterPrimaryLightype:
                case Sensor.SensorConfig.OrbiterPrimarySmallSmooth:
                case Sensor.SensorConfig.OrbiterSecondaryLarge:
                case Sensor.SensorConfig.HSMultiMixedModePrimary        :
                case Sensor.SensorConfig.HSMultiMixedModeSecondary      :
                case Sensor.SensorConfig.HSMultiMixedModePrimaryRTV1: 
                case Sensor.SensorConfig.HSMultiMixedModePrimarySmall      :
                case Sensor.SensorConfig.HSMultiMixedModeSecondarySmall    :
                case Sensor.SensorConfig.OrbiterSecondarySmallSmooth: 
                case Sensor.SensorConfig.HSMultiMixedModePrimaryLarge      :
                case Sensor.SensorConfig.HSMultiMixedModeSecondaryLarge    :
                case Sensor.SensorConfig.HSMultiMixedModePrimaryLightType     :
                case Sensor.SensorConfig.HSMultiMixedModeSecondaryLightType:
                case Sensor.SensorConfig.HSMultiMixedModeSecondaryRTV1:
                {
                return true;
                }
            }
            return false;
        }

        /// <summary>
        /// IsMultiMode - checks the sensors config type is multi mode restricted
        /// </summary>
        /// <returns>True is sensor is multi mode restricted</returns>
        public static bool IsMultiMode(Sensor.SensorConfig ConfigurationType)
        {
            // This overload takes the config directly, so a SensorConfig value can be tested
            // without building a SensorConfiguration.
            switch (ConfigurationType)
            {
                case Sensor.SensorConfig.OrbiterPrimaryLarge:
                case Sensor.SensorConfig.OrbiterPrimaryLightype:
                case Sensor.SensorConfig.OrbiterPrimarySmallSmooth:
                case Sensor.SensorConfig.OrbiterSecondaryLarge:
                case Sensor.SensorConfig.HSMultiMixedModePrimary:
                case Sensor.SensorConfig.HSMultiMixedModeSecondary:
                case Sensor.SensorConfig.HSMultiMixedModePrimaryRTV1:
                case Sensor.SensorConfig.HSMultiMixedModePrimarySmall:
                case Sensor.SensorConfig.HSMultiMixedModeSecondarySmall:
                case Sensor.SensorConfig.OrbiterSecondarySmallSmooth:
                case Sensor.SensorConfig.HSMultiMixedModePrimaryLarge:
                case Sensor.SensorConfig.HSMultiMixedModeSecondaryLarge:
                case Sensor.SensorConfig.HSMultiMixedModePrimaryLightType:
                case Sensor.SensorConfig.HSMultiMixedModeSecondaryLightType:
                case Sensor.SensorConfig.HSMultiMixedModeSecondaryRTV1:
                    {
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Determine if sensor is restricted to Brix only
        /// </summary>
        /// <returns></returns>
        public bool IsBrixOnly()
        {
            // IndependentLightype counts as Brix-only here, and also as mode-restricted and
            // HS0102. BrixOnlySmallSmooth is also HS0089.
            switch (this.CustomConfigs)
            {
                case Sensor.SensorConfig.BrixOnlyLargeSmooth:
                case Sensor.SensorConfig.BrixOnlySmallSmooth:
                case Sensor.SensorConfig.IndependentLightype:
                    {
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Determine if sensor is restricted to Brix only
        /// </summary>
        /// <returns></returns>
        public static bool IsBrixOnly( Sensor.SensorConfig ConfigurationType )
        {
            // This is the same list as the instance IsBrixOnly. Keep the two in step.
            switch (ConfigurationType)
            {
                case Sensor.SensorConfig.BrixOnlyLargeSmooth:
                case Sensor.SensorConfig.BrixOnlySmallSmooth:
                case Sensor.SensorConfig.IndependentLightype:
                    {
                        return true;
                    }
            }
            return false;
        }


        /// <summary>
        /// Checks the sensor to check if it has the analogue output 2 capability
        /// </summary>
        /// <returns></returns>
        public bool HasAnalogueOutput2()
        {
            // Returns false for the Legacy and Standard configs, and for BrixOnlyLargeSmooth when
            // FirmwareVersion contains "HS0048" (ordinal, case-sensitive match). Every other
            // config returns true, including values with no named member. For example,
            // BrixOnlyLargeSmooth with a firmware string holding HS0048 gives false, and with
            // HS0089 gives true.
            if (((this.CustomConfigs != Sensor.SensorConfig.LegacySmall) &&
                (this.CustomConfigs != Sensor.SensorConfig.LegacyLarge) && 
                (this.CustomConfigs != Sensor.SensorConfig.LegacySmooth) &&
                (this.CustomConfigs != Sensor.SensorConfig.Standard) && 
                (this.CustomConfigs != Sensor.SensorConfig.StandardSmooth)) && 
                (!((this.CustomConfigs == Sensor.SensorConfig.BrixOnlyLargeSmooth) && (this.FirmwareVersion.Contains("HS0048") == true))))
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Checks the sensor to check if it has the IO 2 capability
        /// </summary>
        /// <returns></returns>
        public bool HasIO2()
        {
            // This excludes fewer configs than HasAnalogueOutput2: LegacySmooth and StandardSmooth
            // report IO2 but not analogue output 2. FirmwareVersion is not consulted here, so a
            // null value does not matter.
            if (((this.CustomConfigs != Sensor.SensorConfig.LegacySmall) &&
                (this.CustomConfigs != Sensor.SensorConfig.LegacyLarge) &&
                (this.CustomConfigs != Sensor.SensorConfig.Standard)))
            {
                return true;
            }
            else
            {
                return false;
            }
        }



        #region Sensor Configuration Set and Get Methods

        /// <summary>
        /// Sensor Identity Unique for each sensor
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Sensor Name User Defined
        /// </summary>
        [DataMember]
        public string SensorName { get; set; }

        /// <summary>
        /// Firmware Version Info. Sensor Reported
        /// </summary>
        [DataMember]
        public string FirmwareVersion { get; set; }

        /// <summary>
        /// Sensor Address
        /// </summary>
        [DataMember]
        public long SensorAddress { get; set; }

        /// <summary>
        /// Coefficients to default to any calibration selected. This
        /// field can not be updated by the user.
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientA { get; set; }

        /// <summary>
        /// Coefficients to default to any calibration selected. This
        /// field can not be updated by the user.
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientB { get; set; }

        /// <summary>
        /// Coefficients to default to any calibration selected. This
        /// field can not be updated by the user.
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientC { get; set; }

        /// <summary>
        /// Sensor Specific Difference value to be used when comparing values to see if
        /// they are the same.
        /// </summary>
        [DataMember]
        public double CalibrationSsd { get; set; }

        /// <summary>
        /// Coefficients for mode F
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientAmodeF { get; set; }

        /// <summary>
        /// Coefficients for mode F
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientBmodeF { get; set; }

        /// <summary>
        /// Coefficients for mode F
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientCmodeF { get; set; }

        /// <summary>
        /// Coefficients for mode A
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientAmodeA { get; set; }

        /// <summary>
        /// Coefficients for mode A
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientBmodeA { get; set; }

        /// <summary>
        /// Coefficients for mode A
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientCmodeA { get; set; }

        /// <summary>
        /// Coefficients for mode V
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientAmodeV { get; set; }

        /// <summary>
        /// Coefficients for mode V
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientBmodeV { get; set; }

        /// <summary>
        /// Coefficients for mode V
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientCmodeV { get; set; }

        /// <summary>
        /// Coefficients for mode E
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientAmodeE { get; set; }

        /// <summary>
        /// Coefficients for mode E
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientBmodeE { get; set; }

        /// <summary>
        /// Coefficients for mode E
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientCmodeE { get; set; }

        /// <summary>
        /// Coefficients for mode I
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientAmodeI { get; set; }

        /// <summary>
        /// Coefficients for mode I
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientBmodeI { get; set; }

        /// <summary>
        /// Coefficients for mode I
        /// </summary>
        [DataMember]
        public double CalibrationCoefficientCmodeI { get; set; }

        /// <summary>
        /// Brix Linearization Coefficient A
        /// </summary>
        [DataMember]
        public double BrixCoeffA { get; set; }

        /// <summary>
        /// Brix Linearization Coefficient B
        /// </summary>
        [DataMember]
        public double BrixCoeffB { get; set; }

        /// <summary>
        /// Brix Linearization Coefficient C
        /// </summary>
        [DataMember]
        public double BrixCoeffC { get; set; }

        /// <summary>
        /// Brix Linearization Coefficient D
        /// </summary>
        [DataMember]
        public double BrixCoeffD { get; set; }

        /// <summary>
        /// Analog Output Configuration Type
        /// </summary>
        [DataMember]
        public long ConfigOutputType { get; set; }

        /// <summary>
        /// Configuration Settings for Orbiter Arm
        /// </summary>
        [DataMember]
        public long ConfigOrbArmType { get; set; }

        /// <summary>
        /// Multi-Mode Orbiter Arm Id
        /// </summary>
        [DataMember]
        public string OrbiterArmId { get; set; }

        /// <summary>
        /// Configuration Settings for Output One
        /// </summary>
        [DataMember]
        public long ConfigOutputVariable { get; set; }

        /// <summary>
        /// Configuration Settings for Output1 Variable Mode Setting
        /// </summary>
        [DataMember]
        public long ConfigOutput1VariableMode { get; set; }

        /// <summary>
        /// Configuration Settings for Output2 Variable Mode Setting
        /// </summary>
        [DataMember]
        public long ConfigOutput2VariableMode { get; set; }

        /// <summary>
        /// Configuration Settings for Output Two 
        /// </summary>
        [DataMember]
        public long ConfigOutput2Variable { get; set; }

        /// <summary>
        /// Configuration Settings for Output Low Moisture
        /// </summary>
        [DataMember]
        public double ConfigOutputLowMoisture { get; set; }

        /// <summary>
        /// Configuration Settings for High Moisture
        /// </summary>
        [DataMember]
        public double ConfigOutputHighMoisture { get; set; }

        /// <summary>
        /// Configuration Settings for Input Use
        /// </summary>
        [DataMember]
        public long ConfigInputUse { get; set; }

        /// <summary>
        /// Configuration Settings for IO2 use
        /// </summary>
        [DataMember]
        public long ConfigIo2use { get; set; }

        /// <summary>
        /// Current Calibration Type for Frequency - Water
        /// </summary>
        [DataMember]
        public double FrequencyWaterCalibration { get; set; }

        /// <summary>
        /// Current Calibration Type for Frequency - Air
        /// </summary>
        [DataMember]
        public double FrequencyAirCalibration { get; set; }

        /// <summary>
        /// Current Calibration Type for Amplitude - Water
        /// </summary>
        [DataMember]
        public double AmplitudeWaterCalibration { get; set; }

        /// <summary>
        /// Current Calibration Type for Amplitude - Air
        /// </summary>
        [DataMember]
        public double AmplitudeAirCalibration { get; set; }

        /// <summary>
        /// Current Electronics Temperature Offset
        /// </summary>
        [DataMember]
        public double ElectronicsTemperatureOffset { get; set; }

        /// <summary>
        /// Current Resonator Temperature Offset
        /// </summary>
        [DataMember]
        public double ResonatorTemperatureOffset { get; set; }

        /// <summary>
        /// Material Temperature Offset
        /// </summary>
        [DataMember]
        public double MaterialTemperatureOffset { get; set; }

        /// <summary>
        /// Current Electronics Frequency Coefficent
        /// </summary>
        [DataMember]
        public double ElectronicsFrequencyCoefficient { get; set; }

        /// <summary>
        /// Current Resonator Frequency Coefficent
        /// </summary>
        [DataMember]
        public double ResonatorFrequencyCoefficient { get; set; }

        /// <summary>
        /// Material Frequency Coefficient
        /// </summary>
        [DataMember]
        public double MaterialFrequencyCoefficient { get; set; }

        /// <summary>
        /// Current Electronics Amplitude Coefficent
        /// </summary>
        [DataMember]
        public double ElectronicsAmplitudeCoefficient { get; set; }

        /// <summary>
        /// Current Resonator Amplitude Coefficent
        /// </summary>
        [DataMember]
        public double ResonatorAmplitudeCoefficient { get; set; }

        /// <summary>
        /// Material Amplitude Coefficient
        /// </summary>
        [DataMember]
        public double MaterialAmplitudeCoefficient { get; set; }

        /// <summary>
        /// Low temperature which is used to calculate the reported error codes.
        /// </summary>
        [DataMember]
        public double MinimumTemperature { get; set; }

        /// <summary>
        /// High temperature which is used to calculate the reported error codes.
        /// </summary>
        [DataMember]
        public double MaximumTemperature { get; set; }

        /// <summary>
        /// Length of time in seconds that the system will wait to collect samples to 
        /// include in the average.
        /// </summary>
        [DataMember]
        public long AverageHoldDelay { get; set; }

        /// <summary>
        /// Time in seconds to average Moisture & /or Brix for the Main Processing component 
        /// (i.e. the smoothed value). The time is in the minutes seconds, hundreth format.
        /// Time is in the MM:ss.hh format.
        /// </summary>
        [DataMember]
        public long SmoothingTime { get; set; }

        /// <summary>
        /// Mixer Mask
        /// </summary>
        [DataMember]
        public string MixerMask { get; set; }

        /// <summary>
        /// Positive Slew Limit for Main Value
        /// </summary>
        [DataMember]
        public long PositiveSlew { get; set; }

        /// <summary>
        /// Negative Slew Limit for Main Value
        /// </summary>
        [DataMember]
        public long NegativeSlew { get; set; }

        /// <summary>
        /// DSP Type
        /// </summary>
        [DataMember]
        public long Dsptype { get; set; }

        /// <summary>
        ///Main value Autotrack Time
        /// </summary>
        [DataMember]
        public double AutotrackTime { get; set; }

        /// <summary>
        /// Main Value Autotrack Threshold
        /// </summary>
        [DataMember]
        public double AutotrackDeviationThreshold { get; set; }

        /// <summary>
        /// Low Value of the average include
        /// </summary>
        [DataMember]
        public double AverageIncludeLow { get; set; }

        /// <summary>
        /// High Value of the average include
        /// </summary>
        [DataMember]
        public double AverageIncludeHigh { get; set; }

        /// <summary>
        /// Id of the averaging mode
        /// </summary>
        [DataMember]
        public long ConfigAveragingMode { get; set; }

        /// <summary>
        /// Low Value of the avgeinclude
        /// </summary>
        [DataMember]
        public double UnscaledIncludeLow { get; set; }

        /// <summary>
        /// High Value of the avgeinclude
        /// </summary>
        [DataMember]
        public double UnscaledIncludeHigh { get; set; }

        /// <summary>
        /// Unscaled Type
        /// </summary>
        [DataMember]
        public long UnscaledType { get; set; }

        /// <summary>
        /// Unscaled Type 2
        /// </summary>
        [DataMember]
        public long UnscaledType2 { get; set; }

        /// <summary>
        /// HydroLab Measurement Time
        /// </summary>
        [DataMember]
        public long ConfigHydroLabMeasurementTime { get; set; }

        /// <summary>
        /// Low material temperature alarm
        /// </summary>
        [DataMember]
        public double ConfigMaterialTempLowAlarm { get; set; }

        /// <summary>
        /// High material temperature alarm
        /// </summary>
        [DataMember]
        public double ConfigMaterialTempHighAlarm { get; set; }

        /// <summary>
        /// How much to include in the filter
        /// </summary>
        [DataMember]
        public double FilterInclude { get; set; }

        /// <summary>
        /// Seed point of the filter
        /// </summary>
        [DataMember]
        public int FilterSeedPoint { get; set; }

        /// <summary>
        /// Name of the sensors current calibration
        /// </summary>
        [DataMember]
        public string ConfigCalibrationName { get; set; }

        /// <summary>
        /// Type of config calibration used
        /// </summary>
        [DataMember]
        public long ConfigCalibrationType { get; set; }

        /// <summary>
        /// Rules associated with the config calibration
        /// </summary>
        [DataMember]
        public long ConfigCalibrationRules { get; set; }

        /// <summary>
        /// Currently used calibration by the sensor
        /// </summary>
        [DataMember]
        public string CurrentCalibrationInUse { get; set; }

        /// <summary>
        /// Mode that the alarm is set to
        /// </summary>
        [DataMember]
        public string AlarmMode { get; set; }

        /// <summary>
        /// The currently set secondary protocol (for 
        /// setting the open sensor address).
        /// </summary>
        [DataMember]
        public int SecondaryProtocol { get; set; }

        /// <summary>
        /// Baud Rate for communication protocols.
        /// </summary>
        [DataMember]
        public int SecondaryBaudRate { get; set; }

        /// <summary>
        /// Sensor Parity
        /// </summary>
        [DataMember]
        public int SecondaryParity { get; set; }

        /// <summary>
        /// Sensor Address
        /// </summary>
        [DataMember]
        public int SecondaryAddress { get; set; }

        /// <summary>
        /// Configuration type of the sensor
        /// </summary>
        [DataMember]
        public Sensor.SensorConfig CustomConfigs { get; set; }

        /// <summary>
        /// Product Type
        /// </summary>
        [DataMember]
        public long ProductType { get; set; }

        #endregion

        /// <summary>
        /// Overridden ToString Method
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Joins address and name with a colon. For example, 12 and "Mixer" give "12:Mixer",
            // and a null SensorName gives "12:".
            return this.SensorAddress + ":" + this.SensorName;
        }
    }


    /// <summary>
    /// Live Sensor Data to be used for checking updated details
    /// </summary>
    [DataContract(Namespace = "http://schemas.dalvevio.example/sensorcommunicationservicelibrary")]
    public class SensorLiveData
    {
        /// <summary>
        /// Raw Uscaled 2 Value
        /// </summary>
        [DataMember]
        public double RawUscaled2 { get; set; }
        
        /// <summary>
        /// Filtered Unscaled 2 Value
        /// </summary>
        [DataMember]
        public double FilteredUnscaled2 { get; set; }
        
        /// <summary>
        /// Raw Moisture Value
        /// </summary>
        [DataMember]
        public double RawMoisture { get; set; }
        
        /// <summary>
        /// Filtered Moisture Value
        /// </summary>
        [DataMember]
        public double FilteredMoisture { get; set; }

        /// <summary>
        /// Average Moisture Value
        /// </summary>
        [DataMember]
        public double AverageMoisture { get; set; }

        /// <summary>
        /// Raw Unscaled Value
        /// </summary>
        [DataMember]
        public double RawUnscaled { get; set; }
        
        /// <summary>
        /// Filtered Unscaled Value
        /// </summary>
        [DataMember]
        public double FilteredUnscaled { get; set; }
        
        /// <summary>
        /// Average Unscaled Value
        /// </summary>
        [DataMember]
        public double AverageUnscaled { get; set; }
        
        /// <summary>
        /// Brix Value
        /// </summary>
        [DataMember]
        public double Brix { get; set; }
        
        /// <summary>
        /// Strain Value
        /// </summary>
        [DataMember]
        public double Strain { get; set; }
        
        /// <summary>
        /// Electronics Temperature Value
        /// </summary>
        [DataMember]
        public double ElectronicsTemperature { get; set; }
        
        /// <summary>
        /// Resonator Temperature Value
        /// </summary>
        [DataMember]
        public double ResonatorTemperature { get; set; }

        /// <summary>
        /// Material Temperature Value
        /// </summary>
        [DataMember]
        public double MaterialTemperature { get; set; }

        /// <summary>
        /// AutoTrack Value
        /// </summary>
        [DataMember]
        public double AutoTrackValue { get; set; }

        /// <summary>
        /// AutoTrack Deviation
        /// </summary>
        [DataMember]
        public double AutoTrackDeviation { get; set; }

        /// <summary>
        /// Constructor from Sensor Object
        /// </summary>
        /// <param name="SensorToSerialize"></param>
        public SensorLiveData( Sensor SensorToSerialize )
        {            
            // Values are copied by hand rather than by reflection, so a renamed Sensor member
            // fails to compile instead of silently giving zero. Three pairs differ in spelling:
            // RawUnscaled2 to RawUscaled2, BRIX to Brix, and Autotrack to AutoTrack. A null Sensor
            // throws NullReferenceException here. DataContractSerializer calls no constructor when
            // reading, so this runs only when the object is built from a Sensor.
            this.RawUscaled2 = SensorToSerialize.RawUnscaled2;
            this.FilteredUnscaled2 = SensorToSerialize.FilteredUnscaled2;
            this.RawMoisture = SensorToSerialize.RawMoisture;
            this.FilteredMoisture = SensorToSerialize.FilteredMoisture;
            this.AverageMoisture = SensorToSerialize.AverageMoisture;
            this.RawUnscaled = SensorToSerialize.RawUnscaled;
            this.FilteredUnscaled = SensorToSerialize.FilteredUnscaled;
            this.AverageUnscaled = SensorToSerialize.AverageUnscaled;
            this.Brix = SensorToSerialize.BRIX;
            this.Strain = SensorToSerialize.Strain;
            this.ElectronicsTemperature = SensorToSerialize.ElectronicsTemperature;
            this.ResonatorTemperature = SensorToSerialize.ResonatorTemperature;
            this.MaterialTemperature = SensorToSerialize.MaterialTemperature;
            this.AutoTrackValue = SensorToSerialize.AutotrackValue;
            this.AutoTrackDeviation = SensorToSerialize.AutotrackDeviation;
        }
    }
}
