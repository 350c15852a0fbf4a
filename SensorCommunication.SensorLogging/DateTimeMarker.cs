/*
 * Holds a chart marker's position and label; WriteLogEntries appends its YValue and Text to one
 * data row.
 */
namespace SensorCommunication.SensorLogging
{
    public class DateTimeMarker
    {
        public double XValue { get; set; }
        public string Text { get; set; }
        public double YValue { get; set; }
    }
}
