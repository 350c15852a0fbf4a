/*
 * Reads trend and data-log byte arrays from the sensor, sends action commands, and runs grouped
 * configuration reads for the partial Sensor class. Each byte-array reader passes a Parameter code
 * to ReadSensorByteArray, keeps the result in a matching field and returns it. Its AddToQueue
 * overload either runs that read at once or adds a SensorUpdate request to taskqueue and returns a
 * placeholder. Action methods send a code through ActionToSensor and read the string reply, mostly
 * treating "!" as success. On HS0102 sensors, the grouped reads first request one space-separated
 * reply and parse it by position, falling back to the individual reads when the field count is
 * wrong or parsing throws.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using HydroLinkCore;
using System.Collections.Concurrent;
namespace SensorClassCore
{
    public partial class Sensor
    {
        //Reading Variables
        public byte[] ReadMixerTrendRawMoisture()
        {
            // Reads the array for the MIXERTRENDRAWMOISTURE code through ReadSensorByteArray and
            // stores it in mixertrendrawmoisture before returning it, so the field and the return
            // value refer to the same last result.
            mixertrendrawmoisture = ReadSensorByteArray((int)Parameter.MIXERTRENDRAWMOISTURE);
            return mixertrendrawmoisture;
        }
        /// <summary>
        /// With AddToQueue false this simply runs the direct read. With true it builds a
        /// READVARIABLE SensorUpdate that carries the parameter both as the enum and as its int
        /// code, starts with an empty byte array as ReturnValue, and adds it to taskqueue. The
        /// one-element zero array returned here is only a placeholder, not trend data, and the
        /// cached field is not touched on this path.
        /// </summary>
        public byte[] ReadMixerTrendRawMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadMixerTrendRawMoisture();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.MIXERTRENDRAWMOISTURE;
                temp.ParamNumber = (int)Parameter.MIXERTRENDRAWMOISTURE;
                taskqueue.Add(temp);
                return new byte[1];
            }

        }
        /// <summary>
        /// Makes the same ReadSensorByteArray call as the readers, here with FASTTRENDRAWUNSCALED,
        /// and caches the bytes in fasttrendrawunscaled before returning them.
        /// </summary>
        public byte[] ResetFastTrendRawUnscaled()
        {
            fasttrendrawunscaled = ReadSensorByteArray((int)Parameter.FASTTRENDRAWUNSCALED);
            return fasttrendrawunscaled;
        }
        /// <summary>
        /// Same read-or-queue switch as the mixer trend overload, for FASTTRENDRAWUNSCALED. The
        /// queued branch returns a one-byte placeholder, not data.
        /// </summary>
        public byte[] ResetFastTrendRawUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetFastTrendRawUnscaled();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.FASTTRENDRAWUNSCALED;
                temp.ParamNumber = (int)Parameter.FASTTRENDRAWUNSCALED;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Second unscaled fast-trend channel. It is cached in its own field,
        /// fasttrendrawunscaled2, so it never overwrites the first channel's array.
        /// </summary>
        public byte[] ResetFastTrendRawUnscaled2()
        {
            fasttrendrawunscaled2 = ReadSensorByteArray((int)Parameter.FASTTRENDRAWUNSCALED2);
            return fasttrendrawunscaled2;
        }
        /// <summary>
        /// Reads FASTTRENDRAWUNSCALED2 directly, or queues a READVARIABLE request for it and
        /// returns the placeholder array.
        /// </summary>
        public byte[] ResetFastTrendRawUnscaled2(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetFastTrendRawUnscaled2();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.FASTTRENDRAWUNSCALED2;
                temp.ParamNumber = (int)Parameter.FASTTRENDRAWUNSCALED2;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Fetches the fast raw moisture trend with the FASTTRENDRAWMOISTURE code and keeps a copy
        /// reference in fasttrendrawmoisture.
        /// </summary>
        public byte[] ResetFastTrendRawMoisture()
        {
            fasttrendrawmoisture = ReadSensorByteArray((int)Parameter.FASTTRENDRAWMOISTURE);
            return fasttrendrawmoisture;
        }
        /// <summary>
        /// Direct read when AddToQueue is false; otherwise a queued READVARIABLE request for
        /// FASTTRENDRAWMOISTURE plus a placeholder return.
        /// </summary>
        public byte[] ResetFastTrendRawMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetFastTrendRawMoisture();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.FASTTRENDRAWMOISTURE;
                temp.ParamNumber = (int)Parameter.FASTTRENDRAWMOISTURE;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Fetches the smoothed unscaled fast trend and caches it in fasttrendsmoothunscaled. The
        /// "filtered" alias below shares this field.
        /// </summary>
        public byte[] ResetFastTrendSmoothUnscaled()
        {
            fasttrendsmoothunscaled = ReadSensorByteArray((int)Parameter.FASTTRENDSMOOTHUNSCALED);
            return fasttrendsmoothunscaled;
        }
        /// <summary>
        /// Queue-or-read switch for FASTTRENDSMOOTHUNSCALED. The queued request starts with an
        /// empty ReturnValue array.
        /// </summary>
        public byte[] ResetFastTrendSmoothUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetFastTrendSmoothUnscaled();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.FASTTRENDSMOOTHUNSCALED;
                temp.ParamNumber = (int)Parameter.FASTTRENDSMOOTHUNSCALED;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Alias that runs the direct smooth-unscaled read, so "filtered" and "smooth" return the
        /// same FASTTRENDSMOOTHUNSCALED data. It has no queued overload; queue through
        /// ResetFastTrendSmoothUnscaled(true).
        /// </summary>
        public byte[] ResetFastTrendFilteredUnscaled()
        {
            return ResetFastTrendSmoothUnscaled();
        }
        /// <summary>
        /// Second smoothed unscaled channel, cached in fasttrendsmoothunscaled2.
        /// </summary>
        public byte[] ResetFastTrendSmoothUnscaled2()
        {
            fasttrendsmoothunscaled2 = ReadSensorByteArray((int)Parameter.FASTTRENDSMOOTHUNSCALED2);
            return fasttrendsmoothunscaled2;
        }
        /// <summary>
        /// Queues FASTTRENDSMOOTHUNSCALED2 or reads it directly. On the queued path only the
        /// placeholder comes back.
        /// </summary>
        public byte[] ResetFastTrendSmoothUnscaled2(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetFastTrendSmoothUnscaled2();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.FASTTRENDSMOOTHUNSCALED2;
                temp.ParamNumber = (int)Parameter.FASTTRENDSMOOTHUNSCALED2;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Alias for the direct second-channel smooth read, with no queued form of its own.
        /// </summary>
        public byte[] ResetFastTrendFilteredUnscaled2()
        {
            return ResetFastTrendSmoothUnscaled2();
        }
        /// <summary>
        /// Fetches the smoothed fast moisture trend with FASTTRENDSMOOTHMOISTURE and caches it in
        /// fasttrendsmoothmoisture.
        /// </summary>
        public byte[] ResetFastTrendSmoothMoisture()
        {
            fasttrendsmoothmoisture = ReadSensorByteArray((int)Parameter.FASTTRENDSMOOTHMOISTURE);
            return fasttrendsmoothmoisture;
        }
        /// <summary>
        /// Read-or-queue switch for FASTTRENDSMOOTHMOISTURE, with the same placeholder return when
        /// queued.
        /// </summary>
        public byte[] ResetFastTrendSmoothMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetFastTrendSmoothMoisture();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.FASTTRENDSMOOTHMOISTURE;
                temp.ParamNumber = (int)Parameter.FASTTRENDSMOOTHMOISTURE;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Alias of the direct smooth-moisture read. Both names fill the same
        /// fasttrendsmoothmoisture field.
        /// </summary>
        public byte[] ResetFastTrendFilteredMoisture()
        {
            return ResetFastTrendSmoothMoisture();
        }
        /// <summary>
        /// Fetches the averaged unscaled fast trend and caches it in fasttrendaverageunscaled.
        /// </summary>
        public byte[] ResetFastTrendAverageUnscaled()
        {
            fasttrendaverageunscaled = ReadSensorByteArray((int)Parameter.FASTTRENDAVERAGEUNSCALED);
            return fasttrendaverageunscaled;
        }
        /// <summary>
        /// Queues FASTTRENDAVERAGEUNSCALED, or reads it at once when AddToQueue is false.
        /// </summary>
        public byte[] ResetFastTrendAverageUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetFastTrendAverageUnscaled();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.FASTTRENDAVERAGEUNSCALED;
                temp.ParamNumber = (int)Parameter.FASTTRENDAVERAGEUNSCALED;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Fetches the averaged fast moisture trend and caches it in fasttrendaveragemoisture.
        /// </summary>
        public byte[] ResetFastTrendAverageMoisture()
        {
            fasttrendaveragemoisture = ReadSensorByteArray((int)Parameter.FASTTRENDAVERAGEMOISTURE);
            return fasttrendaveragemoisture;
        }
        /// <summary>
        /// Read-or-queue switch for FASTTRENDAVERAGEMOISTURE.
        /// </summary>
        public byte[] ResetFastTrendAverageMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetFastTrendAverageMoisture();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.FASTTRENDAVERAGEMOISTURE;
                temp.ParamNumber = (int)Parameter.FASTTRENDAVERAGEMOISTURE;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Slow-trend counterpart of the raw unscaled reader: SLOWTRENDRAWUNSCALED is cached in
        /// slowtrendrawunscaled.
        /// </summary>
        public byte[] ResetSlowTrendRawUnscaled()
        {
            slowtrendrawunscaled = ReadSensorByteArray((int)Parameter.SLOWTRENDRAWUNSCALED);
            return slowtrendrawunscaled;
        }
        /// <summary>
        /// Queues SLOWTRENDRAWUNSCALED or reads it directly. The queued branch returns a
        /// placeholder, not data.
        /// </summary>
        public byte[] ResetSlowTrendRawUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetSlowTrendRawUnscaled();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.SLOWTRENDRAWUNSCALED;
                temp.ParamNumber = (int)Parameter.SLOWTRENDRAWUNSCALED;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Fetches the raw slow moisture trend and caches it in slowtrendrawmoisture.
        /// </summary>
        public byte[] ResetSlowTrendRawMoisture()
        {
            slowtrendrawmoisture = ReadSensorByteArray((int)Parameter.SLOWTRENDRAWMOISTURE);
            return slowtrendrawmoisture;
        }
        /// <summary>
        /// Read-or-queue switch for SLOWTRENDRAWMOISTURE.
        /// </summary>
        public byte[] ResetSlowTrendRawMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetSlowTrendRawMoisture();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.SLOWTRENDRAWMOISTURE;
                temp.ParamNumber = (int)Parameter.SLOWTRENDRAWMOISTURE;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Fetches the smoothed unscaled slow trend and caches it in slowtrendsmoothunscaled.
        /// </summary>
        public byte[] ResetSlowTrendSmoothUnscaled()
        {
            slowtrendsmoothunscaled = ReadSensorByteArray((int)Parameter.SLOWTRENDSMOOTHUNSCALED);
            return slowtrendsmoothunscaled;
        }
        /// <summary>
        /// Read-or-queue switch for SLOWTRENDSMOOTHUNSCALED.
        /// </summary>
        public byte[] ResetSlowTrendSmoothUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetSlowTrendSmoothUnscaled();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.SLOWTRENDSMOOTHUNSCALED;
                temp.ParamNumber = (int)Parameter.SLOWTRENDSMOOTHUNSCALED;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Fetches the smoothed slow moisture trend and caches it in slowtrendsmoothmoisture.
        /// </summary>
        public byte[] ResetSlowTrendSmoothMoisture()
        {
            slowtrendsmoothmoisture = ReadSensorByteArray((int)Parameter.SLOWTRENDSMOOTHMOISTURE);
            return slowtrendsmoothmoisture;
        }
        /// <summary>
        /// Read-or-queue switch for SLOWTRENDSMOOTHMOISTURE.
        /// </summary>
        public byte[] ResetSlowTrendSmoothMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetSlowTrendSmoothMoisture();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.SLOWTRENDSMOOTHMOISTURE;
                temp.ParamNumber = (int)Parameter.SLOWTRENDSMOOTHMOISTURE;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Fetches the averaged unscaled slow trend and caches it in slowtrendaverageunscaled.
        /// </summary>
        public byte[] ResetSlowTrendAverageUnscaled()
        {
            slowtrendaverageunscaled = ReadSensorByteArray((int)Parameter.SLOWTRENDAVERAGEUNSCALED);
            return slowtrendaverageunscaled;
        }
        /// <summary>
        /// Read-or-queue switch for SLOWTRENDAVERAGEUNSCALED.
        /// </summary>
        public byte[] ResetSlowTrendAverageUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetSlowTrendAverageUnscaled();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.SLOWTRENDAVERAGEUNSCALED;
                temp.ParamNumber = (int)Parameter.SLOWTRENDAVERAGEUNSCALED;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Fetches the averaged slow moisture trend and caches it in slowtrendaveragemoisture.
        /// </summary>
        public byte[] ResetSlowTrendAverageMoisture()
        {
            slowtrendaveragemoisture = ReadSensorByteArray((int)Parameter.SLOWTRENDAVERAGEMOISTURE);
            return slowtrendaveragemoisture;
        }
        /// <summary>
        /// Read-or-queue switch for SLOWTRENDAVERAGEMOISTURE.
        /// </summary>
        public byte[] ResetSlowTrendAverageMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetSlowTrendAverageMoisture();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.SLOWTRENDAVERAGEMOISTURE;
                temp.ParamNumber = (int)Parameter.SLOWTRENDAVERAGEMOISTURE;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Fetches the data log with the DATALOG code and caches it in datalog.
        /// </summary>
        public byte[] ResetDataLog()
        {
            datalog = ReadSensorByteArray((int)Parameter.DATALOG);
            return datalog;
        }
        /// <summary>
        /// Queues a DATALOG read, or performs it directly when AddToQueue is false.
        /// </summary>
        public byte[] ResetDataLog(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetDataLog();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.DATALOG;
                temp.ParamNumber = (int)Parameter.DATALOG;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Fetches the DATALOGEXTENDED array, held separately in datalogextended.
        /// </summary>
        public byte[] ResetDataLogExtended()
        {
            datalogextended = ReadSensorByteArray((int)Parameter.DATALOGEXTENDED);
            return datalogextended;
        }
        /// <summary>
        /// Read-or-queue switch for DATALOGEXTENDED.
        /// </summary>
        public byte[] ResetDataLogExtended(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetDataLogExtended();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.DATALOGEXTENDED;
                temp.ParamNumber = (int)Parameter.DATALOGEXTENDED;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Fetches the DATALOGDOUBLEEXTENDED array, held in datalogdoubleextended.
        /// </summary>
        public byte[] ResetDataLogDoubleExtended()
        {
            datalogdoubleextended = ReadSensorByteArray((int)Parameter.DATALOGDOUBLEEXTENDED);
            return datalogdoubleextended;
        }
        /// <summary>
        /// Read-or-queue switch for DATALOGDOUBLEEXTENDED.
        /// </summary>
        public byte[] ResetDataLogDoubleExtended(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetDataLogDoubleExtended();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.DATALOGDOUBLEEXTENDED;
                temp.ParamNumber = (int)Parameter.DATALOGDOUBLEEXTENDED;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Fetches the DATALOGMULTIPLE array and caches it in datalogmultiple.
        /// </summary>
        public byte[] ResetDataLogMultiple()
        {
            datalogmultiple = ReadSensorByteArray((int)Parameter.DATALOGMULTIPLE);
            return datalogmultiple;
        }
        /// <summary>
        /// Reads DATALOGMULTIPLEFUNSCALED but stores it in datalogmultiple2, the same field
        /// ResetDataLogMultiple2 fills. Whichever of the two ran last decides what that field
        /// holds. It has no queued overload.
        /// </summary>
        public byte[] ResetDataLogMultipleFilteredUnscaled()
        {
            datalogmultiple2 = ReadSensorByteArray((int)Parameter.DATALOGMULTIPLEFUNSCALED);
            return datalogmultiple2;
        }
        /// <summary>
        /// Read-or-queue switch for DATALOGMULTIPLE.
        /// </summary>
        public byte[] ResetDataLogMultiple(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetDataLogMultiple();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.DATALOGMULTIPLE;
                temp.ParamNumber = (int)Parameter.DATALOGMULTIPLE;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }
        /// <summary>
        /// Fetches DATALOGMULTIPLE2 into datalogmultiple2, replacing any result left there by the
        /// filtered-unscaled reader.
        /// </summary>
        public byte[] ResetDataLogMultiple2()
        {
            datalogmultiple2 = ReadSensorByteArray((int)Parameter.DATALOGMULTIPLE2);
            return datalogmultiple2;
        }
        /// <summary>
        /// Read-or-queue switch for DATALOGMULTIPLE2.
        /// </summary>
        public byte[] ResetDataLogMultiple2(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ResetDataLogMultiple2();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.READVARIABLE;
                temp.ReturnValue = new byte[0];
                temp.SendParameter = Parameter.DATALOGMULTIPLE2;
                temp.ParamNumber = (int)Parameter.DATALOGMULTIPLE2;
                taskqueue.Add(temp);
                return new byte[1];
            }
        }

        //Command Variables
        public HS_STATUS ActionCommitToFlash()
        {
            // Only a reply equal to "!" counts as success. Any other reply, including an empty
            // string or null (String.Compare puts null before every string), gives HS_FAIL.
            if (String.Compare(ActionToSensor((int)Action.COMMITTOFLASH), "!") == 0)
                return HS_STATUS.HS_SUCCESS;
            else
                return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// The queued request is an ACTION whose SendParameter is the Parameter member and whose
        /// ParamNumber is the Action code. HS_SUCCESS here only means the request was queued, not
        /// that the flash commit happened.
        /// </summary>
        public HS_STATUS ActionCommitToFlash(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ActionCommitToFlash();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.ACTION;
                temp.ReturnValue = "";
                temp.SendParameter = Parameter.COMMITTOFLASH;
                temp.ParamNumber = (int)Action.COMMITTOFLASH;
                taskqueue.Add(temp);
                return HS_STATUS.HS_SUCCESS;
            }
        }
        /// <summary>
        /// IsAveraging is cleared before the command is sent. The local flag therefore reads off
        /// even when the sensor does not answer "!".
        /// </summary>
        public HS_STATUS ActionAverageOFF()
        {
            IsAveraging = false;
            if (String.Compare(ActionToSensor((int)Action.AVERAGEOFF), "!") == 0)
                return HS_STATUS.HS_SUCCESS;
            else
                return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// Clears IsAveraging at once on both paths. On the queued path this happens before the
        /// queued command has been sent.
        /// </summary>
        public HS_STATUS ActionAverageOFF(Boolean AddToQueue)
        {
            IsAveraging = false;
            if (!AddToQueue)
            {
                return ActionAverageOFF();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.ACTION;
                temp.ReturnValue = "";
                temp.SendParameter = Parameter.AVERAGEOFF;
                temp.ParamNumber = (int)Action.AVERAGEOFF;
                taskqueue.Add(temp);
                return HS_STATUS.HS_SUCCESS;
            }
        }
        /// <summary>
        /// IsAveraging is set only after a "!" reply, unlike the OFF action, which clears it
        /// unconditionally.
        /// </summary>
        public HS_STATUS ActionAverageON()
        {
            if (String.Compare(ActionToSensor((int)Action.AVERAGEON), "!") == 0)
            {
                IsAveraging = true;
                return HS_STATUS.HS_SUCCESS;
            }
            else
                return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// The queued branch does not set IsAveraging. The flag changes only when the direct
        /// ActionAverageON runs and gets "!".
        /// </summary>
        public HS_STATUS ActionAverageON(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ActionAverageON();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.ACTION;
                temp.ReturnValue = "";
                temp.SendParameter = Parameter.AVERAGEON;
                temp.ParamNumber = (int)Action.AVERAGEON;
                taskqueue.Add(temp);
                return HS_STATUS.HS_SUCCESS;
            }
        }
        /// <summary>
        /// Sends the calibration-status action, stores the raw reply in calibratestatus, and
        /// reports the outcome through the AirWaterCalWritten event when a handler is attached.
        /// </summary>
        public string ActionCalibrateStatus()
        {
            try
            {
                calibratestatus = ActionToSensor((int)Action.CALIBRATESTATUS);
                int status;

                bool isNumber = int.TryParse(calibratestatus, out status);

                // Reply "0" or "1": calibration data is read back and HS_SUCCESS is raised. Reply
                // "2": data is read back but HS_FAIL is raised. Anything else raises HS_BUSY,
                // including "3" and a non-numeric reply; TryParse leaves status at 0 with isNumber
                // false, and 0 is not 2.
                if (isNumber && (status == 1 || status == 0))
                {
                    ReadCalibrationData();
                    if (AirWaterCalWritten != null)
                        AirWaterCalWritten(this, HS_STATUS.HS_SUCCESS);
                }
                else if (status == 2)
                {
                    ReadCalibrationData();
                    if (AirWaterCalWritten != null)
                        AirWaterCalWritten(this, HS_STATUS.HS_FAIL);
                }
                else
                {
                    if (AirWaterCalWritten != null)
                        AirWaterCalWritten(this, HS_STATUS.HS_BUSY);
                }
                // The raw reply string is returned, not the HS_STATUS sent to the event, so
                // callers must parse it themselves.
                return calibratestatus;
            }
            catch
            {
                //Handler for sensor send parameters
                if (AirWaterCalWritten != null)
                    AirWaterCalWritten(this, HS_STATUS.HS_FAIL);
                // An exception anywhere above, including one from ReadCalibrationData, raises
                // HS_FAIL and returns the string "0".
                return "0";
            }

        }
        /// <summary>
        /// The queued branch returns an empty string and raises no event. The status is only
        /// interpreted when the direct method runs.
        /// </summary>
        public string ActionCalibrateStatus(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ActionCalibrateStatus();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.ACTION;
                temp.ReturnValue = "";
                temp.SendParameter = Parameter.CALIBRATESTATUS;
                temp.ParamNumber = (int)Action.CALIBRATESTATUS;
                taskqueue.Add(temp);
                return "";
            }
        }
        public HS_STATUS ActionCalibrate()
        {
            // The condition passes when customconfigs is one of HPORBPRE214, HPORBPOST214, HPORB2,
            // HM07, HT02, HL01 or HP03, when IsMultiMode is true, or when IsModeRestricted is
            // true. Every other case skips the sensor and fails.
            if (!((customconfigs != SensorConfig.HPORBPRE214) && (customconfigs != SensorConfig.HPORBPOST214) && (customconfigs != SensorConfig.HPORB2) && (customconfigs != SensorConfig.HM07) && (customconfigs != SensorConfig.HT02) && (customconfigs != SensorConfig.HL01) && (customconfigs != SensorConfig.HP03) && (!IsMultiMode)) || IsModeRestricted)
            {
                string reply = ActionToSensor((int)Action.CALIBRATE);
                // Both "0" and "!" are accepted as a successful calibrate reply.
                if ((String.Compare(reply, "0") == 0) || (String.Compare(reply, "!") == 0))
                {
                    return HS_STATUS.HS_SUCCESS;
                }
                else
                {
                    return HS_STATUS.HS_FAIL;
                }
            }
            else
            {
                //Handler for sensor send parameters

                if (AirWaterCalWritten != null)
                    AirWaterCalWritten(this, HS_STATUS.HS_FAIL);
                // A rejected configuration reports HS_FAIL through AirWaterCalWritten as well as
                // through the return value, without contacting the sensor.
                return HS_STATUS.HS_FAIL;
            }
        }
        /// <summary>
        /// The queued request bypasses the configuration check above, and HS_SUCCESS means only
        /// that it was queued.
        /// </summary>
        public HS_STATUS ActionCalibrate(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ActionCalibrate();
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.ACTION;
                temp.ReturnValue = "";
                temp.SendParameter = Parameter.CALIBRATE;
                temp.ParamNumber = (int)Action.CALIBRATE;
                taskqueue.Add(temp);
                return HS_STATUS.HS_SUCCESS;
            }
        }
        public HS_STATUS ActionUpdateAddress(int NewAddress)
        {
            // The payload is the current id, a space, then the new address. For example, an id of
            // 7 and NewAddress 12 send "7 12".
            string send = id + " " + Convert.ToString(NewAddress);
            if (String.Compare(ActionToSensor((int)Action.CHANGEADDRESS, send), "!") == 0)
            {
                // The local sensoraddress changes only after a "!" acknowledgement, so on failure
                // the object keeps the old address.
                sensoraddress = NewAddress;
                return HS_STATUS.HS_SUCCESS;
            }
            else
                return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// The queued request carries NewAddress in ReturnValue. sensoraddress is not updated on
        /// this path.
        /// </summary>
        public HS_STATUS ActionUpdateAddress(int NewAddress, Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ActionUpdateAddress(NewAddress);
            }
            else
            {
                SensorUpdate temp = new SensorUpdate();
                temp.MessageTyperequired = HydroLink.MessageType.ACTION;
                temp.ReturnValue = NewAddress;
                temp.SendParameter = Parameter.CHANGEADDRESS;
                temp.ParamNumber = (int)Action.CHANGEADDRESS;
                taskqueue.Add(temp);
                return HS_STATUS.HS_SUCCESS;
            }
        }
        /// <summary>
        /// Backup and restore use the same "!" success rule as the other actions and have no queued
        /// overloads.
        /// </summary>
        public HS_STATUS ActionBackupConfigurationToFlash()
        {
            return (String.Compare(ActionToSensor((int)Action.BACKUPFLASH), "!") == 0) ? HS_STATUS.HS_SUCCESS : HS_STATUS.HS_FAIL;
        }
        public HS_STATUS ActionRestoreConfigurationToFlash()
        {
            return (String.Compare(ActionToSensor((int)Action.RESTOREFLASH), "!") == 0) ? HS_STATUS.HS_SUCCESS : HS_STATUS.HS_FAIL;
        }

        //Read Arrays
        public void ReadCalibrationCoefficients()
        {
            // In multi-mode or restricted mode, one MODECAL string is split on runs of whitespace
            // into the per-mode coefficients before the common reads below.
            if (IsMultiMode || IsModeRestricted)
            {
                string[] coefficients = Regex.Split(ReadSensorString((int)Parameter.MODECAL), @"\s+");

                // With fewer than 18 tokens the mode coefficients keep their previous values. For
                // any single token that fails to parse, TryParse writes 0 into that field.
                if (coefficients.Length >= 18)
                {
                    // Tokens come in A, B, C triples, in the order F, A, V, E, I, then the final
                    // triple for the fields with no mode suffix.
                    double.TryParse(coefficients[0], out calibcoeffAModeF);
                    double.TryParse(coefficients[1], out calibcoeffBModeF);
                    double.TryParse(coefficients[2], out calibcoeffCModeF);

                    double.TryParse(coefficients[3], out calibcoeffAModeA);
                    double.TryParse(coefficients[4], out calibcoeffBModeA);
                    double.TryParse(coefficients[5], out calibcoeffCModeA);

                    double.TryParse(coefficients[6], out calibcoeffAModeV);
                    double.TryParse(coefficients[7], out calibcoeffBModeV);
                    double.TryParse(coefficients[8], out calibcoeffCModeV);

                    double.TryParse(coefficients[9], out calibcoeffAModeE);
                    double.TryParse(coefficients[10], out calibcoeffBModeE);
                    double.TryParse(coefficients[11], out calibcoeffCModeE);

                    double.TryParse(coefficients[12], out calibcoeffAModeI);
                    double.TryParse(coefficients[13], out calibcoeffBModeI);
                    double.TryParse(coefficients[14], out calibcoeffCModeI);

                    double.TryParse(coefficients[15], out calibcoeffAMode);
                    double.TryParse(coefficients[16], out calibcoeffBMode);
                    double.TryParse(coefficients[17], out calibcoeffCMode);
                }
            }
            // The A, B, C coefficients and SSD index 0 are read for every configuration, whether
            // or not the MODECAL step ran.
            ReadCalibrationCoefficientA();
            ReadCalibrationCoefficientB();
            ReadCalibrationCoefficientC();
            ReadCalibrationSSD(0);
            // The BRIX coefficients A to D are read only for HT01, HT02, HT03, HPSE2, HPSE3 and
            // HPBX01.
            if (CustomConfigs == SensorConfig.HT01 || CustomConfigs == SensorConfig.HT02 || CustomConfigs == SensorConfig.HT03 || CustomConfigs == SensorConfig.HPSE2 || CustomConfigs == SensorConfig.HPSE3 || CustomConfigs == SensorConfig.HPBX01)
            {
                ReadBRIXCoefficientA();
                ReadBRIXCoefficientB();
                ReadBRIXCoefficientC();
                ReadBRIXCoefficientD();
            }
            ReadInputUse();
            // Calibration type, rules, name and the current calibration in use are fetched only in
            // multi-mode or restricted mode.
            if (IsMultiMode || IsModeRestricted)
            {
                ReadConfigCalibrationType();
                ReadConfigCalibrationRules();
                ReadConfigCalibrationName();
                ReadCurrentCalibrationInUse();
            }
        }

        /// <summary>
        /// Runs the individual output, input and alarm reads one after another. It is also the
        /// fallback for ReadConfigInterfaceConfiguration.
        /// </summary>
        public void ReadIOConfiguration()
        {
            //Configuration
            ReadConfigOutputType();
            ReadConfigOutputVariable();
            ReadConfigOutput2Variable();

            ReadOutputLowMoisture();
            ReadOutputHighMoisture();

            ReadInputUse();
            ReadIO2Use();
            ReadConfigMaterialTempLowAlarm();
            ReadConfigMaterialTempHighAlarm();
            ReadAlarmMode();
        }

        /// <summary>
        /// Reads the frequency and amplitude air/water calibration points. ActionCalibrateStatus
        /// calls this when a calibration has finished.
        /// </summary>
        public void ReadCalibrationData()
        {
            ReadFrequencyAirCalibration();
            ReadFrequencyWaterCalibration();
            ReadAmplitudeAirCalibration();
            ReadAmplitudeWaterCalibration();
        }

        /// <summary>
        /// Writes the four calibration values currently held in the properties back to the sensor,
        /// then raises HS_SUCCESS on AirWaterCalWritten once the four writes have returned.
        /// </summary>
        public void WriteCalibrationData()
        {
            WriteFrequencyAirCalibration(FrequencyAirCalibration);
            WriteFrequencyWaterCalibration(FrequencyWaterCalibration);
            WriteAmplitudeAirCalibration(AmplitudeAirCalibration);
            WriteAmplitudeWaterCalibration(AmplitudeWaterCalibration);

            if (AirWaterCalWritten != null)
                AirWaterCalWritten(this, HS_STATUS.HS_SUCCESS);
        }

        /// <summary>
        /// Reads the offsets, frequency coefficients and amplitude coefficients for the
        /// electronics, resonator and material temperatures.
        /// </summary>
        public void ReadTemperatureCompensation()
        {
            //Temperature Offsets
            ReadElectronicsTemperatureOffset();
            ReadResonatorTemperatureOffset();
            ReadMaterialTemperatureOffset();

            //Temperature Coefficients
            ReadElectronicsFrequencyCoefficient();
            ReadResonatorFrequencyCoefficient();
            ReadMaterialFrequencyCoefficient();

            //Amplitude Coefficients
            ReadElectronicsAmplitudeCoefficient();
            ReadResonatorAmplitudeCoefficient();
            ReadMaterialAmplitudeCoefficient();
        }

        public void ReadConfigInterfaceConfiguration()
        {
            // HS0102 sensors get one combined interface reply; other sensors go straight to the
            // individual reads.
            if (IsHS0102())
            {
                string reply = ReadSensorString((int)Parameter.CONFIGINTERFACECONFIG);
                // Splitting on single spaces and dropping empty entries means runs of spaces
                // between values do not create blank fields.
                string[] fields = reply.Split(' ').Where(x => !string.IsNullOrEmpty(x)).ToArray();

                // Only a reply with exactly nine fields is parsed by position; any other count
                // falls back to the individual reads.
                if (fields.Length == 9)
                {
                    try
                    {
                        configoutputtype = Convert.ToInt32(fields[0]);
                        // The digits give the variable number and the last character gives the
                        // mode. For example, "12A" yields output variable 12 and Mode.A. A field
                        // with no digits makes Int32.Parse throw, which leads to the fallback.
                        string outvariable = System.Text.RegularExpressions.Regex.Match(fields[1], @"\d+").Value;
                        outputvariable = Int32.Parse(outvariable);
                        
                        // 'G', 'H' and any unlisted trailing letter leave
                        // configOutput1VariableMode unchanged.
                        switch(fields[1][fields[1].Length-1])
                        {
                            case 'F':
                                configOutput1VariableMode = (int)Mode.F;
                                break;
                            case 'A':
                                configOutput1VariableMode = (int)Mode.A;
                                break;
                            case 'V':
                                configOutput1VariableMode = (int)Mode.V;
                                break;
                            case 'E':
                                configOutput1VariableMode = (int)Mode.E;
                                break;
                            case 'I':
                                configOutput1VariableMode = (int)Mode.I;
                                break;
                            case 'G':
                                break;
                            case 'H':
                                break;
                        }
                        string outvariable2 = System.Text.RegularExpressions.Regex.Match(fields[2], @"\d+").Value;
                        output2variable = Int32.Parse(outvariable2);

                        // Same digits-plus-mode-letter decoding as the first output, applied to
                        // the second output's field.
                        switch (fields[2][fields[2].Length - 1])
                        {
                            case 'F':
                                configOutput2VariableMode = (int)Mode.F;
                                break;
                            case 'A':
                                configOutput2VariableMode = (int)Mode.A;
                                break;
                            case 'V':
                                configOutput2VariableMode = (int)Mode.V;
                                break;
                            case 'E':
                                configOutput2VariableMode = (int)Mode.E;
                                break;
                            case 'I':
                                configOutput2VariableMode = (int)Mode.I;
                                break;
                            case 'G':
                                break;
                            case 'H':
                                break;
                        }
                        // Fields 3 to 6 are the moisture output range and the two input uses,
                        // parsed with the current culture. Fields 7 and 8 are not used here.
                        outputlowmoisture = Convert.ToDouble(fields[3]);
                        outputhighmoisture = Convert.ToDouble(fields[4]);
                        inputuse = Convert.ToInt32(fields[5]);
                        io2use = Convert.ToInt32(fields[6]);

                    }
                    catch
                    {
                        // Fields assigned before the exception keep their new values unless the
                        // fallback reads replace them.
                        ReadIOConfiguration();
                    }
                }
                else
                {
                    ReadIOConfiguration();
                }
                // io2use is read again individually after every HS0102 attempt, even when field 6
                // parsed successfully.
                ReadIO2Use();
            }
            else
            {
                 ReadIOConfiguration();
            }
        }
        public void ReadConfigSigProcConfiguration()
        {
            if (IsHS0102())
            {
                // HS0102 sensors return the signal-processing settings in one reply; other sensors
                // use the three fallback groups.
                string reply = ReadSensorString((int)Parameter.CONFIGSIGPROCCONFIG);
                string[] fields = reply.Split(' ').Where(x => !string.IsNullOrEmpty(x)).ToArray();

                // Exactly 18 fields are required. Field 13 is skipped; field 14 is the high and
                // field 15 the low material temperature alarm.
                if (fields.Length == 18)
                {
                    try
                    {
                        avholddelay = Convert.ToInt32(fields[0]);
                        smoothtime = Convert.ToInt32(fields[1]);
                        slewpos = Convert.ToInt32(fields[2]);
                        slewneg = Convert.ToInt32(fields[3]);

                        dsptype = Convert.ToInt32(fields[4]);
                        autotracktime = Convert.ToInt32(fields[5]);
                        autotrackdeviationthreshold = Convert.ToDouble(fields[6]);
                        averageincludelow = Convert.ToDouble(fields[7]);
                        averageincludehigh = Convert.ToDouble(fields[8]);

                        unscaledincludelow = Convert.ToDouble(fields[9]);
                        unscaledincludehigh = Convert.ToDouble(fields[10]);
                        configaveragingmode = Convert.ToInt32(fields[11]);
                        confighydrolabmeasurementtime = Convert.ToInt32(fields[12]);
                        configMaterialTempHighAlarm = Convert.ToDouble(fields[14]);
                        configMaterialTempLowAlarm = Convert.ToDouble(fields[15]);
                        unscaledtype = Convert.ToInt32(fields[16]);
                        unscaledtype2 = Convert.ToInt32(fields[17]);
                    }
                    catch
                    {
                        // The fallback runs the filter, averaging/autotrack and signal-processing
                        // group reads, overwriting whatever the partial parse had set.
                        ReadFilterSettings();
                        ReadAveragingAndAutotrackSettings();
                        ReadSigProcConfiguration();
                    }
                }
                else
                {
                    ReadFilterSettings();
                    ReadAveragingAndAutotrackSettings();
                    ReadSigProcConfiguration();
                }
            }
            else
            {
                ReadFilterSettings();
                ReadAveragingAndAutotrackSettings();
                ReadSigProcConfiguration();
            }

        }
        public void ReadConfigSystemCalibration()
        {
            if (IsHS0102())
            {
                // Requests the CONFIGSIGPROCCONFIG parameter but parses the result only when it
                // has exactly 13 fields.
                string reply = ReadSensorString((int)Parameter.CONFIGSIGPROCCONFIG);
                string[] fields = reply.Split(' ').Where(x => !string.IsNullOrEmpty(x)).ToArray();

                if (fields.Length == 13)
                {
                    try
                    {
                        // Layout: fields 0–3 are the air/water frequency and amplitude calibration
                        // points, 4–6 the temperature offsets, 7–9 the frequency coefficients and
                        // 10–12 the amplitude coefficients, each group ordered electronics,
                        // resonator, material.
                        frequencyaircal = Convert.ToDouble(fields[0]);
                        frequencywatercal = Convert.ToDouble(fields[1]);
                        amplitudeaircal = Convert.ToDouble(fields[2]);
                        amplitudewatercal = Convert.ToDouble(fields[3]);

                        electempoffset = Convert.ToDouble(fields[4]);
                        restempoffset = Convert.ToDouble(fields[5]);
                        materialtempoffset = Convert.ToDouble(fields[6]);

                        elecfreqcoeff = Convert.ToDouble(fields[7]);
                        resfreqcoeff = Convert.ToDouble(fields[8]);
                        matfreqcoeff = Convert.ToDouble(fields[9]);

                        elecampcoeff = Convert.ToDouble(fields[10]);
                        resampcoeff = Convert.ToDouble(fields[11]);
                        matampcoeff = Convert.ToDouble(fields[12]);
                    }
                    catch
                    {
                        // A parse failure or a wrong field count falls back to
                        // ReadSignalCalibrationSettings.
                        ReadSignalCalibrationSettings();
                    }
                }
                else
                {
                    ReadSignalCalibrationSettings();
                }
            }
            else
            {
                ReadSignalCalibrationSettings();
            }
        }

        /// <summary>
        /// Reads the unscaled types, averaging mode, smoothing, slew limits, DSP type and filter
        /// include/seed settings one by one.
        /// </summary>
        public void ReadFilterSettings()
        {
            //Filter Settings
            ReadUnscaledType();
            ReadUnscaledType2();
            ReadConfigAveragingMode();
            ReadSmoothTime();
            ReadPositiveSlew();
            ReadNegativeSlew();
            ReadDSPType();

            ReadFilterInclude();
            ReadFilterSeedPoint();
        }
        /// <summary>
        /// ReadConfigAveragingMode is called here and also in ReadFilterSettings, so the
        /// signal-processing fallback reads it twice.
        /// </summary>
        public void ReadAveragingAndAutotrackSettings()
        {
            ReadAverageHoldDelay();

            ReadConfigAveragingMode();

            ReadAverageIncludeLow();
            ReadAverageIncludeHigh();
            ReadUnscaledIncludeLow();
            ReadUnscaledIncludeHigh();

            ReadAutotrackTime();
            ReadAutotrackDeviationThreshold();
        }
    }
}
