/*
 * Checks SensorClassCore.Sensor against the sensor bus that BusFixture provides, using the "bus"
 * collection. Connect opens a HydroLink socket channel and builds a Sensor from the details read
 * off the bus. When nothing answers, as at the address Absent, it builds one from a fixed firmware
 * string and product type instead. Tests set and read the simulated device's Parameters dictionary
 * directly, call the Sensor's commands, and check the return codes, properties, events and device
 * state. Changes to the device made by one test remain visible to later tests, except parameter
 * 50, which the upgrade test puts back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using HydroLinkCore;
using SensorBus;
using SensorClassCore;
using Xunit;

namespace Tests
{
    [Collection("bus")]
    public class SensorServiceTests
    {
        /// <summary>
        /// Absent is the address that the tests treat as a sensor that never answers.
        /// </summary>
        private const int Address = 12, Absent = 13;
        private readonly BusFixture fixture;
        /// <summary>
        /// This is the simulated device on the bus, a SensorBus.Sensor, as distinct from the
        /// SensorClassCore.Sensor that the tests drive, hence the full qualification.
        /// </summary>
        private readonly SensorBus.Sensor device;

        public SensorServiceTests(BusFixture fixture)
        {
            this.fixture = fixture;
            device = fixture.Bus.Sensors[Address];
        }

        /// <summary>A Sensor joined as the program joins one: channel opened, its details read from the bus.</summary>
        private SensorClassCore.Sensor Connect(int address, uint timeout = 500)
        {
            HydroLink link = new HydroLink(HydroLink.IfaceType.Socket, fixture.Tcp);
            Assert.Equal(HydroLink.HLSTATUS.HL_OK, link.OpenChannel());
            // The info is null when no reply comes within the timeout; the other branch then
            // builds a Sensor without bus details.
            HydroLink.SensorInfo? info = link.GetSensorInfo(address, (int)timeout);
            if (info == null)
                return new SensorClassCore.Sensor(link, address, "HS0102 v1.20", (int)SensorClassCore.Sensor.ProductTypes.HPSE, timeout);
            return new SensorClassCore.Sensor(link, info.Value, timeout, 0);
        }

        /// <summary>An image file as UpgradeSensorFirmware reads it: header lines "&lt;version&gt; #&lt;n&gt;", a line
        /// "@", then the images of 65536 bytes, each followed by two bytes.</summary>
        private static string WriteImageFile(string folder, byte[] first, byte[] second)
        {
            string file = Path.Combine(folder, "upgrade.bin");
            using (FileStream fs = new FileStream(file, FileMode.Create))
            {
                // The header lists two versions, with the image indices #1 and #2. The second
                // image is the one the HS0102 sensor receives, as the upgrade test's assertions
                // show.
                byte[] header = Encoding.ASCII.GetBytes("HS0089 v1.03 #1\r\nHS0102 v1.21 #2\r\n@\r\n");
                fs.Write(header, 0, header.Length);
                fs.Write(first, 0, first.Length);
                fs.Write(new byte[] { 13, 10 }, 0, 2);
                fs.Write(second, 0, second.Length);
            }
            return file;
        }

        /// <summary>
        /// Each byte is the low 8 bits of i*7 + i/256 + seed. For example, with seed 1, byte 0 is 1
        /// and byte 256 is 1794 mod 256 = 2, so the images differ by seed and page by page.
        /// </summary>
        private static byte[] Image(int seed) => Enumerable.Range(0, 65536).Select(i => (byte)(i * 7 + i / 256 + seed)).ToArray();

        [Fact]
        public void FirmwareUpgradeSendsTheSensorsImageAndReportsProgress()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            try
            {
                byte[] second = Image(5);
                string file = WriteImageFile(folder, Image(1), second);
                SensorClassCore.Sensor sensor = Connect(Address);
                List<int> progress = new List<int>();
                bool? complete = null;
                // The handlers record every percentage reported and the final result of the
                // upgrade.
                sensor.FirmwareUpdateProgress += percent => progress.Add(percent);
                sensor.SensorUpgradeComplete += result => complete = result;

                sensor.UpgradeSensorFirmware(file);

                Assert.True(complete);
                // There are 512 reports for a 65536-byte image, so each report covers 128 bytes.
                // Index 255 is the 256th report, and 256 / 512 gives 50 percent.
                Assert.Equal(512, progress.Count);
                Assert.Equal(50, progress[255]);
                Assert.Equal(100, progress.Last());
                Assert.Equal(second, device.Flash);     // the image listed for HS0102, page by page
                // Parameter 51 holds the device's checksum, which the Sensor reads back into
                // FirmwareChecksum after flashing.
                Assert.Equal(device.Parameters[51], sensor.FirmwareChecksum);     // read back after the update

                // A sensor whose version never reads back after the update: the upgrade fails.
                string version = device.Parameters[50];
                // Removing parameter 50 leaves the device with no version to report back after the
                // update.
                device.Parameters.Remove(50);
                try
                {
                    sensor.UpgradeSensorFirmware(file);
                    // The flag is still true from the first run, so asserting false shows that
                    // this run set the result.
                    Assert.False(complete);
                }
                finally
                {
                    // Restored in finally, so that later tests still find a version on the device.
                    device.Parameters[50] = version;
                }

                // A sensor that does not answer: each block is tried three times, then the upgrade fails.
                SensorClassCore.Sensor silent = Connect(Absent, 100);
                progress.Clear();
                complete = null;
                silent.FirmwareUpdateProgress += percent => progress.Add(percent);
                silent.SensorUpgradeComplete += result => complete = result;
                silent.UpgradeSensorFirmware(file);
                Assert.False(complete);
                // No progress is reported because no block was ever accepted.
                Assert.Empty(progress);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void DiagnosticsAndServiceCommandsReadTheSensor()
        {
            SensorClassCore.Sensor sensor = Connect(Address);

            // A successful diagnostic also sets the HardwareDiagnostic property checked on the
            // next line.
            Assert.Equal(SensorClassCore.Sensor.HS_STATUS.HS_SUCCESS, sensor.PrivateHardwareDiagnostic());
            Assert.True(sensor.HardwareDiagnostic);
            // Each graph string starts with the graph number, followed by its values; an unknown
            // number such as 6 returns a fixed text instead.
            Assert.Equal("0,1205.5,1211.0,1216.5", sensor.PrivateResonatorGraph(0));
            Assert.Equal("1,0.82,0.91,0.87", sensor.PrivateResonatorGraph(1));
            Assert.Equal("Invalid Graph Requested", sensor.PrivateResonatorGraph(6));
            // The reply is returned as text and also parsed into MinimumTemperature and
            // MaximumTemperature.
            Assert.Equal("3.5 41.0", sensor.PrivateReadMinMaxTemp());
            Assert.Equal(3.5, sensor.MinimumTemperature);
            Assert.Equal(41.0, sensor.MaximumTemperature);
            Assert.Equal(SensorClassCore.Sensor.HS_STATUS.HS_SUCCESS, sensor.PrivateResetMinMaxTemp());
            // The device still reports 3.5 and 41.0 after the reset, so these reads check the
            // separate read calls.
            Assert.Equal(3.5, sensor.ReadMinimumTemperature());
            Assert.Equal(41.0, sensor.ReadMaximumTemperature());
            Assert.Equal("40 2 09:15 temperature high", sensor.ReadEventLogEntry(1));
            Assert.Equal(1234, sensor.ReadRunTime());

            // A "?" reply: an entry the sensor does not hold.
            Assert.Equal("?", sensor.ReadEventLogEntry(9));

            // A sensor that does not answer.
            SensorClassCore.Sensor silent = Connect(Absent, 100);
            // Each command on a silent sensor gives HS_FAIL, or -99 as text or number.
            Assert.Equal(SensorClassCore.Sensor.HS_STATUS.HS_FAIL, silent.PrivateHardwareDiagnostic());
            Assert.False(silent.HardwareDiagnostic);
            Assert.Equal("-99", silent.PrivateReadMinMaxTemp());
            Assert.Equal(-99, silent.MinimumTemperature);
            Assert.Equal("-99", silent.ReadEventLogEntry(1));
            Assert.Equal(-99, silent.ReadRunTime());
        }

        [Fact]
        public void BackupThenRestoreWritesTheSettingsBack()
        {
            // The parameter numbers that the backup saves and the restore writes back, in the
            // order compared below.
            int[] settings = { 1, 2, 3, 4, 5, 6, 29, 7, 8, 9, 24, 20, 21, 22, 23, 13, 14, 16, 17, 77, 12, 38, 47 };
            string folder = Directory.CreateTempSubdirectory().FullName;
            try
            {
                SensorClassCore.Sensor sensor = Connect(Address);
                device.Parameters[6] = "6";     // output variable 1 is the remote value
                device.Parameters[29] = "3";    // output variable 2 is the raw unscaled value
                // The calibration, I/O, signal processing and temperature compensation settings
                // are read before the backup.
                sensor.ReadCalibrationCoefficients();
                sensor.ReadIOConfiguration();
                sensor.ReadSigProcConfiguration();
                sensor.ReadTemperatureCompensation();
                FileInfo file = new FileInfo(Path.Combine(folder, "backups", "sensor12.txt"));
                sensor.BackupSensor(file, CultureInfo.GetCultureInfo("en-GB"), "Service 1.0");
                // The device keeps its values as invariant-culture strings, so they are parsed the
                // same way to compare as numbers.
                double[] saved = settings.Select(p => double.Parse(device.Parameters[p], CultureInfo.InvariantCulture)).ToArray();

                // The sensor is set up otherwise, then restored from the file.
                foreach (int p in settings) device.Parameters[p] = "0";
                List<int> progress = new List<int>();
                bool? complete = null;
                sensor.RestoreSensorProgress += percent => progress.Add(percent);
                sensor.RestoreSensorComplete += result => complete = result;
                sensor.RestoreSensor(file.FullName);

                Assert.True(complete);
                // Progress runs from 0 in steps of 15 up to 90, then ends at 100.
                Assert.Equal(new[] { 0, 15, 30, 45, 60, 75, 90, 100 }, progress);
                // Comparing parsed numbers ignores formatting differences such as "1" against
                // "1.0".
                Assert.Equal(saved, settings.Select(p => double.Parse(device.Parameters[p], CultureInfo.InvariantCulture)));

                // A file that lacks a setting fails the restore.
                File.WriteAllLines(file.FullName, File.ReadAllLines(file.FullName, Encoding.Unicode).Where(line => !line.StartsWith("DSP")), Encoding.Unicode);
                sensor.RestoreSensor(file.FullName);
                Assert.False(complete);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void DisplayStringsNameEachCodeInTheRequiredCulture()
        {
            CultureInfo en = CultureInfo.GetCultureInfo("en-GB");
            Assert.Equal("Mode A", SensorClassCore.Sensor.GetMeasurementModeStringExtention(1, en));
            Assert.Equal("Filtered", SensorClassCore.Sensor.GetAveragingModeStringExtention(1, en));
            Assert.Equal("Heavy", SensorClassCore.Sensor.GetSlewRateStringExtension(3, en));
            Assert.Equal(new[] { "Raw Moisture", "Remote Value US", "Brix", "Raw US 2", "AutoTrack Deviation", "Electronics Temperature" },
                new[] { 0, 6, 7, 10, 13, 15 }.Select(code => SensorClassCore.Sensor.GetOPConfigStringExtention(code, en)));
            Assert.Equal(new[] { "4-20mA", "0-20mA (0-10V)", "Compatibility" }, new[] { 0, 1, 2 }.Select(code => SensorClassCore.Sensor.GetOPTypeText(code, en)));
            Assert.Equal("Bin Empty (Output)", SensorClassCore.Sensor.GetIO2Use(2, en));
            Assert.Equal("Average Hold", SensorClassCore.Sensor.GetInput1Use(1, en));
            // The hold delay 5 is shown with one decimal, as "5.0", while the smoothing time 7 is
            // shown as a plain integer.
            Assert.Equal("5.0", SensorClassCore.Sensor.GetAverageHoldDelay(5, en));
            Assert.Equal("7", SensorClassCore.Sensor.GetSmoothingTime(7, en));
            Assert.Equal("Very Heavy", SensorClassCore.Sensor.GetDSPType(5, en));
            Assert.Equal("Polynomial", SensorClassCore.Sensor.GetCalibrationType(1, en));
            Assert.Equal("Raw", SensorClassCore.Sensor.GetAveragingMode(0, en));
            Assert.Equal("ORBA2 700", SensorClassCore.Sensor.GetOrbiterArmType(33, en));
            // Codes outside each list give an empty text.
            Assert.All(new Func<int, CultureInfo, string>[] { SensorClassCore.Sensor.GetMeasurementModeStringExtention, SensorClassCore.Sensor.GetSlewRateStringExtension,
                SensorClassCore.Sensor.GetOPTypeText, SensorClassCore.Sensor.GetIO2Use, SensorClassCore.Sensor.GetDSPType, SensorClassCore.Sensor.GetOrbiterArmType },
                text => Assert.Equal("", text(17, en)));

            // In German the texts come from the German resources, the neutral ones where they hold none, and a
            // measurement mode's text reads back as its mode, as RestoreSensor needs.
            CultureInfo de = CultureInfo.GetCultureInfo("de-DE");
            Assert.Equal(new[] { "Standard Mode", "Mode A", "Mode V", "Mode E", "Mode I" },
                Enumerable.Range(0, 5).Select(mode => SensorClassCore.Sensor.GetMeasurementModeStringExtention(mode, de)));
            // Turns each mode into its German text and back with GetMeasurementMode, which must
            // return the codes 0 to 4 unchanged.
            Assert.Equal(Enumerable.Range(0, 5), Enumerable.Range(0, 5)
                .Select(mode => SensorClassCore.Sensor.GetMeasurementMode(SensorClassCore.Sensor.GetMeasurementModeStringExtention(mode, de), de)));
            Assert.Equal("Compatibility", SensorClassCore.Sensor.GetOPTypeText(2, de));
            Assert.Equal("Medium", SensorClassCore.Sensor.GetDSPType(3, de));
        }

        [Fact]
        public void SecondaryPortSettingsAreReadAndWritten()
        {
            SensorClassCore.Sensor sensor = Connect(Address);
            // Parameters 328 to 331 hold the secondary port's protocol, baud rate, parity and
            // address, in that order.
            device.Parameters[328] = "0";
            device.Parameters[329] = "4";
            device.Parameters[330] = "0";
            device.Parameters[331] = "1";

            // ReadModbusSettings fills the four Secondary properties from those parameters.
            sensor.ReadModbusSettings();
            Assert.Equal(new[] { 0, 4, 0, 1 }, new[] { sensor.SecondaryProtocol, sensor.SecondaryBaudRate, sensor.SecondaryParity, sensor.SecondaryAddress });

            Assert.Equal(SensorClassCore.Sensor.HS_STATUS.HS_SUCCESS, sensor.WriteSecondaryProtocol(2));
            Assert.Equal(SensorClassCore.Sensor.HS_STATUS.HS_SUCCESS, sensor.WriteSecondaryBaudRate(6));
            Assert.Equal(SensorClassCore.Sensor.HS_STATUS.HS_SUCCESS, sensor.WriteSecondaryParity(3));
            Assert.Equal(SensorClassCore.Sensor.HS_STATUS.HS_SUCCESS, sensor.WriteSecondaryAddress(247));
            Assert.Equal(new[] { "2", "6", "3", "247" }, new[] { 328, 329, 330, 331 }.Select(p => device.Parameters[p]));

            // Out-of-range values are refused before anything is sent.
            Assert.Equal(SensorClassCore.Sensor.HS_STATUS.HS_FAIL, sensor.WriteSecondaryProtocol(1));
            Assert.Equal(SensorClassCore.Sensor.HS_STATUS.HS_FAIL, sensor.WriteSecondaryBaudRate(7));
            Assert.Equal(SensorClassCore.Sensor.HS_STATUS.HS_FAIL, sensor.WriteSecondaryParity(4));
            Assert.Equal(SensorClassCore.Sensor.HS_STATUS.HS_FAIL, sensor.WriteSecondaryAddress(248));
            // The device still holds the last accepted values, so the refused calls changed
            // nothing.
            Assert.Equal(new[] { "2", "6", "3", "247" }, new[] { 328, 329, 330, 331 }.Select(p => device.Parameters[p]));
            // Reading again brings the properties in line with the values that were written.
            sensor.ReadModbusSettings();
            Assert.Equal(new[] { 2, 6, 3, 247 }, new[] { sensor.SecondaryProtocol, sensor.SecondaryBaudRate, sensor.SecondaryParity, sensor.SecondaryAddress });
        }
    }
}
