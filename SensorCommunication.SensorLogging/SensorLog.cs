/*
 * Collects one sensor's timestamped readings into LogValues, a dictionary sorted by time with one
 * CommonLiveParameters record per moment, and lists in LogParameters the parameter types that have
 * been filled in. Each AddRawTrendData overload merges a batch keyed by time: one sets a single
 * named parameter by reflection, the other copies mode and temperature values from mode-analysis
 * readings. SensorLogToTextFile takes its columns from LogParameters and its rows from LogValues,
 * and removes entries from LogValues once they fall before its cutoff.
 */
using SensorCommunicationCore.Contracts;
using System;
using System.Collections.Generic;

namespace SensorCommunication.SensorLogging
{
    public class SensorLog
    {
        /// <summary>
        /// Both collections start empty; LogExtraModes decides whether the mode overload of
        /// AddRawTrendData also records ModeA and ModeI.
        /// </summary>
        public SensorLog(SensorConfiguration SensorToLog, bool LogExtraModes)
        {
            Sensor = SensorToLog;
            LogParameters = new List<CommonLiveParameterType>();
            LogValues = new SortedDictionary<DateTime, CommonLiveParameters>();
            this.LogExtraModes = LogExtraModes;
        }

        public bool LogExtraModes { get; set; }

        public SensorConfiguration Sensor { get; set; }

        /// <summary>
        /// Parameter types that have data in this log, in the order first added; the text writer
        /// uses this order for its columns.
        /// </summary>
        public List<CommonLiveParameterType> LogParameters { get; set; }
        /// <summary>
        /// Keyed by reading time and kept sorted, so readings are visited oldest first; readings of
        /// several parameters at the same time share one record.
        /// </summary>
        public SortedDictionary<DateTime, CommonLiveParameters> LogValues { get; set; }

        /// <summary>
        /// The enum member name of ParameterTypeToLog must name a property of CommonLiveParameters
        /// that accepts a double, or GetProperty returns null and SetValue throws.
        /// </summary>
        public void AddRawTrendData(string sensorId, Dictionary<DateTime, double> TrendData, CommonLiveParameterType ParameterTypeToLog)
        {
            // Adds the parameter type only once, even across repeated calls.
            if (!LogParameters.Exists(x => x == ParameterTypeToLog))
            {
                LogParameters.Add(ParameterTypeToLog);
            }

            SortedDictionary<DateTime, double> SortedDict = new SortedDictionary<DateTime, double>(TrendData);
            foreach (var data in SortedDict)
            {
                CommonLiveParameters clp = new CommonLiveParameters();
                clp.SensorId = sensorId;
                // Milliseconds since 1970-01-01; a key of 1970-01-01 00:00:02 gives 2000. DateTime
                // subtraction ignores DateTimeKind, so a local-time key is counted as if it were
                // UTC.
                clp.TimeStamp = data.Key.Subtract(new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalMilliseconds;
                clp.GetType().GetProperty(ParameterTypeToLog.ToString()).SetValue(clp, data.Value, null);
                // When a record already exists for this time, only this parameter is written into
                // it, so parameters logged separately merge into one record and the new clp, with
                // its SensorId and TimeStamp, is dropped.
                if (!LogValues.TryGetValue(data.Key, out CommonLiveParameters existingClp))
                {
                    LogValues.Add(data.Key, clp);
                }
                else
                {
                    existingClp.GetType().GetProperty(ParameterTypeToLog.ToString()).SetValue(existingClp, data.Value, null);
                }

            }
        }

        /// <summary>
        /// Copies the mode and temperature values of each reading; SensorId and TimeStamp are not
        /// set on the records it creates.
        /// </summary>
        public void AddRawTrendData(Dictionary<DateTime, ModeAnalysisParameters> TrendData)
        {
            if (!LogParameters.Exists(x => x == CommonLiveParameterType.ModeF))
            {
                LogParameters.Add(CommonLiveParameterType.ModeF);
            }
            if (!LogParameters.Exists(x => x == CommonLiveParameterType.ModeV))
            {
                LogParameters.Add(CommonLiveParameterType.ModeV);
            }
            if (!LogParameters.Exists(x => x == CommonLiveParameterType.ModeE))
            {
                LogParameters.Add(CommonLiveParameterType.ModeE);
            }
            // ModeA and ModeI are listed and copied only when LogExtraModes is true.
            if (LogExtraModes)
            {
                if (!LogParameters.Exists(x => x == CommonLiveParameterType.ModeA))
                {
                    LogParameters.Add(CommonLiveParameterType.ModeA);
                }
                if (!LogParameters.Exists(x => x == CommonLiveParameterType.ModeI))
                {
                    LogParameters.Add(CommonLiveParameterType.ModeI);
                }
            }

            SortedDictionary<DateTime, ModeAnalysisParameters> SortedDict = new SortedDictionary<DateTime, ModeAnalysisParameters>(TrendData);
            foreach (var data in SortedDict)
            {
                CommonLiveParameters clp = new CommonLiveParameters();
                clp.RawUnscaledModeF = data.Value.ModeF;
                clp.RawUnscaledModeV = data.Value.ModeV;
                clp.RawUnscaledModeE = data.Value.ModeE;
                if (LogExtraModes)
                {
                    clp.RawUnscaledModeA = data.Value.ModeA;
                    clp.RawUnscaledModeI = data.Value.ModeI;
                }
                clp.ResonatorTemperature = data.Value.ResonatorTemperature;
                clp.MaterialTemperature = data.Value.MaterialTemperature;
                clp.ElectronicsTemperature = data.Value.ElectronicsTemperature;
                // Unlike the single-parameter overload, an existing record for the same time is
                // left as it is and this reading is dropped.
                if (!LogValues.TryGetValue(data.Key, out CommonLiveParameters existingClp))
                {
                    LogValues.Add(data.Key, clp);
                }
            }
        }
    }
}
