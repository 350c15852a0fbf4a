using System;

namespace SensorClassCore
{
    // This view of the sensor class has the read functions
    public partial class Sensor
    {
        /////////////////////////
        // Identification Reads//
        /////////////////////////
        #region
        // Sensor ID read function.
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// Returns the sensor ID
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public string ReadSensorID(Boolean AddToQueue)
        {
            // With AddToQueue true nothing is read here; the queue item only records what to read,
            // and the method returns at once either way.
            if (!AddToQueue)
            {
                return ReadSensorID();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = "";
                queueitem.SendParameter = Parameter.ID;
                queueitem.ParamNumber = 33;
                taskqueue.Add(queueitem);
                // The empty string is a placeholder, not the ID. The real value is delivered later
                // through the queue.
                return "";
            }
        }

        // Sensor Name read function.
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// Returns the sensor name
        /// </summary>
        /// <returns></returns>
        public string ReadSensorName()
        {
            // Only these five configurations read the name from the sensor. Every other one skips
            // the comms, caches "-99" in sensorname and returns it, so callers must treat that
            // string as meaning no name is available.
            if ( (customconfigs == SensorConfig.HPORB2)
                || (customconfigs == (SensorConfig.HT02))
                || (customconfigs == (SensorConfig.HM07))
                || (customconfigs == (SensorConfig.HL01))
                || (customconfigs == (SensorConfig.HP03)))
            {
                sensorname = ReadSensorString(41);
            }
            else
            {
                sensorname = "-99";
            }
            return(sensorname);
        }

        /// <summary>
        /// returns the sensor name
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public string ReadSensorName(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadSensorName();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = "";
                queueitem.SendParameter = Parameter.SENSORNAME;
                // The queued read uses parameter 41, the same number as the immediate read and the
                // write. Keep all three paths on one number.
                queueitem.ParamNumber = 41;
                taskqueue.Add(queueitem);
                return "";
            }
        }

        // This writes the name of the sensor
        // AddToQueue = false: We want an immediate return of the requested  action
        // AddToQueue = true: We want the action performed at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// writes the name of the sensor
        /// </summary>
        /// <param name="NewName"></param>
        /// <returns></returns>
        public HS_STATUS WriteSensorName(String NewName)
        {
            HS_STATUS success=HS_STATUS.HS_FAIL;
            // A write is attempted only for the current products listed first. Older models, and
            // any configuration not named, fail with HS_FAIL and nothing is sent.
            switch (customconfigs)
            {
                // These are the current products
                case (SensorConfig.HP03):
                case SensorConfig.HM07:
                case (SensorConfig.HT02):
                case (SensorConfig.HPORB2):
                case (SensorConfig.HL01):
                case (SensorConfig.HL02):
                case (SensorConfig.HP04):
                case (SensorConfig.CMP01):
                case (SensorConfig.HM08):
                case (SensorConfig.HMXT):
                case (SensorConfig.HPORB3):
                case (SensorConfig.HPSE2):
                case (SensorConfig.HPSE3):
                case (SensorConfig.HPBX01):
                case (SensorConfig.HT03):
                case (SensorConfig.HPXT2):
                case (SensorConfig.HPXT_EX):
                case (SensorConfig.HMXT_EX):
                    // The cached sensorname changes only after the sensor reports success, so a
                    // failed write leaves the previous name in place.
                    if (WriteToSensor(41, NewName) == HS_STATUS.HS_SUCCESS)
                    {
                        sensorname = NewName;
                        success = HS_STATUS.HS_SUCCESS;
                    }
                    else
                    {
                        success = HS_STATUS.HS_FAIL;
                    }
                    break;


                // Old Sensors that can not be changed
                case (SensorConfig.HP02V2):
                case (SensorConfig.HM05V1PRE15):
                case (SensorConfig.HM05V1POST15):
                case (SensorConfig.HM06):
                case (SensorConfig.HT01):
                case (SensorConfig.HPORB):
                case (SensorConfig.HPORB2PRE117):
                case SensorConfig.FMCRBLTINVALID:
                case SensorConfig.HM01:
                case (SensorConfig.HP02):
                case (SensorConfig.HM02):
                case (SensorConfig.HP01):
                case (SensorConfig.HM01V2):
                case (SensorConfig.HM03):
                case (SensorConfig.HM04):
                case SensorConfig.HTXT:
                // Configurations added to SensorConfig later land in default and are refused until
                // they are listed with the current products above.
                default:
                    success = HS_STATUS.HS_FAIL;
                    break;

            }
            return (success);
        }

