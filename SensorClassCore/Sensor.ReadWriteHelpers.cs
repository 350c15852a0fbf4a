/*
 * Wraps the request and reply exchange with a probe, done through hydrolinkcomms.SendMessage, in
 * typed read, write and action helpers, and maps the probe's firmware string and product type to a
 * SensorConfig. Each helper builds a text payload, sends one message using the shared
 * sensoraddress, txnum and sensortimeout, and checks HLStatus and the reply. On failure it puts a
 * message in errortext and returns a marker: CommsError, a one-byte array, "-99", "?" or HS_FAIL.
 * Every call overwrites the shared HLStatus, data or byteArrayData and errortext fields, so
 * errortext only describes the latest call. The Private* methods either send at once or only add a
 * SensorUpdate to taskqueue.
 */
using System;
using System.Collections.Generic;
using HydroLinkCore;
using System.Globalization;

namespace SensorClassCore
{
    public partial class Sensor
    {
        #region private methods
        /// <summary>
        /// With AddToQueue true, nothing is sent here and the empty string is returned, so no probe
        /// reply is available to the caller.
        /// </summary>
        public string PrivateSetPassword(string Password, bool AddToQueue)
        {

            // When AddToQueue is false the password is sent at once, as the queued path sends it,
            // and the probe's reply is returned.
            if (!AddToQueue)
            {
                return this.PrivateSetPassword(Password);
            }
            else
            {
                // The four assigned fields describe one deferred request: the message type, the
                // payload, which setter it is, and the parameter number it targets.
                SensorUpdate temp;
                temp.MessageTyperequired = HydroLink.MessageType.PRIVATE;
                temp.ReturnValue = Password;
                temp.SendParameter = Parameter.SETPASSWORD;
                temp.ParamNumber = IDSetPassword;
                taskqueue.Add(temp);
                // The empty string only means the request was queued, not that the probe accepted
                // the password.
                return "";
            }
        }

        /// <summary>
        /// Reads parameter 31 at once through PrivateSensor and returns its raw reply text.
        /// </summary>
        public string PrivateGetPasswordStatus()
        {

            return this.PrivateSensor(31);
        }

        /// <summary>
        /// Queued path targets the same parameter 31 as the direct read, with an empty payload.
        /// </summary>
        public string PrivateGetPasswordStatus(bool AddToQueue)
        {

            if (!AddToQueue)
            {
                return this.PrivateGetPasswordStatus();
            }
            else
            {
                SensorUpdate temp;
                temp.MessageTyperequired = HydroLink.MessageType.PRIVATE;
                temp.ReturnValue = "";
                temp.SendParameter = Parameter.SETPASSWORDSTATUS;
                temp.ParamNumber = 31;
                taskqueue.Add(temp);
                return "";
            }
        }

