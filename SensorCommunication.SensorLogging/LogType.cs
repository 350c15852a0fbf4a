/*
 * The two kinds of logging: standard logging or measurement analysis.
 */
namespace SensorCommunication.SensorLogging
{
    public enum LogType
    {
        StandardLogging,
        MeasurementAnalysis
    }
}
