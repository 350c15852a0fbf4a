/*
 * Keeps a local copy of one sensor's calibration, configuration and live readings in private
 * fields, and exposes them through properties. Getters return only the stored fields and never
 * contact the device. Outside demo mode, setters pass the new value to a matching Write method,
 * often after a range check that drops bad input without error. In demo mode they store the value
 * directly, skipping those checks. Several calibration and output setters also branch on
 * IsHS0102(), IsMultiMode or IsModeRestricted to choose a per-mode write, a mode-less write or a
 * local store. Read-only properties are only as current as the last assignment to their fields.
 */
using System;
using HydroLinkCore;
using System.Threading;

/*
 * Class to define a Sensor Object
 */ 

namespace SensorClassCore
{
    public partial class Sensor
    {
        const double CommsError = -99;
        /// <summary>
        /// Public field rather than a property, so any caller can read or overwrite it directly,
        /// with no demo branch and no write call in between.
        /// </summary>
        public HydroLink.HLSTATUS HLStatus;
        string data;        
        byte[] byteArrayData; //byteArray to hold HydroLink Data.             
        /// <summary>
        /// Backing field for CalibrationCoefficientA. Its getter returns this value as stored. Its
        /// setter assigns the field only in demo mode; outside demo mode the value goes to the
        /// device and this field is left as it was.
        /// </summary>
        double calibcoeffAMode;        
        double calibcoeffBMode;        
        double calibcoeffCMode;        
        double calibssd;
        double calibcoeffAModeF;
        double calibcoeffBModeF;
        double calibcoeffCModeF;
        double calibcoeffAModeA;
        double calibcoeffBModeA;
        double calibcoeffCModeA;
        double calibcoeffAModeV;
        double calibcoeffBModeV;
        double calibcoeffCModeV;
        double calibcoeffAModeE;
        double calibcoeffBModeE;
        double calibcoeffCModeE;
        double calibcoeffAModeI;
        double calibcoeffBModeI;
        double calibcoeffCModeI;
        /// <summary>
        /// The four BRIX coefficients, A through D, are read by BrixCoeffA to BrixCoeffD. Their
        /// setters assign them only in demo mode.
        /// </summary>
        double brixcoeffA;        
        double brixcoeffB;        
        double brixcoeffC;        
        double brixcoeffD;        
        /// <summary>
        /// ConfigOutputType keeps this in 0-2 on the device path, but the demo path stores any
        /// integer, so code reading the field should not assume that range holds.
        /// </summary>
        int configoutputtype;
        int outputvariable;
        /// <summary>
        /// Mode index used when output 1 is written in multi-mode or mode-restricted operation. It
        /// can hold a negative number when set while neither flag is true, and ConfigOutputVariable
        /// then reads such a value as mode 0.
        /// </summary>
        int configOutput1VariableMode;
        int output2variable;
        /// <summary>
        /// Mode index for output 2. ConfigOutput2Variable reads a negative value here as mode 0,
        /// but ConfigOutput2VariableMode's own setter casts whatever it receives.
        /// </summary>
        int configOutput2VariableMode;
        /// <summary>
        /// Low and high ends of the moisture output span. Their setters write each end unchecked
        /// and never compare one with the other.
        /// </summary>
        double outputlowmoisture;
        double outputhighmoisture;        
        /// <summary>
        /// The device path restricts inputuse to 0-5 and io2use to 0-8; in demo mode either may
        /// hold any integer.
        /// </summary>
        int inputuse;        
        int io2use;        
        /// <summary>
        /// Air and water reference values for frequency and amplitude. Their setters send only
        /// strictly positive values, so 0 or a negative number never reaches a write call, although
        /// demo mode stores either.
        /// </summary>
        double frequencywatercal;        
        double frequencyaircal;        
        double amplitudewatercal;        
        double amplitudeaircal;        
        string sensorname;
        double mintemp;
        double maxtemp;
        double electempoffset;
        double restempoffset;
        double materialtempoffset;
        double elecfreqcoeff;
        double resfreqcoeff;
        double matfreqcoeff;
        double elecampcoeff;
        double resampcoeff;
        double matampcoeff;
        /// <summary>
        /// The device path keeps this in 0-7; 8 or more is dropped before any write.
        /// </summary>
        int avholddelay;
        /// <summary>
        /// Only negative values are filtered before writing, so any non-negative integer may be
        /// sent, whether or not it is one of the listed smoothing times.
        /// </summary>
        int smoothtime;
        string mixermask; //on mixer hardware, port on which to data log and slew from
        /// <summary>
        /// slewpos and slewneg are each limited to 0-50 inclusive on the device path and checked
        /// independently of each other.
        /// </summary>
        int slewpos;
        int slewneg;
        double autotracktime;
        double autotrackdeviationthreshold;
        double averageincludelow;
        double averageincludehigh;
        double unscaledincludelow;
        double unscaledincludehigh;
        int configaveragingmode;
        /// <summary>
        /// Backing fields for write-only DAC properties. Values 0-4095 pass the device check, these
        /// fields are assigned only in demo mode, and the properties offer no getter to read them
        /// back.
        /// </summary>
        int dacvco;
        int dacloop1;
        int dacloop2;
        int dacattenuator;
        /// <summary>
        /// digitalinput is exposed read-only, while digitalio2 accepts only 0 or 1 on the device
        /// path.
        /// </summary>
        int digitalinput;
        int digitalio2;
        /// <summary>
        /// Identity and health counters exposed through read-only properties, so callers cannot
        /// change them through this type's public members.
        /// </summary>
        string id;        
        int flashwrites;        
        int corruptcount;        
        int unscaledtype;        
        double rawunscaled2;        
        double filteredunscaled2;
        int unscaledtype2;
        string firmwareversion;        
        string firmwarechecksum;        
        double rawmoisture;
        double rawmoisturemodef;
        double rawmoisturemodea;
        double rawmoisturemodev;
        double rawmoisturemodee;
        double rawmoisturemodei;

        double filteredmoisture;
        double filteredmoisturemodef;

        double filteredmoisturemodea;
        double filteredmoisturemodev;
        double filteredmoisturemodee;
        double filteredmoisturemodei;

        double averagemoisture;
        double averagemoisturemodef;
        double averagemoisturemodea;
        double averagemoisturemodev;
        double averagemoisturemodee;
        double averagemoisturemodei;

        double rawunscaled;
        double rawunscaledmodef;
        double rawunscaledmodea;
        double rawunscaledmodev;
        double rawunscaledmodee;
        double rawunscaledmodei;

        double filteredunscaled;
        double filteredunscaledmodef;
        double filteredunscaledmodea;
        double filteredunscaledmodev;
        double filteredunscaledmodee;
        double filteredunscaledmodei;

        double averageunscaled;
        double averageunscaledmodef;
        double averageunscaledmodea;
        double averageunscaledmodev;
        double averageunscaledmodee;
        double averageunscaledmodei;

