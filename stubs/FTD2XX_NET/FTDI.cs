// Stand-in for the FTDI D2XX USB driver wrapper: a machine without the driver, on which no USB
// device is attached. Only the members HydroLinkCore calls.
using System;

namespace FTD2XX_NET
{
    public class FTDI
    {
        public enum FT_STATUS { FT_OK, FT_INVALID_HANDLE, FT_DEVICE_NOT_FOUND, FT_DEVICE_NOT_OPENED, FT_IO_ERROR, FT_OTHER_ERROR = 18 }

        public class FT_DEVICE_INFO_NODE
        {
            public string SerialNumber;
            public string Description;
            public uint LocId;
        }

        /// <summary>
        /// Always reports zero devices and FT_OK, whereas the real wrapper counts the attached FTDI
        /// devices. The open calls here always fail with FT_DEVICE_NOT_FOUND.
        /// </summary>
        public FT_STATUS GetNumberOfDevices(ref uint devcount) { devcount = 0; return FT_STATUS.FT_OK; }
        public FT_STATUS GetDeviceList(FT_DEVICE_INFO_NODE[] devicelist) => devicelist.Length == 0 ? FT_STATUS.FT_OK : FT_STATUS.FT_DEVICE_NOT_FOUND;
        public FT_STATUS OpenBySerialNumber(string serialnumber) => FT_STATUS.FT_DEVICE_NOT_FOUND;
        public FT_STATUS OpenByLocation(uint location) => FT_STATUS.FT_DEVICE_NOT_FOUND;
        public FT_STATUS Close() => FT_STATUS.FT_DEVICE_NOT_OPENED;
        public FT_STATUS ResetDevice() => FT_STATUS.FT_DEVICE_NOT_OPENED;
        public FT_STATUS SetBaudRate(uint BaudRate) => FT_STATUS.FT_DEVICE_NOT_OPENED;
        public FT_STATUS SetTimeouts(uint ReadTimeout, uint WriteTimeout) => FT_STATUS.FT_DEVICE_NOT_OPENED;
        public FT_STATUS GetRxBytesAvailable(ref uint RxQueue) { RxQueue = 0; return FT_STATUS.FT_DEVICE_NOT_OPENED; }
        public FT_STATUS Read(byte[] dataBuffer, uint numBytesToRead, ref uint numBytesRead) { numBytesRead = 0; return FT_STATUS.FT_DEVICE_NOT_OPENED; }
        public FT_STATUS Read(out string dataBuffer, uint numBytesToRead, ref uint numBytesRead) { dataBuffer = string.Empty; numBytesRead = 0; return FT_STATUS.FT_DEVICE_NOT_OPENED; }
        public FT_STATUS Write(byte[] dataBuffer, int numBytesToWrite, ref uint numBytesWritten) { numBytesWritten = 0; return FT_STATUS.FT_DEVICE_NOT_OPENED; }
    }
}
