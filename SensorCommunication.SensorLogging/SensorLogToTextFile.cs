/*
 * Writes several sensors' logs side by side into one tab-separated UTF-16 text file. The
 * constructor creates or overwrites the file, writes a header whose labels come from the
 * SensorClassCore resource strings with one block of columns per sensor, and sets the
 * LastWrittenToFile cutoff. WriteLogEntries then appends to that file: it takes each sensor's
 * readings newer than the cutoff, fills -99 readings from lastGoodValue, joins the sensors' rows
 * by index and moves the cutoff. FormatSensorLogs does the same fill-in and pruning without
 * writing, and lastGoodValue carries over between calls of both methods.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using SensorCommunicationCore.Contracts;
using System.Reflection;
using System.Resources;

namespace SensorCommunication.SensorLogging
{
    public class SensorLogToTextFile
    {
        /// <summary>
        /// With a null or empty FileName nothing is set up: rm stays null, LastWrittenToFile keeps
        /// DateTime.MinValue and no file is created, so later WriteLogEntries calls only print a
        /// message.
        /// </summary>
        public SensorLogToTextFile(string FileName, List<SensorLog> SensorLogsToWrite, LogRate LogRateToWrite, String SoftwareVersionInfo, String dateFormatString)
        {
            if (!String.IsNullOrEmpty(FileName))
            {
                // Assembly.Load throws if an assembly named SensorClassCore can't be loaded.
                Assembly SensorClassCoreAssembly = Assembly.Load("SensorClassCore");
                // GetString returns null for a missing key and null concatenates as empty text, so
                // a missing label leaves only its separators.
                rm = new ResourceManager("SensorClassCore.Languages.LanguageStrings", SensorClassCoreAssembly);
                this.FileName = FileName;
                FileInfo fi = new FileInfo(this.FileName);
                // Creates missing folders on the path so that StreamWriter can create the file.
                if (!Directory.Exists(fi.DirectoryName))
                {
                    Directory.CreateDirectory(fi.DirectoryName);
                }
                // append is false, so an existing file of this name is overwritten;
                // Encoding.Unicode writes UTF-16 little-endian with a byte order mark.
                using (StreamWriter myFile = new StreamWriter(this.FileName, false, Encoding.Unicode))
                {
                    // Uses CRLF line ends whatever the platform's default is.
                    myFile.NewLine = "\r\n";
                    myFile.WriteLine("#===========================================#");
                    myFile.WriteLine(SoftwareVersionInfo + " " + rm.GetString("LogFileText"));
                    myFile.WriteLine("#===========================================#");

                    // Local time; WriteLogEntries counts each row's seconds column from this
                    // moment.
                    this.LogFileCreatedDate = DateTime.Now;
                    myFile.WriteLine(rm.GetString("LogFileCreatedText") + ":\t" + this.LogFileCreatedDate.ToString(dateFormatString));
                    String LogFileIntervalText;
                    // Picks the label from the rate; FiveSeconds, for example, gives "5 " followed
                    // by the localized seconds word.
                    switch (LogRateToWrite)
                    {
                        case LogRate.OneSecond: LogFileIntervalText = "1 " + rm.GetString("SecondsText"); break;
                        case LogRate.FiveSeconds: LogFileIntervalText = "5 " + rm.GetString("SecondsText"); break;
                        case LogRate.TenSeconds: LogFileIntervalText = "10 " + rm.GetString("SecondsText"); break;
                        case LogRate.OneMinute: LogFileIntervalText = "1 " + rm.GetString("MinutesText"); break;
                        case LogRate.TenMinutes: LogFileIntervalText = "10 " + rm.GetString("MinutesText"); break;
                        case LogRate.ThirtyMinutes: LogFileIntervalText = "30 " + rm.GetString("MinutesText"); break;
                        case LogRate.SixtyMinutes: LogFileIntervalText = "60 " + rm.GetString("MinutesText"); break;
                        // Raw falls through to this value, with no space before the unit.
                        default: LogFileIntervalText = (.040).ToString() + rm.GetString("SecondsText"); break;
                    }
                    myFile.WriteLine(rm.GetString("LogFileIntervalText") + ":\t" + LogFileIntervalText);

                    // Each header row gives every sensor a block of LogParameters.Count + 3 cells,
                    // the width of its data columns: label, value, then Count + 2 tabs. With two
                    // parameters each block holds five tabs, as do the column headings and the
                    // data rows.
                    String AddressText = String.Empty;
                    foreach (var l in SensorLogsToWrite)
                    {
                        String padding = String.Empty.PadRight(l.LogParameters.Count + 2, '\t');
                        AddressText = AddressText + rm.GetString("AddressText") + ":\t" + l.Sensor.SensorAddress.ToString() + padding;
                    }
                    myFile.WriteLine(AddressText);
                    String SensorNameText = String.Empty;
                    foreach (var l in SensorLogsToWrite)
                    {
                        String padding = String.Empty.PadRight(l.LogParameters.Count + 2, '\t');
                        SensorNameText = SensorNameText + rm.GetString("SensorText") + " " + rm.GetString("NameText") + ":\t" + l.Sensor.SensorName.ToString() + padding;
                    }
                    myFile.WriteLine(SensorNameText);

                    String FirmwareText = String.Empty;
                    foreach (var l in SensorLogsToWrite)
                    {
                        String padding = String.Empty.PadRight(l.LogParameters.Count + 2, '\t');
                        FirmwareText = FirmwareText + rm.GetString("FirmwareText") + ":\t" + l.Sensor.FirmwareVersion.ToString() + padding;
                    }
                    myFile.WriteLine(FirmwareText);

                    String IDText = String.Empty;
                    foreach (var l in SensorLogsToWrite)
                    {
                        String padding = String.Empty.PadRight(l.LogParameters.Count + 2, '\t');
                        IDText = IDText + rm.GetString("IDText") + ":\t" + l.Sensor.Id.ToString() + padding;
                    }
                    myFile.WriteLine(IDText);

                    String FiltTimeText = String.Empty;
                    foreach (var l in SensorLogsToWrite)
                    {
                        // Count + 1 here because the value itself ends in a tab, which keeps the
                        // block at Count + 3 cells.
                        String padding = String.Empty.PadRight(l.LogParameters.Count + 1, '\t');
                        FiltTimeText = FiltTimeText + rm.GetString("FiltTimeText") + ":\t";
                        // Codes 0 to 5 map to 0, 1, 2.5, 5, 7.5 and 10 seconds, so code 3 prints
                        // "5.0s"; any other value is printed as itself, so 20 gives "20.0s". The
                        // decimal separator follows the current culture.
                        switch (l.Sensor.SmoothingTime)
                        {
                            case 0: FiltTimeText = FiltTimeText + (0).ToString("F1") + "s\t"; break;
                            case 1: FiltTimeText = FiltTimeText + (1).ToString("F1") + "s\t"; break;
                            case 2: FiltTimeText = FiltTimeText + (2.5).ToString("F1") + "s\t"; break;
                            case 3: FiltTimeText = FiltTimeText + (5).ToString("F1") + "s\t"; break;
                            case 4: FiltTimeText = FiltTimeText + (7.5).ToString("F1") + "s\t"; break;
                            case 5: FiltTimeText = FiltTimeText + (10).ToString("F1") + "s\t"; break;
                            default: FiltTimeText = FiltTimeText + l.Sensor.SmoothingTime.ToString("F1") + "s\t"; break;
                        }
                        FiltTimeText = FiltTimeText + padding;
                    }
                    myFile.WriteLine(FiltTimeText);

                    String PositiveSlewText = String.Empty;
                    foreach (var l in SensorLogsToWrite)
                    {
                        String padding = String.Empty.PadRight(l.LogParameters.Count + 1, '\t');
                        PositiveSlewText = PositiveSlewText + rm.GetString("SlewRateText") + " +:\t";
                        // Codes 0 to 3 map to None, Light, Medium and Heavy; other codes leave the
                        // value cell empty but keep its tab, so the columns stay aligned.
                        switch (l.Sensor.PositiveSlew)
                        {
                            case 0: PositiveSlewText = PositiveSlewText + rm.GetString("NoneText") + "\t"; break;
                            case 1: PositiveSlewText = PositiveSlewText + rm.GetString("LightText") + "\t"; break;
                            case 2: PositiveSlewText = PositiveSlewText + rm.GetString("MediumText") + "\t"; break;
                            case 3: PositiveSlewText = PositiveSlewText + rm.GetString("HeavyText") + "\t"; break;
                            default: PositiveSlewText = PositiveSlewText + "\t"; break;
                        }
                        PositiveSlewText = PositiveSlewText + padding;
                    }
                    myFile.WriteLine(PositiveSlewText);

                    String NegativeSlewText = String.Empty;
                    foreach (var l in SensorLogsToWrite)
                    {
                        String padding = String.Empty.PadRight(l.LogParameters.Count + 1, '\t');
                        NegativeSlewText = NegativeSlewText + rm.GetString("SlewRateText") + " -:\t";
                        switch (l.Sensor.NegativeSlew)
                        {
                            case 0: NegativeSlewText = NegativeSlewText + rm.GetString("NoneText") + "\t"; break;
                            case 1: NegativeSlewText = NegativeSlewText + rm.GetString("LightText") + "\t"; break;
                            case 2: NegativeSlewText = NegativeSlewText + rm.GetString("MediumText") + "\t"; break;
                            case 3: NegativeSlewText = NegativeSlewText + rm.GetString("HeavyText") + "\t"; break;
                            default: NegativeSlewText = NegativeSlewText + "\t"; break;
                        }
                        NegativeSlewText = NegativeSlewText + padding;
                    }
                    myFile.WriteLine(NegativeSlewText);

                    String DSPTypeText = String.Empty;
                    foreach (var l in SensorLogsToWrite)
                    {
                        String padding = String.Empty.PadRight(l.LogParameters.Count + 1, '\t');
                        DSPTypeText = DSPTypeText + rm.GetString("DSPText") + ":\t";
                        // The DSP setting has six levels, 0 to 5, from None to VeryHeavy; other
                        // codes leave the cell empty.
                        switch (l.Sensor.Dsptype)
                        {
                            case 0: DSPTypeText = DSPTypeText + rm.GetString("NoneText") + "\t"; break;
                            case 1: DSPTypeText = DSPTypeText + rm.GetString("VeryLightText") + "\t"; break;
                            case 2: DSPTypeText = DSPTypeText + rm.GetString("LightText") + "\t"; break;
                            case 3: DSPTypeText = DSPTypeText + rm.GetString("MediumText") + "\t"; break;
                            case 4: DSPTypeText = DSPTypeText + rm.GetString("HeavyText") + "\t"; break;
                            case 5: DSPTypeText = DSPTypeText + rm.GetString("VeryHeavyText") + "\t"; break;
                            default: DSPTypeText = DSPTypeText + "\t"; break;
                        }
                        DSPTypeText = DSPTypeText + padding;
                    }
                    myFile.WriteLine(DSPTypeText);

                    String ProductTypeText = String.Empty;
                    foreach (var l in SensorLogsToWrite)
                    {
                        String padding = String.Empty.PadRight(l.LogParameters.Count + 2, '\t');
                        // Format "x3" gives lowercase hex padded to at least three digits, so 26
                        // prints as 0x01a.
                        ProductTypeText = ProductTypeText + rm.GetString("ProductTypeText") + ":\t0x" + l.Sensor.ProductType.ToString("x3") + padding;
                    }
                    myFile.WriteLine(ProductTypeText);

                    // A blank line separates the header from the column headings.
                    myFile.WriteLine();

                    String strLine = String.Empty;
                    foreach (var l in SensorLogsToWrite)
                    {
                        // Headings of one sensor block: time of day, seconds since creation, one
                        // per logged parameter, and an empty column that matches the extra tab of
                        // the data rows.
                        strLine = strLine + rm.GetString("TimeText") + "\t" + rm.GetString("TimeText") + "(s)\t";
                        foreach (var p in l.LogParameters)
                        {
                            try
                            {
                                // A missing resource gives null and the text "String not found";
                                // if GetString throws, for instance when the resource isn't a
                                // string, the catch writes "String load error" so the rest of the
                                // header is still written.
                                if (String.IsNullOrEmpty(rm.GetString(p.ToString())) || rm.GetString(p.ToString()) == "")
                                {
                                    strLine = strLine + "String not found" + "\t";
                                }
                                else
                                {
                                    strLine = strLine + rm.GetString(p.ToString()) + "\t";
                                }
                            }
                            catch
                            {
                                strLine = strLine + "String load error" + "\t";
                            }
                        }
                        strLine += "\t";
                    }
                    // Two final columns after all sensor blocks, for the marker value and text
                    // that WriteLogEntries appends.
                    strLine = strLine + rm.GetString("MarkValueText") + "\t";
                    strLine = strLine + rm.GetString("MarkText") + "\t";
                    myFile.WriteLine(strLine);
                    // Readings stamped at or before this moment are not written, because
                    // WriteLogEntries takes only keys later than LastWrittenToFile.
                    this.LastWrittenToFile = DateTime.Now;
                    this.MaxTime = new TimeSpan(0, 2, 0);

                }
            }
        }

        public string FileName { get; set; }
        /// <summary>
        /// Set once by the constructor; the seconds column of every data row counts from it.
        /// </summary>
        public DateTime LogFileCreatedDate { get; private set; }
        public TimeSpan MaxTime { get; set; }

        private ResourceManager rm;
        /// <summary>
        /// Cutoff time: WriteLogEntries writes only readings later than it, and both methods prune
        /// readings earlier than it.
        /// </summary>
        DateTime LastWrittenToFile;
        /// <summary>
        /// Per sensor id, the latest non -99 value of each parameter, used to fill -99 readings; it
        /// persists across calls of WriteLogEntries and FormatSensorLogs.
        /// </summary>
        Dictionary<string, CommonLiveParameters> lastGoodValue = new Dictionary<string, CommonLiveParameters>();

        /// <summary>
        /// Appends one line per timestamp index, joining the Nth new reading of each sensor. A line
        /// is skipped if any value is still -99. Rows where a sensor has too few readings wait: when
        /// there are such rows, LastWrittenToFile moves to just before their earliest reading, so
        /// the next write joins them with the readings still to come; otherwise it moves to now.
        /// </summary>
        public void WriteLogEntries(ref List<SensorLog> LogDataToWrite, string dateFormat, DateTimeMarker marker = null)
        {
            // The constructor must have created the file; otherwise a message is printed and
            // neither the cutoff nor the logs change.
            if (File.Exists(this.FileName))
            {
                // append is true, so rows follow the header.
                using (StreamWriter myFile = new StreamWriter(this.FileName, true, Encoding.Unicode))
                {
                    myFile.NewLine = "\r\n";

                    // One list of formatted row texts per sensor id; SensorRows.Add throws
                    // ArgumentException if two logs share a Sensor.Id.
                    Dictionary<String, List<String>> SensorRows = new Dictionary<string, List<string>>();
                    String strLine = String.Empty;

                    foreach (var d in LogDataToWrite)
                    {
                        List<String> strList = new List<string>();
                        // Remove anything that is earlier than a timestamp for the previously written one.  Remember, could just be other sensors
                        SortedDictionary<DateTime, CommonLiveParameters> LogValuesNewerThanFileValues = new SortedDictionary<DateTime, CommonLiveParameters>(d.LogValues.Where(x => x.Key > this.LastWrittenToFile).ToDictionary(k => k.Key, k => k.Value));

                        // Rows come oldest first because the filtered readings were copied back
                        // into a SortedDictionary.
                        foreach (var pair in LogValuesNewerThanFileValues)
                        {
                            // Seconds since the file was created, with two decimals: created at
                            // 12:00:00, a reading at 12:01:30.5 shows 90.50.
                            var time = pair.Key - LogFileCreatedDate;
                            strLine = strLine + pair.Key.ToString(dateFormat) + "\t" + time.TotalSeconds.ToString("F2") + "\t";

                            foreach (var p in d.LogParameters)
                            {
                                // The parameter's enum member name is used as a
                                // CommonLiveParameters property name, read by reflection and
                                // converted to double.
                                double Reading = Convert.ToDouble(pair.Value.GetType().GetProperty(p.ToString()).GetValue(pair.Value, null));
                                // -99 marks a missing reading: readings 5.2, -99, 5.4 are written
                                // as 5.2, 5.2, 5.4, and the filled value is also stored back in
                                // the log record. Until the sensor has had a good value for this
                                // parameter, the reading stays -99.
                                if (Reading != -99)
                                {
                                    // If last sensor reading was good add it to the Dictionary, otherwise add a new one
                                    if (lastGoodValue.ContainsKey(d.Sensor.Id))
                                    {
                                        lastGoodValue[d.Sensor.Id].GetType().GetProperty(p.ToString()).SetValue(lastGoodValue[d.Sensor.Id], Reading, null);
                                    }
                                    else
                                    {
                                        CommonLiveParameters clp = NewLastGoodValue(d.Sensor.Id);
                                        clp.GetType().GetProperty(p.ToString()).SetValue(clp, Reading, null);
                                        lastGoodValue.Add(d.Sensor.Id, clp);
                                    }
                                }
                                else
                                {
                                    if (lastGoodValue.ContainsKey(d.Sensor.Id))
                                    {
                                        Reading = Convert.ToDouble(lastGoodValue[d.Sensor.Id].GetType().GetProperty(p.ToString()).GetValue(lastGoodValue[d.Sensor.Id], null));
                                        pair.Value.GetType().GetProperty(p.ToString()).SetValue(pair.Value, Reading, null);
                                    }
                                    else
                                    {
                                        Reading = -99;
                                    }
                                }
                                // ToString follows the current culture.
                                strLine = strLine + Reading.ToString() + "\t";
                            }
                            // The extra tab closes the sensor's block, matching its empty heading
                            // column.
                            strLine += "\t";

                            strList.Add(strLine);
                            strLine = String.Empty;
                        }
                        SensorRows.Add(d.Sensor.Id, strList);
                        // Remove anthing that is older than the last writing time in case we have another sensor that isn't done
                        var ToRemove = d.LogValues.Where(x => x.Key < this.LastWrittenToFile).Select(pair => pair.Key).ToList();
                        foreach (var x in ToRemove)
                        {
                            d.LogValues.Remove(x);
                        }
                    }

                    int SizeOfLargest = 0;
                    // Fewest new rows of any sensor, 0 when there are no logs; only rows below
                    // this index can hold every sensor's cells.
                    int SizeOfSmallest = SensorRows.Count == 0 ? 0 : SensorRows.Values.Min(x => x.Count);
                    foreach (var pair in SensorRows)
                    {
                        if (pair.Value.Count() > SizeOfLargest)
                            SizeOfLargest = pair.Value.Count();
                    }

                    // Rows are joined by index, not by timestamp: if sensor A has three new
                    // readings and sensor B two, rows 0 and 1 are written and row 2 lacks B's
                    // cells, so it is not written.
                    for (int i = 0; i < SizeOfLargest; i++)
                    {
                        strLine = string.Empty;
                        bool ReadingMissing = false;
                        foreach (var pair in SensorRows)
                        {
                            if (pair.Value.Count > i)
                            {
                                strLine = strLine + pair.Value[i];
                            }
                            else
                            {
                                ReadingMissing = true;
                            }
                        }
                        // The marker goes only on the last row that every sensor has a reading
                        // for; if that row is skipped, the marker is lost.
                        if (i == SizeOfSmallest - 1 && marker != null)
                        {
                            // Only YValue and Text are written, not XValue; a YValue of -99 lies
                            // between tabs, so the -99 check below drops that row too.
                            strLine = strLine + marker.YValue.ToString() + "\t"; // y-axis value
                            strLine = strLine + marker.Text + "\t"; // annotation Text
                        }
                        // The check looks for a whole value cell holding -99, so a value whose
                        // text only contains it is still written.
                        if (!ReadingMissing && !strLine.Contains("\t" + (-99).ToString() + "\t"))
                        {
                            // A row dropped for a -99 value is not counted as waiting below, so it
                            // is not tried again.
                            myFile.WriteLine(strLine);
                        }
                    }
                    // Readings past each sensor's first SizeOfSmallest new ones, whose rows were
                    // not complete; the Skip relies on a SortedDictionary's keys coming in
                    // ascending order.
                    var Waiting = LogDataToWrite.SelectMany(d => d.LogValues.Keys.Where(k => k > this.LastWrittenToFile).Skip(SizeOfSmallest)).ToList();
                    // One tick before the earliest waiting reading, so that reading passes the
                    // strictly-later filter next time: with A at t1, t2, t3 and B at u1, u2, the
                    // cutoff becomes t3 minus one tick. With nothing waiting it moves to the
                    // current time.
                    this.LastWrittenToFile = Waiting.Count == 0 ? DateTime.Now : Waiting.Min().AddTicks(-1);
                }
            }
            else
            {
                // Nothing is thrown; the call just returns.
                Console.WriteLine("File Doesn't Exist");
            }
        }

        /// <summary>
        /// The last-good-value record of a sensor's first good reading: parameters without a good
        /// value of their own yet hold -99.
        /// </summary>
        private static CommonLiveParameters NewLastGoodValue(string SensorId)
        {
            CommonLiveParameters clp = new CommonLiveParameters();
            clp.SensorId = SensorId;
            // The null-conditional call skips enum members with no matching property; each
            // matching property must accept a double, or SetValue throws.
            foreach (CommonLiveParameterType q in Enum.GetValues(typeof(CommonLiveParameterType))) clp.GetType().GetProperty(q.ToString())?.SetValue(clp, -99.0, null);
            return clp;
        }

        /// <summary>
        /// Runs the same -99 fill-in and pruning as WriteLogEntries, writing nothing and leaving
        /// LastWrittenToFile unchanged; filled values are stored in the records, so a later write
        /// reads them as good readings.
        /// </summary>
        public void FormatSensorLogs(ref List<SensorLog> LogDataToWrite)
        {
            foreach (var d in LogDataToWrite)
            {
                // Remove anything that is earlier than a timestamp for the previously written one.  Remember, could just be other sensors
                SortedDictionary<DateTime, CommonLiveParameters> LogValuesNewerThanFileValues = new SortedDictionary<DateTime, CommonLiveParameters>(d.LogValues.Where(x => x.Key > this.LastWrittenToFile).ToDictionary(k => k.Key, k => k.Value));
                // Readings are visited oldest first, so each -99 takes the latest good value seen
                // before it.
                foreach (var pair in LogValuesNewerThanFileValues)
                {
                    foreach (var p in d.LogParameters)
                    {
                        double Reading = Convert.ToDouble(pair.Value.GetType().GetProperty(p.ToString()).GetValue(pair.Value, null));
                        if (Reading != -99)
                        {
                            // If last sensor reading was good add it to the Dictionary, otherwise add a new one
                            if (lastGoodValue.ContainsKey(d.Sensor.Id))
                            {
                                lastGoodValue[d.Sensor.Id].GetType().GetProperty(p.ToString())?.SetValue(lastGoodValue[d.Sensor.Id], Reading, null);
                            }
                            else
                            {
                                CommonLiveParameters clp = NewLastGoodValue(d.Sensor.Id);
                                clp.GetType().GetProperty(p.ToString())?.SetValue(clp, Reading, null);
                                lastGoodValue.Add(d.Sensor.Id, clp);
                            }
                        }
                        else
                        {
                            if (lastGoodValue.ContainsKey(d.Sensor.Id))
                            {
                                Reading = Convert.ToDouble(lastGoodValue[d.Sensor.Id].GetType().GetProperty(p.ToString())?.GetValue(lastGoodValue[d.Sensor.Id], null));
                                pair.Value.GetType().GetProperty(p.ToString())?.SetValue(pair.Value, Reading, null);
                            }
                            else
                            {
                                Reading = -99;
                            }
                        }
                    }
                }
                // Remove anthing that is older than the last writing time in case we have another sensor that isn't done
                var ToRemove = d.LogValues.Where(x => x.Key < this.LastWrittenToFile).Select(pair => pair.Key).ToList();
                foreach (var x in ToRemove)
                {
                    d.LogValues.Remove(x);
                }
            }
        }
    }
}
