using HydroLinkCore;
using System;
using System.Linq;
using System.ComponentModel;
using System.Runtime.InteropServices.ComTypes;
using System.Dynamic;
using System.Reflection;
using System.Security.Principal;
using static HydroLinkCore.HydroLink;
using static SensorClassCore.Sensor;

namespace SensorClassCore
{
    public partial class Sensor
    {
        #region Private Functions
        private void TaskHandler_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Only the head of the queue is handled per pass. RunWorkerCompleted removes it
                // and restarts the worker for the next item.
                if (taskqueue.Count > 0)
                {
                    object returned = null;

                    switch (taskqueue[0].MessageTyperequired)
                    {
                        case MessageType.Read:
                            {
                                // If the channel is busy nothing is sent and sensorcommandsent
                                // stays false. RunWorkerCompleted then leaves the item at the
                                // head, and it is tried again on the next pass.
                                if (!hydrolinkcomms.ChannelBusy)
                                {
                                    //Check on the data type then perform the function
                                    Type type = taskqueue[0].ReturnValue.GetType();
                                    // SensorUpdate is a struct, since the queue methods below
                                    // assign its fields one by one on an unassigned local. That
                                    // means taskqueue[0] hands back a copy. The read value only
                                    // reaches the queued item by setting ReturnValue on the copy
                                    // and writing the copy back to index 0. From there it reaches
                                    // SensorValueUpdated and ThisTaskFinished.
                                    SensorUpdate update = taskqueue[0];

                                    // The boxed type of the placeholder in ReturnValue decides
                                    // which read is made. The queue methods put 0d there, whose
                                    // Type.Name is "Double", so ReadSensorDouble runs; an empty
                                    // byte array reads a trend or log. A type with no case here,
                                    // such as bool, sends nothing. It still sets sensorcommandsent
                                    // below, so the item is dequeued with its placeholder unchanged.
                                    switch (type.Name)
                                    {
                                        case "Double":
                                            returned = ReadSensorDouble(taskqueue[0].ParamNumber);
                                            update = taskqueue[0];
                                            update.ReturnValue = returned;
                                            taskqueue[0] = update;
                                            break;
                                        case "Int32":
                                        case "Int16":
                                        case "Int":
                                            returned = ReadSensorInt(taskqueue[0].ParamNumber);
                                            update = taskqueue[0];
                                            update.ReturnValue = returned;
                                            taskqueue[0] = update;
                                            break;
                                        case "String":
                                            returned = ReadSensorString(taskqueue[0].ParamNumber);
                                            update = taskqueue[0];
                                            update.ReturnValue = returned;
                                            taskqueue[0] = update;
                                            break;
                                        case "Byte[]":
                                            update.ReturnValue = ReadSensorByteArray(taskqueue[0].ParamNumber);
                                            taskqueue[0] = update;
                                            break;
                                    }
                                    // This flag is what makes RunWorkerCompleted dequeue the item
                                    // and raise the event. It is set whether or not one of the
                                    // type cases above matched.
                                    sensorcommandsent = true;
                                }
                                break;
                            }
                        case MessageType.PrivateRead:
                            {
                                if (!hydrolinkcomms.ChannelBusy)
                                {
                                    // For PrivateRead, ReturnValue carries a string argument
                                    // rather than a result. A non-empty string is passed on as the
                                    // second argument, and an empty one selects the one-argument
                                    // overload. A null also passes the inequality and reaches the
                                    // two-argument call, and any non-string value makes the cast
                                    // throw. The result of PrivateSensor is not stored in the
                                    // item, so the cache switch and the event still see the
                                    // argument.
                                    if ((string)taskqueue[0].ReturnValue != "")
                                        returned = PrivateSensor(taskqueue[0].ParamNumber, (string)taskqueue[0].ReturnValue);
                                    else
                                        returned = PrivateSensor(taskqueue[0].ParamNumber);

                                    sensorcommandsent = true;
                                }
                                break;
                            }
                        case MessageType.Action:
                            {
                                if (!hydrolinkcomms.ChannelBusy)
                                {
                                    // The result of ActionToSensor is not kept, so the item's
                                    // ReturnValue reaches the event unchanged. An address change
                                    // carries its new address there and goes out with the id.
                                    if (taskqueue[0].SendParameter == Parameter.CHANGEADDRESS)
                                        returned = ActionUpdateAddress((int)taskqueue[0].ReturnValue);
                                    else
                                        returned = ActionToSensor(taskqueue[0].ParamNumber);
                                    sensorcommandsent = true;
                                }
                                break;
                            }
                        case MessageType.Write:
                            {
                                if (!hydrolinkcomms.ChannelBusy)
                                {
                                    //Check on the data type then perform the function
                                    Type type = taskqueue[0].ReturnValue.GetType();

                                    // ReturnValue holds the value to write, and its boxed type
                                    // picks the WriteToSensor overload. The value stays in the
                                    // item, so the cache switch below records the value that was
                                    // sent once the sensor accepts it.
                                    switch (type.Name)
                                    {
                                        case "Double":
                                            returned = WriteToSensor(taskqueue[0].ParamNumber, (double)taskqueue[0].ReturnValue);
                                            break;
                                        case "Int32":
                                        case "Int16":
                                        case "Int":
                                            returned = WriteToSensor(taskqueue[0].ParamNumber, (int)taskqueue[0].ReturnValue);
                                            break;
                                        case "String":
                                            returned = WriteToSensor(taskqueue[0].ParamNumber, (string)taskqueue[0].ReturnValue);
                                            break;
                                    }
                                    sensorcommandsent = true;
                                }

                                break;
                            }
                        // Any other message type sends nothing and leaves sensorcommandsent false,
                        // so such an item is never dequeued.
                        default:
                            break;
                    }

                    // An item not sent (the channel was busy) keeps its placeholder, which must
                    // not reach its cached field or the update; it is tried again on the next pass.
                    if (!sensorcommandsent)
                        return;

                    //Need to update info once it has been read from the sensor. Can't directly modify the queue,
                    //so need to use updatearguments and data is updated through sensorchanged event
                    // Every item is reported as itself, whether or not it has a cached field below.
                    SensorValueUpdated = taskqueue[0];
                    // A write the sensor refused is reported with its status in place of the
                    // value, and its cached field keeps what it held.
                    if (taskqueue[0].MessageTyperequired == MessageType.Write && !HS_STATUS.HS_SUCCESS.Equals(returned))
                    {
                        SensorValueUpdated.ReturnValue = returned;
                        return;
                    }
                    switch (taskqueue[0].SendParameter)
                    {
                        // Each cast in this switch must match the boxed type left in ReturnValue
                        // for that parameter. After a Read that is what the ReadSensor call
                        // returned; after a Write it is the value that was queued. On a mismatch
                        // the cast throws and the catch swallows it, so the cached field does not
                        // change for this item. Queued items carry no
                        // mode, so coefficients A, B and C from the queue always land in the base
                        // calibcoeffAMode, calibcoeffBMode and calibcoeffCMode fields, never in a
                        // per-mode one.
                        case Sensor.Parameter.CALIBCOEFFA:
                            calibcoeffAMode = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.CALIBCOEFFB:
                            calibcoeffBMode = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.CALIBCOEFFC:
                            calibcoeffCMode = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.CALIBSSD:
                            calibssd = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.BRIXCOEFFA:
                            brixcoeffA = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.BRIXCOEFFB:
                            brixcoeffB = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.BRIXCOEFFC:
                            brixcoeffC = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.BRIXCOEFFD:
                            brixcoeffD = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.CONFIGOUTPUTTYPE:
                            configoutputtype = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.OUTPUTVARIABLE:
                            outputvariable = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.OUTPUT2VARIABLE:
                            output2variable = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.OUTPUTLOWMOISTURE:
                            outputlowmoisture = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.OUTPUTHIGHMOISTURE:
                            outputhighmoisture = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.INPUTUSE:
                            inputuse = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.IO2USE:
                            io2use = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.FREQUENCYWATERCAL:
                            frequencywatercal = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.FREQUENCYAIRCAL:
                            frequencyaircal = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.AMPLITUDEWATERCAL:
                            amplitudewatercal = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.AMPLITUDEAIRCAL:
                            amplitudeaircal = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.ELECTEMPOFFSET:
                            electempoffset = FromTenths(taskqueue[0].ReturnValue);
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.RESTEMPOFFSET:
                            restempoffset = FromTenths(taskqueue[0].ReturnValue);
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.MATERIALTEMPOFFSET:
                            materialtempoffset = FromTenths(taskqueue[0].ReturnValue);
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.ELECFREQCOEFF:
                            elecfreqcoeff = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.RESFREQCOEFF:
                            resfreqcoeff = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.MATERIALFREQCOEFF:
                            matfreqcoeff = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.ELECAMPCOEFF:
                            elecampcoeff = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.RESAMPCOEFF:
                            resampcoeff = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.MATAMPCOEFF:
                            matampcoeff = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.AVHOLDDELAY:
                            avholddelay = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.SMOOTHTIME:
                            smoothtime = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.MIXERMASK:
                            mixermask = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.SLEWPOS:
                            slewpos = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.SLEWNEG:
                            slewneg = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.AUTOTRACKTIME:
                            autotracktime = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.AUTOTRACKDEVIATIONTHRESHOLD:
                            autotrackdeviationthreshold = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.AVERAGEINCLUDELOW:
                            averageincludelow = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.AVERAGEINCLUDEHIGH:
                            averageincludehigh = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.UNSCALEDINCLUDELOW:
                            unscaledincludelow = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.UNSCALEDINCLUDEHIGH:
                            unscaledincludehigh = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.DACVCO:
                            dacvco = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.DACLOOP1:
                            dacloop1 = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.DACLOOP2:
                            dacloop2 = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.DIGITALINPUT:
                            digitalinput = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.DIGITALIO2:
                            digitalio2 = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.ID:
                            id = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.CORRUPTCOUNT:
                            corruptcount = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.UNSCALEDTYPE:
                            unscaledtype = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.RAWUNSCALED2:
                            rawunscaled2 = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.FILTEREDUNSCALED2:
                            filteredunscaled2 = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.UNSCALEDTYPE2:
                            unscaledtype2 = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.FIRMWAREVERSION:
                            firmwareversion = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Sensor.Parameter.FIRMWARECHECKSUM:
                            firmwarechecksum = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.RAWMOISTURE:
                            rawmoisture = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.FILTEREDMOISTURE:
                            filteredmoisture = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.AVERAGEMOISTURE:
                            averagemoisture = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.RAWUNSCALED:
                            rawunscaled = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.FILTEREDUNSCALED:
                            filteredunscaled = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.AVERAGEUNSCALED:
                            averageunscaled = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.BRIX:
                            brix = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.STRAIN:
                            strain = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.CONFIGORBARMTYPE:
                            configorbarmtype = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.ELECTEMP:
                            electemp = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.RESTEMP:
                            restemp = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.MATTEMP:
                            mattemp = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.AVERAGINGSTATUS:
                            averagingstatus = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.SENSORSTATUS:
                            sensorstatus = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.REMOTELOOP:
                            remoteloop = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.AUTOTRACKVALUE:
                            autotrackvalue = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.AUTOTRACKDEVIATION:
                            autotrackdeviation = (double)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.LOGDATA:
                            logdata = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.DSPTYPE:
                            dsptype = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.PRODUCTTYPE:
                            producttype = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.FASTTRENDRAWUNSCALED:
                            fasttrendrawunscaled = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.FASTTRENDRAWMOISTURE:
                            fasttrendrawmoisture = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.FASTTRENDSMOOTHUNSCALED:
                            fasttrendsmoothunscaled = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.FASTTRENDSMOOTHMOISTURE:
                            fasttrendsmoothmoisture = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.FASTTRENDAVERAGEUNSCALED:
                            fasttrendaverageunscaled = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.FASTTRENDAVERAGEMOISTURE:
                            fasttrendaveragemoisture = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.SLOWTRENDRAWUNSCALED:
                            slowtrendrawunscaled = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.SLOWTRENDRAWMOISTURE:
                            slowtrendrawmoisture = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.SLOWTRENDSMOOTHUNSCALED:
                            slowtrendsmoothunscaled = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.SLOWTRENDSMOOTHMOISTURE:
                            slowtrendsmoothmoisture = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.SLOWTRENDAVERAGEUNSCALED:
                            slowtrendaverageunscaled = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.SLOWTRENDAVERAGEMOISTURE:
                            slowtrendaveragemoisture = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.MIXERTRENDRAWMOISTURE:
                            mixertrendrawmoisture = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.FASTTRENDRAWUNSCALED2:
                            fasttrendrawunscaled2 = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.FASTTRENDSMOOTHUNSCALED2:
                            fasttrendsmoothunscaled2 = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.DATALOG:
                            datalog = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.DATALOGEXTENDED:
                            datalogextended = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.DATALOGDOUBLEEXTENDED:
                            datalogdoubleextended = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.DATALOGMULTIPLE:
                            datalogmultiple = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.DATALOGMULTIPLE2:
                            datalogmultiple2 = (byte[])taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        // CONFIGOUTPUTVARIABLE shares the outputvariable field with
                        // OUTPUTVARIABLE, so the field holds whichever of the two was processed
                        // last.
                        case Parameter.CONFIGOUTPUTVARIABLE:
                            outputvariable = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        // CONFIGOUTPUTVARIABLE2 shares output2variable with OUTPUT2VARIABLE, so
                        // the field holds whichever was processed last.
                        case Parameter.CONFIGOUTPUTVARIABLE2:
                            output2variable = (int)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.CALIBRATESTATUS:
                            calibratestatus = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.LOOPBACK:
                            loopback = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.RESONATORGRAPH:
                            resonatorgraph = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.RESONATORPARAMETERS:
                            resonatorparameters = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.SIGNALPARAMETERS:
                            signalparameters = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.MINMAXTEMP:
                            minmaxtemp = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.HARDWARESTATUS:
                            hardwarestatus = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.BINARYPARAMETERS:
                            binaryparameters = (string)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        case Parameter.HARDWAREDIAGNOSTIC:
                            hardwarediagnostic = (bool)taskqueue[0].ReturnValue;
                            SensorValueUpdated = taskqueue[0];
                            break;
                        // SETPRODUCTTYPE and PRODUCTTYPE both update producttype.
                        case Parameter.SETPRODUCTTYPE:
                            producttype = Convert.ToInt32(taskqueue[0].ReturnValue);
                            SensorValueUpdated = taskqueue[0];
                            break;
                    }
                }

            }