        double brix;        
        double strain;
        /// <summary>
        /// Set through ConfigOrbArmType, which passes any integer on without a range check on
        /// either path.
        /// </summary>
        int configorbarmtype;
        /// <summary>
        /// Exposed by the read-only OrbiterArmId; no setter in this type assigns it.
        /// </summary>
        string orbiterArmID;
        /*
        Sensor Strain values.
        0  Not Configured
        1  1 Arm Standard
        2  2 Arm Push
        3  2 Arm Pull
        4  3 Arm Low Resolution
        5  1 Arm Low Resolution
        6  2 Arm Low Resolution
        7  3 Arm Low Resolution Pull
        */
        double electemp;        
        double restemp;              
        double mattemp;
        int averagingstatus;
        int runtime;
        string sensorstatus;
        double remoteloop;
        int autotrackstatus;
        double autotrackvalue;
        double autotrackvaluemodef;
        double autotrackvaluemodea;
        double autotrackvaluemodev;
        double autotrackvaluemodee;
        double autotrackvaluemodei;

        double autotrackdeviation;
        double autotrackdeviationmodef;
        double autotrackdeviationmodea;
        double autotrackdeviationmodev;
        double autotrackdeviationmodee;
        double autotrackdeviationmodei;

        string logdata;        
        /// <summary>
        /// The device path accepts 0 through 5 via Dsptype; demo mode stores any integer.
        /// </summary>
        int dsptype;
        int producttype;    //1 for hand held, 2 for permanent install
        /// <summary>
        /// Held only locally: its property neither checks demo mode nor calls a write method.
        /// </summary>
        int confighydrolabmeasurementtime;

        /// <summary>
        /// Material temperature alarm limits. Their setters pass values on with no range check and
        /// no comparison between low and high.
        /// </summary>
        double configMaterialTempLowAlarm;
        double configMaterialTempHighAlarm;
        string configCalibrationName;
        string currentCalibrationInUse;
        int configCalibrationType;
        int configCalibrationRules;
        string alarmMode;
        int secondaryProtocol;
        int secondaryBaudRate;
        int secondaryParity;
        int secondaryAddress;

        double filterInclude;
        int filterSeedPoint;

        byte[] fasttrendrawunscaled;
        byte[] fasttrendrawmoisture;

        byte[] fasttrendsmoothunscaled;
        byte[] fasttrendsmoothmoisture;

        byte[] fasttrendaverageunscaled;
        byte[] fasttrendaveragemoisture;

        byte[] slowtrendrawunscaled;
        byte[] slowtrendrawmoisture;

        byte[] slowtrendsmoothunscaled;
        byte[] slowtrendsmoothmoisture;

        byte[] slowtrendaverageunscaled;
        byte[] slowtrendaveragemoisture;

        byte[] mixertrendrawmoisture;

        byte[] fasttrendrawunscaled2;
        byte[] fasttrendsmoothunscaled2;

        byte[] datalog;
        byte[] datalogextended;
        byte[] datalogdoubleextended;

        byte[] datalogmultiple;
        byte[] datalogmultiple2;

        string calibratestatus;
        string loopback;
        string resonatorgraph;

        string resonatorparameters;

        string signalparameters;

        string minmaxtemp;

        string hardwarestatus;

        string binaryparameters; //HS firmware version 1.0B Prelim

        /*
         * Variable to determine whether the hardware diagnostic command is enabled.
         */
        bool hardwarediagnostic; //HS firmware version 1.0B version 2
        
        /*
         * Struct to hold all of the readable sensor configurations.
         * 
         */
        
        SensorConfig customconfigs;

        SensorUpdate SensorValueUpdated;

        string errortext;

        /// <summary>
        /// Public events callers can subscribe to; none of the property accessors in this type
        /// raises them.
        /// </summary>
        public event RestoreSensorProgressDelegate RestoreSensorProgress;
        public event RestoreSensorCompleteDelegate RestoreSensorComplete;
        public event TaskFinished ThisTaskFinished;
        public event AirWaterCalWrite AirWaterCalWritten;
        public event SensorUpgradeCompleteDelegate SensorUpgradeComplete;
        public event SensorFirmwareUpdateDelegate FirmwareUpdateProgress;
        public event LiveDataUpdated SensorLiveDataUpdated;

        /// <summary>
        /// Un-suffixed coefficient A, with the mode-specific variants following. Reading only
        /// returns calibcoeffAMode and never contacts the device.
        /// </summary>
        public double CalibrationCoefficientA
        {
            get
            {
                //Calibration Coefficient A retrieved in last read GetData()                
                return calibcoeffAMode;                
            }
            // Outside demo mode the value goes to WriteCalibrationCoefficientA with no range
            // check, and this setter leaves calibcoeffAMode untouched. The getter therefore
            // changes only once the field is stored by some other path.
            set
            {
                if (!demo)
                    WriteCalibrationCoefficientA(value);
                else
                    calibcoeffAMode = value;
            }
        }

        /// <summary>
        /// Mode F has a looser gate than the other modes: only IsHS0102() must hold, not
        /// IsMultiMode, before the write with index 0 and Mode.F.
        /// </summary>
        public double CalibrationCoefficientAmodeF
        {
            get { return calibcoeffAModeF; }
            // Outside demo mode with IsHS0102() false, nothing is sent and the value lands only in
            // calibcoeffAModeF. The property alone cannot tell a caller whether the device was
            // updated.
            set
            {
                if (!demo)
                    if (IsHS0102())
                        WriteCalibrationCoefficientA(value, 0, Mode.F);
                    else
                        calibcoeffAModeF = value;
                else
                    calibcoeffAModeF = value;
            }
        }

        /// <summary>
        /// Writes with Mode.A only when IsHS0102() and IsMultiMode are both true. For example,
        /// IsHS0102() true with IsMultiMode false falls through to the local store, as demo mode
        /// does.
        /// </summary>
        public double CalibrationCoefficientAmodeA
        {
            get { return calibcoeffAModeA; }
            set
            {
                // The nested if binds to the inner else, so the outer else belongs to the demo
                // check; both else branches assign the same field.
                if (!demo)
                    if (IsHS0102() && IsMultiMode)
                        WriteCalibrationCoefficientA(value, 0, Mode.A);
                    else
                        calibcoeffAModeA = value;
                else
                    calibcoeffAModeA = value;
            }
        }

        /// <summary>
        /// Same two-condition gate as mode A, with Mode.V passed to the write and calibcoeffAModeV
        /// as the local fallback.
        /// </summary>
        public double CalibrationCoefficientAmodeV
        {
            get { return calibcoeffAModeV; }
            set
            {
                if (!demo)
                    if (IsHS0102() && IsMultiMode)
                        WriteCalibrationCoefficientA(value, 0, Mode.V);
                    else
                        calibcoeffAModeV = value;
                else
                    calibcoeffAModeV = value;
            }
        }

        /// <summary>
        /// Mode E uses the same gate; only the Mode argument and the fallback field differ.
        /// </summary>
        public double CalibrationCoefficientAmodeE
        {
            get { return calibcoeffAModeE; }
            set
            {
                if (!demo)
                    if (IsHS0102() && IsMultiMode)
                        WriteCalibrationCoefficientA(value, 0, Mode.E);
                    else
                        calibcoeffAModeE = value;
                else
                    calibcoeffAModeE = value;
            }
        }

