using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Timers;
using System.Threading;
using HydroLinkCore;

namespace SensorClassCore
{
    public partial class Sensor
    {
      
        /// <summary>
        /// Sets Calibration Name
        /// Note setting only works if class has been instantiated with HydroLink connection (not in demo)
        /// Caution should be taken when bulk writing Calibration Names as memory is written every time ConfigCalibrationName is set
        /// </summary>: <returns>ConfigCalibrationName</returns>
        public string ConfigCalibrationName
        {
            get
            {
                return configCalibrationName;
            }
            set
            {
                // In live mode the local field is not set here, so the getter reflects the value
                // only once the write routine updates it.
                if (!demo)
                {
                    WriteConfigCalibrationName(value);
                }
                else
                    configCalibrationName = value;
            }
        }

        public string CurrentCalibrationInUse
        {
            get
            {
                return currentCalibrationInUse;
            }
            set
            {
                // A non-null value is written only if it parses as a Guid; otherwise it is
                // silently ignored. Null in live mode falls through and is stored locally without
                // any write.
                if (!demo && value != null)
                {
                    Guid parsedVal;
                    if (Guid.TryParse(value, out parsedVal))
                    {
                        WriteCurrentCalibrationInUse(Guid.Parse(value));
                    }
                }
                else
                    currentCalibrationInUse = value;
            }
        }

        /// <summary>
        /// Sets Calibration Type:
        /// 1 : Zero Point and Span
        /// 2 : Brix
        /// 3 : Brix (primary)
        /// 4 : SG
        /// 5 : SG (primary)
        /// Note setting only works if class has been instantiated with HydroLink connection (not in demo)
        /// Caution should be taken when bulk writing Calibration Types as memory is written every time ConfigCalibrationType is set
        /// </summary>
        /// <returns>ConfigCalibrationType</returns>
        public int ConfigCalibrationType
        {
            get
            {
                return configCalibrationType;
            }
            set
            {
                if (!demo)
                {
                    // The leading 0 is passed to the write routine unchanged, and type 3 is what
                    // IsBrixDefault treats as Brix for the high temperature probes.
                    WriteConfigCalibrationType(0, value);
                }
                else
                    configCalibrationType = value;
            }
        }
        /// <summary>
        /// controls extra calibration rules including SG and Refractive Index
        /// </summary>
        public int ConfigCalibrationRules
        {
            get
            {
                return configCalibrationRules;
            }
            set
            {
                if (!demo)
                {
                    WriteConfigCalibrationRules(0, value);
                }
                else
                    configCalibrationRules = value;
            }
        }
        /// <summary>
        /// Sets Alarm Mode
        /// Note setting only works if class has been instantiated with HydroLink connection (not in demo)
        /// </summary>: <returns>AlarmMode</returns>
        public string AlarmMode
        {
            get
            {
                return alarmMode;
            }
            set
            {
                
                if (!demo)
                {
                    
                    WriteAlarmMode(value);
                }
                else
                    alarmMode = value;
            }
        }
        /// <summary>
        /// Sets Include Filter
        /// Note setting only works if class has been instantiated with HydroLink connection (not in demo)
        /// </summary>: <returns>FilterInclude</returns>
        public double FilterInclude
        {
            get
            {
                return filterInclude;
            }
            set
            {
                if (!demo)
                {
                    WriteFilterInclude(value);
                }
                else
                    filterInclude = value;
            }
        }
        /// <summary>
        /// Sets Seed Point Filter
        /// Note setting only works if class has been instantiated with HydroLink connection (not in demo)
        /// </summary>: <returns>FilterSeedPoint</returns>
        public int FilterSeedPoint
        {
            get
            {
                return filterSeedPoint;
            }
            set
            {
                if (!demo)
                {
                    WriteFilterSeedPoint(value);
                }
                else
                    filterSeedPoint = value;
            }
        }
        /// <summary>
        /// Read Product Type     DEPRECATED Use ProductType
        /// Note this is set in the constructor and not read from sensor
        /// </summary>
        /// <returns> SensorType</returns>
        public int SensorType
        {
            get { return producttype; }
        }
        public int ProductType
        {
            get { return producttype; }
        }
        public int SecondaryProtocol
        {
            get
            { return secondaryProtocol; }
            set
            {
                if (!demo)
                {
                    WriteSecondaryProtocol(value);
                }
                else
                    secondaryProtocol = value;
            }
        }
        public int SecondaryBaudRate
        {
            get
            { return secondaryBaudRate; }
            set
            {
                if (!demo)
                {
                    WriteSecondaryBaudRate(value);
                }
                else
                    secondaryBaudRate = value;
            }
        }
        public int SecondaryParity
        {
            get
            { return secondaryParity; }
            set
            {
                if (!demo)
                {
                    WriteSecondaryParity(value);
                }
                else
                    secondaryParity = value;
            }
        }
        public int SecondaryAddress
        {
            get
            { return secondaryAddress; }
            set
            {
                if (!demo)
                {
                    WriteSecondaryAddress(value);
                }
                else
                    secondaryAddress = value;
            }
        }
      
        /// <summary>
        /// Read Fast Trend Raw Unscaled
        /// </summary>
        public byte[] FastTrendRawUnscaled
        { get { return fasttrendrawunscaled; } }
        public byte[] FastTrendRawUnscaled2
        { get { return fasttrendrawunscaled2; } }
        public byte[] FastTrendRawMoisture
        { get { return fasttrendrawmoisture; } }

