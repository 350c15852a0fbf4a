using System;
using HydroLinkCore;

namespace SensorClassCore
{
    /// <summary>
    /// Reads and writes the configuration parameters of a sensor, either directly or by queuing the request.
    /// </summary>
    public partial class Sensor
    {
 
        #region FUNCTIONS

        #region Parameter settings

        /// <summary>
        /// Write the value of the "Material Amplitude Coefficient" parameter in the sensor 
        /// </summary>
        /// <param name="Number"></param>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public HS_STATUS WriteMaterialAmplitudeCoefficient(double Number, bool AddToQueue)
        {
            // When AddToQueue is false, the value is sent now through the single-argument overload
            // and its status is returned. When it is true, the value is only queued as parameter
            // 59.
            if (!AddToQueue)
            {
                return WriteMaterialAmplitudeCoefficient(Number);
            }
            else
            {
                // Packet is a struct local with no initializer. C# requires every field to be
                // assigned before it is passed to Add. If SensorUpdate gains a field, each of
                // these blocks must set it or the code will not compile.
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                Packet.ReturnValue = Number;
                Packet.SendParameter = Parameter.MATAMPCOEFF;
                // This is the parameter number the direct write would use for the same setting.
                // Queued and direct paths must agree on it.
                Packet.ParamNumber = 59;
                taskqueue.Add(Packet);
                // HS_SUCCESS here only means the packet was queued. The sensor's answer is not
                // known yet, and no check is made on the value first.
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Average hold delay" parameter from the Sensor
        /// </summary>
        /// <returns></returns>
        public int ReadAverageHoldDelay()
        {
            // Whatever ReadSensorInt returns is stored in avholddelay unchecked, then returned.
            // The field always reflects the last direct read.
            avholddelay = ReadSensorInt(13);
            return avholddelay;
        }

        /// <summary>
        /// Read the value of the "Average hold delay" parameter from the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public int ReadAverageHoldDelay( bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadAverageHoldDelay();
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORREAD;
                Packet.ReturnValue = 0;
                Packet.SendParameter = Parameter.AVHOLDDELAY;
                Packet.ParamNumber = 13;
                taskqueue.Add(Packet);
                // This is a placeholder, not the sensor's value. Nothing is read on this path and
                // avholddelay keeps its previous value, so a 0 here does not mean the setting is
                // 0.
                return 0;
            }
        }

        /// <summary>
        /// Write the value of the "Average hold delay" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteAverageHoldDelay(int Number)
        {
            // Accepts 0 to 7 inclusive.
            if (Number >= 0 && Number < 8)
            {
                if (WriteToSensor(13, Number) == HS_STATUS.HS_SUCCESS)
                {
                    // avholddelay changes only after WriteToSensor reports success, so a refused
                    // write leaves the cached value as it was.
                    avholddelay = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "Average hold delay" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteAverageHoldDelay(int Number,  bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteAverageHoldDelay( Number);
            }
            else
            {
                if (Number >= 0 && Number < 8)
                {
                    SensorUpdate Packet;
                    Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                    Packet.ReturnValue = Number;
                    Packet.SendParameter = Parameter.AVHOLDDELAY;
                    Packet.ParamNumber = 13;
                    taskqueue.Add(Packet);
                }
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Smooth Time" parameter from the Sensor
        /// </summary>
        /// <returns></returns>
        public int ReadSmoothTime()
        {
           // The result is stored in smoothtime unchecked; the model limit on writes does not
           // apply to reads.
           smoothtime= ReadSensorInt(14);
            return smoothtime;
        }

        /// <summary>
        /// Read the value of the "Smooth Time" parameter from the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public int ReadSmoothTime( bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadSmoothTime();
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORREAD;
                Packet.ReturnValue = 0;
                Packet.SendParameter = Parameter.SMOOTHTIME;
                Packet.ParamNumber = 14;
                taskqueue.Add(Packet);
                return 0;
            }
        }



        /// <summary>
        /// Write the value of the "Smooth Time" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteSmoothTime(int Number)
        {
            //Check for HM05 and reject if smoothtime>5
            if (Number > 5 && (customconfigs == SensorConfig.UNKNOWN || customconfigs == SensorConfig.HM05V1PRE15))
                return HS_STATUS.HS_FAIL; //Unsupported for this sensor version

            // The model check above runs first. For UNKNOWN and HM05V1PRE15, only 0 to 5 get here.
            // Every other model accepts any non-negative value, with no upper bound.
            if (Number >= 0)
            {
                if (WriteToSensor(14, Number) == HS_STATUS.HS_SUCCESS)
                {
                    // smoothtime changes only after the sensor accepts the write. A refused write
                    // keeps the old cached value.
                    smoothtime = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }
            }
            else
                return HS_STATUS.HS_FAIL;
        }


        /// <summary>
        /// Write the value of the "Smooth Time" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteSmoothTime(int Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteSmoothTime(Number);
            }
            else
            {
                if (Number >= 0)
                {
                    SensorUpdate Packet;
                    Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                    Packet.ReturnValue = Number;
                    Packet.SendParameter = Parameter.SMOOTHTIME;
                    Packet.ParamNumber = 14;
                    taskqueue.Add(Packet);
                }
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Mixer mask" parameter from the Sensor
        /// </summary>
        /// <returns></returns>
        public string ReadMixerMask()
        {
            // The mask string is stored as returned by ReadSensorString, with no copy or check.
            mixermask = ReadSensorString(15);
            return mixermask;
        }

        /// <summary>
        /// Read the value of the "Mixer Mask" parameter from the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public string ReadMixerMask(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadMixerMask();
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORREAD;
                Packet.ReturnValue = "";
                Packet.SendParameter = Parameter.MIXERMASK;
                Packet.ParamNumber = 15;
                taskqueue.Add(Packet);
                // The empty string is a placeholder, not the mask. mixermask is left unchanged on
                // this path.
                return "";
            }
        }

