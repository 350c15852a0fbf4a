// Stand-in for a sensor bus (the device): sensors at bus addresses, each with a parameter table
// seeded from a plain data file, answering HydroLink frames over TCP on 127.0.0.1 and over a serial
// line (one end of a socat pty pair), with the Ethernet adapter's configuration port (30718, UDP and
// TCP) on the same host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SensorBus
{
    public class Sensor
    {
        public int Address;
        public string Id = "";
        /// <summary>The name: parameter 41, which the name write replaces, answered by Private 1 after the id.</summary>
        public string Name { get => Parameters.TryGetValue(NameParameter, out string name) ? name : ""; set => Parameters[NameParameter] = value; }
        public const int NameParameter = 41;
        public Dictionary<int, string> Parameters = new Dictionary<int, string>();
        /// <summary>Values written under a calibration table, point or measurement mode (or seeded as the
        /// reply to an argument), keyed "parameter table mode", the words a read names.</summary>
        public Dictionary<string, string> Qualified = new Dictionary<string, string>();
        /// <summary>The private commands' answers (seeded as "p" and the number).</summary>
        public Dictionary<int, string> Private = new Dictionary<int, string>();
        /// <summary>The program flash, written in 128-byte pages by the flash-write private command.</summary>
        public byte[] Flash = new byte[65536];
    }

    public class BusServer : IDisposable
    {
        private const byte STX = 0x02, ETX = 0x03, DLE = 0x10;
        private const int UpdateFlash = 17, WriteFlash = 18, PageSize = 128, ChecksumParameter = 51;
        public const int AdapterPort = 30718;

        public readonly Dictionary<int, Sensor> Sensors = new Dictionary<int, Sensor>();

        /// <summary>The adapter's configuration block: byte 3 F9, IP at 4..7, gateway at 16..19,
        /// baud code at 21, data port at 24..25 (low byte first).</summary>
        public readonly byte[] AdapterBlock = new byte[32];

        /// <summary>Line noise: the next reply goes out with a wrong checksum.</summary>
        public bool GarbleNextReply;

        public int Port { get; private set; }

        private readonly List<Action> stops = new List<Action>();

        /// <summary>Reads the seed file: lines "address parameter text", parameter a number or id/name.</summary>
        public BusServer(string dataFile)
        {
            foreach (string line in File.ReadAllLines(dataFile))
            {
                string[] field = line.Split(' ', 3);
                if (line.StartsWith("#") || field.Length < 2) continue;
                int address = int.Parse(field[0]);
                if (!Sensors.TryGetValue(address, out Sensor sensor)) Sensors[address] = sensor = new Sensor { Address = address };
                string text = field.Length > 2 ? field[2] : "";
                if (field[1] == "id") sensor.Id = text;
                else if (field[1] == "name") sensor.Name = text;
                else if (field[1].Contains('/')) sensor.Qualified[field[1].Replace('/', ' ')] = text;     // the reply to one argument
                else if (field[1][0] == 'p') sensor.Private[int.Parse(field[1].Substring(1))] = text;
                else sensor.Parameters[int.Parse(field[1])] = text;
            }
            AdapterBlock[3] = 0xF9;
            AdapterBlock[4] = 127;
            AdapterBlock[7] = 1;        // IP 127.0.0.1, gateway 0.0.0.0
            AdapterBlock[21] = 2;       // baud code of 9600
        }

        /// <summary>Serves the bus on TCP 127.0.0.1:port (0 takes a free port) and the adapter's
        /// configuration port 30718 on UDP and TCP.</summary>
        public void Start(int port)
        {
            TcpListener bus = new TcpListener(IPAddress.Loopback, port);
            bus.Start();
            Port = ((IPEndPoint)bus.LocalEndpoint).Port;
            AdapterBlock[24] = (byte)(Port % 256);
            AdapterBlock[25] = (byte)(Port / 256);
            Accept(bus, Serve);
            Accept(new TcpListener(IPAddress.Loopback, AdapterPort), ServeAdapter);
            UdpClient udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, AdapterPort));
            stops.Add(udp.Close);
            Run(() =>
            {
                while (true)
                {
                    IPEndPoint from = null;
                    byte[] message = udp.Receive(ref from);
                    byte[] reply = Configure(message, message.Length);
                    if (reply != null) udp.Send(reply, reply.Length, from);
                }
            });
        }

        /// <summary>Serves the bus on a serial line: one end of a pty pair, opened as a file.</summary>
        public void OpenSerial(string path)
        {
            FileStream line = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite, 1);
            stops.Add(line.Close);
            Run(() => Serve(line));
        }

        public void Dispose()
        {
            foreach (Action stop in stops) stop();
        }

        private void Accept(TcpListener listener, Action<Stream> serve)
        {
            listener.Start();
            stops.Add(listener.Stop);
            Run(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Run(() => { using (client) serve(client.GetStream()); });
                }
            });
        }

        private static void Run(Action action)
        {
            new Thread(() => { try { action(); } catch (Exception) { } }) { IsBackground = true }.Start();
        }

        /// <summary>Reads frames (lead-in, STX, address, message number, type, parameter, ETX, two
        /// checksum characters) and writes each answer; the request is not echoed.</summary>
        private void Serve(Stream stream)
        {
            List<byte> frame = null;
            bool escaped = false;
            int etx = -1;
            byte[] buffer = new byte[512];
            int n;
            while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                for (int i = 0; i < n; i++)
                {
                    byte b = buffer[i];
                    if (etx >= 0)
                    {
                        frame.Add(b);
                        if (frame.Count < etx + 3) continue;
                        foreach (byte[] reply in Answer(frame, etx)) stream.Write(reply, 0, reply.Length);
                        frame = null;
                        etx = -1;
                    }
                    else if (!escaped && b == STX) frame = new List<byte>();
                    else if (frame == null) continue;
                    else
                    {
                        if (!escaped && b == ETX) etx = frame.Count;
                        frame.Add(b);
                        escaped = !escaped && b == DLE;
                    }
                }
            }
        }

        private List<byte[]> Answer(List<byte> frame, int etx)
        {
            List<byte[]> replies = new List<byte[]>();
            int sum = 0;
            for (int i = 0; i < etx; i++) sum ^= frame[i];
            if (etx < 4 || sum != (frame[etx + 1] - 0x40) * 16 + frame[etx + 2] - 0x40) return replies;   // a corrupt request is not answered
            int address = frame[0] - 0x40;
            int number = (frame[1] - 0x40) * 16 + frame[2] - 0x40;
            List<byte> body = new List<byte>();
            for (int i = 4; i < etx; i++)
            {
                if (frame[i] == DLE && i + 1 < etx) i++;     // DLE stuffing: the byte after a DLE is data
                body.Add(frame[i]);
            }
            string text = Encoding.Latin1.GetString(body.ToArray());
            lock (Sensors)
            {
                // Address 0 is the broadcast: every sensor answers in turn.
                foreach (Sensor sensor in Sensors.Values.Where(s => address == 0 || s.Address == address))
                    replies.Add(Frame(0x60 + sensor.Address, (number + 1) % 256, Reply(sensor, (char)frame[3], text)));
            }
            return replies;
        }

        private static string Reply(Sensor sensor, char type, string body)
        {
            if (type == 'P')
            {
                // Private: the parameter is one character whose code is the number; data follows it.
                if (body.Length == 0) return "?";
                if (body[0] == 1) return sensor.Name == "" ? sensor.Id : sensor.Id + " " + sensor.Name;     // a sensor with no name answers its id alone
                string data = body.Length > 1 ? body.Substring(1) : null;
                if (body[0] == WriteFlash) return StorePage(sensor, data);
                if (body[0] == UpdateFlash)
                {
                    // The written image becomes the program: its checksum (16-bit sum of the bytes) is reported from then on.
                    sensor.Parameters[ChecksumParameter] = (sensor.Flash.Sum(b => b) & 0xFFFF).ToString("X4");
                    return "!";
                }
                if (data != null && sensor.Qualified.TryGetValue("p" + (int)body[0] + " " + data.Trim(), out string reply)) return reply;
                return Table(sensor.Private, body[0], data);
            }
            int space = body.IndexOf(' ');
            if (!int.TryParse(space < 0 ? body : body.Substring(0, space), out int parameter)) return "?";
            switch (type)
            {
                case 'R': return Read(sensor, parameter, space < 0 ? "" : body.Substring(space + 1));
                case 'W': return Write(sensor, parameter, space < 0 ? "" : body.Substring(space + 1));
                case 'A': return Act(sensor, parameter);
                default: return "?";
            }
        }

        /// <summary>A read may name a table, point or mode ("0 F", "2 4"); a value written under
        /// them answers, else the parameter's own value.</summary>
        private static string Read(Sensor sensor, int parameter, string rest)
        {
            string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length > 0 && sensor.Qualified.TryGetValue(parameter + " " + string.Join(" ", words), out string text)) return text;
            return Table(sensor.Parameters, parameter, null);
        }

        /// <summary>A write's leading whole numbers and mode letter (a table, a point, a mode: "0 F 0.5",
        /// "2 4 8.0 60.0") keep the rest, its value, for a read that names them; a write with none (a value,
        /// a mode letter after it travelling with it: "9 E") replaces the parameter's value.</summary>
        private static string Write(Sensor sensor, int parameter, string rest)
        {
            string[] words = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            Func<string, bool> mode = w => w.Length == 1 && "FAVEI".Contains(w);
            bool kept = false;
            for (int i = 1; i < words.Length && sensor.Parameters.ContainsKey(parameter)
                && (mode(words[i - 1]) || int.TryParse(words[i - 1], out _)); i++)
            {
                if (mode(words[i])) continue;       // a mode letter goes with the words before it
                sensor.Qualified[parameter + " " + string.Join(" ", words.Take(i))] = string.Join(" ", words.Skip(i));
                kept = true;
            }
            return kept ? "!" : Table(sensor.Parameters, parameter, string.Join(" ", words));
        }

        /// <summary>Flash write "&lt;page, five digits&gt;,&lt;128 bytes&gt;": the page is stored and "0" acknowledges it.</summary>
        private static string StorePage(Sensor sensor, string data)
        {
            int comma = data == null ? -1 : data.IndexOf(',');
            if (comma < 0 || !int.TryParse(data.Substring(0, comma), out int page) || page < 0 || (page + 1) * PageSize > sensor.Flash.Length
                || data.Length - comma - 1 != PageSize) return "?";
            Encoding.Latin1.GetBytes(data, comma + 1, PageSize, sensor.Flash, page * PageSize);
            return "0";
        }

        private static string Table(Dictionary<int, string> table, int parameter, string write)
        {
            if (!table.TryGetValue(parameter, out string text)) return "?";
            if (write == null) return text;
            table[parameter] = write;
            return "!";
        }

        private byte[] Frame(int address, int number, string text)
        {
            List<byte> frame = new List<byte> { (byte)address, (byte)(0x40 + number / 16), (byte)(0x40 + number % 16) };
            foreach (byte b in Encoding.Latin1.GetBytes(text))
            {
                if (b == STX || b == ETX || b == DLE) frame.Add(DLE);
                frame.Add(b);
            }
            int sum = frame.Aggregate(0, (x, b) => x ^ b);
            if (GarbleNextReply) sum ^= 1;
            GarbleNextReply = false;
            frame.Insert(0, STX);
            frame.AddRange(new byte[] { ETX, (byte)(0x40 + sum / 16), (byte)(0x40 + sum % 16) });
            return frame.ToArray();
        }

        /// <summary>An action seeded under its negative number ("-n reply p=text ...") answers the
        /// reply and stores each text in its entry (negative entries are other actions); any other
        /// action answers "!".</summary>
        private static string Act(Sensor sensor, int action)
        {
            if (!sensor.Parameters.TryGetValue(-action, out string entry)) return "!";
            string[] words = entry.Split(' ');
            foreach (string pair in words.Skip(1).Where(w => w.Contains('=')))
                sensor.Parameters[int.Parse(pair.Substring(0, pair.IndexOf('=')))] = pair.Substring(pair.IndexOf('=') + 1);
            return words[0];
        }

        /// <summary>The configuration port: a probe with byte 3 F8 is answered with the block; a
        /// block with byte 3 FD replaces what the adapter reports.</summary>
        private byte[] Configure(byte[] message, int length)
        {
            if (length < 4) return null;
            lock (AdapterBlock)
            {
                if (message[3] == 0xF8) return (byte[])AdapterBlock.Clone();
                if (message[3] == 0xFD) Array.Copy(message, 4, AdapterBlock, 4, Math.Min(length, AdapterBlock.Length) - 4);
            }
            return null;
        }

        private void ServeAdapter(Stream stream)
        {
            byte[] buffer = new byte[256];
            int n, more;
            while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
            {
                while (n >= 4 && buffer[3] == 0xFD && n < AdapterBlock.Length && (more = stream.Read(buffer, n, AdapterBlock.Length - n)) > 0) n += more;
                byte[] reply = Configure(buffer, n);
                if (reply != null) stream.Write(reply, 0, reply.Length);
            }
        }
    }
}
