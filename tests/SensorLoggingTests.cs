/*
 * Drives SensorLog objects through SensorLogToTextFile and checks the text file it writes. Each
 * test builds SensorConfiguration values, adds timed readings for each parameter with
 * AddRawTrendData, then calls WriteLogEntries, which writes the header and the data rows. A
 * reading of -99 marks a gap. The tests share one SensorLogFolder through the collection fixture,
 * and each writes its file into its own subfolder of it. The first test compares every line,
 * including the header, and the other two compare only selected data columns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using SensorCommunication.SensorLogging;
using SensorCommunicationCore.Contracts;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Gives the collection one temporary folder path, made unique by a GUID in "N" form (32 hex
    /// digits, no hyphens), and deletes that folder with everything in it when the collection is
    /// done.
    /// </summary>
    public class SensorLogFolder : IDisposable
    {
        /// <summary>
        /// The initializer runs once per instance, so the path stays the same for every test that
        /// shares the fixture.
        /// </summary>
        public string Path { get; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "sensorlog-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            // Directory.Delete throws when the folder is absent, for example when no test wrote a
            // file.
            if (Directory.Exists(Path))
                Directory.Delete(Path, true);
        }
    }

    /// <summary>
    /// The name must match the Collection attribute on the test class; ICollectionFixture makes
    /// xUnit build one SensorLogFolder and pass it to every test class in that collection.
    /// </summary>
    [CollectionDefinition("SensorLogCulture")]
    public class SensorLogCollection : ICollectionFixture<SensorLogFolder> { }

    // The tests switch the current culture, so they run in their own collection.
    [Collection("SensorLogCulture")]
    public class SensorLoggingTests
    {
        /// <summary>
        /// Millisecond precision, passed to both the writer and the expected strings, so that
        /// timestamps compare exactly.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd HH:mm:ss.fff";
        private readonly SensorLogFolder folder;

        public SensorLoggingTests(SensorLogFolder folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// Firmware and NegativeSlew are fixed, so the expected header shows "HS0102 v1.20" and
        /// "Heavy" for both sensors.
        /// </summary>
        private static SensorConfiguration Sensor(string id, long address, string name, long smoothing, long slew, long dsp, long product)
        {
            return new SensorConfiguration
            {
                Id = id, SensorAddress = address, SensorName = name, FirmwareVersion = "HS0102 v1.20",
                SmoothingTime = smoothing, PositiveSlew = slew, NegativeSlew = 3, Dsptype = dsp, ProductType = product
            };
        }

        /// <summary>
        /// For example, values (-99, 5.25) with start t0 give keys t0+250 ms → -99 and t0+500 ms →
        /// 5.25, so keys never collide in ToDictionary.
        /// </summary>
        private static Dictionary<DateTime, double> Readings(DateTime start, params double[] values)
        {
            // One reading each 250 ms after the file was created.
            return values.Select((v, k) => (v, k)).ToDictionary(r => start.AddMilliseconds(250 * (r.k + 1)), r => r.v);
        }

        // en-US at 30 minutes: "30 Minutes", point decimals; de-DE at the raw rate: 0.040 s printed "0,04" and
        // glued to the unit, comma decimals (header strings fall back to the neutral resources).
        [Theory]
        [InlineData("en-US", LogRate.ThirtyMinutes, "30 Minutes", ".")]
        [InlineData("de-DE", LogRate.Raw, "0,04Seconds", ",")]
        public void TwoSensorsAreLoggedToTextAndReadBack(string culture, LogRate rate, string interval, string dec)
        {
            // Both cultures are saved and restored in finally, so that later tests in the
            // collection do not inherit the switch.
            var saved = (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture);
            // CurrentCulture decides the decimal separator of the values, and CurrentUICulture
            // decides which resources supply the header texts.
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = new CultureInfo(culture);
            try
            {
                var mixer = new SensorLog(Sensor("S1", 1, "Mixer 1", 2, 1, 5, 0xa1), false);
                var bin = new SensorLog(Sensor("S2", 12, "Bin 2", 0, 0, 0, 0x1f), false);
                // The empty readings register each parameter before the writer is built, and the
                // expected column row lists these three parameters.
                mixer.AddRawTrendData("S1", new Dictionary<DateTime, double>(), CommonLiveParameterType.FilteredMoistureModeF);
                mixer.AddRawTrendData("S1", new Dictionary<DateTime, double>(), CommonLiveParameterType.MaterialTemperature);
                bin.AddRawTrendData("S2", new Dictionary<DateTime, double>(), CommonLiveParameterType.RawUnscaledModeV);
                var logs = new List<SensorLog> { mixer, bin };

                string file = Path.Combine(folder.Path, culture, "log.txt");
                // The third argument is the program name printed in the title line, and t0 on the
                // next line is the writer's own creation time.
                var writer = new SensorLogToTextFile(file, logs, rate, "HydroLink 1.0", DateFormat);
                DateTime t0 = writer.LogFileCreatedDate;

                // Row 1: the mixer's moisture is -99 with nothing to fall back on, so the row is dropped.
                // Row 3: its moisture gap takes the last good 5.25; row 4: its temperature gap takes 21.5
                // and the bin's gap 42.75.
                mixer.AddRawTrendData("S1", Readings(t0, -99, 5.25, -99, 6.5), CommonLiveParameterType.FilteredMoistureModeF);
                mixer.AddRawTrendData("S1", Readings(t0, 20.5, 21, 21.5, -99), CommonLiveParameterType.MaterialTemperature);
                bin.AddRawTrendData("S2", Readings(t0, 40.25, 41.5, 42.75, -99), CommonLiveParameterType.RawUnscaledModeV);
                // Puts the clock past the last reading at t0 + 1000 ms before writing.
                Thread.Sleep(1200);
                // The marker ends up on the last row written, as "12.5\tBatch 7" in the last
                // expected line.
                writer.WriteLogEntries(ref logs, DateFormat, new DateTimeMarker { Text = "Batch 7", YValue = 12.5 });

                string[] lines = File.ReadAllLines(file);
                string d(string s) => s.Replace(".", dec);
                // For example, at(2) is t0 + 500 ms in DateFormat, a tab, then "0.50" ("0,50"
                // under de-DE), which is the seconds since creation.
                string at(int k) => t0.AddMilliseconds(250 * k).ToString(DateFormat) + "\t" + d((0.25 * k).ToString("0.00", CultureInfo.InvariantCulture));
                // Row 1 is dropped, so data starts at at(2). Each sensor's block is its time, its
                // seconds, its values and one empty column, and the Mark Value and Mark columns
                // come last.
                var expected = new[]
                {
                    "#===========================================#",
                    "HydroLink 1.0 Log File",
                    "#===========================================#",
                    "Log File Created:\t" + t0.ToString(DateFormat),
                    "Log File Interval:\t" + interval,
                    // Padding per sensor: parameters + 2 tabs (mixer 4, bin 3).
                    "Address:\t1\t\t\t\tAddress:\t12\t\t\t",
                    "Sensor Name:\tMixer 1\t\t\t\tSensor Name:\tBin 2\t\t\t",
                    "Firmware:\tHS0102 v1.20\t\t\t\tFirmware:\tHS0102 v1.20\t\t\t",
                    "ID:\tS1\t\t\t\tID:\tS2\t\t\t",
                    // Smoothing code 2 is 2.5 s, code 0 is 0.0 s.
                    d("Filter Time:\t2.5s\t\t\t\tFilter Time:\t0.0s\t\t\t"),
                    "Slew Rate +:\tLight\t\t\t\tSlew Rate +:\tNone\t\t\t",
                    "Slew Rate -:\tHeavy\t\t\t\tSlew Rate -:\tHeavy\t\t\t",
                    "DSP:\tVery Heavy\t\t\t\tDSP:\tNone\t\t\t",
                    "Product Type:\t0x0a1\t\t\t\tProduct Type:\t0x01f\t\t\t",
                    "",
                    "Time\tTime(s)\tFiltered Moisture Mode F\tMaterial Temperature\t\tTime\tTime(s)\tRaw Unscaled Mode V\t\tMark Value\tMark\t",
                    at(2) + d("\t5.25\t21\t\t") + at(2) + d("\t41.5\t\t"),
                    at(3) + d("\t5.25\t21.5\t\t") + at(3) + d("\t42.75\t\t"),
                    at(4) + d("\t6.5\t21.5\t\t") + at(4) + d("\t42.75\t\t12.5\tBatch 7\t"),
                };
                // Compares element by element, so any extra, missing or reordered line fails the
                // test.
                Assert.Equal(expected, lines);

                // The next write finds nothing newer, appends nothing and drops the written readings.
                writer.WriteLogEntries(ref logs, DateFormat);
                // The line count does not change, which shows that the second write appended
                // nothing.
                Assert.Equal(expected.Length, File.ReadAllLines(file).Length);
                Assert.Empty(mixer.LogValues);
                Assert.Empty(bin.LogValues);
            }
            finally
            {
                (CultureInfo.CurrentCulture, CultureInfo.CurrentUICulture) = saved;
            }
        }

        // Moisture -99, -99, 12.75 beside temperature 20, -99, 21: no earlier good moisture fills the
        // second gap, so it stays -99, rows 1 and 2 are skipped and only row 3 is written.
        [Fact]
        public void GapWithNoEarlierValueOfItsParameterStaysMissing()
        {
            // Readings start 1.25 s after now, which places them after the creation time of the
            // writer built below.
            DateTime t1 = DateTime.Now.AddSeconds(1);
            // Builds a new list with the same readings each time, so the second check starts from
            // data that has not been written.
            List<SensorLog> Logs()
            {
                var log = new SensorLog(Sensor("S1", 1, "Mixer 1", 0, 0, 0, 1), false);
                log.AddRawTrendData("S1", Readings(t1, -99, -99, 12.75), CommonLiveParameterType.FilteredMoistureModeF);
                log.AddRawTrendData("S1", Readings(t1, 20, -99, 21), CommonLiveParameterType.MaterialTemperature);
                return new List<SensorLog> { log };
            }
            var logs = Logs();
            string file = Path.Combine(folder.Path, "gaps", "log.txt");
            new SensorLogToTextFile(file, logs, LogRate.OneSecond, "HydroLink 1.0", DateFormat).WriteLogEntries(ref logs, DateFormat);
            // Skips the header down to the column-name row, then skips that row too, leaving only
            // data rows.
            var rows = File.ReadAllLines(file).SkipWhile(l => !l.StartsWith("Time")).Skip(1);
            // Skip(2) drops the time and seconds columns. The interpolated 12.75 is formatted in
            // the current culture, as the writer formats it.
            Assert.Equal(new[] { $"{12.75}\t21\t\t" }, rows.Select(r => string.Join("\t", r.Split('\t').Skip(2))));

            logs = Logs();
            // The empty path and name are enough because FormatSensorLogs is called alone. It
            // fills gaps in the list in place and writes no file.
            new SensorLogToTextFile("", logs, LogRate.OneSecond, "", DateFormat).FormatSensorLogs(ref logs);
            // Moisture shows -99, -99, 12.75 after formatting, because neither gap has an earlier
            // good moisture reading to fill it.
            Assert.Equal(new[] { -99, -99, 12.75 }, logs[0].LogValues.Values.Select(v => v.FilteredMoistureModeF));
        }

        // The mixer has 3 readings when the bin has 2: the third row waits (the marker goes on the second)
        // and is written with the bin's third reading on the next write.
        [Fact]
        public void RowWaitsForTheSensorWithFewerReadings()
        {
            var mixer = new SensorLog(Sensor("S1", 1, "Mixer 1", 0, 0, 0, 1), false);
            var bin = new SensorLog(Sensor("S2", 12, "Bin 2", 0, 0, 0, 1), false);
            var logs = new List<SensorLog> { mixer, bin };
            string file = Path.Combine(folder.Path, "waits", "log.txt");
            var writer = new SensorLogToTextFile(file, logs, LogRate.OneSecond, "HydroLink 1.0", DateFormat);
            DateTime t0 = writer.LogFileCreatedDate;
            mixer.AddRawTrendData("S1", Readings(t0, 1, 2, 3), CommonLiveParameterType.FilteredMoistureModeF);
            // The bin's readings fall at t0+260 and t0+510 ms, 10 ms after the mixer's first two
            // readings.
            bin.AddRawTrendData("S2", Readings(t0.AddMilliseconds(10), 11, 12), CommonLiveParameterType.FilteredMoistureModeF);
            Thread.Sleep(800);
            writer.WriteLogEntries(ref logs, DateFormat, new DateTimeMarker { Text = "Batch 7", YValue = 5 });
            // The bin's third reading at t0+760 ms arrives after the first write, so the row
            // waiting from the mixer's third reading at t0+750 ms can now be completed.
            bin.AddRawTrendData("S2", new Dictionary<DateTime, double> { [t0.AddMilliseconds(760)] = 13 }, CommonLiveParameterType.FilteredMoistureModeF);
            writer.WriteLogEntries(ref logs, DateFormat);

            var rows = File.ReadAllLines(file).SkipWhile(l => !l.StartsWith("Time")).Skip(1).Select(r => r.Split('\t'));
            // Column 2 is the mixer's value, column 6 the bin's value, and column 8 the mark
            // value; columns 3 and 7 are each block's empty column. The mark lands on row 2 only.
            Assert.Equal(new[] { "1 11 ", "2 12 5", "3 13 " }, rows.Select(r => r[2] + " " + r[6] + " " + r[8]));
        }
    }
}
