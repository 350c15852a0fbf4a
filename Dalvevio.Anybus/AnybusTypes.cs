using System;
using System.Runtime.InteropServices;

namespace Dalvevio.Anybus
{
    // Types shared with the native driver "abcc40esk". The values that the C# code does not fix
    // are the ones the driver uses (see stubs/abcc40esk/abcc40esk.c).

    /// <summary>
    /// Direction of a process data mapping, seen from the module. Int-sized, as it sits in the
    /// marshalled AD_DefaultMapType.
    /// </summary>
    public enum PD_DirType : int
    {
        PD_READ = 0,
        PD_WRITE = 1,
        PD_END_MAP = 2
    }

    /// <summary>
    /// One application data instance handed to APPL_Create_ADIs.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ADI_Entry
    {
        public UInt16 iInstance;
        public string pacName;
        public Byte bDataType;
        public Byte bNumOfElements;
        public Byte bDesc;
        public Byte dataTypeStructure;
    }

    /// <summary>
    /// IP configuration of an Ethernet module; lIpAddr holds the address bytes in order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ETN_IpConfigType
    {
        public UInt32 lIpAddr;
    }

    public enum ABCC_ErrorCodeType : int
    {
        ABCC_EC_NO_ERROR = 0
    }

    public enum ABCC_CommunicationStateType : int
    {
        ABCC_NOT_READY_FOR_COMMUNICATION = 0,
        ABCC_READY_FOR_COMMUNICATION = 1,
        ABCC_COMMUNICATION_ERROR = 2
    }

    public enum APPL_AbccHandlerStatusType
    {
        APPL_MODULE_NO_ERROR,
        APPL_MODULE_NOT_DETECTED,
        APPL_MODULE_NOT_ANSWERING,
        APPL_MODULE_RESET
    }

    public enum APPL_AbccHandlerStateType
    {
        APPL_INIT,
        APPL_WAITCOM,
        APPL_RUN,
        APPL_ABCCRESET,
        APPL_HALT
    }

    public enum NetworkType : ushort
    {
        UNSPECIFIED = 0,
        INITIALIZING = 1,
        PROFIBUS_DPV1 = 2,
        ETHERNET_IP = 3,
        PROFINET_IRT = 4
    }

    public enum ABP_AnbStateType : byte
    {
        ABP_ANB_STATE_PROCESS_ACTIVE = 4
    }
}