        public byte[] FastTrendSmoothUnscaled
        { get { return fasttrendsmoothunscaled; } }
        /// <summary>
        /// The Filtered properties return the same arrays as the matching Smooth properties.
        /// </summary>
        public byte[] FastTrendFilteredUnscaled
        { get { return fasttrendsmoothunscaled; } }
        public byte[] FastTrendSmoothUnscaled2
        { get { return fasttrendsmoothunscaled2; } }
        public byte[] FastTrendFilteredUnscaled2
        { get { return fasttrendsmoothunscaled2; } }
        public byte[] FastTrendSmoothMoisture
        { get { return fasttrendsmoothmoisture; } }
        public byte[] FastTrendFilteredMoisture
        { get { return fasttrendsmoothmoisture; } }

        public byte[] FastTrendAverageUnscaled
        { get { return fasttrendaverageunscaled; } }
        public byte[] FastTrendAverageMoisture
        { get { return fasttrendaveragemoisture; } }

        /// <summary>
        /// Read Slow Trend Raw Unscaled
        /// </summary>
        public byte[] SlowTrendRawUnscaled
        { get { return slowtrendrawunscaled; } }
        public byte[] SlowTrendRawMoisture
        { get { return slowtrendrawmoisture; } }

        public byte[] SlowTrendSmoothUnscaled
        { get { return slowtrendsmoothunscaled; } }
        public byte[] SlowTrendSmoothMoisture
        { get { return slowtrendsmoothmoisture; } }

        public byte[] SlowTrendAverageUnscaled
        { get { return slowtrendaverageunscaled; } }
        public byte[] SlowTrendAverageMoisture
        { get { return slowtrendaveragemoisture; } }

        public byte[] MixerTrendRawMoisture
        { get { return mixertrendrawmoisture; } }

        public byte[] DataLog
        { get { return datalog; } }
        public byte[] DataLogExtended
        { get { return datalogextended; } }
        public byte[] DataLogDoubleExtended
        { get { return datalogdoubleextended; } }
        public byte[] DataLogMultiple
        { get { return datalogmultiple; } }
        public byte[] DataLogMultiple2
        { get { return datalogmultiple2; } }

        /// <summary>
        /// Return Calibrate Status string
        /// </summary>
        public string CalibrateStatus
        {
            get
            {
                return calibratestatus;
            }
        }

        public SensorConfig CustomConfigs {
            get{
                return customconfigs;
            }
        }

        public bool IsMultiMode
        { get{
            switch (CustomConfigs)
                {
                    case SensorConfig.HM08:
                    case SensorConfig.ETM01:
                    case SensorConfig.HMXT:
                    case SensorConfig.HMXT_FS:
                    case SensorConfig.HMXT_EX_FS:
                    case SensorConfig.HPORB3:
                    case SensorConfig.HPSE3:
                    case SensorConfig.HPBX01:
                    case SensorConfig.HPXT2:
                    case SensorConfig.HIGHTEMPPROBE:
                    case SensorConfig.HIGHTEMPMIX:
                    case SensorConfig.HMHT_FS:
                    case SensorConfig.HMHT_EX:
                    case SensorConfig.HMHT_EX_FS:
                    case SensorConfig.HPXT_EX:
                    case SensorConfig.HMXT_EX:
                    // Firmware strings containing "HS1234" or "-99" are excluded even for
                    // multi-mode configs; "-99" matches the value set when loopback fails to
                    // parse.
                    if (FirmwareVersion.Contains("HS1234") || FirmwareVersion.Contains("-99"))
                        return false;
                    return true;
                default:
                    return false;
                }
            }
        }

        /// <summary>
        /// returns true if the firmware version supports ModBus and false if not
        /// uses the version number for FIRMWARE HS0102 v1.11 to determine Modbus is supported
        /// </summary>
        public bool HasModbus
        {
            get
            {
                // Only HS0102 firmware is checked. The text after the first space is split on "v"
                // and then "." to get major.minor, e.g. "HS0102 v1.12" gives 1.12, which passes
                // the 1.11 threshold.
                if (FirmwareVersion.Contains("HS0102"))
                {
                    var split = FirmwareVersion.Split(Convert.ToChar(" "));
                    double ver = 0;

                    // Any malformed version string, such as one with no space, no "v" or no minor
                    // part, throws inside the try and ends up as false.
                    try
                    {
                        split = split[1].Split(Convert.ToChar("v"));
                        string[] vers = split[1].Split('.');
                        string dec = vers[0] + "." + vers[1];
                        // The version is parsed with "." as the decimal separator, whatever the
                        // current culture.
                        ver = Double.Parse(dec, UKDecimalSeperator);
                        if (ver >= 1.11)
                            return true;
                        else
                            return false;
                    }
                    catch
                    {
                        return false;         // cannot parse the version number so return false
                    }
                }
                else
                    return false;             // not an HS0102 so return false
            }
        }

        /// <summary>
        /// Returns TRUE for probes that have their default calibration type set as Brix
        /// </summary>
        public bool IsBrixDefault
        {
            get
            {
                switch (CustomConfigs)
                {
                    case SensorConfig.HL01:
                    case SensorConfig.HL02:
                    case SensorConfig.HT03:
                        return true;
                    case SensorConfig.HIGHTEMPPROBE:
                    case SensorConfig.HIGHTEMPMIX:
                    case SensorConfig.HMHT_FS:
                        // For these probes the answer comes from a live read, so this getter talks
                        // to the sensor, and in demo it uses the stored value.
                        ReadConfigCalibrationType ();
                        if (ConfigCalibrationType == 3)
                            return true;
                        else
                            return false;
                    default:
                        return false;
                }
            }
        }