        public double CalibrationCoefficientAmodeI
        {
            get { return calibcoeffAModeI; }
            set
            {
                if (!demo)
                    if (IsHS0102() && IsMultiMode)
                        WriteCalibrationCoefficientA(value, 0, Mode.I);
                    else
                        calibcoeffAModeI = value;
                else
                    calibcoeffAModeI = value;
            }
        }

        /// <summary>
        /// Coefficient B mirrors A: the getter returns calibcoeffBMode, and outside demo mode the
        /// setter calls WriteCalibrationCoefficientB without assigning the field.
        /// </summary>
        public double CalibrationCoefficientB
        {
            get
            {
                //Calibration Coefficient B retrieved in last read GetData()                
                return calibcoeffBMode;                
            }
            set
            {
                // No range check on either path, so any double, including zero or a negative
                // value, is written or stored.
                if (!demo)
                    WriteCalibrationCoefficientB(value);
                else
                    calibcoeffBMode = value;
            }
        }

        /// <summary>
        /// As with coefficient A, mode F of coefficient B needs only IsHS0102(); the other B modes
        /// also need IsMultiMode.
        /// </summary>
        public double CalibrationCoefficientBmodeF
        {
            get { return calibcoeffBModeF; }
            set
            {
                if (!demo)
                    if (IsHS0102())
                        WriteCalibrationCoefficientB(value, 0, Mode.F);
                    else
                        calibcoeffBModeF = value;
                else
                    calibcoeffBModeF = value;
            }
        }

        /// <summary>
        /// Writes with index 0 and Mode.A when both checks pass; otherwise the value is stored in
        /// calibcoeffBModeA with no device call.
        /// </summary>
        public double CalibrationCoefficientBmodeA
        {
            get { return calibcoeffBModeA; }
            set
            {
                if (!demo)
                    if (IsHS0102() && IsMultiMode)
                        WriteCalibrationCoefficientB(value, 0, Mode.A);
                    else
                        calibcoeffBModeA = value;
                else
                    calibcoeffBModeA = value;
            }
        }

        /// <summary>
        /// Mode V of coefficient B, with the same gate and local fallback as mode A.
        /// </summary>
        public double CalibrationCoefficientBmodeV
        {
            get { return calibcoeffBModeV; }
            set
            {
                if (!demo)
                    if (IsHS0102() && IsMultiMode)
                        WriteCalibrationCoefficientB(value, 0, Mode.V);
                    else
                        calibcoeffBModeV = value;
                else
                    calibcoeffBModeV = value;
            }
        }

        /// <summary>
        /// Mode E of coefficient B; a single-mode device keeps the value in calibcoeffBModeE
        /// without writing.
        /// </summary>
        public double CalibrationCoefficientBmodeE
        {
            get { return calibcoeffBModeE; }
            set
            {
                if (!demo)
                    if (IsHS0102() && IsMultiMode)
                        WriteCalibrationCoefficientB(value, 0, Mode.E);
                    else
                        calibcoeffBModeE = value;
                else
                    calibcoeffBModeE = value;
            }
        }

        public double CalibrationCoefficientBmodeI
        {
            get { return calibcoeffBModeI; }
            set
            {
                if (!demo)
                    if (IsHS0102() && IsMultiMode)
                        WriteCalibrationCoefficientB(value, 0, Mode.I);
                    else
                        calibcoeffBModeI = value;
                else
                    calibcoeffBModeI = value;
            }
        }

        /// <summary>
        /// Coefficient C mirrors A and B: the getter returns calibcoeffCMode, and the non-demo
        /// setter writes without touching the field.
        /// </summary>
        public double CalibrationCoefficientC
        {
            get
            {
                //Calibration Coefficient C retrieved in last read GetData()                
                return calibcoeffCMode;                
            }
            set
            {
                if (!demo)
                    WriteCalibrationCoefficientC(value);
                else
                    calibcoeffCMode = value;
            }
        }

        /// <summary>
        /// Mode F of coefficient C needs only IsHS0102(), so it writes on a single-mode HS0102
        /// device where the other C modes would not.
        /// </summary>
        public double CalibrationCoefficientCmodeF
        {
            get { return calibcoeffCModeF; }
            set
            {
                if (!demo)
                    if (IsHS0102())
                        WriteCalibrationCoefficientC(value, 0, Mode.F);
                    else
                        calibcoeffCModeF = value;
                else
                    calibcoeffCModeF = value;
            }
        }

        /// <summary>
        /// Mode A of coefficient C needs both IsHS0102() and IsMultiMode before the write with
        /// index 0.
        /// </summary>
        public double CalibrationCoefficientCmodeA
        {
            get { return calibcoeffCModeA; }
            set
            {
                if (!demo)
                    if (IsHS0102() && IsMultiMode)
                        WriteCalibrationCoefficientC(value, 0, Mode.A);
                    else
                        calibcoeffCModeA = value;
                else
                    calibcoeffCModeA = value;
            }
        }

        /// <summary>
        /// Mode V of coefficient C, with the same two-condition gate and the calibcoeffCModeV
        /// fallback.
        /// </summary>
        public double CalibrationCoefficientCmodeV
        {
            get { return calibcoeffCModeV; }
            set
            {
                if (!demo)
                    if (IsHS0102() && IsMultiMode)
                        WriteCalibrationCoefficientC(value, 0, Mode.V);
                    else
                        calibcoeffCModeV = value;
                else
                    calibcoeffCModeV = value;
            }
        }

        /// <summary>
        /// Mode E of coefficient C, following the same gate.
        /// </summary>
        public double CalibrationCoefficientCmodeE
        {
            get { return calibcoeffCModeE; }
            set
            {
                if (!demo)
                    if (IsHS0102() && IsMultiMode)
                        WriteCalibrationCoefficientC(value, 0, Mode.E);
                    else
                        calibcoeffCModeE = value;
                else
                    calibcoeffCModeE = value;
            }
        }

        public double CalibrationCoefficientCmodeI
        {
            get { return calibcoeffCModeI; }
            set
            {
                if (!demo)
                    if (IsHS0102() && IsMultiMode)
                        WriteCalibrationCoefficientC(value, 0, Mode.I);
                    else
                        calibcoeffCModeI = value;
                else
                    calibcoeffCModeI = value;
            }
        }

        /// <summary>
        /// Sent through WriteCalibrationSSD with no range check outside demo mode, and stored in
        /// calibssd only in demo mode.
        /// </summary>
        public double CalibrationSsd
        {
            get
            {
                return calibssd;                
            }
            set
            {
                if (!demo)
                    WriteCalibrationSSD(value);
                else
                    calibssd = value;
            }
        }

        /// <summary>
        /// BRIX coefficient A. Like B, C and D, its setter does no range check and stores the value
        /// locally only in demo mode.
        /// </summary>
        public double BrixCoeffA
        {
            get
            {
                //BRIX Polynomial Coefficient A retrieved in last read GetData()               
                return brixcoeffA;                
            }
            // Outside demo mode this setter never assigns brixcoeffA, so the getter shows the old
            // value until the field is stored elsewhere.
            set
            {
                if (!demo)
                    WriteBRIXCoefficientA(value);
                else
                    brixcoeffA = value;
            }
        }