            catch
            {
                
            }
        }

        private void TaskHandler_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                //called once sensorcommandsent sent
                if (sensorcommandsent)
                {
                    // The head item is removed once a command was sent, whether or not a
                    // ThisTaskFinished handler is attached. Removing it before raising the
                    // event means a handler that queues more work adds it behind the items
                    // still waiting.
                    taskqueue.RemoveAt(0);
                    // SensorValueUpdated is passed by ref, so a handler that changes it
                    // changes the field itself. If a handler throws, control jumps to the
                    // catch below. The flag reset and the restart are both skipped, and the
                    // worker stays stopped until RunWorkerAsync is called again.
                    ThisTaskFinished?.Invoke(ref SensorValueUpdated);
                    sensorcommandsent = false;
                }
                //If the subroutine is running then start the task again.
                if (running)
                {
                    // BackgroundWorker clears IsBusy before it raises RunWorkerCompleted, so
                    // restarting from inside this handler does not throw. The restart happens on
                    // every pass while running is set. With an empty queue the worker therefore
                    // cycles continuously, with each DoWork returning at once.
                    TaskHandler.RunWorkerAsync();
                }
            }
            catch
            {
                //problems can happen if the sensor dissappears during the process.
            }
        }
        #endregion

        #region Communications to Sensor

        #region Deprecated Functions

        #region Calibration Coefficient A
        /// <summary>
        /// Returns the Calibration Coefficient A from the sensor and updates the sensor class variable
        /// </summary>
        /// <returns>Calibration Coefficient A</returns>
        public double ReadCalibrationCoefficientA()
        {

            // This reads parameter 1 directly, outside the queue, and overwrites only the base
            // calibcoeffAMode field, not any per-mode one.
            calibcoeffAMode = ReadSensorDouble(1);

            return calibcoeffAMode;
        }

        /// <summary>
        /// Adds the read to the background thread which will retrieve the data from the sensor.
        /// </summary>
        /// <param name="AddToQueue">Flag to put the function call on the background thread at some later point. </param>
        /// <returns>Returns the calibration coefficient A from the sensor</returns>
        public double ReadCalibrationCoefficientA(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                // With AddToQueue false this is the direct read, which blocks until the sensor
                // answers.
                return ReadCalibrationCoefficientA();
            }
            else
            {
                SensorUpdate update;
                update.MessageTyperequired = MessageType.Read;
                // 0d is both the placeholder and the type tag. DoWork reads the type of
                // ReturnValue to choose ReadSensorDouble, so this must stay a double; queuing 0
                // would route the read to ReadSensorInt.
                update.ReturnValue = 0d;
                update.SendParameter = Parameter.CALIBCOEFFA;
                // ParamNumber must match the number the direct read uses (1 for A), since the
                // worker sends it on unchanged.
                update.ParamNumber = 1;

                // The item is appended behind any earlier items and is processed only while
                // TaskHandler is running.
                taskqueue.Add(update);
                // This 0d is not the coefficient. The real value arrives later, through
                // ThisTaskFinished and calibcoeffAMode, once the worker has processed the item.
                return 0d;
            }
        }

        /// <summary>  Returns the Calibration Coefficient A from the sensor</summary>
        /// <param name="ModeRequired">Calibration table mode F, R or WC, of Binary A,B,C,D </param>
        /// <param name="TableNumber">Table number if Mode in Tables</param>
        /// <returns>Calibration Coefficient A</returns>
        public double ReadCalibrationCoefficientA(Mode ModeRequired, int TableNumber = 0)
        {
            double returnvalue;

            // ParamNumber 1 matches the non-mode read; the mode and table only select which
            // coefficient set is read.
            returnvalue = ReadSensorDouble(1, ModeRequired, TableNumber);

            // The target field name is built at run time from "calibcoeffAMode" plus the trimmed
            // mode string. Every Mode passed in therefore needs a matching instance field, public
            // or non-public. If none matches, GetField returns null and SetValue throws
            // NullReferenceException after the sensor has already been read, and the caller never
            // gets the value. Renaming these fields breaks this lookup without any compile error.
            this.GetType().GetField("calibcoeffAMode" + GetModeString(ModeRequired).Trim(), BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).SetValue(this, returnvalue);


            return returnvalue;
        }

        #endregion


        #region Calibration Coefficient B
        /// <summary>
        /// Returns the Calibration Coefficient B from the sensor and updates the sensor class variable.
        /// </summary>
        /// <remarks>Obsolete, use the function which includes the Mode</remarks>
        /// <returns>Calibration Coefficient B</returns>
        public double ReadCalibrationCoefficientB()
        {

            // This reads parameter 2 directly, outside the queue, and overwrites only the base
            // calibcoeffBMode field.
            calibcoeffBMode = ReadSensorDouble(2);

            return calibcoeffBMode;
        }

        /// <summary>  Returns the Calibration Coefficient B from the sensor</summary>
        /// <remarks> NB processes in the same manner as Tables regardless of the Mode called</remarks>
        /// <param name="ModeRequired">Calibration table mode F, R or WC, of Binary A,B,C,D </param>
        /// <param name="TableNumber">Table number if Mode in Tables</param>
        /// <returns>Calibration Coefficient B</returns>
        public double ReadCalibrationCoefficientB(Mode ModeRequired, int TableNumber = 0)
        {
            double returnvalue;

            returnvalue = ReadSensorDouble(2, ModeRequired, TableNumber);

            // The field is looked up by name at run time, as for coefficient A. A Mode with no
            // matching "calibcoeffBMode" field makes SetValue throw after the read has been done.
            this.GetType().GetField("calibcoeffBMode" + GetModeString(ModeRequired).Trim(), BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).SetValue(this, returnvalue);


            return returnvalue;
        }

        /// <summary>
        /// Adds the read to the background thread which will retrieve the data from the sensor.
        /// </summary>
        /// <param name="AddToQueue">Flag to put the function call on the background thread at some later point. </param>
        /// <returns>Returns the calibration coefficient B from the sensor</returns>
        public double ReadCalibrationCoefficientB(bool AddToQueue)
        {
            if (!AddToQueue)
            {
                // With AddToQueue false this is the direct read of parameter 2, which updates
                // calibcoeffBMode.
                return ReadCalibrationCoefficientB();
            }
            else
            {
                SensorUpdate update;
                update.MessageTyperequired = MessageType.Read;
                // Must stay a double so the worker picks ReadSensorDouble. The caller gets 0d at
                // once, and the real value comes through ThisTaskFinished.
                update.ReturnValue = 0d;
                update.SendParameter = Parameter.CALIBCOEFFB;
                update.ParamNumber = 2;

                taskqueue.Add(update);
                // This 0d is not coefficient B. The value read arrives later through
                // ThisTaskFinished and calibcoeffBMode.
                return 0d;
            }
        }
        #endregion

        #region Calibration Coefficient C
        /// <summary>
        /// Returns Calibration Coefficient C from the sensor
        /// </summary>
        /// <returns></returns>
        public double ReadCalibrationCoefficientC()
        {
            // This reads parameter 3 directly, outside the queue, and overwrites only the base
            // calibcoeffCMode field.
            calibcoeffCMode = ReadSensorDouble(3);

            return calibcoeffCMode;
        }

        public double ReadCalibrationCoefficientC(bool AddToQueue)
        {
            // When AddToQueue is true this queues a read of coefficient C (parameter 3) and
            // returns 0d at once. Otherwise it reads directly and returns the value.
            if (!AddToQueue)
            {
                return ReadCalibrationCoefficientC();
            }
            else
            {
                SensorUpdate update;
                update.MessageTyperequired = MessageType.Read;
                // Must stay a double so the worker picks ReadSensorDouble for parameter 3.
                update.ReturnValue = 0d;
                update.SendParameter = Parameter.CALIBCOEFFC;
                update.ParamNumber = 3;

                taskqueue.Add(update);
                return 0d;
            }
        }
        /// <summary>  Returns Calibration Coefficient C from the sensor</summary>
        /// <remarks> NB processes in the same manner as Tables regardless of the Mode called</remarks>
        /// <param name="ModeRequired">Calibration table mode F, R or WC, of Binary A,B,C,D </param>
        /// <param name="TableNumber">Table number if Mode in Tables</param>
        /// <returns>Calibration Coefficient C</returns>
        public double ReadCalibrationCoefficientC(Mode ModeRequired, int TableNumber = 0)
        {
            double returnvalue;

            returnvalue = ReadSensorDouble(3, ModeRequired, TableNumber);

            // The field is looked up by name at run time, as for coefficient A. A Mode with no
            // matching "calibcoeffCMode" field makes SetValue throw after the read has been done.
            this.GetType().GetField("calibcoeffCMode" + GetModeString(ModeRequired).Trim(), BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).SetValue(this, returnvalue);


            return returnvalue;
        }
        #endregion

        #endregion
        #region Directly Awaitable Functions

        /// <summary>
        /// Writes the calibration coefficient A to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteCalibrationCoefficientA(Double Number)
        {
            // The cached field changes only when the sensor reports HS_SUCCESS. Every other status
            // is folded into HS_FAIL, so the caller cannot tell failures apart.
            if (WriteToSensor(1, Number) == HS_STATUS.HS_SUCCESS)
            {
                this.calibcoeffAMode = Number;

                return HS_STATUS.HS_SUCCESS;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Function to write Calibration Coefficient A to the sensor. Selects the Mode if there is one, calls the function overlaod
        /// </summary>
        /// <param name="Number">Double value to apply to the sensor</param>
        /// <param name="TableNumber">Table variable</param>
        /// <param name="ModeToWrite">Ensures writing is to the correct mode</param>
        /// <returns></returns>
        public HS_STATUS WriteCalibrationCoefficientA(Double Number, int TableNumber = 0, Sensor.Mode ModeToWrite =  Mode.Standard)
        {
            // A call with only Number binds to the one-parameter overload above, because C#
            // prefers the candidate that needs no default arguments. This overload is reached only
            // when a table number or mode is passed.
            if (WriteToSensor<double>(1, TableNumber, Number, ModeToWrite) == HS_STATUS.HS_SUCCESS)
            {
                // The per-mode field is set by name only after the write reports HS_SUCCESS. If no
                // field matches the mode, SetValue throws even though the sensor was written. Any
                // status other than success is returned as HS_FAIL.
                this.GetType().GetField("calibcoeffAMode" + GetModeString(ModeToWrite).Trim(), BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).SetValue(this, Number);

                return HS_STATUS.HS_SUCCESS;
            }
            else
                return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// Writes the calibration coefficient A to the sensor. Adds the action to a queue that executes after the returns (so use the delegate created)
        /// </summary>
        /// <param name="Number">Value to write to the sensor</param>
        /// <param name="AddToQueue">Flag variable, otherwise overload will be called</param>
        /// <returns></returns>
        public HS_STATUS WriteCalibrationCoefficientA(Double Number, bool AddToQueue)
        {
            // With AddToQueue false this calls the one-parameter write, which updates the cache
            // only on success.
            if (!AddToQueue)
            {
                return WriteCalibrationCoefficientA(Number);
            }
            else
            {
                SensorUpdate update;
                update.MessageTyperequired = MessageType.Write;
                // The double is both the value to write and the type tag DoWork uses to pick the
                // double WriteToSensor overload, so it must not be converted to another type here.
                update.ReturnValue = Number;
                update.SendParameter = Parameter.CALIBCOEFFA;
                update.ParamNumber = 1;

                taskqueue.Add(update);

                // HS_SUCCESS here only means the write was queued. The sensor is written later,
                // and the outcome reaches callers through ThisTaskFinished.
                return HS_STATUS.HS_SUCCESS;
            }
        }
        /// <summary>
        /// Writes the calibration coefficient B to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteCalibrationCoefficientB(Double Number)
        {
            // The cached value is updated only on HS_SUCCESS, and every other status is returned
            // as HS_FAIL.
            if (WriteToSensor(2, Number) == HS_STATUS.HS_SUCCESS)
            {
                this.calibcoeffBMode = Number;

                return HS_STATUS.HS_SUCCESS;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Writes the calibration coefficient B to the sensor. Adds the action to a queue that executes after the returns (so use the delegate created) 
        /// </summary>
        /// <param name="Number">Value to write to the sensor</param>
        /// <param name="AddToQueue">Flag variable, otherwise overload will be called</param>
        /// <returns></returns>
        public HS_STATUS WriteCalibrationCoefficientB(Double Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteCalibrationCoefficientB(Number);
            }
            else
            {
                SensorUpdate update;
                update.MessageTyperequired = MessageType.Write;
                // Keep this a double, because the worker chooses the write overload and the cache
                // cast from its boxed type.
                update.ReturnValue = Number;
                update.SendParameter = Parameter.CALIBCOEFFB;
                update.ParamNumber = 2;

                taskqueue.Add(update);

                // HS_SUCCESS means only that the write of coefficient B was queued, not that the
                // sensor accepted it.
                return HS_STATUS.HS_SUCCESS;
            }
        }

        /// <summary>
        /// Function to write Calibration Coefficient B to the sensor. Selects the Mode if there is one, calls the function overlaod
        /// </summary>
        /// <param name="Number">Double value to apply to the sensor</param>
        /// <param name="TableNumber">Table variable</param>
        /// <param name="ModeToWrite">Ensures writing is to the correct mode</param>
        /// <returns></returns>
        public HS_STATUS WriteCalibrationCoefficientB(Double Number, int TableNumber = 0, Sensor.Mode ModeToWrite = Mode.Standard)
        {
            // Reached only when a table number or mode is passed; a call with just Number binds to
            // the one-parameter overload.
            if (WriteToSensor<double>(2, TableNumber, Number, ModeToWrite) == HS_STATUS.HS_SUCCESS)
            {
                // The per-mode field is looked up by name and set only after a successful write. A
                // missing field makes SetValue throw after the sensor was written.
                this.GetType().GetField("calibcoeffBMode" + GetModeString(ModeToWrite).Trim(), BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public).SetValue(this, Number);

                return HS_STATUS.HS_SUCCESS;
            }
            else
                return HS_STATUS.HS_FAIL;
        }
        /// <summary>
        /// Writes the calibration coefficient c to the sensor
        /// </summary>
        /// <param name="Number"></param>
        /// <returns></returns>
        public HS_STATUS WriteCalibrationCoefficientC(Double Number)
        {
            // The cached value is updated only on HS_SUCCESS, and every other status is returned
            // as HS_FAIL.
            if (WriteToSensor(3, Number) == HS_STATUS.HS_SUCCESS)
            {
                this.calibcoeffCMode = Number;
                return HS_STATUS.HS_SUCCESS;
            }
            else
                return HS_STATUS.HS_FAIL;
        }

        /// <summary>
        /// Writes the calibration coefficient C to the sensor. Adds the action to a queue that executes after the returns (so use the delegate created)
        /// </summary>
        /// <param name="Number">Value to write to the sensor</param>
        /// <param name="AddToQueue">Flag variable, otherwise overload will be called</param>
        /// <returns></returns>
        public HS_STATUS WriteCalibrationCoefficientC(Double Number, bool AddToQueue)
        {
            if (!AddToQueue)
            {
                return WriteCalibrationCoefficientC(Number);
            }
            else
            {
                SensorUpdate update;
                update.MessageTyperequired = MessageType.Write;
                // Keep this a double, because the worker chooses the write overload and the cache
                // cast from its boxed type.
                update.ReturnValue = Number;
                update.SendParameter = Parameter.CALIBCOEFFC;
                update.ParamNumber = 3;

                taskqueue.Add(update);

                // HS_SUCCESS means only that the write of coefficient C was queued, not that the
                // sensor accepted it.
                return HS_STATUS.HS_SUCCESS;
            }
        }
        #endregion

        #endregion
    }
}
