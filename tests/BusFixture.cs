using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Linq;
using HydroLinkCore;
using Sensor = SensorClassCore.Sensor;
using SensorBus;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The sensor-bus stand-in shared by the HydroLink tests: TCP on a free loopback port, the
    /// adapter's configuration port, and a serial line through a socat pty pair.
    /// </summary>
    public sealed class BusFixture : IDisposable
    {
        public readonly BusServer Bus = new BusServer(Path.Combine(AppContext.BaseDirectory, "sensors.txt"));
        public readonly string SerialPort = Path.Combine(Path.GetTempPath(), "hlbus-" + Environment.ProcessId + "-a");
        private readonly Process socat;

        public BusFixture()
        {
            HydroLink.DiscoveryAddress = "127.0.0.1";
            Bus.Start(0);
            string busEnd = SerialPort.Replace("-a", "-b");
            socat = Process.Start("socat", "pty,raw,echo=0,link=" + SerialPort + " pty,raw,echo=0,link=" + busEnd);
            WaitFor(() => File.Exists(SerialPort) && File.Exists(busEnd));
            Bus.OpenSerial(busEnd);
        }

        public string Tcp => "127.0.0.1:" + Bus.Port;

        /// <summary>A Sensor as the program builds it: an open channel and the SensorInfo that the bus search found.</summary>
        public Sensor Connect(int address)
        {
            HydroLink link = new HydroLink(HydroLink.IfaceType.Socket, Tcp);
            Assert.Equal(HydroLink.HLSTATUS.HL_OK, link.OpenChannel());
            Assert.Equal(HydroLink.HLSTATUS.HL_OK, link.SearchNetwork(100));
            return new Sensor(link, link.Sensors.Single(s => s.Address == address), 500, 0);
        }

        public static bool WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) Thread.Sleep(20);
            return done();
        }

        public void Dispose()
        {
            Bus.Dispose();
            socat.Kill();
            socat.WaitForExit();
        }
    }

    [CollectionDefinition("bus")]
    public class BusCollection : ICollectionFixture<BusFixture>
    {
    }
}
