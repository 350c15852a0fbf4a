/*
 * A flat record of one logged item: timestamp, id, parameter and mode numbers, a full
 * live-parameter record and one value.
 */
using SensorCommunicationCore.Contracts;

namespace SensorCommunication.SensorLogging
{
    public class SimpleStructureLogData
    {
        public double timeStamp { get; set; }
        public string id { get; set; }
        public int parameter { get; set; }
        public int mode { get; set; }
        public CommonLiveParameters liveParameters { get; set; }
        public double dataValue { get; set; }
    }
}
