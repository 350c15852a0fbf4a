/*
 * Runs a fieldbus communication module through the native abcc40esk library, using a timer that
 * calls back into itself and steps a small state machine about every 30 ms. The constructor sets
 * up the timer and the hardware setup call. One of the Create...Map methods may fill ADI_List,
 * ADI_DefaultMap and ADI_Values before Start; otherwise the INIT state builds the standard map.
 * Each tick advances through APPL_INIT, APPL_WAITCOM, APPL_RUN and APPL_ABCCRESET, and in RUN it
 * copies values between the ADI_Values dictionary and the library in the direction each map entry
 * gives. Callers use that dictionary through Get_ADI_* and Set_ADI, which share the
 * updating_ADI_List lock with the RUN-state copy, while FieldbusAddress, Reset and Stop steer the
 * machine into a module reset.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;

namespace Dalvevio.Anybus
{
    /// <summary>
    /// Holds one module's driver lifecycle; its state is touched both by timer callbacks on pool
    /// threads and by callers, which is why the tick body and the value dictionary each have their
    /// own lock.
    /// </summary>
    public class CompactCom
    {
        private int lastAnbState = -1;
        /// <summary>
        /// Last value from APPL_Get_AnbStateType, refreshed on each tick whose handler status is
        /// APPL_MODULE_NO_ERROR; UpdateADIValues declares a local of the same name that comes from
        /// ABCC_AnbState instead.
        /// </summary>
        private int anbState = 0;
        /// <summary>
        /// Read together with anbState on the same ticks; only the pair 7 and 5 makes
        /// RunStateMachineEvent schedule a reset.
        /// </summary>
        private int anbExceptionCode = 0;
        /// <summary>
        /// Set by the FieldbusAddress setter, including the assignment in the constructor, and
        /// cleared only in the APPL_ABCCRESET state, so while it is true every RUN pass ends by
        /// scheduling a reset.
        /// </summary>
        private bool updateAddress = false;
        /// <summary>
        /// Held for a whole tick so that two callbacks, which System.Timers.Timer may raise on
        /// separate pool threads, never step the state machine at the same time.
        /// </summary>
        private readonly object executingStateMachine = new object();
        private readonly object updating_ADI_List = new object();
        /// <summary>
        /// Target period in milliseconds between tick starts; RunStateMachineEvent shortens the
        /// next interval by the time the tick itself took.
        /// </summary>
        private const int TIMER_INTERVAL = 30;

        /// <summary>
        /// AutoReset is on, but each tick stops the timer on entry and starts it again on exit, so
        /// callbacks do not overlap or queue up.
        /// </summary>
        private System.Timers.Timer stateMachineTimer;
        /// <summary>
        /// Created in Start and restarted by every tick to time that tick, so it has to exist
        /// before the timer first fires, which only Start causes.
        /// </summary>
        private Stopwatch stateMachineEventStopWatch;
        
        /// <summary>
        /// Current value of each ADI instance, keyed by instance number; the boxed type of each
        /// entry (ushort, uint or float) decides which native getter or setter UpdateADIValues
        /// calls and which Get_ADI_* method can unbox it.
        /// </summary>
        private Dictionary<int, object> ADI_Values;

        // private variables
        private string fieldbusAddress;               // Fieldbus address (IP or other node address)

        // External Libraries
        [DllImport("abcc40esk")]
        public static extern void HWSetup_PI();

        /// <summary>
        /// Start and the APPL_ABCCRESET state call this; the INIT state calls the release
        /// counterpart only after ABCC_StartDriver succeeds.
        /// </summary>
        [DllImport("abcc40esk")]
        public static extern void ABCC_SYS_HWReset();

        [DllImport("abcc40esk")]
        public static extern void ABCC_SYS_HWReleaseReset();

        [DllImport("abcc40esk")]
        public static extern void ABCC_ShutdownDriver();

        /// <summary>
        /// Any result above zero counts as a module being present, both for ModuleExists and for
        /// the INIT state's check.
        /// </summary>
        [DllImport("abcc40esk")]
        public static extern int ABCC_SYS_ModuleDetect();

        [DllImport("abcc40esk")]   // Create the ADI map for the application and defines initial data values
        public static extern void APPL_Create_ADIs([In, Out] ADI_Entry[] psAdiEntry, UInt16 iNumAdi, AD_DefaultMapType[] psDefaultMap);
        
        /// <summary>
        /// Takes a single byte; the INIT state passes the Profibus node number and the RUN state
        /// passes the last octet of a parsed IP address.
        /// </summary>
        [DllImport("abcc40esk")]
        public static extern void APPL_SetAddress(Byte bSwitchValue);
        
        /// <summary>
        /// Only ABCC_EC_NO_ERROR moves the INIT state on to APPL_WAITCOM; any other code leads to
        /// APPL_HALT.
        /// </summary>
        [DllImport("abcc40esk")]
        public static extern ABCC_ErrorCodeType ABCC_StartDriver(UInt32 lMaxStartupTimeMs);

        /// <summary>
        /// Polled once per tick in APPL_WAITCOM until it reports ready or a communication error.
        /// </summary>
        [DllImport("abcc40esk")]
        public static extern ABCC_CommunicationStateType ABCC_isReadyForCommunication();

        /// <summary>
        /// Called on each RUN tick just before APPL_RunDriver and the value transfer in
        /// UpdateADIValues.
        /// </summary>
        [DllImport("abcc40esk")]
        public static extern void APPL_TriggerWrPdUpdate();

        [DllImport("abcc40esk")]
        public static extern void APPL_RunDriver();

        [DllImport("abcc40esk")]
        public static extern void APPL_RestartAbcc();

        /// <summary>
        /// The typed getters and setters below are picked per instance by the boxed type stored in
        /// ADI_Values; no UInt32 setter is declared, so uint values only travel from the library
        /// into the dictionary.
        /// </summary>
        [DllImport("abcc40esk")]
        public static extern uint APPL_Get_ADI_Data_UInt32(int iInstance);

        [DllImport("abcc40esk")]
        public static extern ushort APPL_Get_ADI_Data_UInt16(int iInstance);

        [DllImport("abcc40esk")]
        public static extern void APPL_Set_ADI_Data_UInt16(int iInstance, int valueToSet);

        [DllImport("abcc40esk")]
        public static extern float APPL_Get_ADI_DataF(int iInstance);

        [DllImport("abcc40esk")]
        public static extern void APPL_Set_ADI_DataF(int iInstance, float valueToSet);

        /// <summary>
        /// Read by UpdateADIValues and compared with ABP_ANB_STATE_PROCESS_ACTIVE; the separate
        /// query APPL_Get_AnbStateType feeds the reset check in RunStateMachineEvent.
        /// </summary>
        [DllImport("abcc40esk")]
        public static extern byte ABCC_AnbState();

        [DllImport("abcc40esk")]
        public static extern uint ABCC_GetSerialNumber();

        [DllImport("abcc40esk")]
        public static extern ushort ABCC_GetNetworkType();

        /// <summary>
        /// Takes four bytes in address order, as built by the RUN state's dotted-address parser or
        /// its fallback array.
        /// </summary>
        [DllImport("abcc40esk")]
        public static extern void APPL_SetDefaultIPAddress(Byte[] NewAddress);

        [DllImport("abcc40esk")]
        public static extern ushort APPL_Get_AnbStateType();

        [DllImport("abcc40esk")]
        public static extern byte APPL_Get_AnbStateExceptionCode();

        /// <summary>
        /// Returns the IP configuration by value; only its lIpAddr field is used, by GetIPAddress
        /// and GetIPAddressString.
        /// </summary>
        [DllImport("abcc40esk")]
        public static extern ETN_IpConfigType APPL_GetIPConfig();

        // Public Properties
        public APPL_AbccHandlerStatusType AbccHandlerStatus { get; private set; } = APPL_AbccHandlerStatusType.APPL_MODULE_NO_ERROR;
        /// <summary>
        /// Starts at APPL_INIT, so the first tick after Start initializes the driver; the private
        /// setter means only this class's state machine, Stop and Reset change it.
        /// </summary>
        public APPL_AbccHandlerStateType AbccHandlerState { get; private set; } = APPL_AbccHandlerStateType.APPL_INIT;
        /// <summary>
        /// Set by Start and cleared by Stop; at the end of a tick the timer is restarted only while
        /// this is true.
        /// </summary>
        public bool IsRunning { get; private set; } = false;
        /// <summary>
        /// The INIT state keeps any non-empty ADI_List as it is and builds the standard map only
        /// when the list is empty; it hands the lists to the library only in that state, so later
        /// edits take effect after the next reset.
        /// </summary>
        public List<ADI_Entry> ADI_List { get; set; }
        /// <summary>
        /// Each built-in map ends with instance 65535 and PD_END_MAP, which UpdateADIValues passes
        /// over; every READ or WRITE instance listed here needs a matching ADI_Values entry.
        /// </summary>
        public List<AD_DefaultMapType> ADI_DefaultMap { get; set; }
    
        /// <summary>
        /// A Profibus node number, or dotted IPv4 text for PROFINET_IRT and ETHERNET_IP; any
        /// assignment, even of the same text, sets updateAddress.
        /// </summary>
        public string FieldbusAddress 
        {
            get
            {
                return fieldbusAddress;
            }
            set
            {
                fieldbusAddress = value;
                updateAddress = true;
            } 
        }
        /// <summary>
        /// Zero means not yet read: the first tick fills it from the library, and later ticks do
        /// not read it again unless it is set back to zero.
        /// </summary>
        public uint SerialNumber { get; set; }
        /// <summary>
        /// While it is UNSPECIFIED or INITIALIZING, every tick asks the library again; the raw
        /// number is cast to the enum without a range check.
        /// </summary>
        public NetworkType Network { get; set; }

        // Make this a read only property that determines if the CompactCom module exists or not.
        public bool ModuleExists
        {
            get 
            {
                // Asks the library on each read instead of caching, so it reflects the module at
                // the moment of the call.
                return ABCC_SYS_ModuleDetect() > 0;
            }
        }

        // Flags
        private bool API_LOADED = false;

        /// <summary>
        /// Leaves the timer stopped; nothing talks to the module through the state machine until
        /// Start is called.
        /// </summary>
        public CompactCom()
        {
            stateMachineTimer = new System.Timers.Timer();
            stateMachineTimer.Interval = TIMER_INTERVAL;
            // The handler runs on a thread-pool thread, not on the thread that created or started
            // the object.
            stateMachineTimer.Elapsed += new ElapsedEventHandler(RunStateMachineEvent);
            stateMachineTimer.AutoReset = true;

            ADI_List = new List<ADI_Entry>();
            ADI_DefaultMap = new List<AD_DefaultMapType >();
            ADI_Values = new Dictionary<int, object>();

            // Goes through the setter, so updateAddress is true from the start. On PROFINET_IRT or
            // ETHERNET_IP, the first RUN pass cannot split "1" into four fields and writes the
            // fallback address; on any network that pass schedules a reset, which clears the flag.
            FieldbusAddress = "1";

            try
            {
                // Any exception here is only written to the debug output, so construction succeeds
                // even when the hardware setup throws.
                HWSetup_PI();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.StackTrace);
            }
        }

        // Methods to add new ADIs to the driver.  This method is the standard map.
        public void CreateStandardMap()
        {
            // Builds 25 ADIs. Instances 1-4 and 25 are mapped PD_READ, so their values come from
            // the library, and 5-24 are PD_WRITE, so values stored with Set_ADI are sent. Clearing
            // first lets the method run again without duplicate-key errors from Dictionary.Add.
            ADI_List.Clear();
            // The iInstance numbers here are the keys used in ADI_DefaultMap and ADI_Values, so
            // the three collections have to agree.
            ADI_List.Add(new ADI_Entry { iInstance = 1, pacName = "SENSOR_ADDRESS", bDataType = 5, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 6 }); // Instance 1
            ADI_List.Add(new ADI_Entry { iInstance = 2, pacName = "UPDATE_VALUES", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 2
            ADI_List.Add(new ADI_Entry { iInstance = 3, pacName = "UPDATE_TRIGGER", bDataType = 5, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 6 });      // Instance 3
            ADI_List.Add(new ADI_Entry { iInstance = 4, pacName = "ACTIVATE_AVERAGING", bDataType = 5, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 6 });  // Instance 4
            ADI_List.Add(new ADI_Entry { iInstance = 5, pacName = "FILTERED_UNSCALED_F", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 5
            ADI_List.Add(new ADI_Entry { iInstance = 6, pacName = "FILTERED_UNSCALED_V", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 6
            ADI_List.Add(new ADI_Entry { iInstance = 7, pacName = "FILTERED_UNSCALED_E", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 7
            ADI_List.Add(new ADI_Entry { iInstance = 8, pacName = "FILTERED_MOISTURE_F", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 8
            ADI_List.Add(new ADI_Entry { iInstance = 9, pacName = "FILTERED_MOISTURE_V", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 9
            ADI_List.Add(new ADI_Entry { iInstance = 10, pacName = "FILTERED_MOISTURE_E", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });  // Instance 10
            ADI_List.Add(new ADI_Entry { iInstance = 11, pacName = "UNSCALED_AVERAGE_F", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 11
            ADI_List.Add(new ADI_Entry { iInstance = 12, pacName = "UNSCALED_AVERAGE_V", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 12
            ADI_List.Add(new ADI_Entry { iInstance = 13, pacName = "UNSCALED_AVERAGE_E", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 13
            ADI_List.Add(new ADI_Entry { iInstance = 14, pacName = "MOISTURE_AVERAGE_F", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 14
            ADI_List.Add(new ADI_Entry { iInstance = 15, pacName = "MOISTURE_AVERAGE_V", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 15
            ADI_List.Add(new ADI_Entry { iInstance = 16, pacName = "MOISTURE_AVERAGE_E", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 16
            ADI_List.Add(new ADI_Entry { iInstance = 17, pacName = "ELECTRONICS_TEMP", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });    // Instance 17
            ADI_List.Add(new ADI_Entry { iInstance = 18, pacName = "RESONATOR_TEMP", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });      // Instance 18
            ADI_List.Add(new ADI_Entry { iInstance = 19, pacName = "MATERIAL_TEMP", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });        // Instance 19
            ADI_List.Add(new ADI_Entry { iInstance = 20, pacName = "DIGITAL_OUTPUTS", bDataType = 5, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 6 });        // Instance 20
            ADI_List.Add(new ADI_Entry { iInstance = 21, pacName = "AVERAGING_STATUS", bDataType = 5, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 6 });       // Instance 21
            ADI_List.Add(new ADI_Entry { iInstance = 22, pacName = "UPDATED", bDataType = 5, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 6 });              // Instance 22
            ADI_List.Add(new ADI_Entry { iInstance = 23, pacName = "AVAILABLE_SENSORS", bDataType = 5, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 6 });      // Instance 23
            ADI_List.Add(new ADI_Entry { iInstance = 24, pacName = "SEARCH_STATUS", bDataType = 5, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 6 });          // Instance 24    
            ADI_List.Add(new ADI_Entry { iInstance = 25, pacName = "SEARCH_NETWORK", bDataType = 5, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 6 });          // Instance 25

            // UpdateADIValues visits instances in the order they appear here; the closing 65535
            // entry with PD_END_MAP matches neither transfer case.
            ADI_DefaultMap.Clear();
            ADI_DefaultMap.Add(new AD_DefaultMapType(1 , PD_DirType.PD_READ , 0 , 0)); //(0x101)
            ADI_DefaultMap.Add(new AD_DefaultMapType(2 , PD_DirType.PD_READ , 0 , 0)); //(0x102)
            ADI_DefaultMap.Add(new AD_DefaultMapType(3 , PD_DirType.PD_READ , 0 , 0)); //(0x103)
            ADI_DefaultMap.Add(new AD_DefaultMapType(4 , PD_DirType.PD_READ , 0 , 0)); //(0x104)
            ADI_DefaultMap.Add(new AD_DefaultMapType(5 , PD_DirType.PD_WRITE , 0 , 0)); //(0x105)
            ADI_DefaultMap.Add(new AD_DefaultMapType(6 , PD_DirType.PD_WRITE , 0 , 0)); //(0x106)
            ADI_DefaultMap.Add(new AD_DefaultMapType(7 , PD_DirType.PD_WRITE , 0 , 0)); //(0x107)
            ADI_DefaultMap.Add(new AD_DefaultMapType(8 , PD_DirType.PD_WRITE , 0 , 0)); //(0x108)
            ADI_DefaultMap.Add(new AD_DefaultMapType(9 , PD_DirType.PD_WRITE , 0 , 0)); //(0x109)
            ADI_DefaultMap.Add(new AD_DefaultMapType(10 , PD_DirType.PD_WRITE , 0 , 0)); //(0x10A)
            ADI_DefaultMap.Add(new AD_DefaultMapType(11 , PD_DirType.PD_WRITE , 0 , 0)); //(0x10B)
            ADI_DefaultMap.Add(new AD_DefaultMapType(12 , PD_DirType.PD_WRITE , 0 , 0)); //(0x10C)
            ADI_DefaultMap.Add(new AD_DefaultMapType(13 , PD_DirType.PD_WRITE , 0 , 0)); //(0x10D)
            ADI_DefaultMap.Add(new AD_DefaultMapType(14 , PD_DirType.PD_WRITE , 0 , 0)); //(0x10E)
            ADI_DefaultMap.Add(new AD_DefaultMapType(15 , PD_DirType.PD_WRITE , 0 , 0)); //(0x10F)
            ADI_DefaultMap.Add(new AD_DefaultMapType(16 , PD_DirType.PD_WRITE , 0 , 0)); //(0x110)
            ADI_DefaultMap.Add(new AD_DefaultMapType(17 , PD_DirType.PD_WRITE , 0 , 0)); //(0x111)
            ADI_DefaultMap.Add(new AD_DefaultMapType(18 , PD_DirType.PD_WRITE , 0 , 0)); //(0x112)
            ADI_DefaultMap.Add(new AD_DefaultMapType(19 , PD_DirType.PD_WRITE , 0 , 0)); //(0x113)
            ADI_DefaultMap.Add(new AD_DefaultMapType(20 , PD_DirType.PD_WRITE , 0 , 0)); //(0x114)
            ADI_DefaultMap.Add(new AD_DefaultMapType(21 , PD_DirType.PD_WRITE , 0 , 0)); //(0x115)
            ADI_DefaultMap.Add(new AD_DefaultMapType(22 , PD_DirType.PD_WRITE , 0 , 0)); //(0x116)
            ADI_DefaultMap.Add(new AD_DefaultMapType(23 , PD_DirType.PD_WRITE , 0 , 0)); //(0x117)
            ADI_DefaultMap.Add(new AD_DefaultMapType(24, PD_DirType.PD_WRITE, 0, 0));    //(0x118)
            ADI_DefaultMap.Add(new AD_DefaultMapType(25, PD_DirType.PD_READ, 0, 0));     //(0x119)
            ADI_DefaultMap.Add(new AD_DefaultMapType(65535 , PD_DirType.PD_END_MAP , 0 , 0));

            // Each slot's boxed type must match how it is used. Instance 2 is the only uint and is
            // read through APPL_Get_ADI_Data_UInt32, instances 5 to 19 are floats, and the rest
            // are ushort. For example, Get_ADI_UInt16(2) throws InvalidCastException, because a
            // boxed uint cannot be unboxed as ushort.
            ADI_Values.Clear();
            ADI_Values.Add(1, (ushort)0);
            ADI_Values.Add(2, 0u);
            ADI_Values.Add(3, (ushort)0);
            ADI_Values.Add(4, (ushort)0);
            ADI_Values.Add(5, 0.0f);
            ADI_Values.Add(6, 0.0f);
            ADI_Values.Add(7, 0.0f);
            ADI_Values.Add(8, 0.0f);
            ADI_Values.Add(9, 0.0f);
            ADI_Values.Add(10, 0.0f);
            ADI_Values.Add(11, 0.0f);
            ADI_Values.Add(12, 0.0f);
            ADI_Values.Add(13, 0.0f);
            ADI_Values.Add(14, 0.0f);
            ADI_Values.Add(15, 0.0f);
            ADI_Values.Add(16, 0.0f);
            ADI_Values.Add(17, 0.0f);
            ADI_Values.Add(18, 0.0f);
            ADI_Values.Add(19, 0.0f);
            ADI_Values.Add(20, (ushort)0);
            ADI_Values.Add(21, (ushort)0);
            ADI_Values.Add(22, (ushort)0);
            ADI_Values.Add(23, (ushort)0);
            ADI_Values.Add(24, (ushort)0);
            ADI_Values.Add(25, (ushort)0);
        }

        public void CreateStandardMapEqaulLength()
        {
            // Extends the standard layout to 41 instances, with 1-4 PD_READ, 5-25 PD_WRITE and
            // 26-41 PD_READ. Unlike CreateStandardMap, instance 25 is written rather than read
            // here and carries bDesc 9 instead of 19.
            ADI_List.Clear();
            ADI_List.Add(new ADI_Entry { iInstance = 1, pacName = "SENSOR_ADDRESS", bDataType = 5, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 6 }); // Instance 1
            ADI_List.Add(new ADI_Entry { iInstance = 2, pacName = "UPDATE_VALUES", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 2
            ADI_List.Add(new ADI_Entry { iInstance = 3, pacName = "UPDATE_TRIGGER", bDataType = 5, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 6 });      // Instance 3
            ADI_List.Add(new ADI_Entry { iInstance = 4, pacName = "ACTIVATE_AVERAGING", bDataType = 5, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 6 });  // Instance 4
            ADI_List.Add(new ADI_Entry { iInstance = 5, pacName = "FILTERED_UNSCALED_F", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 5
            ADI_List.Add(new ADI_Entry { iInstance = 6, pacName = "FILTERED_UNSCALED_V", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 6
            ADI_List.Add(new ADI_Entry { iInstance = 7, pacName = "FILTERED_UNSCALED_E", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 7
            ADI_List.Add(new ADI_Entry { iInstance = 8, pacName = "FILTERED_MOISTURE_F", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 8
            ADI_List.Add(new ADI_Entry { iInstance = 9, pacName = "FILTERED_MOISTURE_V", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 9
            ADI_List.Add(new ADI_Entry { iInstance = 10, pacName = "FILTERED_MOISTURE_E", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });  // Instance 10
            ADI_List.Add(new ADI_Entry { iInstance = 11, pacName = "UNSCALED_AVERAGE_F", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 11
            ADI_List.Add(new ADI_Entry { iInstance = 12, pacName = "UNSCALED_AVERAGE_V", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 12
            ADI_List.Add(new ADI_Entry { iInstance = 13, pacName = "UNSCALED_AVERAGE_E", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 13
            ADI_List.Add(new ADI_Entry { iInstance = 14, pacName = "MOISTURE_AVERAGE_F", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 14
            ADI_List.Add(new ADI_Entry { iInstance = 15, pacName = "MOISTURE_AVERAGE_V", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 15
            ADI_List.Add(new ADI_Entry { iInstance = 16, pacName = "MOISTURE_AVERAGE_E", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });   // Instance 16
            ADI_List.Add(new ADI_Entry { iInstance = 17, pacName = "ELECTRONICS_TEMP", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });    // Instance 17
            ADI_List.Add(new ADI_Entry { iInstance = 18, pacName = "RESONATOR_TEMP", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });      // Instance 18
            ADI_List.Add(new ADI_Entry { iInstance = 19, pacName = "MATERIAL_TEMP", bDataType = 18, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 10 });        // Instance 19
            ADI_List.Add(new ADI_Entry { iInstance = 20, pacName = "DIGITAL_OUTPUTS", bDataType = 5, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 6 });        // Instance 20
            ADI_List.Add(new ADI_Entry { iInstance = 21, pacName = "AVERAGING_STATUS", bDataType = 5, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 6 });       // Instance 21
            ADI_List.Add(new ADI_Entry { iInstance = 22, pacName = "UPDATED", bDataType = 5, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 6 });              // Instance 22
            ADI_List.Add(new ADI_Entry { iInstance = 23, pacName = "AVAILABLE_SENSORS", bDataType = 5, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 6 });      // Instance 23
            ADI_List.Add(new ADI_Entry { iInstance = 24, pacName = "SEARCH_STATUS", bDataType = 5, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 6 });          // Instance 24    
            ADI_List.Add(new ADI_Entry { iInstance = 25, pacName = "SEARCH_NETWORK", bDataType = 5, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 6 });          // Instance 25
            ADI_List.Add(new ADI_Entry { iInstance = 26, pacName = "RESERVED_01", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 26
            ADI_List.Add(new ADI_Entry { iInstance = 27, pacName = "RESERVED_02", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 27
            ADI_List.Add(new ADI_Entry { iInstance = 28, pacName = "RESERVED_03", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 28
            ADI_List.Add(new ADI_Entry { iInstance = 29, pacName = "RESERVED_04", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 29
            ADI_List.Add(new ADI_Entry { iInstance = 30, pacName = "RESERVED_05", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 30
            ADI_List.Add(new ADI_Entry { iInstance = 31, pacName = "RESERVED_06", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 31
            ADI_List.Add(new ADI_Entry { iInstance = 32, pacName = "RESERVED_07", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 32
            ADI_List.Add(new ADI_Entry { iInstance = 33, pacName = "RESERVED_08", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 33
            ADI_List.Add(new ADI_Entry { iInstance = 34, pacName = "RESERVED_09", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 34
            ADI_List.Add(new ADI_Entry { iInstance = 35, pacName = "RESERVED_10", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 35
            ADI_List.Add(new ADI_Entry { iInstance = 36, pacName = "RESERVED_11", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 36
            ADI_List.Add(new ADI_Entry { iInstance = 37, pacName = "RESERVED_12", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 37
            ADI_List.Add(new ADI_Entry { iInstance = 38, pacName = "RESERVED_13", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 38
            ADI_List.Add(new ADI_Entry { iInstance = 39, pacName = "RESERVED_14", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 39
            ADI_List.Add(new ADI_Entry { iInstance = 40, pacName = "RESERVED_15", bDataType = 6, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 8 });       // Instance 40
            ADI_List.Add(new ADI_Entry { iInstance = 41, pacName = "RESERVED_16", bDataType = 5, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 6 });       // Instance 41

            // Same ordering rules as in the standard map: entries are visited in this order, and
            // the 65535 PD_END_MAP entry closes the list.
            ADI_DefaultMap.Clear();
            ADI_DefaultMap.Add(new AD_DefaultMapType(1, PD_DirType.PD_READ, 0, 0));  //(0x101)
            ADI_DefaultMap.Add(new AD_DefaultMapType(2, PD_DirType.PD_READ, 0, 0));  //(0x102)
            ADI_DefaultMap.Add(new AD_DefaultMapType(3, PD_DirType.PD_READ, 0, 0));  //(0x103)
            ADI_DefaultMap.Add(new AD_DefaultMapType(4, PD_DirType.PD_READ, 0, 0));  //(0x104)
            ADI_DefaultMap.Add(new AD_DefaultMapType(5, PD_DirType.PD_WRITE, 0, 0));  //(0x105)
            ADI_DefaultMap.Add(new AD_DefaultMapType(6, PD_DirType.PD_WRITE, 0, 0));  //(0x106)
            ADI_DefaultMap.Add(new AD_DefaultMapType(7, PD_DirType.PD_WRITE, 0, 0));  //(0x107)
            ADI_DefaultMap.Add(new AD_DefaultMapType(8, PD_DirType.PD_WRITE, 0, 0));  //(0x108)
            ADI_DefaultMap.Add(new AD_DefaultMapType(9, PD_DirType.PD_WRITE, 0, 0));  //(0x109)
            ADI_DefaultMap.Add(new AD_DefaultMapType(10, PD_DirType.PD_WRITE, 0, 0));  //(0x10A)
            ADI_DefaultMap.Add(new AD_DefaultMapType(11, PD_DirType.PD_WRITE, 0, 0));  //(0x10B)
            ADI_DefaultMap.Add(new AD_DefaultMapType(12, PD_DirType.PD_WRITE, 0, 0));  //(0x10C)
            ADI_DefaultMap.Add(new AD_DefaultMapType(13, PD_DirType.PD_WRITE, 0, 0));  //(0x10D)
            ADI_DefaultMap.Add(new AD_DefaultMapType(14, PD_DirType.PD_WRITE, 0, 0));  //(0x10E)
            ADI_DefaultMap.Add(new AD_DefaultMapType(15, PD_DirType.PD_WRITE, 0, 0));  //(0x10F)
            ADI_DefaultMap.Add(new AD_DefaultMapType(16, PD_DirType.PD_WRITE, 0, 0));  //(0x110)
            ADI_DefaultMap.Add(new AD_DefaultMapType(17, PD_DirType.PD_WRITE, 0, 0));  //(0x111)
            ADI_DefaultMap.Add(new AD_DefaultMapType(18, PD_DirType.PD_WRITE, 0, 0));  //(0x112)
            ADI_DefaultMap.Add(new AD_DefaultMapType(19, PD_DirType.PD_WRITE, 0, 0));  //(0x113)
            ADI_DefaultMap.Add(new AD_DefaultMapType(20, PD_DirType.PD_WRITE, 0, 0));  //(0x114)
            ADI_DefaultMap.Add(new AD_DefaultMapType(21, PD_DirType.PD_WRITE, 0, 0));  //(0x115)
            ADI_DefaultMap.Add(new AD_DefaultMapType(22, PD_DirType.PD_WRITE, 0, 0));  //(0x116)
            ADI_DefaultMap.Add(new AD_DefaultMapType(23, PD_DirType.PD_WRITE, 0, 0));  //(0x117)
            ADI_DefaultMap.Add(new AD_DefaultMapType(24, PD_DirType.PD_WRITE, 0, 0));  //(0x118)
            ADI_DefaultMap.Add(new AD_DefaultMapType(25, PD_DirType.PD_WRITE, 0, 0));     //(0x119)
            ADI_DefaultMap.Add(new AD_DefaultMapType(26, PD_DirType.PD_READ, 0, 0));    //(0x11A)
            ADI_DefaultMap.Add(new AD_DefaultMapType(27, PD_DirType.PD_READ, 0, 0));    //(0x11B)
            ADI_DefaultMap.Add(new AD_DefaultMapType(28, PD_DirType.PD_READ, 0, 0));    //(0x11C)
            ADI_DefaultMap.Add(new AD_DefaultMapType(29, PD_DirType.PD_READ, 0, 0));    //(0x11D)
            ADI_DefaultMap.Add(new AD_DefaultMapType(30, PD_DirType.PD_READ, 0, 0));    //(0x11E) 
            ADI_DefaultMap.Add(new AD_DefaultMapType(31, PD_DirType.PD_READ, 0, 0));    //(0x11F) 
            ADI_DefaultMap.Add(new AD_DefaultMapType(32, PD_DirType.PD_READ, 0, 0));    //(0x120) 
            ADI_DefaultMap.Add(new AD_DefaultMapType(33, PD_DirType.PD_READ, 0, 0));    //(0x121) 
            ADI_DefaultMap.Add(new AD_DefaultMapType(34, PD_DirType.PD_READ, 0, 0));    //(0x122) 
            ADI_DefaultMap.Add(new AD_DefaultMapType(35, PD_DirType.PD_READ, 0, 0));    //(0x123) 
            ADI_DefaultMap.Add(new AD_DefaultMapType(36, PD_DirType.PD_READ, 0, 0));    //(0x124) 
            ADI_DefaultMap.Add(new AD_DefaultMapType(37, PD_DirType.PD_READ, 0, 0));    //(0x125) 
            ADI_DefaultMap.Add(new AD_DefaultMapType(38, PD_DirType.PD_READ, 0, 0));    //(0x126) 
            ADI_DefaultMap.Add(new AD_DefaultMapType(39, PD_DirType.PD_READ, 0, 0));    //(0x127) 
            ADI_DefaultMap.Add(new AD_DefaultMapType(40, PD_DirType.PD_READ, 0, 0));    //(0x128) 
            ADI_DefaultMap.Add(new AD_DefaultMapType(41, PD_DirType.PD_READ, 0, 0));    //(0x129) 
            ADI_DefaultMap.Add(new AD_DefaultMapType(65535, PD_DirType.PD_END_MAP, 0, 0));

            ADI_Values.Clear();
            ADI_Values.Add(1, (ushort)0);
            ADI_Values.Add(2, 0u);
            ADI_Values.Add(3, (ushort)0);
            ADI_Values.Add(4, (ushort)0);
            ADI_Values.Add(5, 0.0f);
            ADI_Values.Add(6, 0.0f);
            ADI_Values.Add(7, 0.0f);
            ADI_Values.Add(8, 0.0f);
            ADI_Values.Add(9, 0.0f);
            ADI_Values.Add(10, 0.0f);
            ADI_Values.Add(11, 0.0f);
            ADI_Values.Add(12, 0.0f);
            ADI_Values.Add(13, 0.0f);
            ADI_Values.Add(14, 0.0f);
            ADI_Values.Add(15, 0.0f);
            ADI_Values.Add(16, 0.0f);
            ADI_Values.Add(17, 0.0f);
            ADI_Values.Add(18, 0.0f);
            ADI_Values.Add(19, 0.0f);
            ADI_Values.Add(20, (ushort)0);
            ADI_Values.Add(21, (ushort)0);
            ADI_Values.Add(22, (ushort)0);
            ADI_Values.Add(23, (ushort)0);
            ADI_Values.Add(24, (ushort)0);
            ADI_Values.Add(25, (ushort)0);
            // Instances 26 to 40 are uint slots read through APPL_Get_ADI_Data_UInt32, and
            // instance 41 is a ushort slot.
            ADI_Values.Add(26, 0u);
            ADI_Values.Add(27, 0u);
            ADI_Values.Add(28, 0u);
            ADI_Values.Add(29, 0u);
            ADI_Values.Add(30, 0u);
            ADI_Values.Add(31, 0u);
            ADI_Values.Add(32, 0u);
            ADI_Values.Add(33, 0u);
            ADI_Values.Add(34, 0u);
            ADI_Values.Add(35, 0u);
            ADI_Values.Add(36, 0u);
            ADI_Values.Add(37, 0u);
            ADI_Values.Add(38, 0u);
            ADI_Values.Add(39, 0u);
            ADI_Values.Add(40, 0u);
            ADI_Values.Add(41, (ushort)0);

        }

        // Methods to add new ADIs to the driver.  This method is the demo map.
        public void CreateDemoMap()
        {
            // Declares four ADIs but maps and stores values only for instances 1 (PD_WRITE) and 2
            // (PD_READ). Instances 3 and 4 have no ADI_Values slot, so Get_ADI_UInt16(3) throws
            // KeyNotFoundException, while Set_ADI(3, ...) adds a slot that UpdateADIValues never
            // visits.
            ADI_List.Clear();
            ADI_List.Add(new ADI_Entry { iInstance = 1, pacName = "SPEED", bDataType = 5, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 6 }); // Instance 1
            ADI_List.Add(new ADI_Entry { iInstance = 2, pacName = "REF_SPEED", bDataType = 5, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 6 });       // Instance 2
            ADI_List.Add(new ADI_Entry { iInstance = 3, pacName = "SPED2", bDataType = 5, bNumOfElements = 1, bDesc = 9, dataTypeStructure = 6 });      // Instance 3
            ADI_List.Add(new ADI_Entry { iInstance = 4, pacName = "REF_SPED2", bDataType = 5, bNumOfElements = 1, bDesc = 19, dataTypeStructure = 6 });  // Instance 4
          
            ADI_DefaultMap.Clear();
            ADI_DefaultMap.Add(new AD_DefaultMapType(1, PD_DirType.PD_WRITE, 0, 0));  //(0x101)
            ADI_DefaultMap.Add(new AD_DefaultMapType(2, PD_DirType.PD_READ, 0, 0));   //(0x102)
            ADI_DefaultMap.Add(new AD_DefaultMapType(65535, PD_DirType.PD_END_MAP, 0, 0));

            ADI_Values.Clear();
            ADI_Values.Add(1, (ushort)0);
            ADI_Values.Add(2, (ushort)0);
        }

        public void Start()
        {
            // To use a non-standard map, call a map builder before this, since INIT builds the
            // standard map only when ADI_List is empty.
            try
            {
                // Raised before the timer starts, so the first tick's end-of-tick check schedules
                // the next one.
                IsRunning = true;
                // A fresh stopwatch for each Start; every tick restarts it to measure its own
                // duration.
                stateMachineEventStopWatch = new Stopwatch();
                Console.WriteLine("Module Hardware Setup Complete");
                // Release, a 500 ms pause, then reset; the sequence ends with ABCC_SYS_HWReset,
                // and the INIT state calls ABCC_SYS_HWReleaseReset only after ABCC_StartDriver
                // succeeds.
                ABCC_SYS_HWReleaseReset();
                Thread.Sleep(500);
                ABCC_SYS_HWReset();
                // The first tick runs about 30 ms later in whatever state AbccHandlerState holds,
                // which is APPL_INIT after construction and APPL_ABCCRESET after Stop.
                stateMachineTimer.Start();
                Console.WriteLine("State Machine Started");
            }
            catch (Exception ex)
            {
                // Failures are written to the console and not rethrown to the caller.
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
            }
        }

        public void Stop()
        {
            // Clearing IsRunning first means a tick that starts during the 200 ms wait does not
            // restart the timer, and the APPL_ABCCRESET state makes such a tick shut the driver
            // down and reset the module.
            IsRunning = false;
            AbccHandlerState = APPL_AbccHandlerStateType.APPL_ABCCRESET;
            Thread.Sleep(200);
            // Stopping the timer after the wait covers the case where no tick ran during it; a
            // later Start resumes from APPL_ABCCRESET, so its first tick resets the module before
            // INIT.
            stateMachineTimer.Stop();
        }

        public void Reset()
        {
            // With API_LOADED cleared, the first RUN pass after this reset logs the detected
            // network and schedules one more reset, just as on the first start.
            API_LOADED = false;
            // Takes effect on the next tick; it does not start the timer, so a stopped machine
            // does nothing until Start.
            AbccHandlerState = APPL_AbccHandlerStateType.APPL_ABCCRESET;
        }

        public NetworkType GetNetworkType()
        {
            // Only on Unix is the library queried and Network updated; elsewhere this returns
            // UNSPECIFIED and leaves Network unchanged, although each tick still queries the
            // library directly.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
            {
                var networkType = (NetworkType)ABCC_GetNetworkType();
                Network = networkType;
                return networkType;
            }
            else
            {
                return NetworkType.UNSPECIFIED;
            }
        }

        // This method encapsulates the API state machine
        private void RunStateMachineEvent(Object sender, ElapsedEventArgs e)
        {
            // One tick: refresh the cached identity values, advance the state machine by one step
            // through APPL_HandleAbcc, react to the returned status, then schedule the next tick
            // so that tick starts stay about TIMER_INTERVAL apart.
            try
            {
                lock (executingStateMachine)
                {
                    // Stopping first keeps AutoReset from raising another callback while this one
                    // runs; the timer is started again only at the end, so a tick that throws
                    // leaves it stopped.
                    stateMachineTimer.Stop();
                    stateMachineEventStopWatch.Restart();

                    // Retried on every tick for as long as the library keeps returning 0.
                    if (SerialNumber == 0)
                    {
                        SerialNumber = ABCC_GetSerialNumber();
                    }
                    // Read before APPL_HandleAbcc, so the INIT state's Profibus check and the RUN
                    // state's address handling see a value fetched on this or an earlier tick.
                    if (Network == NetworkType.UNSPECIFIED || Network == NetworkType.INITIALIZING)
                    {
                        Network = (NetworkType)ABCC_GetNetworkType();
                    }

                    // APPL_HandleAbcc returns the status recorded by the states, so a failure
                    // (and the HALT it leads to) stays shown until a reset clears it.
                    AbccHandlerStatus = APPL_HandleAbcc();
                    switch (AbccHandlerStatus)
                    {
                        case APPL_AbccHandlerStatusType.APPL_MODULE_NO_ERROR:
                            // check if module reset is pending
                            lastAnbState = anbState;
                            // The status still reads NO_ERROR right after APPL_ABCCRESET, so these
                            // reads also run on the tick that performed a reset.
                            anbState = APPL_Get_AnbStateType();
                            anbExceptionCode = APPL_Get_AnbStateExceptionCode();
                            // Both conditions must hold; for example, state 7 with code 3 changes
                            // nothing. The reset is carried out on the next tick, when
                            // APPL_HandleAbcc reaches the APPL_ABCCRESET case.
                            if (anbState == 7 & anbExceptionCode == 5)
                            {
                                Console.WriteLine("CompactCom Reset Detected");
                                // Set the reset state
                                AbccHandlerState = APPL_AbccHandlerStateType.APPL_ABCCRESET;
                            }
                            break;

                        // Check if module reset is pending.
                        case APPL_AbccHandlerStatusType.APPL_MODULE_RESET:
                            // Schedules the same reset as the exception-code branch above; it is
                            // carried out on the next tick.
                            Console.WriteLine("CompactCom Reset Requested");
                            AbccHandlerState = APPL_AbccHandlerStateType.APPL_ABCCRESET;
                            break;

                        // Other statuses, such as APPL_MODULE_NOT_DETECTED or
                        // APPL_MODULE_NOT_ANSWERING after a halt, leave AbccHandlerState alone, so
                        // the machine stays in APPL_HALT until Stop or Reset forces
                        // APPL_ABCCRESET.
                        default:
                            break;
                    }

                    stateMachineEventStopWatch.Stop();
                    // Example: a tick that took 12 ms sets the next interval to 18 ms, so ticks
                    // start about 30 ms apart. A tick of 30 ms or more, or one after Stop, uses
                    // the full 30 ms. The subtraction never reaches zero, which
                    // System.Timers.Timer rejects as an interval.
                    if (IsRunning && stateMachineEventStopWatch.ElapsedMilliseconds < TIMER_INTERVAL)
                    {
                        stateMachineTimer.Interval = TIMER_INTERVAL - stateMachineEventStopWatch.ElapsedMilliseconds;
                    }
                    else
                    {
                        stateMachineTimer.Interval = TIMER_INTERVAL;
                    }

                    if (IsRunning)
                    {
                        stateMachineTimer.Start();
                    }
                    else
                    {
                        // The timer is left stopped here; only Start sets it going again.
                        Console.WriteLine("CompactCom Stop Requested.  State machine Stopped");
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from the tick is logged and the timer is stopped; IsRunning is not
                // cleared, and only Start resumes ticking.
                Console.WriteLine("compactCom: State Machine Error");
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                stateMachineTimer.Stop();
            }
        }

        // old main
        private APPL_AbccHandlerStatusType APPL_HandleAbcc()
        {
            // Runs exactly one step per call and returns AbccHandlerStatus as that step left it. A
            // normal start goes INIT, then WAITCOM for as many ticks as the module needs, then one
            // RUN pass that sets API_LOADED and schedules APPL_ABCCRESET, then INIT, WAITCOM and
            // RUN again, with RUN repeating every tick from then on. APPL_HALT has no case, so a
            // halted machine does nothing here.
            ABCC_CommunicationStateType abcCommunicationState = ABCC_CommunicationStateType.ABCC_NOT_READY_FOR_COMMUNICATION;
            switch (AbccHandlerState)
            {
                case APPL_AbccHandlerStateType.APPL_INIT:
                    // check if a module is detected
                    if (ABCC_SYS_ModuleDetect() < 1)
                    {
                        // The failure is only recorded here; the following steps still run, but
                        // the status blocks APPL_Create_ADIs and turns the state into APPL_HALT at
                        // the end of this case.
                        AbccHandlerStatus = APPL_AbccHandlerStatusType.APPL_MODULE_NOT_DETECTED;
                    }
                    Console.WriteLine("Module Detected");
                    // set address if enabled
                    if (Network == NetworkType.PROFIBUS_DPV1)
                    {
                        try
                        {
                            // The text is converted to Int16 and then to a byte, so "12" gives 12,
                            // while "300" (OverflowException) or "abc" (FormatException) falls
                            // into the catch, which sets node address 1.
                            var nodeAddress = Convert.ToInt16(FieldbusAddress);
                            APPL_SetAddress(Convert.ToByte(nodeAddress));
                            Console.WriteLine("Profibus Address Set: " + FieldbusAddress.ToString());
                        }
                        catch
                        {
                            APPL_SetAddress(1);
                            Console.WriteLine("Address invalid.  Address Set: 1");
                        }
                    }
                    // Create ADIs: the standard map, unless a map was chosen before Start
                    if (ADI_List.Count == 0)
                        lock (updating_ADI_List) CreateStandardMap();
                    // Skipped when no module was detected, though the driver start below is still
                    // attempted.
                    if (AbccHandlerStatus == APPL_AbccHandlerStatusType.APPL_MODULE_NO_ERROR)
                    {
                        // ToArray makes fresh arrays, so anything the library writes back through
                        // the [In, Out] array does not reach ADI_List. The count comes from
                        // ADI_List, and no count is passed for the default map, which carries its
                        // own PD_END_MAP entry.
                        APPL_Create_ADIs(ADI_List.ToArray(), (UInt16)ADI_List.Count, ADI_DefaultMap.ToArray());
                    }
                    Console.WriteLine("ADIs Created");
                    // start driver
                    if (ABCC_StartDriver(0) == ABCC_ErrorCodeType.ABCC_EC_NO_ERROR)
                    {
                        // On success the reset is released and the following ticks poll for
                        // readiness; a status already set to NOT_DETECTED above still overrides
                        // this with APPL_HALT just below.
                        ABCC_SYS_HWReleaseReset();
                        AbccHandlerState = APPL_AbccHandlerStateType.APPL_WAITCOM;
                        Console.WriteLine("Driver Started");
                    }
                    else
                    {
                        // Any error code from the driver start ends in APPL_HALT through the
                        // status check below.
                        AbccHandlerStatus = APPL_AbccHandlerStatusType.APPL_MODULE_NOT_ANSWERING;
                        Console.WriteLine("Driver Failed To Start");
                    }
                    // checkstatus
                    if (AbccHandlerStatus != APPL_AbccHandlerStatusType.APPL_MODULE_NO_ERROR)
                    {
                        // Overwrites APPL_WAITCOM whenever an earlier step in this case recorded a
                        // failure.
                        AbccHandlerState = APPL_AbccHandlerStateType.APPL_HALT;
                    }
                    break;

                case APPL_AbccHandlerStateType.APPL_WAITCOM:
                    // check communication state
                    Console.WriteLine("Checking Ready For Communication");
                    // A not-ready result leaves the state as it is, so polling repeats every tick
                    // with no limit on the number of attempts, and each poll writes a console
                    // line.
                    abcCommunicationState = ABCC_isReadyForCommunication();
                    if (abcCommunicationState == ABCC_CommunicationStateType.ABCC_READY_FOR_COMMUNICATION)
                    {
                        AbccHandlerState = APPL_AbccHandlerStateType.APPL_RUN;
                        Console.WriteLine("Running");
                    }
                    else if (abcCommunicationState == ABCC_CommunicationStateType.ABCC_COMMUNICATION_ERROR)
                    {
                        Console.WriteLine("Communication Error");
                        AbccHandlerState = APPL_AbccHandlerStateType.APPL_HALT;
                        AbccHandlerStatus = APPL_AbccHandlerStatusType.APPL_MODULE_NOT_ANSWERING;
                    }
                    break;

                case APPL_AbccHandlerStateType.APPL_RUN:
                    // RUN THE API
                    APPL_TriggerWrPdUpdate();
                    // Order matters: the library is driven first, then UpdateADIValues copies
                    // values in both directions, and only after that may this pass schedule a
                    // reset.
                    APPL_RunDriver();
                    UpdateADIValues();
                    // Write the network address (PROFINET, Ethernet/IP) when requested, then reset the module
                    if (updateAddress)
                    {
                        if (Network == NetworkType.PROFINET_IRT)
                        {
                            try
                            {
                                String[] fields = FieldbusAddress.Split('.');
                                Byte[] ip = new Byte[4];
                                if (fields.Length == 4)
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        var value = Convert.ToInt16(fields[i]);
                                        ip[i] = Convert.ToByte(value);
                                    }
                                    APPL_SetDefaultIPAddress(ip);
                                }
                                else
                                    throw new FormatException();
                                // fields.Length is always 4 when this line runs, so this is the
                                // last octet.
                                APPL_SetAddress(ip[fields.Length - 1]);
                                Console.WriteLine("PROFINET Address Set: " + FieldbusAddress);
                                // After a valid address the module is reset so it restarts with
                                // it; the fallback branch reaches the same reset through the
                                // updateAddress check at the end of this case.
                                AbccHandlerState = APPL_AbccHandlerStateType.APPL_ABCCRESET;
                            }
                            catch
                            {
                                // Writes the fixed fallback address; unlike the success path, it
                                // does not call APPL_SetAddress.
                                Byte[] defaultAddress = new Byte[4] { 192, 168, 0, 1 };
                                APPL_SetDefaultIPAddress(defaultAddress);
                                Console.WriteLine("PROFINET Address invalid.  Address Set: 192.168.0.1");
                            }
                        }
                        else if (Network == NetworkType.ETHERNET_IP)
                        {
                            try
                            {
                                // Same parsing, example and fallback rules as the PROFINET_IRT
                                // branch above.
                                String[] fields = FieldbusAddress.Split('.');
                                Byte[] ip = new Byte[4];
                                if (fields.Length == 4)
                                {
                                    for (int i = 0; i < 4; i++)
                                    {
                                        var value = Convert.ToInt16(fields[i]);
                                        ip[i] = Convert.ToByte(value);
                                    }
                                    APPL_SetDefaultIPAddress(ip);
                                }
                                else
                                    throw new FormatException();
                                APPL_SetAddress(ip[fields.Length - 1]);
                                Console.WriteLine("Ethernet/IP Address Set: " + FieldbusAddress);
                                AbccHandlerState = APPL_AbccHandlerStateType.APPL_ABCCRESET;
                            }
                            catch
                            {
                                Byte[] defaultAddress = new Byte[4] { 192, 168, 0, 1 };
                                APPL_SetDefaultIPAddress(defaultAddress);
                                Console.WriteLine("Ethernet/IP Address invalid.  Address Set: 192.168.0.1");
                            }
                        }
                    }
                    // Check to see if a Fieldbus module is present so that necessary APIs can be loaded.
                    if (Network != NetworkType.INITIALIZING && !API_LOADED)
                    {
                        // Runs on the first RUN pass of the object and on the first one after each
                        // Reset, but is put off while Network is INITIALIZING. It logs the
                        // network, sets API_LOADED and schedules a reset; UNSPECIFIED passes the
                        // check and is logged as unspecified.
                        if (Network == NetworkType.PROFINET_IRT)
                        {
                            Console.WriteLine("PROFINET Module Detected: " + Enum.GetName(typeof(NetworkType), Network));
                        }
                        else if (Network == NetworkType.ETHERNET_IP)
                        {
                            Console.WriteLine("Ethernet/IP Module Detected: " + Enum.GetName(typeof(NetworkType), Network));
                        }
                        else if (Network == NetworkType.PROFIBUS_DPV1)
                        {
                            Console.WriteLine("Profibus Module Detected: " + Enum.GetName(typeof(NetworkType), Network));
                        }
                        else
                        {
                            Console.WriteLine("Unspecified Module Detected: " + Enum.GetName(typeof(NetworkType), Network));
                        }
                        API_LOADED = true;
                        AbccHandlerState = APPL_AbccHandlerStateType.APPL_ABCCRESET;
                    }
                    // Applies to every network, including Profibus, whose node address is set in
                    // INIT, and the failed-parse fallbacks, so any FieldbusAddress change leads to
                    // a reset; APPL_ABCCRESET then clears the flag.
                    if (updateAddress)
                        AbccHandlerState = APPL_AbccHandlerStateType.APPL_ABCCRESET;
                    break;

                case APPL_AbccHandlerStateType.APPL_ABCCRESET:
                    // Hard reset the hardware module.  
                    Console.WriteLine("Applying reset");
                    // The driver is shut down before the hardware reset, and INIT releases the
                    // reset again after the driver restarts. Resetting the status is what lets a
                    // halted machine recover, and clearing updateAddress ends the address-reset
                    // cycle.
                    ABCC_ShutdownDriver();
                    ABCC_SYS_HWReset();
                    AbccHandlerState = APPL_AbccHandlerStateType.APPL_INIT;
                    AbccHandlerStatus = APPL_AbccHandlerStatusType.APPL_MODULE_NO_ERROR;
                    updateAddress = false;

                    break;
            }
            return AbccHandlerStatus;
        }

        private void UpdateADIValues()
        {
            try
            {
                // Holds updating_ADI_List for the whole pass, so Get_ADI_* and Set_ADI callers
                // wait for it and never see the dictionary part-way through a transfer.
                lock (updating_ADI_List)
                {

                    // Get the current state
                    ABP_AnbStateType anbState = (ABP_AnbStateType)ABCC_AnbState();

                    // Values move only while the library reports ABP_ANB_STATE_PROCESS_ACTIVE; in
                    // any other state the dictionary keeps its last values, and values stored with
                    // Set_ADI wait.
                    if (anbState == ABP_AnbStateType.ABP_ANB_STATE_PROCESS_ACTIVE)
                    {
                        // ADI values
                        foreach (AD_DefaultMapType item in ADI_DefaultMap)
                        {
                            // PD_WRITE entries push the stored value into the library, and PD_READ
                            // entries replace it with the library's value, with the call chosen by
                            // the boxed type. A missing ADI_Values key throws KeyNotFoundException
                            // into the catch below and ends the pass at that entry.
                            switch (item.eDir)
                            {
                                case PD_DirType.PD_WRITE:
                                    // A write slot holding a uint matches neither branch and is
                                    // not sent, since only float and UInt16 setters are declared.
                                    if (ADI_Values[item.iInstance].GetType() == typeof(float))
                                    {
                                        APPL_Set_ADI_DataF(item.iInstance, (float)ADI_Values[item.iInstance]);
                                    }
                                    else if (ADI_Values[item.iInstance].GetType() == typeof(UInt16))
                                    {
                                        APPL_Set_ADI_Data_UInt16(item.iInstance, (UInt16)ADI_Values[item.iInstance]);
                                    }
                                    break;

                                case PD_DirType.PD_READ:
                                    if (ADI_Values[item.iInstance].GetType() == typeof(float))
                                    {
                                        // Each read result is boxed again with the same type, so
                                        // reads never change a slot's type; only Set_ADI can.
                                        ADI_Values[item.iInstance] = APPL_Get_ADI_DataF(item.iInstance);
                                    }
                                    else if (ADI_Values[item.iInstance].GetType() == typeof(UInt16))
                                    {
                                        ADI_Values[item.iInstance] = APPL_Get_ADI_Data_UInt16(item.iInstance);
                                    }
                                    else if (ADI_Values[item.iInstance].GetType() == typeof(UInt32))
                                    {
                                        ADI_Values[item.iInstance] = APPL_Get_ADI_Data_UInt32(item.iInstance);
                                    }
                                    break;

                                default:
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("ERROR................COMPACTCOM ERROR........................ERROR");
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.InnerException);
                Console.WriteLine(ex.StackTrace);
                stateMachineTimer.Stop();
            }
        }

        /// <summary>
        /// Queries the library on every call and does not update the SerialNumber property.
        /// </summary>
        public uint GetSerialNumber()
        {
            return ABCC_GetSerialNumber();
        }

        public ushort Get_ADI_UInt16(int ADI)
        {
            // Unboxing requires the exact stored type: this works only on ushort slots, throws
            // InvalidCastException on a uint or float slot, and throws KeyNotFoundException for an
            // instance with no slot.
            lock (updating_ADI_List)
            {
                return (UInt16)ADI_Values[ADI];
            }
        }

        public uint Get_ADI_UInt32(int ADI)
        {
            // Works only on uint slots, such as instance 2 in the standard maps and 26-40 in the
            // longer one.
            lock (updating_ADI_List)
            {
                return (UInt32)ADI_Values[ADI];
            }
        }

        public float Get_ADI_Float(int ADI)
        {
            // Works only on float slots, which are instances 5-19 in both standard maps.
            lock (updating_ADI_List)
            {
                return (float)ADI_Values[ADI];
            }
        }

        public void Set_ADI(int ADI, UInt16 valueToSet)
        {
            // Replaces the slot with a boxed ushort even if it held a float or uint, which changes
            // how UpdateADIValues transfers that instance and which getter can read it; an absent
            // key is added. A constant int argument such as 3 binds to this overload, while an int
            // variable binds to the float one.
            lock (updating_ADI_List)
            {
                ADI_Values[ADI] = valueToSet;
            }
        }

        public void Set_ADI(int ADI, float valueToSet)
        {
            // Storing a float into a ushort slot turns it into a float slot, so the next write
            // pass calls APPL_Set_ADI_DataF for that instance.
            lock (updating_ADI_List)
            {
                ADI_Values[ADI] = valueToSet;
            }
        }

        public int[] GetIPAddress()
        {
            byte[] IP_AddrBytes = new byte[4];
            int[] IP_AddrInt = new int[4];

            // BitConverter orders bytes by the machine's endianness, so on a little-endian host
            // element 0 is the lowest-order byte of lIpAddr; each byte is widened to int, giving
            // values from 0 to 255.
            IP_AddrBytes = BitConverter.GetBytes(APPL_GetIPConfig().lIpAddr);

            IP_AddrInt[0] = IP_AddrBytes[0];
            IP_AddrInt[1] = IP_AddrBytes[1];
            IP_AddrInt[2] = IP_AddrBytes[2];
            IP_AddrInt[3] = IP_AddrBytes[3];

            return IP_AddrInt;
        }

        public string GetIPAddressString()
        {
            byte[] IP_AddrBytes = new byte[4];
            int[] IP_AddrInt = new int[4];

            IP_AddrBytes = BitConverter.GetBytes(APPL_GetIPConfig().lIpAddr);

            IP_AddrInt[0] = IP_AddrBytes[0];
            IP_AddrInt[1] = IP_AddrBytes[1];
            IP_AddrInt[2] = IP_AddrBytes[2];
            IP_AddrInt[3] = IP_AddrBytes[3];

            return (IP_AddrInt[0].ToString() + '.' + IP_AddrInt[1].ToString() + '.' + IP_AddrInt[2].ToString() + '.' + IP_AddrInt[3].ToString());
        }
    }
}
