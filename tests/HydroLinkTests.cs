/*
 * Drives HydroLink against the bus fixture's sensors over TCP and its serial port. Most tests open
 * a link with Open, send read, write, private and action messages or prebuilt frames, then check
 * the HLSTATUS codes, reply text and counters. Tests that rename sensor 3 restore "Hydro-Mix" in
 * finally. The busy-channel tests make calls from inside the SearchingNewAddress handler while the
 * search is still running.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using HydroLinkCore;
using Xunit;
using static HydroLinkCore.HydroLink;

namespace Tests
{
    [Collection("bus")]
    public class HydroLinkTests
    {
        private readonly BusFixture fx;

        public HydroLinkTests(BusFixture fixture)
        {
            fx = fixture;
        }

        /// <summary>
        /// Asserts HL_OK, so a failed open stops the test right there.
        /// </summary>
        private HydroLink Open(IfaceType type = IfaceType.Socket)
        {
            HydroLink link = new HydroLink(type, type == IfaceType.Socket ? fx.Tcp : fx.SerialPort);
            Assert.Equal(HLSTATUS.HL_OK, link.OpenChannel());
            return link;
        }

        // A prebuilt frame: lead-in, STX, address, message number 0x10, body, ETX, XOR checksum.
        private static byte[] Frame(int address, string body)
        {
            // The message number 0x10 goes out as two nibbles, 1 and 0, each added to 0x40, the
            // same coding the checksum uses.
            List<byte> frame = new List<byte> { 0xFF, 0x33, 0xFF, 0x02, (byte)(0x40 + address), 0x41, 0x40 };
            frame.AddRange(Encoding.ASCII.GetBytes(body));
            int sum = 0;
            // XORs from the address byte at index 4 through the body, skipping the lead-in and
            // STX.
            for (int i = 4; i < frame.Count; i++) sum ^= frame[i];
            // For Frame(1, "R3"): 0x41 ^ 0x41 ^ 0x40 ^ 0x52 ^ 0x33 = 0x21, which goes out as 0x42,
            // 0x41.
            frame.AddRange(new byte[] { 0x03, (byte)(0x40 + sum / 16), (byte)(0x40 + sum % 16) });
            return frame.ToArray();
        }

        [Fact]
        public void OpensAndClosesOverTcpAndSerial()
        {
            HydroLink tcp = Open();
            // After a TCP open, the link's adapter settings report the fixture's port.
            Assert.Equal(fx.Bus.Port, tcp.EthernetDeviceConfig.Port);
            Assert.Equal(HLSTATUS.HL_OK, tcp.CloseChannel());
            Assert.False(tcp.ChannelOpen);

            // The second round shows the serial port can open again after a close.
            for (int round = 0; round < 2; round++)
            {
                HydroLink serial = Open(IfaceType.SerialPort);
                try
                {
                    Assert.Equal(HLSTATUS.HL_OK, serial.SendMessage(1, 0, MessageType.Read, 50, out string firmware, 500));
                    Assert.Equal("HP0100 v1.00", firmware);
                }
                finally
                {
                    Assert.Equal(HLSTATUS.HL_OK, serial.CloseChannel());
                }
            }
        }

        [Fact]
        public void SearchNetworkFindsBothSensors()
        {
            HydroLink link = Open();
            Assert.Equal(HLSTATUS.HL_OK, link.SearchNetwork(300));
            // Order-insensitive, and checked against every sensor the bus hosts.
            Assert.Equal(fx.Bus.Sensors.Keys.OrderBy(a => a), link.Sensors.Select(s => s.Address).OrderBy(a => a));
            SensorInfo mix = link.Sensors.Single(s => s.Address == 3);
            Assert.Equal("5E6F7A8B", mix.SensorID);
            Assert.Equal("Hydro-Mix", mix.Name);
            Assert.Equal("HM0207 v2.07", mix.FirmwareVersion);
            Assert.Equal(4, mix.ProductType);
        }

        [Fact]
        public void FastSearchFindsBothSensorsAndKeepsEscapedBytes()
        {
            // The name contains byte 0x10, which FastSearch must return unchanged.
            fx.Bus.Sensors[3].Name = "Hydro\u0010Mix";
            try
            {
                List<SensorInfo> found = Open().FastSearch(200);
                Assert.Equal(fx.Bus.Sensors.Keys.OrderBy(a => a), found.Select(s => s.Address).OrderBy(a => a));
                Assert.Equal("1A2B3C4D", found.Single(s => s.Address == 1).SensorID);
                Assert.Equal("Hydro\u0010Mix", found.Single(s => s.Address == 3).Name);
            }
            finally
            {
                fx.Bus.Sensors[3].Name = "Hydro-Mix";
            }
        }

        // Runs a check on an open link while sensor 3 goes by the given name.
        private void WithName(string name, Action<HydroLink> check)
        {
            fx.Bus.Sensors[3].Name = name;
            try
            {
                check(Open());
            }
            finally
            {
                fx.Bus.Sensors[3].Name = "Hydro-Mix";
            }
        }

        [Fact]
        public void IdReplyWithoutNameIsAllId() => WithName("", link =>
        {
            Assert.Equal(HLSTATUS.HL_OK, link.SearchNetwork(300));
            Assert.Equal("5E6F7A8B", link.Sensors.Single(s => s.Address == 3).SensorID);
            // The channel is no longer busy once the search returns.
            Assert.False(link.ChannelBusy);
            SensorInfo? sensor = link.GetSensorInfo(3, 500);
            // With no name in the reply, the name is empty and the whole text is the ID.
            Assert.Equal(("5E6F7A8B", ""), (sensor.Value.SensorID, sensor.Value.Name));
            Assert.Equal("5E6F7A8B", link.FastSearch(200).Single(s => s.Address == 3).SensorID);
        });

        [Fact]
        public void PlusSignsInRepliesAreKept() => WithName("Hydro+Mix", link =>
        {
            Assert.Equal("Hydro+Mix", link.FastSearch(200).Single(s => s.Address == 3).Name);
            Assert.Equal(HLSTATUS.HL_OK, link.SendMessage(3, 0, MessageType.Private, 1, out string reply, 500));
            Assert.Equal("5E6F7A8B Hydro+Mix", reply);
            // The overload with empty data gives the same "ID Name" text, with '+' intact.
            Assert.Equal(HLSTATUS.HL_OK, link.SendMessage(3, 0, MessageType.Private, 1, "", out reply, 500));
            Assert.Equal("5E6F7A8B Hydro+Mix", reply);
        });

        [Fact]
        public void GetSensorInfoReadsOneSensor()
        {
            HydroLink link = Open();
            SensorInfo? sensor = link.GetSensorInfo(1, 500);
            Assert.Equal("Hydro-Probe", sensor.Value.Name);
            Assert.Equal("HP0100 v1.00", sensor.Value.FirmwareVersion);
            Assert.Equal(2, sensor.Value.ProductType);
            // Address 5 has no sensor on the bus, so the call returns null.
            Assert.Null(link.GetSensorInfo(5, 100));
        }

        [Fact]
        public void ReadWritePrivateAndActionMessages()
        {
            HydroLink link = Open();
            // The write is acknowledged with "!", and the read that follows returns the written
            // text.
            Assert.Equal(HLSTATUS.HL_OK, link.SendMessage(3, 0, MessageType.Write, 3, "12.5", out string reply, 500));
            Assert.Equal("!", reply);
            Assert.Equal(HLSTATUS.HL_OK, link.SendMessage(3, 0, MessageType.Read, 3, out reply, 500));
            Assert.Equal("12.5", reply);
            Assert.Equal(HLSTATUS.HL_OK, link.SendMessage(3, 0, MessageType.Private, 1, out reply, 500));
            Assert.Equal("5E6F7A8B Hydro-Mix", reply);
            Assert.Equal(HLSTATUS.HL_OK, link.SendMessage(3, 255, MessageType.Action, 1, out reply, 500));
            Assert.Equal("!", reply);
            Assert.Equal(HLSTATUS.HL_OK, link.SendMessage(3, 0, MessageType.Read, 999, out reply, 500));
            // Register 999 is unknown and draws "?".
            Assert.Equal("?", reply);
        }

        [Fact]
        public void PrebuiltMessagesAreSentAndAnswered()
        {
            HydroLink link = Open();
            // The reply comes back as raw bytes, and only its first six are compared.
            Assert.Equal(HLSTATUS.HL_OK, link.SendMessage(Frame(1, "W3 7.25"), out byte[] reply, 500));
            Assert.Equal(new byte[] { 0x02, 0x61, 0x41, 0x41, (byte)'!', 0x03 }, reply.Take(6));
            Assert.Equal(HLSTATUS.HL_OK, link.SendOpenMessage(Frame(1, "R3"), out reply, 300));
            // Bytes 4 to 7 of the reply hold the value written by the first frame.
            Assert.Equal("7.25", Encoding.ASCII.GetString(reply, 4, 4));

            // Binding to port 0 picks a free port. Stopping at once leaves nothing listening
            // there.
            TcpListener gone = new TcpListener(IPAddress.Loopback, 0);
            gone.Start();
            int port = ((IPEndPoint)gone.LocalEndpoint).Port;
            gone.Stop();
            HydroLink nowhere = new HydroLink(IfaceType.Socket, "127.0.0.1:" + port);
            // This link was never opened, yet the result is HL_EXCEPTION rather than
            // HL_CHANNEL_NOT_OPEN, so SendOpenMessage tries the connection itself and reports its
            // failure.
            Assert.Equal(HLSTATUS.HL_EXCEPTION, nowhere.SendOpenMessage(Frame(1, "R3"), out reply, 50));
        }

        [Fact]
        public void DiagnosticsMessagesReportTimesAndStatus()
        {
            HydroLink link = Open();
            MessageDiagnosticsObject built = link.SendDiagnosticsMessage(1, 0, MessageType.Read, 50, 500);
            Assert.Equal((long)HLSTATUS.HL_OK, built.ErrorCode);
            Assert.Equal("HP0100 v1.00", Encoding.ASCII.GetString(built.Reply));

            byte[] longFrame = Frame(1, "W3 a value of twenty-two bytes or more");
            Stopwatch watch = Stopwatch.StartNew();
            MessageDiagnosticsObject prebuilt = link.SendDiagnosticsMessage(longFrame, 500);
            watch.Stop();
            Assert.Equal((long)HLSTATUS.HL_OK, prebuilt.ErrorCode);
            // SendTransmissionTimeTicks equals the frame length times 100000000, so it is worked
            // out from the length, not measured.
            Assert.Equal(longFrame.Length * 100000000L, prebuilt.SendTransmissionTimeTicks);
            // TotalMessageTimeTicks is measured: positive, and no longer than the stopwatch's time
            // around the call.
            Assert.InRange(prebuilt.TotalMessageTimeTicks, 1, watch.Elapsed.Ticks);

            // Address 9 has no sensor, so the call times out.
            Assert.Equal((long)HLSTATUS.HL_TIMEOUT, link.SendDiagnosticsMessage(Frame(9, "R3"), 100).ErrorCode);
        }

        [Fact]
        public void ErrorStatisticsCountSendsAndFailures()
        {
            HydroLink link = Open();
            // Starts the counters at zero.
            link.ResetErrorCount();
            for (int i = 0; i < 3; i++) Assert.Equal(HLSTATUS.HL_OK, link.SendMessage(1, 0, MessageType.Read, 78, out string _, 500));
            Assert.Equal(HLSTATUS.HL_TIMEOUT, link.SendMessage(9, 0, MessageType.Read, 78, out string _, 100));
            Assert.Equal(4, link.MessagesSent);
            Assert.Equal(1, link.Errors);
            // One error in four sends gives 1 / 4 × 100 = 25.0.
            Assert.Equal(25.0, link.CommsReliability);
            link.ResetErrorCount();
            Assert.Equal(0, link.MessagesSent + link.Errors);
            // With nothing sent, reliability reads 0.0 rather than a division by zero.
            Assert.Equal(0.0, link.CommsReliability);
        }

        [Fact]
        public void SetBaudRateReopensSerialAndWritesAdapter()
        {
            HydroLink serial = Open(IfaceType.SerialPort);
            try
            {
                // On a serial link the channel is open afterwards at the new rate, and sensor 3
                // still answers.
                Assert.Equal(HLSTATUS.HL_OK, serial.SetBaudRate(BaudRate.B19200));
                Assert.True(serial.ChannelOpen);
                Assert.Equal(BaudRate.B19200, serial.ChannelBaudRate);
                Assert.Equal(HLSTATUS.HL_OK, serial.SendMessage(3, 0, MessageType.Read, 78, out string type, 500));
                Assert.Equal("4", type);
            }
            finally
            {
                serial.CloseChannel();
            }

            HydroLink socket = Open();
            Assert.Equal(HLSTATUS.HL_OK, socket.SetBaudRate(BaudRate.B57600));
            // On a socket link the rate is written to adapter byte 21. The byte changes after the
            // call, so WaitFor polls.
            Assert.True(BusFixture.WaitFor(() => fx.Bus.AdapterBlock[21] == (byte)BaudRate.B57600));
            Assert.Equal(HLSTATUS.HL_OK, socket.SetBaudRate(BaudRate.B9600));
            Assert.True(BusFixture.WaitFor(() => fx.Bus.AdapterBlock[21] == (byte)BaudRate.B9600));
        }

        [Fact]
        public void ConfiguresAndDiscoversEthernetAdapter()
        {
            HydroLink link = Open();
            EthernetDevice config = link.EthernetDeviceConfig;
            Assert.Equal("127.0.0.1", config.IPAddress);
            int baud = fx.Bus.AdapterBlock[21];
            Assert.Equal(baud, config.BaudRate);
            config.IPAddress = "10.0.0.7";
            config.Gateway = "10.0.0.1";
            // Assigning the modified settings back writes them to the adapter.
            link.EthernetDeviceConfig = config;
            Assert.True(BusFixture.WaitFor(() => fx.Bus.AdapterBlock[4] == 10));

            HydroLink search = new HydroLink();
            // A socket search lists only the fixture's adapter address.
            Assert.Equal(HLSTATUS.HL_OK, search.SearchChannels(IfaceType.Socket));
            Assert.Equal(new[] { fx.Tcp }, search.IPAddressList);
            // A fresh link, still reached at fx.Tcp, reports the stored IP and gateway, with baud
            // rate and port unchanged.
            EthernetDevice reported = Open().EthernetDeviceConfig;
            Assert.Equal("10.0.0.7", reported.IPAddress);
            Assert.Equal("10.0.0.1", reported.Gateway);
            Assert.Equal(baud, reported.BaudRate);
            Assert.Equal(fx.Bus.Port, reported.Port);
        }

        [Fact]
        public void ListsSerialPortsAndUsbDevices()
        {
            HydroLink link = new HydroLink();
            Assert.Equal(HLSTATUS.HL_OK, link.SearchChannels(IfaceType.SerialPort));
            // The serial list matches the names that System.IO.Ports reports.
            Assert.Equal(System.IO.Ports.SerialPort.GetPortNames(), link.SerialPortList);
            Assert.Equal(0, HydroLink.GetNumberOfUSBDevices());
            Assert.Empty(HydroLink.GetUSBDevices());
            // With no USB devices present, a USB search returns HL_FAIL.
            Assert.Equal(HLSTATUS.HL_FAIL, link.SearchChannels(IfaceType.USBPort));
        }

        [Fact]
        public void ClosedChannelRefusesEveryJob()
        {
            HydroLink link = new HydroLink(IfaceType.Socket, fx.Tcp);
            Assert.Equal(HLSTATUS.HL_CHANNEL_NOT_OPEN, link.SendMessage(1, 0, MessageType.Read, 50, out string reply, 100));
            Assert.Equal(HLSTATUS.HL_CHANNEL_NOT_OPEN, link.SendMessage(1, 0, MessageType.Write, 3, "1", out reply, 100));
            Assert.Equal(HLSTATUS.HL_CHANNEL_NOT_OPEN, link.SendMessage(Frame(1, "R3"), out byte[] _, 100));
            Assert.Equal((long)HLSTATUS.HL_CHANNEL_NOT_OPEN, link.SendDiagnosticsMessage(1, 0, MessageType.Read, 50, 100).ErrorCode);
            Assert.Equal((long)HLSTATUS.HL_CHANNEL_NOT_OPEN, link.SendDiagnosticsMessage(Frame(1, "R3"), 100).ErrorCode);
            Assert.Equal(HLSTATUS.HL_CHANNEL_NOT_OPEN, link.SearchNetwork(300));
            Assert.Null(link.GetSensorInfo(1, 100));
            // Closing a channel that was never opened also reports HL_CHANNEL_NOT_OPEN.
            Assert.Equal(HLSTATUS.HL_CHANNEL_NOT_OPEN, link.CloseChannel());
        }

        [Fact]
        public void BusyChannelRefusesCallsFromSearchHandler()
        {
            HydroLink link = Open();
            List<HLSTATUS> during = new List<HLSTATUS>();
            // The handler runs while the search holds the channel, so all three calls must be
            // refused.
            link.SearchingNewAddress += found =>
            {
                during.Add(link.CloseChannel());
                during.Add(link.SetChannelAddress(fx.Tcp));
                during.Add(link.SendMessage(1, 0, MessageType.Read, 50, out string _, 100));
            };
            Assert.Equal(HLSTATUS.HL_OK, link.SearchNetwork(300, true));
            Assert.Equal(new[] { HLSTATUS.HL_CHANNEL_BUSY, HLSTATUS.HL_CHANNEL_BUSY, HLSTATUS.HL_CHANNEL_BUSY }, during);
            // The refused close left the channel open.
            Assert.True(link.ChannelOpen);
        }

        [Fact]
        public void RefusedCallsLeaveTheSearchBusy()
        {
            HydroLink link = Open();
            List<bool> refused = new List<bool>();
            link.SearchingNewAddress += found => refused.AddRange(new[]
            {
                link.SendMessage(1, 0, MessageType.Read, 50, out byte[] _, 100) == HLSTATUS.HL_CHANNEL_BUSY && link.ChannelBusy,
                link.SendMessage(Frame(1, "R3"), out byte[] _, 100) == HLSTATUS.HL_CHANNEL_BUSY && link.ChannelBusy,
                link.SendDiagnosticsMessage(1, 0, MessageType.Read, 50, 100).ErrorCode == 3 && link.ChannelBusy,
                link.SendDiagnosticsMessage(Frame(1, "R3"), 100).ErrorCode == 3 && link.ChannelBusy,
            });
            Assert.Equal(HLSTATUS.HL_OK, link.SearchNetwork(300, true));
            Assert.Equal(new[] { true, true, true, true }, refused);
        }

        [Fact]
        public void BadAddressIsRefused()
        {
            HydroLink link = Open();
            // Address 17 is out of range, and so is -1 below.
            Assert.Equal(HLSTATUS.HL_INVALID_ADDRESS, link.SendMessage(17, 0, MessageType.Read, 50, out string reply, 100));
            Assert.Equal(HLSTATUS.HL_INVALID_ADDRESS, link.SendMessage(17, 0, MessageType.Write, 3, "1", out reply, 100));
            Assert.Equal((long)HLSTATUS.HL_INVALID_ADDRESS, link.SendDiagnosticsMessage(-1, 0, MessageType.Read, 50, 100).ErrorCode);
            // A null channel address is refused when the channel opens.
            Assert.Equal(HLSTATUS.HL_INVALID_ADDRESS, new HydroLink(IfaceType.Socket, null).OpenChannel());
        }

        [Fact]
        public void ChecksumErrorInReplyIsReported()
        {
            HydroLink link = Open();
            // Only the next reply is spoiled, so the following call succeeds.
            fx.Bus.GarbleNextReply = true;
            Assert.Equal(HLSTATUS.HL_CHECKSUM_ERROR, link.SendMessage(1, 0, MessageType.Read, 50, out string _, 500));
            Assert.Equal(HLSTATUS.HL_OK, link.SendMessage(1, 0, MessageType.Read, 50, out string firmware, 500));
            Assert.Equal("HP0100 v1.00", firmware);
        }
    }
}
