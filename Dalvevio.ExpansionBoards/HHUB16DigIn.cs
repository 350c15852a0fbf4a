/*
 * Reads a sixteen-input digital expansion board through System.Device.Gpio. Each input, plus a
 * separate presence line, is opened with the internal pull-up and read as active-low, so a pin
 * pulled to ground reports true. The constructors store a controller and can open all seventeen
 * pins. Every property then reads the live pin state on each access, with nothing cached. Trigger
 * repeats DI0, SensorNumber and CalibrationNumber combine groups of inputs into integers, and a
 * static helper copies each public property by name into a gRPC contract object.
 */
namespace Dalvevio.ExpansionBoards
{
    using System;
    using System.Device.Gpio;
    using System.Collections;
    using System.Reflection;

    public class HHUB16DigIn
    {
        /// <summary>
        /// Pin read by IsConnected; with the pull-up it reads High unless the board grounds it.
        /// </summary>
        int presencePin = 16;
        /// <summary>
        /// GPIO pin numbers handed straight to the controller; the DI index and the pin number
        /// differ. DI0 feeds Trigger, DI1 to DI4 are the SensorNumber bits with DI1 lowest, DI8 to
        /// DI15 are the CalibrationNumber bits with DI8 lowest, and DI5 to DI7 are only exposed on
        /// their own.
        /// </summary>
        int di0 = 0; // trigger + sensor numbering
        int di1 = 1;
        int di2 = 4;
        int di3 = 5;
        int di4 = 6; // end sensor numbering
        int di5 = 31;
        int di6 = 30;
        int di7 = 36;
        int di8 = 37; // calibration numbering
        int di9 = 34;
        int di10 = 35;
        int di11 = 38;
        int di12 = 23;
        int di13 = 24;
        int di14 = 39;
        int di15 = 40; // end calibration numbering

        /// <summary>
        /// Stays null when the parameterless constructor runs on a non-Unix platform; every
        /// property reads through it.
        /// </summary>
        GpioController controller;

        /// <summary>
        /// Creates a controller on Unix but opens no pins, so the pins have to be opened on that
        /// controller before any property is read.
        /// </summary>
        public HHUB16DigIn()
        {
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                this.controller = new GpioController();
        }

        /// <summary>
        /// Picks the controller by platform: a new GpioController on Unix, otherwise null, in which
        /// case initialize has to be false because opening pins goes through the controller.
        /// </summary>
        public HHUB16DigIn(bool initialize)
            : this(initialize, Environment.OSVersion.Platform == PlatformID.Unix ? new GpioController() : null)
        {
        }

        /// <summary>Uses the given controller, so any GPIO driver can be handed in.</summary>
        public HHUB16DigIn(bool initialize, GpioController controller)
        {
            // The given controller is kept as is and used for every read; nothing in this class
            // closes its pins or disposes it.
            this.controller = controller;

            // When false, no pin is opened here, so the pins have to be opened elsewhere before
            // any property is read.
            if (initialize)
            {
                // InputPullUp holds each input High while nothing drives it, which is why every
                // getter below treats Low as true.
                this.controller.OpenPin(presencePin, PinMode.InputPullUp); // setDir Input
                this.controller.OpenPin(di0, PinMode.InputPullUp);
                this.controller.OpenPin(di1, PinMode.InputPullUp);
                this.controller.OpenPin(di2, PinMode.InputPullUp);
                this.controller.OpenPin(di3, PinMode.InputPullUp);
                this.controller.OpenPin(di4, PinMode.InputPullUp);
                this.controller.OpenPin(di5, PinMode.InputPullUp);
                this.controller.OpenPin(di6, PinMode.InputPullUp);
                this.controller.OpenPin(di7, PinMode.InputPullUp);
                this.controller.OpenPin(di8, PinMode.InputPullUp);
                this.controller.OpenPin(di9, PinMode.InputPullUp);
                this.controller.OpenPin(di10, PinMode.InputPullUp);
                this.controller.OpenPin(di11, PinMode.InputPullUp);
                this.controller.OpenPin(di12, PinMode.InputPullUp);
                this.controller.OpenPin(di13, PinMode.InputPullUp);
                this.controller.OpenPin(di14, PinMode.InputPullUp);
                this.controller.OpenPin(di15, PinMode.InputPullUp);
            }
        }

