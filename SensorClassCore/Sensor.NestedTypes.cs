using System;
using HydroLinkCore;
using System.ComponentModel;
using System.Reflection.Emit;
using System.Runtime.Serialization.Json;

namespace SensorClassCore
{
    /// <summary>
    /// This class holds only nested types, which are reached as Sensor.Product, Sensor.Parameter
    /// and so on.
    /// </summary>
    public partial class Sensor
    {

        /// <summary>
        /// Values are explicit and not sequential, so each new member needs its own value.
        /// Undefined = 0 is what an unset Product field holds.
        /// </summary>
        public enum Product
        {
            Undefined = 0x0000,
            Orbiter = 0x0010,
            HydroTrac = 0x0020,
            HydroProbeSE = 0x0028,
            HydroMix = 0x0040,
            /// <summary>
            /// In the HydroMix and HydroProbe groups, the ATEX and XT members differ from the base
            /// value by 0x04 and 0x08 (0x0040 to 0x0044 and 0x0048). The enum has no Flags
            /// attribute, so these are separate values, not combinations.
            /// </summary>
            HydroMixATEX = 0x0044,
            HydroMixXT = 0x0048,
            HydroMixXTATEX = 0x004C,
            HydroLab = 0x0080,
            HydroProbe = 0x0100,
            HydroProbeATEX = 0x0104,
            HydroProbeXT = 0x0108,
            HiTempProbe = 0x0201,
            HiTempMix = 0x0202,
            eTraceMix = 0x0400
        }

        /// <summary>
        /// Used in the SensorUpdate structure in the event handler for updates to sensors
        /// to identify which parameter that event is for.
        /// </summary>

        public enum Parameter
        {
            /// <summary>
            /// Members take implicit values from 0 in declaration order. Inserting, removing or
            /// reordering members changes the integer of every later one, so append new members at
            /// the end if any value is stored or cast to int.
            /// </summary>
            CALIBCOEFFA,
            CALIBCOEFFB,
            CALIBCOEFFC,
            CALIBSSD,
            BRIXCOEFFA,
            BRIXCOEFFB,
            BRIXCOEFFC,
            BRIXCOEFFD,
            CONFIGOUTPUTTYPE,
            OUTPUTVARIABLE,
            OUTPUT2VARIABLE,
            OUTPUTLOWMOISTURE,
            OUTPUTHIGHMOISTURE,
            INPUTUSE,
            IO2USE,
            FREQUENCYWATERCAL,
            FREQUENCYAIRCAL,
            AMPLITUDEWATERCAL,
            AMPLITUDEAIRCAL,
            ELECTEMPOFFSET,
            RESTEMPOFFSET,
            MATERIALTEMPOFFSET,
            ELECFREQCOEFF,
            RESFREQCOEFF,
            MATERIALFREQCOEFF,
            ELECAMPCOEFF,
            RESAMPCOEFF,
            MATAMPCOEFF,
            AVHOLDDELAY,
            SMOOTHTIME,
            MIXERMASK,
            SLEWPOS,
            SLEWNEG,
            AUTOTRACKTIME,
            AUTOTRACKDEVIATIONTHRESHOLD,
            AVERAGEINCLUDELOW,
            AVERAGEINCLUDEHIGH,
            UNSCALEDINCLUDELOW,
            UNSCALEDINCLUDEHIGH,
            DACVCO,
            DACLOOP1,
            DACLOOP2,
            DIGITALINPUT,
            DIGITALIO2,
            ID,
            FLASHWRITES,
            SENSORNAME,
            MINTEMP,
            MAXTEMP,
            DACATTENUATOR,
            PLLPOWER,
            CORRUPTCOUNT,
            UNSCALEDTYPE,
            RAWUNSCALED2,
            FILTEREDUNSCALED2,
            UNSCALEDTYPE2,
            FIRMWAREVERSION,
            FIRMWARECHECKSUM,
            RAWMOISTURE,
            FILTEREDMOISTURE,
            AVERAGEMOISTURE,
            RAWUNSCALED,
            FILTEREDUNSCALED,
            AVERAGEUNSCALED,
            BRIX,
            STRAIN,
            CONFIGORBARMTYPE,
            ELECTEMP,
            RESTEMP,
            MATTEMP,
            AVERAGINGSTATUS,
            SENSORSTATUS,
            REMOTELOOP,
            AUTOTRACKVALUE,
            AUTOTRACKDEVIATION,
            LOGDATA,
            DSPTYPE,
            CONFIGHYDROLABMEASUREMENTTIME,
            PRODUCTTYPE,
            FASTTRENDRAWUNSCALED,
            FASTTRENDRAWMOISTURE,
            FASTTRENDSMOOTHUNSCALED,
            FASTTRENDSMOOTHMOISTURE,
            FASTTRENDAVERAGEUNSCALED,
            FASTTRENDAVERAGEMOISTURE,
            SLOWTRENDRAWUNSCALED,
            SLOWTRENDRAWMOISTURE,
            SLOWTRENDSMOOTHUNSCALED,
            SLOWTRENDSMOOTHMOISTURE,
            SLOWTRENDAVERAGEUNSCALED,
            SLOWTRENDAVERAGEMOISTURE,
            MIXERTRENDRAWMOISTURE,
            FASTTRENDRAWUNSCALED2,
            FASTTRENDSMOOTHUNSCALED2,
            DATALOG,
            DATALOGEXTENDED,
            DATALOGDOUBLEEXTENDED,
            DATALOGMULTIPLE,
            DATALOGMULTIPLE2,
            CONFIGOUTPUTVARIABLE,
            CONFIGOUTPUTVARIABLE2,
            CONFIGSECONDARYPROTOCOL,
            CONFIGSECONDARYBAUDRATE,
            CONFIGSECONDARYPARITY,
            CONFIGSECONDARYADDRESS,
            COMMITTOFLASH,
            AVERAGEON,
            AVERAGEOFF,
            CALIBRATESTATUS,
            CALIBRATE,
            CHANGEADDRESS,
            LOOPBACK,
            RESONATORGRAPH,
            RESONATORPARAMETERS,
            SIGNALPARAMETERS,
            MINMAXTEMP,
            HARDWARESTATUS,
            BINARYPARAMETERS,
            RESETMINMAXTEMP,
            HARDWAREDIAGNOSTIC,
            MAKEVIRGIN,
            SETPRODUCTTYPE,
            SETPASSWORDSTATUS,
            SETPASSWORD,
            UPDATEFLASH,
            WRITEFLASH,
            SETSTATION,
            MODECAL,
            CONFIGINTERFACECONFIG,
            CONFIGSIGPROCCONFIG,
            DATALOGMULTIPLEFUNSCALED
        }