        public double BrixCoeffB
        {
            get 
            { 
                //BRIX Polynomial Coefficient B retrieved in last read GetData()                
                return brixcoeffB;                
            }
            set
            {
                if (!demo)
                    WriteBRIXCoefficientB(value);
                else
                    brixcoeffB = value;
            }
        }

        public double BrixCoeffC
        {
            get
            {
                //BRIX Polynomial Coefficient C retrieved in last read GetData()                
                return brixcoeffC;                
            }
            set
            {
                if (!demo)
                    WriteBRIXCoefficientC(value);
                else
                    brixcoeffC = value;
            }
        }

        
        //** This value is not in the HS Firmware version 1.0A **//
        public double BrixCoeffD
        {
            get
            {
                //BRIX Polynomial Coefficient D retrieved in last read GetData()
                return brixcoeffD;
            }
            set
            {
                if (!demo)
                    WriteBRIXCoefficientD(value);
                else
                    brixcoeffD = value;
            }
        }

        /// <summary>
        /// Output type as last stored. The setter range-checks only on the device path.
        /// </summary>
        public int ConfigOutputType
        {
            get
            {
                //Config Output Type retrieved in last read GetData() 
                return configoutputtype;                
            }
            // Outside demo mode, values outside 0-2 are dropped with no error or exception, and
            // the field is not touched. Demo mode stores the value unchecked, so 5 would be kept.
            set
            {
                if (!demo)
                {
                    //Sensor output types range from 0 - 2; 0 = DAC, 1 = HSHunter, and 2 = DAC + HSHunter
                    if (value >= 0 && value < 3)
                        WriteConfigOutputType(value);
                }
                else
                    configoutputtype = value;
            }
        }

        /// <summary>
        /// Second unscaled-type setting, stored separately from UnscaledType.
        /// </summary>
        public int UnscaledType2
        {
            get
            {
                //Config Unscaled Type 2 retrieved in last read GetData()
                return unscaledtype2;
            }
            set
            {
                // The device path accepts 0-4; 5 or -1 is ignored with no error, while demo mode
                // stores any integer.
                if (!demo)
                {
                    /*
                     * 
                    0  Raw Amplitude
                    1  Emitter Power
                    2  Mixer Out
                    3  Motor Drive
                    4  VCO Control
                    */ 
                    if (value >= 0 && value < 5)
                        WriteUnscaledType2(value);
                }
                else
                    unscaledtype2 = value;
            }
        }

        /// <summary>
        /// Orbiter arm type, stored or written as given.
        /// </summary>
        public int ConfigOrbArmType
        {
            get
            {
                return configorbarmtype;
            }
            set
            {
                // No range check on either path, so any integer reaches WriteConfigOrbArmType or
                // configorbarmtype.
                if (!demo)
                    WriteConfigOrbArmType(value);
                else
                    configorbarmtype = value;
            }
        }

        /// <summary>
        /// Read-only, with no setter, so the arm ID changes only through a direct assignment to
        /// orbiterArmID.
        /// </summary>
        public string OrbiterArmId
        {
            get
            { 
                return orbiterArmID; 
            }
        }

        /// <summary>
        /// Chooses what output 1 reports. The getter returns outputvariable; the setter checks 0-14
        /// and, outside demo mode, picks between the write that carries a mode and the one that
        /// does not.
        /// </summary>
        public int ConfigOutputVariable
        {
            get
            {
                //Config Output Variable retrieved in last read GetData()  
                return outputvariable;                
            }
            set
            {
                if (!demo)
                {
                    /*'The output variable can be set to 0-6 if in single mode, or 7-14 if dualmode
                    '0 = filtered moisture
                    '1 = average
                    '2 = raw frequency
                    '3 = raw amplitude
                    '4 = brix
                    '5 = electronics temperature
                    '6 = raw moisture
                    '7 = filtered freq/osc
                    '8 = filtered amplitude
                    '9 = filtered moisture
                    '10 = freq/osc avg
                    '11 = amplitude avg
                    '12 = moisture avg
                    '13 = BRIX
                    '14 = Wood Decay
                    */

                    if (value >= 0 && value < 15)
                    {   
                        // On multi-mode or mode-restricted devices the mode argument comes from
                        // the stored ConfigOutput1VariableMode, not from a parameter. The pairing
                        // written to the device therefore depends on which of the two was stored
                        // last.
                        if (IsMultiMode || IsModeRestricted)
                        {
                            int m = 0;

                            // A negative stored mode is read as 0. For example,
                            // ConfigOutput1VariableMode of -1 gives m = 0.
                            if (ConfigOutput1VariableMode < 0)
                                m = 0;
                            else
                                m =  ConfigOutput1VariableMode;

                            // Variables 0-6 and 10-13 carry the mode; 7, 8, 9 and 14 use the
                            // mode-less overload. For example, value 12 with stored mode 3 calls
                            // WriteConfigOutputVariable(12, (Mode)3), while value 14 calls
                            // WriteConfigOutputVariable(14).
                            if ((value >= 0 && value < 7) || (value >= 10 && value < 14))
                                WriteConfigOutputVariable(value, (Mode)m);
                            else
                                WriteConfigOutputVariable(value);
                        }
                        else
                        {
                            // Without multi-mode or mode restriction, every accepted value from 0
                            // to 14 uses the mode-less write, whatever the stored mode holds.
                            WriteConfigOutputVariable(value);
                        }
                    }
                }
                else
                    outputvariable = value;
            }
        }

        // 'The output variable can be set to 0-6 if in single mode, or 7-14 if dualmode
        // '0 = filtered moisture
        // '1 = average
        // '2 = raw frequency
        // '3 = raw amplitude
        // '4 = brix
        // '5 = electronics temperature
        // '6 = raw moisture
        // '7 = filtered freq/osc
        // '8 = filtered amplitude
        // '9 = filtered moisture
        // '10 = freq/osc avg
        // '11 = amplitude avg
        // '12 = moisture avg
        // '13 = BRIX
        // '14 = Wood Decay
        public int ConfigOutput1VariableMode
        {
            get
            {
                //'The mode the output is in version 1.0B firmware
                return configOutput1VariableMode;
            }
            // Outside demo mode the field is stored on every call, but the device is written only
            // when a mode can apply.
            set
            {
                if (!demo)
                {
                    // Setting the mode rewrites output 1 at once, pairing the new mode with
                    // whatever outputvariable currently holds rather than with a value just passed
                    // to ConfigOutputVariable.
                    if (IsMultiMode || IsModeRestricted)
                    {
                        // Negative modes are clamped to 0 before both the write and the store. For
                        // example, -2 becomes 0 in the Mode cast and in configOutput1VariableMode.
                        if (value < 0)
                            value = 0;
                        WriteConfigOutputVariable(outputvariable, (Mode)value);
                    }
                    // Stored on every non-demo call, including when neither flag holds and nothing
                    // was written. In that case a negative value stays negative here.
                    configOutput1VariableMode = value;
                }
                else
                    configOutput1VariableMode = value;
            }
        }

