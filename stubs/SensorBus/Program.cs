// Command line of the sensor-bus stand-in:
//   SensorBus <tcp-port> [--serial <pty end>] [--data <seed file>]
// Runs until it is stopped (Ctrl+C or kill).
using System;
using System.IO;
using System.Threading;

namespace SensorBus
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string data = Path.Combine(AppContext.BaseDirectory, "sensors.txt");
            string serial = null;
            if (args.Length == 0 || !int.TryParse(args[0], out int port))
            {
                Console.Error.WriteLine("usage: SensorBus <tcp-port> [--serial <pty end>] [--data <seed file>]");
                return 1;
            }
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--serial") serial = args[i + 1];
                else if (args[i] == "--data") data = args[i + 1];
            }
            using (BusServer bus = new BusServer(data))
            {
                bus.Start(port);
                if (serial != null) bus.OpenSerial(serial);
                Console.WriteLine("sensor bus: " + bus.Sensors.Count + " sensors, TCP 127.0.0.1:" + bus.Port + ", adapter port " + BusServer.AdapterPort + (serial != null ? ", serial " + serial : ""));
                Thread.Sleep(Timeout.Infinite);
            }
            return 0;
        }
    }
}