        /// <summary>
        /// This is passed by ref to TaskFinished, so changes a handler makes to it are seen by the
        /// caller. Value types stored in ReturnValue are boxed, and the handler must cast to the
        /// expected type.
        /// </summary>
        public struct SensorUpdate
        {
            /// <summary>
            /// This contains the message type required.
            /// </summary>
            public HydroLink.MessageType MessageTyperequired;
            public Parameter SendParameter;
            /// <summary>
            /// ParamNumber is internal, so outside this assembly only SendParameter identifies the
            /// parameter. The attribute also hides it from editor completion.
            /// </summary>
            [EditorBrowsable(EditorBrowsableState.Never)]
            internal int ParamNumber;
            /// <summary>
            /// The parameter value that has been updated or requested.
            /// For the CONFIG type data where multiple fields are updated at once this will return a structure with that data.
            /// 
            //  For details of all the structures describing the data see the User Guide documentaion.
            /// 
            /// </summary>
            public object ReturnValue;

        }

        /// <summary>
        /// The callback that is to occur when transmission of a new response arrives.  
        /// For details of all the structures describing the data see the User Guide documentaion.
        /// </summary>
        /// <param name="SensorValueUpdated">A structure containing the data that has been changed </param>
        public delegate void TaskFinished(ref SensorUpdate SensorValueUpdated);



        /// <summary>
        /// Callback for reporting the firmware update progress
        /// </summary>
        /// <param name="Progress">number of bytes programmed</param>
        public delegate void SensorFirmwareUpdateDelegate(int Progress);

        /// <summary>
        /// Callback for reporting the firmware upgrade has completed.
        /// </summary>
        /// <param name="Success">indicates whether the firmware update was successful.</param>
        public delegate void SensorUpgradeCompleteDelegate(bool Success);
        /// <summary>
        /// Members take implicit values from 0 in declaration order, so a default SensorConfig is
        /// HP02V1, not UNSPECIFIED. New members belong before UNSPECIFIED only if nothing stores
        /// these as numbers, because inserting one shifts every later value.
        /// </summary>
        public enum SensorConfig
        {
            HP02V1,
            HP02V2,
            HP03,
            HM05V1PRE15,
            HM05V1POST15,   // HM05V1 > 1.5
            HM06,
            HM07,
            HT01,
            HT02,
            HPORBPRE214,    // HPOrb < 2.1.4
            HPORBPOST214,   // HPORB > 2.1.4
            HPORB2,
            HL01,
            HL02,
            HP04,
            CMP01,
            HM08,
            ETM01,
            HMXT,
            HMXT_FS,
            HMXT_EX_FS,
            HPORB3,
            HPSE2,
            HPSE3,
            HPBX01,
            HT03,
            HPXT2,
            HIGHTEMPPROBE,
            HIGHTEMPMIX,
            HMHT_FS,
            HMHT_EX,
            HMHT_EX_FS,
            HPXT_EX,
            HMXT_EX,
            MIXXTATEX,
            MIXXT,
            UNSPECIFIED,
            HPORB,
            HPORB2PRE117,
            FMCRBLTINVALID,
            HM01,
            HP02,
            HM02,
            HP01,
            HM01V2,
            HM03,
            HM04,
            HTXT,
            AggregateTrack,
            Armor,
            Armor2,
            ArmorFuture,
            ArmorSR2,
            Blade,
            BladeFuture,
            BladeFuture2,
            BrixOnlyArmor,
            BrixOnlyArmorFuture,
            BrixOnlyBladeFuture,
            BrixOnlyLargeSmooth,
            BrixOnlyMaster,
            BrixOnlyMasterFuture,
            BrixOnlySmallSmooth,
            GaugeMaster,
            GaugeMaster2,
            GaugeMasterFuture,
            GaugeMasterLite,
            HSMultiMixedModePrimary,
            HSMultiMixedModePrimaryLarge,
            HSMultiMixedModePrimaryLightType,
            HSMultiMixedModePrimaryRTV1,
            HSMultiMixedModePrimarySmall,
            HSMultiMixedModeSecondary,
            HSMultiMixedModeSecondaryLarge,
            HSMultiMixedModeSecondaryLightType,
            HSMultiMixedModeSecondaryRTV1,
            HSMultiMixedModeSecondarySmall,
            IndependentLarge,
            IndependentLargeSmooth,
            IndependentLightype,
            IndependentSmall,
            IndependentSmallSmooth,
            LegacyLarge,
            LegacySmall,
            LegacySmooth,
            MixerBlade,
            MixerBlade2,
            MixerBladeFuture,
            OrbiterPrimaryLarge,
            OrbiterPrimaryLightype,
            OrbiterPrimarySmall,
            OrbiterPrimarySmallSmooth,
            OrbiterSecondaryLarge,
            OrbiterSecondaryLightype,
            OrbiterSecondarySmall,
            OrbiterSecondarySmallSmooth,
            POS,
            POS_MB2,
            POS_SC2,
            SlurryLine,
            SlurryLineExternal,
            Standard,
            StandardSmooth,
            VelocityAndSolids,
            UNKNOWN = UNSPECIFIED
        }

