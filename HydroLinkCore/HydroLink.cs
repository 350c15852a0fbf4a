using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using RJCP.IO.Ports;
using System.Threading;

namespace HydroLinkCore
{
    public class HydroLink

    {
        private const Byte STX = 0x02;
        private const Byte ETX = 0x03;
        private const Byte DLE = 0x10;
        private const byte COMMA = 0x2c;    // From Bus Probe v1.09
        private const byte DECPOINT = 0x2e; // From Bus Probe v1.09

        /// <summary>
        /// The lock is static, so all HydroLink instances share it and exchanges on different
        /// channels also run one at a time.
        /// </summary>
        private static readonly object CommsLock = new object();
        public EventHandler<HydroLinkMessageReceivedEventArgs> OnMessageCreated;

        /// <summary>
        /// Enumeration describing Message Types
        /// </summary>
        public enum MessageType
        {
            Read,
            Write,
            Private,
            Action,
            READ = Read, SENSORREAD = Read, ReadSensor = Read, READVARIABLE = Read, QUERY = Read,
            WRITE = Write, SENSORWRITE = Write, WriteSensor = Write, COMMAND = Write,
            ACTION = Action,
            PRIVATE = Private, PrivateRead = Private, READ_PARAM = Private
        };
        /// <summary>
        /// Enumeration describing Interface types
        /// </summary>
        public enum IfaceType
        {
            SerialPort,
            USBPort,
            Socket,
            NoInterface
        };
        /// <summary>
        /// Enumeration describing all Status return codes
        /// </summary>
        public enum HLSTATUS
        {
            HL_OK,
            HL_FAIL,
            HL_CHANNEL_OPEN,
            HL_CHANNEL_NOT_OPEN,
            HL_CHANNEL_NOT_SET,
            HL_INVALID_CHANNEL,
            HL_NO_SENSORS_FOUND,
            HL_CHANNEL_BUSY,
            HL_CHANNEL_NOT_BUSY,
            HL_CHECKSUM_ERROR,
            HL_TIMEOUT,
            HL_EXCEPTION,
            HL_INVALID_ADDRESS,
            HL_INVALID_MSGNO,
            HL_INVALID_MSGTYPE,
            HL_PARAMETER_1_OUT_OF_RANGE,
            HL_INVALID_MESSAGE,
            HL_NOT_IMPLEMENTED,
            HL_DAMAGED,
            HS_INVALIDPARAMETER,
            HL_SUCCESS = HL_OK,
            Success = HL_OK
        };
        /// <summary>
        /// Enumeration for Message processing state
        /// </summary>
        enum MessageState
        {
            WAITING_FOR_STX,
            ADDRESS_CHECK,
            MESSAGE_NO_CHECK1,
            MESSAGE_NO_CHECK2,
            DATA_PROCESSING,
            DLE_CHAR,
            CHECKSUM1,
            CHECKSUM2
        };

        /// <summary>
        /// Enumeration for Serial Baud Rate
        /// </summary>
        public enum BaudRate
        {
            /// <summary>
            /// The numeric values are the codes written to the Ethernet adapter's baud byte in
            /// ConfigureEthernetDevice, not bits per second.
            /// </summary>
            B4800 = 3,
            B9600 = 2,
            B19200 = 1,
            B38400 = 0,
            B57600 = 9,
            B115200 = 8,
            B230400 = 10,
            B921600 = 12
        };
        /// <summary>
        /// Type defining Sensor information
        /// </summary>
        public struct SensorInfo
        {
            public int Address;
            [MarshalAs(UnmanagedType.BStr)]
            public String Name;
            [MarshalAs(UnmanagedType.BStr)]
            public String SensorID;
            public String FirmwareVersion;
            public int ProductType;
            public override string ToString()
            {
                return Address.ToString() + ": " + Name;
            }
        }
        /// <summary>
        /// Type defining Communications Object
        /// </summary>
        public struct CommObject
        {
            public IfaceType InterfaceType;
            public String Address;
            public BaudRate BaudRate;

            public override string ToString()
            {
                return Address.ToString();
            }
        }
        /// <summary>
        /// Type defining a Recieved Message
        /// </summary>
        public struct MessageStruct
        {
            public Byte[] Message;
            public int MessageLength;
            public SerialPortStream SerialDevice;
        }
        /// <summary>
        /// Type defining an Ethernet Device configuration
        /// </summary>
        public struct EthernetDevice
        {
            [MarshalAs(UnmanagedType.BStr)]
            public String IPAddress;
            public int Port;
            public bool DHCP;
            public String Gateway;
            public int BaudRate;
        }
        /// <summary>
        /// Function Pointer for the called function that is communicating the result of the Address Search
        /// </summary>
        /// <param name="Found"></param>
        public delegate void AddressSearch(bool Found);

        /// <summary>
        /// Event that can be used to allow the Calling Function to manage the searching of addresses
        /// <para>This event can be used instead of, or in addition to, the function pointer</para>
        /// </summary>
        public event AddressSearch SearchingNewAddress;



        private Guid id;                            // Unique ID. Guid is a .Net structure used generically
        public String Name               // This can be used to store a name that is required to link the channel to another object by a calling application

        {
            get { return name; }
            set { name = value; }
        }
        private String name = null;
        private IfaceType channeltype;              // The channel type to be used to open the communication channel
        private String channeladdress;              // The address on the communication channel to be connected to
        private bool channelopen;                   // Has the communication channel been successfully opened.
        private List<String> serialportlist = new List<string>();          // List of the currently available serial ports
        private List<String> ipaddresslist = new List<string>();           // List of the currently available IP Addresses with a HydroLink bus available on the Port.

        /// <summary>
        /// Set while an exchange is in progress. Public methods refuse to start, or to change
        /// channel settings, while it is true.
        /// </summary>
        private bool channelbusy;                   // True if a HydroLink message has been sent and we are awaiting a reply

        private BaudRate channelBaudRate;           // Contains the currently set baud rate of the serial channel
        public IfaceType ChannelType
        {
            get
            {
                return channeltype;
            }

            private set
            {
                channeltype = value;
            }
        }

        public string ChannelAddress
        {
            get
            {
                return channeladdress;
            }
        }

        public bool ChannelOpen
        {
            get
            {
                return channelopen;
            }

            private set
            {
                channelopen = value;
            }
        }

        public List<string> SerialPortList
        {
            get
            {
                return serialportlist;
            }

            private set
            {
            }
        }

        public bool ChannelBusy
        {
            get
            {
                return channelbusy;
            }

            private set
            {
                channelbusy = value;
            }
        }

        public BaudRate ChannelBaudRate
        {
            get
            {
                return channelBaudRate;
            }

            // Setting the property applies the rate first and then stores it, ignoring the status
            // returned.
            private set
            {
                SetBaudRate(value);
                channelBaudRate = value;
            }
        }

        public List<string> USBDeviceList
        {
            get
            {
                return usbdevicelist;
            }

            private set
            {
            }
        }

        public List<string> IPAddressList
        {
            get
            {
                return ipaddresslist;
            }

            private set
            {
            }
        }

        public EthernetDevice EthernetDeviceConfig
        {
            get
            {
                return ethernetdeviceconfig;
            }

            // The configuration is stored only when the adapter accepted it; on failure the old
            // value stays and no error is raised.
            set
            {
                if (ConfigureEthernetDevice(value))
                    ethernetdeviceconfig = value;
            }
        }

        public List<SensorInfo> Sensors
        {
            get
            {
                return sensors;
            }
        }

        public string ErrorText
        {
            get
            {
                return errortext;
            }
            private set
            {
                errortext = value;
            }
        }

        public bool CommaFormat
        {
            get
            {
                return commaformat;
            }

            private set
            {
                commaformat = value;
            }
        }

        public int SearchProgress
        {
            get
            {
                return searchprogress;
            }

            set
            {
                searchprogress = value;
            }
        }

        /// <summary>
        /// Where the Ethernet adapter discovery of SearchChannels is sent: the broadcast address
        /// unless set to one host, e.g. 127.0.0.1 for an adapter on this machine.
        /// </summary>
        public static string DiscoveryAddress { get; set; } = IPAddress.Broadcast.ToString();

        /// <summary>
        /// Logs how many messages have been sent since the last time it was reset
        /// </summary>
        public int MessagesSent { get; set; }

        /// <summary>
        /// Logs how many errors have been recorded since the last time it was reset
        /// </summary>
        public int Errors { get; set; }

        /// <summary>
        /// Calculates the comms reliability based on number of errors and messages sent
        /// </summary>
        public double CommsReliability { get
            {
                // Reported as a percentage of errors to sends, rounded to two places; 0 when no
                // errors. For 3 errors in 200 sends this gives 1.5. Errors counts failed replies,
                // so it can exceed MessagesSent if one send has several reply attempts.
                return (Errors > 0 ? Math.Round((double)Errors / MessagesSent * 100.0, 2) : 0.0);
            } }

        private String errortext = null;            // Where to store text specifying a problem encountered, useful for displaying to a user

        private SerialPortStream SerialDevice = new SerialPortStream();
        private FTD2XX_NET.FTDI USBDevice;

        private int searchprogress;
        private EthernetDevice ethernetdeviceconfig;
        private Stopwatch turnAroundTimer = new Stopwatch();
        private Stopwatch receiveTimer = new Stopwatch();
        private List<String> usbdevicelist = new List<string>();
        private List<SensorInfo> sensors = new List<SensorInfo>();
        private bool commaformat;

        /// <summary>
        /// Broadcast reply bytes and parser state persist between GetBroadcastReply calls so a
        /// reply split across reads is not lost.
        /// </summary>
        private byte[] BroadcastIncoming = new byte[1];
        MessageState BroadcastState = MessageState.WAITING_FOR_STX;

        /// <summary>
        /// HydroLink Constructor
        /// </summary>
        public HydroLink()
        {
            InitializeObject();     // Reset all variables to their defaults
        }

        /// <summary>
        /// HydroLink Constructor
        /// </summary>
        /// <param name="InterfaceTypeToSet">Used to set the Interface on Construction</param>
        /// <param name="ChannelAddressToSet">Used to set the Interface Address on Construction</param>
        public HydroLink(IfaceType InterfaceTypeToSet, String ChannelAddressToSet)
        {
            InitializeObject();     // Reset all variables to their defaults

            channeltype = InterfaceTypeToSet;    // Update the values only once InitialiseObject has been run
            channeladdress = ChannelAddressToSet;
        }

        /// <summary>
        /// HydroLink Constructor
        /// </summary>
        /// <param name="CommObjectToSet">Used to set the Interface Type, Address and BaudRate on Construction using a structure</param>
        public HydroLink(CommObject CommObjectToSet)
        {
            InitializeObject();     // Reset all variables to their defaults

            // These are set after InitializeObject, which would otherwise overwrite them with
            // defaults.
            channeltype = CommObjectToSet.InterfaceType;    // Update the values only once InitialiseObject has been run
            channeladdress = CommObjectToSet.Address;
            channelBaudRate = CommObjectToSet.BaudRate;
        }

        /// <summary>
        /// Function to reset objects variables to their defaults on Construction
        /// </summary>
        public void InitializeObject()
        {
            // The FTDI object is only made on Windows, and every USB path checks the same
            // condition before using it.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
                USBDevice = new FTD2XX_NET.FTDI();
            id = Guid.NewGuid();    // Always create ourselves a new unique identifier
            channeladdress = null;
            channelbusy = false;
            channelopen = false;
            channeltype = IfaceType.NoInterface;
            channelBaudRate = BaudRate.B9600;
            // Comma format follows the constructing thread's culture once; it is not updated if
            // the culture changes later.
            commaformat = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == "," ? true : false;
            errortext = null;
            name = null;
        }

        /// <summary>
        /// Function for setting the Interface Type to use
        /// </summary>
        /// <param name="ChnlType">Required Interface type</param>
        /// <returns>Returns HL_OK if everything goes to plan, otherwise HL_CHANNEL_OPEN or HL_FAIL</returns>
        public HLSTATUS SetChannelType(IfaceType ChnlType)
        {
            if (!ChannelOpen)
            {
                channeltype = ChnlType;
                errortext = "Channel Set";
                return HLSTATUS.HL_OK;
            }
            else
            {
                errortext = "Channel Already open";
                return HLSTATUS.HL_CHANNEL_OPEN;
            }
        }

        /// <summary>
        /// Function for searching all known interface types for connected HydroLink Instruments
        /// </summary>
        /// <returns>Returns HL_OK if channels are found otherwise FAIL</returns>
        public HLSTATUS SearchChannels()
        {
            if (SearchSerial() == 0 && SearchEthernet() == HLSTATUS.HL_OK)
            {
                errortext = "Channels successfully found";
                return HLSTATUS.HL_OK;
            }
            else
                return HLSTATUS.HL_FAIL;
        }

        /// <summary>
        /// Function for searching an individual interface type for connected HydroLink Instruments
        /// </summary>
        /// <param name="ChannelSearch">The required Interface type to search</param>
        /// <returns>Returns with HL_OK if channels are found otherwise FAIL or HL_INVALID_CHANNEL</returns>
        public HLSTATUS SearchChannels(IfaceType ChannelSearch)
        {
            HLSTATUS foundChannel;

            switch (ChannelSearch)
            {
                // USB searching always fails here; USB devices are listed by GetUSBDevices.
                case IfaceType.USBPort:
                    foundChannel = HLSTATUS.HL_FAIL;
                    break;
                case IfaceType.SerialPort:
                    foundChannel = SearchSerial();
                    break;
                case IfaceType.Socket:
                    foundChannel = SearchEthernet();
                    break;
                default:
                    foundChannel = HLSTATUS.HL_INVALID_CHANNEL;
                    break;
            }
            if (foundChannel == HLSTATUS.HL_OK)
            {
                errortext = "Channels successfully found";
                return HLSTATUS.HL_OK;
            }
            else
            {
                errortext = "Error searching for channels";
                return HLSTATUS.HL_FAIL;
            }
        }

        /// <summary>
        /// Function to set the channel address on the current interface type that will be communicated with.
        /// </summary>
        /// <param name="ChannelAd">
        /// <para>For Serial Ports the format is as standard e.g. COM1</para>
        /// <para>For USB Ports the format is that of the FDI Drivers &lt;USB Device&gt; &lt;Serial Number&gt;</para>
        /// <para>For Ethernet the format is as follows &lt;IP Address&gt;:&lt;Port&gt; e.g. 192.168.123.212:20002 (This can be optained using the SearchChannels(HydroLink.IfaceType.Socket) function)</para>
        /// </param>
        /// <returns>Returns HL_OK if channels are found otherwise FAIL or HL_INVALID_CHANNEL</returns>
	    public HLSTATUS SetChannelAddress(String ChannelAd)
        {
            if (channelbusy)
            {
                errortext = "Channel is Busy";
                return HLSTATUS.HL_CHANNEL_BUSY;
            }
            else if (channelopen)
            {
                errortext = "Channel is already open";
                return HLSTATUS.HL_CHANNEL_OPEN;
            }
            else if (ChannelAd != null)
            {
                channeladdress = ChannelAd;
                errortext = "Channel Address set";
                return HLSTATUS.HL_OK;
            }
            else
            {
                errortext = "Channel Address not valid";
                return HLSTATUS.HL_INVALID_ADDRESS;
            }
        }

        /// <summary>
        /// Function to open the currently configured channel
        /// </summary>
        /// <returns>Returns HL_OK if the connection is opened successfully otherwise returns HL_CHANNEL_NOT_SET or HL_CHANNEL_OPEN or HL_EXCEPTION on error</returns>
        public HLSTATUS OpenChannel()
        {
            return Open();
        }

        /// <summary>
        /// An alternative to the previous Open function
        /// </summary>
        /// <param name="ChannelAd">
        /// <para>For Serial Ports the format is as standard e.g. COM1</para>
        /// <para>For USB Ports the format is that of the FDI Drivers &lt;USB Device&gt; &lt;Serial Number&gt;</para>
        /// <para>For Ethernet the format is as follows &lt;IP Address&gt;:&lt;Port&gt; e.g. 192.168.123.212:20002 (This can be obtained using the SearchChannels(HydroLink.IfaceType.Socket) function)</para>
        /// </param>
        /// <returns>Returns HL_OK if the connection is opened successfully otherwise returns HL_CHANNEL_NOT_SET or HL_CHANNEL_OPEN or HL_EXCEPTION on error</returns>
        public HLSTATUS OpenChannel(String ChannelAd)
        {
            if (channelbusy)
            {
                errortext = "Channel is Busy";
                return HLSTATUS.HL_CHANNEL_BUSY;
            }
            else if (channelopen)
            {
                errortext = "Channel is already open";
                return HLSTATUS.HL_CHANNEL_OPEN;
            }
            else if (ChannelAd != null)
            {
                channeladdress = ChannelAd;
                return Open();
            }
            else
            {
                errortext = "No Channel address set";
                return HLSTATUS.HL_CHANNEL_NOT_SET;
            }
        }