        /// <summary>
        /// Returns TRUE for probes where only secondary calibration is available.
        /// </summary>
        public bool IsModeRestricted
        {
            get
            {
                switch (CustomConfigs)
                {
                    case SensorConfig.HMXT_FS:
                    case SensorConfig.HMXT_EX_FS:
                    case SensorConfig.HT03:
                        return true;
                    default:
                        return false; 
                }
            }
        }

        public bool IsHS0102()
        {
            switch (CustomConfigs)
            {
                case SensorConfig.HP04:
                case SensorConfig.CMP01:
                case SensorConfig.HM08:
                case SensorConfig.HMXT:
                case SensorConfig.HMXT_FS:
                case SensorConfig.HPORB3:
                case SensorConfig.HPSE3:
                case SensorConfig.HPBX01:
                case SensorConfig.HT03:
                case SensorConfig.HPXT2:
                case SensorConfig.HIGHTEMPPROBE:
                case SensorConfig.HIGHTEMPMIX:
                case SensorConfig.HMHT_EX:
                case SensorConfig.HPXT_EX:
                case SensorConfig.HMXT_EX:
                case SensorConfig.MIXXTATEX:
                case SensorConfig.MIXXT:

                    return true;
                default:
                    return false;

            }
        }
        public bool IsHS0089()
        {
            switch (CustomConfigs)
            {
                case SensorConfig.HP03:
                case SensorConfig.HM07:
                case SensorConfig.HT02:
                case SensorConfig.HPORB2:
                case SensorConfig.HL01:
                case SensorConfig.HPSE2:
                    return true;
                default:
                    return false;

            }
        }
        /// <summary>
        /// Returns true if probe has 2 analogue outputs.
        /// </summary>
        public bool Has2AnalogueOutputs
        {
            get
            {
                switch (CustomConfigs)
                {
                    case SensorConfig.HP03:
                    case SensorConfig.HM07:
                    case SensorConfig.HT01:
                    case SensorConfig.HT02:
                    case SensorConfig.HPORBPRE214:
                    case SensorConfig.HPORBPOST214:
                    case SensorConfig.HPORB2:
                    case SensorConfig.HL01:
                    case SensorConfig.HL02:
                    case SensorConfig.HP04:
                    case SensorConfig.CMP01:
                    case SensorConfig.HM08:
                    case SensorConfig.ETM01:
                    case SensorConfig.HMXT:
                    case SensorConfig.HMXT_FS:
                    case SensorConfig.HMXT_EX_FS:
                    case SensorConfig.HPORB3:
                    case SensorConfig.HPSE2:
                    case SensorConfig.HPSE3:
                    case SensorConfig.HPBX01:
                    case SensorConfig.HT03:
                    case SensorConfig.HPXT2:
                    case SensorConfig.HIGHTEMPPROBE:
                    case SensorConfig.HIGHTEMPMIX:
                    case SensorConfig.HMHT_FS:
                    case SensorConfig.HMHT_EX:
                    case SensorConfig.HMHT_EX_FS:
                    case SensorConfig.HPXT_EX:
                    case SensorConfig.HMXT_EX:
                    case SensorConfig.UNSPECIFIED:
                        return true;
                    default:
                        return false;
                }
            }
        }

        public bool IsAveraging { get; set; }

        /// <summary>
        /// Read Loop Back
        /// </summary>
        /// 
        public string LoopBack
        {
            get
            {
                return loopback;
            }
        }

        /// <summary>
        /// Read Resonator Graph
        /// </summary>
        public string ResonatorGraph
        {
            get
            {
                return resonatorgraph;
            }
        }

        /// <summary>
        /// Read Resonator Parameters
        /// </summary>
        public string ResonatorParameters
        {
            get
            {
                return resonatorparameters;
            }
        }

        /// <summary>
        /// Read Signal Parameters
        /// </summary>
        public string SignalParameters
        {
            get
            {
                return signalparameters;
            }
        }

        /// <summary>
        /// Read Min Max Temp
        /// </summary>
        public string MinMaxTemp
        {
            get
            {
                    return minmaxtemp;
            }
        }

        /// <summary>
        /// Read Hardware Status
        /// </summary>
        public string HardwareStatus
        {
            get
            {
                return hardwarestatus;
            }
        }

        /// <summary>
        /// Read Binary Parameters
        /// </summary>
        public string BinaryParameters
        {
            get
            {
                return binaryparameters;
            }
        }

     
        /// <summary>
        /// Read Hardware Diagnostic flag
        /// </summary>
        public bool HardwareDiagnostic
        {
            get
            {
                return hardwarediagnostic;
            }
        }

        public bool HardwareDiagnosticRequired { get; set; }

        /// <summary>
        /// Returns a list of which live data values are needed and have been requested.
        /// </summary>
        public List<LiveDataType> LiveDataRequired { get; set; }

        /// <summary>
        /// Read Error Text -- most recent error text state, this is updated whenever communications is established via the HydroLink interface
        /// Using this requires polling, but use of a callback in the Sensor class requires creating threads that will need to be marshalled to a UI
        /// Operation only occurs on explicit request from UI
        /// </summary>
        public string ErrorText
        {
            get
            {
                return errortext;
            }

        }

        /// <summary>
        /// return sensor's HydroLink address. used for addressing support instruments
        /// </summary>
        public int SensorAddress
        {
            get
            {
                return sensoraddress;
            }
        }


