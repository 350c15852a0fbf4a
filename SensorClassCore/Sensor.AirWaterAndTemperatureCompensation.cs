/*
 * Reads and writes a sensor's calibration values, temperature offsets and frequency and amplitude
 * coefficients, each stored on the sensor under a fixed parameter number and mirrored in a cached
 * field of the class. Every value has a direct read and write that reach the sensor at once
 * through ReadSensorDouble, ReadSensorInt or WriteToSensor, and most also have an AddToQueue
 * overload that, when true, builds a SensorUpdate and adds it to taskqueue instead of waiting for
 * a result. Direct reads overwrite the cached field with whatever comes back, while direct writes
 * change it only after WriteToSensor reports HS_SUCCESS. Many values are gated on customconfigs,
 * so for an excluded configuration a read gives CommsError and a write gives HS_FAIL, and the
 * sensor is never contacted. Temperature offsets travel as integer tenths and are scaled on the
 * way in and on the way out.
 */
using System;

namespace SensorClassCore
{
    public partial class Sensor
    {
        #region Calibration parameters

        /// <summary>
        /// Reads parameter 11 and stores the result in frequencyaircal with no check, so whatever
        /// ReadSensorDouble returns replaces the cached value.
        /// </summary>
        public double ReadFrequencyAirCalibration()
        {
            frequencyaircal = ReadSensorDouble(11);
            return frequencyaircal;
        }

        /// <summary>
        /// When AddToQueue is false this is the direct read. When it is true the read is only
        /// scheduled: the 0 returned is not a reading, and frequencyaircal is not touched by this
        /// call.
        /// </summary>
        public double ReadFrequencyAirCalibration(bool AddToQueue)
        {
            if (!AddToQueue) { return ReadFrequencyAirCalibration(); }
            else
            {
                // SensorUpdate is a struct used without new, so C# requires every field to be set
                // before p can be passed to Add. A field added to the struct would have to be set
                // in each of these blocks.
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.READ;
                // A READ entry carries no value; the 0d placeholder makes the worker read a double.
                p.ReturnValue = 0d;
                p.SendParameter = Parameter.FREQUENCYAIRCAL;
                // ParamNumber must equal the number the direct overloads use, 11 here, so queued
                // and direct calls reach the same sensor parameter.
                p.ParamNumber = 11;
                taskqueue.Add(p);
                return 0;
            }

        }