        /// <summary>
        /// Output 2 counterpart of ConfigOutputVariable, built on output2variable,
        /// ConfigOutput2VariableMode and WriteConfigOutput2Variable.
        /// </summary>
        public int ConfigOutput2Variable
        {
            get
            {
                //Config Output Variable retrieved in last read GetData() 
                return output2variable;
            }
            set
            {
                if (!demo)
                {
                    /*'The output variable can be set to 0-6 if in single mode, or 7-14 if dualmode
                    '0 = filtered moisture
                    '1 = average
                    '2 = raw frequency
                    '3 = raw amplitude
                    '4 = brix
                    '5 = electronics temperature
                    '6 = raw moisture
                    '7 = filtered freq/osc
                    '8 = filtered amplitude
                    '9 = filtered moisture
                    '10 = freq/osc avg
                    '11 = amplitude avg
                    '12 = moisture avg
                    '13 = BRIX
                    '14 = Wood Decay
                    */

                    if (value >= 0 && value < 15)
                    {
                        // The mode comes from the stored ConfigOutput2VariableMode and is read as
                        // 0 when negative.
                        if (IsMultiMode || IsModeRestricted)
                        {
                            int m = 0;

                            if (ConfigOutput2VariableMode < 0)
                                m = 0;
                            else
                                m = ConfigOutput2VariableMode;

                            // Same split as output 1: 0-6 and 10-13 carry the mode, while 7-9 and
                            // 14 do not. For example, value 9 calls WriteConfigOutput2Variable(9),
                            // and value 3 with stored mode 1 calls WriteConfigOutput2Variable(3,
                            // (Mode)1).
                            if ((value >= 0 && value < 7) || (value >= 10 && value < 14))
                                WriteConfigOutput2Variable(value, (Mode)m);
                            else
                                WriteConfigOutput2Variable(value);
                        }
                        else
                        {
                            // Single-mode path: every value that passed the 0-14 check is written
                            // without a mode.
                            WriteConfigOutput2Variable(value);
                        }
                    }
                }
                else
                    output2variable = value;
            }
        }
        /// <summary>
        /// Changing output 2's mode rewrites output 2 at once, using the stored output2variable.
        /// </summary>
        public int ConfigOutput2VariableMode
        {
            get { return configOutput2VariableMode; }
            set
            {
                if (!demo)
                {
                    if (IsMultiMode || IsModeRestricted)
                    {
                        // Unlike the output 1 mode setter there is no clamp here, so the value is
                        // cast to Mode exactly as given, negative values included.
                        WriteConfigOutput2Variable(output2variable, (Mode)value);
                    }
                    // Stored on every non-demo call, whether or not a write happened.
                    configOutput2VariableMode = value;
                }
                else
                    configOutput2VariableMode = value;
            }
        }
        /// <summary>
        /// Low end of the moisture output span.
        /// </summary>
        public double ConfigOutputLowMoisture
        {
            get
            {
                //Config Output Low Moisture retrieved in last read GetData()
                return outputlowmoisture;
            }
            set
            {
                // Written unchecked and never compared with ConfigOutputHighMoisture.
                if (!demo)
                    WriteOutputLowMoisture(value);
                else
                    outputlowmoisture = value;
            }
        }

        /// <summary>
        /// High end of the output span. Its setter is likewise unchecked, so a high value below the
        /// low one is accepted.
        /// </summary>
        public double  ConfigOutputHighMoisture
        {
            get
            {
                //Config Output High Moisture retrieved in last read GetData()
                return outputhighmoisture;                
            }
            set
            {
                if (!demo)
                    WriteOutputHighMoisture(value);
                else
                    outputhighmoisture = value;
            }
        }

        /// <summary>
        /// Input use as last stored; validated only on the device path.
        /// </summary>
        public int ConfigInputUse
        {
            get
            {
                //Config Input Use retrieved in last read GetData()
                return inputuse;               
            }
            set
            {
                // The device path accepts 0-5 and ignores anything else without an error; demo
                // mode stores any integer.
                if (!demo)
                {
                    /*Restricts values for inputuse to 0-5; 
                     *Acceptable values mimic values for config output variable, except for 5. 
                     * 0 = filtered moisture
                    '1 = average
                    '2 = raw frequency
                    '3 = raw amplitude
                    '4 = brix
                    '5 = automatic temperature compensation (ATC)
                    */

                    if (value >= 0 && value < 6)
                    {
                        WriteInputUse(value);
                    }
                }
                else
                    inputuse = value;
            }
        }

        /// <summary>
        /// Use of the second I/O line, validated only on the device path.
        /// </summary>
        public int ConfigIo2use
        {
            get
            {
                 return io2use;
            }
            set
            {
                // Values 0-8 inclusive are written, while 9 and -1 are not. Demo mode stores the
                // value unchecked.
                if (!demo)
                {
                    /*  Restricts values for io2use to 0-8;
                    '0 = Specific gravity 
                    '1 = Mixer position
                    '2 = Output2 Usage
                    '3 = Output3 Usage --- Applies to S151 and H128 only. 
                    '4 = Output4 Usage --- Applies to S151 and H128 only. 
                    '5 = Output5 Usage --- Applies to S151 and H128 only. 
                    '6 = Primary Alarm Output
                    '7 = Loop Output
                    '8 = Output 7 - Proc Relay Only
                    */
                    //Anything out of bounds gets ignored
                    if (value >= 0 && value < 9)
                    {
                        WriteIO2Use(value);
                    }
                }
                else
                    io2use = value;
            }
        }

        /// <summary>
        /// Water reference for frequency, validated only on the device path.
        /// </summary>
        public double FrequencyWaterCalibration
        {
            get 
            {
                //Frequency Water Calibration retrieved in last read GetData()                
                return frequencywatercal;
            }
            set
            {
                if (!demo)
                {
                    // Strictly positive only: 0.0 and negatives are ignored, while any positive
                    // number, however large, is written.
                    if (value > 0)
                    {
                        WriteFrequencyWaterCalibration(value);
                    }
                }
                else
                    frequencywatercal = value;
            }
        }

        /// <summary>
        /// Air reference for frequency; it follows the same positive-only rule as the water value.
        /// </summary>
        public double FrequencyAirCalibration
        {
            get 
            {
                //Frequency Air Calibration retrieved in last read GetData()
                return frequencyaircal;
            }
            set
            {
                if (!demo)
                {
                    if (value > 0)
                    {
                        WriteFrequencyAirCalibration(value);
                    }
                }
                else
                    frequencyaircal = value;
            }
        }

        /// <summary>
        /// Water reference for amplitude; zero and negative values are ignored outside demo mode.
        /// </summary>
        public double AmplitudeWaterCalibration
        {
            get
            {
                //Amplitude Water Calibration retrieved in last read GetData()
                return amplitudewatercal;
            }
            set
            {
                if (!demo)
                {
                    if (value > 0)
                    {
                        WriteAmplitudeWaterCalibration(value);
                    }
                }
                else
                    amplitudewatercal = value;
            }
        }