        /// <summary>
        /// Read or Write Time Out
        /// </summary>
        public uint TimeOut
        {
            get
            {
                return sensortimeout;
            }
            set
            {
                sensortimeout = value;
            }
        }

        /// <summary>
        /// Read or Write link to HydroLinkCore
        /// </summary>
        public HydroLink Communications
        {
            get
            {
                return hydrolinkcomms;
            }
            set
            {
                hydrolinkcomms = value;
                // Assigning null switches to demo mode, and a non-null link leaves demo mode.
                if (hydrolinkcomms != null)
                    demo = false;
                else
                    demo = true;
                  
            }
        }

        /// <summary>
        /// Property for getting and setting the TX channel 0 to 3
        /// </summary>
         public int TXNum
        {
            get
            {
                return txnum;
            }
            set
            {
                txnum = value; 
            }
        }


        /// <summary>
        /// Continuous Operation flag. If false, the task queue is cleared, otherwise the task thread is created or started. 
        /// This flag is held true by SendTask, which is called continually by the UI layer.
        /// Interrogates the sensor about once a second.  
        /// </summary>
        public bool Running
        {
            get
            {
                return running;
            }
            set
            {
                // In demo mode Running is always forced false, so the background worker never
                // starts.
                if (!demo)
                {
                    running = value;
                    if (running)
                    {
                        // The worker is started only if it is idle, so setting true repeatedly
                        // does not start a second run; setting false just clears the flag.
                        if (!TaskHandler.IsBusy)
                            TaskHandler.RunWorkerAsync();
                    }                    
                }
                else
                    running = false;
                
            }
        }

        public List<SensorUpdate> TaskQueue
        {
            get
            {
                return taskqueue;
            }
            set
            {
                taskqueue = value;
            }
        }

        private BackgroundWorker TaskHandler = new BackgroundWorker();
        private bool demo = false;
        private List<SensorUpdate> taskqueue = new List<SensorUpdate>();
        private bool sensorcommandsent = false;
      
        /// <summary>
        /// This is set to "." in the hardware constructors only; the demo constructor leaves it at
        /// its default.
        /// </summary>
        public System.Globalization.NumberFormatInfo UKDecimalSeperator = new System.Globalization.NumberFormatInfo();       // [+a] needed for Devices to translate "." to ","

        /// <summary>
        /// Demo Mode
        /// </summary>
        public Sensor()
        {
            // The demo constructor attaches the worker handlers, for a link assigned later, but sets
            // no address, timeout or firmware version.
            demo = true;           
            TaskHandler.DoWork += new DoWorkEventHandler(TaskHandler_DoWork);
            TaskHandler.RunWorkerCompleted += new RunWorkerCompletedEventHandler(TaskHandler_RunWorkerCompleted);
            LiveDataRequired = new List<LiveDataType>();
        }
        /// <summary>
        /// Default Address of 16
        /// </summary>
        public Sensor(HydroLink HLinkObject, string FWVersion, int ProdType)
        {
            hydrolinkcomms = HLinkObject;
            // Without an explicit address, 16 is assumed.
            sensoraddress = 16;     //default for 0089 is 16 and for 0102 is 255
            sensortimeout = 500;    //on serial comms in mSeconds?
            firmwareversion = FWVersion;
            producttype = ProdType;
            txnum = 0;      //default in constructor 
  
            UKDecimalSeperator.NumberDecimalSeparator = ".";
            // Handlers are attached once per instance; the worker is started later through
            // Running.
            TaskHandler.DoWork += new DoWorkEventHandler(TaskHandler_DoWork);
            TaskHandler.RunWorkerCompleted += new RunWorkerCompletedEventHandler(TaskHandler_RunWorkerCompleted);
            taskqueue = new List<SensorUpdate>();
            demo = false;
            // SetSensorConfig runs after the firmware version and product type are assigned,
            // because it derives the config from them.
            SetSensorConfig(firmwareversion, producttype);
            LiveDataRequired = new List<LiveDataType>();
        }
        public Sensor(HydroLink HLinkObject, int SensorAddress, string FWVersion, int ProdType)
        {
            hydrolinkcomms = HLinkObject;
            sensoraddress = SensorAddress;     
            sensortimeout = 500;    //on serial comms in mSeconds?
            firmwareversion = FWVersion;
            producttype = ProdType;
            txnum = 0;        //default in constructor

            UKDecimalSeperator.NumberDecimalSeparator = ".";
            TaskHandler.DoWork += new DoWorkEventHandler(TaskHandler_DoWork);
            TaskHandler.RunWorkerCompleted += new RunWorkerCompletedEventHandler(TaskHandler_RunWorkerCompleted);
            taskqueue = new List<SensorUpdate>();
            demo = false;
            SetSensorConfig(firmwareversion, producttype);
            LiveDataRequired = new List<LiveDataType>();
        }

