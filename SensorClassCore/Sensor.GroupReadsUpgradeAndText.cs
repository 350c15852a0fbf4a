/*
 * Part of Sensor that groups single-value reads, parses bulk data strings from the sensor into
 * typed objects, writes a firmware image from a file to the sensor's flash, and turns stored
 * numeric codes into display text. The group readers only call the individual readers in a fixed
 * order. The bulk parsers write each parsed value both to the returned object and to the matching
 * Sensor field, so the instance state matches what the caller receives. The upgrade reports
 * through the FirmwareUpdateProgress and SensorUpgradeComplete events, not a return value. The
 * static text helpers need only a code and a culture, not a Sensor instance.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Text;
using System.Threading;
using System.Resources;
using System.Globalization;
using System.Reflection;

using HydroLinkCore;

namespace SensorClassCore
{
    public partial class Sensor
    {
        #region Public Methods

        /// <summary>
        /// Calls each calibration reader in turn and returns nothing, so callers see the results
        /// only through the state those readers set. The order is arm type and arm ID, then the
        /// water and air frequency and amplitude calibrations, then an offset and two coefficients
        /// for each of the electronics, resonator and material temperatures. An exception from one
        /// reader stops the readers after it.
        /// </summary>
        public void ReadSignalCalibrationSettings()
        {
        
            ReadConfigOrbArmType();
            ReadOrbiterArmID();
            ReadFrequencyWaterCalibration();
            ReadFrequencyAirCalibration();
            ReadAmplitudeWaterCalibration();
            ReadAmplitudeAirCalibration();
            ReadElectronicsTemperatureOffset();
            ReadElectronicsFrequencyCoefficient();
            ReadElectronicsAmplitudeCoefficient();
            ReadResonatorTemperatureOffset();
            ReadResonatorFrequencyCoefficient();
            ReadResonatorAmplitudeCoefficient();
            ReadMaterialTemperatureOffset();
            ReadMaterialFrequencyCoefficient();
            ReadMaterialAmplitudeCoefficient();
        }

        /// <summary>
        /// Reads the signal processing settings in sequence: both unscaled types, smoothing time,
        /// the two slew limits, the DSP filter type, then the averaging hold delay and the high and
        /// low include limits.
        /// </summary>
        public void ReadSigProcConfiguration()
        {
            ReadUnscaledType();
            ReadUnscaledType2();
            ReadSmoothTime();
            ReadPositiveSlew();
            ReadNegativeSlew();
            ReadDSPType();
            ReadAverageHoldDelay();
            ReadAverageIncludeHigh();
            ReadAverageIncludeLow();
            ReadUnscaledIncludeHigh();
            ReadUnscaledIncludeLow();
        }

        /// <summary>
        /// UpgradeSensorFirmware calls this group in its verification loop, so any reader added
        /// here also runs on every verification pass.
        /// </summary>
        public void ReadFirmwareDetails()
        {
            ReadSensorFirmwareVersion();
            ReadFirmwareChecksum();
            // The sensor ID is read only when IsHS0102() returns true; for any other sensor the
            // stored ID is not refreshed by this group.
            if(IsHS0102())
                ReadSensorID();
            ReadCorruptCount();
            ReadFlashWrites();
        }

        /// <summary>
        /// Reads the secondary protocol settings: protocol, address, baud rate and parity, in that
        /// order.
        /// </summary>
        public void ReadModbusSettings()
        {
            ReadSecondaryProtocol();
            ReadSecondaryAddress();
            ReadSecondaryBaudRate();
            ReadSecondaryParity();
        }

        /// <summary>
        /// Reads every live value one at a time. ReadSelectedLiveData instead reads only the values
        /// selected in LiveDataRequired.
        /// </summary>
        public void ReadLiveData()
        {
            ReadRawUnscaled();
            ReadRawUnscaled2();
            ReadRawMoisture();
            ReadFilteredUnscaled();
            ReadFilteredUnscaled2();
            ReadFilteredMoisture();
            ReadAverageUnscaled();
            ReadAverageMoisture();
            ReadBRIX();
            ReadStrain();
            ReadElectronicsTemperature();
            ReadResonatorTemperature();
            ReadMaterialTemperature();
            ReadMinimumTemperature();
            ReadMaximumTemperature();
        }

        /// <summary>
        /// Delegates the selection to a new LiveData object. LiveDataRequired chooses which values
        /// are read, and FastTrend is passed through unchanged.
        /// </summary>
        public void ReadSelectedLiveData(bool FastTrend)
        {
            LiveData DataObj = new LiveData();
            DataObj.DataValues = LiveDataRequired;
            // The measurement mode is fixed at Mode.F here, whatever mode the sensor is set to.
            DataObj.UpdateSensorLiveData(this, FastTrend, Sensor.Mode.F);

            //Fire the event that updates on the client side
            if (SensorLiveDataUpdated != null)
                SensorLiveDataUpdated();
        }

        /// <summary>
        /// Returns the reply to the same command that ReadAllUnscaledData parses, without splitting
        /// or converting it.
        /// </summary>
        public string ReadAllUnscaledDataString()
        {
            return ReadSensorString(SenString.AlldataU);
        }
        
        /// <summary>
        /// Splits the reply on runs of whitespace. Tokens 0 to 14 are raw, filtered and average
        /// unscaled values for modes F, A, V, E and I, in that order. Tokens 15 to 17 are the
        /// electronics, resonator and material temperatures, and token 18 is the averaging status.
        /// For example, token 7 is the filtered value for mode V.
        /// </summary>
        public UnscaledData ReadAllUnscaledData()
        {
            string sResult = ReadSensorString(SenString.AlldataU);
            // The reply must start with a value. Leading whitespace makes Regex.Split return an
            // empty first element, which shifts every index by one.
            string[] sArrayResult = Regex.Split(sResult, @"\s+");
            UnscaledData AllUnscaledData = new UnscaledData();
            // A reply with fewer than 19 tokens returns null, and no field is changed. Tokens
            // after index 18 are ignored.
            if (sArrayResult.Length >= 19)
            {
                AllUnscaledData.RawUnscaledModeF = rawunscaledmodef = Convert.ToDouble(sArrayResult[0]);
                AllUnscaledData.FilteredUnscaledModeF = filteredunscaledmodef = Convert.ToDouble(sArrayResult[1]);
                AllUnscaledData.AverageUnscaledModeF = averageunscaledmodef = Convert.ToDouble(sArrayResult[2]);
                AllUnscaledData.RawUnscaledModeA = rawunscaledmodea = Convert.ToDouble(sArrayResult[3]);
                AllUnscaledData.FilteredUnscaledModeA = filteredunscaledmodea = Convert.ToDouble(sArrayResult[4]);
                AllUnscaledData.AverageUnscaledModeA = averageunscaledmodea = Convert.ToDouble(sArrayResult[5]);
                AllUnscaledData.RawUnscaledModeV = rawunscaledmodev = Convert.ToDouble(sArrayResult[6]);
                AllUnscaledData.FilteredUnscaledModeV = filteredunscaledmodev = Convert.ToDouble(sArrayResult[7]);
                AllUnscaledData.AverageUnscaledModeV = averageunscaledmodev = Convert.ToDouble(sArrayResult[8]);
                AllUnscaledData.RawUnscaledModeE = rawunscaledmodee = Convert.ToDouble(sArrayResult[9]);
                AllUnscaledData.FilteredUnscaledModeE = filteredunscaledmodee = Convert.ToDouble(sArrayResult[10]);
                AllUnscaledData.AverageUnscaledModeE = averageunscaledmodee = Convert.ToDouble(sArrayResult[11]);
                AllUnscaledData.RawUnscaledModeI = rawunscaledmodei = Convert.ToDouble(sArrayResult[12]);
                AllUnscaledData.FilteredUnscaledModeI = filteredunscaledmodei = Convert.ToDouble(sArrayResult[13]);
                AllUnscaledData.AverageUnscaledModeI = averageunscaledmodei = Convert.ToDouble(sArrayResult[14]);
                AllUnscaledData.ElectronicsTemperature = electemp = Convert.ToDouble(sArrayResult[15]);
                AllUnscaledData.ResonatorTemperature = restemp = Convert.ToDouble(sArrayResult[16]);
                AllUnscaledData.MaterialTemperature = mattemp = Convert.ToDouble(sArrayResult[17]);
                // The status token is parsed as an integer and kept in averagingstatus; any
                // non-zero value becomes true. For example, "1" gives true and "0" gives false.
                AllUnscaledData.AveragingStatus = Convert.ToBoolean(averagingstatus = Convert.ToInt32(sArrayResult[18]));
            }
            else
            {
                return null;
            }
            return AllUnscaledData;
        }

        /// <summary>
        /// Returns the unparsed reply to the command that ReadAllMoistureData parses.
        /// </summary>
        public string ReadAllMoistureDataString()
        {
            return ReadSensorString(SenString.AllMoisturedata);
        }
            
        /// <summary>
        /// Uses the same 19-token layout as ReadAllUnscaledData, but the first fifteen tokens are
        /// moisture values for modes F, A, V, E and I. It returns null when there are too few
        /// tokens, and it also overwrites the shared temperature and averaging status fields.
        /// </summary>
        public MoistureData ReadAllMoistureData()
        {           
            string sResult = ReadSensorString(SenString.AllMoisturedata);
            string[] sArrayResult = Regex.Split(sResult, @"\s+");
            MoistureData AllMoistureData = new MoistureData();
            if (sArrayResult.Length >= 19)
            {
                AllMoistureData.RawMoistureModeF = rawmoisturemodef = Convert.ToDouble(sArrayResult[0]);
                AllMoistureData.FilteredMoistureModeF = filteredmoisturemodef = Convert.ToDouble(sArrayResult[1]);
                AllMoistureData.AverageMoistureModeF = averagemoisturemodef = Convert.ToDouble(sArrayResult[2]);
                AllMoistureData.RawMoistureModeA = rawmoisturemodea = Convert.ToDouble(sArrayResult[3]);
                AllMoistureData.FilteredMoistureModeA = filteredmoisturemodea = Convert.ToDouble(sArrayResult[4]);
                AllMoistureData.AverageMoistureModeA = averagemoisturemodea = Convert.ToDouble(sArrayResult[5]);
                AllMoistureData.RawMoistureModeV = rawmoisturemodev = Convert.ToDouble(sArrayResult[6]);
                AllMoistureData.FilteredMoistureModeV = filteredmoisturemodev = Convert.ToDouble(sArrayResult[7]);
                AllMoistureData.AverageMoistureModeV = averagemoisturemodev = Convert.ToDouble(sArrayResult[8]);
                AllMoistureData.RawMoistureModeE = rawmoisturemodee = Convert.ToDouble(sArrayResult[9]);
                AllMoistureData.FilteredMoistureModeE = filteredmoisturemodee = Convert.ToDouble(sArrayResult[10]);
                AllMoistureData.AverageMoistureModeE = averagemoisturemodee = Convert.ToDouble(sArrayResult[11]);
                AllMoistureData.RawMoistureModeI = rawmoisturemodei = Convert.ToDouble(sArrayResult[12]);
                AllMoistureData.FilteredMoistureModeI = filteredmoisturemodei = Convert.ToDouble(sArrayResult[13]);
                AllMoistureData.AverageMoistureModeI = averagemoisturemodei = Convert.ToDouble(sArrayResult[14]);
                // electemp, restemp and mattemp are shared with the unscaled and AutoTrack
                // parsers, so the last of these calls to run decides their values.
                AllMoistureData.ElectronicsTemperature = electemp = Convert.ToDouble(sArrayResult[15]);
                AllMoistureData.ResonatorTemperature = restemp = Convert.ToDouble(sArrayResult[16]);
                AllMoistureData.MaterialTemperature = mattemp = Convert.ToDouble(sArrayResult[17]);
                AllMoistureData.AveragingStatus = Convert.ToBoolean(averagingstatus = Convert.ToInt32(sArrayResult[18]));
            }
            else
            {
                return null;
            }
            return AllMoistureData;
        }

        public string ReadAllAutoTrackDataString()
        {
            return ReadSensorString(SenString.AlldataAT);
        }

        /// <summary>
        /// Needs at least 19 tokens but reads only the first 14: a value and a deviation for each
        /// of modes F, A, V, E and I (tokens 0 to 9), then three temperatures and the AutoTrack
        /// status.
        /// </summary>
        public AutoTrackData ReadAllAutoTrackData()
        {
            string sResult = ReadSensorString(SenString.AlldataAT);
            string[] sArrayResult = Regex.Split(sResult, @"\s+");
            AutoTrackData AllAutoTrackData = new AutoTrackData();
            if (sArrayResult.Length >= 19)
            {
                AllAutoTrackData.AutoTrackValueModeF = autotrackvaluemodef = Convert.ToDouble(sArrayResult[0]);
                AllAutoTrackData.AutoTrackDeviationModeF = autotrackdeviationmodef = Convert.ToDouble(sArrayResult[1]);
                AllAutoTrackData.AutoTrackValueModeA = autotrackvaluemodea = Convert.ToDouble(sArrayResult[2]);
                AllAutoTrackData.AutoTrackDeviationModeA = autotrackdeviationmodea = Convert.ToDouble(sArrayResult[3]);
                AllAutoTrackData.AutoTrackValueModeV = autotrackvaluemodev = Convert.ToDouble(sArrayResult[4]);
                AllAutoTrackData.AutoTrackDeviationModeV = autotrackdeviationmodev = Convert.ToDouble(sArrayResult[5]);
                AllAutoTrackData.AutoTrackValueModeE = autotrackvaluemodee = Convert.ToDouble(sArrayResult[6]);
                AllAutoTrackData.AutoTrackDeviationModeE = autotrackdeviationmodee = Convert.ToDouble(sArrayResult[7]);
                AllAutoTrackData.AutoTrackValueModeI = autotrackvaluemodei = Convert.ToDouble(sArrayResult[8]);
                AllAutoTrackData.AutoTrackDeviationModeI = autotrackdeviationmodei = Convert.ToDouble(sArrayResult[9]);
                // The temperatures here are parsed with Convert.ToInt32, so a token such as "21.5"
                // throws instead of parsing. The unscaled and moisture parsers accept decimals for
                // the same fields.
                AllAutoTrackData.ElectronicsTemperature = electemp = Convert.ToInt32(sArrayResult[10]);
                AllAutoTrackData.ResonatorTemperature = restemp = Convert.ToInt32(sArrayResult[11]);
                AllAutoTrackData.MaterialTemperature = mattemp = Convert.ToInt32(sArrayResult[12]);
                // As with averaging status, any non-zero integer sets AutoTrackStatus to true.
                AllAutoTrackData.AutoTrackStatus = Convert.ToBoolean(autotrackstatus = Convert.ToInt32(sArrayResult[13]));
            }
            else
            {
                return null;
            }
            return AllAutoTrackData;
        }

        //Loop through the FileName, find the hex file version that corresponds with the current sensor version
        //Once identifies, read through the hex file until that version marker and push the following file versions
        //to the flash
        public void UpgradeSensorFirmware(object FileName)
        {
            // Every failure below ends in the catch and is reported as
            // SensorUpgradeComplete(false), not thrown. That includes a bad file name, reaching
            // the end of the file before a match, a short line, a failed flash write and a bad
            // number.
            try
            {
                // The parameter is typed object and cast here. Any argument that is not a string
                // throws InvalidCastException, which the catch reports as a failed upgrade.
                string FileToOpen = (string)FileName;
                byte[] oneByte = new byte[1];
                UTF8Encoding UTF8 = new UTF8Encoding(true);
                StreamReader SReader = new StreamReader(FileToOpen, UTF8);
                string NextString = "";
                int versionrequired = 0;
                // Scans text lines until one matches the running firmware. ReadLine returns null
                // at the end of the file, and the Substring call on it throws into the catch.
                while ((versionrequired == 0) && (NextString !="@"))
                {
                    NextString = SReader.ReadLine();
                    // A line matches when its first six characters equal the first six of
                    // FirmwareVersion. The number after the line's last '#' is the index of the
                    // image to load. For example, a matching line ending "#3" sets versionrequired
                    // to 3.
                    if (NextString.Substring(0, 6) == FirmwareVersion.Substring(0, 6))
                        versionrequired = Convert.ToInt32(NextString.Substring(NextString.LastIndexOf("#") + 1));
                }
                // The text reader is closed before the same file is opened again as raw bytes,
                // because the image is read by byte position, not by line.
                SReader.Close();
                using FileStream fs = new FileStream(FileToOpen, FileMode.Open, FileAccess.Read);
                // Images start after the first '@' byte in the file. The two bytes after it are
                // skipped before image data begins. With versionrequired at zero or below, reading
                // starts at the file's first byte.
                if (versionrequired > 0)
                {
                    //Seek first '@' then go forward two spots, then start reading in the 65538 from there
                    while (oneByte[0] != '@')
                        fs.Read(oneByte, 0, 1);
                    fs.ReadByte(); fs.ReadByte();
                }
               
                if (versionrequired > 1)
                {
                    // Each earlier image takes 65538 bytes, which is the 65536 bytes sent below
                    // plus two. For example, versionrequired 3 skips 2 × 65538 = 131076 bytes.
                    byte[] bSkipArray = new byte[(65538) * (versionrequired - 1)];
                    fs.Read(bSkipArray, 0, bSkipArray.Length);
                }
                byte[] bDataArray = new byte[128];
                string datastring = "";
                int i = 0;
                int failures = 0;
                // Sends 512 blocks of 128 bytes, 65536 bytes in all. The block index i is passed
                // to PrivateWriteFlash so the sensor can place each block.
                while (i < 512)
                {
                    datastring = "";
                    // The buffer is reused for every block and is not cleared between reads.
                    fs.Read(bDataArray, 0, 128);
                    for (int j = 0; j < bDataArray.Length; j++)
                    {
                            // Each byte becomes one char of the same code value, so the 128-byte
                            // block becomes a 128-character string.
                            datastring = datastring + Convert.ToChar(bDataArray[j]);
                    }
                    failures = 0;
                    // PrivateWriteFlash returning 0 counts as success. Any other result retries
                    // the same block, with at most three attempts in all.
                    do
                    {
                        if (PrivateWriteFlash(i, datastring) == 0)
                            break;
                        failures = failures + 1;
                    } while (failures < 3);
                    // After the third failed attempt for a block, the upgrade stops. Blocks
                    // already written are not rolled back, and the catch reports false.
                    if (failures >= 3) throw new SystemException("Upgrade Failed.  Data could not be sent");
                    i++;
                    // Progress uses integer division after i is incremented. For example, block 1
                    // reports 0, block 256 reports 50, and block 512 reports 100.
                    if (FirmwareUpdateProgress != null)
                        FirmwareUpdateProgress((i * 100) / 512);
                }
                // Called once, only after all 512 blocks have been accepted.
                this.PrivateUpdateFlash("HANG ON EVERYBODY");
                //Check Upgrade Successful by reading back the version and checksum - give up waiting after 10 attempts
                bool upgraded = false;
                int attempts = 0;
                // The sensor is polled once a second until both the version and the checksum read
                // back as something other than "-99". The loop makes at most 11 reads. Once
                // attempts reaches 10, it ends, and the upgrade is reported complete only if the
                // last reads succeeded.
                do
                {
                    this.ReadFirmwareDetails();
                    // ReadFirmwareDetails already calls ReadFirmwareChecksum, so the checksum is
                    // read twice on each pass.
                    this.ReadFirmwareChecksum();
                    if (((this.FirmwareVersion != "-99") && (this.FirmwareChecksum != "-99")) || (attempts >= 10))
                    {
                        upgraded = (this.FirmwareVersion != "-99") && (this.FirmwareChecksum != "-99");
                        break;
                    } else {
                        attempts = attempts + 1;
                        System.Threading.Thread.Sleep(1000);
                    } 
                } while (upgraded!=true);
                // The result is reported through the event only. If a handler throws here, the
                // catch calls the handlers again with false.
                if (SensorUpgradeComplete != null)
                    SensorUpgradeComplete(upgraded);
            }
            catch
            {
                // The exception is swallowed. Subscribers learn only that the upgrade failed, not
                // why.
                if (SensorUpgradeComplete != null)
                    SensorUpgradeComplete(false);
            }    
        }

        #endregion

        #region Static String representation functions
        /// <summary>
        /// Each call builds a new ResourceManager for the embedded LanguageStrings resources, then
        /// looks up the key for the given culture. Codes 0 to 4 map to the standard mode and modes
        /// A, V, E and I; any other code gives an empty string. ResourceManager.GetString returns
        /// null for a missing key.
        /// </summary>
        public static string GetMeasurementModeStringExtention(int MeasurementMode, CultureInfo RequiredCulture)
        {
            ResourceManager LocRM = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());

            String MeasurementModeText;
            switch (MeasurementMode)
            {
                case 0:
                    MeasurementModeText = LocRM.GetString("StdModeText", RequiredCulture);
                    break;
                case 1:
                    MeasurementModeText = LocRM.GetString("ModeAText", RequiredCulture);
                    break;
                case 2:
                    MeasurementModeText = LocRM.GetString("ModeVText", RequiredCulture);
                    break;
                case 3:
                    MeasurementModeText = LocRM.GetString("ModeEText", RequiredCulture);
                    break;
                case 4:
                    MeasurementModeText = LocRM.GetString("ModeIText", RequiredCulture);
                    break;
                default:
                    MeasurementModeText = "";
                    break;
            }
            return MeasurementModeText;
        }

        /// <summary>
        /// Codes 0 and 1 map to the raw and filtered averaging texts; any other code gives an empty
        /// string. GetAveragingMode maps the same codes but uses different resource keys.
        /// </summary>
        public static string GetAveragingModeStringExtention(int AveragingMode, CultureInfo RequiredCulture)
        {
            ResourceManager LocRM = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());

            String AveragingModeText;
            switch (AveragingMode)
            {
                case 0:
                    AveragingModeText = LocRM.GetString("RawText", RequiredCulture);
                    break;
                case 1:
                    AveragingModeText = LocRM.GetString("FilteredText", RequiredCulture);
                    break;
                default:
                    AveragingModeText = "";
                    break;
            }
            return AveragingModeText;
        }

        /// <summary>
        /// Maps slew rate codes 0 to 3 to none, light, medium and heavy. Any other code gives an
        /// empty string.
        /// </summary>
        public static string GetSlewRateStringExtension(int SlewRateValue, CultureInfo RequiredCulture)
        {
            ResourceManager LocRM = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());

            String SlewRateString;
            switch (SlewRateValue)
            {
                case 0:
                    SlewRateString = LocRM.GetString("NoneText", RequiredCulture);
                    break;
                case 1:
                    SlewRateString = LocRM.GetString("LightText", RequiredCulture);
                    break;
                case 2:
                    SlewRateString = LocRM.GetString("MediumText", RequiredCulture);
                    break;
                case 3:
                    SlewRateString = LocRM.GetString("HeavyText", RequiredCulture);
                    break;
                default:
                    SlewRateString = "";
                    break;
            }
            return SlewRateString;
        }

        /// <summary>
        /// Maps an output source code to its name. The default branch returns the electronics
        /// temperature text, so 15 and any other unlisted code, including negative codes, all give
        /// that text instead of an empty string.
        /// </summary>
        public static string GetOPConfigStringExtention(int OPConfigValue, CultureInfo RequiredCulture)
        {
            ResourceManager LocRM = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());

            String OPConfigValueName;
            switch (OPConfigValue) { 
                case 0:
                    OPConfigValueName = LocRM.GetString("RawMoistureText", RequiredCulture);
                    break;
                case 1:
                    OPConfigValueName = LocRM.GetString("FilteredMoistureText", RequiredCulture);
                    break;
                case 2:
                    OPConfigValueName = LocRM.GetString("AverageMoistureText", RequiredCulture);
                    break;
                case 3:
                    OPConfigValueName = LocRM.GetString("RawUnscaledText", RequiredCulture);
                    break;
                case 4:
                    OPConfigValueName = LocRM.GetString("FilteredUnscaledText", RequiredCulture);
                    break;
                case 5:
                    OPConfigValueName = LocRM.GetString("AverageUnscaledText", RequiredCulture);
                    break;
                case 6:
                    // The localized text is followed by the fixed suffix " US", which is not
                    // translated.
                    OPConfigValueName = LocRM.GetString("RemValueText", RequiredCulture) + " US";
                    break;
                case 7:
                    // Codes 7, 12, 13 and 14 return fixed English text for every culture. Codes 12
                    // and 14 return the same text.
                    OPConfigValueName = "Brix";
                    break;
                case 8:
                    OPConfigValueName = LocRM.GetString("StrainText", RequiredCulture);
                    break;
                case 9:
                    OPConfigValueName = LocRM.GetString("MaterialTempText", RequiredCulture);
                    break;
                case 10:
                    // Codes 10 and 11 reuse the texts for codes 3 and 4 with " 2" appended, which
                    // separates the second unscaled channel.
                    OPConfigValueName = LocRM.GetString("RawUnscaledText", RequiredCulture) + " 2";
                    break;
                case 11:
                    OPConfigValueName = LocRM.GetString("FilteredUnscaledText", RequiredCulture) + " 2";
                    break;
                case 12:
                    OPConfigValueName = "AutoTrack Value";
                    break;
                case 13:
                    OPConfigValueName = "AutoTrack Deviation";
                    break;
                case 14:
                    OPConfigValueName = "AutoTrack Value";
                    break;
                default:
                    OPConfigValueName = LocRM.GetString("ElectronicsTemperatureText", RequiredCulture);
                    break;
            }
            
            return OPConfigValueName;
        }

        /// <summary>
        /// Maps an output type code to its text. Codes 0 and 1 return fixed range strings that are
        /// not translated, code 2 is localized, and any other code gives an empty string.
        /// </summary>
        public static string GetOPTypeText(int ConfigOutputType, CultureInfo RequiredCulture)
        {
            ResourceManager LocRM = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());

            String OPConfigValueName;
            switch (ConfigOutputType)
            {
                case 0:
                    OPConfigValueName = "4-20mA";
                    break;
                case 1:
                    OPConfigValueName = "0-20mA (0-10V)";
                    break;
                case 2:
                    OPConfigValueName = LocRM.GetString("CompatibilityText", RequiredCulture);
                    break;
                default:
                    OPConfigValueName = "";
                    break;
            }

            return OPConfigValueName;
        }

        /// <summary>
        /// Maps codes 1 to 4 to a localized function name followed by the localized output label in
        /// brackets, for example "name (output)". Code 0 gives the unused text, and any other code
        /// gives an empty string.
        /// </summary>
        public static string GetIO2Use(int ConfigIO2Use, CultureInfo RequiredCulture)
        {
            ResourceManager LocRM = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());

            String IO2UseText;
            switch (ConfigIO2Use)
            {
                case 0:
                    IO2UseText = LocRM.GetString("UnusedText", RequiredCulture);
                    break;
                case 1:
                    IO2UseText = LocRM.GetString("MoisTempText", RequiredCulture) + " (" + LocRM.GetString("OutputText", RequiredCulture) + ")";
                    break;
                case 2:
                    IO2UseText = LocRM.GetString("BinEmptyText", RequiredCulture) + " (" + LocRM.GetString("OutputText", RequiredCulture) + ")";
                    break;
                case 3:
                    IO2UseText = LocRM.GetString("DataInvalidText", RequiredCulture) + " (" + LocRM.GetString("OutputText", RequiredCulture) + ")";
                    break;
                case 4:
                    IO2UseText = LocRM.GetString("ProbeOKText", RequiredCulture) + " (" + LocRM.GetString("OutputText", RequiredCulture) + ")";
                    break;
                default:
                    IO2UseText = "";
                    break;
            }

            return IO2UseText;
        }

        /// <summary>
        /// Maps input use codes 0 to 2 to the unused, average hold and temperature texts. Any other
        /// code gives an empty string.
        /// </summary>
        public static string GetInput1Use(int ConfigInputUse, CultureInfo RequiredCulture)
        {
            ResourceManager LocRM = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());

            String Input1UseText;
            switch (ConfigInputUse)
            {
                case 0:
                    Input1UseText = LocRM.GetString("UnusedText", RequiredCulture);
                    break;
                case 1:
                    Input1UseText = LocRM.GetString("AvgHoldText", RequiredCulture);
                    break;
                case 2:
                    Input1UseText = LocRM.GetString("MoisTempText", RequiredCulture);
                    break;
                default:
                    Input1UseText = "";
                    break;
            }

            return Input1UseText;
        }

        /// <summary>
        /// Maps the hold delay code to a fixed number string, without using the resource manager or
        /// the culture, so the decimal point is always a full stop. The steps are not even: codes 0
        /// to 4 rise by 0.5 up to "2.0", while code 5 gives "5.0".
        /// </summary>
        public static string GetAverageHoldDelay(int AverageHoldDelay, CultureInfo RequiredCulture)
        {
            ResourceManager LocRM = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());

            String AverageHoldText;
            switch (AverageHoldDelay)
            {
                case 0:
                    AverageHoldText = "0";
                    break;
                case 1:
                    AverageHoldText = "0.5";
                    break;
                case 2:
                    AverageHoldText = "1.0";
                    break;
                case 3:
                    AverageHoldText = "1.5";
                    break;
                case 4:
                    AverageHoldText = "2.0";
                    break;
                case 5:
                    AverageHoldText = "5.0";
                    break;
                default:
                    AverageHoldText = "";
                    break;
            }

            return AverageHoldText;
        }

        /// <summary>
        /// Like the hold delay, this returns fixed number strings that ignore the culture. Codes 0
        /// to 5 give 0, 1.0, 2.5, 5.0, 7.5 and 10.0.
        /// </summary>
        public static string GetSmoothingTime(int SmoothingTime, CultureInfo requiredCulture)
        {
            ResourceManager LocRM = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());
            String SmoothingTimeText;
            switch (SmoothingTime)
            {
                case 0:
                    SmoothingTimeText = "0";
                    break;
                case 1:
                    SmoothingTimeText = "1.0";
                    break;
                case 2:
                    SmoothingTimeText = "2.5";
                    break;
                case 3:
                    SmoothingTimeText = "5.0";
                    break;
                case 4:
                    SmoothingTimeText = "7.5";
                    break;
                case 5:
                    SmoothingTimeText = "10.0";
                    break;
                //Should never get this, but we want to see if we do
                default:
                    // An unknown code is returned as its own number, so 7 gives "7" instead of an
                    // empty string, which keeps an unexpected value visible.
                    SmoothingTimeText = SmoothingTime.ToString();
                    break;
            }
            return SmoothingTimeText;
        }

        /// <summary>
        /// Maps filter codes 0 to 5 to six localized levels from none to very heavy. Any other code
        /// gives an empty string. The slew rate helper uses some of the same keys for different
        /// codes.
        /// </summary>
        public static string GetDSPType(int DSPType, CultureInfo RequiredCulture)
        {
            ResourceManager LocRM = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());

            String DSPText;
            switch (DSPType)
            {
                case 0:
                    DSPText = LocRM.GetString("NoneText", RequiredCulture);
                    break;
                case 1:
                    DSPText = LocRM.GetString("VeryLightText", RequiredCulture);
                    break;
                case 2:
                    DSPText = LocRM.GetString("LightText", RequiredCulture);
                    break;
                case 3:
                    DSPText = LocRM.GetString("MediumText", RequiredCulture);
                    break;
                case 4:
                    DSPText = LocRM.GetString("HeavyText", RequiredCulture);
                    break;
                case 5:
                    DSPText = LocRM.GetString("VeryHeavyText", RequiredCulture);
                    break;
                default:
                    DSPText = "";
                    break;
            }

            return DSPText;
        }

        /// <summary>
        /// Maps calibration type codes 0 to 2 to the undefined, polynomial and exponential texts.
        /// Any other code gives an empty string.
        /// </summary>
        public static string GetCalibrationType(int CalibrationType, CultureInfo RequiredCulture)
        {
            ResourceManager LocRM = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());

            String CalibrationText;
            switch (CalibrationType)
            {
                case 0:
                    CalibrationText = LocRM.GetString("ConfigCalibrationType_Undefined", RequiredCulture);
                    break;
                case 1:
                    CalibrationText = LocRM.GetString("ConfigCalibrationType_Polynomial", RequiredCulture);
                    break;
                case 2:
                    CalibrationText = LocRM.GetString("ConfigCalibrationType_Exponential", RequiredCulture);
                    break;
                default:
                    CalibrationText = "";
                    break;
            }

            return CalibrationText;
        }

        /// <summary>
        /// Same codes as GetAveragingModeStringExtention, but it looks up the ConfigAveragingMode_
        /// keys, so the two can show different wording.
        /// </summary>
        public static string GetAveragingMode(int AveragingMode, CultureInfo RequiredCulture)
        {
            ResourceManager LocRM = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());

            String AveragingText;
            switch (AveragingMode)
            {
                case 0:
                    AveragingText = LocRM.GetString("ConfigAveragingMode_Raw", RequiredCulture);
                    break;
                case 1:
                    AveragingText = LocRM.GetString("ConfigAveragingMode_Filtered", RequiredCulture);
                    break;
                default:
                    AveragingText = "";
                    break;
            }

            return AveragingText;
        }

        /// <summary>
        /// Arm type codes are sparse: only 0, 16 and 32 to 35 have text. Any other code, such as
        /// 17, gives an empty string.
        /// </summary>
        public static string GetOrbiterArmType(int ArmType, CultureInfo RequiredCulture)
        {
            ResourceManager LocRM = new ResourceManager("SensorClassCore.Languages.LanguageStrings", Assembly.GetExecutingAssembly());

            String ArmText;
            switch (ArmType)
            {
                case 0:
                    ArmText = LocRM.GetString("ConfigOrbiterArmType_Undefined", RequiredCulture);
                    break;
                case 16:
                    ArmText = LocRM.GetString("ConfigOrbiterArmType_ORBA1", RequiredCulture);
                    break;
                case 32:
                    ArmText = LocRM.GetString("ConfigOrbiterArmType_ORBA2560", RequiredCulture);
                    break;
                case 33:
                    ArmText = LocRM.GetString("ConfigOrbiterArmType_ORBA2700", RequiredCulture);
                    break;
                case 34:
                    ArmText = LocRM.GetString("ConfigOrbiterArmType_ORBA21200", RequiredCulture);
                    break;
                case 35:
                    ArmText = LocRM.GetString("ConfigOrbiterArmType_ORBA21420", RequiredCulture);
                    break;

                default:
                    ArmText = "";
                    break;
            }

            return ArmText;
        }
        #endregion

    }
}