        /// <summary>
        /// writes the name of the sensor
        /// </summary>
        /// <param name="NewName"></param>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public HS_STATUS WriteSensorName(String NewName, Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteSensorName(NewName);
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Write;
                // For a queued write, ReturnValue carries the new name to send. Queued reads put
                // only a type placeholder here.
                queueitem.ReturnValue = NewName;
                queueitem.SendParameter = Parameter.SENSORNAME;
                queueitem.ParamNumber = 41;
                taskqueue.Add(queueitem);
                return HS_STATUS.HS_SUCCESS;    // We return success because the communications will be handled in the background.
                                                // We will raise an SensorEvent and/or SensorQueueEvent at some point in the future with the success/failure message
            }
        }

        /// <summary>
        /// returns the firmware version
        /// </summary>
        /// <returns></returns>
        public string ReadSensorFirmwareVersion()
        {
            firmwareversion = ReadSensorString(50);
            // The firmware string must be read first because it decides whether producttype needs
            // refreshing. When it contains either tag, a second message reads the sensor type and
            // overwrites producttype.
            if (firmwareversion.Contains("HS0077") || firmwareversion.Contains("HS0089"))
            {
                producttype = ReadSensorType();	// Must do this for the HPORB
            }
            return firmwareversion;
        }

        /// <summary>
        /// returns the firmware version
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public string ReadSensorFirmwareVersion(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadSensorFirmwareVersion();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = "";
                queueitem.SendParameter = Parameter.FIRMWAREVERSION;
                queueitem.ParamNumber = 50;
                taskqueue.Add(queueitem);
                return "";
            }
        }
        #endregion

        ////////////////////
        // Moisture Reads //
        ////////////////////
        #region
        // reads the raw moisture and updates in the moisture property
        /// <summary>
        /// Returns raw moisture and updates in the moisture property
        /// </summary>
        /// <returns></returns>
        public Double ReadRawMoisture()
        {
            rawmoisture = ReadSensorDouble(60);
            return rawmoisture;
        }

        // Mode specific RMM reads
        /// <summary>
        /// Returns the mode specific RMM
        /// </summary>
        /// <param name="ModeToRead"></param>
        /// <returns></returns>
        public Double ReadRawMoisture(Mode ModeToRead)
        {
            // The reading is cached in a field picked by mode. A mode with no case below is still
            // returned but not cached anywhere.
            Double mode_rmm = ReadSensorDouble(60, ModeToRead);
            switch (ModeToRead)
            {
                case (Mode.Standard):
                    rawmoisturemodef = mode_rmm;
                break;
                case(Mode.Amplitude):
                    rawmoisturemodea = mode_rmm;
                break;
                case(Mode.Voltage):
                    rawmoisturemodev = mode_rmm;
                break;
                case(Mode.Energy):
                    rawmoisturemodee = mode_rmm;
                break;
                case(Mode.Intensity):
                    rawmoisturemodei = mode_rmm;
                break;
                case(Mode.Legacy):
                    rawmoisture = mode_rmm;
                break;
            }
            return(mode_rmm);
        }

        // This reads the raw moisture
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// Returns raw moisture and updates in the moisture property
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadRawMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadRawMoisture();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.RAWMOISTURE;
                queueitem.ParamNumber = 60;
                taskqueue.Add(queueitem);
                // Zero is returned as a placeholder while the read waits in the queue. It looks
                // the same as a real reading of zero, so callers of the queued form must ignore
                // it.
                return 0;
            }
        }

        /// <summary>
        /// returns the filtered moisture and updates in the moisture property
        /// </summary>
        /// <returns></returns>
        public Double ReadFilteredMoisture()
        {
            filteredmoisture = ReadSensorDouble(61);
            return filteredmoisture;
        }

        // Mode specific FMM reads
        /// <summary>
        /// Returns mode specific FMM reads
        /// </summary>
        /// <param name="ModeToRead"></param>
        /// <returns></returns>
        public Double ReadFilteredMoisture(Mode ModeToRead)
        {
            // Each mode caches into its own field. Mode.Legacy shares filteredmoisture with
            // ReadFilteredMoisture(), so a Legacy read replaces whatever the mode-less read left
            // there.
            Double mode_fmm = ReadSensorDouble(61, ModeToRead);
            switch (ModeToRead)
            {
                case (Mode.Standard):
                    filteredmoisturemodef = mode_fmm;
                    break;
                case (Mode.Amplitude):
                    filteredmoisturemodea = mode_fmm;
                    break;
                case (Mode.Voltage):
                    filteredmoisturemodev = mode_fmm;
                    break;
                case (Mode.Energy):
                    filteredmoisturemodee = mode_fmm;
                    break;
                case (Mode.Intensity):
                    filteredmoisturemodei = mode_fmm;
                    break;
                case (Mode.Legacy):
                    filteredmoisture = mode_fmm;
                    break;
            }
            return (mode_fmm);
        }

        // This reads the filtered moisture
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// returns the filtered moisture and updates in the moisture property
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadFilteredMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadFilteredMoisture();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.FILTEREDMOISTURE;
                queueitem.ParamNumber = 61;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        /// <summary>
        /// returns the average moisture and updates in the moisture property
        /// </summary>
        /// <returns></returns>
        public Double ReadAverageMoisture()
        {
            averagemoisture = ReadSensorDouble(62);
            return averagemoisture;
        }

        // Mode specific average moisture reads
        /// <summary>
        /// Returns mode specific average moisture
        /// </summary>
        /// <param name="ModeToRead"></param>
        /// <returns></returns>
        public Double ReadAverageMoisture(Mode ModeToRead)
        {
            // Mode.Legacy writes the same averagemoisture field as the mode-less read, so the two
            // overwrite each other. A mode with no case is returned but not cached.
            Double mode_amm = ReadSensorDouble(62, ModeToRead);
            switch (ModeToRead)
            {
                case (Mode.Standard):
                    averagemoisturemodef = mode_amm;
                    break;
                case (Mode.Amplitude):
                    averagemoisturemodea = mode_amm;
                    break;
                case (Mode.Voltage):
                    averagemoisturemodev = mode_amm;
                    break;
                case (Mode.Energy):
                    averagemoisturemodee = mode_amm;
                    break;
                case (Mode.Intensity):
                    averagemoisturemodei = mode_amm;
                    break;
                case (Mode.Legacy):
                    averagemoisture = mode_amm;
                    break;
            }

            return (mode_amm);
        }

        // This reads the average moisture
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// returns the average moisture and updates in the moisture property
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadAverageMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadAverageMoisture();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.AVERAGEMOISTURE;
                queueitem.ParamNumber = 62;
                taskqueue.Add(queueitem);
                return 0;
            }
        }
        #endregion

        ////////////////////
        // Unscaled Reads //
        ////////////////////
        #region
        // This reads the raw unscaled moisture
        /// <summary>
        /// returns the raw unscaled moisture
        /// </summary>
        /// <returns></returns>
        public Double ReadRawUnscaled()
        {
            rawunscaled = ReadSensorDouble(63);
            return rawunscaled;
        }

        // Mode specific RUM readings
        /// <summary>
        /// Returns mode specific rum readings
        /// </summary>
        /// <param name="ModeToRead"></param>
        /// <returns></returns>
        public Double ReadRawUnscaled(Mode ModeToRead)
        {
            // Mode.Legacy shares rawunscaled with ReadRawUnscaled(), so the last of the two reads
            // wins. A mode with no case is returned but not cached.
            Double mode_rum = ReadSensorDouble(63, ModeToRead);
            switch (ModeToRead)
            {
                case (Mode.Standard):
                    rawunscaledmodef = mode_rum;
                    break;
                case (Mode.Amplitude):
                    rawunscaledmodea = mode_rum;
                    break;
                case (Mode.Voltage):
                    rawunscaledmodev = mode_rum;
                    break;
                case (Mode.Energy):
                    rawunscaledmodee = mode_rum;
                    break;
                case (Mode.Intensity):
                    rawunscaledmodei = mode_rum;
                    break;
                case (Mode.Legacy):
                    rawunscaled = mode_rum;
                    break;
            }
            return (mode_rum);
        }

        // This reads the raw unscaled moisture
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// returns the raw unscaled moisture
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadRawUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadRawUnscaled();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.RAWUNSCALED;
                queueitem.ParamNumber = 63;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        /// <summary>
        /// returns the raw unscaled level 2 moisture
        /// </summary>
        /// <returns></returns>
        public Double ReadRawUnscaled2()
        {
            rawunscaled2 = ReadSensorDouble(45);
            return rawunscaled2;
        }

        // This reads the raw unscaled moisture for HPORng only
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// returns the raw unscaled level 2 moisture
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadRawUnscaled2(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadRawUnscaled2();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.RAWUNSCALED2;
                queueitem.ParamNumber = 45;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        /// <summary>
        /// returns the filtered unscaled level 1 moisture
        /// </summary>
        /// <returns></returns>
        public Double ReadFilteredUnscaled()
        {
            filteredunscaled = ReadSensorDouble(64);
            return filteredunscaled;
        }

        /// <summary>
        /// returns the filtered unscaled level 1 moisture
        /// </summary>
        /// <param name="ModeToRead"></param>
        /// <returns></returns>
        public Double ReadFilteredUnscaled(Mode ModeToRead)
        {
            // Mode.Legacy shares filteredunscaled with the mode-less read. A mode with no case is
            // returned but not cached.
            Double mode_fum = ReadSensorDouble(64, ModeToRead);
            switch (ModeToRead)
            {
                case (Mode.Standard):
                    filteredunscaledmodef = mode_fum;
                    break;
                case (Mode.Amplitude):
                    filteredunscaledmodea = mode_fum;
                    break;
                case (Mode.Voltage):
                    filteredunscaledmodev = mode_fum;
                    break;
                case (Mode.Energy):
                    filteredunscaledmodee = mode_fum;
                    break;
                case (Mode.Intensity):
                    filteredunscaledmodei = mode_fum;
                    break;
                case (Mode.Legacy):
                    filteredunscaled = mode_fum;
                    break;
            }
            return (mode_fum);
        }

        // This reads the filtered unscaled moisture
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// Returns the filtered unscaled, level 1 moisture
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadFilteredUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadFilteredUnscaled();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.FILTEREDUNSCALED;
                queueitem.ParamNumber = 64;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        /// <summary>
        /// returns the filtered level 2 unscaled moisture
        /// </summary>
        /// <returns></returns>
        public Double ReadFilteredUnscaled2()
        {
            filteredunscaled2 = ReadSensorDouble(46);
            return filteredunscaled2;
        }

        // This reads the filtered unscaled moisture for HPORng only
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// Returns the filtered unscaled, level 2 moisture
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadFilteredUnscaled2(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadFilteredUnscaled2();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.FILTEREDUNSCALED2;
                queueitem.ParamNumber = 46;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        /// <summary>
        /// returns the average level 1 unscaled moisture
        /// </summary>
        /// <returns></returns>
        public Double ReadAverageUnscaled()
        {
            averageunscaled = ReadSensorDouble(65);
            return averageunscaled;
        }

        // Mode specific AUM readings
        /// <summary>
        /// returns the mode specifiec average level 1 unscaled moisture
        /// </summary>
        /// <param name="ModeToRead"></param>
        /// <returns></returns>
        public Double ReadAverageUnscaled(Mode ModeToRead)
        {
            // Mode.Legacy shares averageunscaled with the mode-less read. A mode with no case is
            // returned but not cached.
            Double mode_aum = ReadSensorDouble(65, ModeToRead);
            switch (ModeToRead)
            {
                case (Mode.Standard):
                    averageunscaledmodef = mode_aum;
                    break;
                case (Mode.Amplitude):
                    averageunscaledmodea = mode_aum;
                    break;
                case (Mode.Voltage):
                    averageunscaledmodev = mode_aum;
                    break;
                case (Mode.Energy):
                    averageunscaledmodee = mode_aum;
                    break;
                case (Mode.Intensity):
                    averageunscaledmodei = mode_aum;
                    break;
                case (Mode.Legacy):
                    averageunscaled = mode_aum;
                    break;
            }
            return (mode_aum);
        }

        // This reads the average unscaled moisture
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// returns the average level 1 unscaled moisture
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadAverageUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadAverageUnscaled();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.AVERAGEUNSCALED;
                queueitem.ParamNumber = 65;
                taskqueue.Add(queueitem);
                return 0;
            }
        }
        #endregion

        //////////////////
        // Other scaled //
        //////////////////
        #region
        // This read the Brix value
        /// <summary>
        /// returns the Brix value
        /// </summary>
        /// <returns></returns>
        public Double ReadBRIX()
        {
            brix = ReadSensorDouble(74);
            return brix;
        }

        // This reads the Brix value
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// returns the Brix value
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadBRIX(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadBRIX();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.BRIX;
                queueitem.ParamNumber = 74;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        // This reads the strain value
        /// <summary>
        /// returns the strain value
        /// </summary>
        /// <returns></returns>
        public Double ReadStrain()
        {
            strain = ReadSensorDouble(76);
            return strain;
        }

        // This reads the strain value
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// returns the strain value
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadStrain(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadStrain();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.STRAIN;
                queueitem.ParamNumber = 76;
                taskqueue.Add(queueitem);
                return 0;
            }
        }
        #endregion

        ////////////////////
        // Temperature reads
        ////////////////////
        #region
        //////////////////////////////////
        // Electronics Temperature reads//
        //////////////////////////////////

        /// <summary>
        /// returns the electronics temperature
        /// </summary>
        /// <returns></returns>
        public Double ReadElectronicsTemperature()
        {
            electemp = ReadSensorDouble(66);
            return electemp;
        }

        // This reads the electronics temperature
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// returns the electronics temperature
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadElectronicsTemperature(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadElectronicsTemperature();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.ELECTEMP;
                queueitem.ParamNumber = 66;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        ///////////////////////////
        // Resonator Temperature //
        ///////////////////////////

        /// <summary>
        /// returns the resonator temperature
        /// </summary>
        /// <returns></returns>
        public Double ReadResonatorTemperature()
        {
            restemp = ReadSensorDouble(67);	// Read the sensor    
            return restemp;
        }

        // This reads the resonator temperature
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// returns the resonator temperature
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadResonatorTemperature(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadResonatorTemperature();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.RESTEMP;
                queueitem.ParamNumber = 67;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        ///////////////
        // Material  //
        ///////////////

        /// <summary>
        /// returns the material temperature
        /// </summary>
        /// <returns></returns>
        public Double ReadMaterialTemperature()
        {
            // The five listed older models get CommsError at once, without a
            // sensor read, so the result cannot be told apart from a failed read. The queued
            // overload below does not apply this check and queues parameter 75 for any config.
            if ((customconfigs == SensorConfig.HP02V1) || (customconfigs == SensorConfig.HP02V2) || (customconfigs == SensorConfig.HM05V1PRE15) || (customconfigs == SensorConfig.HM05V1POST15) || (customconfigs == SensorConfig.HM06))
            {
                // error
                return CommsError;
            }
            else
            {
                mattemp = ReadSensorDouble(75);
                return mattemp;    // value measured  
            }
        }

        // This reads the material temperature
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// returns the material temperature
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadMaterialTemperature(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadMaterialTemperature();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.MATTEMP;
                queueitem.ParamNumber = 75;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        /// <summary>
        /// returns the minimum temperaturef
        /// </summary>
        /// <returns></returns>
        public Double ReadMinimumTemperature()
        {
            mintemp = ReadSensorDouble(42);
            return mintemp;
        }

        // This reads the minimum temperature
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// returns the minimum material temperature
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadMinimumTemperature(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadMinimumTemperature();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0;
                queueitem.SendParameter = Parameter.MINTEMP;
                queueitem.ParamNumber = 42;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        /// <summary>
        /// returns the maximum material temperature
        /// </summary>
        /// <returns></returns>
        public Double ReadMaximumTemperature()
        {
            maxtemp = ReadSensorDouble(43);
            return maxtemp;
        }

        // This reads the maximum temperature
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// returns the maximum material temperature
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadMaximumTemperature(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadMaximumTemperature();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0;
                queueitem.SendParameter = Parameter.MAXTEMP;
                queueitem.ParamNumber = 43;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        // This reads the maximum resonator temperature
        public Double ReadMaximumResonatorTemperature()
        {
            // This read runs immediately only; there is no queued overload for parameter 310.
            maxtemp = ReadSensorDouble(310);
            return maxtemp;
        }

        // This reads the minimum resonator temperature
        public Double ReadMinimumResonatorTemperature()
        {
            // This read runs immediately only; there is no queued overload for parameter 309.
            mintemp = ReadSensorDouble(309);
            return mintemp;
        }
        #endregion

        ///////////////////
        // Miscellaneous //
        ///////////////////

        #region
        ///////////////////
        // Averaging Status

        /// <summary>
        /// This reads the averaging status
        /// </summary>
        /// <returns></returns>
        public Int32 ReadAveragingStatus()
        {
            averagingstatus = ReadSensorInt(68);
            return averagingstatus;    // value measured
        }
        ///////////////////
        // Run Time
        /// <summary>
        /// This reads the runtime
        /// </summary>
        /// <returns></returns>
        public Int32 ReadRunTime()
        {
            runtime = ReadSensorInt(306);
            return runtime;
        }
        ///////////////////
        // Event Log Entry
        /// <summary>
        /// This reads an event log entry
        /// </summary>
        /// <param name="EventEntryNumber">- Range 0-30</param>
        /// <returns></returns>
        public String ReadEventLogEntry(Int32 EventEntryNumber)
        {
            // Event log entries are read only from a multi-mode or mode-restricted sensor. Any
            // other sensor gets CommsError as text, and errortext says the firmware lacks support;
            // no message is sent.
            if (IsMultiMode || IsModeRestricted)
            {
                try
                {
                    // Parameter 314 takes the entry number as its argument, sent as a space
                    // followed by the number, so entry 7 goes out as " 7". The number is sent as
                    // given, without a range check in this method.
                    HLStatus = hydrolinkcomms.SendMessage(sensoraddress, txnum, HydroLinkCore.HydroLink.MessageType.Read, 314,
									   " " + EventEntryNumber.ToString(), out data, sensortimeout);
		            // A non-success status and a null reply both count as failure. On failure
		            // errortext takes the comms layer's text; on success it is cleared.
		            if ((HLStatus != HydroLinkCore.HydroLink.HLSTATUS.Success) || (data == null))
		            {
                        errortext = hydrolinkcomms.ErrorText;
                        // Failures come back as CommsError converted to a string, so callers must
                        // compare the result with CommsError.ToString() rather than test for an
                        // empty string.
                        return CommsError.ToString();
                    }
                    else
		            {
                        errortext = "";
                        return data;
                     }
                }
                catch
                {
                    // Any exception from the send ends here and becomes the same CommsError
                    // string, so no exception leaves this method.
                    errortext = "Parameter " + Convert.ToString(EventEntryNumber) + " Read Exception";
                    return CommsError.ToString();   // Exception thrown!
                }
            }
            else
            {
                errortext =  "Not supported In this firmware version";
                return CommsError.ToString();   // Not multimode sensor!
            }
        }


        ///////////////////
        // AVERAGING STATUS
        /// <summary>
        /// This reads the averaging status
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Int32 ReadAveragingStatus(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadAveragingStatus();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0;
                queueitem.SendParameter = Parameter.AVERAGINGSTATUS;
                queueitem.ParamNumber = 68;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        /// <summary>
        /// This reads the sensor status
        /// </summary>
        /// <returns></returns>
        public String ReadSensorStatus()
        {                   // Returns a string
            // String.Copy gives the cached sensorstatus its own string instance. It throws if
            // given null, and that exception is not caught here.
            sensorstatus = String.Copy(ReadSensorString(69));
            return sensorstatus;
        }

        /// <summary>
        /// This reads the sensor status
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public String ReadSensorStatus(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadSensorStatus();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = "";
                queueitem.SendParameter = Parameter.SENSORSTATUS;
                queueitem.ParamNumber = 69;
                taskqueue.Add(queueitem);
                return "";
            }
        }

        /// <summary>
        /// reads the auto track value
        /// </summary>
        /// <returns></returns>
        public Double ReadAutotrackValue()
        {
            autotrackvalue = ReadSensorDouble(71);
            return autotrackvalue;
        }

        // This reads the autotrack value
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// reads the auto track value
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadAutotrackValue(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadAutotrackValue();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.AUTOTRACKVALUE;
                queueitem.ParamNumber = 71;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        /// <summary>
        /// reads the auto track deviation
        /// </summary>
        /// <returns></returns>
        public Double ReadAutotrackDeviation()
        {
            autotrackdeviation = ReadSensorDouble(72);
            return autotrackdeviation;
        }

        // This reads the autotrack deviation
        // AddToQueue = false: We want an immediate return of the requested value
        // AddToQueue = true: We want the value returned at a convenient time so the sensor comms do not freeze the application
        // If there is a time when the sensor is not responsive, the request is moved to the retry queue and tried again at a convenient time.
        // This happens in Tasks so the application does not have to handle it
        // The application just needs add a call to ExecuteQueue() to process requests and handle the responses with a subscription to SensorQueueEvent.

        /// <summary>
        /// reads the auto track deviation
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Double ReadAutotrackDeviation(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadAutotrackDeviation();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0.0;
                queueitem.SendParameter = Parameter.AUTOTRACKDEVIATION;
                queueitem.ParamNumber = 72;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        // This reads the signal parameters for the current mode
        /// <summary>
        /// reads the signal parameters for current mode
        /// </summary>
        /// <param name="ModeRequired"></param>
        /// <returns></returns>
        public String ReadSignalParameters(Mode ModeRequired)
        {                   // Returns a string
            // The signal parameters depend on the mode asked for, and the cached signalparameters
            // holds only the last mode read. String.Copy throws on null.
            signalparameters = String.Copy(ReadSensorString(315, ModeRequired));
            return signalparameters;
        }

        /// <summary>
        /// reads the log data
        /// </summary>
        /// <returns></returns>
        public String ReadLogData()
        {                   // Returns a string
            // The cached logdata gets its own string instance through String.Copy, which throws on
            // null.
            logdata = String.Copy(ReadSensorString(73));
            return logdata;
        }


        /// <summary>
        /// reads the log data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public String ReadLogData(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadLogData();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = "";
                queueitem.SendParameter = Parameter.LOGDATA;
                queueitem.ParamNumber = 73;
                taskqueue.Add(queueitem);
                return "";
            }
        }

        /// <summary>
        /// reads the sensor type
        /// </summary>
        /// <returns></returns>
        public Int32 ReadSensorType()
        {
            producttype = ReadSensorInt(78);
            return producttype;
        }

        /// <summary>
        /// reads the sensor type
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public Int32 ReadSensorType(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadSensorType();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = 0;
                queueitem.SendParameter = Parameter.PRODUCTTYPE;
                queueitem.ParamNumber = 78;
                taskqueue.Add(queueitem);
                return 0;
            }
        }

        #endregion

        //////////////////////////////////
        // Fast Trend Datasets  READS //
        //////////////////////////////////
        #region
        // Returns a byte array
        // It is accessed via the trendinfo property

        /// <summary>
        /// returns the fast trend raw unscaled data
        /// </summary>
        /// <returns></returns>
        public byte[] ReadFastTrendRawUnscaled()
        {
            fasttrendrawunscaled = ReadSensorByteArray(80);
            return fasttrendrawunscaled;                // Return the data
        }


        /// <summary>
        /// reads the fast trend raw unscaled data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadFastTrendRawUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadFastTrendRawUnscaled();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.FASTTRENDRAWUNSCALED;
                queueitem.ParamNumber = 80;
                taskqueue.Add(queueitem);
                // The queued form returns a one-byte array as a placeholder, never trend data, so
                // its length must not be taken as a trend size.
                return new byte[] { 0 } ;
            }
        }

        /// <summary>
        /// reads the level2 fast trend raw unscaled data
        /// </summary>
        /// <returns></returns>
        public byte[] ReadFastTrendRawUnscaled2()
        {
            fasttrendrawunscaled2 = ReadSensorByteArray(96);
            return fasttrendrawunscaled2;                // Return the data
        }

        /// <summary>
        /// reads the level2 fast trend raw unscaled data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadFastTrendRawUnscaled2(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadFastTrendRawUnscaled2();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.FASTTRENDRAWUNSCALED2;
                queueitem.ParamNumber = 96;
                taskqueue.Add(queueitem);
                return new byte[] { 0 };
            }
        }

        /// <summary>
        /// returns the fast trend raw moisture data
        /// </summary>
        /// <returns></returns>
        public byte[] ReadFastTrendRawMoisture()
        {
            fasttrendrawmoisture = ReadSensorByteArray(81);
            return fasttrendrawmoisture;                // Return the data
        }

        /// <summary>
        /// returns the fast trend raw moisture data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadFastTrendRawMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadFastTrendRawMoisture();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.FASTTRENDRAWMOISTURE;
                queueitem.ParamNumber = 81;
                taskqueue.Add(queueitem);
                return new byte[] { 0 };
            }
        }

        /// <summary>
        /// reads the fast trend smooth unscaled data
        /// </summary>
        /// <returns></returns>
        public byte[] ReadFastTrendSmoothUnscaled()
        {
            fasttrendsmoothunscaled = ReadSensorByteArray(82);
            return fasttrendsmoothunscaled;                // Return the data
        }

        /// <summary>
        /// reads the fast trend smooth unscaled data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadFastTrendSmoothUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadFastTrendSmoothUnscaled();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.FASTTRENDSMOOTHUNSCALED;
                queueitem.ParamNumber = 82;
                taskqueue.Add(queueitem);
                return new byte[] { 0 } ;
            }
        }

        /// <summary>
        /// reads the level 2 fast trend smooth unscaled data
        /// </summary>
        /// <returns></returns>
        public byte[] ReadFastTrendSmoothUnscaled2()
        {
            fasttrendsmoothunscaled2 = ReadSensorByteArray(97);
            return fasttrendsmoothunscaled2;                // Return the data
        }

        /// <summary>
        /// reads the level 2 fast trend smooth unscaled data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadFastTrendSmoothUnscaled2(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadFastTrendSmoothUnscaled2();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.FASTTRENDSMOOTHUNSCALED2;
                queueitem.ParamNumber = 97;
                taskqueue.Add(queueitem);
                return new byte[] { 0 };
            }
        }

        /// <summary>
        /// returns the fast trend smooth moisture data
        /// </summary>
        /// <returns></returns>
        public byte[] ReadFastTrendSmoothMoisture()
        {
            fasttrendsmoothmoisture = ReadSensorByteArray(83);
            return fasttrendsmoothmoisture;                // Return the data
        }

        /// <summary>
        /// returns the fast trend smooth moisture data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadFastTrendSmoothMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadFastTrendSmoothMoisture();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.FASTTRENDSMOOTHMOISTURE;
                queueitem.ParamNumber = 83;
                taskqueue.Add(queueitem);
                return new byte[] { 0 } ;
            }
        }

        /// <summary>
        /// returns the fast trend average unscaled data
        /// </summary>
        /// <returns></returns>
        public byte[] ReadFastTrendAverageUnscaled()
        {
            fasttrendaverageunscaled = ReadSensorByteArray(84);
            return fasttrendaverageunscaled;                // Return the data
        }

        /// <summary>
        /// returns the fast trend average unscaled data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadFastTrendAverageUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadFastTrendAverageUnscaled();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.FASTTRENDAVERAGEUNSCALED;
                queueitem.ParamNumber = 84;
                taskqueue.Add(queueitem);
                return new byte[] { 0 } ;
            }
        }

        /// <summary>
        /// Returns the fast trend average moisture data
        /// </summary>
        /// <returns></returns>
        public byte[] ReadFastTrendAverageMoisture()
        {
            fasttrendaveragemoisture = ReadSensorByteArray(85);
            return fasttrendaveragemoisture;                // Return the data
        }

        /// <summary>
        /// Returns the fast trend average moisture data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadFastTrendAverageMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadFastTrendAverageMoisture();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.FASTTRENDAVERAGEMOISTURE;
                queueitem.ParamNumber = 85;
                taskqueue.Add(queueitem);
                return new byte[] { 0 } ;
            }
        }

        /// <summary>
        /// Returns the slow trend raw unscaled data 
        /// </summary>
        /// <returns></returns>
        public byte[] ReadSlowTrendRawUnscaled()
        {
            slowtrendrawunscaled = ReadSensorByteArray(86);
            return slowtrendrawunscaled;                // Return the data
        }

        /// <summary>
        /// Returns the slow trend raw unscaled data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadSlowTrendRawUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadSlowTrendRawUnscaled();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.SLOWTRENDRAWUNSCALED;
                queueitem.ParamNumber = 86;
                taskqueue.Add(queueitem);
                return new byte[] { 0 } ;
            }
        }

        /// <summary>
        /// Returns the slow trend raw moisture data
        /// </summary>
        /// <returns></returns>
        public byte[] ReadSlowTrendRawMoisture()
        {
            slowtrendrawmoisture = ReadSensorByteArray(87);
            return slowtrendrawmoisture;                // Return the data
        }

        /// <summary>
        /// Returns the slow trend raw moisture data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadSlowTrendRawMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadSlowTrendRawMoisture();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.SLOWTRENDRAWMOISTURE;
                queueitem.ParamNumber = 87;
                taskqueue.Add(queueitem);
                return new byte[] { 0 } ;
            }
        }

        // This reads the slow trend smooth unscaled data
        ////////////////////////////////////////////////

        /// <summary>
        /// Returns the slow trend smooth unscaled data
        /// </summary>
        /// <returns></returns>
        public byte[] ReadSlowTrendSmoothUnscaled()
        {
            slowtrendsmoothunscaled = ReadSensorByteArray(88);
            return slowtrendsmoothunscaled;                // Return the data
        }

        /// <summary>
        /// Returns the slow trend smooth unscaled data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadSlowTrendSmoothUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadSlowTrendSmoothUnscaled();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.SLOWTRENDSMOOTHUNSCALED;
                queueitem.ParamNumber = 88;
                taskqueue.Add(queueitem);
                return new byte[] { 0 } ;
            }
        }

        // This reads the slow trend smooth moisture data
        //////////////////////////////////////////////////

        /// <summary>
        /// Returns the slow trend  smooth moisture data
        /// </summary>
        /// <returns></returns>
        public byte[] ReadSlowTrendSmoothMoisture()
        {
            slowtrendsmoothmoisture = ReadSensorByteArray(89);
            return slowtrendsmoothmoisture;                // Return the data
        }

        /// <summary>
        /// Returns the slow trend  smooth moisture data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadSlowTrendSmoothMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadSlowTrendSmoothMoisture();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.SLOWTRENDSMOOTHMOISTURE;
                queueitem.ParamNumber = 89;
                taskqueue.Add(queueitem);
                return new byte[] { 0 } ;
            }
        }

        // This reads the slow trend average unscaled data
        //////////////////////////////////////////////////

        /// <summary>
        /// Returns the slow trend average unscaled data
        /// </summary>
        /// <returns></returns>
        public byte[] ReadSlowTrendAverageUnscaled()
        {
            slowtrendaverageunscaled = ReadSensorByteArray(90);
            return slowtrendaverageunscaled;                // Return the data
        }

        /// <summary>
        /// Returns the slow trend average unscaled data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadSlowTrendAverageUnscaled(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadSlowTrendAverageUnscaled();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.SLOWTRENDAVERAGEUNSCALED;
                queueitem.ParamNumber = 90;
                taskqueue.Add(queueitem);
                return new byte[] { 0 } ;
            }
        }

        // This reads the slow trend average moisture data
        //////////////////////////////////////////////////

        /// <summary>
        /// Returns the slow trend average moisture data
        /// </summary>
        /// <returns></returns>
        public byte[] ReadSlowTrendAverageMoisture()
        {
            slowtrendaveragemoisture = ReadSensorByteArray(91);
            return slowtrendaveragemoisture;                // Return the data
        }

        /// <summary>
        /// Returns the slow trend average moisture data
        /// </summary>
        /// <param name="AddToQueue"></param>
        /// <returns></returns>
        public byte[] ReadSlowTrendAverageMoisture(Boolean AddToQueue)
        {
            if (!AddToQueue)
            {
                return ReadSlowTrendAverageMoisture();
            }
            else
            {
                SensorUpdate queueitem=new SensorUpdate();
                queueitem.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.Read;
                queueitem.ReturnValue = new byte[0];
                queueitem.SendParameter = Parameter.SLOWTRENDAVERAGEMOISTURE;
                queueitem.ParamNumber = 91;
                taskqueue.Add(queueitem);
                return new byte[] { 0 } ;
            }
        }
        #endregion
    }
}
