// Stand-in for the RJCP.IO.Ports serial library, which no served registry holds: only the members
// HydroLinkCore calls, handing each on to System.IO.Ports.SerialPort.
using System;
using System.IO;
using System.Linq;

namespace RJCP.IO.Ports
{
    /// <summary>
    /// Handshake and Parity offer only None here, while the real library's enums have further
    /// members. Any other value cannot be expressed through this stub.
    /// </summary>
    public enum Handshake { None }

    public enum Parity { None }

    public enum StopBits { One, One5, Two }

    /// <summary>
    /// Holds only the port name; the real library's PortDescription also carries a description of
    /// the port.
    /// </summary>
    public class PortDescription
    {
        public PortDescription(string port) { Port = port; }

        public string Port { get; }
    }

    public class SerialPortStream : IDisposable
    {
        private readonly System.IO.Ports.SerialPort port = new System.IO.Ports.SerialPort();

        public static PortDescription[] GetPortDescriptions()
        {
            return System.IO.Ports.SerialPort.GetPortNames().Select(name => new PortDescription(name)).ToArray();
        }

        public string PortName { get => port.PortName; set => port.PortName = value; }
        public int BaudRate { get => port.BaudRate; set => port.BaudRate = value; }
        public int DataBits { get => port.DataBits; set => port.DataBits = value; }
        public int WriteTimeout { get => port.WriteTimeout; set => port.WriteTimeout = value; }
        public bool IsOpen => port.IsOpen;
        public int BytesToRead => port.BytesToRead;

        public Handshake Handshake
        {
            get => Enum.Parse<Handshake>(port.Handshake.ToString());
            set => port.Handshake = Enum.Parse<System.IO.Ports.Handshake>(value.ToString());
        }

        public Parity Parity
        {
            get => Enum.Parse<Parity>(port.Parity.ToString());
            set => port.Parity = Enum.Parse<System.IO.Ports.Parity>(value.ToString());
        }

        // The two enums number their members differently, so they are matched by name.
        public StopBits StopBits
        {
            get => port.StopBits == System.IO.Ports.StopBits.OnePointFive ? StopBits.One5 : Enum.Parse<StopBits>(port.StopBits.ToString());
            set => port.StopBits = value == StopBits.One5 ? System.IO.Ports.StopBits.OnePointFive : Enum.Parse<System.IO.Ports.StopBits>(value.ToString());
        }

        public bool DtrEnable
        {
            get => port.DtrEnable;
            set
            {
                try { port.DtrEnable = value; }
                catch (IOException) { } // a pseudo-terminal has no DTR line
            }
        }

        public void Open() => port.Open();
        public void Close() => port.Close();
        public void Write(byte[] buffer, int offset, int count) => port.Write(buffer, offset, count);
        public int Read(byte[] buffer, int offset, int count) => port.Read(buffer, offset, count);
        public void Dispose() => port.Dispose();
    }
}
