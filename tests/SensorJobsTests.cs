/*
 * Tests drive the Sensor class over HydroLink socket channels to the bus held by a shared
 * BusFixture, and check each job by what reaches the device or comes back from it. Most tests
 * write through one Sensor and read back through a second, fresh one, so a pass shows the value
 * was stored on the device, not only cached in the first object. Other tests seed or inspect the
 * fixture's per-address Parameters and Private maps directly. Queued jobs are added with the extra
 * true argument, run by setting Running, awaited with BusFixture.WaitFor and stopped by clearing
 * Running. Failures show as HS_FAIL, a null record or -99.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using HydroLinkCore;
using SensorClassCore;
using Xunit;
using static HydroLinkCore.HydroLink;
using static SensorClassCore.Sensor;

namespace Tests
{
    /// <summary>
    /// The sensor class's jobs, each through a Sensor talking to the sensor at address 6 of the
    /// bus stand-in (an HS0089 probe of product type 256; seeded at the end of sensors.txt).
    /// </summary>
    [Collection("bus")]
    public class SensorJobsTests
    {
        /// <summary>
        /// Address is the probe most tests talk to; Silent is an address that gives no reply, used
        /// both for failed calls and to hold the channel busy.
        /// </summary>
        private const int Address = 6, Silent = 15;
        /// <summary>
        /// Shared by every test in the "bus" collection, which xUnit runs one test at a time;
        /// device values written here stay for later tests, so each test asserts only on values it
        /// set itself.
        /// </summary>
        private readonly BusFixture fx;

        public SensorJobsTests(BusFixture fixture)
        {
            fx = fixture;
        }

        /// <summary>
        /// Each call opens its own HydroLink channel and asserts it opened, so a second Probe reads
        /// the device without any state cached by the first; firmware and product type set which
        /// jobs the Sensor allows.
        /// </summary>
        private Sensor Probe(int address = Address, string firmware = "HS0089 v1.03", ProductTypes product = ProductTypes.HP)
        {
            HydroLink link = new HydroLink(IfaceType.Socket, fx.Tcp);
            Assert.Equal(HLSTATUS.HL_OK, link.OpenChannel());
            return new Sensor(link, address, firmware, (int)product, 300);
        }

        /// <summary>
        /// Latin-1 maps each character to exactly one byte, so the expected trend and log buffers
        /// can be written as short letter strings.
        /// </summary>
        private static byte[] Bytes(string text) => Encoding.Latin1.GetBytes(text);

        [Fact]
        public void AirWaterCalibration()
        {
            Sensor sensor = Probe();
            List<HS_STATUS> results = new List<HS_STATUS>();
            // The handler records every status the event reports, so the test can check their
            // sequence as well as the final result.
            sensor.AirWaterCalWritten += (updated, result) => results.Add(result);

            // The status reply is compared as raw text; it must change from "3" before the
            // calibration to "1" after it.
            Assert.Equal("3", sensor.ActionCalibrateStatus());
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.ActionCalibrate());
            Assert.Equal("1", sensor.ActionCalibrateStatus());
            // A successful calibration reports HS_BUSY first and then HS_SUCCESS, one event each.
            Assert.Equal(new[] { HS_STATUS.HS_BUSY, HS_STATUS.HS_SUCCESS }, results);
            // The air values are filled in by ActionCalibrate itself, with no separate read.
            Assert.Equal(812.5, sensor.FrequencyAirCalibration);
            Assert.Equal(1.85, sensor.AmplitudeAirCalibration);

            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteFrequencyWaterCalibration(910.25));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteAmplitudeWaterCalibration(2.4));
            Sensor other = Probe();
            other.ReadCalibrationData();
            // Expected order is air frequency, water frequency, air amplitude, water amplitude,
            // all read back through a separate Sensor.
            Assert.Equal(new[] { 812.5, 910.25, 1.85, 2.4 }, new[] { other.FrequencyAirCalibration, other.FrequencyWaterCalibration, other.AmplitudeAirCalibration, other.AmplitudeWaterCalibration });
        }

        [Fact]
        public void TemperatureCompensation()
        {
            Sensor sensor = Probe();
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteElectronicsTemperatureOffset(1.5));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteResonatorTemperatureOffset(-0.5));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteMaterialTemperatureOffset(2.0));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteElectronicsFrequencyCoefficient(0.12));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteResonatorFrequencyCoefficient(0.34));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteMaterialFrequencyCoefficient(0.56));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteElectronicsAmplitudeCoefficient(0.01));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteResonatorAmplitudeCoefficient(0.02));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteMaterialAmplitudeCoefficient(0.03));

            // A fresh Sensor so the nine values must come from the device, in the order offsets,
            // frequency coefficients, amplitude coefficients.
            Sensor other = Probe();
            other.ReadTemperatureCompensation();
            Assert.Equal(new[] { 1.5, -0.5, 2.0, 0.12, 0.34, 0.56, 0.01, 0.02, 0.03 }, new[] {
                other.ElectronicsTemperatureOffset, other.ResonatorTemperatureOffset, other.MaterialTemperatureOffset,
                other.ElectronicsFrequencyCoefficient, other.ResonatorFrequencyCoefficient, other.MaterialFrequencyCoefficient,
                other.ElectronicsAmplitudeCoefficient, other.ResonatorAmplitudeCoefficient, other.MaterialAmplitudeCoefficient });
        }

        [Fact]
        public void OutputAndInputConfiguration()
        {
            Sensor sensor = Probe();
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteConfigOutputType(1));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteConfigOutputVariable(3));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteConfigOutput2Variable(11));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteOutputLowMoisture(2.5));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteOutputHighMoisture(18.5));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteInputUse(1));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteIO2Use(2));
            // Clearing the entry first means the next assertion can only pass if setting DACLoop2
            // wrote through to the device, not from a value left by an earlier test.
            fx.Bus.Sensors[Address].Parameters[37] = "0";
            sensor.DACLoop2 = 1234;
            Assert.Equal("1234", fx.Bus.Sensors[Address].Parameters[37]);

            Sensor other = Probe();
            other.ReadConfigInterfaceConfiguration();
            // ConfigInputUse and ConfigIo2use come back from WriteInputUse(1) and WriteIO2Use(2)
            // above.
            Assert.Equal(new[] { 1, 3, 11, 1, 2 }, new[] { other.ConfigOutputType, other.ConfigOutputVariable, other.ConfigOutput2Variable, other.ConfigInputUse, other.ConfigIo2use });
            Assert.Equal(new[] { 2.5, 18.5 }, new[] { other.ConfigOutputLowMoisture, other.ConfigOutputHighMoisture });
        }

        [Fact]
        public void PackedConfigurationReadsFillTheFieldsOfTheirFallbacks()
        {
            // An HS0102 answers each packed read in one reply; its fields land where the per-value reads put them.
            SensorBus.Sensor device = fx.Bus.Sensors[12];
            // Space-separated values for the packed reads; the values asserted below (0.5, then 1
            // 2 0 0) appear in these strings.
            device.Parameters[(int)Parameter.CONFIGSIGPROCCONFIG] = "3 7 10 12 2 4 0.5 1.5 25.0 10.0 90.0 1 0 0 40.0 5.0 2 0";
            device.Parameters[(int)Parameter.CONFIGINTERFACECONFIG] = "1 9 11 2.5 18.5 1 2 0 0";
            // Connect goes through the fixture, so the Sensor gets the firmware the device at 12
            // reports instead of the one Probe passes.
            Sensor sensor = fx.Connect(12);
            sensor.ReadConfigSigProcConfiguration();
            sensor.ReadConfigInterfaceConfiguration();
            Assert.Equal((0.5, 0.0), (sensor.AutotrackDeviationThreshold, sensor.AutotrackDeviation));
            Assert.Equal((1, 2, 0, 0), (sensor.ConfigInputUse, sensor.ConfigIo2use, sensor.DigitalInput, sensor.DigitalIO2));
        }

        [Fact]
        public void ModelGatesAndCulture()
        {
            // An HT02 reads back the unscaled types it may write.
            Sensor ht = Probe(Address, "HS0089 v1.03", ProductTypes.HT);
            // Product type HT with the default firmware; both unscaled types must read back as
            // written.
            Assert.Equal(HS_STATUS.HS_SUCCESS, ht.WriteUnscaledType(2));
            Assert.Equal(HS_STATUS.HS_SUCCESS, ht.WriteUnscaledType2(3));
            Assert.Equal((2, 3), (ht.ReadUnscaledType(), ht.ReadUnscaledType2()));

            // A queued DSP type is queued for the models the direct write takes, an HPSE2 among them, and fails for the rest.
            Sensor se = Probe(Address, "HS0089 v1.03", ProductTypes.HPSE);
            Assert.Equal(HS_STATUS.HS_SUCCESS, se.WriteDSPType(3, true));
            // The queued write returns success and leaves exactly one task, nothing having been
            // sent yet.
            Assert.Single(se.TaskQueue);
            Sensor hp04 = Probe(Address, "HS0102 v1.20");
            // Firmware HS0102 v1.20 with the default HP product is refused, and nothing is queued.
            Assert.Equal(HS_STATUS.HS_FAIL, hp04.WriteDSPType(3, true));
            Assert.Empty(hp04.TaskQueue);

            // A queued average hold delay takes what the direct write takes.
            Assert.Equal(HS_STATUS.HS_SUCCESS, se.WriteAverageHoldDelay(7, true));
            // The queued task carries the value to write in ReturnValue.
            Assert.Equal(7, se.TaskQueue.Last().ReturnValue);

            // Under a comma culture a dotted firmware version keeps its value.
            CultureInfo culture = CultureInfo.CurrentCulture;
            // The finally block puts the culture back, so no later test runs under de-DE if an
            // assertion throws.
            try
            {
                CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
                // HasModbus is false at v1.05 and true at v1.12; a comma culture reading "1.05" as
                // a different number would break this pair.
                Assert.Equal((false, true), (Probe(Address, "HS0102 v1.05").HasModbus, Probe(Address, "HS0102 v1.12").HasModbus));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void SignalProcessing()
        {
            Sensor sensor = Probe();
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteUnscaledType(2));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteSmoothTime(7));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WritePositiveSlew(10));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteNegativeSlew(12));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteAverageHoldDelay(3));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteConfigAveragingMode(1));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteAverageIncludeLow(1.5));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteAverageIncludeHigh(25.0));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteUnscaledIncludeLow(10.0));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteUnscaledIncludeHigh(90.0));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteAutotrackTime(4.0));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.WriteAutotrackDeviationThreshold(0.5));

            Sensor other = Probe();
            other.ReadConfigSigProcConfiguration();
            // Integer settings from the packed signal-processing read, in the order written above;
            // the average hold delay set to 3 sits fifth.
            Assert.Equal(new[] { 2, 7, 10, 12, 3, 1 }, new[] { other.UnscaledType, other.SmoothingTime, other.PositiveSlew, other.NegativeSlew, other.AverageHoldDelay, other.ConfigAveragingMode });
            // Double settings from the same packed read, again in write order.
            Assert.Equal(new[] { 1.5, 25.0, 10.0, 90.0, 4.0, 0.5 }, new[] { other.AverageIncludeLow, other.AverageIncludeHigh, other.UnscaledIncludeLow, other.UnscaledIncludeHigh, other.AutotrackTime, other.AutotrackDeviationThreshold });
        }

        [Fact]
        public void ReadSelectedLiveDataRaisesTheUpdate()
        {
            Sensor sensor = Probe();
            int updates = 0;
            // Counts how often the live-data event fires; one call to ReadSelectedLiveData must
            // raise it exactly once.
            sensor.SensorLiveDataUpdated += () => updates++;
            // Only the listed values are requested; the asserted fields match this list in order.
            sensor.LiveDataRequired = new List<LiveDataType> { LiveDataType.RawMoisture, LiveDataType.FilteredUnscaled, LiveDataType.MaterialTemperature, LiveDataType.Strain };

            sensor.ReadSelectedLiveData(false);
            Assert.Equal(1, updates);
            Assert.Equal(new[] { 7.25, 52.35, 21.3, 0.75 }, new[] { sensor.RawMoisture, sensor.FilteredUnscaled, sensor.MaterialTemperature, sensor.Strain });

            // As a fast trend, unscaled and moisture values come as trends; temperatures and strain as before.
            sensor.ReadSelectedLiveData(true);
            // The fast-trend call raises the event once more and fills FastTrendSmoothUnscaled
            // with the trend bytes.
            Assert.Equal(2, updates);
            Assert.Equal(Bytes("STUV"), sensor.FastTrendSmoothUnscaled);
        }

        [Fact]
        public void TrendsAndDataLogs()
        {
            Sensor sensor = Probe();
            Assert.Equal(Bytes("ABCDEF"), sensor.ReadFastTrendRawUnscaled());
            Assert.Equal(new List<double> { 167.06, 172.20, 177.34 }, sensor.ReadSensorTrendByParameterNumber(80));
            // With Mode.A the trend read gives the same three values as the default call.
            Assert.Equal(new List<double> { 167.06, 172.20, 177.34 }, sensor.ReadSensorTrendByParameterNumber(80, Mode.A));
            Assert.Equal(Bytes("GHIJ"), sensor.ReadSlowTrendSmoothUnscaled());
            Assert.Equal(Bytes("KLMN"), sensor.ResetSlowTrendSmoothUnscaled());
            // The reset call returns the buffer and also stores it in SlowTrendSmoothUnscaled.
            Assert.Equal(Bytes("KLMN"), sensor.SlowTrendSmoothUnscaled);
            Assert.Equal("12:00 7.25 52.40", sensor.ReadLogData());
            Assert.Equal(Bytes("OPQR"), sensor.ResetDataLogMultiple());
            // Likewise ResetDataLogMultiple caches what it returns in DataLogMultiple.
            Assert.Equal(Bytes("OPQR"), sensor.DataLogMultiple);
        }

        [Fact]
        public void AveragingOnAndOff()
        {
            Sensor sensor = Probe();
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.ActionAverageON());
            // IsAveraging follows the last successful action, while ReadAveragingStatus asks the
            // device; both must agree after each step.
            Assert.True(sensor.IsAveraging);
            Assert.Equal(1, sensor.ReadAveragingStatus());
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.ActionAverageOFF());
            Assert.False(sensor.IsAveraging);
            Assert.Equal(0, sensor.ReadAveragingStatus());
        }

        [Fact]
        public void ReadAllData()
        {
            Sensor sensor = Probe();
            UnscaledData unscaled = sensor.ReadAllUnscaledData();
            // One read fills several fields of the returned record; AveragingStatus is true for
            // this record and false for the moisture one below.
            Assert.Equal(new[] { 52.4, 48.1, 43.9, 21.3 }, new[] { unscaled.RawUnscaledModeF, unscaled.FilteredUnscaledModeA, unscaled.AverageUnscaledModeI, unscaled.MaterialTemperature });
            Assert.True(unscaled.AveragingStatus);
            MoistureData moisture = sensor.ReadAllMoistureData();
            Assert.Equal(new[] { 6.25, 5.85, 5.4, 23.9 }, new[] { moisture.RawMoistureModeF, moisture.FilteredMoistureModeA, moisture.AverageMoistureModeI, moisture.ResonatorTemperature });
            Assert.False(moisture.AveragingStatus);
            AutoTrackData track = sensor.ReadAllAutoTrackData();
            Assert.Equal(new[] { 52.3, 0.12, 0.11, 24 }, new[] { track.AutoTrackValueModeF, track.AutoTrackDeviationModeA, track.AutoTrackDeviationModeI, track.ElectronicsTemperature });
            Assert.True(track.AutoTrackStatus);
        }

        [Fact]
        public void FlashAndFactoryConfiguration()
        {
            Sensor sensor = Probe();
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.ActionCommitToFlash());
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.ActionBackupConfigurationToFlash());
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.ActionRestoreConfigurationToFlash());
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.PrivateStoreFactoryConfiguration("00AB5E05"));
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.PrivateRestoreFactoryConfiguration("00AB5E05"));
            // The code string must reach entries 11 and 12 of the device's private map after the
            // store and restore.
            Assert.Equal(new[] { "00AB5E05", "00AB5E05" }, new[] { fx.Bus.Sensors[Address].Private[11], fx.Bus.Sensors[Address].Private[12] });
            // Cleared first so the next assertion shows PrivateSetPassword wrote the entry.
            fx.Bus.Sensors[Address].Private[30] = "";
            sensor.PrivateSetPassword("00AB5E05", false);
            Assert.Equal("00AB5E05", fx.Bus.Sensors[Address].Private[30]);
        }

        [Fact]
        public void WrongInputs()
        {
            // A "?" reply: the sensor at 1 holds none of these parameters.
            Sensor bare = Probe(1);
            // On a "?" reply a bulk read returns null, a write HS_FAIL, a single read -99, and
            // ErrorText is set.
            Assert.Null(bare.ReadAllUnscaledData());
            Assert.Equal(HS_STATUS.HS_FAIL, bare.WriteConfigOutputType(1));
            Assert.Equal(-99, bare.ReadFrequencyAirCalibration());
            Assert.NotEqual("", bare.ErrorText);

            // A sensor that does not answer.
            Sensor silent = Probe(Silent);
            Assert.Equal(HS_STATUS.HS_FAIL, silent.ActionCommitToFlash());
            Assert.Equal(HS_STATUS.HS_FAIL, silent.ActionAverageON());
            // A failed ActionAverageON leaves IsAveraging false.
            Assert.False(silent.IsAveraging);
            Assert.Null(silent.ReadAllMoistureData());
            Assert.Equal(HS_STATUS.HS_FAIL, silent.PrivateStoreFactoryConfiguration("00AB5E05"));

            // Values the code refuses before sending, and a probe that cannot calibrate.
            Sensor sensor = Probe(Address, "HP0100 v1.00");
            List<HS_STATUS> results = new List<HS_STATUS>();
            sensor.AirWaterCalWritten += (updated, result) => results.Add(result);
            // Firmware HP0100 v1.00 cannot calibrate: the call fails and the event reports a
            // single HS_FAIL with no HS_BUSY before it.
            Assert.Equal(HS_STATUS.HS_FAIL, sensor.ActionCalibrate());
            Assert.Equal(new[] { HS_STATUS.HS_FAIL }, results);
            // A negative air frequency and output type 3 are refused, returning HS_FAIL.
            Assert.Equal(HS_STATUS.HS_FAIL, sensor.WriteFrequencyAirCalibration(-1));
            Assert.Equal(HS_STATUS.HS_FAIL, sensor.WriteConfigOutputType(3));

            // A "?" to a sensor found by the search: the one at 4 holds no offsets, output variables or calibration status.
            Sensor probe = fx.Connect(4);
            // Sets the device's entry at key -4 to "?" before the calls below.
            fx.Bus.Sensors[4].Parameters[-4] = "?";
            // The list is reused; the earlier handler belongs to a different Sensor, so only this
            // probe's events land in it.
            results.Clear();
            probe.AirWaterCalWritten += (updated, result) => results.Add(result);
            Assert.Equal(-99, probe.ReadElectronicsTemperatureOffset());
            Assert.Equal(new[] { HS_STATUS.HS_FAIL, HS_STATUS.HS_FAIL, HS_STATUS.HS_FAIL },
                new[] { probe.WriteConfigOutputVariable(3), probe.WriteConfigOutputVariable(3, Mode.A), probe.WriteConfigOutput2Variable(3, Mode.A) });
            // The "?" reply is returned as the status text, and the event reports only HS_BUSY.
            Assert.Equal("?", probe.ActionCalibrateStatus());
            Assert.Equal(new[] { HS_STATUS.HS_BUSY }, results);

            // A queued write the sensor refuses is reported as refused, and its cached value stays.
            int outputVariable = probe.ConfigOutputVariable;
            object reported = null;
            // The handler receives the finished task by reference and keeps its ReturnValue.
            probe.ThisTaskFinished += (ref SensorUpdate update) => reported = update.ReturnValue;
            probe.WriteConfigOutputVariable(3, true);
            // Setting Running starts the queue; WaitFor polls until the handler has run, and
            // Running is cleared before asserting.
            probe.Running = true;
            Assert.True(BusFixture.WaitFor(() => reported != null));
            probe.Running = false;
            Assert.Equal((HS_STATUS.HS_FAIL, outputVariable), (reported, probe.ConfigOutputVariable));
        }

        [Fact]
        public void QueuedItemsLandInTheirOwnFields()
        {
            SensorBus.Sensor device = fx.Bus.Sensors[Address];
            // Seeds the values the queued reads must fetch: "880.0" comes back as 880.0 and "-12"
            // as -1.2, the offset being kept in tenths.
            device.Parameters[11] = "880.0";
            device.Parameters[52] = "-12";
            Sensor sensor = fx.Connect(Address);
            // Averaging is switched off directly first, so the final status of 1 can only come
            // from the queued AVERAGEON, which runs after the queued AVERAGEOFF.
            Assert.Equal(HS_STATUS.HS_SUCCESS, sensor.ActionAverageOFF());
            // Read directly before the queue runs, so the later check shows that neither the
            // arm-type write nor the product-type write touched ConfigOutputType.
            int configOutputType = sensor.ReadConfigOutputType();
            sensor.ReadFrequencyAirCalibration(true);
            sensor.ReadElectronicsTemperatureOffset(true);
            sensor.WriteResonatorTemperatureOffset(-0.5, true);
            sensor.ReadFastTrendRawUnscaled(true);
            sensor.ActionAverageOFF(true);
            sensor.ReadSensorStatus(true);
            sensor.WriteUnscaledType2(2, true);
            sensor.WriteConfigOrbArmType(16, true);
            sensor.WriteMixerMask("3", true);
            sensor.PrivateSetProductType(16, true);
            sensor.ActionAverageON(true);
            sensor.WritePLLPower(2, true);
            sensor.ResetSlowTrendSmoothUnscaled(true);
            List<Parameter> finished = new List<Parameter>();
            // The handler can run on a thread other than the test's, so the list is locked both
            // here and where WaitFor reads it.
            sensor.ThisTaskFinished += (ref SensorUpdate update) => { lock (finished) finished.Add(update.SendParameter); };
            sensor.Running = true;
            // Waits for all thirteen items queued above, each reported once.
            Assert.True(BusFixture.WaitFor(() => { lock (finished) return finished.Count == 13; }));
            sensor.Running = false;

            // Each item is reported as itself, and each read lands in its field as the direct read gives it.
            Assert.Equal(new[] { Parameter.FREQUENCYAIRCAL, Parameter.ELECTEMPOFFSET, Parameter.RESTEMPOFFSET, Parameter.FASTTRENDRAWUNSCALED, Parameter.AVERAGEOFF,
                Parameter.SENSORSTATUS, Parameter.UNSCALEDTYPE2, Parameter.CONFIGORBARMTYPE, Parameter.MIXERMASK, Parameter.SETPRODUCTTYPE, Parameter.AVERAGEON,
                Parameter.PLLPOWER, Parameter.SLOWTRENDSMOOTHUNSCALED }, finished);
            Assert.Equal((880.0, -1.2), (sensor.FrequencyAirCalibration, sensor.ElectronicsTemperatureOffset));
            Assert.Equal(Bytes("ABCDEF"), sensor.FastTrendRawUnscaled);
            Assert.Equal(Bytes("KLMN"), sensor.SlowTrendSmoothUnscaled);
            // The status reply is kept as text.
            Assert.Equal("000000100000000", sensor.SensorStatus);
            // Each queued write lands in its own field: 2, 16 and 16, with ConfigOutputType still
            // its direct-read value.
            Assert.Equal(new[] { 2, 16, configOutputType, 16 }, new[] { sensor.UnscaledType2, sensor.ConfigOrbArmType, sensor.ConfigOutputType, sensor.ProductType });
            Assert.Equal("3", sensor.MixerMask);
            Assert.Equal(1, sensor.ReadAveragingStatus());
            // The offset goes out in tenths, as the direct write sends it.
            Assert.Equal("-5", device.Parameters[53]);
            Assert.Equal(-0.5, sensor.ReadResonatorTemperatureOffset());
        }

        [Fact]
        public void QueueWaitsOutABusyChannelAndNeedsNoHandler()
        {
            // The direct read caches 880.0; the queued read and address change then leave two
            // tasks.
            fx.Bus.Sensors[Address].Parameters[11] = "880.0";
            Sensor sensor = fx.Connect(Address);
            sensor.ReadFrequencyAirCalibration();
            sensor.ReadFrequencyAirCalibration(true);
            sensor.ActionUpdateAddress(9, true);
            // A read sent on another thread to the address that never answers holds the channel
            // until that call returns.
            Thread call = new Thread(() => sensor.Communications.SendMessage(Silent, 0, MessageType.Read, 50, out string _, 1000));
            call.Start();
            // Running is set only once the channel is busy, so the queue must find it taken.
            Assert.True(BusFixture.WaitFor(() => sensor.Communications.ChannelBusy));
            sensor.Running = true;

            // While the channel is busy nothing is sent, and the cached value stays.
            Thread.Sleep(300);
            // After the wait both tasks are still queued and the cached frequency has not changed.
            Assert.Equal((880.0, 2), (sensor.FrequencyAirCalibration, sensor.TaskQueue.Count));

            // Once it is free the queue runs out with no ThisTaskFinished handler, the address change with its address.
            call.Join();
            Assert.True(BusFixture.WaitFor(() => sensor.TaskQueue.Count == 0));
            sensor.Running = false;
            // The queued address change has taken effect: the Sensor now uses address 9.
            Assert.Equal((880.0, 9), (sensor.FrequencyAirCalibration, sensor.SensorAddress));
        }
    }
}