        public Sensor(HydroLink HLinkObject, int SensorAddress, string FWVersion, int ProdType, uint TimeOut)
        {
            hydrolinkcomms = HLinkObject;
            sensoraddress = SensorAddress;
            sensortimeout = TimeOut;    //on serial comms in mSeconds?
            firmwareversion = FWVersion;
            producttype = ProdType;
            txnum = 0;

            UKDecimalSeperator.NumberDecimalSeparator = ".";
            TaskHandler.DoWork += new DoWorkEventHandler(TaskHandler_DoWork);
            TaskHandler.RunWorkerCompleted += new RunWorkerCompletedEventHandler(TaskHandler_RunWorkerCompleted);
            taskqueue = new List<SensorUpdate>();
            demo = false;
            SetSensorConfig(firmwareversion, producttype);
            LiveDataRequired = new List<LiveDataType>();
        }
        public Sensor(HydroLink HLinkObject, int SensorAddress, string FWVersion, int ProdType, uint TimeOut, int TXNum)
        {
            hydrolinkcomms = HLinkObject;
            sensoraddress = SensorAddress;
            sensortimeout = TimeOut;    //on serial comms in mSeconds?
            firmwareversion = FWVersion;
            producttype = ProdType;
            txnum = TXNum;

            UKDecimalSeperator.NumberDecimalSeparator = ".";
            TaskHandler.DoWork += new DoWorkEventHandler(TaskHandler_DoWork);
            TaskHandler.RunWorkerCompleted += new RunWorkerCompletedEventHandler(TaskHandler_RunWorkerCompleted);
            taskqueue = new List<SensorUpdate>();
            demo = false;
            SetSensorConfig(firmwareversion, producttype);
            LiveDataRequired = new List<LiveDataType>();
        }

         public Sensor(HydroLink HLinkObject, HydroLinkCore.HydroLink.SensorInfo Info, uint TimeOut, int TXNum)
        {
            hydrolinkcomms = HLinkObject;
            sensoraddress = Info.Address;
            sensorname = Info.Name;
            sensortimeout = TimeOut;    //on serial comms in mSeconds?
            firmwareversion = Info.FirmwareVersion;
            producttype = Info.ProductType;
            // Only this constructor takes the serial id and name from the SensorInfo instead of
            // waiting for a loopback.
            id = Info.SensorID;
            txnum = TXNum;

            UKDecimalSeperator.NumberDecimalSeparator = ".";
            TaskHandler.DoWork += new DoWorkEventHandler(TaskHandler_DoWork);
            TaskHandler.RunWorkerCompleted += new RunWorkerCompletedEventHandler(TaskHandler_RunWorkerCompleted);
            taskqueue = new List<SensorUpdate>();
            demo = false;
            SetSensorConfig(firmwareversion, producttype);
            LiveDataRequired = new List<LiveDataType>();
        }
        /// <summary>
        /// Private command to write to sensor
        /// </summary>
        /// <returns></returns>
        protected string PrivateSensor(int ParameterNumber)
        {
            try //[-a] need to try catch serial port errors in general
            {
                    // Reads always use the configured txnum channel; a failed status returns
                    // CommsError as a string and copies the link's error text.
                    HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.READ_PARAM, ParameterNumber, out data, sensortimeout);//[+a] need to pass on txnum
                if (HLStatus == HydroLink.HLSTATUS.HL_SUCCESS)
                {
                    errortext = "";
                    return data;
                }
                else
                {
                    errortext = hydrolinkcomms.ErrorText;
                    return Convert.ToString(CommsError);
                }
            }
            catch
            {
                errortext = "Parameter " + Convert.ToString(ParameterNumber) + " Read Exception";
                return Convert.ToString(CommsError);
            }
        }