        /// <summary>
        /// Air reference for amplitude, with the same positive-only device check.
        /// </summary>
        public double AmplitudeAirCalibration
        {
            get
            {
                //Amplitude Air Calibration retrieved in last read GetData()
                return amplitudeaircal;
            }
            set
            {
                if (!demo)
                {
                    if (value > 0)
                    {
                        WriteAmplitudeAirCalibration(value);
                    }
                }
                else
                    amplitudeaircal = value;
            }
        }

        /// <summary>
        /// The three temperature offsets share one pattern: an unchecked write outside demo mode
        /// and a field store in demo mode.
        /// </summary>
        public double ElectronicsTemperatureOffset
        {
            get
            {
                //Electronics Temperature Offset retrieved in last read GetData()
                return electempoffset;
            }
            // No range check, so zero and negative offsets pass straight to
            // WriteElectronicsTemperatureOffset.
            set
            {
                if (!demo)
                    WriteElectronicsTemperatureOffset(value);
                else
                    electempoffset = value;
            }
        }

        public double ResonatorTemperatureOffset
        {
            get
            {
                //Resonator Temperature Offset retrieved in last read GetData()
                return restempoffset;
                
            }
            set
            {
                if (!demo)
                    WriteResonatorTemperatureOffset(value);
                else
                    restempoffset = value;
            }
        }

        public double MaterialTemperatureOffset
        {
            get
            {
                //Material Temperature Offset retrieved in last read GetData()
                return materialtempoffset;
            }
            set
            {
                if (!demo)
                    WriteMaterialTemperatureOffset(value);
                else
                    materialtempoffset = value;
            }
        }

        /// <summary>
        /// The six frequency and amplitude coefficients below follow the offsets' pattern: an
        /// unchecked write outside demo mode and a field store in demo mode.
        /// </summary>
        public double ElectronicsFrequencyCoefficient
        {
            get
            {
                //Electronics Frequency Coefficient retrieved in last read GetData()
                return elecfreqcoeff;
            }
            set
            {
                if (!demo)
                    WriteElectronicsFrequencyCoefficient(value);
                else
                    elecfreqcoeff = value;
            }
        }

        public double ResonatorFrequencyCoefficient
        {
            get
            {
                //Resonator Frequency Coefficient retrieved in last read GetData()
                return resfreqcoeff;
                
            }
            set
            {
                if (!demo)
                    WriteResonatorFrequencyCoefficient(value);
                else
                    resfreqcoeff = value;
            }
        }

        public double MaterialFrequencyCoefficient
        {
            get
            {
                //Material Frequency Coefficient retrieved in last read GetData()
                return matfreqcoeff;               
            }
            set
            {
                if (!demo)
                    WriteMaterialFrequencyCoefficient(value);
                else
                    matfreqcoeff = value;
            }
        }

        public double ElectronicsAmplitudeCoefficient
        {
            get
            {
                //Electronics Amplitude Coefficient retrieved in last read GetData()
                return elecampcoeff;                
            }
            set
            {
                if (!demo)
                    WriteElectronicsAmplitudeCoefficient(value);
                else
                    elecampcoeff = value;
            }
        }

        public double ResonatorAmplitudeCoefficient
        {
            get
            {
                //Resonator Amplitude Coefficient retrieved in last read GetData()
                return resampcoeff;               
            }
            set
            {
                if (!demo)
                    WriteResonatorAmplitudeCoefficient(value);
                else
                    resampcoeff = value;
            }
        }

        public double MaterialAmplitudeCoefficient
        {
            get
            {
                //Material Amplitude Coefficient retrieved in last read GetData()
                return matampcoeff;                
            }
            set
            {
                if (!demo)
                    WriteMaterialAmplitudeCoefficient(value);
                else
                    matampcoeff = value;
            }
        }

        /// <summary>
        /// Hold delay as last stored in avholddelay.
        /// </summary>
        public int AverageHoldDelay
        {
            get
            {
                return avholddelay;                
            }
            set
            {
                // Accepts 0 to 7 inclusive; 8 or -1 is ignored outside demo mode.
                if (!demo)
                {
                    //Accepts values only from 0-7
                    if (value >= 0 && value < 8)
                    {
                        WriteAverageHoldDelay(value);
                    }
                }
                else
                    avholddelay = value;
            }
        }

        /// <summary>
        /// Smoothing time as last stored in smoothtime.
        /// </summary>
        public int SmoothingTime
        {
            get
            {
                return smoothtime;               
            }
            set
            {
                // Only negatives are filtered. A non-negative value outside the listed sets, such
                // as 7, is still passed to WriteSmoothTime, because this setter does not check set
                // membership.
                if (!demo)
                {
                    /*
                     * As of firmware versions below 1.4, valid values are 0, 1, 2, 5, 20 (proc), 45.
                     * As of firmware version 1.4, valid values are 0, 1, 2, 5, 20 (proc), 45, 60, 120, 180, 300
                     */
                    if (value >= 0)
                    {
                        WriteSmoothTime(value);
                    }
                }
                else
                    smoothtime = value;
            }
        }

        public string MixerMask
        {
            get
            {
                return mixermask;
            }
            set //format: c# for control port channel, or h# for hardware port channel
            {
                // No format check: the string goes to WriteMixerMask exactly as given, including
                // null.
                if (!demo)
                {
                    WriteMixerMask(value);
                }
                else
                    mixermask = value;
            }
        }

        /// <summary>
        /// Positive slew as last stored in slewpos.
        /// </summary>
        public int PositiveSlew
        {
            get { return slewpos; }
            set
            {
                // Both ends are inclusive: 0 and 50 are written, while 51 and -1 are ignored.
                if (!demo)
                {
                    /*
                     * Note the following
                     * valid range for slew: 0 - 50
                     */
                    if (value >= 0 && value <= 50)
                    {
                        WritePositiveSlew(value);
                    }
                }
                
                else
                    slewpos = value;
            }
        }

        /// <summary>
        /// Same 0-50 inclusive rule as PositiveSlew but checked on its own, so the two slew values
        /// need not match.
        /// </summary>
        public int NegativeSlew
        {
            get { return slewneg; }
            set
            {
                if (!demo)
                {
                    /*
                     * Note the following
                     * valid range for slew: 0 - 50
                     */
                    if (value >= 0 && value <= 50)
                    {
                        WriteNegativeSlew(value);
                    }
                }
                else
                    slewneg = value;
            }
        }

        public double AutotrackTime
        {
            get
            {
                return autotracktime;
            }
            set
            {
                // No range or integer check in this setter, so a fractional or large value such as
                // 300.5 is passed on unchanged.
                if (!demo)
                {
                    /*
                     * autotracktime is in units of 12 seconds per step.
                     * valid values: 0 - 255
                     */
                    WriteAutotrackTime(value);
                }
                else
                    autotracktime = value;
            }
        }

        public double AutotrackDeviationThreshold
        {
            get 
            { 
                return autotrackdeviationthreshold; 
            }
            set 
            {
                // No check on this path either, so 0 or 60 reaches
                // WriteAutotrackDeviationThreshold as given.
                if (!demo)
                {
                    /*
                     * valid range: 0.1-50
                     * HS firmware version 1.0B Prelim: no error handling or check for valid ranges
                    */

                    WriteAutotrackDeviationThreshold(value);
                }
                else
                    autotrackdeviationthreshold = value;
            }
        }

