/*
 * Reads and writes sensor settings for the partial Sensor class. The settings are coefficient C
 * and an SSD calibration (both can address table slots), four BRIX coefficients, output type and
 * output variables, a second unscaled reading, orbiter arm size and ID, low and high moisture
 * outputs, input and IO2 use, and a water frequency calibration. Each setting maps to a fixed
 * parameter number. A direct read calls ReadSensorDouble, ReadSensorInt or ReadSensorString and
 * caches the result in a matching field. A direct write calls WriteToSensor and updates that field
 * only when HS_SUCCESS comes back. Most settings also have an AddToQueue overload that either adds
 * a SensorUpdate to taskqueue and returns a placeholder, or falls through to the direct method.
 * Several methods first check customconfigs, IsMultiMode or IsModeRestricted, and store or return
 * -99 when the setting does not apply.
 */
using System;
using System.Reflection;
using HydroLinkCore;

namespace SensorClassCore
{
    public partial class Sensor
    {
        /// ---- writeCalibCoeff

        public HS_STATUS WriteCalibrationCoefficientC(double Number, int TableNumber = 0,
            Mode ModeToWrite = Mode.Standard) //Number - range 0.00000 – 4.00000
        {
            // WriteToSensor receives parameter 3, the table slot, the value and the mode, and the
            // local copy is updated only on HS_SUCCESS. The field is found by reflection from
            // "calibcoeffCMode" plus the trimmed GetModeString result. Every Mode passed here
            // therefore needs an instance field with exactly that name, and renaming such a field
            // breaks the lookup at run time rather than at compile time.
            if (WriteToSensor(3, TableNumber, Number, ModeToWrite) == HS_STATUS.HS_SUCCESS)
            {
                // fail safe to update the locally stored variable
                GetType().GetField("calibcoeffCMode" + GetModeString(ModeToWrite).Trim(), BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(this, Number);
                return HS_STATUS.HS_SUCCESS;
            }

            // A failed write leaves every calibcoeffCMode field at its previous value.
            return HS_STATUS.HS_FAIL;
        }

        /// ---- calibSSD
        //Number - range 0.0 – 9999.0
        /// <summary>
        /// Read Calibration of the SSD (rhosdw).
        /// </summary>
        /// <returns>0.000 - 9999.000 in kg/m3</returns>
        public double ReadCalibrationSSD(int TableNumber = 0)
        {
            // Parameter 4 is read in Mode.Legacy at the given slot, which defaults to 0, and the
            // result is cached in calibssd before it is returned.
            calibssd = ReadSensorDouble(4, Mode.Legacy, TableNumber);
            return calibssd;
        }

        /// <summary>
        /// With AddToQueue true, the read is only queued and 0.000 is returned at once, so callers
        /// must not take that return as the sensor's value. With false, this does the direct read
        /// of slot 0.
        /// </summary>
        public double ReadCalibrationSSD(bool AddToQueue)
        {
            if (AddToQueue)
            {
                // A queued read uses HydroLink.MessageType.READ, where queued writes use
                // HydroLink.MessageType.WRITE. ReturnValue is only a placeholder here.
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0.000;
                t.SendParameter = Parameter.CALIBSSD;
                // ParamNumber 4 and Parameter.CALIBSSD must stay in step with the number the
                // direct read and write use for the same setting.
                t.ParamNumber = 4;
                taskqueue.Add(t);
            }
            else
            {
                // The int literal 0 binds to the int TableNumber overload, not back to this bool
                // overload, so this is the direct Legacy read of slot 0.
                return ReadCalibrationSSD(0);
            }
            // Placeholder return after queuing; no value has been read at this point.
            return 0.000;
        }

        /// <summary>
        /// Writes a calibrating SSD number into the table
        /// </summary>
        /// <param name="Number">The value to write</param>
        /// <returns>HL_STATUS</returns>
        public HS_STATUS WriteCalibrationSSD(double Number)
        {
            // Sends parameter 4 without a table slot. Because calibssd is set only after
            // HS_SUCCESS, on failure it still holds the last value read or written successfully.
            if (WriteToSensor(4, Number) == HS_STATUS.HS_SUCCESS)
            {
                calibssd = Number;
                return HS_STATUS.HS_SUCCESS;
            }

            return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Queued writes use the WRITE message type and carry the value to write in ReturnValue;
        /// nothing is sent to the sensor from this method when AddToQueue is true.
        /// </summary>
        public HS_STATUS WriteCalibrationSSD(double Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.WRITE;
                t.ReturnValue = Number;
                t.SendParameter = Parameter.CALIBSSD;
                t.ParamNumber = 4;
                taskqueue.Add(t);
            }
            else
            {
                // Overload resolution prefers WriteCalibrationSSD(double), which needs no default
                // argument, over the (double, int TableNumber = 0) overload, so this call writes
                // without a table slot.
                return WriteCalibrationSSD(Number);
            }
            // HS_SUCCESS here reports only that the update was added to taskqueue, not that the
            // sensor accepted it.
            return HS_STATUS.HS_SUCCESS;
        }

        /// <summary>
        /// Writes a calibrating SSD number into a particular slot in the table
        /// </summary>
        /// <param name="Number">The value to write</param>
        /// <param name="TableNumber">The slot in which to write the value to</param>
        /// <returns>HL_STATUS</returns>
        public HS_STATUS WriteCalibrationSSD(double Number, int TableNumber = 0)
        {
            // This overload writes parameter 4 at the given table slot, like the single-argument
            // overload. Both set calibssd when the write succeeds.
            if (WriteToSensor(4, TableNumber, Number) == HS_STATUS.HS_SUCCESS)
            {
                // fail safe for updating the local version of the variable
                GetType().GetField("calibssd", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(this, Number);
                return HS_STATUS.HS_SUCCESS;
            }

            // On failure calibssd keeps its earlier value.
            return HS_STATUS.HS_FAIL;
        }

        /// ---- BRIXCOEFFA
        //Number - range 0.00000 – 9.99999

        public double ReadBRIXCoefficientA()
        {
            // Coefficients A to D use the consecutive parameters 25 to 28. Each read overwrites
            // its cached brixcoeff field with whatever ReadSensorDouble returns.
            brixcoeffA = ReadSensorDouble(25);
            return brixcoeffA;
        }

        public double ReadBRIXCoefficientA(bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0.000;
                t.SendParameter = Parameter.BRIXCOEFFA;
                t.ParamNumber = 25;
                taskqueue.Add(t);
            }
            else
            {
                // Direct path taken when AddToQueue is false; the queued path above returns 0.000
                // instead of a reading.
                return ReadBRIXCoefficientA();
            }
            return 0.000;
        }

        public HS_STATUS WriteBRIXCoefficientA(double Number)
        {
            // No range check is made here. The value goes straight to WriteToSensor, and
            // brixcoeffA changes only on HS_SUCCESS.
            if (WriteToSensor(25, Number) == HS_STATUS.HS_SUCCESS)
            {
                brixcoeffA = Number;
                return HS_STATUS.HS_SUCCESS;
            }

            return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS WriteBRIXCoefficientA(double Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.WRITE;
                t.ReturnValue = Number;
                t.SendParameter = Parameter.BRIXCOEFFA;
                t.ParamNumber = 25;
                // This queued parameter number must match the 25 used by ReadBRIXCoefficientA and
                // WriteBRIXCoefficientA.
                taskqueue.Add(t);
            }
            else
            {
                return WriteBRIXCoefficientA(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }

        /// ---- BRIXCOEFFB
        //Number - range 0.00000 – 9.99999
        public double ReadBRIXCoefficientB()
        {
            // Parameter 26, read as a double and cached in brixcoeffB.
            brixcoeffB = ReadSensorDouble(26);
            return brixcoeffB;
        }

        public double ReadBRIXCoefficientB(bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0.000;
                t.SendParameter = Parameter.BRIXCOEFFB;
                t.ParamNumber = 26;
                taskqueue.Add(t);
            }
            else
            {
                return ReadBRIXCoefficientB();
            }
            return 0.000;
        }

        public HS_STATUS WriteBRIXCoefficientB(double Number)
        {
            // brixcoeffB is updated only when WriteToSensor reports HS_SUCCESS; any other status
            // leaves it unchanged.
            if (WriteToSensor(26, Number) == HS_STATUS.HS_SUCCESS)
            {
                brixcoeffB = Number;
                return HS_STATUS.HS_SUCCESS;
            }

            return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS WriteBRIXCoefficientB(double Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.WRITE;
                t.ReturnValue = Number;
                t.SendParameter = Parameter.BRIXCOEFFB;
                t.ParamNumber = 26;
                taskqueue.Add(t);
            }
            else
            {
                return WriteBRIXCoefficientB(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }

        /// ---- BRIXCOEFFC
        //Number - range 0.00000 – 9.99999
        public double ReadBRIXCoefficientC()
        {
            // Parameter 27, read as a double and cached in brixcoeffC.
            brixcoeffC = ReadSensorDouble(27);
            return brixcoeffC;
        }

        public double ReadBRIXCoefficientC(bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0.000;
                t.SendParameter = Parameter.BRIXCOEFFC;
                t.ParamNumber = 27;
                taskqueue.Add(t);
            }
            else
            {
                return ReadBRIXCoefficientC();
            }
            return 0.000;
        }

        public HS_STATUS WriteBRIXCoefficientC(double Number)
        {
            // As with A and B, the cached brixcoeffC follows the sensor only after a successful
            // write.
            if (WriteToSensor(27, Number) == HS_STATUS.HS_SUCCESS)
            {
                brixcoeffC = Number;
                return HS_STATUS.HS_SUCCESS;
            }

            return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS WriteBRIXCoefficientC(double Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.WRITE;
                t.ReturnValue = Number;
                t.SendParameter = Parameter.BRIXCOEFFC;
                t.ParamNumber = 27;
                taskqueue.Add(t);
            }
            else
            {
                return WriteBRIXCoefficientC(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }

        /// ---- BRIXCOEFFD
        //Number - range 0.00000 – 9.99999
        public double ReadBRIXCoefficientD()
        {
            // Parameter 28 is the last of the four coefficients; the result is cached in
            // brixcoeffD.
            brixcoeffD = ReadSensorDouble(28);
            return brixcoeffD;
        }

        public double ReadBRIXCoefficientD(bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0.000;
                t.SendParameter = Parameter.BRIXCOEFFD;
                t.ParamNumber = 28;
                taskqueue.Add(t);
            }
            else
            {
                return ReadBRIXCoefficientD();
            }
            return 0.000;
        }

        public HS_STATUS WriteBRIXCoefficientD(double Number)
        {
            // brixcoeffD is set only after HS_SUCCESS, so a failed write leaves the previous
            // cached value in place.
            if (WriteToSensor(28, Number) == HS_STATUS.HS_SUCCESS)
            {
                brixcoeffD = Number;
                return HS_STATUS.HS_SUCCESS;
            }

            return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS WriteBRIXCoefficientD(double Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.WRITE;
                t.ReturnValue = Number;
                t.SendParameter = Parameter.BRIXCOEFFD;
                t.ParamNumber = 28;
                taskqueue.Add(t);
            }
            else
            {
                return WriteBRIXCoefficientD(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }

        /// --- configoutputtype

        /// <summary>
        /// Read the sensor's configure output type/
        /// </summary>
        /// <returns>
        /// 0 == Normal Output\n
        /// 1 == Lab values\n
        /// 2 == Two outputs configured</returns>
        public int ReadConfigOutputType()
        {
            // Parameter 5 is read as an integer and cached in configoutputtype as returned, with
            // no check against the 0 to 2 codes.
            configoutputtype = ReadSensorInt(5);
            return configoutputtype;
        }

        /// <summary>
        /// Read the sensor's configure output type/
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns>
        /// 0 == Normal Output\n
        /// 1 == Lab values\n
        /// 2 == Two outputs configured, and set the local variable inside the sensor object to be reloaded when you call this function.</returns>
        public int ReadConfigOutputType(bool AddToQueue)
        {
            // The queued path returns 0, which is also a valid output type, so the return value
            // alone cannot tell a queued call from a direct read of 0.
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0;
                t.SendParameter = Parameter.CONFIGOUTPUTTYPE;
                t.ParamNumber = 5;
                taskqueue.Add(t);
            }
            else
            {
                return ReadConfigOutputType();
            }
            return 0;
        }
        /// <summary>
        /// Write the sensor's configure output type.
        /// </summary>
        /// <param name="Number">
        /// 0 == Normal Output\n
        /// 1 == Lab values\n
        /// 2 == Two outputs configured</param>
        /// <returns>HL_STATUS</returns>
        public HS_STATUS WriteConfigOutputType(int Number)
        {
            // Only 0, 1 and 2 are accepted; for example, Number 3 or -1 returns HS_FAIL without
            // calling WriteToSensor.
            if (Number >= 0 && Number < 3)
            {
                if (WriteToSensor(5, Number) == HS_STATUS.HS_SUCCESS)
                {
                    configoutputtype = Number;
                    return HS_STATUS.HS_SUCCESS;
                }

                return HS_STATUS.HS_FAIL;
            }
            else return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// The same 0 to 2 check runs before queuing, so an invalid value is never added to
        /// taskqueue and HS_FAIL is returned instead.
        /// </summary>
        public HS_STATUS WriteConfigOutputType(int Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                if (Number >= 0 && Number < 3)
                {
                    SensorUpdate t = new SensorUpdate();
                    t.MessageTyperequired = HydroLink.MessageType.WRITE;
                    t.ReturnValue = Number;
                    t.SendParameter = Parameter.CONFIGOUTPUTTYPE;
                    t.ParamNumber = 5;
                    taskqueue.Add(t);
                }
                else { return HS_STATUS.HS_FAIL; }
            }
            else
            {
                return WriteConfigOutputType(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }

        /// --- unscaledtype2
        public int ReadUnscaledType2()
        {
            // Parameter 47 is read only for the listed custom configs, or when the sensor is
            // multi-mode or mode-restricted. Any other sensor gets -99 stored in unscaledtype2,
            // with no sensor traffic.
            if ((customconfigs == SensorConfig.HPORBPOST214 || customconfigs == SensorConfig.HPORB2 || customconfigs == SensorConfig.HT02 || customconfigs == SensorConfig.HL01
    || customconfigs == SensorConfig.HM07 || customconfigs == SensorConfig.HP03 || customconfigs == SensorConfig.HPSE2) || IsModeRestricted || IsMultiMode)
            { // touch sensors
                unscaledtype2 = ReadSensorInt(47);
            }
            else
            {
                unscaledtype2 = -99;
            }
            return unscaledtype2;
        }
        /// <summary>
        /// Queues a READ of parameter 47 and returns 0. The config and mode check in
        /// ReadUnscaledType2() runs only on the direct path, reached when AddToQueue is false.
        /// </summary>
        public int ReadUnscaledType2(bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0;
                t.SendParameter = Parameter.UNSCALEDTYPE2;
                t.ParamNumber = 47;
                taskqueue.Add(t);
            }
            else
            {
                return ReadUnscaledType2();
            }
            return 0;
        }

        public HS_STATUS WriteUnscaledType2(int Number)//Number - Unscaled Reading #2
        {
            // Writes are allowed for the same configs and modes as the read. Accepted
            // values are 0 to 4. Anything else returns HS_FAIL without contacting the sensor.
            if ((customconfigs == SensorConfig.HPORBPOST214 || customconfigs == SensorConfig.HPORB2 || customconfigs == SensorConfig.HT02 || customconfigs == SensorConfig.HL01
         || customconfigs == SensorConfig.HM07 || customconfigs == SensorConfig.HP03 || customconfigs == SensorConfig.HPSE2) || IsModeRestricted || IsMultiMode)
            {
                if (Number >= 0 && Number < 5)
                {
                    // A failed write returns HS_FAIL and leaves unscaledtype2 unchanged.
                    if (WriteToSensor(47, Number) == HS_STATUS.HS_SUCCESS)
                    {
                        unscaledtype2 = Number;
                        return HS_STATUS.HS_SUCCESS;
                    }
                    else
                    {
                        return HS_STATUS.HS_FAIL;
                    }
                }
            }
            // Reached when the config and mode check fails or Number is outside 0 to 4.
            return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS WriteUnscaledType2(int Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                // Only the 0 to 4 range is checked before the update is queued.
                if (Number >= 0 && Number < 5)
                {
                    SensorUpdate t = new SensorUpdate();
                    t.MessageTyperequired = HydroLink.MessageType.WRITE;
                    t.ReturnValue = Number;
                    t.SendParameter = Parameter.UNSCALEDTYPE2;
                    t.ParamNumber = 47;
                    taskqueue.Add(t);
                }
                else { return HS_STATUS.HS_FAIL; }
            }
            else
            {
                return WriteUnscaledType2(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }

        /// --- CONFIGORBARMTYPE
        //0 - Small Full Size/1 - Small Short Size/16 - Large Full Size/32 - XL Full Size

        public int ReadConfigOrbArmType()
        {
            // Arm type, parameter 79, is read only for HPORBPOST214, HPORB2 and HPORB3; every
            // other config stores -99 in configorbarmtype.
            if ((customconfigs == SensorConfig.HPORBPOST214 || customconfigs == SensorConfig.HPORB2) || (customconfigs == SensorConfig.HPORB3))
            { //ORB
                configorbarmtype = ReadSensorInt(79);
            }
            else
            {
                configorbarmtype = -99;
            }
            return configorbarmtype;
        }

        public string ReadOrbiterArmID()
        {
            // Parameter 308 is read as a string, and only for HPORB3. Other configs store and
            // return the string "-99", the text form of the numeric -99 used by the integer reads.
            if (customconfigs == SensorConfig.HPORB3)
            {
                orbiterArmID = ReadSensorString(308);
                return orbiterArmID;
            }
            else //Not applicable for any other sensor
            {
                orbiterArmID = "-99";
                return "-99";
            }
        }

        /// <summary>
        /// The queued path returns 0, which is also an accepted arm value, so the return does not
        /// show whether a read took place.
        /// </summary>
        public int ReadConfigOrbArmType(bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0;
                t.SendParameter = Parameter.CONFIGORBARMTYPE;
                t.ParamNumber = 79;
                taskqueue.Add(t);
            }
            else
            {
                return ReadConfigOrbArmType();
            }
            return 0;
        }
        public HS_STATUS WriteConfigOrbArmType(int Number)
        {
            // Writes need one of the three orbiter configs, the same set ReadConfigOrbArmType
            // reads for.
            if (customconfigs == SensorConfig.HPORBPOST214 || customconfigs == SensorConfig.HPORB2 || customconfigs == SensorConfig.HPORB3)
            { //ORB
                // Only 0, 16, 32, 33, 34 and 35 reach WriteToSensor. Any other value, such as 1 or
                // 17, matches no case, leaves the switch and returns HS_FAIL below.
                switch (Number)
                {
                    case 0: //	ARMSIZE_FULL_SMALL					0		Small & Full Size
                    case 16: //	ARMSIZE_FULL_LARGE					16		Large & Full Size
                    case 32: //	ARMSIZE_FULL_EXTRALARGE				32		Extra Large & Full Size
                    case 33: //	ARMSIZE_LEAF_SMALL					33		Small & Leaf Length
                    case 34: //	ARMSIZE_LEAF_SMALLANGLE				34		Small Angle Cut & Leaf Length
                    case 35: //	ARMSIZE_LEAF_EXTRASMALLANGLE		35		Extra Small Angle Cut & Leaf Length
                        if (WriteToSensor(79, Number) == HS_STATUS.HS_SUCCESS)
                        {
                            configorbarmtype = Number;
                            return HS_STATUS.HS_SUCCESS;
                        }

                        return HS_STATUS.HS_FAIL;
                }
            }
            // Reached for a config outside the three orbiter configs, or for an arm value not
            // listed in the switch.
            return HS_STATUS.HS_FAIL;
        }
        public HS_STATUS WriteConfigOrbArmType(int Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                // The queued path checks the arm value against the same six cases but not
                // customconfigs; that check happens only in the direct overload.
                switch (Number)
                {
                    case 0: //	ARMSIZE_FULL_SMALL					0		Small & Full Size
                    case 16: //	ARMSIZE_FULL_LARGE					16		Large & Full Size
                    case 32: //	ARMSIZE_FULL_EXTRALARGE				32		Extra Large & Full Size
                    case 33: //	ARMSIZE_LEAF_SMALL					33		Small & Leaf Length
                    case 34: //	ARMSIZE_LEAF_SMALLANGLE				34		Small Angle Cut & Leaf Length
                    case 35: //	ARMSIZE_LEAF_EXTRASMALLANGLE		35		Extra Small Angle Cut & Leaf Length
                        SensorUpdate t = new SensorUpdate();
                        t.MessageTyperequired = HydroLink.MessageType.WRITE;
                        t.ReturnValue = Number;
                        t.SendParameter = Parameter.CONFIGORBARMTYPE;
                        t.ParamNumber = 79;
                        taskqueue.Add(t);
                        // break leaves the switch and reaches the HS_SUCCESS return, which reports
                        // only that the update was queued.
                        break;
                    default:
                        // Any unlisted value is rejected here and never added to taskqueue.
                        return HS_STATUS.HS_FAIL;
                }
            }
            else
            {
                return WriteConfigOrbArmType(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }
        /// --- configOutputVariable
        /// <summary>
        /// read the configure output variable. (range 0-14) </summary>
        /// <returns>Returns the configure output variable. if not conf
        /// configure output variable
        /// 0 = Scaled Readinf
        /// 1 = Avgerage
        /// 2 = TimeDomain Reflectometry Period
        /// 3 = Temperatures
        /// 4 = MV
        /// 5 = DC Bias
        /// 6 = FaIL
        /// 7 = Fail</returns>
        public int ReadConfigOutputVariable()
        {


            // Multi-mode and mode-restricted sensors answer parameter 6 as a string that may carry
            // a mode after a space, so that reply is parsed here. Other sensors return a plain
            // integer through ReadSensorInt.
            if (IsMultiMode || IsModeRestricted)
            {
                string reply = ReadSensorString(6);
                // Example: "3 Standard" sets outputvariable to 3 and configOutput1VariableMode to
                // (int)Mode.Standard. "5", with no space, sets outputvariable to 5 and the mode to
                // -1.
                if (reply.Contains(" "))
                {
                    string[] significantdata = reply.Split(' ');
                    // Convert.ToInt32 throws FormatException if the first token is not an integer,
                    // for example an empty token when the reply starts with a space.
                    outputvariable = Convert.ToInt32(significantdata[0]);

                    // Split(' ') keeps empty tokens. So "3 " gives {"3", ""} and "3  Standard"
                    // gives {"3", "", "Standard"}, and in both cases the second token is empty, so
                    // the mode becomes -1.
                    if (significantdata.Length > 1 && !string.IsNullOrEmpty(significantdata[1]))
                    {
                        // Enum.Parse with this overload accepts a Mode member name or a numeric
                        // string, matches case-sensitively, and throws ArgumentException for an
                        // unknown name.
                        configOutput1VariableMode = (int)Enum.Parse(typeof(Mode), significantdata[1]);
                    }
                    else
                    {
                        configOutput1VariableMode = -1;
                    }
                }
                else
                {
                    outputvariable = Convert.ToInt32(reply);
                    configOutput1VariableMode = -1;
                }
            }
            else
            {
                // This branch does not touch configOutput1VariableMode, so it keeps whatever value
                // it had before.
                outputvariable = ReadSensorInt(6);
            }
            return outputvariable;
        }
        public int ReadConfigOutputVariable(bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0;
                t.SendParameter = Parameter.CONFIGOUTPUTVARIABLE;
                t.ParamNumber = 6;
                taskqueue.Add(t);
            }
            else
            {
                return ReadConfigOutputVariable();
            }
            return 0;
        }
        /// <summary>
        /// Write to the configure output variable. (range 0-14)
        /// </summary>
        /// <param name="Number">
        /// Returns the configure output variable. if not configure output variable</param>
        /// <returns>HL_STATUS</returns>
        public HS_STATUS WriteConfigOutputVariable(int Number)
        {
            // Values 0 to 14 are accepted. 15 or a negative number returns HS_FAIL without
            // contacting the sensor, and outputvariable changes only after a successful write.
            if (Number >= 0 && Number < 15)
            {
                if (WriteToSensor(6, Number) == HS_STATUS.HS_SUCCESS)
                    outputvariable = Number;
                else { return HS_STATUS.HS_FAIL; }
                return HS_STATUS.HS_SUCCESS;
            }

            return HS_STATUS.HS_FAIL;
        }
        public HS_STATUS WriteConfigOutputVariable(int Number, Mode MeasurementMode)
        {
            // set the mode if one is given
            // otherwise call the other method
            if (Number >= 0 && Number < 15)
            {
                // The literal 0 converts implicitly to Mode, so this compares the mode's
                // underlying value. A negative value falls back to the overload without a mode,
                // which leaves configOutput1VariableMode unchanged.
                if (MeasurementMode >= 0)
                {
                    if (WriteToSensor(6, Number, MeasurementMode) == HS_STATUS.HS_SUCCESS)
                    {
                        outputvariable = Number;
                        // The mode is stored as its int value, the same form
                        // ReadConfigOutputVariable stores after parsing a reply.
                        configOutput1VariableMode = (int)MeasurementMode;
                    }
                    else { return HS_STATUS.HS_FAIL; }
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                {
                    // The mode-less write still updates outputvariable on success but sends no
                    // mode.
                    return WriteConfigOutputVariable(Number);
                }
            }

            return HS_STATUS.HS_FAIL;
        }
        public HS_STATUS WriteConfigOutputVariable(int Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                // Queued writes check only the 0 to 14 range and carry no mode.
                if (Number >= 0 && Number < 15)
                {
                    SensorUpdate t = new SensorUpdate();
                    t.MessageTyperequired = HydroLink.MessageType.WRITE;
                    t.ReturnValue = Number;
                    t.SendParameter = Parameter.CONFIGOUTPUTVARIABLE;
                    t.ParamNumber = 6;
                    taskqueue.Add(t);
                }
                else { return HS_STATUS.HS_FAIL; } //Errors
            }
            else
            {
                return WriteConfigOutputVariable(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }
        public int ReadConfigOutput2Variable()
        {
            if ((customconfigs != SensorConfig.HPORBPOST214 && customconfigs != SensorConfig.HPORB2 && customconfigs != SensorConfig.HT02 && customconfigs != SensorConfig.HL01 && customconfigs != SensorConfig.HM07 && customconfigs != SensorConfig.HP03 && customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15 && customconfigs != SensorConfig.HM06 && customconfigs != SensorConfig.HP02V2) || (customconfigs != SensorConfig.HPSE2))
            {
                if (IsMultiMode || IsModeRestricted)
                {
                    // Same parsing as ReadConfigOutputVariable, but for parameter 29, storing into
                    // output2variable and configOutput2VariableMode. The same FormatException and
                    // ArgumentException cases apply to malformed replies.
                    string reply = ReadSensorString(29);
                    if (reply.Contains(" "))
                    {
                        string[] significantdata = reply.Split(' ');
                        output2variable = Convert.ToInt32(significantdata[0]);

                        if (significantdata.Length > 1 && !string.IsNullOrEmpty(significantdata[1]))
                        {
                            configOutput2VariableMode = (int)Enum.Parse(typeof(Mode), significantdata[1]);
                        }
                        else
                        {
                            configOutput2VariableMode = -1;
                        }
                    }
                    else
                    {
                        output2variable = Convert.ToInt32(reply);
                        configOutput2VariableMode = -1;
                    }
                }
                else
                {
                    // Sensors that are neither multi-mode nor mode-restricted read a plain integer
                    // and leave configOutput2VariableMode unchanged.
                    output2variable = ReadSensorInt(29);
                }
                return output2variable;
            }
            else
            {
                return -99; //Not applicable
            }
        }
        public int ReadConfigOutput2Variable(bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0;
                t.SendParameter = Parameter.CONFIGOUTPUTVARIABLE2;
                t.ParamNumber = 29;
                taskqueue.Add(t);
            }
            else
            {
                return ReadConfigOutput2Variable();
            }
            return 0;
        }
        /// <summary>
        /// 0, 1, 2, ..., 9, 34, 35
        /// </summary>
        /// <param name="Number">(range 0-14)</param>
        /// <returns></returns>
        public HS_STATUS WriteConfigOutput2Variable(int Number)
        {
            if (Number >= 0 && Number < 15)
            {
                // Values 0 to 9 pass for every config; 10 to 14 pass only when customconfigs is
                // HM07, HT02, HPORB2, HL01 or HP03. For example, Number 12 with HPSE2 skips the
                // write and returns HS_FAIL below.
                if (!((Number >= 10) && (customconfigs != SensorConfig.HM07 && customconfigs != SensorConfig.HT02 && customconfigs != SensorConfig.HPORB2 && customconfigs != SensorConfig.HL01 && customconfigs != SensorConfig.HP03)))
                { //Number below 10
                    if (WriteToSensor(29, Number) == HS_STATUS.HS_SUCCESS)
                    {
                        output2variable = Number;
                        return HS_STATUS.HS_SUCCESS;
                    }
                    else
                    {
                        return HS_STATUS.HS_FAIL;
                    }
                }
            }
            // Reached for a value outside 0 to 14, or for 10 to 14 on a config not in the list
            // above; output2variable is unchanged.
            return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// 0, 1, 2, ..., 9, 34, 35
        /// </summary>
        /// <param name="Number">(range 0-14)</param>
        /// <param name="MeasurementMode"></param>
        /// <returns></returns>
        public HS_STATUS WriteConfigOutput2Variable(int Number, Mode MeasurementMode)
        {
            // set the mode if one is given
            // otherwise call the other method
            if (Number >= 0 && Number < 15)
            {
                // Any mode other than Mode.Legacy is sent with the value and stored in
                // configOutput2VariableMode. Mode.Legacy falls back to the overload without a
                // mode, which also applies the 10 to 14 config rule that this moded path does not
                // check.
                if (MeasurementMode != Mode.Legacy)
                {
                    if (WriteToSensor(29, Number, MeasurementMode) == HS_STATUS.HS_SUCCESS)
                    {
                        output2variable = Number;
                        configOutput2VariableMode = (int)MeasurementMode;
                    }
                    else { return HS_STATUS.HS_FAIL; }
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                {
                    return WriteConfigOutput2Variable(Number);
                }
            }
            return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// 0, 1, 2, ..., 9, 34, 35
        /// </summary>
        /// <param name="Number">
        /// (range 0-14)</param>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public HS_STATUS WriteConfigOutput2Variable(int Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                // Only the 0 to 14 range is checked before queuing; the config rule for 10 to 14
                // applies on the direct path.
                if (Number >= 0 && Number < 15)
                {
                    SensorUpdate t = new SensorUpdate();
                    t.MessageTyperequired = HydroLink.MessageType.WRITE;
                    t.ReturnValue = Number;
                    t.SendParameter = Parameter.CONFIGOUTPUTVARIABLE2;
                    t.ParamNumber = 29;
                    taskqueue.Add(t);
                }
                else { return HS_STATUS.HS_FAIL; }
            }
            else
            {
                return WriteConfigOutput2Variable(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }
        /// --- outputlowmoisture

        public double ReadOutputLowMoisture()
        {//EC-5: 0.0 EC-TM: 0.0 5TE: -35.0 CTDL/CS655: -5.0 EC5Stem: 0.0
            // Parameter 7, read as a double and cached in outputlowmoisture.
            outputlowmoisture = ReadSensorDouble(7);
            return outputlowmoisture;
        }

        public double ReadOutputLowMoisture(bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0.000;
                t.SendParameter = Parameter.OUTPUTLOWMOISTURE;
                t.ParamNumber = 7;
                taskqueue.Add(t);
            }
            else
            {
                return ReadOutputLowMoisture();
            }
            return 0.000;
        }

        public HS_STATUS WriteOutputLowMoisture(double Number)//Number
        {
            // No bounds check is made; outputlowmoisture follows the sensor only after a
            // successful write.
            if (WriteToSensor(7, Number) == HS_STATUS.HS_SUCCESS)
            {
                outputlowmoisture = Number;
                return HS_STATUS.HS_SUCCESS;
            }

            return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS WriteOutputLowMoisture(double Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.WRITE;
                t.ReturnValue = Number;
                t.SendParameter = Parameter.OUTPUTLOWMOISTURE;
                t.ParamNumber = 7;
                taskqueue.Add(t);
            }
            else
            {
                return WriteOutputLowMoisture(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }


        /// --- outputhighmoisture

        public double ReadOutputHighMoisture()
        {//EC-5: 50.0 EC-TM: 100.0 5TE: 85.0 CTDL/CS655: 55.0 EC5Stem 50.0
            // Parameter 8, read as a double and cached in outputhighmoisture.
            outputhighmoisture = ReadSensorDouble(8);
            return outputhighmoisture;
        }

        public double ReadOutputHighMoisture(bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0.000;
                t.SendParameter = Parameter.OUTPUTHIGHMOISTURE;
                t.ParamNumber = 8;
                taskqueue.Add(t);
            }
            else
            {
                return ReadOutputHighMoisture();
            }
            return 0.000;
        }

        public HS_STATUS WriteOutputHighMoisture(double Number)//Number
        {
            // As with the low value, no bounds check is made, and outputhighmoisture changes only
            // on HS_SUCCESS.
            if (WriteToSensor(8, Number) == HS_STATUS.HS_SUCCESS)
            {
                outputhighmoisture = Number;
                return HS_STATUS.HS_SUCCESS;
            }

            return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS WriteOutputHighMoisture(double Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.WRITE;
                t.ReturnValue = Number;
                t.SendParameter = Parameter.OUTPUTHIGHMOISTURE;
                t.ParamNumber = 8;
                taskqueue.Add(t);
            }
            else
            {
                return WriteOutputHighMoisture(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }
        /// --- inputuse
        /// <summary>
        /// Get the sensor type
        /// </summary>
        /// <returns> 0
        /// Get the sensor type
        /// 0 : Unknown
        /// 1 : Measures soil moisture, temperature and bulk soil electrical conductivity
        /// 2 : Measures soil moisture, temperature and bulk soil electrical conductivity
        /// 3 : Electrical conductivity/temperature probe for measuring EC in bulk media, air and liquid</returns>
        public int ReadInputUse()
        {
            // Parameter 9, read as an integer and cached in inputuse as returned.
            inputuse = ReadSensorInt(9);
            return inputuse;
        }
        public int ReadInputUse(bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0;
                t.SendParameter = Parameter.INPUTUSE;
                t.ParamNumber = 9;
                taskqueue.Add(t);
            }
            else
            {
                return ReadInputUse();
            }
            return 0;
        }



        public HS_STATUS WriteInputUse(int Number)//Number
        {

            // Accepts 0 to 5; for example, 6 or -1 returns HS_FAIL with no write, and inputuse is
            // unchanged.
            if (Number >= 0 && Number < 6)
            {
                if (WriteToSensor(9, Number) == HS_STATUS.HS_SUCCESS)
                {
                    inputuse = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                { return HS_STATUS.HS_FAIL; }
            }
            else return HS_STATUS.HS_FAIL; ;
        }
        public HS_STATUS WriteInputUse(int Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                // Only values 0 to 5 are added to taskqueue.
                if (Number >= 0 && Number < 6)
                {
                    SensorUpdate t = new SensorUpdate();
                    t.MessageTyperequired = HydroLink.MessageType.WRITE;
                    t.ReturnValue = Number;
                    t.SendParameter = Parameter.INPUTUSE;
                    t.ParamNumber = 9;
                    taskqueue.Add(t);
                }
            }
            else
            {
                return WriteInputUse(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }

        /// --- io2use

        public int ReadIO2Use()
        {
            // HP02V1 and both HM05V1 configs skip the read and store -99.
            if (customconfigs != SensorConfig.HP02V1 && customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15)
            {
                // Parameter 24, read as an integer and cached in io2use.
                io2use = ReadSensorInt(24);
            }
            else
            {
                io2use = -99;
            }
            return io2use;
        }
        public int ReadIO2Use(bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0;
                t.SendParameter = Parameter.IO2USE;
                t.ParamNumber = 24;
                taskqueue.Add(t);
            }
            else
            {
                return ReadIO2Use();
            }
            return 0;
        }

        public HS_STATUS WriteIO2Use(int Number)//Number - range 0-9
        {
            // Applies the same config exclusion as ReadIO2Use, then a 0 to 9 range check, before
            // any write is attempted.
            if (customconfigs != SensorConfig.HP02V1 && customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15)
            {
                if (Number >= 0 && Number < 10)
                {
                    if (WriteToSensor(24, Number) == HS_STATUS.HS_SUCCESS)
                    {
                        io2use = Number;
                        return HS_STATUS.HS_SUCCESS;
                    }
                }
            }
            // Reached for an excluded config, a value outside 0 to 9, or a failed WriteToSensor;
            // io2use is unchanged in each case.
            return HS_STATUS.HS_FAIL;
        }
        public HS_STATUS WriteIO2Use(int Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                // Only values 0 to 9 are queued; the config exclusion applies on the direct path
                // only.
                if (Number >= 0 && Number < 10)
                {
                    SensorUpdate t = new SensorUpdate();
                    t.MessageTyperequired = HydroLink.MessageType.WRITE;
                    t.ReturnValue = Number;
                    t.SendParameter = Parameter.IO2USE;
                    t.ParamNumber = 24;
                    taskqueue.Add(t);
                }
            }
            else
            {
                return WriteIO2Use(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }
        /// --- frequencywatercal
        public double ReadFrequencyWaterCalibration()
        {
            // Parameter 10, read as a double and cached in frequencywatercal.
            frequencywatercal = ReadSensorDouble(10);
            return frequencywatercal;
        }

        public double ReadFrequencyWaterCalibration(bool AddToQueue)
        {
            if (AddToQueue)
            {
                SensorUpdate t = new SensorUpdate();
                t.MessageTyperequired = HydroLink.MessageType.READ;
                t.ReturnValue = 0d;
                t.SendParameter = Parameter.FREQUENCYWATERCAL;
                t.ParamNumber = 10;
                taskqueue.Add(t);
            }
            else
            {
                return ReadFrequencyWaterCalibration();
            }
            return 0;
        }

        public HS_STATUS WriteFrequencyWaterCalibration(double Number)//Number - range 50.00 – 10000.00
        {
            // Only positivity is checked. 20.0 is sent, while 0, -5 or NaN (every comparison with
            // NaN is false) returns HS_FAIL without a write.
            if (Number > 0)
            {
                if (WriteToSensor(10, Number) == HS_STATUS.HS_SUCCESS)
                {
                    frequencywatercal = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                { return HS_STATUS.HS_FAIL; }
            }
            else return HS_STATUS.HS_FAIL; ;
        }

        public HS_STATUS WriteFrequencyWaterCalibration(double Number, bool AddToQueue)
        {
            if (AddToQueue)
            {
                // The same Number > 0 test decides whether the update is added to taskqueue.
                if (Number > 0)
                {
                    SensorUpdate t = new SensorUpdate();
                    t.MessageTyperequired = HydroLink.MessageType.WRITE;
                    t.ReturnValue = Number;
                    t.SendParameter = Parameter.FREQUENCYWATERCAL;
                    t.ParamNumber = 10;
                    taskqueue.Add(t);
                }
            }
            else
            {
                return WriteFrequencyWaterCalibration(Number);
            }
            return HS_STATUS.HS_SUCCESS;
        }
    }
}
