/*
 * Exercises the Sensor class against a bus fixture that every test in the "bus" collection shares,
 * so values one test writes stay visible to later ones. Each test asks the fixture for a Sensor at
 * an address, drives its reads and writes, and checks the results. Checks come either from a
 * second Sensor connected to the same address or from the properties a read fills in. Writes
 * return an HS_STATUS that is compared with HS_SUCCESS. The last test queues calls, switches
 * Running on and follows their completion through the ThisTaskFinished event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using HydroLinkCore;
using SensorClassCore;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A Sensor as the program builds it: an open HydroLink channel to the bus stand-in and the
    /// SensorInfo that the bus search found at the sensor's address.
    /// </summary>
    [Collection("bus")]
    public class SensorTests
    {
        /// <summary>
        /// One fixture instance serves the whole collection, so bus state written here carries over
        /// into the other tests.
        /// </summary>
        private readonly BusFixture fixture;

        /// <summary>
        /// xUnit passes in the collection's shared fixture; the constructor only stores it.
        /// </summary>
        public SensorTests(BusFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void ConnectAndIdentify()
        {
            Sensor mixer = fixture.Connect(2);
            // Comparing tuples checks ID, name, firmware and product type in one assertion, and a
            // failure reports all four together.
            Assert.Equal(("00C0FFEE", "Mixer Bay 2", "HS0102 v1.20", 64), (mixer.ID, mixer.SensorName, mixer.FirmwareVersion, mixer.ProductType));
            Assert.Equal(Sensor.SensorConfig.HM08, mixer.CustomConfigs);
            Assert.True(mixer.IsMultiMode);

            Sensor probe = fixture.Connect(4);
            // The loopback answer is the ID and the name joined by a space.
            Assert.Equal("0BADCAFE Bin Probe 4", probe.PrivateLoopback());
            Assert.Equal(("0BADCAFE", "Bin Probe 4", "HS0089 v1.03"), (probe.ID, probe.SensorName, probe.FirmwareVersion));
            Assert.Equal(Sensor.SensorConfig.HP03, probe.CustomConfigs);
            Assert.False(probe.IsMultiMode);
        }

        [Fact]
        public void CalibrationCoefficientsPerModeAndTable()
        {
            Sensor s = fixture.Connect(2);
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteCalibrationCoefficientA(1.25, 1, Sensor.Mode.Amplitude));
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteCalibrationCoefficientB(0.375, 1, Sensor.Mode.Amplitude));
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteCalibrationCoefficientC(-2.5, 1, Sensor.Mode.Amplitude));
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteCalibrationCoefficientA(0.5, 0, Sensor.Mode.Standard));
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteCalibrationSSD(2710.5));
            double[] brix = { 1.5, 0.25, 0.125, 2.0 };
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteBRIXCoefficientA(brix[0]));
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteBRIXCoefficientB(brix[1]));
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteBRIXCoefficientC(brix[2]));
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteBRIXCoefficientD(brix[3]));

            // A fresh Sensor on the same bus reads back what was written, each in its own table and mode.
            Sensor again = fixture.Connect(2);
            // The mode and table arguments here pair with the table and mode arguments of the
            // writes above, in reversed order.
            Assert.Equal(1.25, again.ReadCalibrationCoefficientA(Sensor.Mode.Amplitude, 1));
            Assert.Equal(0.375, again.ReadCalibrationCoefficientB(Sensor.Mode.Amplitude, 1));
            Assert.Equal(-2.5, again.ReadCalibrationCoefficientC(Sensor.Mode.Amplitude, 1));
            Assert.Equal(0.5, again.ReadCalibrationCoefficientA(Sensor.Mode.Standard, 0));
            // After the per-mode reads, the amplitude value lands in the A-suffixed field and the
            // standard value in the F-suffixed field.
            Assert.Equal((1.25, 0.5), (again.CalibrationCoefficientAmodeA, again.CalibrationCoefficientAmodeF));
            // The parameterless read gives a value different from every per-mode and per-table
            // write above.
            Assert.Equal(0.1, again.ReadCalibrationCoefficientA());
            Assert.Equal(2710.5, again.ReadCalibrationSSD(0));
            Assert.Equal(brix, new[] { again.ReadBRIXCoefficientA(), again.ReadBRIXCoefficientB(), again.ReadBRIXCoefficientC(), again.ReadBRIXCoefficientD() });
        }

        [Fact]
        public void CalibrationTableOutputVariableAndNameReadBack()
        {
            Sensor s = fixture.Connect(2);
            Guid calibration = Guid.NewGuid();
            // Each write goes to address 2, the same sensor whose name ConnectAndIdentify expects.
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteConfigCalibrationType(0, 2));
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteConfigCalibrationRules(0, 1));
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteCurrentCalibrationInUse(calibration));
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteConfigCalibrationName("Gravel"));
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteCalibrationRecord(2, 4, "8.0 60.0"));
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteConfigOutputVariable(9, Sensor.Mode.E));
            Assert.Equal(Sensor.HS_STATUS.HS_SUCCESS, s.WriteSensorName("Gravel Bay"));

            // A fresh search finds the new name, and its Sensor reads back each value from its table, point and mode.
            Sensor again = fixture.Connect(2);
            // The original name is restored only after the second Sensor has been built. The new
            // Sensor still reports "Gravel Bay", and later tests again find "Mixer Bay 2".
            s.WriteSensorName("Mixer Bay 2");
            Assert.Equal((2, 1, calibration.ToString(), "Gravel", "8.0 60.0"), (again.ReadConfigCalibrationType(), again.ReadConfigCalibrationRules(),
                again.ReadCurrentCalibrationInUse(), again.ReadConfigCalibrationName(), again.ReadCalibrationRecord(2, 4)));
            // ConfigOutput1VariableMode holds the mode as an int, so the enum is cast before
            // comparing.
            Assert.Equal((9, (int)Sensor.Mode.E, "Gravel Bay"), (again.ReadConfigOutputVariable(), again.ConfigOutput1VariableMode, again.SensorName));
        }

        [Fact]
        public void ReadLiveData()
        {
            Sensor s = fixture.Connect(4);
            s.ReadLiveData();
            // One ReadLiveData call fills all fifteen properties, compared here in a fixed order.
            Assert.Equal(new[] { 52.40, 48.20, 7.25, 52.35, 48.10, 7.20, 52.30, 7.18, 12.40, 0.00, 24.5, 23.9, 21.3, 12.5, 41.0 },
                new[] { s.RawUnscaled, s.RawUnscaled2, s.RawMoisture, s.FilteredUnscaled, s.FilteredUnscaled2, s.FilteredMoisture, s.AverageUnscaled,
                        s.AverageMoisture, s.BRIX, s.Strain, s.ElectronicsTemperature, s.ResonatorTemperature, s.MaterialTemperature,
                        s.MinimumTemperature, s.MaximumTemperature });

            // The per-mode reads keep each value in its own mode's field.
            Assert.Equal(7.25, s.ReadRawMoisture(Sensor.Mode.Amplitude));
            // This read must agree with the FilteredMoisture value that the bulk read already
            // stored.
            Assert.Equal(7.20, s.ReadFilteredMoisture(Sensor.Mode.Amplitude));
            Assert.Equal((7.25, 7.20), (s.RawMoistureModeA, s.FilteredMoistureModeA));
            Assert.Equal("000000100000000", s.ReadSensorStatus());
            // Changes the stored parameter on the bus directly, so the next read must fetch it
            // again rather than reuse an earlier value.
            fixture.Bus.Sensors[4].Parameters[309] = "11.5";
            // Only the minimum changes to 11.5; the maximum keeps the 41.0 from the bulk read.
            Assert.Equal((11.5, 11.5, 41.0), (s.ReadMinimumResonatorTemperature(), s.MinimumTemperature, s.MaximumTemperature));
        }

        [Fact]
        public void QueuedOperation()
        {
            Sensor s = fixture.Connect(4);
            List<Sensor.Parameter> finished = new List<Sensor.Parameter>();
            // The list is locked on both sides because the event may be raised off the test
            // thread.
            s.ThisTaskFinished += (ref Sensor.SensorUpdate update) => { lock (finished) finished.Add(update.SendParameter); };
            // Each true argument queues the call instead of performing it at once.
            s.WriteCalibrationCoefficientB(0.75, true);
            s.ReadCalibrationCoefficientA(true);
            s.ReadBRIXCoefficientA(true);
            s.ReadElectronicsTemperature(true);
            // Queue processing is switched on only after all four calls are queued.
            s.Running = true;
            // Waits until four completions have been reported, and fails if WaitFor returns false.
            Assert.True(BusFixture.WaitFor(() => { lock (finished) return finished.Count == 4; }));
            // Stops processing before the assertions, so the queue is idle while it is inspected.
            s.Running = false;

            // Completions arrive in the order the calls were queued, and each entry is the
            // parameter sent.
            Assert.Equal(new[] { Sensor.Parameter.CALIBCOEFFB, Sensor.Parameter.CALIBCOEFFA, Sensor.Parameter.BRIXCOEFFA, Sensor.Parameter.ELECTEMP }, finished);
            Assert.Empty(s.TaskQueue);
            Assert.Equal((0.75, 1.1, 1.00, 24.5), (s.CalibrationCoefficientB, s.CalibrationCoefficientA, s.BrixCoeffA, s.ElectronicsTemperature));
            // A direct read confirms that the queued write reached the sensor, not only the local
            // property.
            Assert.Equal(0.75, s.ReadCalibrationCoefficientB());
        }
    }
}
