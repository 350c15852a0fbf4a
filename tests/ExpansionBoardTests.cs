/*
 * Checks how HHUB16DigIn turns GPIO pin levels into a presence flag, sixteen digital inputs, a
 * trigger and two packed numbers. xUnit builds a new class instance for each test, so each test
 * gets a fresh driver and board with every pin High. A test sets Low only the pins it needs, by
 * pin number or through Drive by input index. Inputs() reads DI0 to DI15 in order for whole-array
 * comparisons.
 */
using System.Device.Gpio;
using Dalvevio.ExpansionBoards;
using SensorCommunicationCore.Contracts;
using Stubs.Gpio;
using Xunit;

namespace Tests
{
    // HHUB16DigIn on the stand-in GPIO driver (stubs/GpioDriver): every pin is pulled High until a
    // test drives it Low, as the board's wiring would.
    public class ExpansionBoardTests
    {
        /// <summary>
        /// The board reports itself connected once this pin reads Low.
        /// </summary>
        private const int PresencePin = 16;
        // Controller pins of DI0..DI15, as the board is wired.
        private static readonly int[] DiPins = { 0, 1, 4, 5, 6, 31, 30, 36, 37, 34, 35, 38, 23, 24, 39, 40 };

        private readonly StandInGpioDriver driver = new StandInGpioDriver();
        private readonly HHUB16DigIn board;

        public ExpansionBoardTests()
        {
            board = new HHUB16DigIn(true, new GpioController(driver));
        }

        /// <summary>
        /// Takes input indices, not pin numbers, and maps them through DiPins. It never sets a pin
        /// back High.
        /// </summary>
        private void Drive(params int[] inputs)
        {
            foreach (int di in inputs)
                driver.SetInput(DiPins[di], PinValue.Low);
        }

        private bool[] Inputs() => new[]
        {
            board.DI0, board.DI1, board.DI2, board.DI3, board.DI4, board.DI5, board.DI6, board.DI7,
            board.DI8, board.DI9, board.DI10, board.DI11, board.DI12, board.DI13, board.DI14, board.DI15,
        };

        [Fact]
        public void PresencePinPulledLowMeansBoardConnected()
        {
            Assert.False(board.IsConnected);
            driver.SetInput(PresencePin, PinValue.Low);
            Assert.True(board.IsConnected);
        }

        [Fact]
        public void EachInputAndTheTriggerReadTrueOnlyWhenItsPinIsLow()
        {
            // With every pin High, every input reads false.
            Assert.All(Inputs(), Assert.False);
            Assert.False(board.Trigger);

            for (int di = 0; di < DiPins.Length; di++)
            {
                driver.SetInput(DiPins[di], PinValue.Low);
                bool[] read = Inputs();
                for (int other = 0; other < read.Length; other++)
                    Assert.Equal(other == di, read[other]);
                // The trigger follows DI0 alone.
                Assert.Equal(di == 0, board.Trigger);
                // Sets the pin back High so the next pass has only one Low pin.
                driver.SetInput(DiPins[di], PinValue.High);
            }
        }

        [Fact]
        public void SensorAndCalibrationNumbersComeFromTheirInputs()
        {
            // With no input Low, SensorNumber is 1 and CalibrationNumber is 0, so the sensor
            // number counts from one.
            Assert.Equal(1, board.SensorNumber);
            Assert.Equal(0, board.CalibrationNumber);

            Drive(1, 3, 9, 15);
            // DI1 to DI4 are bits 0 to 3 of the sensor number: DI1 and DI3 give 0b0101 = 5, plus 1
            // = 6. DI8 to DI15 are bits 0 to 7 of the calibration number: DI9 and DI15 give 130.
            Assert.Equal(0b0101 + 1, board.SensorNumber);
            Assert.Equal(0b10000010, board.CalibrationNumber);

            Drive(1, 2, 3, 4, 8, 9, 10, 11, 12, 13, 14, 15);
            // All four sensor bits give 15 + 1 = 16, and all eight calibration bits give 255.
            Assert.Equal(16, board.SensorNumber);
            Assert.Equal(255, board.CalibrationNumber);
        }

        [Fact]
        public void SerializedBoardCarriesTheCurrentState()
        {
            driver.SetInput(PresencePin, PinValue.Low);
            Drive(0, 2, 4, 7, 8, 14);

            // The copy takes the board's state at the moment of the call.
            DigInExpansionBoard copy = HHUB16DigIn.GetSerializedHHUb16DigIn(board);

            Assert.True(copy.IsConnected);
            Assert.True(copy.Trigger);
            Assert.Equal(Inputs(), new[]
            {
                copy.DI0, copy.DI1, copy.DI2, copy.DI3, copy.DI4, copy.DI5, copy.DI6, copy.DI7,
                copy.DI8, copy.DI9, copy.DI10, copy.DI11, copy.DI12, copy.DI13, copy.DI14, copy.DI15,
            });
            Assert.Equal(new[] { true, false, true, false, true, false, false, true, true, false, false, false, false, false, true, false }, Inputs());
            // DI2 and DI4 give 0b1010 + 1 = 11, and DI8 and DI14 give 65. DI0 and DI7 are Low too,
            // but change neither number.
            Assert.Equal(0b1010 + 1, copy.SensorNumber);
            Assert.Equal(0b01000001, copy.CalibrationNumber);
        }
    }
}