        /// <summary>
        /// Write the value of the "Mixer mask" parameter to the sensor
        /// </summary>
        /// <param name="NewValue"></param>
        /// <returns></returns>
        public HS_STATUS WriteMixerMask(string NewValue)
        {
            // The mask text is not validated here. Whatever WriteToSensor accepts is cached.
            if (WriteToSensor(15, NewValue) == HS_STATUS.HS_SUCCESS)
            {
                // String.Copy stores a separate string instance rather than the caller's
                // reference.
                mixermask = String.Copy(NewValue);
                return HS_STATUS.HS_SUCCESS;
            }
            else
            {
                return HS_STATUS.HS_FAIL;
            }
        }

        /// <summary>
        /// Write the value of the "Mixer mask" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="NewValue"></param>
        /// <returns></returns>
        public HS_STATUS WriteMixerMask(string NewValue, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteMixerMask(NewValue );
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                Packet.ReturnValue = NewValue;
                Packet.SendParameter = Parameter.MIXERMASK;
                Packet.ParamNumber = 15;
                taskqueue.Add(Packet);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Positive Slew" parameter from the Sensor
        /// </summary>
        /// <returns></returns>
        public int ReadPositiveSlew()
        {
            slewpos = ReadSensorInt(16);
            return slewpos;
        }

        /// <summary>
        /// Read the value of the "Positive Slew" parameter from the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public int ReadPositiveSlew(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadPositiveSlew();
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORREAD;
                Packet.ReturnValue = 0;
                Packet.SendParameter = Parameter.SLEWPOS;
                Packet.ParamNumber = 16;
                taskqueue.Add(Packet);
                return 0;
            }
        }