        /// <summary>
        /// Function to close the currently configured Channel
        /// </summary>
        /// <returns>Returns HL_OK if the connection is closed successfully otherwise returns HL_CHANNEL_BUSY or HL_CHANNEL_NOT_OPEN or HL_INVALID_CHANNEL</returns>
        public HLSTATUS CloseChannel()
        {
            FTD2XX_NET.FTDI.FT_STATUS FTStatus;

            // A channel that is mid-exchange cannot be closed.
            if (channelbusy)              // if the hydrolink object is currently mid-operation then shan't
            {
                errortext = "Channel is busy";
                return HLSTATUS.HL_CHANNEL_BUSY;
            }
            else if (!channelopen)                        // If there is no channel open return ERROR
            {
                errortext = "No Channel is open";
                return HLSTATUS.HL_CHANNEL_NOT_OPEN;
            }
            else
            {

                switch (channeltype)                                // Based on the interface type configured...
                {                                         // ... close it accordingly
                    case IfaceType.USBPort:
                        if (Environment.OSVersion.Platform == System.PlatformID.Win32NT)
                        {
                            try
                            {
                                FTStatus = USBDevice.Close();
                            }
                            catch
                            {
                                return HLSTATUS.HL_EXCEPTION;
                            }

                            if (FTStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                            {
                                channelopen = false;
                                errortext = "Channel closed successfully";
                                return HLSTATUS.HL_OK;
                            }
                            else
                            {
                                // FT_OTHER_ERROR from the driver is still treated as closed, so
                                // the channel can be reopened.
                                if (FTStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OTHER_ERROR)
                                {
                                    channelopen = false;
                                }
                                errortext = "Failed to close Channel";
                                return HLSTATUS.HL_FAIL;
                            }
                        }
                        // USB on a non-Windows platform falls through to HL_NOT_IMPLEMENTED below.
                        break;
                    case IfaceType.SerialPort:
                        try
                        {
                            SerialDevice.Close();
                            channelopen = false;
                            errortext = "Channel closed successfully";
                            return HLSTATUS.HL_OK;
                        }
                        catch
                        {
                            errortext = "Failed to close channel";
                            return HLSTATUS.HL_FAIL;
                        }

                    // Nothing is held open for Ethernet, so closing only clears the flag.
                    case IfaceType.Socket:           // At this level the Ethernet connection opens and closes on a message by message basis
                        {
                            channelopen = false;
                            errortext = "Channel closed successfully";
                            return HLSTATUS.HL_OK;
                        }

                    default:
                        errortext = "Invalid channel type";
                        return HLSTATUS.HL_INVALID_CHANNEL;
                }
                return HLSTATUS.HL_NOT_IMPLEMENTED;
            }
        }

        /// <summary>
        /// Resets the USB Device if using USB Communications
        /// </summary>
        /// <returns>Error status on Reset</returns>
        public HLSTATUS ResetUSBDevice()
        {

            if (Environment.OSVersion.Platform == System.PlatformID.Win32NT)
            {
                FTD2XX_NET.FTDI.FT_STATUS FTStatus;
                try
                {
                    FTStatus = USBDevice.ResetDevice();
                }
                catch
                {
                    return HLSTATUS.HL_EXCEPTION;
                }

                if (FTStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                {
                    // A successful reset marks the channel open, whatever its state before.
                    channelopen = true;
                    errortext = "Channel reset successfully";
                    return HLSTATUS.HL_OK;
                }
                else
                {
                    errortext = "Failed to reset the Channel";
                    return HLSTATUS.HL_FAIL;
                }
            }
            else
            {
                return HLSTATUS.HL_NOT_IMPLEMENTED;
            }
        }

        // Modified version ignores HydroLink instruments on either ethernet or wifi - they reply to the broadcast message differently
        public List<SensorInfo> FastSearch(int TimeOut)
        {
            #region SetupEthernetClient
            TcpClient TCP = new TcpClient();
            #endregion

            String UserMessage;
            Byte[] ReplyByteArray = new byte[64];
            Byte HighByte = 0x40;
            Byte LowByte = 0x40;
            Byte SensorAddress = 0x40;
            Byte LetterType;
            string Parameter;
            int MessageLength;
            SensorInfo Sensor = new SensorInfo();
            UserMessage = null;

            try
            {
                lock (CommsLock)
                {
                    if (!channelopen)
                    {
                        OpenChannel();
                    }
                    channelbusy = true;

                    if (channeltype == IfaceType.Socket)
                    {
                        try
                        {
                            int i;
                            String ipaddr;
                            String port;
                            i = channeladdress.IndexOf(":");            // : in Ethernet address is IP Address:Port;
                            ipaddr = channeladdress.Substring(0, i);    // Use the : to split the values accordingly
                            port = channeladdress.Substring(i + 1, (channeladdress.Length - i - 1));
                            TCP.Connect(IPAddress.Parse(ipaddr), Convert.ToInt32(port)); // Connect to the designated IP Address, and Port
                        }
                        catch
                        {
                            errortext = "Couldn't make connection with remote device";
                            return sensors;
                        }
                    }

                    sensors.Clear();
                    // Parameter checks are ignored; with fixed inputs of address 0, automatic
                    // number and Private 1 they always pass.
                    SendMessageParamCheck(0, out SensorAddress, 0, out HighByte, out LowByte, MessageType.Private, out LetterType, 1, out Parameter);
                    // Convert the message to an easy to use byte array
                    CreateMessage(ref ReplyByteArray, SensorAddress, HighByte, LowByte, LetterType, Parameter, null, out MessageLength);
                    // Resize the byte array to eliminate any trailing zero values caused by character conversion and reduce the message length
                    Array.Resize<Byte>(ref ReplyByteArray, MessageLength);
                    // Send the message created
                    HLSTATUS Status = SendData(ReplyByteArray, Convert.ToUInt32(TimeOut), Convert.ToUInt32(TimeOut), MessageLength, ref TCP);

                    Thread.Sleep(TimeOut);          // Allow time for sensors to reply

                    int IndexOfSpace;
                    DateTime end = DateTime.Now + new TimeSpan(0, 0, 0, 0, TimeOut);
                    while (DateTime.Now < end)
                    {
                        int ReplyAddress = 0;
                        // Each GetBroadcastReply call may wait up to 1 s, so the loop can run up
                        // to about 1 s past its deadline.
                        Status = GetBroadcastReply(ref UserMessage, ReplyByteArray, 1 * 1000, out ReplyAddress, ref TCP);
                        if (Status == HLSTATUS.HL_OK) //if a valid reply has been recieved
                        {
                            if (UserMessage != null)
                            {
                                // The reply is split at its first space into sensor ID and name; a
                                // reply with no space is all ID, with an empty name.
                                IndexOfSpace = UserMessage.IndexOf(' ');
                                if (IndexOfSpace < 0) IndexOfSpace = UserMessage.Length;

                                Sensor.Address = ReplyAddress;
                                Sensor.SensorID = UserMessage.Substring(0, IndexOfSpace);
                                Sensor.Name = UserMessage.Substring(IndexOfSpace, (UserMessage.Length - IndexOfSpace));
                                Sensor.Name = Sensor.Name.Trim();
                                sensors.Add(Sensor);
                            }
                        }
                    }
                }
            }
            finally
            {
                channelbusy = false;
                // TCP.Client is the underlying socket; it is closed only when connected, which is
                // never for serial and USB links.
                if (TCP.Client.Connected)
                    TCP.Client.Close();
            }
            return sensors;
        }

        //Modified version ignores HydroLink instruments on either ethernet or wifi - they reply to the broadcast message differently
        public List<SensorInfo> FastSearch_Test(int TimeOut, out string debugInfo)
        {
            List<SensorInfo> foundSensors = new List<SensorInfo>();
            #region SetupEthernetClient
            TcpClient TCP = new TcpClient();
            #endregion

            debugInfo = string.Empty;

            String UserMessage;
            Byte[] ReplyByteArray = new byte[64];
            Byte HighByte = 0x40;
            Byte LowByte = 0x40;
            Byte SensorAddress = 0x40;
            Byte LetterType;
            string Parameter;
            int MessageLength;
            SensorInfo Sensor = new SensorInfo();
            UserMessage = null;

            lock (CommsLock)
            {
                if (!channelopen)
                {
                    OpenChannel();
                }
                channelbusy = true;

                if (channeltype == IfaceType.Socket)
                {
                    try
                    {
                        int i;
                        String ipaddr;
                        String port;
                        i = channeladdress.IndexOf(":");            // : in Ethernet address is IP Address:Port;
                        ipaddr = channeladdress.Substring(0, i);    // Use the : to split the values accordingly
                        port = channeladdress.Substring(i + 1, (channeladdress.Length - i - 1));
                        TCP.Connect(IPAddress.Parse(ipaddr), Convert.ToInt32(port)); // Connect to the designated IP Address, and Port
                    }
                    catch
                    {
                        errortext = "Couldn't make connection with remote device";
                        channelbusy = false;
                        return foundSensors;
                    }
                }

                sensors.Clear();
                SendMessageParamCheck(0, out SensorAddress, 0, out HighByte, out LowByte, MessageType.Read, out LetterType, 64, out Parameter);
                // Convert the message to an easy to use byte array
                CreateMessage(ref ReplyByteArray, SensorAddress, HighByte, LowByte, LetterType, Parameter, null, out MessageLength);
                // Send the message created
                HLSTATUS Status = SendData(ReplyByteArray, Convert.ToUInt32(TimeOut), Convert.ToUInt32(TimeOut), MessageLength, ref TCP);

                Thread.Sleep(TimeOut);          // Allow time for sensors to reply

                int IndexOfSpace;
                DateTime end = DateTime.Now + new TimeSpan(0, 0, 0, 0, TimeOut);
                while (DateTime.Now < end)
                {
                    int ReplyAddress = 0;
                    Status = GetBroadcastReply(ref UserMessage, ReplyByteArray, 3000, out ReplyAddress, ref TCP);
                    if (Status == HLSTATUS.HL_OK) //if a valid reply has been recieved
                    {
                        if (UserMessage != null)
                        {
                            IndexOfSpace = UserMessage.IndexOf(' ');

                            Sensor.Address = ReplyAddress;
                            foundSensors.Add(Sensor);
                        }
                    }
                }
            }
            channelbusy = false;
            if (TCP.Client.Connected)
                TCP.Client.Close();
            return foundSensors;
        }

        /// <summary>
        /// Function to search all HydroLink addresses on the given and opened channel e.g. Serial port
        /// </summary>
        public void SearchNetwork()
        {
            SearchNetwork(500, false);
        }

        /// <summary>
        /// Function to search all HydroLink addresses on the given and opened channel e.g. Serial port
        /// </summary>
        /// <param name="TimeOut">Allows the Timeout for each sensor to be increased as may be required for noiser interfaces such as USB.</param>
        /// <returns>Returns a reply based on whether sensors were found</returns>
        public HLSTATUS SearchNetwork(int TimeOut)
        {
            return SearchNetwork(TimeOut, false);
        }

        /// <summary>
        /// Function to search all HydroLink addresses on the given and opened channel e.g. Serial port
        /// </summary>
        /// <param name="TimeOut">Allows the Timeout for each sensor to be increased as may be required for noiser interfaces such as USB.</param>
        /// <param name="StopAtFirst">Debug tick box that allows the search to stop at the first sensor that returns a valid response (Good for debugging a single sensor network)</param>
        /// <returns>Returns a reply based on whether sensors were found</returns>
        public HLSTATUS SearchNetwork(int TimeOut, bool StopAtFirst)
        {
            lock (CommsLock)
            {
                int count;
                HLSTATUS MessageResult;
                Byte[] ReplyByteArray = new Byte[64];
                Byte HighByte = 0x40;
                Byte LowByte = 0x40;
                Byte SensorAddress = 0x40;
                Byte LetterType;
                string Parameter;
                int MessageLength;
                bool Stop = false;
                SensorInfo Sensor = new SensorInfo();
                SearchProgress = 1;
                int IndexOfSpace;
                TcpClient TCP = new TcpClient();

                String UserMessage = null;

                if (!channelopen)
                {
                    errortext = "No Channel Open";
                    return HLSTATUS.HL_CHANNEL_NOT_OPEN;
                }
                if (channelbusy)
                {
                    errortext = "Channel is currently in use";
                    return HLSTATUS.HL_CHANNEL_BUSY;
                }
                channelbusy = true;

                if (channeltype == IfaceType.Socket)
                {
                    try
                    {
                        int pos;
                        String ipaddr;
                        String port;
                        pos = channeladdress.IndexOf(":");             // : in Ethernet address is IP Address:Port;
                        ipaddr = channeladdress.Substring(0, pos);      // Use the : to split the values accordingly
                        port = channeladdress.Substring(pos + 1, channeladdress.Length - pos - 1);
                        TCP.Connect(IPAddress.Parse(ipaddr), Convert.ToInt32(port));  // Connect to the designated IP Address, and Port
                    }
                    catch
                    {
                        errortext = "Couldn't make connection with remote device";
                    }
                }

                sensors.Clear();

                Stop = false;
                for (count = 1; count < 17 && !Stop; count++)                                                                                  // Index < 17 because that is the limit HydroLink Addresses that are being searched.
                {
                    SearchProgress = count;
                    SendMessageParamCheck(count, out SensorAddress, 0, out HighByte, out LowByte, MessageType.Private, out LetterType, 1, out Parameter);    // Request the ID field from the sensor
                    CreateMessage(ref ReplyByteArray, SensorAddress, HighByte, LowByte, LetterType, Parameter, null, out MessageLength);
                    MessageResult = SendData(ReplyByteArray, Convert.ToUInt32(TimeOut), Convert.ToUInt32(TimeOut), MessageLength, ref TCP);
                    if (MessageResult == HLSTATUS.HL_OK)                                                                                       // If the message is sent OK
                    {
                        MessageResult = GetReply(ref UserMessage, ReplyByteArray, Convert.ToUInt32(TimeOut), ref TCP);                        // Gather the reply
                    }
                    if (MessageResult == HLSTATUS.HL_OK)
                    {
                        if (StopAtFirst) Stop = true;
                        // The ID reply is split at its first space: ID before, name after,
                        // trimmed. A reply without a space is all ID, with an empty name.
                        IndexOfSpace = UserMessage.IndexOf(' ');                                                                               // Splt the returned string into Message ID and isntrument description
                        if (IndexOfSpace < 0) IndexOfSpace = UserMessage.Length;

                        Sensor.Address = count;
                        Sensor.SensorID = UserMessage.Substring(0, IndexOfSpace);
                        Sensor.Name = UserMessage.Substring(IndexOfSpace, UserMessage.Length - IndexOfSpace);
                        Sensor.Name = Sensor.Name.Trim();                                                                                  // Load the sensor into the sensors list

                        SendMessageParamCheck(count, out SensorAddress, 0, out HighByte, out LowByte, MessageType.Read, out LetterType, 50, out Parameter);    // Request the Firmware Version field from the sensor
                        CreateMessage(ref ReplyByteArray, SensorAddress, HighByte, LowByte, LetterType, Parameter, null, out MessageLength);
                        MessageResult = SendData(ReplyByteArray, Convert.ToUInt32(TimeOut), Convert.ToUInt32(TimeOut), MessageLength, ref TCP);
                        if (MessageResult == HLSTATUS.HL_OK)                                                                                       // If the message is sent OK
                        {
                            MessageResult = GetReply(ref UserMessage, ReplyByteArray, Convert.ToUInt32(TimeOut), ref TCP);                        // Gather the reply
                        }
                        // The firmware reply is used even if that exchange failed; UserMessage
                        // then holds whatever GetReply left, which can be text from the earlier
                        // exchange.
                        Sensor.FirmwareVersion = UserMessage;

                        try
                        {
                            if (Sensor.FirmwareVersion != null)
                            {
                                SendMessageParamCheck(count, out SensorAddress, 0, out HighByte, out LowByte, MessageType.Read, out LetterType, 78, out Parameter);    // Request the Product Type field from the sensor
                                CreateMessage(ref ReplyByteArray, SensorAddress, HighByte, LowByte, LetterType, Parameter, null, out MessageLength);
                                MessageResult = SendData(ReplyByteArray, Convert.ToUInt32(TimeOut), Convert.ToUInt32(TimeOut), MessageLength, ref TCP);
                                if (MessageResult == HLSTATUS.HL_OK)                                                                                       // If the message is sent OK
                                {
                                    MessageResult = GetReply(ref UserMessage, ReplyByteArray, Convert.ToUInt32(TimeOut), ref TCP);                        // Gather the reply
                                }
                                // "?" or a non-numeric product-type reply is stored as 0.
                                if (UserMessage != "?")
                                {
                                    try
                                    {
                                        Sensor.ProductType = Convert.ToInt16(UserMessage);
                                    }
                                    catch
                                    {
                                        Sensor.ProductType = 0;
                                    }
                                }
                                else
                                {
                                    Sensor.ProductType = 0;
                                }
                            }
                        }
                        catch
                        {
                            Sensor.ProductType = 0;
                        }
                        sensors.Add(Sensor);

                        // SearchingNewAddress is raised inside the comms lock, so a handler that
                        // sends a message on this object from another thread blocks until the scan
                        // ends.
                        SearchingNewAddress?.Invoke(true);                                                                                  // Used to communicate to the calling thread (filling a progress bar or whatever is being used)
                    }
                    else
                    {
                        SearchingNewAddress?.Invoke(false);
                    }
                }
                // The busy flag and counter are reset only on this path; an exception inside the
                // loop leaves channelbusy set.
                searchprogress = 0;
                channelbusy = false;
                if (TCP.Client.Connected)
                    TCP.Client.Close();

                if (sensors.Count > 0)
                    return HLSTATUS.HL_OK;
                else
                    return HLSTATUS.HL_NO_SENSORS_FOUND;
            }
        }

        /// <summary>
        /// Function to send the actual message to the open channel. Return the reply from the instrument as a byte[] where it needs to be read in binary format e.g. associated SX3 commands.
        /// </summary>
        /// <param name="Address">The sensor address to send the message to, from 1-16</param>
        /// <param name="TXNum">Message Number, allows either the user to track the specific message or for the class to automatically sequence message sending. Set to 0 to automatically sequence</param>
        /// <param name="Type">Type of the HydroLink message to be sent</param>
        /// <param name="Message">First parameter of the HydroLink message to be sent</param>
        /// <param name="RData">The reply to the sent message - when using this function it is expected to be read as binary</param>
        /// <param name="TimeOut">The maximum time allowed for a message transfer in ms - this should be increased according to the interface type i.e. serial will work at a much smaller value than USB</param>
        /// <returns>Returns HL_OK if everything goes to plan, otherwise various error codes</returns>
        public HLSTATUS SendMessage(int Address, int TXNum, MessageType Type, int Message, out Byte[] RData, uint TimeOut)
        {
            Byte SensorAddress = 0x00;
            Byte HighByte = 0x00;
            Byte LowByte = 0x00;
            Byte LetterType;
            string Parameter;
            int MessageLength;
            // 150 bytes bounds the frame; longer parameters are truncated by CreateMessage.
            Byte[] ReplyByteArray = new Byte[(150)];
            HLSTATUS SendStatus;
            TcpClient TCP = new TcpClient();

            RData = new byte[1];
            try
            {
                lock (CommsLock)
                {
                    errortext = "";

                    if (!channelopen)
                    {
                        errortext = "No Channel Open";
                        return HLSTATUS.HL_CHANNEL_NOT_OPEN;
                    }
                    if (channelbusy)
                    {
                        errortext = "Channel is currently in use";
                        return HLSTATUS.HL_CHANNEL_BUSY;
                    }

                    SendStatus = SendMessageParamCheck(Address, out SensorAddress, TXNum, out HighByte, out LowByte, Type, out LetterType, Message, out Parameter);
                    if (SendStatus != HLSTATUS.HL_OK)
                    {
                        return SendStatus;
                    }
                    string TData = null;

                    // channelbusy is set only after the parameter check, so a rejected message
                    // leaves the flag untouched.
                    channelbusy = true;
                    if (channeltype == IfaceType.Socket)
                    {
                        try
                        {
                            int i;
                            String ipaddr;
                            String port;
                            i = channeladdress.IndexOf(":");            // : in Ethernet address is IP Address:Port;
                            ipaddr = channeladdress.Substring(0, i);    // Use the : to split the values accordingly
                            port = channeladdress.Substring(i + 1, (channeladdress.Length - i - 1));
                            TCP.Connect(IPAddress.Parse(ipaddr), Convert.ToInt32(port)); // Connect to the designated IP Address, and Port
                        }
                        catch (Exception e)
                        {
                            errortext = "Error connecting to Ethernet Device: " + e.Message;
                            channelbusy = false;
                            return HLSTATUS.HL_EXCEPTION;
                        }
                    }

                    // Convert the message to an easy to use byte array
                    CreateMessage(ref ReplyByteArray, SensorAddress, HighByte, LowByte, LetterType, Parameter, TData, out MessageLength);
                    // Send the message created
                    SendStatus = SendData(ReplyByteArray, TimeOut, TimeOut, MessageLength, ref TCP);
                    if (SendStatus == HLSTATUS.HL_OK)                                                                                       // If the message is sent OK
                    {
                        SendStatus = GetReply(ref RData, ReplyByteArray, TimeOut, ref TCP);                                                       // Gather the reply
                    }
                    else
                    {
                        channelbusy = false;
                        if (TCP.Client.Connected)
                            TCP.Client.Close();
                        return SendStatus;
                    }
                    channelbusy = false;
                }
            }
            catch
            {
                // The catch clears channelbusy when an exception skipped the normal reset.
                if (channelbusy) channelbusy = false;
                SendStatus = HLSTATUS.HL_EXCEPTION;
            }
            finally
            {
                if (TCP.Client.Connected)
                    TCP.Client.Close();
            }
            return SendStatus;
        }

        /// <summary>
        /// Function that simply sends a message and returns immediately with no reply check
        /// </summary>
        /// <param name="message"></param>
        /// <param name="reply"></param>
        /// <param name="TimeOut"></param>
        /// <returns></returns>
        public HLSTATUS SendOpenMessage(Byte[] message, out Byte[] reply, int TimeOut)
        {
            reply = new byte[1];
            TcpClient TCP = new TcpClient();
            if (channeltype == IfaceType.Socket)
            {
                try
                {
                    int i = channeladdress.IndexOf(":");            // : in Ethernet address is IP Address:Port;
                    TCP.Connect(IPAddress.Parse(channeladdress.Substring(0, i)), Convert.ToInt32(channeladdress.Substring(i + 1)));
                }
                catch (Exception e)
                {
                    errortext = "Error connecting to Ethernet Device: " + e.Message;
                    return HLSTATUS.HL_EXCEPTION;
                }
            }

            HLSTATUS SendStatus = SendData(message, Convert.ToUInt32(TimeOut), Convert.ToUInt32(TimeOut), message.Length, ref TCP);            // Send the message
            System.Threading.Thread.Sleep(TimeOut);                                                                                        // Allow a message turn around time
            // reply starts as a one-byte zero array, so DataReceived replaces it with what
            // arrived. If nothing arrived it stays as that single 0x00.
            DataReceived(ref reply, ref TCP);                                                                                                                   // Gather the reply
            if (TCP.Client.Connected) TCP.Client.Close();
            return SendStatus;
        }


        /// <summary>
        /// Function to send an entirely prebuilt message within a byte[] directly to the currently configured channel. This can be used to set the serial number or force new sensors to the network at create time.
        /// </summary>
        /// <param name="message">Prebuilt message</param>
        /// <param name="reply">Expected reply to the message</param>
        /// <param name="TimeOut">The maximum amount of ime that the transfer may take in miliseconds. A higher value is resulted in noiser interface types (serial is least noisy, then socket and noisiest is USB) </param>
        /// <returns>Returns HL_OK if everything goes to plan, otherwise various error codes</returns>
        public HLSTATUS SendMessage(byte[] message, out Byte[] reply, uint TimeOut)                                                   // Prebuilt message to be sent to the bus
        {
            HLSTATUS SendStatus;
            String EthernetIP;
            String EthernetPort;
            int i;
            reply = new byte[1];
            TcpClient TCP = new TcpClient();

            try
            {
                lock (CommsLock)
                {
                    errortext = "";
                    if (!channelopen)
                    {
                        errortext = "No Channel Open";
                        return HLSTATUS.HL_CHANNEL_NOT_OPEN;
                    }
                    if (channelbusy)
                    {
                        errortext = "Channel is currently in use";
                        return HLSTATUS.HL_CHANNEL_BUSY;
                    }
                    channelbusy = true;
                    if (channeltype == IfaceType.Socket)
                    {
                        try
                        {
                            i = channeladdress.IndexOf(":");            // : in Ethernet address is IP Address:Port;
                            EthernetIP = channeladdress.Substring(0, i);    // Use the : to split the values accordingly
                            EthernetPort = channeladdress.Substring(i + 1, (channeladdress.Length - i - 1));
                            TCP.Connect(IPAddress.Parse(EthernetIP), Convert.ToInt32(EthernetPort)); // Connect to the designated IP Address, and Port
                        }
                        catch (Exception e)
                        {
                            errortext = "Error connecting to Ethernet Device: " + e.Message;
                            channelbusy = false;
                            return HLSTATUS.HL_EXCEPTION;
                        }
                    }

                    SendStatus = SendData(message, TimeOut, TimeOut, message.Length, ref TCP);                                                //Send the device identification message
                    // GetFullReply's data-only output goes into this local and is discarded.
                    Byte[] ReplyData = new byte[1];
                    if (SendStatus == HLSTATUS.HL_OK)                                                                                       // If the message is sent OK
                    {
                        SendStatus = GetFullReply(ref reply, ref ReplyData, message, TimeOut, ref TCP);
                    }
                    else
                    {
                        channelbusy = false;
                        if (TCP.Client.Connected) TCP.Client.Close();
                        return SendStatus;
                    }
                    channelbusy = false;  
                }
            }
            catch
            {
                if (channelbusy) channelbusy = false;
                SendStatus = HLSTATUS.HL_EXCEPTION;
            }
            finally
            {
                if (TCP.Client.Connected) TCP.Client.Close();
            }
            return SendStatus;
        }

        /// <summary>
        /// Function to send an entirely prebuilt message within a byte[] directly to the currently configured channel, additionally returns various diagnostics in a <see cref="MessageDiagnosticsObject">MessageDiagnosticsObject</see>
        /// </summary>
        /// <param name="message">Prebuilt message</param>
        /// <param name="TimeOut">The maximum amount of time that the transfer may take in miliseconds. A higher value is resulted in noisier interface types (serial is least noisy, then socket and noisiest is USB) </param>
        /// <returns>Returns a <see cref="MessageDiagnosticsObject">MessageDiagnosticsObject</see> containing Diagnostic information about the transferred message</returns>
        public MessageDiagnosticsObject SendDiagnosticsMessage(byte[] message, uint TimeOut)
        {
            Stopwatch messageTimer = new Stopwatch();
            messageTimer.Start();

            MessageDiagnosticsObject returnObject = new MessageDiagnosticsObject();

            HLSTATUS SendStatus;
            String EthernetIP;
            String EthernetPort;
            int i;

            TcpClient TCP = new TcpClient();
            Byte[] TextReply = new byte[1];

            try
            {
                errortext = "";

                if (!channelopen)
                {
                    errortext = "No Channel Open";
                    returnObject.ErrorMessage = ErrorText;
                    returnObject.ErrorCode = (int)HLSTATUS.HL_CHANNEL_NOT_OPEN;
                    return returnObject;
                }
                // A busy channel returns with ErrorText from an earlier call, since nothing new is
                // set here.
                if (channelbusy)
                {
                    returnObject.ErrorMessage = ErrorText;
                    returnObject.ErrorCode = 3;
                    return returnObject;
                }
                lock (CommsLock)
                {
                    channelbusy = true;
                    if (channeltype == IfaceType.Socket)
                    {
                        try
                        {
                            i = channeladdress.IndexOf(":");            // : in Ethernet address is IP Address:Port;
                            EthernetIP = channeladdress.Substring(0, i);    // Use the : to split the values accordingly
                            EthernetPort = channeladdress.Substring(i + 1, (channeladdress.Length - i - 1));
                            TCP.Connect(IPAddress.Parse(EthernetIP), Convert.ToInt32(EthernetPort)); // Connect to the designated IP Address, and Port
                        }
                        catch (Exception e)
                        {
                            errortext = "Error connecting to Ethernet Device: " + e.Message;
                            channelbusy = false;
                            returnObject.ErrorMessage = ErrorText;
                            returnObject.ErrorCode = (int)HLSTATUS.HL_FAIL;
                            return returnObject;
                        }
                    }

                    returnObject.BytesSent = message;

                    // Currently arbitrarily transfer times this may be affected by a prescaler value but possibly not, doesn't matter anyway as we are only comparing transfer times
                    returnObject.SendTransmissionTimeTicks = returnObject.BytesSent.Length * 10L * 10000000;

                    SendStatus = SendData(message, TimeOut, TimeOut, message.Length, ref TCP);                                                //Send the device identification message
                    Byte[] ReplyData = new byte[1];
                    if (SendStatus == HLSTATUS.HL_OK)                                                                                       // If the message is sent OK
                    {
                        SendStatus = GetFullReply(ref TextReply, ref ReplyData, message, TimeOut, ref TCP);
                        returnObject.Reply = TextReply;

                        // Currently arbitrarily transfer times this may be affected by a prescaler value but possibly not, doesn't matter anyway as we are only comparing transfer times
                        returnObject.ReceiveTransmissionTimeTicks = returnObject.Reply.Length * 10L * 10000000;

                        returnObject.TotalTransmissionTimeTicks = returnObject.SendTransmissionTimeTicks + returnObject.ReceiveTransmissionTimeTicks;
                    }
                    else
                    {
                        channelbusy = false;
                        if (TCP.Client.Connected) TCP.Client.Close();
                        returnObject.ErrorMessage = ErrorText;
                        returnObject.ErrorCode = (int)SendStatus;
                        return returnObject;
                    }
                    channelbusy = false;
                }
            }
            catch
            {
                if (channelbusy) channelbusy = false;
                returnObject.ErrorMessage = errortext;
                SendStatus = HLSTATUS.HL_EXCEPTION;
            }
            finally
            {
                if (TCP.Client.Connected) TCP.Client.Close();
            }

            messageTimer.Stop();
            // Store the time that we have finished using this message to the message data
            String tsFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.FullDateTimePattern;
            // Adds milliseconds after the seconds field of the culture's full date-time pattern,
            // so "HH:mm:ss" becomes "HH:mm:ss.fff".
            tsFormat = System.Text.RegularExpressions.Regex.Replace(tsFormat, "(:ss|:s)", "$1.fff");
            returnObject.TimeStamp = DateTime.Now.ToString(tsFormat);
            returnObject.TotalMessageTimeTicks = messageTimer.Elapsed.Ticks;
            // Turnaround is the measured time minus the estimated transmission time. With the
            // scaling above this can be negative.
            returnObject.TurnAroundTimeTicks = returnObject.TotalMessageTimeTicks - returnObject.TotalTransmissionTimeTicks;

            returnObject.ErrorMessage = errortext;
            returnObject.ErrorCode = (int)SendStatus;

            return returnObject;
        }

        /// <summary>
        /// Builds and sends a frame like SendMessage, timing the exchange. ErrorCode is the
        /// HLSTATUS value for parameter and send failures, 1 for a failed Ethernet connect, and 3
        /// for a busy channel.
        /// </summary>
        public MessageDiagnosticsObject SendDiagnosticsMessage(int Address, int TXNum, MessageType Type, int Message, uint TimeOut)
        {
            Stopwatch messageTimer = new Stopwatch();
            Stopwatch sendTimer = new Stopwatch();
            MessageDiagnosticsObject returnObject = new MessageDiagnosticsObject();

            Byte SensorAddress = 0x00;
            Byte HighByte = 0x00;
            Byte LowByte = 0x00;
            Byte LetterType;
            string Parameter;
            int MessageLength;
            Byte[] ReplyByteArray = new Byte[(150)];
            HLSTATUS SendStatus;

            TcpClient TCP = new TcpClient();
            Byte[] TextReply = new byte[1];

            try
            {
                lock (CommsLock)
                {
                    errortext = "";
                    if (!channelopen)
                    {
                        errortext = "No Channel Open";
                        returnObject.ErrorMessage = ErrorText;
                        returnObject.ErrorCode = (int)HLSTATUS.HL_CHANNEL_NOT_OPEN;
                        return returnObject;
                    }
                    if (channelbusy)
                    {
                        returnObject.ErrorMessage = ErrorText;
                        returnObject.ErrorCode = 3;
                        return returnObject;
                    }
                    SendStatus = SendMessageParamCheck(Address, out SensorAddress, TXNum, out HighByte, out LowByte, Type, out LetterType, Message, out Parameter);
                    if (SendStatus != HLSTATUS.HL_OK)
                    {
                        returnObject.ErrorMessage = errortext;
                        returnObject.ErrorCode = (int)SendStatus;
                        return returnObject;
                    }
                    string TData = null;

                    channelbusy = true;
                    if (channeltype == IfaceType.Socket)
                    {
                        try
                        {
                            int i;
                            String ipaddr;
                            String port;
                            i = channeladdress.IndexOf(":");            // : in Ethernet address is IP Address:Port;
                            ipaddr = channeladdress.Substring(0, i);    // Use the : to split the values accordingly
                            port = channeladdress.Substring(i + 1, (channeladdress.Length - i - 1));
                            TCP.Connect(IPAddress.Parse(ipaddr), Convert.ToInt32(port)); // Connect to the designated IP Address, and Port
                        }
                        catch (Exception e)
                        {
                            errortext = "Error connecting to Ethernet Device: " + e.Message;
                            channelbusy = false;
                            returnObject.ErrorMessage = ErrorText;
                            returnObject.ErrorCode = (int)HLSTATUS.HL_FAIL;
                            return returnObject;
                        }
                    }

                    // Convert the message to an easy to use byte array
                    CreateMessage(ref ReplyByteArray, SensorAddress, HighByte, LowByte, LetterType, Parameter, TData, out MessageLength);
                    // Resize the byte array to eliminate any trailing zero values caused by character conversion and reduce the message length
                    Array.Resize<Byte>(ref ReplyByteArray, MessageLength);

                    // Store the data about the sent message
                    returnObject.BytesSent = ReplyByteArray;

                    // Currently transfer times at arbitrary 10ms prescale value - it doesn't matter anyway as we are only comparing transfer times
                    returnObject.SendTransmissionTimeTicks = returnObject.BytesSent.Length * 10L * 10000 * 1000;

                    messageTimer.Start();

                    sendTimer.Start();                                                                                                       // start the send message timer
                    // Send the message created
                    SendStatus = SendData(ReplyByteArray, TimeOut, TimeOut, MessageLength, ref TCP);
                    sendTimer.Stop();                                                                                                        // stop the send message timer
                    // turnAroundTimer is restarted once sending is done. DataReceived stops it
                    // when the first reply byte arrives, but only on serial links.
                    turnAroundTimer.Restart();                                                                                                      // start the turnaround timer as the HydroLink instrument should now be on task

                    if (SendStatus == HLSTATUS.HL_OK)                                                                                       // If the message is sent OK
                    {
                        SendStatus = GetReply(ref TextReply, ReplyByteArray, TimeOut, ref TCP);                                                   // Gather the reply
                        // receiveTimer is started by DataReceived and stopped here, but it is
                        // never reset, so it accumulates across messages.
                        receiveTimer.Stop();

                        messageTimer.Stop();

                        returnObject.Reply = TextReply;

                        // Currently transfer times at arbitrary 10ms prescale value - it doesn't matter anyway as we are only comparing transfer times
                        returnObject.ReceiveTransmissionTimeTicks = returnObject.Reply.Length * 10L * 10000 * 1000;

                        // Baud rates missing from this switch leave the undivided figures in
                        // place.
                        switch (this.ChannelBaudRate)
                        {
                            case BaudRate.B4800:
                                {
                                    returnObject.SendTransmissionTimeTicks = returnObject.SendTransmissionTimeTicks / 4800;
                                    returnObject.ReceiveTransmissionTimeTicks = returnObject.ReceiveTransmissionTimeTicks / 4800;
                                    break;
                                }
                            case BaudRate.B9600:
                                {
                                    returnObject.SendTransmissionTimeTicks = returnObject.SendTransmissionTimeTicks / 9600;
                                    returnObject.ReceiveTransmissionTimeTicks = returnObject.ReceiveTransmissionTimeTicks / 9600;
                                    break;
                                }
                            case BaudRate.B19200:
                                {
                                    returnObject.SendTransmissionTimeTicks = returnObject.SendTransmissionTimeTicks / 19200;
                                    returnObject.ReceiveTransmissionTimeTicks = returnObject.ReceiveTransmissionTimeTicks / 19200;
                                    break;
                                }
                            case BaudRate.B38400:
                                {
                                    returnObject.SendTransmissionTimeTicks = returnObject.SendTransmissionTimeTicks / 38400;
                                    returnObject.ReceiveTransmissionTimeTicks = returnObject.ReceiveTransmissionTimeTicks / 38400;
                                    break;
                                }
                            case BaudRate.B57600:
                                {
                                    returnObject.SendTransmissionTimeTicks = returnObject.SendTransmissionTimeTicks / 57600;
                                    returnObject.ReceiveTransmissionTimeTicks = returnObject.ReceiveTransmissionTimeTicks / 57600;
                                    break;
                                }
                            case BaudRate.B115200:
                                {
                                    returnObject.SendTransmissionTimeTicks = returnObject.SendTransmissionTimeTicks / 115200;
                                    returnObject.ReceiveTransmissionTimeTicks = returnObject.ReceiveTransmissionTimeTicks / 115200;
                                    break;
                                }
                            case BaudRate.B230400:
                                {
                                    returnObject.SendTransmissionTimeTicks = returnObject.SendTransmissionTimeTicks / 230400;
                                    returnObject.ReceiveTransmissionTimeTicks = returnObject.ReceiveTransmissionTimeTicks / 230400;
                                    break;
                                }
                            case BaudRate.B921600:
                                {
                                    returnObject.SendTransmissionTimeTicks = returnObject.SendTransmissionTimeTicks / 921600;
                                    returnObject.ReceiveTransmissionTimeTicks = returnObject.ReceiveTransmissionTimeTicks / 921600;
                                    break;
                                }
                        }

                        returnObject.TotalTransmissionTimeTicks = returnObject.SendTransmissionTimeTicks + returnObject.ReceiveTransmissionTimeTicks;
                    }
                    else
                    {
                        channelbusy = false;
                        if (TCP.Client.Connected) TCP.Client.Close();
                        returnObject.ErrorMessage = ErrorText;
                        returnObject.ErrorCode = (int)SendStatus;
                        return returnObject;
                    }
                    channelbusy = false;
                }
            }
            catch
            {
                if (channelbusy) channelbusy = false;
                returnObject.ErrorMessage = errortext;
                SendStatus = HLSTATUS.HL_EXCEPTION;
            }
            finally
            {
                if (TCP.Client.Connected) TCP.Client.Close();
            }

            // Store the time that we have finished using this message to the message data
            String tsFormat = System.Globalization.DateTimeFormatInfo.CurrentInfo.FullDateTimePattern;
            tsFormat = System.Text.RegularExpressions.Regex.Replace(tsFormat, "(:ss|:s)", "$1.fff");
            returnObject.TimeStamp = DateTime.Now.ToString(tsFormat);
            returnObject.TotalMessageTimeTicks = messageTimer.Elapsed.Ticks;
            returnObject.TurnAroundTimeTicks = turnAroundTimer.Elapsed.Ticks;

            returnObject.ErrorMessage = errortext;
            returnObject.ErrorCode = (int)SendStatus;

            return returnObject;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="TXNum"></param>
        /// <param name="Type"></param>
        /// <param name="Message"></param>
        /// <param name="RData"></param>
        /// <param name="TimeOut"></param>
        /// <returns></returns>
        public HLSTATUS SendMessage(int Address, int TXNum, MessageType Type, int Message, out String RData, uint TimeOut)
        {
            Byte[] ByteData = new byte[1];
            HLSTATUS Status = SendMessage(Address, TXNum, Type, Message, out ByteData, TimeOut);

            RData = UTF7Decode(ByteData);
            return Status;
        }

        /// <summary>
        /// Function to gather basic information about a particular instrument or sensor - it then updates the internal sensors list
        /// </summary>
        /// <param name="sensorAddress">The sensor address to read information from</param>
        /// <returns>HL_OK on successful gathering of the data, otherwise a nil structure is returned</returns>
        public SensorInfo? GetSensorInfo(int sensorAddress, int Timeout)
        {
            SensorInfo sensor;

            int MessageLength;
            HLSTATUS MessageResult;
            Byte[] ReplyByteArray = new Byte[64];
            Byte HighByte = 0x40;
            Byte LowByte = 0x40;
            Byte SensorAddress = 0x40;
            Byte LetterType;
            string Parameter;
            String UserMessage = null;
            TcpClient TCP = new TcpClient();

            lock (CommsLock)
            {
                if (!channelopen)
                {
                    errortext = "No Channel Open";
                    return null;
                }
                if (channelbusy)
                {
                    errortext = "Channel is currently in use";
                    return null;
                }
                channelbusy = true;

                if (channeltype == IfaceType.Socket)
                {
                    try
                    {
                        int i;
                        String ipaddr;
                        String port;
                        i = channeladdress.IndexOf(":");            // : in Ethernet address is IP Address:Port;
                        ipaddr = channeladdress.Substring(0, i);    // Use the : to split the values accordingly
                        port = channeladdress.Substring(i + 1, (channeladdress.Length - i - 1));
                        TCP.Connect(IPAddress.Parse(ipaddr), Convert.ToInt32(port)); // Connect to the designated IP Address, and Port
                    }
                    catch
                    {
                        errortext = "Couldn't make connection with remote device";
                    }
                }

                // get the name and sensor ID
                SendMessageParamCheck(sensorAddress, out SensorAddress, 0, out HighByte, out LowByte, MessageType.Private, out LetterType, 1, out Parameter);
                CreateMessage(ref ReplyByteArray, SensorAddress, HighByte, LowByte, LetterType, Parameter, null, out MessageLength);
                // The buffer is trimmed to one byte past the frame. The later CreateMessage calls
                // reuse this shorter buffer, so longer frames are truncated.
                Array.Resize<byte>(ref ReplyByteArray, MessageLength + 1);
                MessageResult = SendData(ReplyByteArray, (uint)Timeout, (uint)Timeout, MessageLength, ref TCP);

                if (MessageResult == HLSTATUS.HL_OK)                                                                                       // If the message is sent OK
                {
                    MessageResult = GetReply(ref UserMessage, ReplyByteArray, (uint)Timeout, ref TCP);
                }

                if (!String.IsNullOrEmpty(UserMessage))
                {
                    int IndexOfSpace = UserMessage.IndexOf(' ');                                                                               // Splt the returned string into Message ID and isntrument description
                    if (IndexOfSpace < 0) IndexOfSpace = UserMessage.Length;                                                                // no space: all ID, no name
                    sensor = new SensorInfo();
                    sensor.Address = sensorAddress;
                    sensor.SensorID = UserMessage.Substring(0, IndexOfSpace);
                    sensor.Name = UserMessage.Substring(IndexOfSpace, UserMessage.Length - IndexOfSpace);
                    sensor.Name = sensor.Name.Trim();

                    // get the firmware version
                    SendMessageParamCheck(sensorAddress, out SensorAddress, 0, out HighByte, out LowByte, MessageType.Read, out LetterType, 50, out Parameter);
                    CreateMessage(ref ReplyByteArray, SensorAddress, HighByte, LowByte, LetterType, Parameter, null, out MessageLength);
                    MessageResult = SendData(ReplyByteArray, (uint)Timeout, (uint)Timeout, MessageLength, ref TCP);
                    if (MessageResult == HLSTATUS.HL_OK) 
                    {
                        MessageResult = GetReply(ref UserMessage, ReplyByteArray, (uint)Timeout, ref TCP);            
                    }
                    sensor.FirmwareVersion = UserMessage;

                    // get the product type
                    SendMessageParamCheck(sensorAddress, out SensorAddress, 0, out HighByte, out LowByte, MessageType.Read, out LetterType, 78, out Parameter);
                    CreateMessage(ref ReplyByteArray, SensorAddress, HighByte, LowByte, LetterType, Parameter, null, out MessageLength);
                    MessageResult = SendData(ReplyByteArray, (uint)Timeout, (uint)Timeout, MessageLength, ref TCP);
                    if (MessageResult == HLSTATUS.HL_OK) 
                    {
                        MessageResult = GetReply(ref UserMessage, ReplyByteArray, (uint)Timeout, ref TCP);           
                    }
                    if (UserMessage != "?")
                    {
                        try
                        {
                            sensor.ProductType = Convert.ToInt16(UserMessage);
                        }
                        catch
                        {
                            sensor.ProductType = 0;
                        }
                    }
                    else
                    {
                        sensor.ProductType = 0;
                    }

                    // reset the comms status
                    channelbusy = false;
                    if (TCP.Client.Connected)
                        TCP.Client.Close();
                    // add to, or update an instance in, the list of know sensors representing sensors on the current network
                    int nameIndex = this.sensors.FindLastIndex(x => x.SensorID == sensor.SensorID);
                    if (nameIndex != -1)
                    {
                        this.sensors[nameIndex] = sensor;
                    }
                    else
                    {
                        this.sensors.Add(sensor);
                    }

                    return sensor;
                }
                else
                {
                    // reset the comms status
                    channelbusy = false;
                    if (TCP.Client.Connected)
                        TCP.Client.Close();

                    return null;
                }
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Address"></param>
        /// <param name="TXNum"></param>
        /// <param name="Type"></param>
        /// <param name="Message"></param>
        /// <param name="TData"></param>
        /// <param name="RData"></param>
        /// <param name="Timeout"></param>
        /// <returns></returns>
        public HLSTATUS SendMessage(int Address, int TXNum, MessageType Type, int Message, string TData, out Byte[] RData, uint Timeout)
        {
            Byte SensorAddress, HighByte, LowByte, LetterType;
            string Parameter;         
            byte[] ReplyByteArray = new Byte[270];

            lock (CommsLock)
            {


                RData = null;

                int MessageLength;
                string EthernetIP;
                string EthernetPort;
                int StringIndex;
                HLSTATUS SendStatus;
                TcpClient TCP = new TcpClient();
                errortext = "";

                // make sure we have an open channel
                if (!channelopen)
                {
                    errortext = "No Channel Open";
                    return HLSTATUS.HL_CHANNEL_NOT_OPEN;
                }
                if (channelbusy)
                {
                    errortext = "Channel is currently in use";
                    return HLSTATUS.HL_CHANNEL_BUSY;
                }
                // convert the instructions into bytes and prepare to sent - break if there is an issue.
                SendStatus = SendMessageParamCheck(Address, out SensorAddress, TXNum, out HighByte, out LowByte, Type, out LetterType, Message, out Parameter);
                if (SendStatus != HLSTATUS.HL_OK)
                {
                    return SendStatus;
                }

                // DLE stuffing (reads are not for stuffing as causes read error on sensor)
                if ((Type != MessageType.Private) || (Message != 201))   // meer has to have a dle charecter to hide it's data packet
                {
                    // DLEStuff dereferences Command.Length, so TData must not be null on this
                    // path.
                    DLEStuff(ref TData);
                }

                // convert the message to an easy to use byte array
                CreateMessage(ref ReplyByteArray, SensorAddress, HighByte, LowByte, LetterType, Parameter, TData, out MessageLength);

                //send the message - if in socket mode use the ethernet device rather than the USB device
                channelbusy = true;
                if (channeltype == IfaceType.Socket)
                {
                    try
                    {
                        StringIndex = channeladdress.IndexOf(":");           // : in Ethernet address is IP Address:Port;
                        EthernetIP = channeladdress.Substring(0, StringIndex);    // Use the : to split the values accordingly
                        EthernetPort = channeladdress.Substring(StringIndex + 1, (channeladdress.Length - StringIndex - 1));
                        TCP.Connect(IPAddress.Parse(EthernetIP), Convert.ToInt32(EthernetPort)); // Connect to the designated IP Address, and Port
                    }
                    catch
                    {
                        errortext = "Error in Ethernet Connection";    // This should result in  the function returning HL_EXCEPTION
                        channelbusy = false;
                        return HLSTATUS.HL_EXCEPTION;
                    }
                }

                // Send the message created
                SendStatus = SendData(ReplyByteArray, Timeout, Timeout, MessageLength, ref TCP);
                // This early return leaves the socket to be closed by garbage collection; there is
                // no finally in this method.
                if (SendStatus != HLSTATUS.HL_OK)
                {
                    channelbusy = false;
                    return SendStatus;
                }

                SendStatus = GetReply(ref RData, ReplyByteArray, Timeout, ref TCP);       // Gather the reply
                if (TCP.Client.Connected) TCP.Client.Close();


                channelbusy = false;

                if (SendStatus == HLSTATUS.HL_OK)
                {
                    errortext = "Message sent and received correctly";     // Set an appropriate error message
                }
                else
                {
                    return SendStatus;
                }

                return HLSTATUS.HL_OK;
            }
        }
        public HLSTATUS SendMessage(int Address, int TXNum, MessageType Type, int Message, string TData, out String RData, uint Timeout)
        {
            try
            {
                Byte[] ByteData = new Byte[1];
                HLSTATUS Status = SendMessage(Address, TXNum, Type, Message, TData, out ByteData, Timeout);
                if (ByteData == null) { RData = String.Empty; return Status; }     // an early failure leaves no reply
                RData = UTF7Decode(ByteData);     // Parity checking should not be required at this time
                return Status;
            }
            catch (Exception e)
            {
                errortext = e.Message;
                RData = String.Empty;
                return HLSTATUS.HL_EXCEPTION;
            }
        }
        /// <summary>
        /// Applies the baud rate to the current interface. For serial it reopens the port and marks
        /// the channel open. For Ethernet it writes the adapter configuration, and its bool result
        /// is ignored. For USB it calls the FTDI driver.
        /// </summary>
        public HLSTATUS SetBaudRate(BaudRate Baud)
        {
            HLSTATUS ReturnStatus = HLSTATUS.HL_OK;
            try
            {
                switch (ChannelType)
                {
                    case IfaceType.NoInterface:
                        errortext = "No interface selected";
                        ReturnStatus = HLSTATUS.HL_CHANNEL_NOT_SET;
                        break;
                    case IfaceType.SerialPort:
                        if (SerialDevice.IsOpen) SerialDevice.Close();
                        SerialDevice.PortName = channeladdress;                        // Always take the channelname from the serial port variable as this should always be kept updated with the currently used value
                        // The rate is taken from the enum name without its "B": B19200 becomes
                        // 19200.
                        SerialDevice.BaudRate = Convert.ToInt32(Baud.ToString().Substring(1));	// convert the Baud variable and strip the leading "B" from it
                        // These settings are default for HydroLink
                        SerialDevice.DataBits = 8;
                        SerialDevice.Handshake = Handshake.None;
                        SerialDevice.Parity = Parity.None;
                        SerialDevice.StopBits = StopBits.One;
                        SerialDevice.Open();
                        channelopen = true;
                        ReturnStatus = HLSTATUS.HL_OK;
                        break;
                    case IfaceType.Socket:
                        // The adapter is given the enum's numeric code, not the bits-per-second
                        // value.
                        ethernetdeviceconfig.BaudRate = (int)Baud;
                        ConfigureEthernetDevice(ethernetdeviceconfig);
                        ReturnStatus = HLSTATUS.HL_OK;
                        break;
                    case IfaceType.USBPort:
                        if (Environment.OSVersion.Platform == System.PlatformID.Win32NT)
                        {
                            FTD2XX_NET.FTDI.FT_STATUS FTStatus;
                            switch (Baud)
                            {
                                case BaudRate.B4800:
                                    {
                                        FTStatus = USBDevice.SetBaudRate(4800);
                                        break;
                                    }
                                case BaudRate.B9600:
                                    {
                                        FTStatus = USBDevice.SetBaudRate(9600);
                                        break;
                                    }
                                case BaudRate.B19200:
                                    {
                                        FTStatus = USBDevice.SetBaudRate(19200);
                                        break;
                                    }
                                case BaudRate.B38400:
                                    {
                                        FTStatus = USBDevice.SetBaudRate(38400);
                                        break;
                                    }
                                case BaudRate.B57600:
                                    {
                                        FTStatus = USBDevice.SetBaudRate(57600);
                                        break;
                                    }
                                case BaudRate.B115200:
                                    {
                                        FTStatus = USBDevice.SetBaudRate(115200);
                                        break;
                                    }
                                // 230400 and 921600 are not handled on USB and fall back to 9600,
                                // although channelBaudRate still records the requested value.
                                default:
                                    {
                                        FTStatus = USBDevice.SetBaudRate(9600);
                                        break;
                                    }
                            }
                            channelBaudRate = Baud;
                            if (FTStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                            {
                                ReturnStatus = HLSTATUS.HL_OK;
                            }
                            else
                            {
                                errortext = "Baud rate not set";
                                ReturnStatus = HLSTATUS.HL_FAIL;
                            }
                        }
                        break;
                }

                // channelBaudRate is updated even when the interface failed to apply the rate.
                channelBaudRate = Baud;
            }
            catch
            {
                ReturnStatus = HLSTATUS.HL_EXCEPTION;
            }
            return ReturnStatus;
        }
        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        HLSTATUS SearchUSB()
        {
            #region USB_FTD
            if (Environment.OSVersion.Platform == System.PlatformID.Win32NT)
            {
                FTD2XX_NET.FTDI.FT_STATUS FTStatus;
                UInt32 DevCount = 0;
                FTD2XX_NET.FTDI USBDebug = new FTD2XX_NET.FTDI();
                string[] SerNum = new string[1];

                // Cleared first so a repeat search does not keep stale entries.
                usbdevicelist.Clear();               // Start with an empty list in case we've previously used this does
                try
                {
                    FTStatus = USBDebug.GetNumberOfDevices(ref DevCount);
                    // The array is sized from the device count; if a device appears between the
                    // two calls, GetDeviceList may not fill the list.
                    FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[] DeviceList = new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[DevCount];	//Initialise the size of the DeviceList array
                    FTStatus = USBDebug.GetDeviceList(DeviceList);
                    foreach (FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE SNum in DeviceList)
                    {
                        usbdevicelist.Add(SNum.SerialNumber); //  Gather the information about the serial numbers of all attached FDIxx chips
                    }

                }
                catch
                {
                    errortext = "USB Device Error occurred";
                    return HLSTATUS.HL_EXCEPTION;
                }

                // SerNum is never filled, so this loop adds nothing.
                for (int i = 0; i < SerNum.Length; i++)        //  Add the numbers on to the end of the USB Devices in the list
                {
                    if (SerNum[i] != null)
                        usbdevicelist.Add(SerNum[i]);
                }
            }
            #endregion

            return HLSTATUS.HL_OK;
        }
        public static int GetNumberOfUSBDevices()
        {
            UInt32 DevCount = 0;
            FTD2XX_NET.FTDI USBDebug = new FTD2XX_NET.FTDI();
            FTD2XX_NET.FTDI.FT_STATUS FTStatus = USBDebug.GetNumberOfDevices(ref DevCount);
            return (int)DevCount;
        }

        public static List<String> GetUSBDevices()
        {
            List<String> serialNums = new List<string>();
            FTD2XX_NET.FTDI.FT_STATUS FTStatus;
            UInt32 DevCount = 0;
            FTD2XX_NET.FTDI USBDebug = new FTD2XX_NET.FTDI();

            try
            {
                FTStatus = USBDebug.GetNumberOfDevices(ref DevCount);
                FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[] DeviceList = new FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE[DevCount];	//Initialise the size of the DeviceList array
                FTStatus = USBDebug.GetDeviceList(DeviceList);
                foreach (FTD2XX_NET.FTDI.FT_DEVICE_INFO_NODE SNum in DeviceList)
                {
                    serialNums.Add(SNum.SerialNumber); //  Gather the information about the serial numbers of all attached FDIxx chips
                }
            }
            catch (Exception e)
            {
                // The rethrow keeps only the message and stack text of the driver exception.
                throw new Exception(e.Message + "\r" + e.StackTrace);
            }

            return serialNums;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        HLSTATUS SearchSerial()
        {
            #region SerialPort
            try
            {
                serialportlist.Clear();
                PortDescription[] PortList = SerialPortStream.GetPortDescriptions();

                if (PortList.Length != 0)
                {
                    for (int i = 0; i < PortList.Length; i++)
                    {
                        serialportlist.Add(PortList[i].Port);
                    }
                }
            }
            catch
            {
                errortext = "Error occurred searching serial ports";
                return HLSTATUS.HL_EXCEPTION;
            }
            #endregion
            return HLSTATUS.HL_OK;
        }

        /// <summary>
        /// Sends a UDP discovery to port 30718 at DiscoveryAddress and collects every adapter that answers within
        /// the wait window. Each entry is "IP:port", with the port read from reply bytes 24..25.
        /// </summary>
        HLSTATUS SearchEthernet()
        {
            // Broadcast ethernet test
            EthernetDevice FoundAdapter = new EthernetDevice();

            Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            byte[] DiscoveryCommand = new byte[] { 0x00, 0x00, 0x00, 0xF8 };              // 0xF8 = Discovery message, Broadcast to all IPs on the current subnet
            byte[] ReplyData = new byte[256];                                            // Define a byte array to store our received data in
            IPEndPoint ep = new IPEndPoint(IPAddress.Any, 0);                            // Initialise the EndPoint class ready to store received data
            EndPoint ServerEP = ep;                                            // Initialise the EndPoint class used for sending and receiving data

            try
            {
                ipaddresslist.Clear();

                s.EnableBroadcast = true;
                // This 8 s timeout only bounds ReceiveFrom; the loop below checks Available first,
                // so ReceiveFrom only runs when data is waiting.
                s.ReceiveTimeout = 8000;
                int index;

                IPEndPoint TargetEP = new IPEndPoint(IPAddress.Parse(DiscoveryAddress), 30718);

                for (index = 0; index < 4; DiscoveryCommand[index++] = 0) ;
                DiscoveryCommand[3] = 0xF8;                                               // 0xF8 = Discovery message

                s.SendTo(DiscoveryCommand, TargetEP);

                // The first answer is awaited for 7 s. Each answer then cuts the wait to 700 ms,
                // so the search ends soon after the last adapter replies.
                int endTicks = Environment.TickCount + 7000;
                while (true)
                {
                    while ((Environment.TickCount < endTicks) && (s.Available == 0))	//Wait until there's something to do
                        Thread.Sleep(2);

                    if (s.Available <= 0)																	//Nothing found in time, so get out of dodge
                        break;

                    s.ReceiveFrom(ReplyData, ref ServerEP);
                    // Replies whose byte 3 is not 0xF9 are ignored, and the wait window is not
                    // extended for them.
                    if (ReplyData[3] == 0xF9)
                    {
                        String epstring = ServerEP.ToString();
                        // The port from the end point is cut at the last ':'; the adapter's data
                        // port comes from the reply instead.
                        index = epstring.LastIndexOf(':');

                        FoundAdapter.IPAddress = epstring.Substring(0, index);

                        FoundAdapter.Port = ReplyData[25] * 256 + ReplyData[24];
                        epstring = FoundAdapter.IPAddress + ":" + FoundAdapter.Port;
                        ipaddresslist.Add(epstring);

                        endTicks = Environment.TickCount + 700;
                    }
                }
                ipaddresslist.Sort();
                s.Close();
            }
            catch
            {
                errortext = "Error occurred searching IP Address list";
                return HLSTATUS.HL_EXCEPTION;
            }
            return HLSTATUS.HL_OK;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <returns></returns>
        HLSTATUS Open()
        {

            if (channeladdress == null)
            {
                return HLSTATUS.HL_INVALID_ADDRESS;               // There is no channeladdress to open, so return false
            }

            #region Open_code
            switch (channeltype)													// Based on the interface type configured...
            {																// ... open it accordingly
                case IfaceType.USBPort:
                    if (Environment.OSVersion.Platform == System.PlatformID.Win32NT)
                    {
                        #region USB_FTD
                        FTD2XX_NET.FTDI.FT_STATUS FTStatus;                                         // Variable to pass status as value of FTStatus
                        int index;
                        uint loc;
                        try
                        {
                            // An address containing "USB Device" is taken as a location: the
                            // number after the last space is the FTDI location ID. Any other
                            // address is used as a device serial number.
                            if (channeladdress.IndexOf("USB Device") != -1)            // Gather the Location ID if the channel address is a location ID
                            {
                                index = channeladdress.LastIndexOf(" ");
                                loc = UInt32.Parse(channeladdress.Substring(index, (channeladdress.Length - index)));
                                FTStatus = USBDevice.OpenByLocation(loc);
                            }
                            else                                                // If the channeladdress is not a location ID assume it's a serial number and open by that instead
                            {
                                FTStatus = USBDevice.OpenBySerialNumber(channeladdress);            //Must be Serial No
                            }
                        }
                        catch
                        {
                            errortext = "Error occurred in USB driver";
                            return HLSTATUS.HL_EXCEPTION;
                        }

                        if (FTStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                        {
                            channelopen = true;
                            errortext = "Channel opened successfully";
                            return HLSTATUS.HL_OK;
                        }
                        else
                        {
                            errortext = "Failed to open Channel";
                            return HLSTATUS.HL_FAIL;
                        }
                        #endregion
                    }
                    break;
                // An Ethernet link has no lasting connection. Opening only reads the adapter's
                // configuration over port 30718; each message later makes its own TCP
                // connection to the IP:port in channeladdress.
                case IfaceType.Socket:
                    TcpClient TCP = new TcpClient();
                    channelopen = true;
                    byte[] DiscoveryCommand = new byte[] { 0x00, 0x00, 0x00, 0xF8 };              // 0xF8 = Discovery message
                    byte[] ResponseData = new byte[256];                                            // Define a byte array to store our received data in
                    for (int index = 0; index < 4; DiscoveryCommand[index++] = 0) ;
                    DiscoveryCommand[3] = 0xF8;                                               // 0xF8 = Discovery message
                    #region Get config code
                    try
                    {
                        int pos;
                        String ipaddr;
                        pos = channeladdress.IndexOf(":");             // : in Ethernet address is IP Address:Port;
                        ipaddr = channeladdress.Substring(0, pos);      // Use the : to split the values accordingly

                        // Attempt to make the connection
                        TCP.Connect(IPAddress.Parse(ipaddr), 30718);							// Ethernet Device messages all go on port 30718 (which is 0x77FE)
                        NetworkStream NetworkData = TCP.GetStream();                            // Our data is in the form of a TCP stream
                        NetworkData.Write(DiscoveryCommand, 0, DiscoveryCommand.Length);

                        int pause = 0;
                        // Waits up to about 500 one-millisecond sleeps for the adapter to answer.
                        while ((TCP.Client.Available < 1) && (pause++ < 500))			// Wait untile there is something to do
                            Thread.Sleep(1);

                        if (TCP.Client.Available > 0)
                        {
                            NetworkData.Read(ResponseData, 0, TCP.Client.Available);

                            #region Translate reply and populate the config objects
                            // A byte 3 of 0xF9 marks a discovery reply. Bytes 4..7 hold the
                            // adapter's IP, all zero meaning DHCP, bytes 16..19 the gateway, byte 21
                            // the baud code, and bytes 24..25 hold the data port, low byte first:
                            // 0xFE at 24 and 0x77 at 25 give 30718.
                            if (ResponseData[3] == 0xF9)
                            {
                                ethernetdeviceconfig.IPAddress = Convert.ToString(ResponseData[4]) + "." + Convert.ToString(ResponseData[5]) + "." + Convert.ToString(ResponseData[6]) + "." + Convert.ToString(ResponseData[7]);
                                if (ResponseData[4] == 0 && ResponseData[5] == 0 && ResponseData[6] == 0 && ResponseData[7] == 0)
                                {
                                    ethernetdeviceconfig.DHCP = true;        // An IP Address of 0.0.0.0 means DHCP mode
                                }
                                else
                                {
                                    ethernetdeviceconfig.DHCP = false;
                                }
                                ethernetdeviceconfig.Port = ResponseData[25] * 256 + ResponseData[24];
                                ethernetdeviceconfig.Gateway = ResponseData[16] + "." + ResponseData[17] + "." + ResponseData[18] + "." + ResponseData[19];
                                ethernetdeviceconfig.BaudRate = ResponseData[21];
                            }
                            else
                            {
                                errortext = "Incorrect response from Ethernet Adapter";
                                if (TCP.Client.Connected) TCP.Client.Close();
                                return HLSTATUS.HL_FAIL;
                            }
                            #endregion
                        }
                        else
                        {
                            errortext = "No response from Ethernet Adapter";
                            if (TCP.Client.Connected) TCP.Client.Close();
                            return HLSTATUS.HL_TIMEOUT;
                        }
                        if (TCP.Client.Connected) TCP.Client.Close();
                    }
                    catch
                    {
                        errortext = "Failed to connect to Ethernet Adapter";
                        return HLSTATUS.HL_FAIL;
                    }
                    #endregion
                    break;

                case IfaceType.SerialPort:
                    try
                    {
                        SerialDevice.PortName = channeladdress;
                        switch (channelBaudRate)
                        {
                            case BaudRate.B4800:
                                {
                                    SerialDevice.BaudRate = 4800;
                                    break;
                                }
                            case BaudRate.B9600:
                                {
                                    SerialDevice.BaudRate = 9600;
                                    break;
                                }
                            case BaudRate.B19200:
                                {
                                    SerialDevice.BaudRate = 19200;
                                    break;
                                }
                            case BaudRate.B38400:
                                {
                                    SerialDevice.BaudRate = 38400;
                                    break;
                                }
                            case BaudRate.B57600:
                                {
                                    SerialDevice.BaudRate = 57600;
                                    break;
                                }
                            case BaudRate.B115200:
                                {
                                    SerialDevice.BaudRate = 115200;
                                    break;
                                }
                            case BaudRate.B230400:
                                {
                                    SerialDevice.BaudRate = 230400;
                                    break;
                                }
                            case BaudRate.B921600:
                                {
                                    SerialDevice.BaudRate = 921600;
                                    break;
                                }
                            default:
                                {
                                    SerialDevice.BaudRate = 9600;
                                    break;
                                }
                        }
                        SerialDevice.DataBits = 8;
                        SerialDevice.Handshake = Handshake.None;
                        SerialDevice.Parity = Parity.None;
                        SerialDevice.StopBits = StopBits.One;

                        SerialDevice.Open();
                        // DTR is raised after the port opens.
                        SerialDevice.DtrEnable = true;
                    }
                    catch
                    {
                        errortext = "Failed to open Channel";
                        return HLSTATUS.HL_FAIL;
                    }
                    break;
                case IfaceType.NoInterface:
                    errortext = "No Interface Type selected";
                    return HLSTATUS.HL_FAIL;
                default:
                    errortext = "Invalid Interface Type selected";
                    return HLSTATUS.HL_FAIL;
            }
            #endregion

            // USB on a non-Windows platform, which does nothing above, also reaches this point and
            // is reported as opened.
            channelopen = true;                                           // Only gets here if no messages to return to the user
            errortext = "Successfully opened Channel";
            return HLSTATUS.HL_OK;
        }

        /// <summary>
        /// Turns caller values into frame fields. Every field is still given a value on error, so
        /// the out parameters are always set, but the first failing check's errortext can be
        /// overwritten by a later one, and Result keeps the last failure found.
        /// </summary>
        HLSTATUS SendMessageParamCheck(int Address, out Byte SensorAddress, int TXNum, out Byte HighByte, out Byte LowByte, MessageType Type, out Byte ByteType, int Message, out string Parameter1)
        {
            HLSTATUS Result = HLSTATUS.HL_OK;
            // A new Random per call is seeded from the clock, so two calls within the same clock
            // tick can pick the same automatic message number.
            Random Rnd = new Random();
            char ConvChar;
            // Next excludes its upper bound, so automatic message numbers fall in 1..253.
            int RanNum = Rnd.Next(0x01, 0xFE);
            Parameter1 = null;

            // Addresses 0..16 map to 0x40..0x50; 0 (0x40) is the no-address value used for
            // broadcast requests.
            if ((Address >= 0) & (Address <= 16))
            {
                SensorAddress = Convert.ToByte((Address) + 0x40);
            }
            else
            {
                SensorAddress = 0x39;
                errortext = "Invalid Address specified";
                Result = HLSTATUS.HL_INVALID_ADDRESS;
            }

            if (TXNum == 0)
                TXNum = RanNum;

            // The message number is split into two nibble characters offset by 0x40. For 200
            // (0xC8): high 12+64 = 0x4C ('L'), low 8+64 = 0x48 ('H'). Values outside 1..255 are
            // rejected.
            if ((TXNum <= 255) & (TXNum > 0))
            {
                HighByte = Convert.ToByte(TXNum / 16 + 64);
                LowByte = Convert.ToByte(TXNum % 16 + 64);
            }
            else
            {
                HighByte = 0x39;
                LowByte = 0x39;
                errortext = "Invalid Message Number specified";
                Result = HLSTATUS.HL_INVALID_MSGNO;
            }

            switch (Type)
            {
                case MessageType.Write:
                    ByteType = 0x57;
                    break;
                case MessageType.Action:
                    ByteType = 0x41;
                    break;
                case MessageType.Read:
                    ByteType = 0x52;
                    break;
                case MessageType.Private:
                    ByteType = 0x50;
                    break;
                default:
                    ByteType = 0x00;
                    errortext = "Invalid Message Type specified";
                    Result = HLSTATUS.HL_INVALID_MSGTYPE;
                    break;
            }

            // Parameter range is 1..999. Private messages carry the value as a single character
            // whose code is the number, so a Private value of 1 is sent as byte 0x01; other types
            // send the decimal digits as text.
            if ((Message <= 999) & (Message > 0))
            {
                if (Type == MessageType.Private)
                {
                    ConvChar = Convert.ToChar(Message);
                    Parameter1 = Parameter1 + ConvChar;					//Special for an MEER
                }
                else
                {
                    Parameter1 = Convert.ToString(Message);
                }
                // Stuffing happens here, so Parameter1 already carries its DLE escapes when it
                // reaches CreateMessage.
                DLEStuff(ref Parameter1);
            }
            else
            {
                Parameter1 = "";
                errortext = "First mesage parameter is out of range";
                Result = HLSTATUS.HL_PARAMETER_1_OUT_OF_RANGE;
            }
            return Result;
        }

        /// <summary>
        /// Inserts a DLE before every STX, ETX or DLE in the string so those values cannot be
        /// mistaken for framing. For example the characters 0x41 0x02 become 0x41 0x10 0x02. The
        /// string grows by one character per escaped byte.
        /// </summary>
        void DLEStuff(ref string Command)
        {
            int i;
            Byte Num;
            char DLEChar = Convert.ToChar(DLE);
            string TempStr = Convert.ToString(DLEChar);

            for (i = 0; i < Command.Length; i++)
            {
                // Convert.ToByte on a char throws OverflowException for characters above 255, so
                // the string must hold only single-byte values.
                Num = Convert.ToByte(Command[i]);

                switch (Num)
                {
                    case STX:
                        {
                            // After inserting, i is advanced past the inserted DLE so the original
                            // byte, now at i, is stepped over by the loop increment and not
                            // escaped a second time.
                            Command = Command.Insert(i, TempStr);
                            i++;
                            break;
                        }
                    case ETX:
                        {
                            Command = Command.Insert(i, TempStr);
                            i++;
                            break;
                        }
                    case DLE:
                        {
                            Command = Command.Insert(i, TempStr);
                            i++;
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }
        

        /// <summary>
        /// 
        /// </summary>
        /// <param name="SensorMessage"></param>
        /// <param name="SensorAddress"></param>
        /// <param name="HighByte"></param>
        /// <param name="LowByte"></param>
        /// <param name="ByteType"></param>
        /// <param name="Parameter1"></param>
        /// <param name="Parameter2"></param>
        /// <param name="MessageLength"></param>
        void CreateMessage(ref Byte[] SensorMessage, Byte SensorAddress,
                                Byte HighByte, Byte LowByte, Byte ByteType, string Parameter1,
                                string Parameter2, out int MessageLength)
        {
            // Builds one outgoing frame in SensorMessage: three lead-in bytes (0xFF 0x33 0xFF),
            // STX, address, two message-number characters, the type letter, Parameter1, an
            // optional space and Parameter2, ETX, then two checksum characters. MessageLength is
            // the count of bytes actually written, so callers must send only that many.
            int Checksum = 0;
            int i;
            int j;

            // The frame always starts at index 0 and STX is always at index 3 here; GetReply finds
            // STX by scanning the command, so moving the lead-in bytes shifts every later offset
            // it reads.
            SensorMessage[0] = 0xFF;
            SensorMessage[1] = 0x33;
            SensorMessage[2] = 0xFF;
            SensorMessage[3] = STX;
            SensorMessage[4] = SensorAddress;
            SensorMessage[5] = HighByte;
            SensorMessage[6] = LowByte;
            SensorMessage[7] = ByteType;
            i = 8;
            // Bytes beyond the buffer are silently dropped instead of throwing, so an undersized
            // buffer yields a truncated frame with no error. Each char is cast to a byte, so
            // Parameter1 must hold only characters up to 255.
            for (j = 0; j < Parameter1.Length; j++)
            {
                if (i < SensorMessage.Length)
                {
                    SensorMessage[i] = Convert.ToByte(Parameter1[j]);
                    i++;
                }
            }

            if (Parameter2 != null)
            {
                // A space separates the two parameters except for Private (0x50) messages, whose
                // second parameter follows the first with no gap.
                if (ByteType != 0x50) SensorMessage[i++] = 0x20;		//Special for an MEER
                for (j = 0; j < Parameter2.Length; j++)
                {
                    if (i < SensorMessage.Length)
                    {
                        SensorMessage[i] = Convert.ToByte(Parameter2[j]);
                        i++;
                    }
                }
            }
            // ETX is only written if there is room; if the parameters filled the buffer the frame
            // ends without ETX or checksum.
            if (SensorMessage.Length > i)
                SensorMessage[i++] = (ETX);

            // The checksum XORs every byte from the address (index 4) through the last byte before
            // ETX; STX, the lead-in and ETX itself are not included. For address 0x41, message
            // number 0x40 0x41, type 0x52 and parameter "1": 0x41^0x40^0x41^0x52^0x31 = 0x23.
            for (j = 4; j < i - 1; j++)
            {
                Checksum = Checksum ^ SensorMessage[j];     //To Calc Checksum
            }

            // The checksum is sent as two printable characters, each nibble offset by 0x40. For
            // 0x23 that gives 0x42 ('B') then 0x43 ('C'). An XOR of bytes is at most 0xFF, so both
            // characters stay within 0x40..0x4F.
            Byte BHighByte = Convert.ToByte(Checksum / 16 + 64);
            Byte BLowByte = Convert.ToByte(Checksum % 16 + 64);

            // The checksum pair is only written if both bytes fit; otherwise MessageLength ends at
            // ETX.
            if (SensorMessage.Length > i + 1)
            {
                SensorMessage[i++] = BHighByte;
                SensorMessage[i++] = BLowByte;
            }

            MessageLength = i;
        }

        /// <summary>
        /// Sends captured byte[] to the HydroLink interface
        /// </summary>
        /// <param name="Message">Data to be sent</param>
        /// <param name="WriteTimeOut">Maximum time that this message may take to send in milliseconds</param>
        /// <param name="ReadTimeout">Maximum time this message may take to send in milliseconds</param>
        /// <param name="MessageLength">Length of the data to be sent</param>
        /// <param name="EthernetPort">Ethernet device to send the data to - only required if connected to a HydroLink instrument via Ethernet</param>
        /// <returns></returns>
        private HLSTATUS SendData(Byte[] Message, uint WriteTimeOut, uint ReadTimeout, int MessageLength, ref TcpClient EthernetPort)
        {
            FTD2XX_NET.FTDI.FT_STATUS FTStatus;
            NetworkStream NetworkData;
            // The copy ensures the USB path, which writes the whole array, sends only
            // MessageLength bytes and not the rest of the buffer.
            Byte[] ReducedMessage = new Byte[MessageLength];
            for (int j = 0; j < MessageLength; j++) ReducedMessage[j] = Message[j];
            Message = ReducedMessage;
            // MessagesSent counts attempts, including ones that then fail.
            MessagesSent++;
            switch (channeltype)
            {
                case IfaceType.USBPort:
                    if (Environment.OSVersion.Platform == System.PlatformID.Win32NT)
                    {
                        try
                        {
                            // If setting timeouts fails, the device is closed and reopened by
                            // serial number before trying once more. This retry assumes
                            // ChannelAddress holds a serial number, not a "USB Device" location
                            // address.
                            FTStatus = USBDevice.SetTimeouts(ReadTimeout, WriteTimeOut);
                            System.Threading.Thread.Sleep(50);
                            if (FTStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                            {
                                FTStatus = USBDevice.Close();
                                FTStatus = USBDevice.OpenBySerialNumber(ChannelAddress);
                                FTStatus = USBDevice.SetTimeouts(ReadTimeout, WriteTimeOut);
                                System.Threading.Thread.Sleep(50);
                            }
                            if (FTStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                            {
                                errortext = "Error occurred in USB Driver";
                                return HLSTATUS.HL_EXCEPTION;
                            }

                            // Flush anything left in the receive buffer before sending
                            uint AvailBytes = 0;
                            USBDevice.GetRxBytesAvailable(ref AvailBytes);
                            if (AvailBytes != 0)
                            {
                                string Flushed;
                                UInt32 BytesRead = 0;
                                USBDevice.Read(out Flushed, AvailBytes, ref BytesRead);
                            }

                            uint BytesWritten = 0;
                            FTStatus = USBDevice.Write(Message, Message.Length, ref BytesWritten);
                            if (FTStatus != FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                            {
                                errortext = "Error occurred in USB Driver";
                                return HLSTATUS.HL_EXCEPTION;
                            }
                        }
                        catch
                        {
                            errortext = "Error occurred in USB Driver";
                            return HLSTATUS.HL_EXCEPTION;
                        }
                    }
                    break;
                case IfaceType.SerialPort:
                    try
                    {
                        SerialDevice.WriteTimeout = (int)WriteTimeOut;
                        SerialDevice.Write(Message, 0, MessageLength);
                    }
                    catch
                    {
                        errortext = "Error occurred in Serial Port driver";
                        return HLSTATUS.HL_EXCEPTION;
                    }
                    break;
                case IfaceType.Socket:
                    try
                    {
                        NetworkData = EthernetPort.GetStream();                                                  //Our data is in the form of a TCP stream
                        NetworkData.Write(Message, 0, MessageLength);
                    }
                    catch
                    {
                        errortext = "Error occurred in Ethernet Driver during send";
                        return HLSTATUS.HL_EXCEPTION;
                    }
                    break;
            }
            errortext = "Message successfully sent";
            return HLSTATUS.HL_OK;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="FullReply"></param>
        /// <param name="Reply"></param>
        /// <param name="Command"></param>
        /// <param name="TimeOut"></param>
        /// <param name="EthernetPort"></param>
        /// <returns></returns>
        private HLSTATUS GetFullReply(ref Byte[] FullReply, ref Byte[] Reply, byte[] Command, uint TimeOut, ref TcpClient EthernetPort)
        {
            // Same frame parser as GetReply, with two differences. It also copies every received
            // byte, framing included, into FullReply. It also stops at the first address or
            // message-number mismatch instead of waiting out the timeout.
            int ReplyPos = 0;
            MessageState ReplyState = MessageState.WAITING_FOR_STX; // Set to wait for the STX char before code kicks in
            int ReplyMsgNoCheck = 0x00;
            int ChecksumCalc = 0;
            int ChecksumRx = 0;
            Byte[] ReceivedArray = new Byte[1000];
            int ReplyArrayLength = 0;
            Byte[] IncomingData = new Byte[1];
            string checksum = string.Empty;
            bool ReplyProcessed = false;
            HLSTATUS MessageStatus = HLSTATUS.HL_TIMEOUT;
            errortext = "timeout occured";
            TimeSpan elapsed = new TimeSpan();
            DateTime startTime = DateTime.Now;

            // Get the reply settings from the transferred message
            int flagPosition = 0;
            for (int i = 0; i < Command.Length; i++)
            {
                if (Command[i] == STX)        // 0x02 is always the flag character that will be needed to tell us which character position to look at. This may cause issues.
                {
                    flagPosition = i;
                    break;
                }
            }

            // FullReply has a fixed 1000 bytes and is not resized while filling, so more than 1000
            // received bytes throw; the catch below turns that into HL_EXCEPTION.
            FullReply = new byte[1000];	
            int j;
            j = 0;																			//Copy the whole response including the command as well into a string
            try
            {
                while ((!ReplyProcessed) && (elapsed.TotalMilliseconds < TimeOut))
                {
                    if (DataReceived(ref IncomingData, ref EthernetPort))
                    {
                        if (ReceivedArray.Length < IncomingData.Length)                                             // If the length of the incoming data is greater than the length of what we have already then expand our storage accordingly
                            Array.Resize<Byte>(ref ReceivedArray, IncomingData.Length);
			
                        //If the command has been sent then process it locally to the response
                        if (MessageStatus == HLSTATUS.HL_TIMEOUT)
                        {
                            while ((ReplyPos < IncomingData.Length) && (!ReplyProcessed))
                            {
                                FullReply[j] = IncomingData[ReplyPos];
                                j++;
                                switch (ReplyState)
                                {
                                    case MessageState.WAITING_FOR_STX:							//Look for the start of the message
                                        {
                                            if (IncomingData[ReplyPos] == STX)
                                            {
                                                ReplyState = MessageState.ADDRESS_CHECK;
                                            }
                                            break;
                                        }

                                    case MessageState.ADDRESS_CHECK:					//Wait for the SensorAddress
                                        {
                                            // Besides the checks in GetReply, a command sent to
                                            // address 0x40 (no address) accepts a reply from any
                                            // address.
                                            if ((IncomingData[ReplyPos] == Command[flagPosition + 1] + 0x20) || ((Command[flagPosition + 4] == 0x50) && (Command[flagPosition + 5] == 0x11)) || ((Command[flagPosition + 4] == 0x50) && (Command[flagPosition + 5] == 0x01)) || ((Command[flagPosition + 4] == 0x41) && (Command[flagPosition + 5] == 0x31) && (Command[flagPosition + 6] == 0x33)) || (Command[flagPosition + 1] == 0x40))
                                            {   // Special case for ATTACH_206, and 0x40, (No Address)

                                                ReplyState = MessageState.MESSAGE_NO_CHECK1;
                                                ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                            }
                                            else
                                            {	
                                                ReplyState = MessageState.WAITING_FOR_STX;
                                                ChecksumCalc = 0;
                                                errortext = "Reply came from incorrect Address";
                                                MessageStatus = HLSTATUS.HL_INVALID_ADDRESS;
                                                ReplyProcessed = true;
                                            }
                                            break;
                                        }
					
                                    case MessageState.MESSAGE_NO_CHECK1:				//Wait for the first character of the MsgNo
                                        {
                                            ReplyMsgNoCheck = (IncomingData[ReplyPos] - 0x40) * 16;
                                            ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                            ReplyState = MessageState.MESSAGE_NO_CHECK2;
                                            break;
                                        }

                                    case MessageState.MESSAGE_NO_CHECK2:				//Wait for the second character of the MsgNo
                                        {
                                            ReplyMsgNoCheck = ReplyMsgNoCheck + IncomingData[ReplyPos] - 0x40;
                                            int cmdMsgNo = (Command[flagPosition + 2] - 0x40) * 16 + Command[flagPosition + 3] - 0x40;
                                            ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                            // A message number of 255 is answered with a message number of zero

                                            if ((ReplyMsgNoCheck == (cmdMsgNo + 1)) || ((cmdMsgNo == 255) && (ReplyMsgNoCheck == 0x00)))
                                            {	//if the reply msgno is one greater than that sent
                                                ReplyState = MessageState.DATA_PROCESSING;
                                            }
                                            else
                                            {
                                                ReplyState = MessageState.WAITING_FOR_STX;
                                                ChecksumCalc = 0;
                                                errortext = "Reply had incorrect Message Number";
                                                MessageStatus = HLSTATUS.HL_INVALID_MSGNO;
                                                ReplyProcessed = true;
                                            }
                                            break;
                                        }

                                    case MessageState.DATA_PROCESSING:					//Everything is in place, just log the ByteStream
                                        {
                                            switch (IncomingData[ReplyPos])
                                            {
                                                case STX:
                                                    {
                                                        ReplyState = MessageState.ADDRESS_CHECK;
                                                        ChecksumCalc = 0;
                                                        break;
                                                    }
                                                case ETX:
                                                    {
                                                        ReplyState = MessageState.CHECKSUM1;
                                                        break;
                                                    }
                                                case DLE:
                                                    {
                                                        ReplyState = MessageState.DLE_CHAR;
                                                        ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                                        break;
                                                    }
                                                case DECPOINT:
                                                    {
                                                        // decoding DECPOINT is only done if the application uses comma
                                                        // format representation for floating point numbers, so replace the
                                                        // DECPOINT if required (see Bus Probe v1.09)
                                                        if (commaformat)
                                                        {
                                                            ReceivedArray[ReplyArrayLength] = COMMA;
                                                            ReplyArrayLength++;
                                                            ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            ReceivedArray[ReplyArrayLength] = IncomingData[ReplyPos];
                                                            ReplyArrayLength++;
                                                            ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                                            break;
                                                        }
                                                    }
                                                default:
                                                    {
                                                        ReceivedArray[ReplyArrayLength] = IncomingData[ReplyPos];
                                                        ReplyArrayLength++;
                                                        ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                                        break;
                                                    }
                                            }
                                            break;
                                        }

                                    case MessageState.DLE_CHAR:							//obfuscate the DLE char
                                        {
                                            if ((IncomingData[ReplyPos] == STX) || (IncomingData[ReplyPos] == ETX) || (IncomingData[ReplyPos] == DLE))
                                            {
                                                ReplyState = MessageState.DATA_PROCESSING;
                                                ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                                ReceivedArray[ReplyArrayLength] = IncomingData[ReplyPos];
                                                ReplyArrayLength++;
                                            }
                                            else
                                            {
                                                errortext = "Reply contained invalid characters";
                                                MessageStatus = HLSTATUS.HL_INVALID_MESSAGE;
                                                ReplyProcessed = true;
                                            }
                                            break;
                                        }

                                    case MessageState.CHECKSUM1:
                                        {
                                            ChecksumRx = (IncomingData[ReplyPos] - 0x40) << 4;
                                            ReplyState = MessageState.CHECKSUM2;
                                            checksum += (char)IncomingData[ReplyPos];
                                            break;
                                        }

                                    case MessageState.CHECKSUM2:
                                        {
                                            ChecksumRx += (IncomingData[ReplyPos] - 0x40);
                                            checksum += (char)IncomingData[ReplyPos];
                                            if (ChecksumCalc == ChecksumRx)
                                            {
                                                ReplyState = MessageState.WAITING_FOR_STX;
                                                ReplyProcessed = true;
                                                errortext = "Message correctly received";
                                                MessageStatus = HLSTATUS.HL_OK;
                                            }
                                            else
                                            {
                                                errortext = "Checksum error in Reply";
                                                ReplyProcessed = true;
                                                MessageStatus = HLSTATUS.HL_CHECKSUM_ERROR;
                                            }
                                            break;
                                        }

                                    default:
                                        ReplyState = MessageState.WAITING_FOR_STX;
                                        ChecksumCalc = 0;
                                        break;
                                }
                                ReplyPos++;																//Continue through the byte stream without messing up the for loop;
                            }
                        }
                    }
                    elapsed = DateTime.Now - startTime;
                }

                //Tell the calling function what else is is doing
                if (MessageStatus != HLSTATUS.HL_OK)
                {
                    Errors++;
                }
                else
                {
                    // The event reports the address byte taken relative to the STX found in the
                    // command.
                    OnMessageCreated?.Invoke(this, new HydroLinkMessageReceivedEventArgs(Command[flagPosition+1]));
                }
                Array.Resize<Byte>(ref ReceivedArray, ReplyArrayLength);
                Reply = ReceivedArray;
                // FullReply is trimmed to the j bytes copied, the raw reply including any bytes
                // received before STX.
                Array.Resize<Byte>(ref FullReply, j);
                //Then return once we have timed out!
                return MessageStatus;
            }
            catch
            {
                Errors++;
                return HLSTATUS.HL_EXCEPTION;
            }
        }

        /// <summary>
        /// Parses one reply frame against the sent Command. Bytes are read until a frame passes its
        /// checksum or TimeOut milliseconds pass, so the return value is HL_OK, HL_CHECKSUM_ERROR,
        /// HL_TIMEOUT or a validation status.
        /// </summary>
        private HLSTATUS GetReply(ref Byte[] Reply, Byte[] Command, uint TimeOut, ref TcpClient EthernetPort)
        {
            int ReplyPos = 0;
            MessageState ReplyState = MessageState.WAITING_FOR_STX; // Set to wait for the STX char before code kicks in
            int ReplyMsgNoCheck = 0x00;
            int ChecksumCalc = 0;
            int ChecksumRx = 0;
            Byte[] ReceivedArray = new Byte[1000];
            int ReplyArrayLength = 0;
            Byte[] IncomingData = new Byte[1];
            string checksum = string.Empty;
            bool ReplyProcessed = false;                          // Start intially as not processed
            HLSTATUS MessageStatus = HLSTATUS.HL_TIMEOUT;        // If we don't get a reply in time then we'll send a timeout updtae to the debug
            errortext = "timeout occured";
            TimeSpan elapsed = new TimeSpan();

            DateTime startTime = DateTime.Now;

            // Get the reply settings from the transferred message
            int flagPosition = 0;
            // The first 0x02 in the command marks STX; the address, message number and type are
            // read at fixed offsets after it. A 0x02 earlier in the buffer would shift these
            // offsets.
            for (int i = 0; i < Command.Length; i++)
            {
                if (Command[i] == STX)        // 0x02 is always the flag character that will be needed to tell us which character position to look at. This may cause issues.
                {
                    flagPosition = i;
                    break;
                }
            }

            //If the message is being sent on the USB port then firstly detect the sent command as this will always be present as it was send as part of the command
            //Then just search for the reply
            try
            {
                while ((!ReplyProcessed) && (elapsed.TotalMilliseconds < TimeOut))
                {
                    // DataReceived appends to IncomingData across calls, while ReplyPos keeps its
                    // place, so each pass only parses bytes not seen yet.
                    if (DataReceived(ref IncomingData, ref EthernetPort))
                    {
                        if (ReceivedArray.Length < IncomingData.Length)                                             // If the length of the incoming data is greater than the length of what we have already then expand our storage accordingly
                            Array.Resize<Byte>(ref ReceivedArray, IncomingData.Length);

                        //If the command has been sent then process it locally to the response
                        if (MessageStatus == HLSTATUS.HL_TIMEOUT)
                        {
                            while ((ReplyPos < IncomingData.Length) && (!ReplyProcessed))
                            {
                                switch (ReplyState)
                                {
                                    case MessageState.WAITING_FOR_STX:							//Look for the start of the message
                                        {
                                            if (IncomingData[ReplyPos] == STX)
                                            {
                                                ReplyState = MessageState.ADDRESS_CHECK;
                                            }
                                            break;
                                        }

                                    case MessageState.ADDRESS_CHECK:					//Wait for the SensorAddress
                                        {
                                            // A reply's address byte is the sent address plus
                                            // 0x20: address 1 is sent as 0x41 and answered as
                                            // 0x61. The check is skipped when the command is
                                            // Private with parameter byte 0x11 or 0x01, or Action
                                            // "13".
                                            if ((IncomingData[ReplyPos] == Command[flagPosition + 1] + 0x20) || ((Command[flagPosition + 4] == 0x50) && (Command[flagPosition + 5] == 0x11)) || ((Command[flagPosition + 4] == 0x50) && (Command[flagPosition + 5] == 0x01)) || ((Command[flagPosition + 4] == 0x41) && (Command[flagPosition + 5] == 0x31) && (Command[flagPosition + 6] == 0x33)))
                                            {	// Special case for ATTACH_206 and PRIVATE when reading bytes greater than 9 (+10)

                                                ReplyState = MessageState.MESSAGE_NO_CHECK1;
                                                ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                            }
                                            else
                                            {
                                                ReplyState = MessageState.WAITING_FOR_STX;
                                                ChecksumCalc = 0;
                                                errortext = "Reply came from incorrect Address";
                                                MessageStatus = HLSTATUS.HL_INVALID_ADDRESS;
                                            }
                                            break;
                                        }

                                    case MessageState.MESSAGE_NO_CHECK1:				//Wait for the first character of the MsgNo
                                        {
                                            // The two message-number characters are decoded the
                                            // same way they were built: (high - 0x40) * 16 + (low
                                            // - 0x40).
                                            ReplyMsgNoCheck = (IncomingData[ReplyPos] - 0x40) * 16;
                                            ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                            ReplyState = MessageState.MESSAGE_NO_CHECK2;
                                            break;
                                        }

                                    case MessageState.MESSAGE_NO_CHECK2:				//Wait for the second character of the MsgNo
                                        {
                                            ReplyMsgNoCheck = ReplyMsgNoCheck + IncomingData[ReplyPos] - 0x40;
                                            int cmdMsgNo = (Command[flagPosition + 2] - 0x40) * 16 + Command[flagPosition + 3] - 0x40;
                                            ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                            // A message number of 255 is answered with a message number of zero

                                            if ((ReplyMsgNoCheck == (cmdMsgNo + 1)) || ((cmdMsgNo == 255) && (ReplyMsgNoCheck == 0x00)))
                                            {	//if the reply msgno is one greater than that sent
                                                ReplyState = MessageState.DATA_PROCESSING;
                                            }
                                            else
                                            {
                                                ReplyState = MessageState.WAITING_FOR_STX;
                                                ChecksumCalc = 0;
                                                errortext = "Reply had incorrect Message Number";
                                                MessageStatus = HLSTATUS.HL_INVALID_MSGNO;
                                            }
                                            break;
                                        }

                                    case MessageState.DATA_PROCESSING:					//Everything is in place, just log the ByteStream
                                        {
                                            switch (IncomingData[ReplyPos])
                                            {
                                                // An STX inside the data restarts at the address
                                                // check with a cleared checksum, so a frame that
                                                // starts again mid-stream is parsed from the new
                                                // start. Bytes already stored in ReceivedArray are
                                                // kept.
                                                case STX:
                                                    {
                                                        ReplyState = MessageState.ADDRESS_CHECK;
                                                        ChecksumCalc = 0;
                                                        break;
                                                    }
                                                case ETX:
                                                    {
                                                        // ETX is not XORed into the checksum, which matches
                                                        // CreateMessage.
                                                        ReplyState = MessageState.CHECKSUM1;
                                                        break;
                                                    }
                                                case DLE:
                                                    {
                                                        // The DLE itself counts toward the checksum but is
                                                        // not stored, and the escaped byte that follows is
                                                        // stored as data.
                                                        ReplyState = MessageState.DLE_CHAR;
                                                        ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                                        break;
                                                    }
                                                case DECPOINT:
                                                    {
                                                        // decoding DECPOINT is only done if the application uses comma
                                                        // format representation for floating point numbers, so replace the
                                                        // DECPOINT if required (see Bus Probe v1.09)
                                                        if (commaformat)
                                                        {
                                                            ReceivedArray[ReplyArrayLength] = COMMA;
                                                            ReplyArrayLength++;
                                                            ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                                            break;
                                                        }
                                                        else
                                                        {
                                                            ReceivedArray[ReplyArrayLength] = IncomingData[ReplyPos];
                                                            ReplyArrayLength++;
                                                            ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                                            break;
                                                        }
                                                    }
                                                default:
                                                    {
                                                        ReceivedArray[ReplyArrayLength] = IncomingData[ReplyPos];
                                                        ReplyArrayLength++;
                                                        ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                                        break;
                                                    }
                                            }
                                            break;
                                        }

                                    case MessageState.DLE_CHAR:							//obfuscate the DLE char
                                        {
                                            // After a DLE only STX, ETX or DLE are allowed.
                                            if ((IncomingData[ReplyPos] == STX) || (IncomingData[ReplyPos] == ETX) || (IncomingData[ReplyPos] == DLE))
                                            {
                                                ReplyState = MessageState.DATA_PROCESSING;
                                                ChecksumCalc = ChecksumCalc ^ IncomingData[ReplyPos];
                                                ReceivedArray[ReplyArrayLength] = IncomingData[ReplyPos];
                                                ReplyArrayLength++;
                                            }
                                            else
                                            {
                                                errortext = "Reply contained invalid characters";
                                                MessageStatus = HLSTATUS.HL_INVALID_MESSAGE;
                                            }
                                            break;
                                        }

                                    case MessageState.CHECKSUM1:
                                        {
                                            // Checksum characters are decoded as two nibbles
                                            // offset by 0x40, the reverse of CreateMessage.
                                            ChecksumRx = (IncomingData[ReplyPos] - 0x40) << 4;
                                            ReplyState = MessageState.CHECKSUM2;
                                            checksum += (char)IncomingData[ReplyPos];
                                            break;
                                        }

                                    case MessageState.CHECKSUM2:
                                        {
                                            ChecksumRx += (IncomingData[ReplyPos] - 0x40);
                                            checksum += (char)IncomingData[ReplyPos];
                                            if (ChecksumCalc == ChecksumRx)
                                            {
                                                ReplyState = MessageState.WAITING_FOR_STX;
                                                ReplyProcessed = true;
                                                errortext = "Message correctly received";
                                                MessageStatus = HLSTATUS.HL_OK;
                                            }
                                            else
                                            {
                                                errortext = "Checksum error in Reply";
                                                ReplyProcessed = true;
                                                MessageStatus = HLSTATUS.HL_CHECKSUM_ERROR;
                                            }
                                            break;
                                        }

                                    default:
                                        ReplyState = MessageState.WAITING_FOR_STX;
                                        ChecksumCalc = 0;
                                        break;
                                }
                                ReplyPos++;																//Continue through the byte stream without messing up the for loop;
                            }
                        }
                    }
                    elapsed = DateTime.Now - startTime;
                }

                //Tell the calling function what else is is doing
                if (MessageStatus != HLSTATUS.HL_OK)
                {
                    Errors++;
                }
                else
                {
                    // The event reports the command byte at index 4, which is the address only
                    // while STX sits at index 3.
                    OnMessageCreated?.Invoke(this, new HydroLinkMessageReceivedEventArgs(Command[4]));
                }

                //Resize the reply array to remove the "trailing zeroes" and return the actual data
                Array.Resize<Byte>(ref ReceivedArray, ReplyArrayLength);
                Reply = ReceivedArray;

                //Then return once we have timed out!
                return MessageStatus;
            }
            catch
            {
                Errors++;
                return HLSTATUS.HL_EXCEPTION;
            }
        }

        private HLSTATUS GetReply(ref String Reply, Byte[] Command, uint TimeOut, ref TcpClient EthernetPort)
        {
            Byte[] TextReply = new byte[1];
            HLSTATUS Status = GetReply(ref TextReply, Command, TimeOut, ref EthernetPort);

            Reply = UTF7Decode(TextReply);
            return Status;
        }

        /// <summary>
        /// Converts a byte array to a sequential hex string, for debugging, printing byte arrays, and testing
        /// </summary>
        /// <param name="ba">Byte array to convert</param>
        /// <returns></returns>
        public static string ByteArrayToString(byte[] ba)
        {
            // Two lowercase hex digits per byte; {0x02, 0xAB} gives "02ab".
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba) hex.AppendFormat("{0:x2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Function to collect the reply of a message from the HydroLink instrument on either Serial or USB Port - Function does not use the Command reply check
        /// </summary>
        /// <param name="Reply"></param>
        /// <param name="Command"></param>
        /// <param name="TimeOut"></param>
        /// <param name="ReplyAddress"></param>
        /// <param name="EthernetPort"></param>
        /// <returns>Returns either OK or FALSE</returns>
        private HLSTATUS GetBroadcastReply(ref String Reply, Byte[] Command, uint TimeOut, out int ReplyAddress, ref TcpClient EthernetPort)
        {
            int ReplyPos = 0;
            uint Result = 0;
            int ReplyMsgNoCheck = 0x00;
            ReplyAddress = 00;
            int ChecksumCalc = 0;
            int ChecksumRx = 0;
            Byte IByte;
            // A one-byte array whose first byte is 0 counts as empty. The first data byte replaces
            // it and later ones grow the array by one each.
            Byte[] ReceivedArray = new Byte[1];
            bool ReplyProcessed = false;                          // Start intially as not processed
            HLSTATUS MessageStatus = HLSTATUS.HL_TIMEOUT;        // If we don't get a reply in time then we'll send a timeout updtae to the debug
            errortext = "timeout occured";
            TimeSpan elapsed = new TimeSpan();

            // Record the start time of the loop so we can compare as we move through it
            DateTime startTime = DateTime.Now;

            try
            {
                Reply = null;                                                 // Clear the user reply
                while ((!ReplyProcessed) && (elapsed.TotalMilliseconds < TimeOut))
                {
                    // The return value is ignored; the loop simply parses whatever
                    // BroadcastIncoming holds now.
                    DataReceived(ref BroadcastIncoming, ref EthernetPort);			//Gather what's in the serial port buffer at the current moment
                    int ReceiveArrayLength = BroadcastIncoming.Length;
                    if (MessageStatus == HLSTATUS.HL_TIMEOUT)					//Need to ignore anything received from serial until after the command has bee sent
                    {
                        while ((ReplyPos < BroadcastIncoming.Length) && (!ReplyProcessed))
                        {
                            switch (BroadcastState)
                            {
                                case MessageState.WAITING_FOR_STX:							//Look for the start of the message
                                    {
                                        if (BroadcastIncoming[ReplyPos] == STX)
                                        {
                                            BroadcastState = MessageState.ADDRESS_CHECK;
                                        }
                                        break;
                                    }

                                case MessageState.ADDRESS_CHECK:					//Wait for the SensorAddress
                                    {
                                        // Any address is accepted here. The sender's address is
                                        // recovered as byte - 0x60, so 0x61 gives 1.
                                        BroadcastState = MessageState.MESSAGE_NO_CHECK1;
                                        ChecksumCalc = ChecksumCalc ^ BroadcastIncoming[ReplyPos];
                                        ReplyAddress = BroadcastIncoming[ReplyPos] - 0x60;
                                        break;
                                    }
                                case MessageState.MESSAGE_NO_CHECK1:				//Wait for the first character of the MsgNo
                                    {
                                        ReplyMsgNoCheck = (BroadcastIncoming[ReplyPos] - 0x40) * 16;
                                        ChecksumCalc = ChecksumCalc ^ BroadcastIncoming[ReplyPos];
                                        BroadcastState = MessageState.MESSAGE_NO_CHECK2;
                                        break;
                                    }

                                case MessageState.MESSAGE_NO_CHECK2:				//Wait for the second character of the MsgNo
                                    {
                                        ReplyMsgNoCheck = ReplyMsgNoCheck + BroadcastIncoming[ReplyPos] - 0x40;
                                        // The expected message number is computed but never
                                        // compared; broadcast replies are not matched by number.
                                        int cmdMsgNo = (Command[4] - 0x40) * 16 + Command[5] - 0x40;
                                        ChecksumCalc = ChecksumCalc ^ BroadcastIncoming[ReplyPos];

                                        BroadcastState = MessageState.DATA_PROCESSING;
                                        break;
                                    }
                                case MessageState.DATA_PROCESSING:					//Everything is in place, just log the ByteStream
                                    {
                                        IByte = BroadcastIncoming[ReplyPos];
                                        switch (IByte)
                                        {
                                            case STX:
                                                {
                                                    BroadcastState = MessageState.ADDRESS_CHECK;
                                                    ChecksumCalc = 0;
                                                    break;
                                                }
                                            case ETX:
                                                {
                                                    BroadcastState = MessageState.CHECKSUM1;
                                                    break;
                                                }
                                            case DLE:
                                                {
                                                    BroadcastState = MessageState.DLE_CHAR;
                                                    ChecksumCalc = ChecksumCalc ^ BroadcastIncoming[ReplyPos];
                                                    break;
                                                }
                                            case DECPOINT:
                                                {
                                                    // decoding DECPOINT is only done if the application uses comma
                                                    // format representation for floating point numbers, so replace the
                                                    // DECPOINT if required (see Bus Probe v1.09)
                                                    if (commaformat)
                                                    {
                                                        if (ReceivedArray[0] == 0x00)
                                                        {
                                                            ReceivedArray[0] = COMMA;
                                                        }
                                                        else
                                                        {
                                                            Array.Resize<Byte>(ref ReceivedArray, ReceivedArray.Length + 1);
                                                            ReceivedArray[ReceivedArray.Length - 1] = COMMA;
                                                        }
                                                        ChecksumCalc = ChecksumCalc ^ BroadcastIncoming[ReplyPos];
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        if (ReceivedArray[0] == 0x00)
                                                        {
                                                            ReceivedArray[0] = BroadcastIncoming[ReplyPos];
                                                        }
                                                        else
                                                        {
                                                            Array.Resize<Byte>(ref ReceivedArray, ReceivedArray.Length + 1);
                                                            ReceivedArray[ReceivedArray.Length - 1] = BroadcastIncoming[ReplyPos];
                                                        }
                                                        ChecksumCalc = ChecksumCalc ^ BroadcastIncoming[ReplyPos];
                                                        break;
                                                    }
                                                }
                                            default:
                                                {
                                                    if (ReceivedArray[0] == 0x00)
                                                    {
                                                        ReceivedArray[0] = BroadcastIncoming[ReplyPos];
                                                    }
                                                    else
                                                    {
                                                        Array.Resize<Byte>(ref ReceivedArray, ReceivedArray.Length + 1);
                                                        ReceivedArray[ReceivedArray.Length - 1] = BroadcastIncoming[ReplyPos];
                                                    }
                                                    ChecksumCalc = ChecksumCalc ^ BroadcastIncoming[ReplyPos];
                                                    break;
                                                }
                                        }
                                        break;
                                    }

                                case MessageState.DLE_CHAR:							//obfuscate the DLE char
                                    {
                                        if ((BroadcastIncoming[ReplyPos] == STX) || (BroadcastIncoming[ReplyPos] == ETX) || (BroadcastIncoming[ReplyPos] == DLE))
                                        {
                                            BroadcastState = MessageState.DATA_PROCESSING;
                                            if (ReceivedArray[0] == 0x00)
                                            {
                                                ReceivedArray[0] = BroadcastIncoming[ReplyPos];
                                            }
                                            else
                                            {
                                                Array.Resize<Byte>(ref ReceivedArray, ReceivedArray.Length + 1);
                                                ReceivedArray[ReceivedArray.Length - 1] = BroadcastIncoming[ReplyPos];
                                            }
                                            ChecksumCalc = ChecksumCalc ^ BroadcastIncoming[ReplyPos];
                                        }
                                        else
                                        {
                                            errortext = "Reply contained invalid characters";
                                            MessageStatus = HLSTATUS.HL_INVALID_MESSAGE;
                                        }
                                        break;
                                    }

                                case MessageState.CHECKSUM1:
                                    {
                                        ChecksumRx = (BroadcastIncoming[ReplyPos] - 0x40) << 4;
                                        BroadcastState = MessageState.CHECKSUM2;
                                        break;
                                    }

                                case MessageState.CHECKSUM2:
                                    {
                                        ChecksumRx += (BroadcastIncoming[ReplyPos] - 0x40);
                                        if (ChecksumCalc == ChecksumRx)
                                        {
                                            BroadcastState = MessageState.WAITING_FOR_STX;
                                            ReplyProcessed = true;
                                            errortext = "Message correctly received";
                                            MessageStatus = HLSTATUS.HL_OK;
                                        }
                                        else
                                        {
                                            errortext = "Checksum error in Reply";
                                            ReplyProcessed = true;
                                            MessageStatus = HLSTATUS.HL_CHECKSUM_ERROR;
                                        }
                                        break;
                                    }

                                default:
                                    BroadcastState = MessageState.WAITING_FOR_STX;
                                    ChecksumCalc = 0;
                                    break;
                            }

                            // ReplyPos stops on the last byte of a finished frame, so the copy
                            // below starts at the byte after it.
                            if (!ReplyProcessed) ReplyPos++;
                        }
                    }
                    Result++;						//Loop counter only used for debug purposes during development
                    elapsed = DateTime.Now - startTime;
                }

                // After a parse error the buffer and any unread bytes are dropped. After success
                // the bytes past ReplyPos are shifted to the front and the rest is zero-filled,
                // with the length unchanged; after a timeout every byte has been parsed, so none is
                // kept.
                if (MessageStatus != HLSTATUS.HL_TIMEOUT && MessageStatus != HLSTATUS.HL_OK)
                    BroadcastIncoming = new Byte[1];
                else
                {
                    // "slide up" the remaining unused bytes if there are any
                    Byte[] newBroadcastIncoming = new Byte[BroadcastIncoming.Length];
                    Buffer.BlockCopy(BroadcastIncoming, Math.Min(ReplyPos + 1, BroadcastIncoming.Length), newBroadcastIncoming, 0, Math.Max(BroadcastIncoming.Length - (ReplyPos + 1), 0));
                    BroadcastIncoming = newBroadcastIncoming;
                }

                //Tell the calling function what else is is doing
                if (MessageStatus != HLSTATUS.HL_OK)
                {
                    Errors++;
                }
                // If the first data byte was 0, it reads as empty, so a reply whose data starts
                // with 0x00 is merged with the bytes that follow.
                Reply = UTF7Decode(ReceivedArray);
                return MessageStatus;
            }
            catch
            {
                Errors++;
                return HLSTATUS.HL_EXCEPTION;
            }
        }
        /// <summary>
        /// Reads whatever is waiting on the current interface and appends it to Incoming without
        /// blocking. Returns true only when bytes were read. An Incoming whose first byte is 0
        /// counts as empty and is replaced, so data that starts with 0x00 overwrites the buffer
        /// instead of being appended.
        /// </summary>
        private bool DataReceived(ref Byte[] Incoming, ref TcpClient EthernetPort)
        {
            bool returnVal = false;

            FTD2XX_NET.FTDI.FT_STATUS FTStatus;
            UInt32 RxByteCount = 0;
            // One read takes at most 1000 bytes on serial and socket; the rest is picked up on the
            // next call.
            byte[] tempIncoming = new byte[1000];

            switch (channeltype)
            {
                case IfaceType.USBPort:
                    if (Environment.OSVersion.Platform == System.PlatformID.Win32NT)
                    {
                        try
                        {
                            FTStatus = USBDevice.GetRxBytesAvailable(ref RxByteCount); //Get no of bytes waiting to read
                            if (FTStatus == FTD2XX_NET.FTDI.FT_STATUS.FT_OK)
                            {
                                if (RxByteCount != 0)		//If we have something to read
                                {
                                    returnVal = true;
                                    UInt32 BytesRead = 0;
                                    FTStatus = USBDevice.Read(tempIncoming, RxByteCount, ref BytesRead);
                                    Array.Resize(ref tempIncoming, (int)BytesRead);
                                    if (Incoming[0] == 0x00)             // if the array is empty load it with the bytes currently received
                                    {
                                        Incoming = tempIncoming;
                                    }
                                    else
                                    {
                                        int n = Incoming.Length;
                                        Array.Resize(ref Incoming, Incoming.Length + tempIncoming.Length);
                                        Buffer.BlockCopy(tempIncoming, 0, Incoming, n, tempIncoming.Length);
                                    }
                                }
                            }
                            else
                            {
                                return false;
                            }
                        }
                        catch
                        {
                            return false;
                        }
                    }
                    break;


                case IfaceType.SerialPort:
                    try
                    {
                        if (SerialDevice.BytesToRead > 0)		//If we have something to read
                        {
                            // The diagnostic timers are driven from here: the first received byte
                            // starts receiveTimer and stops the turnaround timer started after
                            // sending. These timers only run on the serial path.
                            if (!receiveTimer.IsRunning)
                            {
                                receiveTimer.Start();
                            }

                            if (turnAroundTimer.IsRunning)
                            {
                                turnAroundTimer.Stop();
                            }

                            returnVal = true;
                            int rd = SerialDevice.Read(tempIncoming, 0, tempIncoming.Length);
                            Array.Resize(ref tempIncoming, rd);
                            if (Incoming[0] == 0x00)             // if the array is empty load it with the bytes currently received
                            {
                                Incoming = tempIncoming;
                            }
                            else
                            {
                                int n = Incoming.Length;
                                Array.Resize(ref Incoming, Incoming.Length + tempIncoming.Length);
                                Buffer.BlockCopy(tempIncoming, 0, Incoming, n, tempIncoming.Length);
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    catch
                    {
                        return false;
                    }
                    break;

                case IfaceType.Socket:
                    try
                    {
                        if (EthernetPort.Client.Available > 0)
                        {
                            NetworkStream NetworkData = EthernetPort.GetStream();   // Our data is in the form of a TCP stream
                            int rd = NetworkData.Read(tempIncoming, 0, tempIncoming.Length);
                            returnVal = true;
                            Array.Resize(ref tempIncoming, rd);
                            if (Incoming[0] == 0x00)             // if the array is empty load it with the bytes currently received
                            {
                                Incoming = tempIncoming;
                            }
                            else
                            {
                                int n = Incoming.Length;
                                Array.Resize(ref Incoming, Incoming.Length + tempIncoming.Length);
                                Buffer.BlockCopy(tempIncoming, 0, Incoming, n, tempIncoming.Length);
                            }
                        }
                    }
                    catch
                    {
                        return false;
                    }
                    break;
            }
            return returnVal;
        }

        /// <summary>
        /// 
        /// </summary>
        public void ResetErrorCount()
        {
            // Resets both counters together so CommsReliability starts from zero.
            MessagesSent = 0;
            Errors = 0;
        }

        /// <summary>
        /// Decodes a reply as UTF7, padded first so literal '+' characters survive.
        /// </summary>
        private String UTF7Decode(Byte[] data)
        {
            int length = data.Length;
            return System.Text.Encoding.UTF7.GetString(UTF7Pad(data, ref length), 0, length);
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        private Byte[] UTF7Pad(Byte[] data, ref int length)
        {
            Byte[] Padded = new Byte[length * 2];
            try
            {
                int i;
                int PlusCount = 0;
                for (i = 0; i < length; i++)
                {
                    Padded[i + PlusCount] = data[i];
                    if (data[i] == 0x2B)
                    {
                        PlusCount++;
                        Padded[i + PlusCount] = Convert.ToByte('-');
                    }
                }
                length = length + PlusCount;
                return (Padded);
            }
            catch
            {
                return (Padded);
            }
        }


        /// <summary>
        /// Reads the adapter's current configuration block and writes it back with 0xFD at byte 3,
        /// IP at 4..7, gateway at 16..19, baud code at 21 and port at 24..25, low byte first. All
        /// other bytes are copied from the reply unchanged. Returns false on any parse or
        /// connection failure.
        /// </summary>
        private bool ConfigureEthernetDevice(EthernetDevice NewSettings)
        {
            byte[] DiscoveryCommand =
                {
                    0x00, 0x00, 0x00, 0xF8				//0xF8 = Discovery message
                };
            byte[] ResponseData = new byte[256];        // Define a byte array to store our received data in
            byte[] SetMessage = new byte[256];          // Define a byte array to store our set message in
            byte[] IP = new byte[4];
            byte[] GW = new byte[4];
            int index;
            string ipaddr;
            TcpClient TCP = new TcpClient();

            // Clears the command bytes and sets byte 3 to the discovery code, giving the same 00
            // 00 00 F8 as the initialiser.
            for (index = 0; index < 4; DiscoveryCommand[index++] = 0) ;
            DiscoveryCommand[3] = 0xF8;
            #region Get config code
            // The adapter IP is the part of channeladdress before ':'. Without a ':' IndexOf
            // returns -1, Substring throws, and the exception escapes this method because it is
            // outside the try.
            index = channeladdress.IndexOf(":");             // : in Ethernet address is IP Address:Port;
            ipaddr = channeladdress.Substring(0, index);      // Use the : to split the values accordingly

            // Attempt to make the connection
            try
            {
                TCP.Connect(IPAddress.Parse(ipaddr), 30718);							// HydroLink Ethernet Devices are always 30718
                NetworkStream NetworkData = TCP.GetStream();
                NetworkData.Write(DiscoveryCommand, 0, DiscoveryCommand.Length);

                int pause = 0;
                while ((TCP.Client.Available < 1) && (pause++ < 500))			// Wait until there is something to do
                    Thread.Sleep(1);

                if (TCP.Client.Available > 0)
                {
                    int BytesRead = TCP.Client.Available;
                    NetworkData.Read(ResponseData, 0, TCP.Client.Available);				// Firstly acknowledge we've recived something from the ethernet adapter

                    if (ResponseData[3] == 0xF9)
                    {
                        #region Parse data and set configuration
                        try
                        {
                            if (NewSettings.DHCP)
                            {
                                IP[0] = 0;
                                IP[1] = 0;
                                IP[2] = 0;
                                IP[3] = 0;
                            }
                            else
                            {
                                int pos;
                                int pos2;
                                pos = NewSettings.IPAddress.IndexOf(".");
                                // Each octet must parse as 0..255 and the address must have
                                // exactly three dots, or the conversion throws and false is
                                // returned.
                                IP[0] = Convert.ToByte(NewSettings.IPAddress.Substring(0, pos));        // 192.
                                pos2 = NewSettings.IPAddress.IndexOf(".", pos + 1);
                                IP[1] = Convert.ToByte(NewSettings.IPAddress.Substring(pos + 1, (pos2 - pos - 1)));     // 168.
                                pos = pos2;
                                pos2 = NewSettings.IPAddress.IndexOf(".", pos + 1);
                                IP[2] = Convert.ToByte(NewSettings.IPAddress.Substring(pos + 1, (pos2 - pos - 1)));     // 122.
                                IP[3] = Convert.ToByte(NewSettings.IPAddress.Substring(pos2 + 1, (NewSettings.IPAddress.Length - pos2 - 1)));   // 1
                            }
                            int pos3;
                            int pos4;
                            pos3 = NewSettings.Gateway.IndexOf(".");
                            GW[0] = Convert.ToByte(NewSettings.Gateway.Substring(0, pos3));			// 192.
                            pos4 = NewSettings.Gateway.IndexOf(".", pos3 + 1);
                            GW[1] = Convert.ToByte(NewSettings.Gateway.Substring(pos3 + 1, (pos4 - pos3 - 1)));     // 168.
                            pos3 = pos4;
                            pos4 = NewSettings.Gateway.IndexOf(".", pos3 + 1);
                            GW[2] = Convert.ToByte(NewSettings.Gateway.Substring(pos3 + 1, (pos4 - pos3 - 1)));     // 122.
                            GW[3] = Convert.ToByte(NewSettings.Gateway.Substring(pos4 + 1, (NewSettings.Gateway.Length - pos4 - 1)));   // 254
                        }
                        catch
                        {
                            return false;
                        }
                        #endregion

                        #region Send new configuration
                        // The set message is as long as the discovery reply, so only fields within
                        // BytesRead are written.
                        for (index = 0; index < BytesRead; index++)
                        {
                            switch (index)
                            {
                                case (3):
                                    SetMessage[index] = 0xFD;			//To Set the Config
                                    break;
                                case (4):
                                    SetMessage[index] = IP[0];	        // 192.
                                    break;
                                case (5):
                                    SetMessage[index] = IP[1];	        // 168.
                                    break;
                                case (6):
                                    SetMessage[index] = IP[2];	        // 122.
                                    break;
                                case (7):
                                    SetMessage[index] = IP[3];	        // 1
                                    break;
                                case (16):
                                    SetMessage[index] = GW[0];			// 192.
                                    break;
                                case (17):
                                    SetMessage[index] = GW[1];	        // 168.
                                    break;
                                case (18):
                                    SetMessage[index] = GW[2];	        // 121.
                                    break;
                                case (19):
                                    SetMessage[index] = GW[3];	        // 254
                                    break;
                                case (21):
                                    // The byte written is the BaudRate enum's numeric code, such
                                    // as 2 for B9600, not the bits-per-second value; the enum
                                    // values are this code.
                                    SetMessage[index] = Convert.ToByte(NewSettings.BaudRate);	// The baud rate speed setting	    
                                    break;
                                case (24):
                                    // For port 30718 (0x77FE) this writes 0xFE then 0x77.
                                    SetMessage[index] = Convert.ToByte(NewSettings.Port % 256);
                                    break;
                                case (25):
                                    SetMessage[index] = Convert.ToByte(NewSettings.Port / 256);      // 30718 is the default port
                                    break;
                                default:
                                    SetMessage[index] = ResponseData[index];
                                    break;
                            }
                        }			//About to send everything that was in and amend the message

                        // Send the new configuration Ethernet Device messages all go on port 30718 (which is 0x77FE)
                        NetworkData.Write(SetMessage, 0, BytesRead);	 // Set Config
                        #endregion
                    }
                    else
                    {
                        errortext = "Incorrect response from Ethernet Adapter";
                        if (TCP.Client.Connected) TCP.Client.Close();
                        return false;
                    }
                }
                else
                {
                    errortext = "No response from Ethernet Adapter";
                    if (TCP.Client.Connected) TCP.Client.Close();
                    return false;
                }
                // The settings are stored only after the set message has been written, but no
                // reply from the adapter is checked.
                ethernetdeviceconfig = NewSettings;
                return true;
            }
            catch
            {
                return false;
            }
            #endregion
        }

        public static int GetBaudRateAsInt(BaudRate baudRate)
        {
            // Codes not listed fall back to 9600.
            var baudRateValue = 9600;

            switch (baudRate)
            {
                case BaudRate.B4800:
                    {
                        baudRateValue = 4800;
                        break;
                    }
                case BaudRate.B9600:
                    {
                        baudRateValue = 9600;
                        break;
                    }
                case BaudRate.B19200:
                    {
                        baudRateValue = 19200;
                        break;
                    }
                case BaudRate.B38400:
                    {
                        baudRateValue = 38400;
                        break;
                    }
                case BaudRate.B57600:
                    {
                        baudRateValue = 57600;
                        break;
                    }
                case BaudRate.B115200:
                    {
                        baudRateValue = 115200;
                        break;
                    }
                case BaudRate.B230400:
                    {
                        baudRateValue = 230400;
                        break;
                    }
                case BaudRate.B921600:
                    {
                        baudRateValue = 921600;
                        break;
                    }
            }

            return baudRateValue;
        }

        public static BaudRate IntToBaudRate(int BaudRate)
        {
            // Rates not listed map to B9600.
            HydroLink.BaudRate Baud = HydroLink.BaudRate.B9600;

            if (BaudRate == 4800) Baud = HydroLink.BaudRate.B4800;
            if (BaudRate == 9600) Baud = HydroLink.BaudRate.B9600;
            if (BaudRate == 19200) Baud = HydroLink.BaudRate.B19200;
            if (BaudRate == 38400) Baud = HydroLink.BaudRate.B38400;
            if (BaudRate == 57600) Baud = HydroLink.BaudRate.B57600;
            if (BaudRate == 115200) Baud = HydroLink.BaudRate.B115200;
            if (BaudRate == 230400) Baud = HydroLink.BaudRate.B230400;
            if (BaudRate == 921600) Baud = HydroLink.BaudRate.B921600;

            return Baud;
        }

    }
}