        /// <summary>
        /// Sends the product type as decimal text to parameter 78; for example, ProductType 5 is
        /// sent as "5".
        /// </summary>
        public HS_STATUS PrivateSetProductType(int ProductType)
        {

            // Only an exact "!" reply counts as success; any other reply, including an empty one,
            // gives HS_FAIL.
            if (string.Compare(this.PrivateSensor(78, Convert.ToString(ProductType)), "!") == 0) return HS_STATUS.HS_SUCCESS;

            else return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Queue or send choice for the product type write, following the same pattern as the
        /// password setter.
        /// </summary>
        public HS_STATUS PrivateSetProductType(int ProductType, bool AddToQueue)
        {

            if (!AddToQueue)
            {
                return this.PrivateSetProductType(ProductType);
            }
            else
            {
                SensorUpdate temp;
                temp.MessageTyperequired = HydroLink.MessageType.PRIVATE;
                temp.ReturnValue = Convert.ToString(ProductType);
                temp.SendParameter = Parameter.SETPRODUCTTYPE;
                temp.ParamNumber = 78;
                taskqueue.Add(temp);
                // HS_SUCCESS here only means the request was added to taskqueue; the probe's real
                // answer is not checked.
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Sends parameter 99 with no value and succeeds only on an exact "!" reply.
        /// </summary>
        public HS_STATUS PrivateMakeVirgin()
        {

            if (string.Compare(this.PrivateSensor(99), "!") == 0) return HS_STATUS.HS_SUCCESS;

            else return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// With AddToQueue true, the request is queued with an empty payload and HS_SUCCESS is
        /// returned without contacting the probe.
        /// </summary>
        public HS_STATUS PrivateMakeVirgin(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return this.PrivateMakeVirgin();
            }
            else
            {
                SensorUpdate temp;
                temp.MessageTyperequired = HydroLink.MessageType.PRIVATE;
                temp.ReturnValue = "";
                temp.SendParameter = Parameter.MAKEVIRGIN;
                temp.ParamNumber = 99;
                taskqueue.Add(temp);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        //convert binary string to a numeric,
        public static int ConvertBinaryStringToInt(string Data)
        {
            // Reads the characters as big-endian base-256 digits; for example, a two-character
            // string with codes 1 and 2 gives 1*256 + 2 = 258.
            char[] characters = new char[Data.Length];
            int retVal = 0;

            characters = Data.ToCharArray();
            for (int index = 0; index < characters.Length; index++)
            {
                // Each step shifts the earlier digits up by one byte, so only up to four
                // characters fit in an int.
                retVal *= 256;
                // The cast to byte keeps only the low eight bits of each character code.
                retVal += (byte)characters[index];
            }
            return retVal;
        }

        /// <summary>
        /// Decodes a trend reply as a series of big-endian 16-bit values scaled by 1/100; for
        /// example, bytes 0x01 0x2C give 300 and then 3.00.
        /// </summary>
        public List<double> ReadSensorTrendByParameterNumber(int ParamToRead)
        {
            byte[] sensorData = ReadSensorByteArray(ParamToRead);

            // ReadSensorByteArray returns a one-byte array on failure, so a length of 1 or less
            // yields an empty list rather than a value.
            if (sensorData.Length > 1)
            {
                List<double> retValues = new List<double>();

                for (int i = 0; i < sensorData.Length; i += 2)
                {
                    // An odd trailing byte has no partner and is dropped.
                    if (i + 1 < sensorData.Length)
                    {
                        retValues.Add(Convert.ToDouble((sensorData[i] << 8) + sensorData[i + 1]) / 100);
                    }
                }

                return retValues;
            }

            return new List<double>();
        }

        /// <summary>
        /// Same decoding as the overload above, but the request carries the mode letter from
        /// GetModeString.
        /// </summary>
        public List<double> ReadSensorTrendByParameterNumber(int ParamToRead, Mode ModeType)
        {
            byte[] sensorData = ReadSensorByteArray(ParamToRead, ModeType);

            if (sensorData.Length > 1)
            {
                List<double> retValues = new List<double>();

                for (int i = 0; i < sensorData.Length; i += 2)
                {
                    if (i + 1 < sensorData.Length)
                    {
                        retValues.Add(Convert.ToDouble((sensorData[i] << 8) + sensorData[i + 1]) / 100);
                    }
                }

                return retValues;
            }

            return new List<double>();
        }

        /// <summary>
        /// Parses the numeric part of FirmwareVersion, which is the second space-separated word.
        /// For "HS0045 V1.52" the parts are "1" and "52". "1" sets divideby to 1 and adds 1, then
        /// resets divideby to 10. "52" raises 10 to the power 2 and adds 0.52, giving 1.52. With no
        /// second word the result is 0, with no digit it is 99, and any exception gives 99.99.
        /// </summary>
        public double GetFirmwareVersionNumber()
        {

            double fwversion = 0;

            try
            {
                string[] fullversion = FirmwareVersion.Split(' ');
                if (fullversion.Length > 1)
                {
                    int index = 0;
                    // Skips leading non-digit characters such as a letter prefix before the
                    // number.
                    for (index = 0; index < fullversion[1].Length; index++)
                    {
                        if (Char.IsDigit(fullversion[1][index]))
                        {
                            break;
                        }
                    }

                    if (index < fullversion[1].Length)
                    {
                        // The groups are split on the current culture's decimal separator, so how
                        // the string splits depends on the machine's culture settings.
                        string[] split = fullversion[1].Substring(index).Split(Convert.ToChar(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator));

                        double divideby = 1;
                        double digitPosition = 0;
                        double groupValue = 0;

                        foreach (string digit in split)
                        {

                            // Groups that do not parse as numbers are ignored and do not change
                            // digitPosition.
                            if (double.TryParse(digit, out groupValue))
                            {

                                digitPosition = digitPosition + digit.Length;

                                // While divideby is still 1 the power stays 1, so the first group
                                // is added as a whole number.
                                divideby = Math.Pow(divideby, digitPosition);

                                fwversion = fwversion + (groupValue / divideby);
                                // After the first parsed group, the divisor switches to powers of
                                // ten for the groups that follow.
                                if (divideby == 1)
                                {
                                    digitPosition = 0;
                                    divideby = 10;
                                }
                            }

                        }



                    }
                    else
                    {
                        // 99 is used when the second word contains no digit at all.
                        fwversion = 99;
                    }
                }

                return fwversion;
            }
            catch
            {
                return 99.99;
            }
        }


        #endregion

        /// <summary>
        /// Sets customconfigs from the probe code, which is the first space-separated word of
        /// firmwareversion, and for some codes also from the firmware number or prodtype. The
        /// firmware number comes from GetFirmwareVersionNumber, which reads the FirmwareVersion
        /// member rather than this argument.
        /// </summary>
        private void SetSensorConfig(string firmwareversion, int prodtype)
        {

            double fwversion;
            // A null string or "-99" means no usable firmware string, so the configuration is left
            // UNSPECIFIED.
            if (firmwareversion == null || firmwareversion == "-99")
            {
                customconfigs = SensorConfig.UNSPECIFIED;
                return;
            }

            string[] fullversion = firmwareversion.Split(Convert.ToChar(" "));
            string probecode = fullversion[0];
            try
            {
                fwversion = GetFirmwareVersionNumber();
            }
            catch
            {
                fwversion = 0;
            }

            switch (probecode)
            {
                case "HS0029": customconfigs = SensorConfig.HP02V1; break;
                case "HS0045":
                    // Firmware below 1.5 and firmware at 1.5 or above get different configurations
                    // for this code.
                    if (fwversion < 1.5)
                    {
                        customconfigs = SensorConfig.HM05V1PRE15;
                    }
                    else
                    {
                        customconfigs = SensorConfig.HM05V1POST15;
                    }

                    break;

                case "HS0046": customconfigs = SensorConfig.HP02V2; break;
                case "HS0047": customconfigs = SensorConfig.HM06; break;
                case "HS0048": customconfigs = SensorConfig.HT01; break;
                case "HS0063":

                    // The threshold is inclusive: exactly 2.14 selects the POST214 configuration.
                    if (fwversion >= 2.14)
                    {
                        customconfigs = SensorConfig.HPORBPOST214; break;
                    }
                    else
                    {
                        customconfigs = SensorConfig.HPORBPRE214;
                        break;
                    }

                case "HS0070": customconfigs = SensorConfig.HT01; break;
                // Both codes share one product-type table; a prodtype not listed here leaves
                // customconfigs at its previous value.
                case "HS0077":
                case "HS0089":

                    switch (prodtype)
                    {
                        case (int)ProductTypes.NDEF: customconfigs = SensorConfig.UNSPECIFIED; break;
                        case (int)ProductTypes.HPORB: customconfigs = SensorConfig.HPORB2; break;
                        case (int)ProductTypes.HT: customconfigs = SensorConfig.HT02; break;
                        case (int)ProductTypes.HPSE: customconfigs = SensorConfig.HPSE2; break;
                        case (int)ProductTypes.HPM: customconfigs = SensorConfig.HM07; break;
                        case (int)ProductTypes.HL: customconfigs = SensorConfig.HL01; break;
                        // HP and HPXT share the HP03 configuration.
                        case (int)ProductTypes.HP:
                        case (int)ProductTypes.HPXT: customconfigs = SensorConfig.HP03; break;
                    }
                    break;

                case "HS0102":
                    // Larger product-type table for this code; here too, an unlisted prodtype
                    // leaves customconfigs unchanged.
                    switch (prodtype)
                    {
                        case (int)ProductTypes.NDEF: customconfigs = SensorConfig.UNSPECIFIED; break;
                        case (int)ProductTypes.HPORB: customconfigs = SensorConfig.HPORB3; break;
                        case (int)ProductTypes.HT: customconfigs = SensorConfig.HT03; break;
                        case (int)ProductTypes.HPSE: customconfigs = SensorConfig.HPSE3; break;
                        case (int)ProductTypes.HPBX: customconfigs = SensorConfig.HPBX01; break;
                        case (int)ProductTypes.HPM: customconfigs = SensorConfig.HM08; break;
                        case (int)ProductTypes.ETM: customconfigs = SensorConfig.ETM01; break;
                        case (int)ProductTypes.HPMT: customconfigs = SensorConfig.HMXT; break;
                        case (int)ProductTypes.HPMT_FS: customconfigs = SensorConfig.HMXT_FS; break;
                        case (int)ProductTypes.HPMT_EX: customconfigs = SensorConfig.HMXT_EX; break;
                        case (int)ProductTypes.HPMT_EX_FS: customconfigs = SensorConfig.HMXT_EX_FS; break;

                        case (int)ProductTypes.HL: customconfigs = SensorConfig.HL02; break;
                        case (int)ProductTypes.HP: customconfigs = SensorConfig.HP04; break;
                        
                        case (int)ProductTypes.COND4: customconfigs = SensorConfig.CMP01; break;
                        case (int)ProductTypes.HPXT: customconfigs = SensorConfig.HPXT2; break;
                        case (int)ProductTypes.HPXT_EX: customconfigs = SensorConfig.HPXT_EX; break;
                        case (int)ProductTypes.HTEMP: customconfigs = SensorConfig.HIGHTEMPPROBE; break;
                        case (int)ProductTypes.HTEMP_MIX: customconfigs = SensorConfig.HIGHTEMPMIX; break;
                        case (int)ProductTypes.HMHT_FS: customconfigs = SensorConfig.HMHT_FS; break;
                        case (int)ProductTypes.HMHT_EX: customconfigs = SensorConfig.HMHT_EX; break;
                        case (int)ProductTypes.HMHT_EX_FS: customconfigs = SensorConfig.HMHT_EX_FS; break;

                    }
                    break;

                // Any probe code not listed falls back to UNSPECIFIED.
                default: customconfigs = SensorConfig.UNSPECIFIED; break;
            }

        }
        /// <summary>
        /// Returns a mode suffix with a leading space so it can be appended straight onto a
        /// payload; for example, Standard gives " F". Legacy and any other mode give an empty
        /// string, so nothing is added.
        /// </summary>
        public static string GetModeString(Mode ModeToConvert)
        {

            string ModeString;
            switch (ModeToConvert)
            {
                case Mode.Standard: ModeString = " F"; break;
                case Mode.Amplitude: ModeString = " A"; break;
                case Mode.Voltage: ModeString = " V"; break;
                case Mode.Energy: ModeString = " E"; break;
                case Mode.Intensity: ModeString = " I"; break;
                default: ModeString = string.Empty; break;
            }

            return ModeString;

        }

        /// <summary>
        /// Queries a parameter with no extra payload and converts the reply to a double. A failed
        /// status or a failed conversion returns CommsError and fills errortext.
        /// </summary>
        protected double ReadSensorDouble(int ParameterNumber)
        {

            double sensorvalue;
            try
            {
                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.QUERY, ParameterNumber,
                                                                                                    out data, sensortimeout);
                if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS)
                {
                    errortext = hydrolinkcomms.ErrorText;
                    return CommsError;
                }

                // The probe's reply is converted using the current culture, so in comma-decimal
                // cultures "12.5" is first turned into "12,5" to parse as 12.5.
                if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                {
                    data = data.Replace(".", ",");
                }

                errortext = "";
                sensorvalue = Convert.ToDouble(data);
            }
            catch
            {
                errortext = "Parameter " + Convert.ToString(ParameterNumber) + " Read Exception";
                return CommsError;
            }

            return sensorvalue;


        }

        /// <summary>
        /// A call that passes only the parameter number binds to the overload above, because C#
        /// prefers the candidate that needs no default arguments. The payload is the table number
        /// followed by the mode suffix; for example, table 0 in Standard mode is sent as "0 F", and
        /// in Legacy mode as "0".
        /// </summary>
        protected double ReadSensorDouble(int ParameterNumber, Mode ModeToRead= Mode.Legacy, int TableNumber=0)
        {
            double sensorvalue;

            try
            {
                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.QUERY, ParameterNumber,
                    TableNumber.ToString()+GetModeString(ModeToRead), out data, sensortimeout);
                // A null reply is treated as a comms failure here, unlike the single-argument
                // overload.
                if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data == null)
                {
                    errortext = hydrolinkcomms.ErrorText;
                    return CommsError;
                }

                if (CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                {
                    data = data.Replace(".", ",");
                }

                errortext = "";
                sensorvalue = Convert.ToDouble(data);
            }
            catch
            {
                errortext = "Parameter " + Convert.ToString(ParameterNumber) + " Read Exception";
                return CommsError;
            }

            return sensorvalue;

        }

        /// <summary>
        /// No decimal-separator handling is done, so a reply with a fractional part fails
        /// Convert.ToInt32 and ends in the catch block.
        /// </summary>
        private int ReadSensorInt(int ParameterNumber)
        {
            int sensorvalue;

            try
            {
                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.QUERY, ParameterNumber,
                    out data, sensortimeout);


                if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS)
                {
                    errortext = hydrolinkcomms.ErrorText;
                    // The error marker is CommsError converted to int, so callers compare against
                    // that converted value.
                    return Convert.ToInt32(CommsError);
                }



                errortext = "";
                sensorvalue = Convert.ToInt32(data);
            }
            catch
            {
                errortext = "Parameter " + Convert.ToString(ParameterNumber) + " Read Exception";
                return Convert.ToInt32(CommsError);
            }

            return sensorvalue;


        }