        public bool IsConnected
        {
            get
            {
                // Low means the board grounds the presence line, reported as connected; a floating
                // line reads High through the pull-up and gives false.
                PinValue pinValue = this.controller.Read(this.presencePin);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>Measuring start trigger. Reading is inverted relative to the wording in the HHub documentation</summary>
        public bool DI0
        {
            get
            {
                // Low, an input pulled to ground, maps to true; the same inversion applies to all
                // sixteen DI getters.
                PinValue pinValue = this.controller.Read(this.di0);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI1
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di1);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI2
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di2);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI3
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di3);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI4
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di4);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI5
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di5);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI6
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di6);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI7
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di7);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI8
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di8);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI9
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di9);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI10
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di10);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI11
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di11);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI12
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di12);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI13
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di13);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI14
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di14);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        public bool DI15
        {
            get
            {
                PinValue pinValue = this.controller.Read(this.di15);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>Measuring start trigger. Correctly reading is inverted relative to the wording in the HHub documentation</summary>
        public bool Trigger
        {
            get
            {
                // Reads the same pin as DI0, so Trigger gives the same answer as DI0 for the same
                // pin state.
                PinValue pinValue = this.controller.Read(this.di0);
                if (pinValue == PinValue.Low)
                    return true;
                else
                    return false;
            }
        }

        /// <summary>Returns the sensor number [low..high] = [1..16]</summary>
        public int SensorNumber
        {
            get
            {
                // Array order sets bit weight: DI1 becomes bit 0 and DI4 bit 3.
                bool[] boolArray = { this.DI1, this.DI2, this.DI3, this.DI4 }; // create bool array from GPIO states
                BitArray bitArray = new BitArray(boolArray); // create bit array
                int[] intArray = new int[1]; // create array that will be filled with sensor number
                // BitArray.CopyTo packs the bits into the int with index 0 as the least
                // significant bit, so the four bits give 0 to 15 and the higher bits stay zero.
                // Example: DI1 and DI3 true with DI2 and DI4 false gives 1 + 4 = 5.
                bitArray.CopyTo(intArray, 0); // convert to int
                // Continuing the example, 5 becomes sensor 6; with all four inputs High, nothing
                // grounded, the result is 1.
                return intArray[0] + 1; // eg: accounting for 1-16 rather than 0-15
            }
        }

        /// <summary>Returns the calibration number [low..high] = [0..255]</summary>
        public int CalibrationNumber
        {
            get
            {
                // DI8 is bit 0 and DI15 bit 7, so DI8 and DI15 true alone gives 1 + 128 = 129, and
                // all eight inputs High give 0.
                bool[] boolArray = { this.DI8, this.DI9, this.DI10, this.DI11, this.DI12, this.DI13, this.DI14, this.DI15 }; // create bool array from GPIO states
                BitArray bitArray = new BitArray(boolArray); // create bit array
                int[] intArray = new int[1]; // create array that will be filled with calibration number
                bitArray.CopyTo(intArray, 0); // convert to int
                return intArray[0];
            }
        }

        /// <summary>Returns the digInExpansionBoard in a "SensorCommunicationCore.Contracts.DigInExpansionBoard" format for GRPC</summary>
        public static SensorCommunicationCore.Contracts.DigInExpansionBoard GetSerializedHHUb16DigIn(HHUB16DigIn digInExpansionBoard)
        {
            SensorCommunicationCore.Contracts.DigInExpansionBoard convertedExpBoard = new SensorCommunicationCore.Contracts.DigInExpansionBoard();

            // The public properties are IsConnected, DI0 to DI15, Trigger, SensorNumber and
            // CalibrationNumber. Each is matched by name, so the contract type needs a settable
            // property of each name with a type the value can be assigned to.
            PropertyInfo[] props = typeof(HHUB16DigIn).GetProperties();

            foreach (var prop in props)
            {
                try
                {
                    // Each getter performs a fresh pin read, so one conversion touches the
                    // hardware many times and the copied values are not a single snapshot.
                    var value = digInExpansionBoard.GetType().GetProperty(prop.Name).GetValue(digInExpansionBoard, null);

                    convertedExpBoard.GetType().GetProperty(prop.Name).SetValue(convertedExpBoard, value, null);
                }
                catch (NullReferenceException)
                {
                    // Writes null into the same-named property when a NullReferenceException
                    // escapes the copy above.
                    convertedExpBoard.GetType().GetProperty(prop.Name).SetValue(convertedExpBoard, null, null);
                }
            }

            return convertedExpBoard;
        }
    }
}
