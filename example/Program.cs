// A short tour of the parts against the stand-ins (see README): one HydroLink channel to the sensor bus,
// a Sensor for each sensor found, the calibration store, a text log, a linear calibration fit, the GPIO
// input board and the fieldbus module.
// Usage: dotnet run --project example -- <channel address>   (TCP "ip:port", or a serial device path)
using System;
using System.Collections.Generic;
using System.Device.Gpio;
using System.IO;
using System.Linq;
using System.Threading;
using Dalvevio.Anybus;
using Dalvevio.ExpansionBoards;
using Dalvevio.Math.Regressions;
using FenveRia.DALCore;
using HydroLinkCore;
using SensorClassCore;
using SensorCommunication.SensorLogging;
using SensorCommunicationCore.Contracts;
using Stubs.Gpio;

namespace Example
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string address = args.Length > 0 ? args[0] : "127.0.0.1:20002";
            HydroLink link = new HydroLink(address.Contains(':') ? HydroLink.IfaceType.Socket : HydroLink.IfaceType.SerialPort, address);
            HydroLink.HLSTATUS status = link.OpenChannel();
            Console.WriteLine("OpenChannel(" + address + "): " + status);
            // If the channel does not open, the program prints ErrorText and returns exit code 1,
            // so none of the later steps runs without an open channel.
            if (status != HydroLink.HLSTATUS.HL_OK)
            {
                Console.WriteLine(link.ErrorText);
                return 1;
            }

            // String concatenation evaluates left to right, so SearchNetwork runs before
            // Sensors.Count is read, and the count is the one the search left behind.
            Console.WriteLine("SearchNetwork: " + link.SearchNetwork(500) + ", " + link.Sensors.Count + " sensors");
            List<SensorConfiguration> configurations = new List<SensorConfiguration>();
            Dictionary<string, List<double>> readings = new Dictionary<string, List<double>>();
            foreach (HydroLink.SensorInfo info in link.Sensors)
            {
                Sensor sensor = new Sensor(link, info, 500, 0);
                Console.WriteLine("Sensor " + sensor.SensorAddress + ": ID " + sensor.ID + ", name " + sensor.SensorName + ", firmware " + sensor.FirmwareVersion + ", product type " + sensor.ProductType + ", configuration " + sensor.CustomConfigs);
                sensor.ReadLiveData();
                Console.WriteLine("  live data: raw unscaled " + sensor.RawUnscaled + ", raw moisture " + sensor.RawMoisture + ", filtered moisture " + sensor.FilteredMoisture + ", average moisture " + sensor.AverageMoisture);
                // The write is evaluated before the read in the concatenation, so the read-back
                // shows what the sensor holds after the write. The mode and index arguments come
                // in a different order in the two calls.
                Console.WriteLine("  WriteCalibrationCoefficientB(0.25): " + sensor.WriteCalibrationCoefficientB(0.25, 0, Sensor.Mode.Standard) + ", read back " + sensor.ReadCalibrationCoefficientB(Sensor.Mode.Standard, 0));
                // The configuration snapshot is taken before the three moisture readings below.
                configurations.Add(new SensorConfiguration(sensor));
                // Readings are keyed by sensor ID, so if two sensors reported the same ID, the
                // later sensor's three readings would replace the earlier one's.
                readings[sensor.ID] = Enumerable.Range(0, 3).Select(i => sensor.ReadFilteredMoisture()).ToList();
            }
            // The channel is closed before the remaining steps. They work only from the collected
            // configurations and readings and do not use the bus.
            link.CloseChannel();

            SaveInStore(configurations);
            LogLiveData(configurations, readings);
            FitCalibration();
            ReadInputBoard();
            StartFieldbusModule();
            return 0;
        }

        private static void SaveInStore(List<SensorConfiguration> configurations)
        {
            using (FenveRiaDBContext db = new FenveRiaDBContext())
            {
                // The tick count makes the company name differ on each run, while the Id is a
                // fresh GUID string.
                CompanyEntities company = new CompanyEntities { Id = Guid.NewGuid().ToString(), CompanyName = "Example " + DateTime.Now.Ticks };
                new CompanyRepository(db).Insert(company);
                SiteEntities site = new SiteEntities { Id = Guid.NewGuid().ToString(), CompanyId = company.Id, SiteName = "Plant", BasicHttpConnectionEnabled = "True" };
                new SiteRepository(db).Insert(site);
                // This first save writes the company and site before the sensor rows that refer to
                // site.Id are added. The second save below writes those sensor rows.
                db.SaveChanges();
                SensorRepository sensors = new SensorRepository(db);
                foreach (SensorConfiguration configuration in configurations)
                    sensors.UpdateFromDataTransferObject(site.Id, configuration.Id, configuration);
                db.SaveChanges();
                foreach (SensorConfiguration configuration in configurations)
                {
                    // The stored row is found by converting the entity ID to a string. If no row
                    // matches, stored is null, and the ?. operator prints an empty name instead of
                    // throwing.
                    SensorConfiguration stored = sensors.GetDataTransferObject(x => x.Id == sensors.GetSensorEntityID(configuration.Id).ToString());
                    Console.WriteLine("Store: sensor " + configuration.Id + " saved as " + sensors.GetSensorEntityID(configuration.Id) + ", read back name " + stored?.SensorName);
                }
            }
        }

        private static void LogLiveData(List<SensorConfiguration> configurations, Dictionary<string, List<double>> readings)
        {
            string file = Path.Combine(Path.GetTempPath(), "example-log", "live.txt");
            // Each log is given the FilteredMoistureModeF trend with no data before the writer is
            // built over the logs; the readings are added only after the writer exists.
            List<SensorLog> logs = configurations.Select(c => new SensorLog(c, false)).ToList();
            foreach (SensorLog log in logs)
                log.AddRawTrendData(log.Sensor.Id, new Dictionary<DateTime, double>(), CommonLiveParameterType.FilteredMoistureModeF);
            SensorLogToTextFile writer = new SensorLogToTextFile(file, logs, LogRate.OneSecond, "Example 1.0", "yyyy-MM-dd HH:mm:ss");
            DateTime start = DateTime.Now;
            // Reading i is stamped at start plus i+1 seconds. Three readings a, b, c become
            // start+1s→a, start+2s→b and start+3s→c, and the keys are distinct because i differs.
            foreach (SensorLog log in logs)
                log.AddRawTrendData(log.Sensor.Id, readings[log.Sensor.Id].Select((value, i) => (value, i)).ToDictionary(r => start.AddSeconds(r.i + 1), r => r.value), CommonLiveParameterType.FilteredMoistureModeF);
            // The log list is passed by ref, so WriteLogEntries may replace the caller's list.
            writer.WriteLogEntries(ref logs, "yyyy-MM-dd HH:mm:ss", new DateTimeMarker { Text = "Example", YValue = 0 });
            Console.WriteLine("Log file " + file + ":");
            Console.WriteLine(File.ReadAllText(file));
        }

        private static void FitCalibration()
        {
            LinearRegressionCalculator calculator = new LinearRegressionCalculator();
            // For reference, a least-squares line y = a + b·x through these three points has b =
            // 88.5 / 450 ≈ 0.197 and a = 6.9 − 0.197·45 ≈ −1.95, because the means are 45 and 6.9.
            List<DataPoint> points = new List<DataPoint> { new DataPoint(30, 4.0, ""), new DataPoint(45, 6.8, ""), new DataPoint(60, 9.9, "") };
            calculator.CalculateBestFitCoefficients(points, CalibrationRuleSet.NoRules);
            Console.WriteLine("Linear fit: B " + calculator.CoeffB + ", C " + calculator.CoeffC + ", best fit error " + calculator.BestFitError + ", failure " + calculator.CalibrationRuleFailure);
        }

        private static void ReadInputBoard()
        {
            StandInGpioDriver driver = new StandInGpioDriver();
            HHUB16DigIn board = new HHUB16DigIn(true, new GpioController(driver));
            Console.WriteLine("Input board: connected " + board.IsConnected + ", sensor number " + board.SensorNumber + ", calibration number " + board.CalibrationNumber);
        }

        private static void StartFieldbusModule()
        {
            CompactCom module = new CompactCom();
            Console.WriteLine("Fieldbus module: present " + module.ModuleExists);
            module.Start();
            // The loop polls at most 100 times, 20 ms apart, which is about 2 seconds. It then
            // goes on whether or not APPL_RUN was reached, so the ADI write and read may happen in
            // another state.
            for (int i = 0; i < 100 && module.AbccHandlerState != APPL_AbccHandlerStateType.APPL_RUN; i++)
                Thread.Sleep(20);
            module.Set_ADI(5, 12.5f);
            Console.WriteLine("Fieldbus module: state " + module.AbccHandlerState + ", serial number " + module.GetSerialNumber() + ", network " + module.GetNetworkType() + ", ADI 5 " + module.Get_ADI_Float(5));
            // Stop comes after the final read, so the state printed is the one seen while the
            // module was still running.
            module.Stop();
        }
    }
}
