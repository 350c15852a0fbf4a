using System;
using System.IO.Ports;
using HydroLinkCore;
using static HydroLinkCore.HydroLink;

namespace SensorClassCore
{
	public partial class Sensor
	{
        //Methods

        public int ReadDigitalIO2(bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return ReadDigitalIO2();
            }
            else
            {
                // Queued reads return 0 straight away. The real value arrives only when the queue
                // runs, so callers must not treat this 0 as a reading.
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.ReadSensor,
                    ReturnValue = 0,
                    SendParameter = Parameter.DIGITALIO2,
                    ParamNumber = 35
                };
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        public HS_STATUS WriteDigitalIO2(int Number)
        {
            // Digital I/O 2 takes only 0 or 1. The cached digitalio2 changes only after the sensor
            // confirms the write.
            if ((Number == 0) || (Number == 1))
            {
                if (WriteToSensor(35, Number) == HS_STATUS.HS_SUCCESS)
                {
                    digitalio2 = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }
            }
            else
            {
                return HS_STATUS.HS_FAIL;
            }
        }

        public HS_STATUS WriteDigitalIO2(int Number, bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return WriteDigitalIO2(Number);
            }
            else
            {
                // The 0/1 check runs here as well, so a bad value is refused at once instead of
                // failing later when the queue is processed.
                if ((Number == 0) || (Number == 1))
                {
                    SensorUpdate queueitem = new SensorUpdate
                    {
                        MessageTyperequired = MessageType.WriteSensor,
                        ReturnValue = Number,
                        SendParameter = Parameter.DIGITALIO2,
                        ParamNumber = 35
                    };
                    taskqueue.Add(queueitem);
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }

                return HS_STATUS.HS_SUCCESS;
            }
        }

        public int ReadCorruptCount()
        {
            // The cached field is overwritten by every direct read, including any error value that
            // ReadSensorInt returns.
            corruptcount = ReadSensorInt(36);
            return corruptcount;
        }

        public int ReadCorruptCount(bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return ReadCorruptCount();
            }
            else
            {
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.ReadSensor,
                    ReturnValue = 0,
                    SendParameter = Parameter.CORRUPTCOUNT,
                    ParamNumber = 36
                };
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        public int ReadFlashWrites()
        {
            flashwrites = ReadSensorInt(34);
            return flashwrites;
        }

        public int ReadFlashWrites(bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return ReadFlashWrites();
            }
            else
            {
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.ReadSensor,
                    ReturnValue = 0,
                    SendParameter = Parameter.FLASHWRITES,
                    ParamNumber = 34
                };
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        public int ReadUnscaledType()
        {
            // The read goes out only when the model is one of the listed configs, or in
            // multi-mode, or in restricted mode. Otherwise -99 is cached and returned without a
            // serial read.
            if ((!((customconfigs != SensorConfig.HPORBPOST214) && (customconfigs != SensorConfig.HPORB2) && (customconfigs != SensorConfig.HT02) &&
                (customconfigs != SensorConfig.HL01) && (customconfigs != SensorConfig.HM07) && (customconfigs != SensorConfig.HP03) &&
                (customconfigs != SensorConfig.HPSE2) && (IsMultiMode == false))) || (IsModeRestricted == true))
            {
                unscaledtype = ReadSensorInt(38);
            }
            else
            {
                unscaledtype = -99;
            }
            return unscaledtype;
        }

        public int ReadUnscaledType(bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return ReadUnscaledType();
            }
            else
            {
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.ReadSensor,
                    ReturnValue = 0,
                    SendParameter = Parameter.UNSCALEDTYPE,
                    ParamNumber = 38
                };
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        public HS_STATUS WriteUnscaledType(int Number)
        {
            // This write gate lists the same models as the read gate above.
            if ((!((customconfigs != SensorConfig.HPORBPOST214)
                && (customconfigs != SensorConfig.HPORB2)
                && (customconfigs != SensorConfig.HT02)
                && (customconfigs != SensorConfig.HL01)
                && (customconfigs != SensorConfig.HM07)
                && (customconfigs != SensorConfig.HP03)
                && (customconfigs != SensorConfig.HPSE2)
                && (IsMultiMode == false))
                || (IsModeRestricted == true))
                && (Number >= 0)
                && (Number < 5))
            {
                if (WriteToSensor(38, Number) == HS_STATUS.HS_SUCCESS)
                {
                    unscaledtype = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }
            }

            return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS WriteUnscaledType(int Number, bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return WriteUnscaledType(Number);
            }
            else
            {
                // The queued path checks only the 0..4 range, not the model gate. A queued value
                // may therefore be refused later by a model that does not support it.
                if ((Number >= 0) && (Number < 5))
                {
                    SensorUpdate queueitem = new SensorUpdate
                    {
                        MessageTyperequired = MessageType.WriteSensor,
                        ReturnValue = Number,
                        SendParameter = Parameter.UNSCALEDTYPE,
                        ParamNumber = 38
                    };
                    taskqueue.Add(queueitem);
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }

                return HS_STATUS.HS_SUCCESS;
            }
        }

