/*
 * Saves a sensor's configuration to a localised UTF-16 text file and loads such a file back onto
 * the sensor, alongside enums and delegates used by the Sensor class. BackupSensor reads the
 * sensor's current properties and writes "label = value" lines whose labels come from the
 * LanguageStrings resources in the caller's culture. RestoreSensor works out which of seven
 * cultures wrote the file by matching its configuration heading. It then parses every later "="
 * line into a dictionary keyed by those same localised labels and issues Write calls in a fixed
 * sequence, finishing with ActionCommitToFlash. The two methods depend on each other's exact label
 * text, spacing and value strings, so a format change in one must be mirrored in the other.
 * GetMeasurementMode and GetOPVariable turn localised text back into numeric codes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;

namespace SensorClassCore
{
    public partial class Sensor
    {
        #region VARIABLES

        #region Enumerations
        /// <summary>
        /// Result code passed to AirWaterCalWrite handlers; the explicit values 0 to 2 keep the
        /// numbers fixed even if members are reordered.
        /// </summary>
        public enum HS_STATUS
        {
            HS_SUCCESS = 0,
            HS_FAIL = 1,
            HS_BUSY = 2
        }

        /// <summary>
        /// GetMeasurementMode returns these values cast to int; it never yields Legacy (-1), since
        /// unmatched text falls back to Standard.
        /// </summary>
        public enum Mode
        {
            Legacy = -1,
            Standard = 0,
            Amplitude = 1,
            Voltage = 2,
            Energy = 3,
            Intensity = 4,
            /// <summary>
            /// The single-letter members are aliases with the same numbers as the full names, so
            /// Mode.F == Mode.Standard == 0; for a shared value, Enum.ToString may return either
            /// name.
            /// </summary>
            F = Standard,
            A = Amplitude,
            V = Voltage,
            E = Energy,
            I = Intensity
        }

        /// <summary>
        /// Numbers are explicit and not in declaration order, so casts from int go by value, not by
        /// position; GetOPVariable returns members 0 to 5 of this enum for output-variable text.
        /// </summary>
        public enum LiveDataType
        {
            RawMoisture = 0,
            FilteredMoisture = 1,
            AverageMoisture = 2,
            RawUnscaled = 3,
            FilteredUnscaled = 4,
            AverageUnscaled = 5,
            RemoteValue = 9,
            BRIX = 10,
            Strain = 11,
            RawUnscaled2 = 7,
            FilteredUnscaled2 = 8,
            ElectronicsTemperature = 12,
            MaterialTemperature = 6,
            ResonatorTemperature = 13
        }
        #endregion

        #region Delegates
        /// <summary>
        /// Parameterless callback type for handlers notified about live data.
        /// </summary>
        public delegate void LiveDataUpdated();
        /// <summary>
        /// Callback type that reports which Sensor a write concerned together with its HS_STATUS
        /// result.
        /// </summary>
        public delegate void AirWaterCalWrite(Sensor SensorUpdated, HS_STATUS Result);
        #endregion
        #endregion

        #region METHODS

        #region Sensor Backup/Restore Methods
        /// <summary>
        /// Writes a fixed-order report of the sensor's settings; labels are looked up in
        /// RequiredCulture, and RestoreSensor later needs that same culture's labels to find each
        /// value again. SoftwareVersionInfo only fills the banner line.
        /// </summary>
        public void BackupSensor(FileInfo BackupFile, CultureInfo RequiredCulture, string SoftwareVersionInfo)
        {
            string TempString;

            // GetString with RequiredCulture looks up that culture's satellite resources, falling
            // back to the neutral ones when a string has no translation.
            ResourceManager LanguageStrings = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());


            // StreamWriter cannot create missing folders, so the target directory is created
            // first.
            if (!Directory.Exists(BackupFile.DirectoryName))
            {
                Directory.CreateDirectory(BackupFile.DirectoryName);
            }
            // append is false, so an existing backup at this path is overwritten; Encoding.Unicode
            // (UTF-16) must match the encoding RestoreSensor reads with.
            StreamWriter sw = new StreamWriter(BackupFile.FullName, false, Encoding.Unicode);
            // Forces CRLF line endings whatever the platform default is.
            sw.NewLine = "\r\n";
            // These banner lines contain '=' but come before the configuration heading, so
            // RestoreSensor's language scan consumes them and they never reach its dictionary.
            sw.WriteLine("#===========================================#");
            sw.WriteLine("        " + SoftwareVersionInfo);
            sw.WriteLine("#===========================================#");
            sw.WriteLine();
            // "g" gives the culture's general short date and time pattern.
            sw.WriteLine(DateTime.Now.ToString("g", RequiredCulture));
            sw.WriteLine();
            // Name, ID and address use ':' rather than '=' and sit above the heading, so
            // RestoreSensor does not read them back.
            sw.WriteLine(LanguageStrings.GetString("NameText", RequiredCulture) + ":" + SensorName);
            sw.WriteLine(LanguageStrings.GetString("SensorText", RequiredCulture) + ":" + ID);
            sw.WriteLine(LanguageStrings.GetString("AddressText", RequiredCulture) + ":" + SensorAddress.ToString());
            // This heading, SensorText + " " + ConfigurationText, is the exact string
            // RestoreSensor matches to detect the file's language; it must stay alone on its line.
            sw.WriteLine(LanguageStrings.GetString("SensorText", RequiredCulture) + " " + LanguageStrings.GetString("ConfigurationText", RequiredCulture));
            sw.WriteLine();
            // Both branches write their coefficients under the keys "A" to "D", and RestoreSensor
            // decides again which set they belong to; the heading line has no '=' and is not
            // parsed.
            if (IsBrixConfiguration())
            {
                sw.WriteLine("Brix " + LanguageStrings.GetString("CoeffsText", RequiredCulture));
                sw.WriteLine("A = " + BrixCoeffA.ToString("F2"));
                sw.WriteLine("B = " + BrixCoeffB.ToString("F2"));
                sw.WriteLine("C = " + BrixCoeffC.ToString("F2"));
                sw.WriteLine("D = " + BrixCoeffD.ToString("F2"));
            }
            else
            {
                sw.WriteLine(LanguageStrings.GetString("MoistureText", RequiredCulture) + " % " + LanguageStrings.GetString("CoeffsText", RequiredCulture));
                // F4 rounds to four decimals, e.g. 0.12345 is written as "0.1235".
                sw.WriteLine("A = " + CalibrationCoefficientA.ToString("F4"));
                sw.WriteLine("B = " + CalibrationCoefficientB.ToString("F4"));
                sw.WriteLine("C = " + CalibrationCoefficientC.ToString("F4"));
                sw.WriteLine("D = " + CalibrationSsd.ToString("F4"));
            }
            // RestoreSensor compares this value against "4-20mA", "0-20mA (0-10V)" and
            // CompatibilityText; any other text leaves the output type unchanged on restore.
            sw.WriteLine(LanguageStrings.GetString("OPTypeText", RequiredCulture) + " = " + GetOPTypeText(ConfigOutputType, RequiredCulture));
            // The key becomes OPVarText + " 1"; on restore its value is handed to GetOPVariable to
            // recover the numeric code.
            sw.WriteLine(LanguageStrings.GetString("OPVarText", RequiredCulture) + " 1 = " + GetOPConfigStringExtention(ConfigOutputVariable, RequiredCulture));
            sw.WriteLine(LanguageStrings.GetString("OPVarText", RequiredCulture) + " 2 = " + GetOPConfigStringExtention(ConfigOutput2Variable, RequiredCulture));
            sw.WriteLine(LanguageStrings.GetString("HighText", RequiredCulture) + " % = " + ConfigOutputHighMoisture.ToString("F2"));
            sw.WriteLine(LanguageStrings.GetString("LowText", RequiredCulture) + " % = " + ConfigOutputLowMoisture.ToString("F2"));
            sw.WriteLine(LanguageStrings.GetString("DigitalText", RequiredCulture) + " " + LanguageStrings.GetString("InputText", RequiredCulture) + "/" + LanguageStrings.GetString("OutputText", RequiredCulture));
            // Maps the stored code 0 to 2 to text; any other code writes an empty value, which
            // matches no branch on restore, so that setting is left as it is.
            switch (ConfigInputUse)
            {
                case 0:
                    TempString = LanguageStrings.GetString("UnusedText", RequiredCulture);
                    break;
                case 1:
                    TempString = LanguageStrings.GetString("AvgHoldText", RequiredCulture);
                    break;
                case 2:
                    TempString = LanguageStrings.GetString("MoisTempText", RequiredCulture);
                    break;
                default:
                    TempString = "";
                    break;
            }
            sw.WriteLine(LanguageStrings.GetString("Input1UseText", RequiredCulture) + " = " + TempString);
            // Codes 1 to 4 append " (" + OutputText + ")"; RestoreSensor rebuilds the same
            // concatenation to match, so the suffix format must stay identical in both methods.
            switch (ConfigIo2use)
            {
                case 0:
                    TempString = LanguageStrings.GetString("UnusedText", RequiredCulture);
                    break;
                case 1:
                    TempString = LanguageStrings.GetString("MoisTempText", RequiredCulture) + " (" + LanguageStrings.GetString("OutputText", RequiredCulture) + ")";
                    break;
                case 2:
                    TempString = LanguageStrings.GetString("BinEmptyText", RequiredCulture) + " (" + LanguageStrings.GetString("OutputText", RequiredCulture) + ")";
                    break;
                case 3:
                    TempString = LanguageStrings.GetString("DataInvalidText", RequiredCulture) + " (" + LanguageStrings.GetString("OutputText", RequiredCulture) + ")";
                    break;
                case 4:
                    TempString = LanguageStrings.GetString("ProbeOKText", RequiredCulture) + " (" + LanguageStrings.GetString("OutputText", RequiredCulture) + ")";
                    break;
                default:
                    TempString = "";
                    break;
            }
            sw.WriteLine(LanguageStrings.GetString("Input2UseText", RequiredCulture) + " = " + TempString);
            sw.WriteLine(LanguageStrings.GetString("AveragingText", RequiredCulture));
            sw.WriteLine(LanguageStrings.GetString("MoistureText", RequiredCulture) + " " + LanguageStrings.GetString("LowText", RequiredCulture) + " = " + AverageIncludeLow.ToString("F2"));
            sw.WriteLine(LanguageStrings.GetString("MoistureText", RequiredCulture) + " " + LanguageStrings.GetString("HighText", RequiredCulture) + " = " + AverageIncludeHigh.ToString("F2"));
            sw.WriteLine(LanguageStrings.GetString("UnscaledText", RequiredCulture) + " " + LanguageStrings.GetString("LowText", RequiredCulture) + " = " + UnscaledIncludeLow.ToString("F2"));
            sw.WriteLine(LanguageStrings.GetString("UnscaledText", RequiredCulture) + " " + LanguageStrings.GetString("HighText", RequiredCulture) + " = " + UnscaledIncludeHigh.ToString("F2"));
            // Maps the index to fixed literal text, e.g. 3 gives "1.5", and RestoreSensor maps
            // "1.5" back to 3; the literals are not culture-formatted, so they read back the same
            // under any culture.
            switch (AverageHoldDelay)
            {
                case 0:
                    TempString = "0";
                    break;
                case 1:
                    TempString = "0.5";
                    break;
                case 2:
                    TempString = "1.0";
                    break;
                case 3:
                    TempString = "1.5";
                    break;
                case 4:
                    TempString = "2.0";
                    break;
                case 5:
                    TempString = "5.0";
                    break;
                default:
                    TempString = "";
                    break;
            }

            sw.WriteLine(LanguageStrings.GetString("AvgHoldText", RequiredCulture) + " " + LanguageStrings.GetString("DelayText", RequiredCulture) + " = " + TempString);
            sw.WriteLine(LanguageStrings.GetString("SigProcText", RequiredCulture));
            // Indexes 0 to 5 become fixed text, while any other value is written as its raw
            // number, e.g. 7 gives "7"; RestoreSensor's final branch converts such a number
            // straight back.
            switch (SmoothingTime)
            {
                case 0:
                    TempString = "0";
                    break;
                case 1:
                    TempString = "1.0";
                    break;
                case 2:
                    TempString = "2.5";
                    break;
                case 3:
                    TempString = "5.0";
                    break;
                case 4:
                    TempString = "7.5";
                    break;
                case 5:
                    TempString = "10.0";
                    break;
                default:
                    TempString = SmoothingTime.ToString();
                    break;
            }

            sw.WriteLine(LanguageStrings.GetString("FiltTimeText", RequiredCulture) + " = " + TempString);
            sw.WriteLine(LanguageStrings.GetString("SlewRateText", RequiredCulture) + " + = " + GetSlewRateStringExtension(PositiveSlew, RequiredCulture));
            sw.WriteLine(LanguageStrings.GetString("SlewRateText", RequiredCulture) + " - = " + GetSlewRateStringExtension(NegativeSlew, RequiredCulture));
            // Codes 0 to 5 become localised strength names, each of which RestoreSensor maps back
            // to the same code.
            switch (Dsptype)
            {
                case 0:
                    TempString = LanguageStrings.GetString("NoneText", RequiredCulture);
                    break;
                case 1:
                    TempString = LanguageStrings.GetString("VeryLightText", RequiredCulture);
                    break;
                case 2:
                    TempString = LanguageStrings.GetString("LightText", RequiredCulture);
                    break;
                case 3:
                    TempString = LanguageStrings.GetString("MediumText", RequiredCulture);
                    break;
                case 4:
                    TempString = LanguageStrings.GetString("HeavyText", RequiredCulture);
                    break;
                case 5:
                    TempString = LanguageStrings.GetString("VeryHeavyText", RequiredCulture);
                    break;
                default:
                    TempString = "";
                    break;
            }

            sw.WriteLine(LanguageStrings.GetString("DSPText", RequiredCulture) + " = " + TempString);
            sw.WriteLine(LanguageStrings.GetString("DiagnosticsText", RequiredCulture));
            // Temperatures use the default ToString with no fixed format.
            sw.WriteLine(LanguageStrings.GetString("ElectronicText", RequiredCulture) + " " + LanguageStrings.GetString("TemperatureText", RequiredCulture) + " = " + ElectronicsTemperature.ToString());
            sw.WriteLine(LanguageStrings.GetString("ResonatorText", RequiredCulture) + " " + LanguageStrings.GetString("TemperatureText", RequiredCulture) + " = " + ResonatorTemperature.ToString());
            sw.WriteLine(LanguageStrings.GetString("MaterialText", RequiredCulture) + " " + LanguageStrings.GetString("TemperatureText", RequiredCulture) + " = " + MaterialTemperature.ToString());
            sw.WriteLine(LanguageStrings.GetString("FrequencyText", RequiredCulture) + " " + LanguageStrings.GetString("CoeffsText", RequiredCulture));
            // The key ElectronicText + " " + CoeffsText is the one RestoreSensor reads to restore
            // this coefficient.
            sw.WriteLine(LanguageStrings.GetString("ElectronicText", RequiredCulture) + " " + LanguageStrings.GetString("CoeffsText", RequiredCulture) + " = " + ElectronicsFrequencyCoefficient.ToString("F4"));
            sw.WriteLine(LanguageStrings.GetString("ResonatorText", RequiredCulture) + " " + LanguageStrings.GetString("CoeffsText", RequiredCulture) + " = " + ResonatorFrequencyCoefficient.ToString("F4"));
            sw.WriteLine(LanguageStrings.GetString("MaterialText", RequiredCulture) + " " + LanguageStrings.GetString("CoeffsText", RequiredCulture) + " = " + MaterialFrequencyCoefficient.ToString("F4"));
            sw.WriteLine(LanguageStrings.GetString("AmplitudeText", RequiredCulture) + " " + LanguageStrings.GetString("ElectronicText", RequiredCulture) + " " + LanguageStrings.GetString("TempCompText", RequiredCulture) + " " + LanguageStrings.GetString("CoeffsText", RequiredCulture) + " = " + ElectronicsAmplitudeCoefficient.ToString("F4"));
            sw.WriteLine(LanguageStrings.GetString("AmplitudeText", RequiredCulture) + " " + LanguageStrings.GetString("ResonatorText", RequiredCulture) + " " + LanguageStrings.GetString("TempCompText", RequiredCulture) + " " + LanguageStrings.GetString("CoeffsText", RequiredCulture) + " = " + ResonatorAmplitudeCoefficient.ToString("F4"));
            sw.WriteLine(LanguageStrings.GetString("AmplitudeText", RequiredCulture) + " " + LanguageStrings.GetString("MaterialText", RequiredCulture) + " " + LanguageStrings.GetString("TempCompText", RequiredCulture) + " " + LanguageStrings.GetString("CoeffsText", RequiredCulture) + " = " + MaterialAmplitudeCoefficient.ToString("F4"));
            sw.WriteLine(LanguageStrings.GetString("ElectronicText", RequiredCulture) + " " + LanguageStrings.GetString("OffsetText", RequiredCulture) + " = " + ElectronicsTemperatureOffset.ToString("F4"));
            sw.WriteLine(LanguageStrings.GetString("ResonatorText", RequiredCulture) + " " + LanguageStrings.GetString("OffsetText", RequiredCulture) + " = " + ResonatorTemperatureOffset.ToString("F4"));
            sw.WriteLine(LanguageStrings.GetString("MaterialText", RequiredCulture) + " " + LanguageStrings.GetString("OffsetText", RequiredCulture) + " = " + MaterialTemperatureOffset.ToString("F4"));
            sw.WriteLine(LanguageStrings.GetString("MinText", RequiredCulture) + " " + LanguageStrings.GetString("TemperatureText", RequiredCulture) + " = " + MinimumTemperature.ToString());
            sw.WriteLine(LanguageStrings.GetString("MaxText", RequiredCulture) + " " + LanguageStrings.GetString("TemperatureText", RequiredCulture) + " = " + MaximumTemperature.ToString());
            // Air and water calibration values are written with two decimals.
            sw.WriteLine(LanguageStrings.GetString("WaterText", RequiredCulture) + " = " + FrequencyWaterCalibration.ToString("F2"));
            sw.WriteLine(LanguageStrings.GetString("AirText", RequiredCulture) + " = " + FrequencyAirCalibration.ToString("F2"));
            sw.WriteLine(LanguageStrings.GetString("AmplitudeText", RequiredCulture) + " " + LanguageStrings.GetString("WaterText", RequiredCulture) + " = " + AmplitudeWaterCalibration.ToString("F2"));
            sw.WriteLine(LanguageStrings.GetString("AmplitudeText", RequiredCulture) + " " + LanguageStrings.GetString("AirText", RequiredCulture) + " = " + AmplitudeAirCalibration.ToString("F2"));
            // RequiredCulture.Name needs at least two characters or Substring throws; its first
            // two letters choose the code written, and languages not listed write an empty value.
            switch (RequiredCulture.Name.Substring(0, 2))
            {
                case "en":
                    TempString = "0"; //English
                    break;
                case "nl":
                    TempString = "2"; //Dutch
                    break;
                case "fr":
                    TempString = "3"; //French
                    break;
                case "de":
                    TempString = "4"; //German
                    break;
                case "it":
                    TempString = "5"; //Italian
                    break;
                case "es":
                    TempString = "6"; //Spanish
                    break;
                case "ru":
                    TempString = "8";//Russian
                    break;
                default:
                    TempString = "";
                    break;
            }

            // Language code line; RestoreSensor does not act on it.
            sw.WriteLine(LanguageStrings.GetString("LanguageText", RequiredCulture) + " = " + TempString);
            sw.WriteLine(LanguageStrings.GetString("FirmwareText", RequiredCulture));
            // Uses a space, not '=', so this line is not parsed back.
            sw.WriteLine(LanguageStrings.GetString("VersionText", RequiredCulture) + " " + FirmwareVersion);
            // Keys MeasurementModeText and MeasurementModeText + " 2"; on restore,
            // GetMeasurementMode turns each value back into a Mode number.
            sw.WriteLine(LanguageStrings.GetString("MeasurementModeText", RequiredCulture) + " = " + GetMeasurementModeStringExtention(UnscaledType, RequiredCulture));
            sw.WriteLine(LanguageStrings.GetString("MeasurementModeText", RequiredCulture) + " 2 = " + GetMeasurementModeStringExtention(UnscaledType2, RequiredCulture));
            // Closing flushes the buffered text to disk; the file is complete only after this
            // call.
            sw.Close();
        }

        /// <summary>
        /// Matches MeasurementMode exactly (ordinal, case-sensitive) against each localised mode
        /// name and returns the first match as an int; text that matches none, including names from
        /// another culture, gives Standard (0).
        /// </summary>
        public static int GetMeasurementMode(string MeasurementMode, CultureInfo RequiredCulture)
        {
            ResourceManager LanguageStrings = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());
            if (LanguageStrings.GetString("StdModeText", RequiredCulture) == MeasurementMode)
                return (int)Sensor.Mode.Standard;
            else if (LanguageStrings.GetString("ModeAText", RequiredCulture) == MeasurementMode)
                return (int)Sensor.Mode.Amplitude;
            else if (LanguageStrings.GetString("ModeVText", RequiredCulture) == MeasurementMode)
                return (int)Sensor.Mode.Voltage;
            else if (LanguageStrings.GetString("ModeEText", RequiredCulture) == MeasurementMode)
                return (int)Sensor.Mode.Energy;
            else if (LanguageStrings.GetString("ModeIText", RequiredCulture) == MeasurementMode)
                return (int)Sensor.Mode.Intensity;
            else
                return (int)Sensor.Mode.Standard;
        }

        /// <summary>
        /// True when either output is set to 7, the code GetOPVariable returns for the text "Brix".
        /// </summary>
        public bool IsBrixConfiguration()
        {
            if ((ConfigOutputVariable == 7) || (ConfigOutput2Variable == 7))
                return true;
            else
                return false;
        }

        /// <summary>
        /// Turns a localised output-variable label back into its numeric code by building each
        /// candidate label from the resources and returning the first exact match. For example,
        /// FilteredText + " US" gives 4. From 6 on, plain integers are returned rather than
        /// LiveDataType members. "Brix" is compared literally in every culture. Text with no match
        /// gives 0.
        /// </summary>
        private static int GetOPVariable(string TextOPVariable, CultureInfo RequiredCulture)
        {
            ResourceManager LanguageStrings = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());
            if (LanguageStrings.GetString("RawText", RequiredCulture) + " " + LanguageStrings.GetString("MoistureText", RequiredCulture) == TextOPVariable)
                return (int)Sensor.LiveDataType.RawMoisture;
            else if (LanguageStrings.GetString("FilteredText", RequiredCulture) + " " + LanguageStrings.GetString("MoistureText", RequiredCulture) == TextOPVariable)
                return (int)Sensor.LiveDataType.FilteredMoisture;
            else if (LanguageStrings.GetString("AverageText", RequiredCulture) + " " + LanguageStrings.GetString("MoistureText", RequiredCulture) == TextOPVariable)
                return (int)Sensor.LiveDataType.AverageMoisture;
            else if (LanguageStrings.GetString("RawText", RequiredCulture) + " US" == TextOPVariable)
                return (int)Sensor.LiveDataType.RawUnscaled;
            else if (LanguageStrings.GetString("FilteredText", RequiredCulture) + " US" == TextOPVariable)
                return (int)Sensor.LiveDataType.FilteredUnscaled;
            else if (LanguageStrings.GetString("AverageText", RequiredCulture) + " US" == TextOPVariable)
                return (int)Sensor.LiveDataType.AverageUnscaled;
            else if (LanguageStrings.GetString("RemValueText", RequiredCulture) + " US" == TextOPVariable)
                return 6;
            else if (("Brix") == TextOPVariable)
                return 7;
            else if (LanguageStrings.GetString("StrainText", RequiredCulture) == TextOPVariable)
                return 8;
            else if (LanguageStrings.GetString("MaterialText", RequiredCulture) + " " + LanguageStrings.GetString("TemperatureText", RequiredCulture) == TextOPVariable)
                return 9;
            else if (LanguageStrings.GetString("RawText", RequiredCulture) + " US 2" == TextOPVariable)
                return 10;
            else if (LanguageStrings.GetString("FilteredText", RequiredCulture) + " US 2" == TextOPVariable)
                return 11;
            else
                return (int)Sensor.LiveDataType.RawMoisture;
        }

        /// <summary>
        /// Restores settings from a file made by BackupSensor; it never throws to the caller. Any
        /// exception, such as a missing file, missing key, unparsable number or repeated key, ends
        /// the run with RestoreSensorComplete(false). Writes issued before the failure are not
        /// undone, and ActionCommitToFlash is then skipped.
        /// </summary>
        public void RestoreSensor(string FileName)
        {
            try
            {
                // Progress is reported as 0, 15, 30, 45, 60, 75, 90 and 100 as the stages
                // complete.
                RestoreSensorProgress?.Invoke(0);
                ResourceManager LanguageStrings = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());
                // Default culture for when no heading matches; in that case the scan below reads
                // to the end of the file, the dictionary stays empty and the first lookup throws.
                CultureInfo BackupCulture = CultureInfo.CreateSpecificCulture("en");
                // Encoding.Unicode matches what BackupSensor writes.
                StreamReader sr = new StreamReader(FileName, Encoding.Unicode);
                // Keyed by each culture's configuration heading; if two cultures had identical
                // headings, Add would throw and the restore would end with false.
                Dictionary<string, CultureInfo> CultureCheck = new Dictionary<string, CultureInfo>();
                Dictionary<string, string> Data = new Dictionary<string, string>();

                #region Identify File Language
                //English
                CultureCheck.Add(LanguageStrings.GetString("SensorText", CultureInfo.CreateSpecificCulture("en")) + " " + LanguageStrings.GetString("ConfigurationText", CultureInfo.CreateSpecificCulture("en")), CultureInfo.CreateSpecificCulture("en"));
                //German
                CultureCheck.Add(LanguageStrings.GetString("SensorText", CultureInfo.CreateSpecificCulture("de")) + " " + LanguageStrings.GetString("ConfigurationText", CultureInfo.CreateSpecificCulture("de")), CultureInfo.CreateSpecificCulture("de"));
                //Spanish
                CultureCheck.Add(LanguageStrings.GetString("SensorText", CultureInfo.CreateSpecificCulture("es")) + " " + LanguageStrings.GetString("ConfigurationText", CultureInfo.CreateSpecificCulture("es")), CultureInfo.CreateSpecificCulture("es"));
                //French
                CultureCheck.Add(LanguageStrings.GetString("SensorText", CultureInfo.CreateSpecificCulture("fr")) + " " + LanguageStrings.GetString("ConfigurationText", CultureInfo.CreateSpecificCulture("fr")), CultureInfo.CreateSpecificCulture("fr"));
                //Dutch
                CultureCheck.Add(LanguageStrings.GetString("SensorText", CultureInfo.CreateSpecificCulture("nl")) + " " + LanguageStrings.GetString("ConfigurationText", CultureInfo.CreateSpecificCulture("nl")), CultureInfo.CreateSpecificCulture("nl"));
                //Russian
                CultureCheck.Add(LanguageStrings.GetString("SensorText", CultureInfo.CreateSpecificCulture("ru")) + " " + LanguageStrings.GetString("ConfigurationText", CultureInfo.CreateSpecificCulture("ru")), CultureInfo.CreateSpecificCulture("ru"));
                //Italian
                CultureCheck.Add(LanguageStrings.GetString("SensorText", CultureInfo.CreateSpecificCulture("it")) + " " + LanguageStrings.GetString("ConfigurationText", CultureInfo.CreateSpecificCulture("it")), CultureInfo.CreateSpecificCulture("it"));

                // Reads up to and including the heading line and discards everything before it,
                // including the banner lines that contain '='.
                while (!sr.EndOfStream)
                {
                    string str = sr.ReadLine().Trim();

                    if (CultureCheck.ContainsKey(str))
                    {
                        BackupCulture = CultureCheck[str];
                        break;
                    }
                }
                #endregion

                #region Load into Dictionary

                // Parses every remaining line with '='; a line written as HighText + " % = 12.50"
                // gives the key HighText + " %" and the value "12.50", both trimmed.
                while (!sr.EndOfStream)
                {
                    string str = sr.ReadLine().Trim();
                    if (str.Contains("="))
                    {
                        // Splits on every '=' but keeps only the first two pieces, so a value
                        // containing '=' is cut at that character.
                        string[] strarr = str.Split('=');
                        string strKey = strarr[0].Trim();
                        string strValue = strarr[1].Trim();

                        // Add throws on a repeated key, which the catch turns into a false
                        // completion.
                        Data.Add(strKey, strValue);
                    }
                }
                sr.Close();
                #endregion

                //Update Progress
                RestoreSensorProgress?.Invoke(15);

                #region Write To Sensor
                // Decided from the sensor's current output variables, because the ones in the file
                // are written only later, at the output-variable step; the coefficients go to the
                // set matching the sensor's state before the restore.
                if (IsBrixConfiguration())
                {
                    // Parsed with the current culture, so a file written under a culture with a
                    // different decimal separator can misread or throw.
                    WriteBRIXCoefficientA(Convert.ToDouble(Data["A"]));
                    WriteBRIXCoefficientB(Convert.ToDouble(Data["B"]));
                    WriteBRIXCoefficientC(Convert.ToDouble(Data["C"]));
                    WriteBRIXCoefficientD(Convert.ToDouble(Data["D"]));
                }
                else
                {
                    WriteCalibrationCoefficientA(Convert.ToDouble(Data["A"]));
                    WriteCalibrationCoefficientB(Convert.ToDouble(Data["B"]));
                    WriteCalibrationCoefficientC(Convert.ToDouble(Data["C"]));
                    WriteCalibrationSSD(Convert.ToDouble(Data["D"]));
                }

                //Update Progress
                RestoreSensorProgress?.Invoke(30);

                // The key must exist or the lookup throws; a value matching none of the three
                // leaves the output type unchanged.
                if (Data[LanguageStrings.GetString("OPTypeText", BackupCulture)] == "4-20mA")
                    WriteConfigOutputType(0);
                else if (Data[LanguageStrings.GetString("OPTypeText", BackupCulture)] == "0-20mA (0-10V)")
                    WriteConfigOutputType(1);
                else if (Data[LanguageStrings.GetString("OPTypeText", BackupCulture)] == LanguageStrings.GetString("CompatibilityText", BackupCulture))
                    WriteConfigOutputType(2);

                // GetOPVariable already returns an int, so Convert.ToInt32 passes it through
                // unchanged.
                WriteConfigOutputVariable(Convert.ToInt32(GetOPVariable(Data[LanguageStrings.GetString("OPVarText", BackupCulture) + " 1"], BackupCulture)));
                WriteConfigOutput2Variable(Convert.ToInt32(GetOPVariable(Data[LanguageStrings.GetString("OPVarText", BackupCulture) + " 2"], BackupCulture)));
                WriteOutputHighMoisture(Convert.ToDouble(Data[LanguageStrings.GetString("HighText", BackupCulture) + " %"]));
                WriteOutputLowMoisture(Convert.ToDouble(Data[LanguageStrings.GetString("LowText", BackupCulture) + " %"]));

                //Update Progress
                RestoreSensorProgress?.Invoke(45);

                // Mirrors BackupSensor's Input1 mapping; an empty or unknown value writes nothing.
                if (Data[LanguageStrings.GetString("Input1UseText", BackupCulture)] == LanguageStrings.GetString("UnusedText", BackupCulture))
                    WriteInputUse(0);
                else if (Data[LanguageStrings.GetString("Input1UseText", BackupCulture)] == LanguageStrings.GetString("AvgHoldText", BackupCulture))
                    WriteInputUse(1);
                else if (Data[LanguageStrings.GetString("Input1UseText", BackupCulture)] == LanguageStrings.GetString("MoisTempText", BackupCulture))
                    WriteInputUse(2);

                // Rebuilds the " (" + OutputText + ")" suffix exactly as BackupSensor wrote it;
                // values 1 to 4 must match including that suffix.
                if (Data[LanguageStrings.GetString("Input2UseText", BackupCulture)] == LanguageStrings.GetString("UnusedText", BackupCulture))
                    WriteIO2Use(0);
                else if (Data[LanguageStrings.GetString("Input2UseText", BackupCulture)] == LanguageStrings.GetString("MoisTempText", BackupCulture) + " (" + LanguageStrings.GetString("OutputText", BackupCulture) + ")")
                    WriteIO2Use(1);
                else if (Data[LanguageStrings.GetString("Input2UseText", BackupCulture)] == LanguageStrings.GetString("BinEmptyText", BackupCulture) + " (" + LanguageStrings.GetString("OutputText", BackupCulture) + ")")
                    WriteIO2Use(2);
                else if (Data[LanguageStrings.GetString("Input2UseText", BackupCulture)] == LanguageStrings.GetString("DataInvalidText", BackupCulture) + " (" + LanguageStrings.GetString("OutputText", BackupCulture) + ")")
                    WriteIO2Use(3);
                else if (Data[LanguageStrings.GetString("Input2UseText", BackupCulture)] == LanguageStrings.GetString("ProbeOKText", BackupCulture) + " (" + LanguageStrings.GetString("OutputText", BackupCulture) + ")")
                    WriteIO2Use(4);

                //Update Progress
                RestoreSensorProgress?.Invoke(60);

                // Keys are MoistureText or UnscaledText plus " " plus LowText or HighText, the
                // same as in BackupSensor's averaging block.
                WriteAverageIncludeLow(Convert.ToDouble(Data[LanguageStrings.GetString("MoistureText", BackupCulture) + " " + LanguageStrings.GetString("LowText", BackupCulture)]));
                WriteAverageIncludeHigh(Convert.ToDouble(Data[LanguageStrings.GetString("MoistureText", BackupCulture) + " " + LanguageStrings.GetString("HighText", BackupCulture)]));
                WriteUnscaledIncludeLow(Convert.ToDouble(Data[LanguageStrings.GetString("UnscaledText", BackupCulture) + " " + LanguageStrings.GetString("LowText", BackupCulture)]));
                WriteUnscaledIncludeHigh(Convert.ToDouble(Data[LanguageStrings.GetString("UnscaledText", BackupCulture) + " " + LanguageStrings.GetString("HighText", BackupCulture)]));
                // Reverses BackupSensor's delay table; an empty value, written for an unknown
                // index, matches nothing and leaves the delay as it was.
                if (Data[LanguageStrings.GetString("AvgHoldText", BackupCulture) + " " + LanguageStrings.GetString("DelayText", BackupCulture)] == "0")
                    WriteAverageHoldDelay(0);
                else if (Data[LanguageStrings.GetString("AvgHoldText", BackupCulture) + " " + LanguageStrings.GetString("DelayText", BackupCulture)] == "0.5")
                    WriteAverageHoldDelay(1);
                else if (Data[LanguageStrings.GetString("AvgHoldText", BackupCulture) + " " + LanguageStrings.GetString("DelayText", BackupCulture)] == "1.0")
                    WriteAverageHoldDelay(2);
                else if (Data[LanguageStrings.GetString("AvgHoldText", BackupCulture) + " " + LanguageStrings.GetString("DelayText", BackupCulture)] == "1.5")
                    WriteAverageHoldDelay(3);
                else if (Data[LanguageStrings.GetString("AvgHoldText", BackupCulture) + " " + LanguageStrings.GetString("DelayText", BackupCulture)] == "2.0")
                    WriteAverageHoldDelay(4);
                else if (Data[LanguageStrings.GetString("AvgHoldText", BackupCulture) + " " + LanguageStrings.GetString("DelayText", BackupCulture)] == "5.0")
                    WriteAverageHoldDelay(5);

                //Update Progress
                RestoreSensorProgress?.Invoke(75);

                // Reverses the smoothing table; any other text goes to Convert.ToInt32, which
                // throws on text such as "" or "3.5" and so ends the restore with false.
                if (Data[LanguageStrings.GetString("FiltTimeText", BackupCulture)] == "0")
                    WriteSmoothTime(0);
                else if (Data[LanguageStrings.GetString("FiltTimeText", BackupCulture)] == "1.0")
                    WriteSmoothTime(1);
                else if (Data[LanguageStrings.GetString("FiltTimeText", BackupCulture)] == "2.5")
                    WriteSmoothTime(2);
                else if (Data[LanguageStrings.GetString("FiltTimeText", BackupCulture)] == "5.0")
                    WriteSmoothTime(3);
                else if (Data[LanguageStrings.GetString("FiltTimeText", BackupCulture)] == "7.5")
                    WriteSmoothTime(4);
                else if (Data[LanguageStrings.GetString("FiltTimeText", BackupCulture)] == "10.0")
                    WriteSmoothTime(5);
                else
                    WriteSmoothTime(Convert.ToInt32(Data[LanguageStrings.GetString("FiltTimeText", BackupCulture)]));

                // Only the None, Light, Medium and Heavy texts are recognised here, mapping to 0
                // to 3; any other text leaves the positive slew unchanged.
                if (Data[LanguageStrings.GetString("SlewRateText", BackupCulture) + " +"] == LanguageStrings.GetString("NoneText", BackupCulture))
                    WritePositiveSlew(0);
                else if (Data[LanguageStrings.GetString("SlewRateText", BackupCulture) + " +"] == LanguageStrings.GetString("LightText", BackupCulture))
                    WritePositiveSlew(1);
                else if (Data[LanguageStrings.GetString("SlewRateText", BackupCulture) + " +"] == LanguageStrings.GetString("MediumText", BackupCulture))
                    WritePositiveSlew(2);
                else if (Data[LanguageStrings.GetString("SlewRateText", BackupCulture) + " +"] == LanguageStrings.GetString("HeavyText", BackupCulture))
                    WritePositiveSlew(3);
                // Same four-text mapping for the negative slew.
                if (Data[LanguageStrings.GetString("SlewRateText", BackupCulture) + " -"] == LanguageStrings.GetString("NoneText", BackupCulture))
                    WriteNegativeSlew(0);
                else if (Data[LanguageStrings.GetString("SlewRateText", BackupCulture) + " -"] == LanguageStrings.GetString("LightText", BackupCulture))
                    WriteNegativeSlew(1);
                else if (Data[LanguageStrings.GetString("SlewRateText", BackupCulture) + " -"] == LanguageStrings.GetString("MediumText", BackupCulture))
                    WriteNegativeSlew(2);
                else if (Data[LanguageStrings.GetString("SlewRateText", BackupCulture) + " -"] == LanguageStrings.GetString("HeavyText", BackupCulture))
                    WriteNegativeSlew(3);

                // Maps the six DSP texts back to 0 to 5; an unmatched value leaves the DSP type
                // unchanged.
                if (Data[LanguageStrings.GetString("DSPText", BackupCulture)] == LanguageStrings.GetString("NoneText", BackupCulture))
                    WriteDSPType(0);
                else if (Data[LanguageStrings.GetString("DSPText", BackupCulture)] == LanguageStrings.GetString("VeryLightText", BackupCulture))
                    WriteDSPType(1);
                else if (Data[LanguageStrings.GetString("DSPText", BackupCulture)] == LanguageStrings.GetString("LightText", BackupCulture))
                    WriteDSPType(2);
                else if (Data[LanguageStrings.GetString("DSPText", BackupCulture)] == LanguageStrings.GetString("MediumText", BackupCulture))
                    WriteDSPType(3);
                else if (Data[LanguageStrings.GetString("DSPText", BackupCulture)] == LanguageStrings.GetString("HeavyText", BackupCulture))
                    WriteDSPType(4);
                else if (Data[LanguageStrings.GetString("DSPText", BackupCulture)] == LanguageStrings.GetString("VeryHeavyText", BackupCulture))
                    WriteDSPType(5);

                //Update Progress
                RestoreSensorProgress?.Invoke(90);

                // Of the diagnostics lines, only the electronics frequency coefficient is written
                // back here.
                WriteElectronicsFrequencyCoefficient(Convert.ToDouble(Data[LanguageStrings.GetString("ElectronicText", BackupCulture) + " " + LanguageStrings.GetString("CoeffsText", BackupCulture)]));
                // Unmatched mode text falls back to Standard through GetMeasurementMode.
                WriteUnscaledType(GetMeasurementMode(Data[LanguageStrings.GetString("MeasurementModeText", BackupCulture)], BackupCulture));
                WriteUnscaledType2(GetMeasurementMode(Data[LanguageStrings.GetString("MeasurementModeText", BackupCulture) + " 2"], BackupCulture));

                // Runs once, after every write has been issued; any earlier exception skips it.
                ActionCommitToFlash();
                #endregion

                //Final Processes
                RestoreSensorProgress?.Invoke(100);
                // Reported only when every stage above has run without an exception.
                RestoreSensorComplete?.Invoke(true);
            }
            catch
            {
                // Catches every exception type; the caller learns of failure only through this
                // callback.
                RestoreSensorComplete?.Invoke(false);
            }
        }
        #endregion
        #endregion

    }
}
