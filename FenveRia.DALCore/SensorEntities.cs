/*
 * Maps one sensor row for Entity Framework Core, with column names and SQL types set by
 * attributes, and links the sensor to its site and to two calibration collections.
 * SensorRepository copies values between this class and SensorConfiguration by matching property
 * names through reflection. A property added to the configuration therefore needs a same-named
 * property here of a type SetValue accepts, or the copy throws. The GUID columns are held as
 * strings: Id gets Guid.NewGuid().ToString() on creation and goes back through Guid.Parse when
 * read. SensorId, not Id, is the key the repository searches on and keeps unique.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace FenveRia.DALCore
{
    public class SensorEntities
    {
        /// <summary>
        /// Starts both navigation collections as empty sets, so items can be added to a new sensor
        /// without a null check.
        /// </summary>
        public SensorEntities()
        {
            CalibrationEntities = new HashSet<CalibrationEntities>();
            SensorCalibrationEntities = new HashSet<SensorCalibrationEntities>();
        }

        /// <summary>
        /// Stored as text and filled with a fresh GUID string on creation. The repository skips the
        /// configuration's Id when copying, so this value never comes from the configuration.
        /// GetSensorEntityID parses it and yields Guid.Empty when it is not a valid GUID.
        /// </summary>
        [Column("ID", TypeName = "uniqueidentifier")]
        public string Id { get; set; }
        [Column(TypeName = "nvarchar(100)")]
        public string SensorName { get; set; }
        /// <summary>
        /// The repository overwrites this with the caller's site ID on every create and update.
        /// GetSiteID passes it to Guid.Parse, so a value that is not a GUID makes that call throw
        /// FormatException.
        /// </summary>
        [Required]
        [Column("SiteID", TypeName = "uniqueidentifier")]
        public string SiteId { get; set; }
        /// <summary>
        /// The A, B, C and SSD calibration values; the five suffixed sets further down repeat these
        /// four once per suffix.
        /// </summary>
        [Column(TypeName = "float")]
        public double CalibrationCoefficientA { get; set; }
        [Column(TypeName = "float")]
        public double CalibrationCoefficientB { get; set; }
        [Column(TypeName = "float")]
        public double CalibrationCoefficientC { get; set; }
        [Column("CalibrationSSD", TypeName = "float")]
        public double CalibrationSsd { get; set; }
        [Column(TypeName = "int")]
        public long ConfigOutputType { get; set; }
        [Column(TypeName = "int")]
        public long ConfigOutputVariable { get; set; }
        [Column(TypeName = "int")]
        public long ConfigOutput2Variable { get; set; }
        [Column(TypeName = "float")]
        public double ConfigOutputLowMoisture { get; set; }
        [Column(TypeName = "float")]
        public double ConfigOutputHighMoisture { get; set; }
        [Column(TypeName = "float")]
        public double AverageIncludeLow { get; set; }
        [Column(TypeName = "float")]
        public double AverageIncludeHigh { get; set; }
        [Column(TypeName = "int")]
        public long AverageHoldDelay { get; set; }
        [Column(TypeName = "int")]
        public long ConfigInputUse { get; set; }
        [Column("ConfigIO2Use", TypeName = "int")]
        public long ConfigIo2use { get; set; }
        [Column(TypeName = "int")]
        public long PositiveSlew { get; set; }
        [Column(TypeName = "int")]
        public long NegativeSlew { get; set; }
        [Column("DSPType", TypeName = "int")]
        public long Dsptype { get; set; }
        [Column(TypeName = "int")]
        public long SmoothingTime { get; set; }
        [Column(TypeName = "float")]
        public double FrequencyAirCalibration { get; set; }
        [Column(TypeName = "float")]
        public double AmplitudeAirCalibration { get; set; }
        [Column(TypeName = "float")]
        public double FrequencyWaterCalibration { get; set; }
        [Column(TypeName = "float")]
        public double AmplitudeWaterCalibration { get; set; }
        [Column(TypeName = "int")]
        public long UnscaledType { get; set; }
        [Column(TypeName = "int")]
        public long UnscaledType2 { get; set; }
        [Column(TypeName = "float")]
        public double MaterialFrequency { get; set; }
        [Column(TypeName = "float")]
        public double MaterialAmplitude { get; set; }
        [Column(TypeName = "float")]
        public double ElectronicsTemperatureOffset { get; set; }
        [Column(TypeName = "float")]
        public double ResonatorTemperatureOffset { get; set; }
        [Column(TypeName = "float")]
        public double MaterialTemperatureOffset { get; set; }
        /// <summary>
        /// The sensor's own identifier and the key every repository lookup uses. Insert throws
        /// ArgumentException when a row already has the same value. The configuration's Id is
        /// written here rather than to Id.
        /// </summary>
        [Column("SensorID", TypeName = "nvarchar(4000)")]
        public string SensorId { get; set; }
        [Column(TypeName = "float")]
        public double BrixCoeffA { get; set; }
        [Column(TypeName = "float")]
        public double BrixCoeffB { get; set; }
        [Column(TypeName = "float")]
        public double BrixCoeffC { get; set; }
        [Column(TypeName = "float")]
        public double BrixCoeffD { get; set; }
        [Column(TypeName = "int")]
        public long ConfigOrbArmType { get; set; }
        [Column(TypeName = "float")]
        public double ElectronicsFrequencyCoefficient { get; set; }
        [Column(TypeName = "float")]
        public double MaterialFrequencyCoefficient { get; set; }
        [Column(TypeName = "float")]
        public double ElectronicsAmplitudeCoefficient { get; set; }
        [Column(TypeName = "float")]
        public double ResonatorAmplitudeCoefficient { get; set; }
        [Column(TypeName = "float")]
        public double MaterialAmplitudeCoefficient { get; set; }
        [Column(TypeName = "float")]
        public double MinimumTemperature { get; set; }
        [Column(TypeName = "float")]
        public double MaximumTemperature { get; set; }
        [Column(TypeName = "nvarchar(4000)")]
        public string MixerMask { get; set; }
        [Column(TypeName = "float")]
        public double AutotrackTime { get; set; }
        [Column(TypeName = "float")]
        public double AutotrackDeviationThreshold { get; set; }
        [Column(TypeName = "float")]
        public double UnscaledIncludeLow { get; set; }
        [Column(TypeName = "float")]
        public double UnscaledIncludeHigh { get; set; }
        [Column(TypeName = "int")]
        public long ConfigHydroLabMeasurementTime { get; set; }
        /// <summary>
        /// Passes through Convert.ToInt32 in both directions. On create and update the
        /// configuration value is converted before it is stored. On read the number is cast to
        /// SensorClassCore.Sensor.SensorConfig, so what is stored is that type's underlying value.
        /// </summary>
        [Column(TypeName = "int")]
        public long CustomConfigs { get; set; }
        [Column(TypeName = "float")]
        public double ResonatorFrequencyCoefficient { get; set; }
        [Column(TypeName = "nvarchar(4000)")]
        public string FirmwareVersion { get; set; }
        [Column(TypeName = "int")]
        public long ProductType { get; set; }
        [Column(TypeName = "int")]
        public long SensorAddress { get; set; }
        /// <summary>
        /// From here on most values are nullable. On read a null is skipped, so the configuration
        /// property keeps its default. On update a null in the configuration leaves the stored
        /// value unchanged.
        /// </summary>
        [Column(TypeName = "float")]
        public double? ConfigMaterialTempLowAlarm { get; set; }
        [Column(TypeName = "float")]
        public double? ConfigMaterialTempHighAlarm { get; set; }
        [Column(TypeName = "int")]
        public long? ConfigAveragingMode { get; set; }
        /// <summary>
        /// Five more sets of A, B, C and SSD coefficients, one per suffix F, A, V, E and I, each in
        /// a column whose name spells the suffix as ModeX.
        /// </summary>
        [Column("CalibrationCoefficientAModeF", TypeName = "float")]
        public double CalibrationCoefficientAmodeF { get; set; }
        [Column("CalibrationCoefficientAModeA", TypeName = "float")]
        public double CalibrationCoefficientAmodeA { get; set; }
        [Column("CalibrationCoefficientAModeV", TypeName = "float")]
        public double CalibrationCoefficientAmodeV { get; set; }
        [Column("CalibrationCoefficientAModeE", TypeName = "float")]
        public double CalibrationCoefficientAmodeE { get; set; }
        [Column("CalibrationCoefficientAModeI", TypeName = "float")]
        public double CalibrationCoefficientAmodeI { get; set; }
        [Column("CalibrationCoefficientBModeF", TypeName = "float")]
        public double CalibrationCoefficientBmodeF { get; set; }
        [Column("CalibrationCoefficientBModeA", TypeName = "float")]
        public double CalibrationCoefficientBmodeA { get; set; }
        [Column("CalibrationCoefficientBModeV", TypeName = "float")]
        public double CalibrationCoefficientBmodeV { get; set; }
        [Column("CalibrationCoefficientBModeE", TypeName = "float")]
        public double CalibrationCoefficientBmodeE { get; set; }
        [Column("CalibrationCoefficientBModeI", TypeName = "float")]
        public double CalibrationCoefficientBmodeI { get; set; }
        [Column("CalibrationCoefficientCModeF", TypeName = "float")]
        public double CalibrationCoefficientCmodeF { get; set; }
        [Column("CalibrationCoefficientCModeA", TypeName = "float")]
        public double CalibrationCoefficientCmodeA { get; set; }
        [Column("CalibrationCoefficientCModeV", TypeName = "float")]
        public double CalibrationCoefficientCmodeV { get; set; }
        [Column("CalibrationCoefficientCModeE", TypeName = "float")]
        public double CalibrationCoefficientCmodeE { get; set; }
        [Column("CalibrationCoefficientCModeI", TypeName = "float")]
        public double CalibrationCoefficientCmodeI { get; set; }
        [Column("CalibrationCoefficientSSDModeF", TypeName = "float")]
        public double CalibrationCoefficientSsdmodeF { get; set; }
        [Column("CalibrationCoefficientSSDModeA", TypeName = "float")]
        public double CalibrationCoefficientSsdmodeA { get; set; }
        [Column("CalibrationCoefficientSSDModeV", TypeName = "float")]
        public double CalibrationCoefficientSsdmodeV { get; set; }
        [Column("CalibrationCoefficientSSDModeE", TypeName = "float")]
        public double CalibrationCoefficientSsdmodeE { get; set; }
        [Column("CalibrationCoefficientSSDModeI", TypeName = "float")]
        public double CalibrationCoefficientSsdmodeI { get; set; }
        /// <summary>
        /// Although declared as a uniqueidentifier column, this is held as a string, and it is
        /// handed to the configuration's string property as text on read.
        /// </summary>
        [Column(TypeName = "uniqueidentifier")]
        public string CurrentCalibrationInUse { get; set; }
        [Column(TypeName = "nvarchar(25)")]
        public string ConfigCalibrationName { get; set; }
        [Column(TypeName = "int")]
        public long? ConfigOutput1VariableMode { get; set; }
        [Column(TypeName = "int")]
        public long? ConfigOutput2VariableMode { get; set; }
        [Column(TypeName = "float")]
        public double? FilterInclude { get; set; }
        [Column(TypeName = "int")]
        public int? FilterSeedPoint { get; set; }
        [Column(TypeName = "int")]
        public long? ConfigCalibrationType { get; set; }
        [Column("OrbiterArmID", TypeName = "nvarchar(25)")]
        public string OrbiterArmId { get; set; }
        [Column(TypeName = "int")]
        public long? ConfigCalibrationRules { get; set; }
        [Column(TypeName = "nvarchar(100)")]
        public string AlarmMode { get; set; }
        /// <summary>
        /// The four Secondary settings are nullable ints. A row created without them keeps null,
        /// and reading it back leaves the configuration's values at their defaults.
        /// </summary>
        [Column(TypeName = "int")]
        public int? SecondaryProtocol { get; set; }
        [Column(TypeName = "int")]
        public int? SecondaryBaudRate { get; set; }
        [Column(TypeName = "int")]
        public int? SecondaryParity { get; set; }
        [Column(TypeName = "int")]
        public int? SecondaryAddress { get; set; }

        /// <summary>
        /// Items whose SensorIdentityNavigation points at this sensor; the constructor starts this
        /// collection empty.
        /// </summary>
        [InverseProperty("SensorIdentityNavigation")]
        public virtual ICollection<CalibrationEntities> CalibrationEntities { get; set; }
        /// <summary>
        /// Paired the same way as the collection above, through SensorIdentityNavigation on the
        /// item type.
        /// </summary>
        [InverseProperty("SensorIdentityNavigation")]
        public virtual ICollection<SensorCalibrationEntities> SensorCalibrationEntities { get; set; }

        /// <summary>
        /// Navigation to the owning site, keyed by SiteId and paired with
        /// SiteEntities.SensorEntities, so the site's collection and this reference describe the
        /// same link.
        /// </summary>
        [ForeignKey("SiteId")]
        [InverseProperty("SensorEntities")]
        public virtual SiteEntities Site { get; set; }
    }
}