        public string ReadFirmwareChecksum()
        {
            firmwarechecksum = ReadSensorString(51);
            return firmwarechecksum;
        }

        public string ReadFirmwareChecksum(bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return ReadFirmwareChecksum();
            }
            else
            {
                // Queued string reads return an empty string as a placeholder, not the checksum.
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.ReadSensor,
                    ReturnValue = "",
                    SendParameter = Parameter.FIRMWARECHECKSUM,
                    ParamNumber = 51
                };
                taskqueue.Add(queueitem);
                return "";
            }
        }

        public HS_STATUS WriteRemoteLoop(double Number)
        {
            // The remote loop value must be between 0 and 100 inclusive, and both ends are
            // allowed. The cache is updated only after the write succeeds.
            if ((Number >= 0) && (Number <= 100))
            {
                if (WriteToSensor(70, Number) == HS_STATUS.HS_SUCCESS)
                {
                    remoteloop = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }
            }
            else
            {
                return HS_STATUS.HS_FAIL;
            }
        }

        public HS_STATUS WriteRemoteLoop(double Number, bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return WriteRemoteLoop(Number);
            }
            else
            {
                // The same 0..100 range is checked before queueing, so a bad value never reaches
                // the queue.
                if ((Number >= 0) && (Number <= 100))
                {
                    SensorUpdate queueitem = new SensorUpdate
                    {
                        MessageTyperequired = MessageType.WriteSensor,
                        ReturnValue = Number,
                        SendParameter = Parameter.REMOTELOOP,
                        ParamNumber = 70
                    };
                    taskqueue.Add(queueitem);
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }

                return HS_STATUS.HS_SUCCESS;
            }
        }

        public int ReadDSPType()
        {
            // The read is gated the same way as the unscaled type read.
            if ((!((customconfigs != SensorConfig.HPORBPOST214) && (customconfigs != SensorConfig.HPORB2) &&
                (customconfigs != SensorConfig.HPSE2) && (customconfigs != SensorConfig.HT02) &&
                (customconfigs != SensorConfig.HL01) && (customconfigs != SensorConfig.HM07) && (customconfigs != SensorConfig.HP03) &&
                (IsMultiMode == false))) || (IsModeRestricted == true))
            {
                dsptype = ReadSensorInt(77);
            }
            else
            {
                dsptype = -99;
            }
            return dsptype;
        }

        public int ReadDSPType(bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return ReadDSPType();
            }
            else
            {
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.ReadSensor,
                    ReturnValue = 0,
                    SendParameter = Parameter.DSPTYPE,
                    ParamNumber = 77
                };
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        public HS_STATUS WriteDSPType(int Number)
        {
            if ((!((customconfigs != SensorConfig.HPORBPOST214)
            && (customconfigs != SensorConfig.HPORB2)
            && (customconfigs != SensorConfig.HT02)
            && (customconfigs != SensorConfig.HL01)
            && (customconfigs != SensorConfig.HM07)
            && (customconfigs != SensorConfig.HP03)
            && (customconfigs != SensorConfig.HPSE2)
            && (IsMultiMode == false))
            || (IsModeRestricted == true))
            && (Number >= 0)
            && (Number < 6))
            {
                if (WriteToSensor(77, Number) == HS_STATUS.HS_SUCCESS)
                {
                    dsptype = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }
            }

            return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS WriteDSPType(int Number, bool AddToQueue)
        {
            // The gate lists the same models as WriteDSPType(int). If it is false, nothing is
            // written or queued and HS_FAIL is returned.
            if ((!((customconfigs != SensorConfig.HPORBPOST214)
            && (customconfigs != SensorConfig.HPORB2)
            && (customconfigs != SensorConfig.HT02)
            && (customconfigs != SensorConfig.HL01)
            && (customconfigs != SensorConfig.HM07)
            && (customconfigs != SensorConfig.HP03)
            && (customconfigs != SensorConfig.HPSE2)
            && (IsMultiMode == false)))
            || (IsModeRestricted == true))
            {
                // The direct path runs the model and range checks again inside WriteDSPType(int),
                // so its HS_FAIL comes back to the caller.
                if (AddToQueue == false)
                {
                    return WriteDSPType(Number);
                }
                else
                {
                    if ((Number >= 0) && (Number < 6))
                    {
                        SensorUpdate queueitem = new SensorUpdate
                        {
                            MessageTyperequired = MessageType.WriteSensor,
                            ReturnValue = Number,
                            SendParameter = Parameter.DSPTYPE,
                            ParamNumber = 77
                        };
                        taskqueue.Add(queueitem);
                        return HS_STATUS.HS_SUCCESS;
                    }
                    else
                    {
                        return HS_STATUS.HS_FAIL;
                    }
                }
            }

            // This line is reached when the mode gate was false.
            return HS_STATUS.HS_FAIL;
        }

        public int ReadHydroLabMeasurementTime()
        {
            // Only HL01 and HL02 carry this parameter. Other models get -99 without a read.
            if ((customconfigs == SensorConfig.HL01) ||
                (customconfigs == SensorConfig.HL02))
            {
                confighydrolabmeasurementtime = ReadSensorInt(300);
            }
            else
            {
                confighydrolabmeasurementtime = -99;
            }
            return confighydrolabmeasurementtime;
        }
        public int ReadHydroLabMeasurementTime(bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return ReadHydroLabMeasurementTime();
            }
            else
            {
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.ReadSensor,
                    ReturnValue = 0,
                    SendParameter = Parameter.CONFIGHYDROLABMEASUREMENTTIME,
                    ParamNumber = 300
                };
                taskqueue.Add(queueitem);
                return 0;
            }
        }
        
        public HS_STATUS WriteConfigHydroLabMeasurementTime(int Number)
        {
            if ((customconfigs == SensorConfig.HL01) ||
                (customconfigs == SensorConfig.HL02))
            {
                // Valid values are 0 to 6. A supported model with a value outside that range falls
                // through to HS_FAIL.
                if ((Number >= 0) && (Number < 7))
                {
                    if (WriteToSensor(300, Number) == HS_STATUS.HS_SUCCESS)
                    {
                        confighydrolabmeasurementtime = Number;
                        return HS_STATUS.HS_SUCCESS;
                    }
                    else
                    {
                        return HS_STATUS.HS_FAIL;
                    }
                }
            }

            return HS_STATUS.HS_FAIL;
        }
        
        public HS_STATUS WriteConfigHydroLabMeasurementTime(int Number, bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return WriteConfigHydroLabMeasurementTime(Number);
            }
            else
            {
                // The queued path checks the 0..6 range but not the HL01/HL02 model rule.
                if ((Number >= 0) && (Number < 7))
                {
                    SensorUpdate queueitem = new SensorUpdate
                    {
                        MessageTyperequired = MessageType.WriteSensor,
                        ReturnValue = Number,
                        SendParameter = Parameter.CONFIGHYDROLABMEASUREMENTTIME,
                        ParamNumber = 300
                    };
                    taskqueue.Add(queueitem);
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }
                return HS_STATUS.HS_SUCCESS;
            }
        }
        /// <summary>
        /// Gets the Material Temp Low Alarm of the sensor.
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigMaterialTempLowAlarm_Example"/>
        /// </example>
        /// <returns>a double containing the unscaled Material Temp Low Alarm, or a command that the message could not be sent</returns>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigMaterialTempLowAlarm_Example"/>
        /// </example>
        public double ReadConfigMaterialTempLowAlarm()
        {
            // Without multi-mode or restricted mode no read is made, and CommsError is cached as
            // the value.
            configMaterialTempLowAlarm = ((IsMultiMode == true) || (IsModeRestricted) == true) ? ReadSensorDouble(301) : CommsError;
            return configMaterialTempLowAlarm;
        }
        /// <summary>
        /// Sets the Material Temp Low Alarm of the sensor
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_WriteConfigMaterialTempLowAlarm_Example"/>
        /// </example>
        public HS_STATUS WriteConfigMaterialTempLowAlarm(double valueToWrite)
        {
            // The cache keeps its old value unless the sensor confirms the write.
            if ((IsMultiMode == true) || (IsModeRestricted) == true)
            {
                if (WriteToSensor(301, valueToWrite) == HS_STATUS.HS_SUCCESS)
                {
                    configMaterialTempLowAlarm = valueToWrite;
                    return HS_STATUS.HS_SUCCESS;
                }
            }
            return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// Gets the Material Temp High Alarm of the sensor.
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigMaterialTempHighAlarm_Example"/>
        /// </example>
        /// <returns>a double containing the unscaled Material Temp High Alarm, or a command that the message could not be sent</returns>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigMaterialTempHighAlarm_Example"/>
        /// </example>
        public double ReadConfigMaterialTempHighAlarm()
        {
            configMaterialTempHighAlarm = ((IsMultiMode == true) || (IsModeRestricted) == true) ? ReadSensorDouble(302) : CommsError;
            return configMaterialTempHighAlarm;
        }
        /// <summary>
        /// Sets the Material Temp High Alarm of the sensor
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_WriteConfigMaterialTempHighAlarm_Example"/>
        /// </example>
        public HS_STATUS WriteConfigMaterialTempHighAlarm(double valueToWrite)
        {
            if ((IsMultiMode == true) || (IsModeRestricted) == true)
            {
                if (WriteToSensor(302, valueToWrite) == HS_STATUS.HS_SUCCESS)
                {
                    configMaterialTempHighAlarm = valueToWrite;
                    return HS_STATUS.HS_SUCCESS;
                }
            }
            return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// Gets the current Calibration Name of the sensor.
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigCalibrationName_Example"/>
        /// </example>
        /// <returns>the name of the current calibration table or an error message</returns>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigCalibrationName_Example"/>
        /// </example>
        public string ReadConfigCalibrationName()
        {
            // Unsupported modes return the string "-99" rather than a name, so callers must
            // compare against that text.
            configCalibrationName = ((IsMultiMode == true) || (IsModeRestricted) == true) ? ReadSensorCalibrationItemString(0, 303) : "-99";
            return configCalibrationName;
        }
        /// <summary>
        /// Sets the Calibration Name of the sensor
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_WriteConfigCalibrationName_Example"/>
        /// </example>
        public HS_STATUS WriteConfigCalibrationName(string nameToWrite)
        {
            if ((IsMultiMode == true) || (IsModeRestricted) == true)
            {
                // The "0 " prefix selects table 0, matching the table index 0 that
                // ReadConfigCalibrationName passes when reading.
                if (WriteToSensor(303, "0 " + nameToWrite) == HS_STATUS.HS_SUCCESS)
                {
                    configCalibrationName = nameToWrite;
                    return HS_STATUS.HS_SUCCESS;
                }
            }
            return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// Gets the GUID of the current Calibration in use
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadCurrentCalibrationInUse_Example"/>
        /// </example>
        /// <returns>the GUID of the current calibration</returns>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadCurrentCalibrationInUse_Example"/>
        /// </example>
        public string ReadCurrentCalibrationInUse()
        {
            // This read has no mode gate, unlike the other calibration items, so it always goes
            // out to the sensor.
            string reply = ReadSensorCalibrationItemString(0, 304);

            try
            {
                // Trim throws on a null reply. The catch then turns that into the all-zero GUID
                // text, so callers get a GUID-formatted string rather than null.
                currentCalibrationInUse = reply.Trim();
            }
            catch
            {
                currentCalibrationInUse = Guid.Empty.ToString();
            }

            return currentCalibrationInUse;
        }
        /// <summary>
        /// Sets the GUID of the current Calibration in use
        /// </summary>
        public HS_STATUS WriteCurrentCalibrationInUse(Guid valueToWrite)
        {
            if ((IsMultiMode == true) || (IsModeRestricted) == true)
            {
                string guidText = valueToWrite.ToString();
                // The text is sent with the table 0 prefix, in the same format as the calibration
                // name write.
                if (WriteToSensor(304, "0 " + guidText) == HS_STATUS.HS_SUCCESS)
                {
                    currentCalibrationInUse = valueToWrite.ToString();
                    return HS_STATUS.HS_SUCCESS;
                }
            }
            return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// Gets the current SmarTune Calibration attempts of the sensor.
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigCalibrationType_Example"/>
        /// </example>
        /// <returns>an int containing number of the SmarTune Calibration attempts, or a command that the message could not be sent</returns>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigCalibrationType_Example"/>
        /// </example>
        public int ReadConfigCalibrationType()
        {
            if ((IsMultiMode == true) || (IsModeRestricted) == true)
            {
                // The read is forced to Legacy mode with table 0. Convert.ToInt32 rounds the
                // double to the nearest integer, with halves going to the even number, so 2.5
                // becomes 2.
                configCalibrationType = Convert.ToInt32(ReadSensorDouble(323, Mode.Legacy, 0));
                return configCalibrationType;
            }
            else
            {
                return -99;
            }
        }
        /// <summary>
        /// Sets the SmarTune Calibration Attempts of the sensor
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_WriteConfigCalibrationType_Example"/>
        /// </example>
        public HS_STATUS WriteConfigCalibrationType(int tableNumber, int valueToWrite)
        {
            if ((IsMultiMode == true) || (IsModeRestricted) == true)
            {
                // This write goes through the generic calibration message with a caller-chosen
                // table, while the read always uses table 0. A write to any other table is not
                // seen by ReadConfigCalibrationType.
                if (this.WriteCalibrationMessageToSensor<int>(323, tableNumber, valueToWrite) == HS_STATUS.HS_SUCCESS)
                {
                    configCalibrationType = valueToWrite;
                    return HS_STATUS.HS_SUCCESS;
                }
            }
            return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// Gets the current SmarTune Calibration Rule of the sensor.
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigCalibrationRules_Example"/>
        /// </example>
        /// <returns>an int containing number of the SmarTune Calibration Rule, or a command that the message could not be sent</returns>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigCalibrationRules_Example"/>
        /// </example>
        public int ReadConfigCalibrationRules()
        {
            if ((IsMultiMode == true) || (IsModeRestricted) == true)
            {
                configCalibrationRules = Convert.ToInt32(ReadSensorDouble(324, Mode.Legacy, 0));
                return configCalibrationRules;
            }
            else
            {
                return -99;
            }
        }
        /// <summary>
        /// Sets the SmarTune Calibration Rule of the sensor
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_WriteConfigCalibrationRules_Example"/>
        /// </example>
        public HS_STATUS WriteConfigCalibrationRules(int tableNumber, int valueToWrite)
        {
            if ((IsMultiMode == true) || (IsModeRestricted) == true)
            {
                // This write uses the Legacy WriteToSensor overload, unlike the calibration type
                // write. The read likewise always uses table 0.
                if (this.WriteToSensor(324, tableNumber, valueToWrite, Mode.Legacy) == HS_STATUS.HS_SUCCESS)
                {
                    configCalibrationRules = valueToWrite;
                    return HS_STATUS.HS_SUCCESS;
                }
            }
            return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// Gets the Alarm Mode of the sensor.
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadAlarmMode_Example"/>
        /// </example>
        /// <returns> a string containing the Alarm Mode value, or a command that the message could not be sent</returns>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadAlarmMode_Example"/>
        /// </example>
        public string ReadAlarmMode()
        {
            // Unsupported modes return the string "-99".
            alarmMode = ((IsMultiMode == true) || (IsModeRestricted) == true) ? ReadSensorString(326) : "-99";
            return alarmMode;
        }
        /// <summary>
        /// Sets the Alarm mode of the sensor
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_WriteConfigAlarmMode_Example"/>
        /// </example>
        public HS_STATUS WriteAlarmMode(string value)
        {
            if ((IsMultiMode == true) || (IsModeRestricted) == true)
            {
                if (WriteToSensor(326, value) == HS_STATUS.HS_SUCCESS)
                {
                    alarmMode = value;
                    return HS_STATUS.HS_SUCCESS;
                }
            }
            return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// Gets the include value of the sensor.
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigFilterInclude_Example"/>
        /// </example>
        /// <returns>a double containing the unscaled include, or a command that the message could not be sent</returns>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigFilterInclude_Example"/>
        /// </example>
        public double ReadFilterInclude()
        {
            filterInclude = ((IsMultiMode == true) || (IsModeRestricted) == true) ? ReadSensorDouble(320) : CommsError;
            return filterInclude;
        }
        /// <summary>
        /// Sets the include value of the sensor.
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_WriteConfigFilterInclude_Example"/>
        /// </example>
        public HS_STATUS WriteFilterInclude(double valueToWrite)
        {
            if ((IsMultiMode == true) || (IsModeRestricted) == true)
            {
                if (WriteToSensor(320, valueToWrite) == HS_STATUS.HS_SUCCESS)
                {
                    filterInclude = valueToWrite;
                    return HS_STATUS.HS_SUCCESS;

                }
            }
            return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// Gets the Seed Point of the sensor.
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigFilterSeedPoint_Example"/>
        /// </example>
        /// <returns>an int containing number of the Seed Point, or a command that the message could not be sent</returns>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadConfigFilterSeedPoint_Example"/>
        /// </example>
        public double ReadFilterSeedPoint()
        {
            // The int field is widened to double on return. Unsupported modes store -99 rather
            // than CommsError.
            filterSeedPoint = ((IsMultiMode == true) || (IsModeRestricted) == true) ? ReadSensorInt(335) : -99;
            return filterSeedPoint;
        }
        /// <summary>
        /// Sets the Seed Point of the sensor
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_WriteConfigFilterSeedPoint_Example"/>
        /// </example>
        public HS_STATUS WriteFilterSeedPoint(int valueToWrite)
        {
            if ((IsMultiMode == true) || (IsModeRestricted) == true)
            {
                if (WriteToSensor(335, valueToWrite) == HS_STATUS.HS_SUCCESS)
                {
                    filterSeedPoint = valueToWrite;
                    return HS_STATUS.HS_SUCCESS;
                }
            }
            return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// Gets the current Secondary Protocol of the sensor.
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadSecondaryProtocol_Example"/>
        /// </example>
        /// <returns>an int containing number of the Secondary Protocol, or a command that the message could not be sent</returns>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadSecondaryProtocol_Example"/>
        /// </example>
        public int ReadSecondaryProtocol()
        {
            switch (customconfigs)
            {
                case (SensorConfig.HP04):
                case (SensorConfig.CMP01):
                case (SensorConfig.HM08):
                case (SensorConfig.HMXT):
                case (SensorConfig.HPORB3):
                case (SensorConfig.HPSE3):
                case (SensorConfig.HPBX01):
                case (SensorConfig.HT03):
                case (SensorConfig.HPXT2):
                case (SensorConfig.HIGHTEMPPROBE):
                case (SensorConfig.HIGHTEMPMIX):
                case (SensorConfig.HPXT_EX):
                case (SensorConfig.HMXT_EX):
                case (SensorConfig.MIXXTATEX):
                case (SensorConfig.MIXXT):
                    secondaryProtocol = ReadSensorInt(328);
                    break;
                default:
                    // Models outside the list above get -99 without any serial traffic, so -99
                    // means "not supported by this model", not a value read from the sensor.
                    secondaryProtocol = -99;
                    break;
            }
            return secondaryProtocol;
        }
        /// <summary>
        /// Gets the current Secondary Protocol of the sensor.
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_ReadSecondaryProtocol_Example"/>
        /// </example>
        /// <returns>adds the read request to the task queue for the sensor to be processed when connection is made</returns>
        public int ReadSecondaryProtocol(bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return ReadSecondaryProtocol();
            }
            else
            {
                // The queued placeholder ReturnValue here is a double (0d), while the direct read
                // returns an int.
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.ReadSensor,
                    ReturnValue = 0d,
                    SendParameter = Parameter.CONFIGSECONDARYPROTOCOL,
                    ParamNumber = 328
                };
                taskqueue.Add(queueitem);
                return 0;
            }
        }
        /// <summary>
        /// Sets the Secondary Protocol of the sensor
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_WriteSecondaryProtocol_Example"/>
        /// </example>
        public HS_STATUS WriteSecondaryProtocol(int newProtocol)
        {
            HS_STATUS retValue = HS_STATUS.HS_FAIL;
            switch (customconfigs)
            {
                case (SensorConfig.HP04):
                case (SensorConfig.CMP01):
                case (SensorConfig.HM08):
                case (SensorConfig.HMXT):
                case (SensorConfig.HPORB3):
                case (SensorConfig.HPSE3):
                case (SensorConfig.HPBX01):
                case (SensorConfig.HT03):
                case (SensorConfig.HPXT2):
                case (SensorConfig.HIGHTEMPPROBE):
                case (SensorConfig.HIGHTEMPMIX):
                case (SensorConfig.HPXT_EX):
                case (SensorConfig.HMXT_EX):
                case (SensorConfig.MIXXTATEX):
                case (SensorConfig.MIXXT):
                    // Only protocol values 0 and 2 are sent. Any other value, or a model outside
                    // the list, leaves retValue at HS_FAIL and nothing is written.
                    if (newProtocol == 0 || newProtocol == 2) retValue = WriteToSensor(328, newProtocol);
                    break;
            }
            return retValue;
        }
        /// <summary>
        /// Sets the Secondary Protocol of the sensor
        /// </summary>
        /// <example>
        /// 	<code source="..\..\SC02SG EV0 WRITE TEST\Form1.cs" region="main_doc_WriteSecondaryProtocol_Example"/>
        /// </example>
        /// <returns>adds the write request to the task queue for the sensor to be processed when connection is made</returns>
        public HS_STATUS WriteSecondaryProtocol(int newProtocol, bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return WriteSecondaryProtocol(newProtocol);
            }
            else
            {
                // The queued path checks neither the model list nor the 0/2 protocol rule, so this
                // returns HS_SUCCESS for values that the direct write would refuse.
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.WriteSensor,
                    ReturnValue = newProtocol,
                    SendParameter = Parameter.CONFIGSECONDARYPROTOCOL,
                    ParamNumber = 328
                };
                taskqueue.Add(queueitem);
                return HS_STATUS.HS_SUCCESS;
            }
        }
        /// <summary>
        /// Gets the current Secondary Baud Rate of the sensor.
        /// </summary>
        public int ReadSecondaryBaudRate()
        {
            switch (customconfigs)
            {
                case (SensorConfig.HP04):
                case (SensorConfig.CMP01):
                case (SensorConfig.HM08):
                case (SensorConfig.HMXT):
                case (SensorConfig.HPORB3):
                case (SensorConfig.HPSE3):
                case (SensorConfig.HPBX01):
                case (SensorConfig.HT03):
                case (SensorConfig.HPXT2):
                case (SensorConfig.HIGHTEMPPROBE):
                case (SensorConfig.HIGHTEMPMIX):
                case (SensorConfig.HPXT_EX):
                case (SensorConfig.HMXT_EX):
                case (SensorConfig.MIXXTATEX):
                case (SensorConfig.MIXXT):
                    secondaryBaudRate = ReadSensorInt(329);
                    break;
                default:
                    secondaryBaudRate = -99;
                    break;
            }
            return secondaryBaudRate;
        }
        /// <summary>
        /// Gets the current Secondary Baud Rate of the sensor.
        /// </summary>
        public int ReadSecondaryBaudRate(bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return ReadSecondaryBaudRate();
            }
            else
            {
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.ReadSensor,
                    ReturnValue = 0d,
                    SendParameter = Parameter.CONFIGSECONDARYBAUDRATE,
                    ParamNumber = 329
                };
                taskqueue.Add(queueitem);
                return 0;
            }
        }
        /// <summary>
        /// Sets the Secondary Baud Rate of the sensor
        /// </summary>
        public HS_STATUS WriteSecondaryBaudRate(int newBaudRate)
        {
            HS_STATUS retValue = HS_STATUS.HS_FAIL;
            switch (customconfigs)
            {
                case (SensorConfig.HP04):
                case (SensorConfig.CMP01):
                case (SensorConfig.HM08):
                case (SensorConfig.HMXT):
                case (SensorConfig.HPORB3):
                case (SensorConfig.HPSE3):
                case (SensorConfig.HPBX01):
                case (SensorConfig.HT03):
                case (SensorConfig.HPXT2):
                case (SensorConfig.HIGHTEMPPROBE):
                case (SensorConfig.HIGHTEMPMIX):
                case (SensorConfig.HPXT_EX):
                case (SensorConfig.HMXT_EX):
                case (SensorConfig.MIXXTATEX):
                case (SensorConfig.MIXXT):
                            // Baud rate is an index from 0 to 6 inclusive, not a rate in bits per
                            // second. For example, 6 is accepted and 7 is refused without a write.
                            if (newBaudRate >= 0 && newBaudRate <= 6) retValue = WriteToSensor(329, newBaudRate);
                    break;
            }
            return retValue;
        }
        /// <summary>
        /// Sets the Secondary Baud Rate of the sensor
        /// </summary>
        public HS_STATUS WriteSecondaryBaudRate(int newBaudRate, bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return WriteSecondaryBaudRate(newBaudRate);
            }
            else
            {
                // The queued path does not check the 0..6 range or the model list. Those checks
                // happen only when the direct write runs.
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.WriteSensor,
                    ReturnValue = newBaudRate,
                    SendParameter = Parameter.CONFIGSECONDARYBAUDRATE,
                    ParamNumber = 329
                };
                taskqueue.Add(queueitem);
                return HS_STATUS.HS_SUCCESS;
            }
        }
        /// <summary>
        /// Gets the current Secondary Parity of the sensor.
        /// </summary>
        public int ReadSecondaryParity()
        {
            switch (customconfigs)
            {
                case (SensorConfig.HP04):
                case (SensorConfig.CMP01):
                case (SensorConfig.HM08):
                case (SensorConfig.HMXT):
                case (SensorConfig.HPORB3):
                case (SensorConfig.HPSE3):
                case (SensorConfig.HPBX01):
                case (SensorConfig.HT03):
                case (SensorConfig.HPXT2):
                case (SensorConfig.HIGHTEMPPROBE):
                case (SensorConfig.HIGHTEMPMIX):
                case (SensorConfig.HPXT_EX):
                case (SensorConfig.HMXT_EX):
                case (SensorConfig.MIXXTATEX):
                case (SensorConfig.MIXXT):
                    secondaryParity = ReadSensorInt(330);
                    break;
                default:
                    secondaryParity = -99;
                    break;
            }
            return secondaryParity;
        }
        /// <summary>
        /// Gets the current Secondary Parity of the sensor.
        /// </summary>
        public int ReadSecondaryParity(bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return ReadSecondaryParity();
            }
            else
            {
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.ReadSensor,
                    ReturnValue = 0d,
                    SendParameter = Parameter.CONFIGSECONDARYPARITY,
                    ParamNumber = 330
                };
                taskqueue.Add(queueitem);
                return 0;
            }
        }
        /// <summary>
        /// Sets the Secondary Parity of the sensor
        /// </summary>
        public HS_STATUS WriteSecondaryParity(int newParity)
        {
            HS_STATUS retValue = HS_STATUS.HS_FAIL;
            switch (customconfigs)
            {
                case (SensorConfig.HP04):
                case (SensorConfig.CMP01):
                case (SensorConfig.HM08):
                case (SensorConfig.HMXT):
                case (SensorConfig.HPORB3):
                case (SensorConfig.HPSE3):
                case (SensorConfig.HPBX01):
                case (SensorConfig.HT03):
                case (SensorConfig.HPXT2):
                case (SensorConfig.HIGHTEMPPROBE):
                case (SensorConfig.HIGHTEMPMIX):
                case (SensorConfig.HPXT_EX):
                case (SensorConfig.HMXT_EX):
                case (SensorConfig.MIXXTATEX):
                case (SensorConfig.MIXXT):
                            // Parity is an index from 0 to 3 inclusive. Values outside that range,
                            // or a model outside the list, return HS_FAIL without a write.
                            if (newParity >= 0 && newParity <= 3) retValue = WriteToSensor(330, newParity);
                    break;
            }
            return retValue;
        }
        /// <summary>
        /// Sets the Secondary Parity of the sensor
        /// </summary>
        public HS_STATUS WriteSecondaryParity(int newParity, bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return WriteSecondaryParity(newParity);
            }
            else

            {
                // The queued path does not check the 0..3 range or the model list.
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.WriteSensor,
                    ReturnValue = newParity,
                    SendParameter = Parameter.CONFIGSECONDARYPARITY,
                    ParamNumber = 330
                };
                taskqueue.Add(queueitem);
                return HS_STATUS.HS_SUCCESS;
            }
        }
        /// <summary>
        /// Gets the current Secondary Address of the sensor.
        /// </summary>
        public int ReadSecondaryAddress()
        {
            switch (customconfigs)
            {
                case (SensorConfig.HP04):
                case (SensorConfig.CMP01):
                case (SensorConfig.HM08):
                case (SensorConfig.HMXT):
                case (SensorConfig.HPORB3):
                case (SensorConfig.HPSE3):
                case (SensorConfig.HPBX01):
                case (SensorConfig.HT03):
                case (SensorConfig.HPXT2):
                case (SensorConfig.HIGHTEMPPROBE):
                case (SensorConfig.HIGHTEMPMIX):
                case (SensorConfig.HPXT_EX):
                case (SensorConfig.HMXT_EX):
                case (SensorConfig.MIXXTATEX):
                case (SensorConfig.MIXXT):
                    secondaryAddress = ReadSensorInt(331);
                    break;
                default:
                    secondaryAddress = -99;
                    break;
            }
            return secondaryAddress;
        }
        /// <summary>
        /// Gets the current Secondary Address of the sensor.
        /// </summary>
        public int ReadSecondaryAddress(bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return ReadSecondaryAddress();
            }
            else
            {
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.ReadSensor,
                    ReturnValue = 0d,
                    SendParameter = Parameter.CONFIGSECONDARYADDRESS,
                    ParamNumber = 331
                };
                taskqueue.Add(queueitem);
                return 0;
            }
        }
        /// <summary>
        /// Sets the Secondary Address of the sensor
        /// </summary>
        public HS_STATUS WriteSecondaryAddress(int newAddress)
        {
            HS_STATUS retValue = HS_STATUS.HS_FAIL;
            switch (customconfigs)
            {
                case (SensorConfig.HP04):
                case (SensorConfig.CMP01):
                case (SensorConfig.HM08):
                case (SensorConfig.HMXT):
                case (SensorConfig.HPORB3):
                case (SensorConfig.HPSE3):
                case (SensorConfig.HPBX01):
                case (SensorConfig.HT03):
                case (SensorConfig.HPXT2):
                case (SensorConfig.HIGHTEMPPROBE):
                case (SensorConfig.HIGHTEMPMIX):
                case (SensorConfig.HPXT_EX):
                case (SensorConfig.HMXT_EX):
                case (SensorConfig.MIXXTATEX):
                case (SensorConfig.MIXXT):
                            // The address must be between 1 and 247 inclusive, so 0 and 248 are
                            // both refused before anything is sent.
                            if (newAddress >= 1 && newAddress <= 247) retValue = WriteToSensor(331, newAddress);
                    break;
            }
            return retValue;
        }
        /// <summary>
        /// Sets the Secondary Address of the sensor
        /// </summary>
        public HS_STATUS WriteSecondaryAddress(int newAddress, bool AddToQueue)
        {
            if (AddToQueue == false)
            {
                return WriteSecondaryAddress(newAddress);
            }
            else
            {
                // The queued path does not check the 1..247 range or the model list.
                SensorUpdate queueitem = new SensorUpdate
                {
                    MessageTyperequired = MessageType.WriteSensor,
                    ReturnValue = newAddress,
                    SendParameter = Parameter.CONFIGSECONDARYADDRESS,
                    ParamNumber = 331
                };
                taskqueue.Add(queueitem);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        public string ReadSensorID()
        {
            // No model gate applies here, so every sensor is asked for its ID.
            id = ReadSensorString(33);
            return id;
        }
	}
}