        /// <summary>
        /// Product codes as SetSensorConfig compares them. Names that match a Product member take
        /// its code; HPBX, HPMT_FS, HPMT_EX_FS, COND4, HMHT_FS, HMHT_EX and HMHT_EX_FS have no known
        /// code, so each was given a distinct unused number.
        /// </summary>
        public enum ProductTypes
        {
            NDEF = 0x0000,
            HPORB = 0x0010,
            HT = 0x0020,
            HPSE = 0x0028,
            HPBX = 0x0030,
            HPM = 0x0040,
            HPMT = 0x0048,
            HPMT_EX = 0x004C,
            HPMT_FS = 0x0050,
            HPMT_EX_FS = 0x0054,
            HL = 0x0080,
            HP = 0x0100,
            HPXT = 0x0108,
            HPXT_EX = 0x010C,
            HTEMP = 0x0201,
            HTEMP_MIX = 0x0202,
            HMHT_FS = 0x0210,
            HMHT_EX = 0x0214,
            HMHT_EX_FS = 0x0218,
            ETM = 0x0400,
            COND4 = 0x0800
        }

        /// <summary>
        /// Action numbers sent with HydroLink.MessageType.Action. No numbers are known for them, so
        /// these were chosen distinct within 1 to 999.
        /// </summary>
        public enum Action
        {
            COMMITTOFLASH = 1,
            AVERAGEOFF = 2,
            AVERAGEON = 3,
            CALIBRATESTATUS = 4,
            CALIBRATE = 5,
            CHANGEADDRESS = 6,
            BACKUPFLASH = 7,
            RESTOREFLASH = 8
        }

        /// <summary>
        /// Parameter numbers of the multi-value strings read with ReadSensorString. No numbers are
        /// known for them, so these were chosen among the unused ones (above the Parameter ordinals
        /// that the trend reads send as numbers).
        /// </summary>
        public static class SenString
        {
            public const int AlldataU = 336;
            public const int AllMoisturedata = 337;
            public const int AlldataAT = 338;
        }

        /// <summary>
        /// Private command numbers. IDUpdateflash 17, IDWriteflash 18 and IDSetPassword 30 are known
        /// numbers, and PrivateSensor gives 17 and 18 their own handling;
        /// IDLoopback 1 answers "serial name"; the others were given distinct unused numbers.
        /// </summary>
        public const int IDLoopback = 1;
        public const int IDResonatorgraph = 2;
        public const int IDResonatorparameters = 3;
        public const int IDSignalParameters = 4;
        public const int IDReadMinmaxTemp = 5;
        public const int IDResetMinmaxTemp = 6;
        public const int IDReadHardwarestatus = 7;
        public const int IDHardwarediagnostic = 8;
        public const int IDBinaryparameters = 9;
        public const int IDWriteStationidAndName = 10;
        public const int IDStoreFactoryConfiguration = 11;
        public const int IDRestoreFactoryConfiguration = 12;
        public const int IDUpdateflash = 17;
        public const int IDWriteflash = 18;
        public const int IDSetPassword = 30;

        #region task for firmware restore

        /// <summary>
        /// These have the same shape as the firmware update progress and completion delegates.
        /// </summary>
        public delegate void RestoreSensorProgressDelegate(int Progress);
        public delegate void RestoreSensorCompleteDelegate(bool Success);

        #endregion


    }
}