        /// <summary>
        /// Write the value of the "Positive Slew" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WritePositiveSlew(int Number)
        {
            // Accepts 0 to 50 inclusive, the same limits as negative slew.
            if (Number >= 0 && Number <= 50)
            {
                if (WriteToSensor(16, Number) == HS_STATUS.HS_SUCCESS)
                {
                    slewpos = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "Positive Slew" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WritePositiveSlew( int Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WritePositiveSlew(Number);
            }
            else
            {
                // These are the same bounds as the direct write. A value outside them is not
                // queued.
                if (Number >= 0 && Number <= 50)
                {
                    SensorUpdate Packet;
                    Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                    Packet.ReturnValue = Number;
                    Packet.SendParameter = Parameter.SLEWPOS;
                    Packet.ParamNumber = 16;
                    taskqueue.Add(Packet);
                }
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Negative Slew" parameter from the Sensor
        /// </summary>
        /// <returns></returns>
        public int ReadNegativeSlew()
        {
            slewneg = ReadSensorInt(17);
            return slewneg;
        }

        /// <summary>
        /// Read the value of the "Negative Slew" parameter from the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public int ReadNegativeSlew( bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadNegativeSlew();
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORREAD;
                Packet.ReturnValue = 0;
                Packet.SendParameter = Parameter.SLEWNEG;
                Packet.ParamNumber = 17;
                taskqueue.Add(Packet);
                return 0;
            }
        }

        /// <summary>
        /// Write the value of the "Negative Slew" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteNegativeSlew(int Number)
        {
            // Accepts 0 to 50 inclusive, matching positive slew.
            if (Number >= 0 && Number <= 50)
            {
                if (WriteToSensor(17, Number) == HS_STATUS.HS_SUCCESS)
                {
                    slewneg = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                    return HS_STATUS.HS_FAIL;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "Negative Slew" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteNegativeSlew(int Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteNegativeSlew( Number);
            }
            else
            {
                // These bounds match WriteNegativeSlew. Values outside them are not queued.
                if (Number >= 0 && Number <= 50)
                {
                    SensorUpdate Packet;
                    Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                    Packet.ReturnValue = Number;
                    Packet.SendParameter = Parameter.SLEWNEG;
                    Packet.ParamNumber = 17;
                    taskqueue.Add(Packet);
                }
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Autotrack time" parameter from the Sensor
        /// </summary>
        /// <returns></returns>
        public double ReadAutotrackTime()
        {
            // The result is cached in autotracktime without a range check, so it can hold values
            // the write path would refuse.
            autotracktime = ReadSensorDouble(18);
            return autotracktime;
        }

        /// <summary>
        /// Read the value of the "Autotrack time" parameter from the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public double ReadAutotrackTime(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadAutotrackTime();
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORREAD;
                Packet.ReturnValue = 0.0;
                Packet.SendParameter = Parameter.AUTOTRACKTIME;
                Packet.ParamNumber = 18;
                taskqueue.Add(Packet);
                // The returned 0.0 is a placeholder; autotracktime is not updated when the request
                // is only queued.
                return 0.0;
            }
        }

        /// <summary>
        /// Write the value of the "Autotrack time" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteAutotrackTime(double Number)
        {
            // NaN fails both comparisons and is rejected. The upper bound is below 101, not 100,
            // so fractional values such as 100.5 are sent. The deviation threshold, by contrast,
            // stops at 100 inclusive.
            if ((Number >= 0)&&(Number<101))
            {
                if (WriteToSensor(18, Number) == HS_STATUS.HS_SUCCESS)
                {
                    // The cache is updated only after WriteToSensor reports success.
                    autotracktime = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                    return HS_STATUS.HS_FAIL;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "Autotrack time" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteAutotrackTime(double Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteAutotrackTime( Number);
            }
            else
            {
                // These are the same half-open bounds as the direct write: 0 up to, but not
                // including, 101.
                if (Number >= 0 && Number < 101)
                {
                    SensorUpdate Packet;
                    Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                    Packet.ReturnValue = Number;
                    Packet.SendParameter = Parameter.AUTOTRACKTIME;
                    Packet.ParamNumber = 18;
                    taskqueue.Add(Packet);
                }
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Autotrack deviation threshold" parameter from the Sensor
        /// </summary>
        /// <returns></returns>
        public double ReadAutotrackDeviationThreshold()
        {
            autotrackdeviationthreshold = ReadSensorDouble(19);
            return autotrackdeviationthreshold;
        }

        /// <summary>
        /// Read the value of the "Autotrack deviation threshold" parameter from the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public double ReadAutotrackDeviationThreshold(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadAutotrackDeviationThreshold();
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORREAD;
                Packet.ReturnValue =0.0;
                Packet.SendParameter = Parameter.AUTOTRACKDEVIATIONTHRESHOLD;
                Packet.ParamNumber = 19;
                taskqueue.Add(Packet);
                return 0.0;
            }
        }

        /// <summary>
        /// Write the value of the "Autotrack deviation threshold" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteAutotrackDeviationThreshold(double Number)
        {
            // Both ends are inclusive, so 0 and 100 are sent. NaN fails both tests and is
            // rejected.
            if ((Number >= 0)&&(Number<=100))
            {
                if (WriteToSensor(19, Number) == HS_STATUS.HS_SUCCESS)
                {
                    autotrackdeviationthreshold = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "Autotrack deviation threshold" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteAutotrackDeviationThreshold(double Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteAutotrackDeviationThreshold( Number);
            }
            else
            {
                if (Number >= 0 && Number < 100)
                {
                    SensorUpdate Packet;
                    Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                    Packet.ReturnValue = Number;
                    Packet.SendParameter = Parameter.AUTOTRACKDEVIATIONTHRESHOLD ;
                    Packet.ParamNumber = 19;
                    taskqueue.Add(Packet);
                }
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Average include low" parameter from the Sensor
        /// </summary>
        /// <returns></returns>
        public double ReadAverageIncludeLow()
        {
            averageincludelow = ReadSensorDouble(20);
            return averageincludelow;
        }

        /// <summary>
        /// Read the value of the "Average include low" parameter from the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public double ReadAverageIncludeLow(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadAverageIncludeLow();
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORREAD;
                Packet.ReturnValue = 0.0;
                Packet.SendParameter = Parameter.AVERAGEINCLUDELOW;
                Packet.ParamNumber = 20;
                taskqueue.Add(Packet);
                return 0.0;
            }
        }

        /// <summary>
        /// Write the value of the "Average include low" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteAverageIncludeLow(double Number)
        {
            // Both HM05V1 variants refuse this setting. UNKNOWN is allowed here, unlike the
            // unscaled include limits, which also refuse UNKNOWN. The value itself is not
            // range-checked before WriteToSensor.
            if(customconfigs == SensorConfig.HM05V1PRE15 || customconfigs ==SensorConfig.HM05V1POST15)
                return HS_STATUS.HS_FAIL;

            if (WriteToSensor(20, Number) == HS_STATUS.HS_SUCCESS)
            {
                averageincludelow = Number;
                return HS_STATUS.HS_SUCCESS;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "Average include low" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteAverageIncludeLow(double Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteAverageIncludeLow(Number);
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE   ;
                Packet.ReturnValue = Number;
                Packet.SendParameter = Parameter.AVERAGEINCLUDELOW;
                Packet.ParamNumber = 20;
                taskqueue.Add(Packet);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Average include high" parameter from the Sensor
        /// </summary>
        /// <returns></returns>
        public double ReadAverageIncludeHigh()
        {
            averageincludehigh = ReadSensorDouble(21);
            return averageincludehigh;
        }

        /// <summary>
        /// Read the value of the "Average include high" parameter from the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public double ReadAverageIncludeHigh(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadAverageIncludeHigh();
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORREAD;
                Packet.ReturnValue = 0.0;
                Packet.SendParameter = Parameter.AVERAGEINCLUDEHIGH;
                Packet.ParamNumber = 21;
                taskqueue.Add(Packet);
                return 0.0;
            }
        }

        /// <summary>
        /// Write the value of the "Average include high" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteAverageIncludeHigh(double Number)
        {
            // The model rule is the same as for average include low: only the two HM05V1 variants
            // are refused, and the value is not range-checked.
            if (customconfigs == SensorConfig.HM05V1PRE15  || customconfigs == SensorConfig.HM05V1POST15)
                return HS_STATUS.HS_FAIL;

            if (WriteToSensor(21, Number) == HS_STATUS.HS_SUCCESS)
            {
                averageincludehigh = Number;
                return HS_STATUS.HS_SUCCESS;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "Average include high" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteAverageIncludeHigh(double Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteAverageIncludeHigh( Number);
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                Packet.ReturnValue = Number;
                Packet.SendParameter = Parameter.AVERAGEINCLUDEHIGH;
                Packet.ParamNumber = 21;
                taskqueue.Add(Packet);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Unscaled include low" parameter from the Sensor
        /// </summary>
        /// <returns></returns>
        public double ReadUnscaledIncludeLow()
        {
            // Only configs other than the two HM05V1 variants and UNKNOWN are read from the
            // sensor. For those three, no request is made and the cache is set to CommsError
            // instead.
            if (customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15 && customconfigs !=SensorConfig.UNKNOWN)
            {                   
                unscaledincludelow = ReadSensorDouble(22);
            }
            else
            {
                unscaledincludelow = CommsError;
            }

            // The cached field is returned whether it was read or set to CommsError above.
            return unscaledincludelow;
        }


        /// <summary>
        /// Read the value of the "Unscaled include low" parameter from the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public double ReadUnscaledIncludeLow(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadUnscaledIncludeLow();
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORREAD;
                Packet.ReturnValue = 0.0;
                Packet.SendParameter = Parameter.UNSCALEDINCLUDELOW;
                Packet.ParamNumber = 22;
                taskqueue.Add(Packet);
                // The returned 0.0 is a placeholder, and unscaledincludelow is left as it was.
                return 0.0;
            }
        }

        /// <summary>
        /// Write the value of the "Unscaled include low" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteUnscaledIncludeLow(double Number)
        {
            // The same three configs are refused as in the read guard. A model that cannot read
            // this value cannot write it either.
            if (customconfigs == SensorConfig.HM05V1PRE15 || customconfigs == SensorConfig.HM05V1POST15  || customconfigs == SensorConfig.UNKNOWN)
                return HS_STATUS.HS_FAIL;

            if (WriteToSensor(22, Number) == HS_STATUS.HS_SUCCESS)
            {
                unscaledincludelow = Number;
                return HS_STATUS.HS_SUCCESS;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "Unscaled include low" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteUnscaledIncludeLow( double Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteUnscaledIncludeLow( Number);
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                Packet.ReturnValue = Number;
                Packet.SendParameter = Parameter.UNSCALEDINCLUDELOW;
                Packet.ParamNumber = 22;
                taskqueue.Add(Packet);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Unscaled include high" parameter from the Sensor
        /// </summary>
        /// <returns></returns>
        public double ReadUnscaledIncludeHigh()
        {
            // The support rule is the same as for unscaled include low: the HM05V1 variants and
            // UNKNOWN get CommsError without a read.
            if (customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15 && customconfigs != SensorConfig.UNKNOWN)
            {
                unscaledincludehigh = ReadSensorDouble(23);
            }
            else
            {
                unscaledincludehigh = CommsError;
            }

            return unscaledincludehigh;
        }

        /// <summary>
        /// Read the value of the "Unscaled include high" parameter from the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public double ReadUnscaledIncludeHigh(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadUnscaledIncludeHigh();
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORREAD;
                Packet.ReturnValue = 0.0;
                Packet.SendParameter = Parameter.UNSCALEDINCLUDEHIGH;
                Packet.ParamNumber = 23;
                taskqueue.Add(Packet);
                return 0.0;
            }
        }

        /// <summary>
        /// Write the value of the "Unscaled include high" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteUnscaledIncludeHigh(double Number)
        {
            // The refused configs match ReadUnscaledIncludeHigh.
            if (customconfigs == SensorConfig.HM05V1PRE15 || customconfigs == SensorConfig.HM05V1POST15 || customconfigs == SensorConfig.UNKNOWN)
                return HS_STATUS.HS_FAIL;

            if (WriteToSensor(23, Number) == HS_STATUS.HS_SUCCESS)
            {
                unscaledincludehigh = Number;
                return HS_STATUS.HS_SUCCESS;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "Unscaled include high" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteUnscaledIncludeHigh(double Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteUnscaledIncludeHigh(Number);
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                Packet.ReturnValue = Number;
                Packet.SendParameter = Parameter.UNSCALEDINCLUDEHIGH;
                Packet.ParamNumber = 23;
                taskqueue.Add(Packet);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Mode 2 averaging" parameter from the Sensor
        /// </summary>
        /// <returns></returns>
        public int ReadConfigAveragingMode()
        {
            // The value is read only for multi-mode or mode-restricted sensors and the five models
            // listed. Every other device gets -99 without a request, and that -99 is also stored
            // in configaveragingmode.
            if (IsMultiMode || IsModeRestricted || customconfigs==SensorConfig.HM07 || customconfigs == SensorConfig.HP03 ||
               customconfigs == SensorConfig.HPORB2 || customconfigs ==SensorConfig.HL01
               || customconfigs == SensorConfig.HT02)
                configaveragingmode = ReadSensorInt(49);
            else
                configaveragingmode = -99; //Not supported for this device

            return configaveragingmode;
        }



        /// <summary>
        /// Write the value of the "Mode 2 averaging" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteConfigAveragingMode(int Number)
        {
            
            // The support rule is the same as in ReadConfigAveragingMode. Number is not
            // range-checked, so any int reaches WriteToSensor for a supported device.
            if (IsMultiMode || IsModeRestricted || customconfigs == SensorConfig.HM07  || customconfigs == SensorConfig.HP03  || customconfigs == SensorConfig.HPORB2 || customconfigs ==SensorConfig.HL01
                || customconfigs == SensorConfig.HT02
                )
            {
                if (WriteToSensor(49, Number) == HS_STATUS.HS_SUCCESS)
                {
                    configaveragingmode = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                    return HS_STATUS.HS_FAIL;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "DAC (VCO)" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteDACVCO(int Number)
        {
            // Accepts 0 to 4095, the values that fit in 12 bits. The Loop1, Loop2 and attenuator
            // setters use the same bounds.
            if (Number >= 0 && Number < 4096)
            {
                if (WriteToSensor(30, Number) == HS_STATUS.HS_SUCCESS)
                {
                    dacvco = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                    return HS_STATUS.HS_FAIL;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "DAC (VCO)" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteDACVCO(int Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteDACVCO(Number);
            }
            else
            {
                // An out-of-range value returns HS_FAIL and nothing is queued.
                if (Number >= 0 && Number < 4096)
                {
                    SensorUpdate Packet;
                    Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                    Packet.ReturnValue = Number;
                    Packet.SendParameter = Parameter.DACVCO;
                    Packet.ParamNumber = 30;
                    taskqueue.Add(Packet);
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }
                return HS_STATUS.HS_SUCCESS;
            }
        }


        /// <summary>
        /// Write the value of the "DAC (Loop1)" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteDACLoop1(int Number)
        {
            if (Number >= 0 && Number < 4096)
            {
                if (WriteToSensor(31, Number) == HS_STATUS.HS_SUCCESS)
                {
                    dacloop1 = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                    return HS_STATUS.HS_FAIL;
            }
            else
                return HS_STATUS.HS_FAIL;
        }


        /// <summary>
        /// Write the value of the "DAC (Loop1)" parameter to the sensor, specified in mA
        /// </summary>
        /// <param name="mANumber"></param>
        /// <returns></returns>
        public HS_STATUS WriteDACLoop1mA(double mANumber)
        {

            // Converts milliamps to DAC counts at 128 counts per mA (512 per 4 mA). For example, 4
            // mA gives 512 and 20 mA gives 2560. Convert.ToInt32 rounds to the nearest integer and
            // sends halves to the even one, so 4.00390625 mA (512.5) becomes 512. NaN, or a
            // product outside the int range, throws OverflowException here instead of reaching the
            // range check.
            int Number = Convert.ToInt32(mANumber * 512.0 / 4.0);
            // The check runs on the scaled count, so the limit in mA is just under 32. For
            // example, 31.99 mA gives 4095 and is sent, while 32 mA gives 4096 and fails. A small
            // negative input that rounds to 0, such as -0.003 mA, passes as 0.
            if (Number >= 0 && Number < 4096)
            {
                if (WriteToSensor(31, Number) == HS_STATUS.HS_SUCCESS)
                {
                    // The cache holds the DAC count, not the mA value the caller passed.
                    dacloop1 = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                    return HS_STATUS.HS_FAIL;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "DAC (Loop1)" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteDACLoop1(int Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteDACLoop1(Number);
            }
            else
            {
                // An out-of-range value returns HS_FAIL without queuing.
                if (Number >= 0 && Number < 4096)
                {
                    SensorUpdate Packet;
                    Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                    Packet.ReturnValue = Number;
                    Packet.SendParameter = Parameter.DACLOOP1;
                    Packet.ParamNumber = 31;
                    taskqueue.Add(Packet);
                }
                else
                    return HS_STATUS.HS_FAIL;

                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Write the value of the "DAC (Attenuator)" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteDACAttenuator(int Number)
        {
            // && binds tighter than ||, so this reads as (none of the listed models) || HL02. Any
            // config outside the list passes, including UNKNOWN and both HM05V1 variants, and HL02
            // passes either way. To exclude another model, add another != term to the && chain
            // before the || line. Putting it after the || would change the grouping.
            if (customconfigs!=SensorConfig.HPORB2 && customconfigs !=SensorConfig.HT02 && customconfigs !=SensorConfig.HP03 && customconfigs !=SensorConfig.HM07 &&
                customconfigs !=SensorConfig.HL01 && customconfigs !=SensorConfig.HPORB3 && customconfigs !=SensorConfig.HT03 && customconfigs !=SensorConfig.HP04 && customconfigs !=SensorConfig.CMP01 && customconfigs !=SensorConfig.HM08
                && customconfigs !=SensorConfig.HPXT2 && customconfigs != SensorConfig.HPXT_EX && customconfigs != SensorConfig.HMXT && customconfigs != SensorConfig.HMXT_EX && customconfigs!= SensorConfig.HPSE3 && customconfigs !=SensorConfig.HPBX01
                || customconfigs ==SensorConfig.HL02 )
            {
                // An out-of-range value skips the write and falls through to the shared failure
                // return. A bad value and an unsupported model therefore give the same HS_FAIL.
                if (Number >= 0 && Number < 4096)
                {
                    if (WriteToSensor(44, Number) == HS_STATUS.HS_SUCCESS)
                    {
                        dacattenuator = Number;
                        return HS_STATUS.HS_SUCCESS;
                    }
                    else
                        return HS_STATUS.HS_FAIL;
                }
            }
            return HS_STATUS.HS_FAIL; //If the parameter is unsupported, return this as a failure
        }

        /// <summary>
        /// Write the value of the "DAC (Attenuator)" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteDACAttenuator( int Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteDACAttenuator( Number);
            }
            else
            {
                // The value range is checked here before queuing.
                if (Number >= 0 && Number < 4096)
                {
                    SensorUpdate Packet;
                    Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                    Packet.ReturnValue = Number;
                    Packet.SendParameter = Parameter.DACATTENUATOR;
                    Packet.ParamNumber = 44;
                    taskqueue.Add(Packet);
                }
                else
                    return HS_STATUS.HS_FAIL;

                return HS_STATUS.HS_SUCCESS;
            }
        }





        /// <summary>
        /// Read the value of the "PLL Power" parameter from the sensor
        /// </summary>
        /// <returns></returns>
        public int ReadPLLPower()
        {
            // The grouping is the same as in WriteDACAttenuator: the && chain is evaluated first,
            // then || HL02. This list leaves out HPORB2, HT02, HP03, HM07 and HL01, so those
            // models read PLL Power even though WriteDACAttenuator refuses them.
            if (customconfigs !=SensorConfig.HPORB3 && customconfigs !=SensorConfig.HT03 && customconfigs !=SensorConfig.HP04 && customconfigs !=SensorConfig.CMP01 && customconfigs !=SensorConfig.HM08
                && customconfigs !=SensorConfig.HPXT2 && customconfigs != SensorConfig.HPXT_EX && customconfigs != SensorConfig.HMXT && customconfigs != SensorConfig.HMXT_EX && 
                customconfigs!= SensorConfig.HPSE3 && customconfigs != SensorConfig.HPBX01|| customconfigs ==SensorConfig.HL02)
            {
                // Unlike the other reads in this file, the result is returned directly and not
                // cached in a field.
                return ReadSensorInt(327);
            }
            else
                return -99;
        }

        /// <summary>
        /// Read the value of the "PLL Power" parameter from the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public int ReadPLLPower(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadPLLPower();
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORREAD;
                Packet.ReturnValue = 0;
                Packet.SendParameter = Parameter.PLLPOWER;
                Packet.ParamNumber = 327;
                taskqueue.Add(Packet);
                // The returned 0 is a placeholder. It is not the -99 that ReadPLLPower gives for
                // unsupported models, so callers cannot use it to test support.
                return 0;
            }
        }

        /// <summary>
        /// Write the value of the "PLL Power" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WritePLLPower(int Number)
        {
            // This matches the model list and grouping in ReadPLLPower. Keeping the two lists
            // equal means a model that can read PLL Power can also write it.
            if (customconfigs !=SensorConfig.HPORB3 && customconfigs !=SensorConfig.HT03 && customconfigs !=SensorConfig.HP04 && customconfigs !=SensorConfig.CMP01 && customconfigs !=SensorConfig.HM08
                && customconfigs !=SensorConfig.HPXT2  && customconfigs != SensorConfig.HPXT_EX  && customconfigs != SensorConfig.HMXT  && customconfigs != SensorConfig.HMXT_EX && customconfigs!= SensorConfig.HPSE3 && customconfigs !=SensorConfig.HPBX01
                || customconfigs ==SensorConfig.HL02)
            {
                // PLL Power accepts 0 to 4. Any other value ends at the failure return below, the
                // same as an unsupported model.
                if (Number >= 0 && Number < 5)
                {
                    if (WriteToSensor(327, Number) == HS_STATUS.HS_SUCCESS)
                    {
                        return HS_STATUS.HS_SUCCESS;
                    }
                    else
                        return HS_STATUS.HS_FAIL;
                }
            }
            return HS_STATUS.HS_FAIL; //If the parameter is unsupported, return this as a failure
        }

        /// <summary>
        /// Write the value of the "PLL Power" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WritePLLPower(int Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WritePLLPower(Number);
            }
            else
            {
                // Out-of-range values return HS_FAIL without queuing.
                if (Number >= 0 && Number < 5)
                {
                    SensorUpdate Packet;
                    Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                    Packet.ReturnValue = Number;
                    Packet.SendParameter = Parameter.PLLPOWER;
                    Packet.ParamNumber = 327;
                    taskqueue.Add(Packet);
                }
                else
                    return HS_STATUS.HS_FAIL;

                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Write the value of the "DAC (Loop2)" parameter to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteDACLoop2(int Number)
        {
            if (Number >= 0 && Number < 4096)
            {
                if (WriteToSensor(37, Number) == HS_STATUS.HS_SUCCESS)
                {
                    dacloop2 = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                    return HS_STATUS.HS_FAIL;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "DAC (Loop2)" parameter to the sensor, specifying Loop 2 current in mA
        /// </summary>
        /// <param name="mANumber"></param>
        /// <returns></returns>
        public HS_STATUS WriteDACLoop2mA(double mANumber)
        {

            // This uses the same scaling as WriteDACLoop1mA: counts = mA × 128, so 12 mA gives
            // 1536. Halves round to even, and NaN or huge inputs throw from Convert.ToInt32.
            int Number = Convert.ToInt32(mANumber * 512.0 / 4.0);
            if (Number >= 0 && Number < 4096)
            {
                if (WriteToSensor(37, Number) == HS_STATUS.HS_SUCCESS)
                {
                    // The cache stores the count, not the mA value.
                    dacloop2 = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                    return HS_STATUS.HS_FAIL;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Write the value of the "DAC (Loop2)" parameter to the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteDACLoop2(int Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteDACLoop2(Number);
            }
            else
            {
                if (Number >= 0 && Number < 4096)
                {
                    SensorUpdate Packet;
                    Packet.MessageTyperequired = HydroLink.MessageType.SENSORWRITE;
                    Packet.ReturnValue = Number;
                    Packet.SendParameter = Parameter.DACLOOP2;
                    Packet.ParamNumber = 37;
                    taskqueue.Add(Packet);
                }
                else
                    return HS_STATUS.HS_FAIL;

                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Digital input 1 (Loop mode toggle)" parameter from the Sensor
        /// </summary>
        /// <returns></returns>
        public int ReadDigitalInput1()
        {
            // The result is stored in digitalinput with no check, as with the other direct reads.
            digitalinput = ReadSensorInt(32);
            return digitalinput;
        }

        /// <summary>
        /// Read the value of the "Digital input 1 (Loop mode toggle)" parameter from the sensor
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public int ReadDigitalInput1( bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadDigitalInput1();
            }
            else
            {
                SensorUpdate Packet;
                Packet.MessageTyperequired = HydroLink.MessageType.SENSORREAD;
                Packet.ReturnValue = 0;
                Packet.SendParameter = Parameter.DIGITALINPUT;
                Packet.ParamNumber = 32;
                taskqueue.Add(Packet);
                return 0;
            }
        }

        /// <summary>
        /// Read the most recent value of the "Digital IO 2" parameter (VG sensors with limited numbers of parameters only) from the Sensor
        /// </summary>
        /// <returns></returns>
        public int ReadDigitalIO2()
        {
            // The read result is stored in digitalio2 unchecked, then returned.
            digitalio2 = ReadSensorInt(35);
            return digitalio2;
        }
        #endregion


        #endregion
    }
}