        public double AverageIncludeLow
        {
            get { return averageincludelow; }
            set
            {
                // Not range-checked here, so a value such as 150 or -5 is written as given.
                if (!demo)
                {
                    /*
                     * valid range: 0 - 100
                     */
                    WriteAverageIncludeLow(value);
                }
                else
                    averageincludelow = value;
            }
        }

        /// <summary>
        /// The averaging and unscaled inclusion limits are all written unchecked, and none of their
        /// setters compares a low limit with its high one.
        /// </summary>
        public double AverageIncludeHigh
        {
            get { return averageincludehigh; }
            set
            {
                if (!demo)
                    WriteAverageIncludeHigh(value);
                else
                    averageincludehigh = value;
            }
        }

        public double UnscaledIncludeLow
        {
            get { return unscaledincludelow; }
            set
            {
                if (!demo)
                    WriteUnscaledIncludeLow(value);
                else
                    unscaledincludelow = value;
            }
        }

        public double UnscaledIncludeHigh
        {
            get { return unscaledincludehigh; }
            set
            {
                if (!demo)
                    WriteUnscaledIncludeHigh(value);
                else
                    unscaledincludehigh = value;
            }
        }

        /// <summary>
        /// Passes any integer to WriteConfigAveragingMode outside demo mode; this setter enforces
        /// no range.
        /// </summary>
        public int ConfigAveragingMode
        {
            get { return configaveragingmode; }
            set
            {
                if (!demo)
                    WriteConfigAveragingMode(value);
                else
                    configaveragingmode = value;
            }
        }

        /// <summary>
        /// Write-only property. Values 0 to 4095 pass on the device path, so 4095 is written and
        /// 4096 is ignored; demo mode stores any integer in dacvco.
        /// </summary>
        public int DACVCO
        {
            set
            {
                if (!demo)
                {
                    //Restricts values between 0-4096
                    if (value >= 0 && value < 4096)
                    {
                        WriteDACVCO(value);
                    }
                }
                else
                    dacvco = value;
            }
        }

        /// <summary>
        /// Same write-only 0-4095 pattern as DACVCO, for the attenuator DAC.
        /// </summary>
        public int DACAttenuator
        {
            set
            {
                if (!demo)
                {
                    //Restricts values between 0-4096
                    if (value >= 0 && value < 4096)
                    {
                        WriteDACAttenuator(value);
                    }
                }
                else
                    dacattenuator = value;
            }
        }

        /// <summary>
        /// Same 0-4095 device check; the value cannot be read back through this property.
        /// </summary>
        public int DACLoop1
        {
            set
            {
                if (!demo)
                {
                    //Restricts values between 0-4096
                    if (value >= 0 && value < 4096)
                    {
                        WriteDACLoop1(value);
                    }
                }
                else
                    dacloop1 = value;
            }
        }

        /// <summary>
        /// Second loop DAC, with the same 0-4095 check and no getter.
        /// </summary>
        public int DACLoop2
        {
            set
            {
                if (!demo)
                {
                    //Restricts values between 0-4096
                    if (value >= 0 && value < 4096)
                    {
                        WriteDACLoop2(value);
                    }
                }
                else
                    dacloop2 = value;
            }
        }
        
        /// <summary>
        /// Read-only: the input state is whatever was last stored in digitalinput.
        /// </summary>
        public int DigitalInput
        {
            get
            {
                return digitalinput;
            }
        }

        /// <summary>
        /// Readable and writable, unlike DigitalInput.
        /// </summary>
        public int DigitalIO2
        {
            get
            {
                return digitalio2;
            }
            set
            {
                // Only 0 and 1 are written; any other integer is ignored outside demo mode and
                // stored as-is in demo mode.
                if (!demo)
                {
                    //Restricts values to 0 and 1
                    if (value == 0 || value == 1)
                    {
                        WriteDigitalIO2(value);
                    }
                }
                else
                    digitalio2 = value;
            }
        }

        /// <summary>
        /// Read-only identifier with no public setter.
        /// </summary>
        public string ID
        {
            get { return id; }           
        }

        public string SensorName
        {
            get { return sensorname; }
            set 
            {
                // Passed to WriteSensorName with no length or null check; in demo mode it replaces
                // sensorname directly.
                if (!demo)
                    WriteSensorName(value);
                else
                    sensorname = value;
            }
        }
        
        /// <summary>
        /// Read-only counters that return their fields as stored.
        /// </summary>
        public int FlashWrites
        {
            get { return flashwrites; }
        }

        public int CorruptCount
        {
            get { return corruptcount; }
        }

        public int UnscaledType
        {
            get { return unscaledtype; }
            set
            {
                // Same 0-4 device-path rule as UnscaledType2; values from 5 upward are ignored.
                if (!demo)
                {
                    /*
                     * 
                     *  Unscaled Type
                        0  Raw Amplitude
                        1  Emitter Power
                        2  Mixer Out
                        3  Motor Drive
                        4  VCO Control
                     */
                    if (value >= 0 && value < 5)
                    {
                        WriteUnscaledType(value);
                    }
                }
                else
                    unscaledtype = value;
            }
        }

        /// <summary>
        /// Read-only firmware details; neither property has a setter.
        /// </summary>
        public string FirmwareVersion
        {
            get { return firmwareversion; }
        }

        public string FirmwareChecksum
        {
            get { return firmwarechecksum; }
        }

        /// <summary>
        /// The live readings below are read-only and only return their fields. Two reads with no
        /// update in between give the same number, and none of them contacts the device.
        /// </summary>
        public double RawMoisture
        {
            get { return rawmoisture; }
        }

        public double RawMoistureModeF
        {
            get { return rawmoisturemodef; }
        }

        public double RawMoistureModeA
        {
            get { return rawmoisturemodea; }
        }

        public double RawMoistureModeV
        {
            get { return rawmoisturemodev; }
        }

        public double RawMoistureModeE
        {
            get { return rawmoisturemodee; }
        }

        public double RawMoistureModeI
        {
            get { return rawmoisturemodei; }
        }

        public double FilteredMoisture
        {
            get { return filteredmoisture; }
        }

        public double FilteredMoistureModeF
        {
            get { return filteredmoisturemodef; }
        }

        public double FilteredMoistureModeA
        {
            get { return filteredmoisturemodea; }
        }

        public double FilteredMoistureModeV
        {
            get { return filteredmoisturemodev; }
        }

        public double FilteredMoistureModeE
        {
            get { return filteredmoisturemodee; }
        }

        public double FilteredMoistureModeI
        {
            get { return filteredmoisturemodei; }
        }

        public double AverageMoisture
        {
            get { return averagemoisture; }
        }

        public double AverageMoistureModeF
        {
            get { return averagemoisturemodef; }
        }

        public double AverageMoistureModeA
        {
            get { return averagemoisturemodea; }
        }

        public double AverageMoistureModeV
        {
            get { return averagemoisturemodev; }
        }