        public HS_STATUS WriteFrequencyAirCalibration(double Number)
        {
            // Only strictly positive values are sent. Zero, a negative number or NaN (since NaN >
            // 0 is false) returns HS_FAIL without contacting the sensor.
            if (Number > 0)
            {
                if (WriteToSensor(11, Number) == HS_STATUS.HS_SUCCESS)
                {
                    // The cache is updated only after a successful write, so a failed write leaves
                    // the previously cached value in place.
                    frequencyaircal = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else { return HS_STATUS.HS_FAIL; }
            }
            return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS WriteFrequencyAirCalibration(double Number, bool AddToQueue)
        {
            if (!AddToQueue) { return WriteFrequencyAirCalibration(Number); }
            else
            {
                // The queued path applies the same positive check, but a value that fails it is
                // simply not added to taskqueue.
                if (Number > 0)
                {
                    SensorUpdate p;
                    p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.WRITE;
                    p.ReturnValue = Number;
                    p.SendParameter = Parameter.FREQUENCYAIRCAL;
                    p.ParamNumber = 11;
                    taskqueue.Add(p);
                }
                // HS_SUCCESS is returned whether or not Number passed the check and was queued. It
                // says nothing about the sensor's reply, and frequencyaircal is not changed here.
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Same unchecked read as the air frequency calibration, on parameter 39, with the result
        /// cached in amplitudewatercal.
        /// </summary>
        public double ReadAmplitudeWaterCalibration()
        {
            amplitudewatercal = ReadSensorDouble(39);
            return amplitudewatercal;
        }

        public double ReadAmplitudeWaterCalibration(bool AddToQueue)
        {
            // The queued branch returns 0 at once; the value read later is not delivered through
            // this return.
            if (!AddToQueue) { return ReadAmplitudeWaterCalibration(); }
            else
            {
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.READ;
                p.ReturnValue = 0d;
                p.SendParameter = Parameter.AMPLITUDEWATERCAL;
                // Must stay 39 to match ReadAmplitudeWaterCalibration and both writes.
                p.ParamNumber = 39;
                taskqueue.Add(p);
                return 0;
            }

        }

        public HS_STATUS WriteAmplitudeWaterCalibration(double Number)
        {
            // The same positive-only rule as parameter 11 applies: 0 or below returns HS_FAIL with
            // no write attempted.
            if (Number > 0)
            {
                if (WriteToSensor(39, Number) == HS_STATUS.HS_SUCCESS)
                {
                    // amplitudewatercal changes only on a successful write.
                    amplitudewatercal = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else { return HS_STATUS.HS_FAIL; }
            }
            return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS WriteAmplitudeWaterCalibration(double Number, bool AddToQueue)
        {
            if (!AddToQueue) { return WriteAmplitudeWaterCalibration(Number); }
            else
            {
                if (Number > 0)
                {
                    SensorUpdate p;
                    p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.WRITE;
                    p.ReturnValue = Number;
                    p.SendParameter = Parameter.AMPLITUDEWATERCAL;
                    p.ParamNumber = 39;
                    taskqueue.Add(p);
                }
                // Returned for both a queued and a skipped entry, so a non-positive Number still
                // comes back as HS_SUCCESS here.
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Reads parameter 40 into amplitudeaircal with no configuration gate or range check.
        /// </summary>
        public double ReadAmplitudeAirCalibration()
        {
            amplitudeaircal = ReadSensorDouble(40);
            return amplitudeaircal;
        }

        public double ReadAmplitudeAirCalibration(bool AddToQueue)
        {
            if (!AddToQueue) { return ReadAmplitudeAirCalibration(); }
            else
            {
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.READ;
                p.ReturnValue = 0d;
                p.SendParameter = Parameter.AMPLITUDEAIRCAL;
                // Must stay 40 to match the direct read and write.
                p.ParamNumber = 40;
                taskqueue.Add(p);
                return 0;
            }

        }

        public HS_STATUS WriteAmplitudeAirCalibration(double Number)
        {
            // Zero, negative and NaN values are refused before the sensor is written.
            if (Number > 0)
            {
                if (WriteToSensor(40, Number) == HS_STATUS.HS_SUCCESS)
                {
                    // amplitudeaircal keeps its old value unless WriteToSensor reports success.
                    amplitudeaircal = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else { return HS_STATUS.HS_FAIL; }
            }
            return HS_STATUS.HS_FAIL;
        }

        public HS_STATUS WriteAmplitudeAirCalibration(double Number, bool AddToQueue)
        {
            if (!AddToQueue) { return WriteAmplitudeAirCalibration(Number); }
            else
            {
                if (Number > 0)
                {
                    SensorUpdate p;
                    p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.WRITE;
                    p.ReturnValue = Number;
                    p.SendParameter = Parameter.AMPLITUDEAIRCAL;
                    p.ParamNumber = 40;
                    taskqueue.Add(p);
                }
                // The caller cannot tell from this result whether the entry was queued.
                return HS_STATUS.HS_SUCCESS;
            }
        }

        #endregion

        #region Temperature Offsets

        /// <summary>
        /// The sensor keeps each temperature offset as an integer count of tenths, so a raw 25
        /// reads as 2.5 and a raw -15 as -1.5; a failed read stays CommsError.
        /// </summary>
        private static double FromTenths(object Reply)
        {
            double tenths = Convert.ToDouble(Reply);
            // The CommsError test comes before scaling, so the marker passes through unchanged
            // instead of being divided by 10. Because tenths is a double, the division keeps the
            // fraction; integer division would turn 25 into 2.
            return tenths == CommsError ? CommsError : tenths / 10;
        }

        public double ReadElectronicsTemperatureOffset()
        {
            // Five configurations, UNSPECIFIED among them, are excluded. For them the sensor is
            // not read, and electempoffset is set to CommsError so that any earlier cached value
            // is replaced.
            if (customconfigs != SensorConfig.UNSPECIFIED && customconfigs != SensorConfig.HP02V2 && customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15 && customconfigs != SensorConfig.HM06)
            {
                // Read as an integer and scaled to degrees by FromTenths, unlike the calibration
                // values, which are read as doubles.
                electempoffset = FromTenths(ReadSensorInt(52));
            }
            else { electempoffset = CommsError; }
            return electempoffset;
        }

        public double ReadElectronicsTemperatureOffset(bool AddToQueue)
        {
            // The queued read returns 0 immediately and leaves electempoffset unchanged. It also
            // skips the configuration check made by the direct read.
            if (!AddToQueue) { return ReadElectronicsTemperatureOffset(); }
            else
            {
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.READ;
                // This entry holds an int 0, unlike the 0d used by the calibration and coefficient
                // reads, which matches the integer read by ReadSensorInt on the direct path.
                p.ReturnValue = 0;
                p.SendParameter = Parameter.ELECTEMPOFFSET;
                p.ParamNumber = 52;
                taskqueue.Add(p);
                return 0;
            }

        }

        public HS_STATUS WriteElectronicsTemperatureOffset(double Number)
        {
            // The write uses the same five-configuration exclusion as the read, so a value that
            // cannot be read is also refused on write with HS_FAIL.
            if (customconfigs != SensorConfig.UNSPECIFIED && customconfigs != SensorConfig.HP02V2 && customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15 && customconfigs != SensorConfig.HM06)
            {
                // Convert.ToInt32 rounds to the nearest integer with ties to even: 2.5 is sent as
                // 25, but 1.25 becomes 12.5 and is sent as 12, which reads back as 1.2. A Number
                // beyond about ±214748364.7, or NaN, makes Convert.ToInt32 throw OverflowException
                // instead of returning HS_FAIL.
                if (WriteToSensor(52, Convert.ToInt32(Number * 10)) == HS_STATUS.HS_SUCCESS)
                {
                    // The cache keeps Number as passed, not the rounded value that was sent. After
                    // writing 1.25, electempoffset holds 1.25 until the next read returns 1.2.
                    electempoffset = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else { return HS_STATUS.HS_FAIL; }
            }
            else { return HS_STATUS.HS_FAIL; }
        }

        public HS_STATUS WriteElectronicsTemperatureOffset(double Number, bool AddToQueue)
        {
            // The queued write does not check customconfigs and does not update electempoffset.
            // HS_SUCCESS only means the entry was added.
            if (!AddToQueue) { return WriteElectronicsTemperatureOffset(Number); }
            else
            {
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.WRITE;
                // Sent in tenths, as the direct write sends it.
                p.ReturnValue = Convert.ToInt32(Number * 10);
                p.SendParameter = Parameter.ELECTEMPOFFSET;
                // This must stay 52 to match the direct read and write.
                p.ParamNumber =52;
                taskqueue.Add(p);
                // Unlike the queued calibration writes, there is no range check here, so every
                // Number is queued, including zero and negative offsets.
                return HS_STATUS.HS_SUCCESS;
            }
        }

        public double ReadResonatorTemperatureOffset()
        {
            // Same exclusion list and tenths scaling as the electronics offset, applied to
            // parameter 53 and restempoffset.
            if (customconfigs != SensorConfig.UNSPECIFIED && customconfigs != SensorConfig.HP02V2 && customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15 && customconfigs != SensorConfig.HM06)
            {
                restempoffset = FromTenths(ReadSensorInt(53));
            }
            else { restempoffset = CommsError; }
            return restempoffset;
        }

        public double ReadResonatorTemperatureOffset(bool AddToQueue)
        {
            if (!AddToQueue) { return ReadResonatorTemperatureOffset(); }
            else
            {
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.READ;
                // An int placeholder, as for the other tenths-based offsets.
                p.ReturnValue = 0;
                p.SendParameter = Parameter.RESTEMPOFFSET;
                // Must stay 53 to match the direct read and write.
                p.ParamNumber = 53;
                taskqueue.Add(p);
                return 0;
            }

        }

        public HS_STATUS WriteResonatorTemperatureOffset(double Number)
        {
            if (customconfigs != SensorConfig.UNSPECIFIED && customconfigs != SensorConfig.HP02V2 && customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15 && customconfigs != SensorConfig.HM06)
            {
                // The same tenths rounding applies: for example -1.5 is sent as -15, and a value
                // too large for int throws OverflowException before anything is sent.
                if (WriteToSensor(53, Convert.ToInt32(Number * 10)) == HS_STATUS.HS_SUCCESS)
                {
                    // Stores the unrounded Number, so the cache can differ from the sensor by up
                    // to half a tenth.
                    restempoffset = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else { return HS_STATUS.HS_FAIL; }
            }
            else { return HS_STATUS.HS_FAIL; }
        }

        public HS_STATUS WriteResonatorTemperatureOffset(double Number, bool AddToQueue)
        {
            if (!AddToQueue) { return WriteResonatorTemperatureOffset(Number); }
            else
            {
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.WRITE;
                // Scaled to tenths here, at queue time, so the entry already carries the integer
                // the sensor stores.
                p.ReturnValue = Convert.ToInt32(Number * 10);
                p.SendParameter = Parameter.RESTEMPOFFSET;
                p.ParamNumber = 53;
                taskqueue.Add(p);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        public double ReadMaterialTemperatureOffset()
        {
            // The material offset on parameter 54 uses the same gate; excluded configurations
            // cache CommsError without a read.
            if (customconfigs != SensorConfig.UNSPECIFIED && customconfigs != SensorConfig.HP02V2 && customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15 && customconfigs != SensorConfig.HM06)
            {
                // For example, a raw reply of -15 becomes -1.5 in materialtempoffset.
                materialtempoffset = FromTenths(ReadSensorInt(54));
            }
            else { materialtempoffset = CommsError; }
            return materialtempoffset;
        }

        public double ReadMaterialTemperatureOffset(bool AddToQueue)
        {
            // Returns 0 without a reading and without the configuration check.
            if (!AddToQueue) { return ReadMaterialTemperatureOffset(); }
            else
            {
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.READ;
                p.ReturnValue = 0;
                p.SendParameter = Parameter.MATERIALTEMPOFFSET;
                p.ParamNumber = 54;
                taskqueue.Add(p);
                return 0;
            }
        }

        /// <summary>
        /// This write has the same configuration check as the matching read. Tenths scaling and
        /// rounding match parameter 52.
        /// </summary>
        public HS_STATUS WriteMaterialTemperatureOffset(double Number)
        {
            if (customconfigs != SensorConfig.UNSPECIFIED && customconfigs != SensorConfig.HP02V2 && customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15 && customconfigs != SensorConfig.HM06)
            {
                // Number * 10 is rounded before sending, so precision finer than one tenth is lost
                // on the sensor.
                if (WriteToSensor(54, Convert.ToInt32(Number * 10)) == HS_STATUS.HS_SUCCESS)
                {
                    // Updated only on success and to the unrounded value.
                    materialtempoffset = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else { return HS_STATUS.HS_FAIL; }
            }
            else { return HS_STATUS.HS_FAIL; }
        }

        public HS_STATUS WriteMaterialTemperatureOffset(double Number, bool AddToQueue)
        {
            if (!AddToQueue) { return WriteMaterialTemperatureOffset(Number); }
            else
            {
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.WRITE;
                // No configuration check is made on this path, unlike the direct write above.
                p.ReturnValue = Convert.ToInt32(Number * 10);
                p.SendParameter = Parameter.MATERIALTEMPOFFSET;
                p.ParamNumber = 54;
                taskqueue.Add(p);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        #endregion

        #region Frequency Coefficients

        public double ReadElectronicsFrequencyCoefficient()
        {
            // Parameter 12 has no configuration gate, unlike the resonator and material
            // coefficients, so it is read for every customconfigs value.
            elecfreqcoeff = ReadSensorDouble(12);
            return elecfreqcoeff;
        }

        public double ReadElectronicsFrequencyCoefficient(bool AddToQueue)
        {
            if (!AddToQueue) { return ReadElectronicsFrequencyCoefficient(); }
            else
            {
                // The queued read returns 0 at once and leaves elecfreqcoeff unchanged.
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.READ;
                p.ReturnValue = 0d;
                p.SendParameter = Parameter.ELECFREQCOEFF;
                p.ParamNumber = 12;
                taskqueue.Add(p);
                return 0;
            }

        }

        public HS_STATUS WriteElectronicsFrequencyCoefficient(double Number)
        {
            // There is no range check and no configuration gate: any double, zero and negatives
            // included, is sent unchanged.
            if (WriteToSensor(12, Number) == HS_STATUS.HS_SUCCESS)
            {
                // elecfreqcoeff follows the sensor only after a successful write.
                elecfreqcoeff = Number;
                return HS_STATUS.HS_SUCCESS;
            }
            else { return HS_STATUS.HS_FAIL; }
        }

        public HS_STATUS WriteElectronicsFrequencyCoefficient(double Number, bool AddToQueue)
        {
            if (!AddToQueue) { return WriteElectronicsFrequencyCoefficient(Number); }
            else
            {
                // The queued write sends Number unscaled, just as the direct write does.
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.WRITE;
                p.ReturnValue = Number;
                p.SendParameter = Parameter.ELECFREQCOEFF;
                p.ParamNumber = 12;
                taskqueue.Add(p);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        public double ReadResonatorFrequencyCoefficient()
        {
            // The same five configurations excluded for the temperature offsets are excluded here.
            // Parameter 55 is read only for the remaining configurations.
            if (customconfigs != SensorConfig.UNSPECIFIED && customconfigs != SensorConfig.HP02V2 && customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15 && customconfigs != SensorConfig.HM06)
            {
                // Read as a plain double; only the temperature offsets are scaled by tenths.
                resfreqcoeff = ReadSensorDouble(55);
            }
            else { resfreqcoeff = CommsError; }
            return resfreqcoeff;
        }

        public double ReadResonatorFrequencyCoefficient(bool AddToQueue)
        {
            if (!AddToQueue) { return ReadResonatorFrequencyCoefficient(); }
            else
            {
                // The queued read returns 0, bypasses the configuration check and does not set
                // resfreqcoeff.
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.READ;
                p.ReturnValue = 0d;
                p.SendParameter = Parameter.RESFREQCOEFF;
                p.ParamNumber = 55;
                taskqueue.Add(p);
                return 0;
            }

        }

        public HS_STATUS WriteResonatorFrequencyCoefficient(double Number)
        {
            // The gate matches the read, so an excluded configuration gets HS_FAIL without any
            // attempt to write.
            if (customconfigs != SensorConfig.UNSPECIFIED && customconfigs != SensorConfig.HP02V2 && customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15 && customconfigs != SensorConfig.HM06)
            {
                if (WriteToSensor(55, Number) == HS_STATUS.HS_SUCCESS)
                {
                    // resfreqcoeff is set only on HS_SUCCESS, so a failed write keeps the
                    // previously cached coefficient.
                    resfreqcoeff = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else { return HS_STATUS.HS_FAIL; }
            }
            else { return HS_STATUS.HS_FAIL; }
        }

        public HS_STATUS WriteResonatorFrequencyCoefficient(double Number, bool AddToQueue)
        {
            if (!AddToQueue) { return WriteResonatorFrequencyCoefficient(Number); }
            else
            {
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.WRITE;
                // Sent unscaled and without the configuration check made by the direct write.
                p.ReturnValue = Number;
                p.SendParameter = Parameter.RESFREQCOEFF;
                p.ParamNumber = 55;
                taskqueue.Add(p);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        public double ReadMaterialFrequencyCoefficient()
        {
            // Parameter 56 uses the same exclusion test; excluded configurations cache CommsError.
            if (customconfigs != SensorConfig.UNSPECIFIED && customconfigs != SensorConfig.HP02V2 && customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15 && customconfigs != SensorConfig.HM06)
            {
                matfreqcoeff = ReadSensorDouble(56);
            }
            else { matfreqcoeff = CommsError; }
            return matfreqcoeff;
        }

        public double ReadMaterialFrequencyCoefficient(bool AddToQueue)
        {
            if (!AddToQueue) { return ReadMaterialFrequencyCoefficient(); }
            else
            {
                // The queued read returns 0 immediately and leaves matfreqcoeff alone.
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.READ;
                p.ReturnValue = 0d;
                p.SendParameter = Parameter.MATERIALFREQCOEFF;
                p.ParamNumber = 56;
                taskqueue.Add(p);
                return 0;
            }
        }

        public HS_STATUS WriteMaterialFrequencyCoefficient(double Number)
        {
            // Refused with HS_FAIL for the same five configurations before any write is made.
            if (customconfigs != SensorConfig.UNSPECIFIED && customconfigs != SensorConfig.HP02V2 && customconfigs != SensorConfig.HM05V1PRE15 && customconfigs != SensorConfig.HM05V1POST15 && customconfigs != SensorConfig.HM06)
            {
                if (WriteToSensor(56, Number) == HS_STATUS.HS_SUCCESS)
                {
                    // The cache is written only after the sensor write succeeds.
                    matfreqcoeff = Number;
                    return HS_STATUS.HS_SUCCESS;
                }
                else { return HS_STATUS.HS_FAIL; }
            }
            else { return HS_STATUS.HS_FAIL; }
        }

        public HS_STATUS WriteMaterialFrequencyCoefficient(double Number, bool AddToQueue)
        {
            if (!AddToQueue) { return WriteMaterialFrequencyCoefficient(Number); }
            else
            {
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.WRITE;
                // Queued as given, without scaling or a configuration check.
                p.ReturnValue = Number;
                p.SendParameter = Parameter.MATERIALFREQCOEFF;
                p.ParamNumber = 56;
                taskqueue.Add(p);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        #endregion

        #region Amplitude Coefficients

        public double ReadElectronicsAmplitudeCoefficient()
        {
            // The amplitude coefficients use an allow-list instead of the exclusion test: only the
            // configurations listed below are read. UNSPECIFIED is included here, even though the
            // offsets and resonator and material frequency coefficients exclude it.
            switch (customconfigs)
            {
                case SensorConfig.HP03:
                case SensorConfig.HM07:
                case SensorConfig.HT02:
                case SensorConfig.HL01:
                case SensorConfig.HL02:
                case SensorConfig.HP04:
                case SensorConfig.CMP01:
                case SensorConfig.HM08:
                case SensorConfig.ETM01:
                case SensorConfig.HMXT:
                case SensorConfig.HMXT_FS:
                case SensorConfig.HMXT_EX_FS:
                case SensorConfig.HPORB3:
                case SensorConfig.HPSE2:
                case SensorConfig.HPSE3:
                case SensorConfig.HPBX01:
                case SensorConfig.HT03:
                case SensorConfig.HPXT2:
                case SensorConfig.HIGHTEMPPROBE:
                case SensorConfig.HIGHTEMPMIX:
                case SensorConfig.HMHT_FS:
                case SensorConfig.HMHT_EX:
                case SensorConfig.HMHT_EX_FS:
                case SensorConfig.HPXT_EX:
                case SensorConfig.HMXT_EX:
                // UNSPECIFIED reads parameter 57, the opposite of how the exclusion tests above
                // treat it.
                case SensorConfig.UNSPECIFIED:
                    elecampcoeff = ReadSensorDouble(57);
                    break;
                // Any configuration not listed, HP02V2, HM05V1PRE15, HM05V1POST15 and HM06
                // included, gets CommsError and the sensor is not contacted.
                default:
                    elecampcoeff = CommsError;
                    break;
            }
            return elecampcoeff;
        }

        public double ReadElectronicsAmplitudeCoefficient(bool AddToQueue)
        {
            if (!AddToQueue) { return ReadElectronicsAmplitudeCoefficient(); }
            else
            {
                // The queued read returns 0 and does not apply the allow-list.
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.READ;
                p.ReturnValue = 0d;
                p.SendParameter = Parameter.ELECAMPCOEFF;
                p.ParamNumber = 57;
                taskqueue.Add(p);
                return 0;
            }

        }

        public HS_STATUS WriteElectronicsAmplitudeCoefficient(double Number)
        {
            // ret is assigned on every branch of the switch, which C# checks before it allows the
            // return below.
            HS_STATUS ret;
            // This case list must match the one in the read, and those of the resonator and
            // material versions. A configuration added to one list but not the others would be
            // readable but not writable, or the reverse.
            switch (customconfigs)
            {
                case SensorConfig.HP03:
                case SensorConfig.HM07:
                case SensorConfig.HT02:
                case SensorConfig.HL01:
                case SensorConfig.HL02:
                case SensorConfig.HP04:
                case SensorConfig.CMP01:
                case SensorConfig.HM08:
                case SensorConfig.ETM01:
                case SensorConfig.HMXT:
                case SensorConfig.HMXT_FS:
                case SensorConfig.HMXT_EX_FS:
                case SensorConfig.HPORB3:
                case SensorConfig.HPSE2:
                case SensorConfig.HPSE3:
                case SensorConfig.HPBX01:
                case SensorConfig.HT03:
                case SensorConfig.HPXT2:
                case SensorConfig.HIGHTEMPPROBE:
                case SensorConfig.HIGHTEMPMIX:
                case SensorConfig.HMHT_FS:
                case SensorConfig.HMHT_EX:
                case SensorConfig.HMHT_EX_FS:
                case SensorConfig.HPXT_EX:
                case SensorConfig.HMXT_EX:
                case SensorConfig.UNSPECIFIED:
                    if (WriteToSensor(57, Number) == HS_STATUS.HS_SUCCESS)
                    {
                        // elecampcoeff changes only after a successful write to parameter 57.
                        elecampcoeff = Number;
                        ret = HS_STATUS.HS_SUCCESS;
                    }
                    else { ret = HS_STATUS.HS_FAIL; }
                    break;
                // Configurations not listed fail without a write attempt.
                default:
                    ret = HS_STATUS.HS_FAIL;
                    break;
            }
            return ret;
        }

        public HS_STATUS WriteElectronicsAmplitudeCoefficient(double Number, bool AddToQueue)
        {
            if (!AddToQueue) { return WriteElectronicsAmplitudeCoefficient(Number); }
            else
            {
                // The queued write skips the allow-list, so it is queued for every configuration.
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.WRITE;
                p.ReturnValue = Number;
                p.SendParameter = Parameter.ELECAMPCOEFF;
                p.ParamNumber = 57;
                taskqueue.Add(p);
                return HS_STATUS.HS_SUCCESS;
            }
        }


        public double ReadResonatorAmplitudeCoefficient()
        {
            // Parameter 58 uses the same allow-list as parameter 57, with UNSPECIFIED allowed.
            switch (customconfigs)
            {
                case SensorConfig.HP03:
                case SensorConfig.HM07:
                case SensorConfig.HT02:
                case SensorConfig.HL01:
                case SensorConfig.HL02:
                case SensorConfig.HP04:
                case SensorConfig.CMP01:
                case SensorConfig.HM08:
                case SensorConfig.ETM01:
                case SensorConfig.HMXT:
                case SensorConfig.HMXT_FS:
                case SensorConfig.HMXT_EX_FS:
                case SensorConfig.HPORB3:
                case SensorConfig.HPSE2:
                case SensorConfig.HPSE3:
                case SensorConfig.HPBX01:
                case SensorConfig.HT03:
                case SensorConfig.HPXT2:
                case SensorConfig.HIGHTEMPPROBE:
                case SensorConfig.HIGHTEMPMIX:
                case SensorConfig.HMHT_FS:
                case SensorConfig.HMHT_EX:
                case SensorConfig.HMHT_EX_FS:
                case SensorConfig.HPXT_EX:
                case SensorConfig.HMXT_EX:
                case SensorConfig.UNSPECIFIED:
                    resampcoeff = ReadSensorDouble(58);
                    break;
                // Configurations not listed cache CommsError in resampcoeff instead of being read.
                default:
                    resampcoeff = CommsError;
                    break;
            }
            return resampcoeff;
        }

        public double ReadResonatorAmplitudeCoefficient(bool AddToQueue)
        {
            if (!AddToQueue) { return ReadResonatorAmplitudeCoefficient(); }
            else
            {
                // The queued read returns 0 at once and leaves resampcoeff unchanged.
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.READ;
                p.ReturnValue = 0d;
                p.SendParameter = Parameter.RESAMPCOEFF;
                p.ParamNumber = 58;
                taskqueue.Add(p);
                return 0;
            }

        }

        public HS_STATUS WriteResonatorAmplitudeCoefficient(double Number)
        {
            HS_STATUS ret;
            // Same allow-list as the read; configurations not in it fall to HS_FAIL.
            switch (customconfigs)
            {
                case SensorConfig.HP03:
                case SensorConfig.HM07:
                case SensorConfig.HT02:
                case SensorConfig.HL01:
                case SensorConfig.HL02:
                case SensorConfig.HP04:
                case SensorConfig.CMP01:
                case SensorConfig.HM08:
                case SensorConfig.ETM01:
                case SensorConfig.HMXT:
                case SensorConfig.HMXT_FS:
                case SensorConfig.HMXT_EX_FS:
                case SensorConfig.HPORB3:
                case SensorConfig.HPSE2:
                case SensorConfig.HPSE3:
                case SensorConfig.HPBX01:
                case SensorConfig.HT03:
                case SensorConfig.HPXT2:
                case SensorConfig.HIGHTEMPPROBE:
                case SensorConfig.HIGHTEMPMIX:
                case SensorConfig.HMHT_FS:
                case SensorConfig.HMHT_EX:
                case SensorConfig.HMHT_EX_FS:
                case SensorConfig.HPXT_EX:
                case SensorConfig.HMXT_EX:
                case SensorConfig.UNSPECIFIED:
                    if (WriteToSensor(58, Number) == HS_STATUS.HS_SUCCESS)
                    {
                        // resampcoeff is updated only when WriteToSensor reports success.
                        resampcoeff = Number;
                        ret = HS_STATUS.HS_SUCCESS;
                    }
                    else { ret = HS_STATUS.HS_FAIL; }
                    break;
                default:
                    ret = HS_STATUS.HS_FAIL;
                    break;
            }
            return ret;
        }

        public HS_STATUS WriteResonatorAmplitudeCoefficient(double Number, bool AddToQueue)
        {
            if (!AddToQueue) { return WriteResonatorAmplitudeCoefficient(Number); }
            else
            {
                // Queued for any configuration, since the allow-list check is made only by the
                // direct overload.
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.WRITE;
                p.ReturnValue = Number;
                p.SendParameter = Parameter.RESAMPCOEFF;
                p.ParamNumber = 58;
                taskqueue.Add(p);
                return HS_STATUS.HS_SUCCESS;
            }
        }

        public double ReadMaterialAmplitudeCoefficient()
        {
            // Parameter 59 is read only for the same allow-listed configurations as the other
            // amplitude coefficients.
            switch (customconfigs)
            {
                case SensorConfig.HP03:
                case SensorConfig.HM07:
                case SensorConfig.HT02:
                case SensorConfig.HL01:
                case SensorConfig.HL02:
                case SensorConfig.HP04:
                case SensorConfig.CMP01:
                case SensorConfig.HM08:
                case SensorConfig.ETM01:
                case SensorConfig.HMXT:
                case SensorConfig.HMXT_FS:
                case SensorConfig.HMXT_EX_FS:
                case SensorConfig.HPORB3:
                case SensorConfig.HPSE2:
                case SensorConfig.HPSE3:
                case SensorConfig.HPBX01:
                case SensorConfig.HT03:
                case SensorConfig.HPXT2:
                case SensorConfig.HIGHTEMPPROBE:
                case SensorConfig.HIGHTEMPMIX:
                case SensorConfig.HMHT_FS:
                case SensorConfig.HMHT_EX:
                case SensorConfig.HMHT_EX_FS:
                case SensorConfig.HPXT_EX:
                case SensorConfig.HMXT_EX:
                case SensorConfig.UNSPECIFIED:
                    matampcoeff = ReadSensorDouble(59);
                    break;
                // Configurations not listed get CommsError cached in matampcoeff.
                default:
                    matampcoeff = CommsError;
                    break;
            }
            return matampcoeff;
        }

        public double ReadMaterialAmplitudeCoefficient(bool AddToQueue)
        {
            if (!AddToQueue) { return ReadMaterialAmplitudeCoefficient(); }
            else
            {
                // The queued read returns 0 without a reading and without the allow-list check.
                SensorUpdate p;
                p.MessageTyperequired = HydroLinkCore.HydroLink.MessageType.READ;
                p.ReturnValue = 0d;
                p.SendParameter = Parameter.MATAMPCOEFF;
                p.ParamNumber = 59;
                taskqueue.Add(p);
                return 0;
            }
        }

        public HS_STATUS WriteMaterialAmplitudeCoefficient(double Number)
        {
            HS_STATUS ret;
            // The switch mirrors the read's case list; any other configuration returns HS_FAIL.
            switch (customconfigs)
            {
                case SensorConfig.HP03:
                case SensorConfig.HM07:
                case SensorConfig.HT02:
                case SensorConfig.HL01:
                case SensorConfig.HL02:
                case SensorConfig.HP04:
                case SensorConfig.CMP01:
                case SensorConfig.HM08:
                case SensorConfig.ETM01:
                case SensorConfig.HMXT:
                case SensorConfig.HMXT_FS:
                case SensorConfig.HMXT_EX_FS:
                case SensorConfig.HPORB3:
                case SensorConfig.HPSE2:
                case SensorConfig.HPSE3:
                case SensorConfig.HPBX01:
                case SensorConfig.HT03:
                case SensorConfig.HPXT2:
                case SensorConfig.HIGHTEMPPROBE:
                case SensorConfig.HIGHTEMPMIX:
                case SensorConfig.HMHT_FS:
                case SensorConfig.HMHT_EX:
                case SensorConfig.HMHT_EX_FS:
                case SensorConfig.HPXT_EX:
                case SensorConfig.HMXT_EX:
                case SensorConfig.UNSPECIFIED:
                    if (WriteToSensor(59, Number) == HS_STATUS.HS_SUCCESS)
                    {
                        // matampcoeff takes Number only after the sensor reports success, so a
                        // failed write keeps the old value.
                        matampcoeff = Number;
                        ret = HS_STATUS.HS_SUCCESS;
                    }
                    else { ret = HS_STATUS.HS_FAIL; }
                    break;
                default:
                    ret = HS_STATUS.HS_FAIL;
                    break;
            }
            return ret;
        }

        #endregion
    }
}
