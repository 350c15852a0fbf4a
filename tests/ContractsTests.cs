/*
 * Exercises the sensor configuration, status, live-data, backup and adapter contracts.
 * ContractsTests builds contract objects in memory and runs them through DataContractSerializer
 * and an XML backup file, then checks the values that come back. ContractsBusTests takes them from
 * sensors on the shared bus fixture and checks conversions in both directions. The status and
 * adapter tests change fixture state, a parameter table entry or the adapter byte block, and put
 * it back in a finally block so later tests in the "bus" collection see the seeded values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Linq;
using HydroLinkCore;
using SensorClassCore;
using SensorCommunicationCore.Contracts;
using Xunit;
using Config = SensorClassCore.Sensor.SensorConfig;

namespace Tests
{
    /// <summary>
    /// Needs no bus: only contract objects, a temporary file and the serializer.
    /// </summary>
    public class ContractsTests
    {
        [Fact]
        public void FeatureQueriesFollowTheStoredConfiguration()
        {
            // Each block sets CustomConfigs, and sometimes FirmwareVersion, then checks which
            // feature queries hold for that configuration.
            var orbiter = new SensorConfiguration { CustomConfigs = Config.OrbiterPrimaryLightype, FirmwareVersion = "HS0102 v1.00" };
            Assert.True(orbiter.IsMultiMode());
            // IsHS0102 is false even though the firmware text starts with HS0102, so that query
            // follows the configuration, not the firmware string.
            Assert.False(orbiter.IsHS0102() || orbiter.IsHS0089() || orbiter.IsModeRestricted() || orbiter.IsBrixOnly());
            Assert.True(orbiter.HasAnalogueOutput2() && orbiter.HasIO2());

            var independent = new SensorConfiguration { CustomConfigs = Config.IndependentLightype };
            // No firmware is set here, yet IsHS0102 holds, which again shows the configuration
            // alone decides it.
            Assert.True(independent.IsHS0102() && independent.IsModeRestricted() && independent.IsBrixOnly());
            Assert.False(independent.IsMultiMode() || independent.IsHS0089());

            var smooth = new SensorConfiguration { CustomConfigs = Config.LegacySmooth, FirmwareVersion = "HS0089 v1.00" };
            // LegacySmooth with HS0089 firmware still has no second analogue output but does
            // report the second IO.
            Assert.False(smooth.HasAnalogueOutput2());
            Assert.True(smooth.HasIO2());
            var brix = new SensorConfiguration { CustomConfigs = Config.BrixOnlyLargeSmooth, FirmwareVersion = "HS0048 v2.00" };
            Assert.False(brix.HasAnalogueOutput2());
            // Changing only FirmwareVersion flips HasAnalogueOutput2, so the query reads the
            // firmware when called: BrixOnlyLargeSmooth gives false with HS0048 and true with
            // HS0089.
            brix.FirmwareVersion = "HS0089 v2.00";
            Assert.True(brix.HasAnalogueOutput2());

            // FenveRiaSensorConfiguration offers the same queries. BrixOnlyBladeFuture answers as
            // IndependentLightype does above.
            var blade = new FenveRiaSensorConfiguration { CustomConfigs = Config.BrixOnlyBladeFuture };
            Assert.True(blade.IsHS0102() && blade.IsModeRestricted() && blade.IsBrixOnly());
            Assert.False(blade.IsMultiMode() || blade.IsHS0089());
            var armor = new FenveRiaSensorConfiguration { CustomConfigs = Config.Armor, FirmwareVersion = "HS0089 v1.00" };
            Assert.False(armor.HasAnalogueOutput2());
            // Armor with HS0089 firmware has no second analogue output, unlike BrixOnlyLargeSmooth
            // with the same firmware. Armor2 counts as HS0089 with no firmware set.
            Assert.True(armor.HasIO2() && new FenveRiaSensorConfiguration { CustomConfigs = Config.Armor2 }.IsHS0089());

            // The static twins answer as the instance queries do, for every configuration.
            foreach (Config config in Enum.GetValues(typeof(Config)))
            {
                var sc = new SensorConfiguration { CustomConfigs = config };
                var fc = new FenveRiaSensorConfiguration { CustomConfigs = config };
                // Only the three mode queries are compared with their static forms, once for each
                // enum value of both configuration classes.
                Assert.Equal(sc.IsMultiMode(), SensorConfiguration.IsMultiMode(config));
                Assert.Equal(sc.IsModeRestricted(), SensorConfiguration.IsModeRestricted(config));
                Assert.Equal(sc.IsBrixOnly(), SensorConfiguration.IsBrixOnly(config));
                Assert.Equal(fc.IsMultiMode(), FenveRiaSensorConfiguration.IsMultiMode(config));
                Assert.Equal(fc.IsModeRestricted(), FenveRiaSensorConfiguration.IsModeRestricted(config));
                Assert.Equal(fc.IsBrixOnly(), FenveRiaSensorConfiguration.IsBrixOnly(config));
            }
        }

        [Fact]
        public void FirmwareVersionNumberReadsTheSecondWord()
        {
            // The number comes from the word after the space, with its leading 'v' dropped.
            // "v2.07" gives 2.07, and "v1.2.3" gives 1.23, so later dots are removed rather than
            // ending the number. The comparison allows for rounding to 10 decimal places.
            Assert.Equal(2.07, new FenveRiaSensorConfiguration { FirmwareVersion = "HM0207 v2.07" }.GetFirmwareVersionNumber(), 10);
            Assert.Equal(1.23, new FenveRiaSensorConfiguration { FirmwareVersion = "HS0102 v1.2.3" }.GetFirmwareVersionNumber(), 10);
            // There are three fall-backs: no second word gives 0.0, an unparsable word such as
            // "vx" gives 99.0, and the default FirmwareVersion gives 99.99.
            Assert.Equal(0.0, new FenveRiaSensorConfiguration { FirmwareVersion = "HS0102" }.GetFirmwareVersionNumber());
            Assert.Equal(99.0, new FenveRiaSensorConfiguration { FirmwareVersion = "HS0102 vx" }.GetFirmwareVersionNumber());
            Assert.Equal(99.99, new FenveRiaSensorConfiguration().GetFirmwareVersionNumber());
        }

        [Fact]
        public void BackupFileHoldsConfigurationCalibrationEventsAndDiagnostics()
        {
            // The configuration uses an empty calibration Guid and the Armor configuration, so the
            // written file shows how both are rendered.
            var config = new FenveRiaSensorConfiguration { ID = "1A2B3C4D", SensorName = "Mixer", SensorAddress = 3, CurrentCalibrationInUse = Guid.Empty, CustomConfigs = Config.Armor };
            var points = new List<CalibrationRecord> { new CalibrationRecord { ModeF = 41, Moisture = 5, SampleTime = 20, Include = true, Note = "first" } };
            // The second entry keeps its default EventDescription, so the file must still list
            // each of its flags.
            var events = new List<EventLogEventEntry>
            {
                new EventLogEventEntry { MinutesRun = 90, ResetCount = 2, ResestCause = 4, EventDescription = new EventDescription { SensorTooHot = true } },
                new EventLogEventEntry { MinutesRun = 120 }
            };
            var diag = new DiagnosticsData { MinimumTemperature = -3, MaximumTemperature = 45 };
            // ResonatorGraphData can be added to straight after construction, so the constructor
            // supplies the list.
            diag.ResonatorGraphData.Add(new DataPoint(1, 10, ""));
            diag.ResonatorGraphData.Add(new DataPoint(2, 20, ""));
            // GetTempFileName creates the file. The finally block deletes it even when an
            // assertion fails.
            string file = Path.GetTempFileName();
            try
            {
                // The arguments are the path, diagnostics, a run time of 600, the calibration
                // points and the event log, in that order.
                config.WriteBackupToFile(file, diag, 600, points, events);
                XElement root = XDocument.Load(file).Root;

                // Each section is an element under the root. List items are numbered children from
                // zero: Point0, Record0 and so on.
                Assert.Equal("DalvevioSensorBackup", root.Name.LocalName);
                XElement conf = root.Element("ConfigurationData");
                Assert.Equal("Mixer", conf.Element("SensorName").Value);
                // The enum is written by name, "Armor", not by its number.
                Assert.Equal("Armor", conf.Element("CustomConfigs").Value);
                // MixerMask is never set, yet the file still has the element, with empty text.
                Assert.Equal("", conf.Element("MixerMask").Value);
                Assert.Equal("first", root.Element("CalibrationData").Element("Point0").Element("Note").Value);
                Assert.Equal("41", root.Element("CalibrationData").Element("Point0").Element("ModeF").Value);
                XElement log = root.Element("EventLogData");
                Assert.Equal("True", log.Element("Record0").Element("EventDescription").Element("SensorTooHot").Value);
                Assert.Equal("4", log.Element("Record0").Element("ResestCause").Value);
                // A default EventDescription writes twelve flag elements that read "False".
                Assert.Equal(12, log.Element("Record1").Element("EventDescription").Elements().Count(e => e.Value == "False"));
                XElement d = root.Element("DiagnosticsData");
                // RunTime comes from the 600 argument, not from the DiagnosticsData object.
                Assert.Equal("600", d.Element("RunTime").Value);
                // Point1 is the second DataPoint added, so its Y reads 20.
                Assert.Equal("20", d.Element("ResonatorGraphData").Element("Point1").Element("Y").Value);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void BackupDiagnosticsHoldEachValueOnce()
        {
            string file = Path.GetTempFileName();
            try
            {
                // A null calibration list and an empty event list are both accepted, and the graph
                // has no points.
                new FenveRiaSensorConfiguration().WriteBackupToFile(file, new DiagnosticsData { MinimumTemperature = 3, MaximumTemperature = 45 }, 600, null, new List<EventLogEventEntry>());
                XElement d = XDocument.Load(file).Root.Element("DiagnosticsData");
                // The exact sequence of names proves each diagnostics value appears once and in
                // this order.
                Assert.Equal(new[] { "MinimumTemperature", "MaximumTemperature", "RunTime", "ResonatorGraphData" }, d.Elements().Select(e => e.Name.LocalName));
                // The empty graph still writes a ResonatorGraphData element, with empty text.
                Assert.Equal(new[] { "3", "45", "600", "" }, d.Elements().Select(e => e.Value));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void TrendItemCopiesLiveData()
        {
            // The initializer runs after the constructor, so these three values replace whatever
            // the constructor copied from the Sensor.
            var live = new SensorLiveData(new Sensor()) { RawUscaled2 = 12.5, Brix = 3.25, AutoTrackDeviation = 0.5 };

            // CopySensorData returns the item it filled, which lets the call chain straight off
            // new.
            SensorTrendItem item = new SensorTrendItem().CopySensorData(live);

            Assert.Equal(12.5, item.RawUscaled2);
            Assert.Equal(3.25, item.Brix);
            Assert.Equal(0.5, item.AutoTrackDeviation);
            // Given a plain CommonLiveParameters object, the copy throws NullReferenceException.
            Assert.Throws<NullReferenceException>(() => new SensorTrendItem().CopySensorData(new CommonLiveParameters()));
        }

        /// <summary>
        /// Writes and reads with one serializer for T, so only members the data contract carries
        /// survive the trip.
        /// </summary>
        private static T RoundTrip<T>(T value)
        {
            var serializer = new DataContractSerializer(typeof(T));
            using var stream = new MemoryStream();
            serializer.WriteObject(stream, value);
            // WriteObject leaves the stream at its end. Without this rewind, ReadObject would find
            // nothing to read.
            stream.Position = 0;
            return (T)serializer.ReadObject(stream);
        }

        [Fact]
        public void ContractsSurviveTheDataContractSerializer()
        {
            var guid = Guid.NewGuid();
            FenveRiaSensorConfiguration f = RoundTrip(new FenveRiaSensorConfiguration { ID = "1A2B3C4D", SensorAddress = 7, CurrentCalibrationInUse = guid, CalibrationCoefficientBModeE = 0.25, CustomConfigs = Config.Armor });
            Assert.Equal(("1A2B3C4D", 7, guid, 0.25), (f.ID, f.SensorAddress, f.CurrentCalibrationInUse, f.CalibrationCoefficientBModeE));
            Assert.Equal(default(Config), f.CustomConfigs);   // no data member

            // Unlike FenveRiaSensorConfiguration, SensorConfiguration keeps CustomConfigs across
            // the trip, and its SensorAddress is a long (3L).
            SensorConfiguration s = RoundTrip(new SensorConfiguration { Id = "5E6F7A8B", SensorAddress = 3, CustomConfigs = Config.OrbiterPrimaryLarge, FilterSeedPoint = 9 });
            Assert.Equal(("5E6F7A8B", 3L, Config.OrbiterPrimaryLarge, 9), (s.Id, s.SensorAddress, s.CustomConfigs, s.FilterSeedPoint));

            var diag = new DiagnosticsData { MaximumTemperature = 45 };
            diag.ResonatorGraphData.Add(new DataPoint(1.5, 2.5, ""));
            DiagnosticsData d = RoundTrip(diag);
            Assert.Equal((45.0, 1.5, 2.5), (d.MaximumTemperature, d.ResonatorGraphData.Single().X, d.ResonatorGraphData.Single().Y));

            EventLogEventEntry e = RoundTrip(new EventLogEventEntry { MinutesRun = 5, ResestCause = 2, EventDescription = new EventDescription { RFRecalibrationError = true } });
            Assert.Equal((5, 2, true), (e.MinutesRun, e.ResestCause, e.EventDescription.RFRecalibrationError));

            CommonLiveParameters c = RoundTrip(new CommonLiveParameters { SensorId = "1A2B3C4D", ModeV = 17.5 });
            // The value is set through ModeV and read back through RawUnscaledModeV, so both names
            // reach the same value.
            Assert.Equal(("1A2B3C4D", 17.5), (c.SensorId, c.RawUnscaledModeV));
            // ModeA comes back as RawUnscaledModeA, so the two enum names compare equal after the
            // trip.
            Assert.Equal(CommonLiveParameterType.RawUnscaledModeA, RoundTrip(CommonLiveParameterType.ModeA));

            LantronixEthernetDevice l = RoundTrip(new LantronixEthernetDevice("127.0.0.1:10001", false));
            Assert.Equal(("127.0.0.1", 10001L, false, 2), (l.Address, l.Port, l.DHCP, l.BaudRate));

            // A serial channel has no "ip:port" address and no adapter to configure.
            HydroLinkObject h = RoundTrip(new HydroLinkObject { ChannelType = HydroLinkObject.IfaceType.SerialPort, ChannelAddress = "/dev/ttyUSB0", ChannelOpen = true });
            // The null EthernetDeviceConfig also comes back as null.
            Assert.Equal((HydroLinkObject.IfaceType.SerialPort, "/dev/ttyUSB0", true, null), (h.ChannelType, h.ChannelAddress, h.ChannelOpen, h.EthernetDeviceConfig));
        }

        [Fact]
        public void DeviceComparerMatchesOnAddressAlone()
        {
            // The second device has the same IP as the first, but no port and DHCP on.
            var devices = new[]
            {
                new LantronixEthernetDevice("127.0.0.1:10001", false),
                new LantronixEthernetDevice("127.0.0.1", true),
                new LantronixEthernetDevice("127.0.0.2:10001", false)
            };

            List<LantronixEthernetDevice> distinct = devices.Distinct(new LantronixDeviceComparer()).ToList();

            // ToString gives back the "ip:port" text the device was built from.
            Assert.Equal(new[] { "127.0.0.1:10001", "127.0.0.2:10001" }, distinct.Select(d => d.ToString()));
        }
    }

    /// <summary>
    /// The contracts on the sensor-bus stand-in: a Sensor read over TCP, and the Ethernet adapter's
    /// configuration port on 127.0.0.1.
    /// </summary>
    [Collection("bus")]
    public class ContractsBusTests
    {
        /// <summary>
        /// xUnit injects the shared fixture for the "bus" collection. Tests in one collection run
        /// one after another, so changes to the fixture within a test don't overlap.
        /// </summary>
        private readonly BusFixture fixture;

        public ContractsBusTests(BusFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Compares every public property of expected's runtime type with Equals, so doubles must
        /// match exactly. It reads actual through the same PropertyInfo, so actual must be of that
        /// type. A failure message names the property and shows both values.
        /// </summary>
        private static void AssertSameProperties(object expected, object actual)
        {
            foreach (PropertyInfo p in expected.GetType().GetProperties())
                Assert.True(Equals(p.GetValue(expected), p.GetValue(actual)), p.Name + ": " + p.GetValue(expected) + " vs " + p.GetValue(actual));
        }

        [Fact]
        public void SensorSnapshotsConvertBothWays()
        {
            Sensor sensor = fixture.Connect(2);
            sensor.WriteCalibrationSSD(2650.0); // other tests on this bus write their own SSD
            // The coefficients are read after the write, so the Sensor object holds 2650 and not
            // another test's SSD.
            sensor.ReadCalibrationCoefficients();

            // Both snapshots copy from the same Sensor state.
            var config = new SensorConfiguration(sensor);
            var fenveria = new FenveRiaSensorConfiguration(sensor);

            Assert.Equal(("00C0FFEE", "Mixer Bay 2", "HS0102 v1.20", 2L, 0.1, -5.0, 2650.0, Config.HM08),
                (config.Id, config.SensorName, config.FirmwareVersion, config.SensorAddress, config.CalibrationCoefficientA, config.CalibrationCoefficientC, config.CalibrationSsd, config.CustomConfigs));
            // Here SensorAddress is an int, against a long on SensorConfiguration, and FenveRia
            // also carries ProductType.
            Assert.Equal(("00C0FFEE", "Mixer Bay 2", 2, 0.1, 2650.0, 64, Config.HM08),
                (fenveria.ID, fenveria.SensorName, fenveria.SensorAddress, fenveria.CalibrationCoefficientA, fenveria.CalibrationSSD, fenveria.ProductType, fenveria.CustomConfigs));
            // A FenveRia to SensorConfiguration to FenveRia trip must keep every public property
            // of FenveRia.
            AssertSameProperties(fenveria, new FenveRiaSensorConfiguration(new SensorConfiguration(fenveria)));

            Guid calibration = Guid.NewGuid();
            // SensorConfiguration holds the calibration id as text. The FenveRia constructor turns
            // it back into the same Guid.
            config.CurrentCalibrationInUse = calibration.ToString();
            fenveria = new FenveRiaSensorConfiguration(config);
            Assert.Equal(calibration, fenveria.CurrentCalibrationInUse);
            // This checks the reverse direction, over SensorConfiguration's own properties.
            AssertSameProperties(config, new SensorConfiguration(fenveria));
        }

        [Fact]
        public void StatusFlagsFollowTheStatusString()
        {
            // The bus sensor's parameter table is keyed by parameter number. Entry 69 holds the
            // status string, saved here so the finally block can restore it.
            Dictionary<int, string> table = fixture.Bus.Sensors[2].Parameters;
            string seeded = table[69];
            Sensor sensor = fixture.Connect(2);
            try
            {
                // Ones sit at zero-based positions 0, 6, 7, 13 and 14, matching the five flags
                // asserted true. Every flag asserted false lies on a '0'.
                table[69] = "100000110000011";
                // ReadSensorStatus loads the string into the Sensor, and SensorStatus copies from
                // the Sensor. Without this read, the snapshot would show the old status.
                sensor.ReadSensorStatus();
                var status = new SensorStatus(sensor);
                Assert.True(status.DataInvalid && status.DigitalIn1 && status.DigitalIO2 && status.AutoTrackStatusLatched && status.DigitalIODirection);
                Assert.False(status.DataInvalidLatched || status.Unreliable || status.OffscaleLatched || status.SensorHot || status.SensorColdLatched || status.AutoTrackStatus);

                // This string has fourteen characters, with its only '1' at position 13.
                // AutoTrackStatusLatched stays true, and DigitalIODirection, which needs a
                // fifteenth character, reads false.
                table[69] = "00000000000001";
                sensor.ReadSensorStatus();
                status = new SensorStatus(sensor);
                Assert.True(status.AutoTrackStatusLatched);
                Assert.False(status.DigitalIODirection);
            }
            finally
            {
                // Restores the seeded status for the other tests on this bus.
                table[69] = seeded;
            }
        }

        [Fact]
        public void LiveDataComesFromTheSensorsReadings()
        {
            Sensor sensor = fixture.Connect(4);
            // Live data must be read into the Sensor before the snapshot copies it.
            sensor.ReadLiveData();

            var live = new SensorLiveData(sensor);

            // Exact double equality shows the readings pass through unchanged.
            Assert.Equal((48.20, 48.10, 7.25, 7.20, 7.18), (live.RawUscaled2, live.FilteredUnscaled2, live.RawMoisture, live.FilteredMoisture, live.AverageMoisture));
            Assert.Equal((52.40, 52.35, 52.30, 12.40), (live.RawUnscaled, live.FilteredUnscaled, live.AverageUnscaled, live.Brix));
            Assert.Equal((24.5, 23.9, 21.3), (live.ElectronicsTemperature, live.ResonatorTemperature, live.MaterialTemperature));
        }

        [Fact]
        public void AdapterTakesTheDeviceAddressAndPort()
        {
            // AdapterBlock is the live array the fixture's adapter serves. The test reads it and
            // writes to it directly, and the clone keeps the state to restore.
            byte[] block = fixture.Bus.AdapterBlock;
            byte[] before = (byte[])block.Clone();
            var channel = new HydroLinkObject { ChannelType = HydroLinkObject.IfaceType.Socket, ChannelAddress = fixture.Tcp };
            try
            {
                // Assigning EthernetDeviceConfig writes to the adapter. The block changes after
                // the call, so WaitFor polls for it.
                channel.EthernetDeviceConfig = new LantronixEthernetDevice("127.0.0.5:10001", false);
                Assert.True(BusFixture.WaitFor(() => block[5] == 0 && block[7] == 5));
                // Bytes 4 to 7 hold the IP address. Byte 21 keeps its earlier value, the baud-rate
                // byte in HydroLinkTests.
                Assert.Equal(new byte[] { 127, 0, 0, 5 }, block.Skip(4).Take(4));
                Assert.Equal((17, 39, before[21]), (block[24], block[25], block[21]));

                channel.EthernetDeviceConfig = new LantronixEthernetDevice("127.0.0.6:10002", true);
                // With DHCP on, the second write leaves the four IP bytes zero.
                Assert.True(BusFixture.WaitFor(() => block[24] == 18));
                Assert.Equal(new byte[4], block.Skip(4).Take(4));

                // With byte 3 cleared, the adapter's reply fails the check: ErrorText is set and
                // byte 24 stays 18, so nothing new was stored.
                block[3] = 0;
                channel.EthernetDeviceConfig = new LantronixEthernetDevice("127.0.0.7", false);
                Assert.Equal("Incorrect response from Ethernet Adapter", channel.ErrorText);
                Assert.Equal(18, block[24]);
            }
            finally
            {
                // Copies the saved bytes back under the array's lock.
                lock (block) Array.Copy(before, block, block.Length);
            }
        }
    }
}
