/*
 * Numbered choices of logged quantities: the moisture and unscaled options use 100 to 105, and the
 * temperature and mode options use 6 to 13.
 */
namespace SensorCommunication.SensorLogging
{
    public enum LogOptions
    {
        RawMoisture = 101,
        FilteredMoisture = 103,
        AverageMoisture = 105,
        RawUnscaled = 100,
        FilteredUnscaled = 102,
        AverageUnscaled = 104,
        ElectronicsTemperature = 6,
        ResonatorTemperature = 7,
        MaterialTemperature = 8,
        ModeF = 9,
        ModeA = 10,
        ModeE = 11,
        ModeI = 12,
        ModeV = 13,
    }
}