        /// <summary>
        /// Only probes where IsMultiMode or IsModeRestricted is set are queried. Otherwise no
        /// message is sent, errortext is set and the converted CommsError is returned.
        /// </summary>
        protected int ReadSensorInt(int ParameterNumber, Mode ModeToRead)
        {

            int sensorvalue;

            if (IsMultiMode || IsModeRestricted)
            {

                try
                {
                    HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.QUERY, ParameterNumber,
                        GetModeString(ModeToRead), out data, sensortimeout);

                    if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data == null)
                    {
                        errortext = hydrolinkcomms.ErrorText;
                        return Convert.ToInt32(CommsError);
                    }

                    errortext = "";
                    sensorvalue = Convert.ToInt32(data);
                }
                catch
                {
                    errortext = "Parameter " + Convert.ToString(ParameterNumber) + " Read Exception";
                    return Convert.ToInt32(CommsError);
                }

                return sensorvalue;
            }

            errortext = "Not supported In this firmware version";
            return Convert.ToInt32(CommsError);
        }

        /// <summary>
        /// Returns the raw reply text, or CommsError formatted with UKDecimalSeperator when the
        /// call fails.
        /// </summary>
        protected string ReadSensorString(int ParameterNumber)
        {


            try
            {
                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.QUERY, ParameterNumber,
                    out data, sensortimeout);

                // An invalid-parameter status returns whatever reply came back instead of the
                // CommsError text, while errortext still holds the comms error.
                if (HLStatus == HydroLink.HLSTATUS.HS_INVALIDPARAMETER)
                {
                    errortext = hydrolinkcomms.ErrorText;
                    return data;
                }

                // A "?" reply is treated as a failure even when the status is success.
                if ((HLStatus != HydroLink.HLSTATUS.HL_SUCCESS) || (data == "?"))
                {
                    errortext = hydrolinkcomms.ErrorText;
                    return Convert.ToString(CommsError, UKDecimalSeperator);
                }

                errortext = "";
                return data;
            }

            catch
            {
                errortext = "Parameter " + Convert.ToString(ParameterNumber) + " Read Exception";
                return Convert.ToString(CommsError, UKDecimalSeperator);
            }


        }

        /// <summary>
        /// Unlike the integer mode read, which refuses, this falls back to the plain query without
        /// a mode when the probe is neither multi-mode nor mode-restricted.
        /// </summary>
        protected string ReadSensorString(int ParameterNumber, Mode ModeToRead)
        {
            if (IsMultiMode || IsModeRestricted)
            {
                try
                {
                    HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.QUERY, ParameterNumber,
                        GetModeString(ModeToRead), out data, sensortimeout);


                    if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data == null)
                    {
                        errortext = hydrolinkcomms.ErrorText;
                        // The error text here uses CommsError.ToString() with the current culture,
                        // unlike the UKDecimalSeperator formatting in the plain overload.
                        return CommsError.ToString();
                    }

                    errortext = "";
                    return data;

                }

                catch
                {
                    errortext = "Parameter " + Convert.ToString(ParameterNumber) + " Read Exception";
                    return CommsError.ToString();
                }
            }
            else
            {
                return ReadSensorString(ParameterNumber);
            }
        }
        /// <summary>
        /// Sends a space and then the calibration number as the payload; for example, 3 gives " 3".
        /// It is only available on multi-mode or mode-restricted probes and otherwise returns the
        /// CommsError text without sending anything.
        /// </summary>
        protected string ReadSensorCalibrationItemString(int CalibrationNumber, int ParameterNumber)
        {


            if (IsMultiMode || IsModeRestricted)
            {
                try
                {
                    HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.QUERY, ParameterNumber,
                        " " + CalibrationNumber.ToString(), out data, sensortimeout);

                    if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data == null)
                    {
                        errortext = hydrolinkcomms.ErrorText;
                        return CommsError.ToString();
                    }

                    errortext = "";
                    return data;
                }

                catch
                {
                    errortext = "Parameter " + Convert.ToString(ParameterNumber) + " Read Exception";
                    return CommsError.ToString();
                }
            }

            errortext = "Not supported In this firmware version";
            return CommsError.ToString();
        }
        /// <summary>
        /// Queries parameter 305 for one calibration point. The payload layout "table point", such
        /// as "2 5", matches the prefix that WriteCalibrationRecord puts before its record.
        /// </summary>
        public string ReadCalibrationRecord(int TableNumber, int CalibrationPointNumber)
        {
            try
            {
                string extraparams = TableNumber.ToString() + " " + CalibrationPointNumber.ToString();

                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.QUERY, 305,
                    extraparams, out data, sensortimeout);

                if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data == null)
                {
                    errortext = hydrolinkcomms.ErrorText;
                    return Convert.ToString(CommsError, UKDecimalSeperator);
                }

                errortext = "";
                return data;
            }

            catch
            {
                errortext = "Parameter " + Convert.ToString(305) + " Read Exception";
                return Convert.ToString(CommsError, UKDecimalSeperator);
            }
        }

        /// <summary>
        /// Returns the reply as raw bytes. A one-element array is the failure marker: either a
        /// failed status, or a one-byte reply that is treated as an error.
        /// </summary>
        protected byte[] ReadSensorByteArray(int ParameterNumber)
        {
            try
            {
                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.QUERY, ParameterNumber,
                                                                                                out byteArrayData, sensortimeout);

                if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || byteArrayData.Length == 1)
                {
                    errortext = hydrolinkcomms.ErrorText;
                    // The failure array holds a single zero byte, which is why the trend readers
                    // require more than one byte.
                    return new byte[1];
                }

                errortext = "";
                return byteArrayData;
            }

            catch
            {
                errortext = "Parameter " + Convert.ToString(ParameterNumber) + " Read Exception";
                return new byte[1];
            }

        }

        /// <summary>
        /// Same as the overload above, with the mode suffix sent as the payload.
        /// </summary>
        protected byte[] ReadSensorByteArray(int ParameterNumber, Mode ModeToRead)
        {

            try
            {
                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.QUERY, ParameterNumber,
                    GetModeString(ModeToRead), out byteArrayData, sensortimeout);

                if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || byteArrayData.Length == 1)
                {
                    errortext = hydrolinkcomms.ErrorText;
                    return new byte[1];
                }

                errortext = "";
                return byteArrayData;
            }
            catch
            {

                errortext = "Parameter " + Convert.ToString(ParameterNumber) + " Read Exception";
                return new byte[1];
            }

        }

        /// <summary>
        /// Writes a double as a COMMAND message and succeeds only on an exact "!" reply. The value
        /// is formatted with the UKDecimalSeperator provider rather than the current culture.
        /// </summary>
        public HS_STATUS WriteToSensor(int Parameter, double SensorValue)
        {

            string temp = Convert.ToString(SensorValue, UKDecimalSeperator);
            if (temp.IndexOf(",") > -1)
            {
                temp.Replace(",", ".");
            }
            // A value equal to CommsError is refused without sending, so an error marker from a
            // failed read cannot be written back to the probe.
            if (SensorValue != CommsError)
            {
                try
                {
                    HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.COMMAND, Parameter,
                        temp, out data, sensortimeout);

                    if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data != "!")
                    {
                        errortext = hydrolinkcomms.ErrorText;
                        return HS_STATUS.HS_FAIL;
                    }

                    errortext = "";
                    return HS_STATUS.HS_SUCCESS;
                }
                catch
                {
                    errortext = "Parameter " + Convert.ToString(Parameter) + " Write Exception";
                    return HS_STATUS.HS_FAIL;
                }
            }
            else
            {
                errortext = "Cannot write " + Convert.ToString(CommsError) + " to sensor parameter" + " Write Exception";
                return HS_STATUS.HS_FAIL;
            }
        }

        /// <summary>
        /// Integer write. It refuses CommsError without sending and uses a looser reply check for
        /// some parameters.
        /// </summary>
        private HS_STATUS WriteToSensor(int Parameter, int SensorValue)
        {

            if (SensorValue != CommsError)
            {
                try
                {
                    HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.COMMAND, Parameter,
                        Convert.ToString(SensorValue), out data, sensortimeout);
                    // For parameters 6, 29 and 307, any reply other than "?" counts as success;
                    // for every other parameter the reply must be exactly "!".
                    if (Parameter == 6 || Parameter == 29 || Parameter == 307)
                    {
                        if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data == "?")
                        {
                            errortext = hydrolinkcomms.ErrorText;
                            return HS_STATUS.HS_FAIL;
                        }
                    }
                    else
                    {
                        if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data != "!")
                        {
                            errortext = hydrolinkcomms.ErrorText;
                            return HS_STATUS.HS_FAIL;
                        }
                    }

                    errortext = "";
                    return HS_STATUS.HS_SUCCESS;
                }
                catch
                {
                    errortext = "Parameter " + Convert.ToString(Parameter) + " Write Exception";
                    return HS_STATUS.HS_FAIL;
                }
            }
            else
            {
                errortext = "Cannot write " + Convert.ToString(CommsError) + " to sensor parameter" + " Write Exception";
                return HS_STATUS.HS_FAIL;
            }
        }
        /// <summary>
        /// String write with no CommsError guard. Here only parameters 6 and 29, not 307, use the
        /// looser check that accepts any reply other than "?".
        /// </summary>
        protected HS_STATUS WriteToSensor(int Parameter, string SensorValue)
        {
            try
            {
                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.COMMAND, Parameter,
                    SensorValue, out data, sensortimeout);
                if (Parameter == 6 || Parameter == 29)
                {
                    if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data == "?")
                    {
                        errortext = hydrolinkcomms.ErrorText;
                        return HS_STATUS.HS_FAIL;
                    }
                }
                else
                {
                    if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data != "!")
                    {
                        errortext = hydrolinkcomms.ErrorText;
                        return HS_STATUS.HS_FAIL;
                    }
                }

                errortext = "";
                return HS_STATUS.HS_SUCCESS;
            }
            catch
            {
                errortext = "Parameter " + Convert.ToString(Parameter) + " Write Exception";
                return HS_STATUS.HS_FAIL;
            }
        }

        /// <summary>
        /// Generic write whose payload is the value, a space, then the mode suffix. For example, 5
        /// in Standard mode is sent as "5  F" with two spaces, because the suffix has its own
        /// leading space, and in Legacy mode as "5 ".
        /// </summary>
        private HS_STATUS WriteToSensor<T>(int Parameter, T SensorValue, Mode ModeToSet=Mode.Standard)
        {
            string temp = Convert.ToString(SensorValue, UKDecimalSeperator);

            // Only int or double values whose formatted text contains a comma go through this
            // branch.
            if ((SensorValue.GetType() == typeof(int) && temp.IndexOf(",") > -1) || (SensorValue.GetType() == typeof(double) && temp.IndexOf(",") > -1))
            {
                temp = temp.Replace(",", ".");
                
                try
                {
                    // Convert.ToInt32 throws for values it cannot convert; the empty catch then
                    // lets the command go ahead.
                    if(Convert.ToInt32(SensorValue)== -99)
                    {
                        errortext = "Cannot write " + Convert.ToString(CommsError) + " to sensor parameter" + " Write Exception";
                        return HS_STATUS.HS_FAIL;
                    }
                }
                catch
                {
                    //Just do the command
                }

            }


            try
            {
                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.COMMAND, Parameter,
                    temp + " " + GetModeString(ModeToSet), out data, sensortimeout);

                if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data != "!")
                {
                    errortext = hydrolinkcomms.ErrorText;
                    return HS_STATUS.HS_FAIL;
                }
                errortext = "";
                return HS_STATUS.HS_SUCCESS;
            }
            catch
            {
                errortext = "Parameter " + Convert.ToString(Parameter) + " Write Exception";
                return HS_STATUS.HS_FAIL;
            }


        }

        /// <summary>
        /// Table-based write. The order differs from the overload above, with the table first, then
        /// the mode, then the value; for example, table 1, value 2.5, Standard is sent as "1  F
        /// 2.5".
        /// </summary>
        protected HS_STATUS WriteToSensor<T>(int Parameter, int TableNumber, T SensorValue, Mode ModeToSet= Mode.Standard)
        {
            string temp = Convert.ToString(SensorValue, UKDecimalSeperator);

            if ((SensorValue.GetType() == typeof(int) && temp.IndexOf(",") > -1) || (SensorValue.GetType() == typeof(double) && temp.IndexOf(",") > -1))
            {
                temp.Replace(",", ".");
            }


            try
            {
                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.COMMAND, Parameter,
                    TableNumber.ToString()+" " + GetModeString(ModeToSet) + " "+ temp, out data, sensortimeout);

                if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data != "!")
                {
                    errortext = hydrolinkcomms.ErrorText;
                    return HS_STATUS.HS_FAIL;
                }
                errortext = "";
                return HS_STATUS.HS_SUCCESS;
            }
            catch
            {
                errortext = "Parameter " + Convert.ToString(Parameter) + " Write Exception";
                return HS_STATUS.HS_FAIL;
            }


        }


        /// <summary>
        /// Calibration write with the payload " table value", with a leading space and no mode; for
        /// example, table 2, value 1.5 is sent as " 2 1.5". Success needs an exact "!" reply.
        /// </summary>
        protected HS_STATUS WriteCalibrationMessageToSensor<T>(int Parameter, int TableNumber, T SensorValue)
        {


            string temp = Convert.ToString(SensorValue, UKDecimalSeperator);

            if ((SensorValue.GetType() == typeof(int) && temp.IndexOf(",") > -1) || (SensorValue.GetType() == typeof(double) && temp.IndexOf(",") > -1))
            {
                temp.Replace(",", ".");
            }


            try
            {
                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.COMMAND, Parameter,
                    " "+TableNumber.ToString() + " " + temp, out data, sensortimeout);

                if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data != "!")
                {
                    errortext = hydrolinkcomms.ErrorText;
                    return HS_STATUS.HS_FAIL;
                }
                errortext = "";
                return HS_STATUS.HS_SUCCESS;
            }
            catch
            {
                errortext = "Parameter " + Convert.ToString(Parameter) + " Write Exception";
                return HS_STATUS.HS_FAIL;
            }


        }

        /// <summary>
        /// Writes one calibration point through parameter 305. Table and point are put before the
        /// caller's record text, so for table 2, point 5 and record "abc" the payload is "2 5 abc".
        /// </summary>
        public HS_STATUS WriteCalibrationRecord(int TableNumber,int CalibrationPointPosition, string CalibrationRecordString)
        {


            try
            {
                CalibrationRecordString = TableNumber.ToString()+ " " +CalibrationPointPosition.ToString()+" " + CalibrationRecordString;

                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.COMMAND, 305,
                    CalibrationRecordString, out data, sensortimeout);

                if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS || data != "!")
                {
                    errortext = hydrolinkcomms.ErrorText;
                    return HS_STATUS.HS_FAIL;
                }
                errortext = "";
                return HS_STATUS.HS_SUCCESS;
            }
            catch
            {
                errortext = "Parameter " + Convert.ToString(305) + " Write Exception";
                return HS_STATUS.HS_FAIL;
            }


        }
        /// <summary>
        /// Sends an ACTION message with no payload and returns the probe's raw reply on success.
        /// </summary>
        protected string ActionToSensor(int Parameter)
        {
            try
            {
                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.ACTION, Parameter,
                    out data, sensortimeout);

                if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS)
                {
                    errortext = hydrolinkcomms.ErrorText;
                    // A failed status returns "-99" but an exception returns "?", so callers see
                    // different markers for the two kinds of failure.
                    return "-99";
                }

                errortext = "";
                return data;

            }
            catch
            {
                errortext = "Parameter " + Convert.ToString(Parameter) + " Action Exception";
                return "?";
            }

        }
        /// <summary>
        /// Same as the overload above, but forwards value unchanged as the payload.
        /// </summary>
        protected string ActionToSensor(int Parameter, string value)
        {
            try
            {
                HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLink.MessageType.ACTION, Parameter,
                    value, out data, sensortimeout);

                if (HLStatus != HydroLink.HLSTATUS.HL_SUCCESS)
                {
                    errortext = hydrolinkcomms.ErrorText;
                    return "-99";
                }

                errortext = "";
                return data;

            }
            catch
            {
                errortext = "Parameter " + Convert.ToString(Parameter) + " Action Exception";
                return "?";
            }

        }

    }
}