        /// <summary>
        /// Private command to write to sensor
        /// </summary>
        /// <returns></returns>
        protected string PrivateSensor(int ParameterNumber, string Parameter)
        {
            try //[-a] need to try catch serial port errors in general
            {
                // Write flash (18) and parameter 19 always go out on channel 1 rather than txnum,
                // so flash writes ignore the TXNum setting.
                if (ParameterNumber == IDWriteflash || ParameterNumber == 19)     //write flash is most often sent to addr (1)  
                    HLStatus = hydrolinkcomms.SendMessage(sensoraddress, 1, HydroLink.MessageType.READ_PARAM, ParameterNumber, Parameter, out data, sensortimeout);
                else
                    HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.READ_PARAM, ParameterNumber, Parameter, out data, sensortimeout);//[+a] need to pass on txnum
                // The HPM and HPXT product types (64 and 264) are treated as success whatever
                // HLStatus says, and update flash (17) also accepts HL_DAMAGED as success.
                if ((ProductType == (int)ProductTypes.HPM || ProductType == (int)ProductTypes.HPXT) || (HLStatus == HydroLink.HLSTATUS.HL_SUCCESS) || (ParameterNumber == IDUpdateflash && HLStatus == HydroLink.HLSTATUS.HL_DAMAGED))
                {
                    // An empty reply on an accepted write is turned into "!" so callers comparing
                    // against "!" see it as acknowledged.
                    if (string.IsNullOrEmpty(data))
                        data = "!";     //edgecase - Parameter 15 write send doesn't return anything and just ACKs a send to Port1, so return as ok "!"
                    errortext = "";
                    return data;
                }
                else
                {
                    // Update flash (17) with an empty reply counts as acknowledged even when the
                    // status was a failure.
                    if (ParameterNumber == IDUpdateflash && string.IsNullOrEmpty(data))
                    {
                        data = "!";
                        errortext = "";
                        return data;
                    }
                    // Setting data here has no effect on the result, because the method still
                    // returns CommsError below.
                    if (HLStatus == HydroLink.HLSTATUS.HL_SUCCESS && string.IsNullOrEmpty(data))     //sometimes get success and no return
                        data = "!";     //edgecase - Parameter 15 write send doesn't return anything and just ACKs a send to Port1, so return as ok "!"
                    errortext = hydrolinkcomms.ErrorText;
                    return Convert.ToString(CommsError);
                }
            }
            catch
            {
                errortext = "Parameter " + Convert.ToString(ParameterNumber) + " Read Exception";
                return Convert.ToString(CommsError);
            }
        }

        /// <summary>
        /// Private default port 0 message
        /// </summary>
        /// <returns>byte[] array of data for displaying scan data etc</returns>
        protected byte[] PrivateSensorByteArray(int ParameterNumber, string Parameter)
        {
            try//[-a] need to try catch serial port errors in general
            {
                if (ParameterNumber == IDWriteflash || ParameterNumber == 19)     //write flash is most often sent to addr (1)  
                    HLStatus = hydrolinkcomms.SendMessage(sensoraddress, 1, HydroLink.MessageType.READ_PARAM, ParameterNumber, Parameter, out byteArrayData, sensortimeout);
                else
                    HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.READ_PARAM, ParameterNumber, Parameter, out byteArrayData, sensortimeout); //[+a] need to pass on txnum
                // Update flash (17) also accepts HL_DAMAGED here, matching the string variant.
                if (HLStatus == HydroLink.HLSTATUS.HL_SUCCESS || (ParameterNumber == IDUpdateflash && HLStatus == HydroLink.HLSTATUS.HL_DAMAGED))
                {
                    errortext = "";
                    return byteArrayData;
                }
                else
                {
                    errortext = hydrolinkcomms.ErrorText;
                    // Failure returns a one-byte zero array rather than null, so callers must
                    // check length or errortext to tell it from data.
                    return new byte[1];
                }
            }
            catch
            {
                errortext = "Parameter " + Convert.ToString(ParameterNumber) + " Read Exception";
                return new byte[1];
            }
        }

        /// <summary>
        /// Private Loopback command
        /// </summary>
        /// <returns></returns>
        public string PrivateLoopback()
        {
            //Please note that the default type of loop back was changed as part of the change 449 of the firmware HS0102 v1.12
            //such that send L parameter returned <serial#> <ProductID> <firmware>
            //               send 0 param returned <serial#> <name string>
            // using firmware version HS0089 v1.03 and on this code must drop this option.

            loopback = string.Copy(PrivateSensor(IDLoopback));
            // The reply is split at the first space into serial number and name; when there is no
            // space, or the space is at index 0, both become "-99".
            int i = loopback.IndexOf(" ");
            if (i > 0)
            {
                id = loopback.Substring(0, i);
                // The serial number is left-padded with zeros to 8 characters, e.g. "1234" becomes
                // "00001234".
                id = id.PadLeft(8, '0');
                sensorname = loopback.Substring(i + 1, loopback.Length - i - 1);
            }
            else
            {
                id = "-99";
                sensorname = "-99";
            }
	        // read the firmware write it back out and clear the sensor config variable, so it will read the correct confi5uration for this probe
	        firmwareversion = ReadSensorFirmwareVersion();
            SetSensorConfig(firmwareversion, producttype);
            return loopback;
        }

        public string PrivateLoopback(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return PrivateLoopback();
            }
            else
            {
                // Queued requests are only stored here; the ReturnValue stays empty until the
                // background task handler processes them.
                SensorUpdate Update;
                Update.MessageTyperequired = HydroLink.MessageType.READ_PARAM;
                Update.ReturnValue = "";
                Update.SendParameter = Sensor.Parameter.LOOPBACK;
                Update.ParamNumber = IDLoopback;
                //Add Task
                taskqueue.Add(Update);
                return "";
            }
        }

        /// <summary>
        /// Private Resonator Graph commands
        /// </summary>
        /// <returns></returns>


        public string PrivateResonatorGraph(int Type)
        {
            // Only graph types 0 to 5 are sent; anything else returns the text without touching
            // the sensor.
            if (Type >= 0 && Type < 6)
            {
                resonatorgraph = string.Copy(PrivateSensor(IDResonatorgraph, Convert.ToString(Type)));
                return resonatorgraph;
            }
            return "Invalid Graph Requested";

        }
        /// <summary>
        /// Private Resonator Parameter commands
        /// </summary>
        /// <returns></returns>
        public string PrivateResonatorParameters()
        {
            //<Type>,<f0>, etc
            //Type 0 Sizing=> freq, 1 Amp, 2 Q, 3 Phase, 4 quiesent, 5 dithered
            //Type 0 f0 resonator frequency hz
            //Type 1 peak to peak voltage
            //Type 2 Q factor, below 0.5 chip not running (broken)
            //Type 3 phase degrees ???
            resonatorparameters = string.Copy(PrivateSensor(IDResonatorparameters));
            return resonatorparameters;
        }

           public string PrivateResonatorParameters(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                 return PrivateResonatorParameters();
            }
            else
            {
                SensorUpdate Update;
                Update.MessageTyperequired = HydroLink.MessageType.READ_PARAM;
                Update.ReturnValue = "";
                Update.SendParameter = Sensor.Parameter.RESONATORPARAMETERS;
                Update.ParamNumber = IDResonatorparameters;
                //Add Task
                taskqueue.Add(Update);
                return "";
            }
        }

           public string PrivateSignalParameters()
           {
               //<newtracking><,><Edge count><,><start index><,><width><
               //new tracking flag - if 0 will mean data obtained in old fashioned way.
               //firmware should be able to tell how many edges were detected,
               //where the start of the true part of the signal is,
               // and how many samples were used to create the parameters.  Start index will start at 0

               signalparameters = string.Copy(PrivateSensor(IDSignalParameters));
               return signalparameters;
           }

           public string PrivateSignalParameters(bool AddToQueue)
           {
               if (!AddToQueue)
               {
                   return PrivateSignalParameters();
               }
               else
               {
                   SensorUpdate Update;
                   Update.MessageTyperequired = HydroLink.MessageType.READ_PARAM;
                   Update.ReturnValue = "";
                   Update.SendParameter = Sensor.Parameter.SIGNALPARAMETERS;
                   Update.ParamNumber = IDSignalParameters;
                   //Add Task
                   taskqueue.Add(Update);
                   return "";
               }
           }

        /// <summary>
        /// Private Min Max Temp commands
        /// </summary>
        /// <returns></returns>
        public HS_STATUS PrivateResetMinMaxTemp()
        {
            //reset
            if (string.Compare(PrivateSensor(IDResetMinmaxTemp), "!") == 0)
                return HS_STATUS.HS_SUCCESS;
            else
                return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS PrivateResetMinMaxTemp(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                //Send Task
                return PrivateResetMinMaxTemp();
            }
            else
            {
                //fill in task
                SensorUpdate Update;
                Update.MessageTyperequired = HydroLink.MessageType.READ_PARAM;
                Update.ReturnValue = "";
                Update.SendParameter = Sensor.Parameter.RESETMINMAXTEMP;
                Update.ParamNumber = IDResetMinmaxTemp;
                
                //Add Task
                taskqueue.Add(Update);
                return HS_STATUS.HS_SUCCESS;
            }
        }
        public string PrivateReadMinMaxTemp()
        {
            // "<mintemp> <maxtemp>
            minmaxtemp = string.Copy(PrivateSensor(IDReadMinmaxTemp));
            // The reply is "<mintemp> <maxtemp>", possibly with extra spaces, so the first
            // non-empty token after the first is taken as max.
            string[] tok = minmaxtemp.Split(Convert.ToChar(@" "));
            if (tok.Length >= 2) //>=2 accounts for end spaces that stAEL01 adds
            {
                // The "." decimal separator is fixed so parsing does not depend on the device
                // culture; a non-numeric token throws here.
                mintemp = Convert.ToDouble(tok[0], UKDecimalSeperator);
                for (int i = 1; i < tok.Length; i++)
                {
                    if (!string.IsNullOrEmpty(tok[i]))
                    {
                        maxtemp = Convert.ToDouble(tok[i], UKDecimalSeperator);
                        break;
                    }
                }
            }
            else
            {
                // A reply with fewer than two tokens, such as a CommsError string, sets both
                // temperatures to CommsError.
                mintemp = CommsError;
                maxtemp = CommsError;
            }
            return minmaxtemp;
        }
        public string PrivateReadMinMaxTemp(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return PrivateReadMinMaxTemp();
            }
            else
            {
                SensorUpdate Update;
                Update.MessageTyperequired = HydroLink.MessageType.READ_PARAM;
                Update.ReturnValue = "";
                Update.SendParameter = Sensor.Parameter.MINMAXTEMP;
                Update.ParamNumber = IDReadMinmaxTemp;
                //Add Task
                taskqueue.Add(Update);
                return "";
            }
        }

        /// <summary>
        /// Private Hardware commands
        /// </summary>
        /// <returns></returns>
        public string PrivateReadHardwareStatus()
        {
            hardwarestatus = string.Copy(PrivateSensor(IDReadHardwarestatus));
            return hardwarestatus;
        }

        public string PrivateReadHardwareStatus(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return PrivateReadHardwareStatus();
            }
            else
            {
                SensorUpdate Update;
                Update.MessageTyperequired = HydroLink.MessageType.READ_PARAM;
                Update.ReturnValue = "";
                Update.SendParameter = Sensor.Parameter.HARDWARESTATUS;
                Update.ParamNumber = IDReadHardwarestatus;
                //Add Task
                taskqueue.Add(Update);
                return "";
            }
        }

        private void SetHardwareDiagnosticFalse(Object EventState)
        {
            hardwarediagnostic = false;
        }

        public HS_STATUS PrivateHardwareDiagnostic()
        {
            //Diagnostic start and stop can be done all in the send method
            if (string.Compare(PrivateSensor(IDHardwarediagnostic), "!") == 0)
            {
                // DAC and digital outputs are zeroed only when a diagnostic session starts, not on
                // each repeat.
                if (!hardwarediagnostic)
                    InitializeHardwareDiagnostic();
                
                hardwarediagnostic = true;
                // Each successful call restarts a 4 second timer that clears the diagnostic flag,
                // so the flag stays true only while calls keep arriving within 4 seconds.
                TimerCallback tc = new TimerCallback(SetHardwareDiagnosticFalse);
		        // The previous timer is disposed first so that no older timer clears the flag
		        // early.
		        if (hardwareDiagnosticTimer != null)
			        hardwareDiagnosticTimer.Dispose();
                hardwareDiagnosticTimer = new System.Threading.Timer(tc, null, 4000, 4000);
                return HS_STATUS.HS_SUCCESS;
            }
            else
            {
                hardwarediagnostic = false; 
                return HS_STATUS.HS_FAIL;
            }
        }

        /// <summary>
        /// This sends the same diagnostic command but leaves the flag, timer and outputs alone.
        /// </summary>
        public HS_STATUS SetHardwareDiagnosticNoTimer()
        {
            //Diagnostic start and stop can be done all in the send method
            if (string.Compare(PrivateSensor(IDHardwarediagnostic), "!") == 0)
            {
                return HS_STATUS.HS_SUCCESS;
            }
            else
            {
               return HS_STATUS.HS_FAIL;
            }
        }

        public HS_STATUS PrivateHardwareDiagnostic(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return PrivateHardwareDiagnostic();
            }
            else
            {
                SensorUpdate Update;
                Update.MessageTyperequired = HydroLink.MessageType.READ_PARAM;
                Update.ReturnValue = "";
                Update.SendParameter = Sensor.Parameter.HARDWAREDIAGNOSTIC;
                Update.ParamNumber = IDHardwarediagnostic;
                //Add Task
                taskqueue.Add(Update);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        public void InitializeHardwareDiagnostic()
        {
            WriteDACLoop1(0);
            WriteDACLoop2(0);
            WriteDACVCO(0);
            WriteDACAttenuator(0);
            WriteDigitalIO2(0);
        
        }

        /// <summary>
        /// Private Set Station command
        /// </summary>
        /// <param name="ProbeID">string representation of the probe serial number</param>
        /// <param name="NewAddress">requested new address</param>
        /// <param name="NewName">requested new station name</param>
        /// <returns>HS_STATUS.HS_SUCCESS or HS_STATUS.HS_FAIL</returns>
        public HS_STATUS PrivateSetStation(string ProbeID, int NewAddress, string NewName)
        {
            string StationString;
            // Addresses below 10 are zero-padded to two digits, e.g. 7 becomes "07", so the
            // station string keeps fixed columns.
            if (NewAddress < 10)
            {
                StationString = ProbeID + "  0" + Convert.ToString(NewAddress) + "   " + NewName;
            }
            else
            {
                StationString = ProbeID + "  " + Convert.ToString(NewAddress) + "   " + NewName;
            }
            // send command to station to change name and address
            if (string.Compare(PrivateSensor(IDWriteStationidAndName, StationString), "!") == 0)
            {
                // lets just set the address variable here as it is set on start up from the sensor anyway
                sensoraddress = NewAddress;
                sensorname = NewName;
                return HS_STATUS.HS_SUCCESS;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS PrivateStoreFactoryConfiguration(string ProbeID)
        {
            if (string.Compare(PrivateSensor(IDStoreFactoryConfiguration, ProbeID), "!") == 0)
                return HS_STATUS.HS_SUCCESS;
            else
                return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS PrivateRestoreFactoryConfiguration(string ProbeID)
        {
            if (string.Compare(PrivateSensor(IDRestoreFactoryConfiguration, ProbeID), "!") == 0)
                return HS_STATUS.HS_SUCCESS;
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Private Firmware Update Commands
        /// </summary>
        /// <returns></returns>
        public HS_STATUS PrivateWriteFlash(int page, string data)
        {
            // Page is sent as five digits, e.g. 42 becomes "00042"; unlike other commands, flash
            // writes succeed on a reply of "0", not "!".
            if (string.Compare(PrivateSensor(IDWriteflash, page.ToString("D5") + "," + data), "0") == 0)
                return HS_STATUS.HS_SUCCESS;
            
            return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS PrivateWriteFlash(int page, string data, bool AddToQueue)
        {
            //[-a] this prototype is suspect as it seems to be sitting in the queue waiting for another send message to go out? 
            if (!AddToQueue)
            {
                return PrivateWriteFlash(page,data);
            }
            else
            {
                SensorUpdate Update;
                
                Update.MessageTyperequired = HydroLink.MessageType.READ_PARAM;
                // For queued flash writes, ReturnValue carries the page and data payload rather
                // than a reply.
                Update.ReturnValue = page.ToString("D5") + "," + data;
                Update.SendParameter = Sensor.Parameter.WRITEFLASH;
                Update.ParamNumber = IDWriteflash;
                //Add Task
                taskqueue.Add(Update);
                return HS_STATUS.HS_SUCCESS;
            }
        }


        /// <summary>
        /// Private Update Flash Command  [-a] will not return HS_DAMAGED when a CRC error is returned, but parameter read of status should still inform user
        /// </summary>
        /// <returns></returns>   
        public HS_STATUS PrivateUpdateFlash(string SecurityString)
        {
            if (string.Compare(PrivateSensor(IDUpdateflash, SecurityString), "!") == 0)
            {
                // Firmware details and checksum are re-read after a successful update because both
                // change with new firmware.
                ReadFirmwareDetails();  //this value updates with a FW update
                ReadFirmwareChecksum();
                return HS_STATUS.HS_SUCCESS;
            }
           else return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Private Binary Parameters Command
        /// </summary>
        /// <returns></returns>
         public string PrivateBinaryParameters()
         {
             binaryparameters = string.Copy(PrivateSensor(IDBinaryparameters));
             return binaryparameters;
             
         }

        public string PrivateBinaryParameters(bool AddToQueue)
         {
             if (!AddToQueue)
             {
                 return PrivateBinaryParameters();
             }
             else
             {
                 SensorUpdate Update;
                 Update.MessageTyperequired = HydroLink.MessageType.READ_PARAM;
                 Update.ReturnValue = "";
                 Update.SendParameter = Sensor.Parameter.BINARYPARAMETERS;
                 Update.ParamNumber = IDBinaryparameters;
                 //Add Task
                 taskqueue.Add(Update);
                 return "";
             }
         }

         /// <summary>
         /// Private Set Password
         /// </summary>
         /// <returns></returns>
         public string PrivateSetPassword(string Password)
         {
             // The password goes out as the raw parameter string and the sensor's reply is
             // returned as is, or CommsError on failure.
             return PrivateSensor(IDSetPassword, Password);
         }
    }
}