        public double AverageMoistureModeE
        {
            get { return averagemoisturemodee; }
        }

        public double AverageMoistureModeI
        {
            get { return averagemoisturemodei; }
        }

        /// <summary>
        /// Unscaled readings share the moisture readings' layout: a plain value plus five per-mode
        /// values for raw, filtered and average.
        /// </summary>
        public double RawUnscaled
        {
            get { return rawunscaled; }
        }

        public double RawUnscaledModeF
        {
            get { return rawunscaledmodef; }
        }

        public double RawUnscaledModeA
        {
            get { return rawunscaledmodea; }
        }

        public double RawUnscaledModeV
        {
            get { return rawunscaledmodev; }
        }

        public double RawUnscaledModeE
        {
            get { return rawunscaledmodee; }
        }

        public double RawUnscaledModeI
        {
            get { return rawunscaledmodei; }
        }

        /// <summary>
        /// Second unscaled reading; unlike the first, it has no per-mode variants.
        /// </summary>
        public double RawUnscaled2
        {
            get { return rawunscaled2; }
        }

        public double FilteredUnscaled
        {
            get { return filteredunscaled; }
        }

        public double FilteredUnscaledModeF
        {
            get { return filteredunscaledmodef; }
        }

        public double FilteredUnscaledModeA
        {
            get { return filteredunscaledmodea; }
        }

        public double FilteredUnscaledModeV
        {
            get { return filteredunscaledmodev; }
        }

        public double FilteredUnscaledModeE
        {
            get { return filteredunscaledmodee; }
        }

        public double FilteredUnscaledModeI
        {
            get { return filteredunscaledmodei; }
        }

        public double FilteredUnscaled2
        {
            get { return filteredunscaled2; }
        }
        /*
        Unscaled Types
        0  Raw
        1  Emitter Power
        2  Mixer Out
        3  Motor Drive
        4  VCO Control
        */
        public double AverageUnscaled
        {
            get { return averageunscaled; }
        }

        public double AverageUnscaledModeF
        {
            get { return averageunscaledmodef; }
        }

        public double AverageUnscaledModeA
        {
            get { return averageunscaledmodea; }
        }

        public double AverageUnscaledModeV
        {
            get { return averageunscaledmodev; }
        }

        public double AverageUnscaledModeE
        {
            get { return averageunscaledmodee; }
        }

        public double AverageUnscaledModeI
        {
            get { return averageunscaledmodei; }
        }

        public double BRIX
        {
            get { return brix; }
        }

        public double Strain
        {
            get { return strain; }
        }

        /// <summary>
        /// Temperature readings are read-only snapshots; no accessor here converts or checks them.
        /// </summary>
        public double ElectronicsTemperature
        {
            get { return electemp; }
        }

        public double ResonatorTemperature
        {
            get { return restemp; }
        }

        public double MaterialTemperature
        {
            get { return mattemp; }
        }

        /// <summary>
        /// Minimum and maximum temperature fields are exposed read-only, with no setter.
        /// </summary>
        public double MinimumTemperature
        {
            get { return mintemp; }
        }

        public double MaximumTemperature
        {
            get { return maxtemp; }
        }

        public int AveragingStatus
        {
            get { return averagingstatus; }
        }

        public string SensorStatus
        {
            get { return sensorstatus; }
        }

        /// <summary>
        /// Write-only: outside demo mode the value goes to WriteRemoteLoop unchecked, and in demo
        /// mode it is kept in remoteloop, which no getter returns.
        /// </summary>
        public double RemoteLoop
        {
            set
            {
                if (!demo)
                    WriteRemoteLoop(value);
                else
                    remoteloop = value;
            }
        }

        public int AutoTrackStatus
        {
            get { return autotrackstatus; }
        }

        /// <summary>
        /// Autotrack values and deviations repeat the plain-plus-per-mode layout, and all are
        /// read-only.
        /// </summary>
        public double AutotrackValue
        {
            get { return autotrackvalue; }
        }

        public double AutotrackValueModeF
        {
            get { return autotrackvaluemodef; }
        }

        public double AutotrackValueModeA
        {
            get { return autotrackvaluemodea; }
        }

        public double AutotrackValueModeV
        {
            get { return autotrackvaluemodev; }
        }

        public double AutotrackValueModeE
        {
            get { return autotrackvaluemodee; }
        }

        public double AutotrackValueModeI
        {
            get { return autotrackvaluemodei; }
        }

        public double AutotrackDeviation
        {
            get { return autotrackdeviation; }
        }

        public double AutotrackDeviationModeF
        {
            get { return autotrackdeviationmodef; }
        }

        public double AutotrackDeviationModeA
        {
            get { return autotrackdeviationmodea; }
        }

        public double AutotrackDeviationModeV
        {
            get { return autotrackdeviationmodev; }
        }

        public double AutotrackDeviationModeE
        {
            get { return autotrackdeviationmodee; }
        }

        public double AutotrackDeviationModeI
        {
            get { return autotrackdeviationmodei; }
        }

        /// <summary>
        /// Read-only string, returned as stored in logdata.
        /// </summary>
        public string LogData
        {
            get { return logdata; }
        }

        public int Dsptype
        {
            get { return dsptype; }
            set
            {
                // The device path accepts 0 through 5 inclusive; 6 or -1 is ignored, and demo mode
                // stores any integer.
                if (!demo)
                {
                    /*
                     * Sensor DSP types.
                     * 0 - Coumponent
                     * 1 - Agricultural
                     * 2 - General Purpose
                     * 3 - Full Range
                     * 4 - General Purpose Plus
                     */
                    if (value >= 0 && value < 6)
                    {
                        WriteDSPType(value);
                    }
                }
                else
                    dsptype = value;
            }
        }

        /// <summary>
        /// Local-only setting: the setter stores the value with no demo check and no write call, so
        /// changing it does not reach the device from here.
        /// </summary>
        public int ConfigHydroLabMeasurementTime
        {
            get { return confighydrolabmeasurementtime; }
            set { confighydrolabmeasurementtime = value; }
        }
                     
        /// <summary>
        /// Low alarm limit, written unchecked; nothing here keeps it below
        /// ConfigMaterialTempHighAlarm.
        /// </summary>
        public double ConfigMaterialTempLowAlarm
        {
            get { return configMaterialTempLowAlarm; }
            set
            {
                if (!demo)
                    WriteConfigMaterialTempLowAlarm(value);
                else
                    configMaterialTempLowAlarm = value;
            }
        }

        /// <summary>
        /// High alarm limit, also unchecked on both paths.
        /// </summary>
        public double ConfigMaterialTempHighAlarm
        {
            get { return configMaterialTempHighAlarm; }
            set
            {
                if (!demo)
                    WriteConfigMaterialTempHighAlarm(value);
                else
                    configMaterialTempHighAlarm = value;
            }
        }
        int sensoraddress;
        
        /// <summary>
        /// Unsigned, so a stored timeout can never be negative.
        /// </summary>
        uint sensortimeout;
        
        HydroLink hydrolinkcomms;

        int txnum;
        
        bool running;
        
        Timer hardwareDiagnosticTimer;


    }
    
}
