/*
 * Reads a chosen set of live values from a sensor by calling its read methods through reflection.
 * The constructor maps each live-data type to a method name. A caller then sets DataValues and
 * calls UpdateSensorLiveData, which walks a copy of that list, looks up each name, may swap it for
 * a fast-trend reset method, and invokes that method on the sensor. Nothing is returned here, so
 * results stay wherever those sensor methods put them.
 */
using System;
using System.Collections.Generic;
using HydroLinkCore;
using System.Reflection;

namespace SensorClassCore
{
    public class LiveData
    {
        #region Variable definition

        /// <summary>
        /// Must be set by the caller before UpdateSensorLiveData, which reads its Count.
        /// </summary>
        public List<Sensor.LiveDataType> DataValues;
        Dictionary<Sensor.LiveDataType, string> CommandList =
            new Dictionary<Sensor.LiveDataType, string>();

        #endregion

        /// <summary>
        /// Each name must match a public parameterless method on the sensor's runtime type, since
        /// it is found by GetMethod with no argument types.
        /// </summary>
        public LiveData()
        {
            // Create a comparison list between the DataValues object types and the method name to use
            CommandList.Add(Sensor.LiveDataType.RawUnscaled, "ReadRawUnscaled");
            CommandList.Add(Sensor.LiveDataType.RawUnscaled2, "ReadRawUnscaled2");
            CommandList.Add(Sensor.LiveDataType.FilteredUnscaled, "ReadFilteredUnscaled");
            CommandList.Add(Sensor.LiveDataType.FilteredUnscaled2, "ReadFilteredUnscaled2");
            CommandList.Add(Sensor.LiveDataType.AverageUnscaled, "ReadAverageUnscaled");
            CommandList.Add(Sensor.LiveDataType.RawMoisture, "ReadRawMoisture");
            CommandList.Add(Sensor.LiveDataType.FilteredMoisture, "ReadFilteredMoisture");
            CommandList.Add(Sensor.LiveDataType.AverageMoisture, "ReadAverageMoisture");
            CommandList.Add(Sensor.LiveDataType.ElectronicsTemperature, "ReadElectronicsTemperature");
            CommandList.Add(Sensor.LiveDataType.ResonatorTemperature, "ReadResonatorTemperature");
            CommandList.Add(Sensor.LiveDataType.MaterialTemperature, "ReadMaterialTemperature");
            CommandList.Add(Sensor.LiveDataType.BRIX, "ReadBRIX");
            CommandList.Add(Sensor.LiveDataType.Strain, "ReadStrain");
        }


        public void UpdateSensorLiveData(Sensor SensorToRead, bool FastTrend, Sensor.Mode ModeRequired = Sensor.Mode.F)
        {
            // Working on a copy keeps the loop unaffected if DataValues is changed while methods
            // are being invoked.
            Sensor.LiveDataType[] Snapshot = new Sensor.LiveDataType[this.DataValues.Count];
            this.DataValues.CopyTo(Snapshot);

            if (Snapshot != null)
            {
                // The type to search is resolved from the name that the sensor's ToString returns.
                System.Type type = System.Type.GetType(SensorToRead.ToString());

                foreach (Sensor.LiveDataType DataType in Snapshot)
                {
                    string outMethodName;
                    MethodInfo InfoMethod;

                    // A data type with no entry leaves outMethodName null.
                    CommandList.TryGetValue(DataType, out outMethodName);

                    // In fast-trend mode the name loses its "Read" prefix and gains
                    // "ResetFastTrend", so ReadRawMoisture becomes ResetFastTrendRawMoisture; the
                    // temperatures, BRIX and strain keep their plain read method.
                    if ((FastTrend) && (outMethodName != "ReadElectronicsTemperature") && (outMethodName != "ReadResonatorTemperature") && (outMethodName != "ReadMaterialTemperature") && (outMethodName != "ReadBRIX") && (outMethodName != "ReadStrain"))
                        InfoMethod = type.GetMethod("ResetFastTrend" + outMethodName.Substring(4), Type.EmptyTypes);
                    else
                        InfoMethod = type.GetMethod(outMethodName, Type.EmptyTypes);

                    // The chosen method is parameterless, so ModeRequired is not passed on.
                    InfoMethod.Invoke(SensorToRead, null);
                }
            }
        }
    }
}
