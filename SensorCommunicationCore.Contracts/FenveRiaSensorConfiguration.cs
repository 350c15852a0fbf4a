/*
 * Carries a sensor's full configuration as a data contract, with one property per setting. The
 * constructor copies a SensorConfiguration into it by matching public property names through
 * reflection, narrowing long values to int and parsing strings into Guid targets. CustomConfigs
 * drives the classification checks, which map a configuration variant to feature flags such as
 * multi-mode or a second analogue output. GetFirmwareVersionNumber turns the firmware string into
 * a comparable number. WriteBackupToFile writes this object, together with calibration points,
 * event log records and diagnostics passed in by the caller, as one XML document.
 */
using SensorClassCore;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Xml;

namespace SensorCommunicationCore.Contracts
{
	[DataContract(Namespace = "http://schemas.dalvevio.com/sensorcommunicationservicelibrary")]
	public class FenveRiaSensorConfiguration
	{
		[DataMember]
		public string ID
		{
			get;
			set;
		}

		[DataMember]
		public string SensorName
		{
			get;
			set;
		}

		[DataMember]
		public string FirmwareVersion
		{
			get;
			set;
		}

		[DataMember]
		public int SensorAddress
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientA
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientB
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientC
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationSSD
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientAModeF
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientBModeF
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientCModeF
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientAModeA
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientBModeA
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientCModeA
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientAModeV
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientBModeV
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientCModeV
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientAModeE
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientBModeE
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientCModeE
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientAModeI
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientBModeI
		{
			get;
			set;
		}

		[DataMember]
		public double CalibrationCoefficientCModeI
		{
			get;
			set;
		}

		[DataMember]
		public double BrixCoeffA
		{
			get;
			set;
		}

		[DataMember]
		public double BrixCoeffB
		{
			get;
			set;
		}

		[DataMember]
		public double BrixCoeffC
		{
			get;
			set;
		}

		[DataMember]
		public double BrixCoeffD
		{
			get;
			set;
		}

		[DataMember]
		public int ConfigOutputType
		{
			get;
			set;
		}

		[DataMember]
		public int ConfigOrbArmType
		{
			get;
			set;
		}

		[DataMember]
		public string OrbiterArmID
		{
			get;
			set;
		}

		[DataMember]
		public int ConfigOutputVariable
		{
			get;
			set;
		}

		[DataMember]
		public int ConfigOutput1VariableMode
		{
			get;
			set;
		}

		[DataMember]
		public int ConfigOutput2VariableMode
		{
			get;
			set;
		}

		[DataMember]
		public int ConfigOutput2Variable
		{
			get;
			set;
		}

		[DataMember]
		public double ConfigOutputLowMoisture
		{
			get;
			set;
		}

		[DataMember]
		public double ConfigOutputHighMoisture
		{
			get;
			set;
		}

		[DataMember]
		public int ConfigInputUse
		{
			get;
			set;
		}

		[DataMember]
		public int ConfigIO2Use
		{
			get;
			set;
		}

		[DataMember]
		public double FrequencyWaterCalibration
		{
			get;
			set;
		}

		[DataMember]
		public double FrequencyAirCalibration
		{
			get;
			set;
		}

		[DataMember]
		public double AmplitudeWaterCalibration
		{
			get;
			set;
		}

		[DataMember]
		public double AmplitudeAirCalibration
		{
			get;
			set;
		}

		[DataMember]
		public double ElectronicsTemperatureOffset
		{
			get;
			set;
		}

		[DataMember]
		public double ResonatorTemperatureOffset
		{
			get;
			set;
		}

		[DataMember]
		public double MaterialTemperatureOffset
		{
			get;
			set;
		}

		[DataMember]
		public double ElectronicsFrequencyCoefficient
		{
			get;
			set;
		}

		[DataMember]
		public double ResonatorFrequencyCoefficient
		{
			get;
			set;
		}

		[DataMember]
		public double MaterialFrequencyCoefficient
		{
			get;
			set;
		}

		[DataMember]
		public double ElectronicsAmplitudeCoefficient
		{
			get;
			set;
		}

		[DataMember]
		public double ResonatorAmplitudeCoefficient
		{
			get;
			set;
		}

		[DataMember]
		public double MaterialAmplitudeCoefficient
		{
			get;
			set;
		}

		[DataMember]
		public double MinimumTemperature
		{
			get;
			set;
		}

		[DataMember]
		public double MaximumTemperature
		{
			get;
			set;
		}

		[DataMember]
		public int AverageHoldDelay
		{
			get;
			set;
		}

		[DataMember]
		public int SmoothingTime
		{
			get;
			set;
		}

		[DataMember]
		public string MixerMask
		{
			get;
			set;
		}

		[DataMember]
		public int PositiveSlew
		{
			get;
			set;
		}

		[DataMember]
		public int NegativeSlew
		{
			get;
			set;
		}

		[DataMember]
		public int DSPType
		{
			get;
			set;
		}

		[DataMember]
		public double AutotrackTime
		{
			get;
			set;
		}

		[DataMember]
		public double AutotrackDeviationThreshold
		{
			get;
			set;
		}

		[DataMember]
		public double AverageIncludeLow
		{
			get;
			set;
		}

		[DataMember]
		public double AverageIncludeHigh
		{
			get;
			set;
		}

		[DataMember]
		public int ConfigAveragingMode
		{
			get;
			set;
		}

		[DataMember]
		public double UnscaledIncludeLow
		{
			get;
			set;
		}

		[DataMember]
		public double UnscaledIncludeHigh
		{
			get;
			set;
		}

		[DataMember]
		public int UnscaledType
		{
			get;
			set;
		}

		[DataMember]
		public int UnscaledType2
		{
			get;
			set;
		}

		[DataMember]
		public int ConfigHydroLabMeasurementTime
		{
			get;
			set;
		}

		[DataMember]
		public double ConfigMaterialTempLowAlarm
		{
			get;
			set;
		}

		[DataMember]
		public double ConfigMaterialTempHighAlarm
		{
			get;
			set;
		}

		[DataMember]
		public double FilterInclude
		{
			get;
			set;
		}

		[DataMember]
		public int FilterSeedPoint
		{
			get;
			set;
		}

		[DataMember]
		public string ConfigCalibrationName
		{
			get;
			set;
		}

		[DataMember]
		public int ConfigCalibrationType
		{
			get;
			set;
		}

		[DataMember]
		public int ConfigCalibrationRules
		{
			get;
			set;
		}

		[DataMember]
		public Guid CurrentCalibrationInUse
		{
			get;
			set;
		}

		[DataMember]
		public string AlarmMode
		{
			get;
			set;
		}

		[DataMember]
		public int SecondaryProtocol
		{
			get;
			set;
		}

		[DataMember]
		public int SecondaryBaudRate
		{
			get;
			set;
		}

		[DataMember]
		public int SecondaryParity
		{
			get;
			set;
		}

		[DataMember]
		public int SecondaryAddress
		{
			get;
			set;
		}

		/// <summary>
		/// Has no DataMember attribute, so it is left out of data contract serialization. Every
		/// classification method below reads it.
		/// </summary>
		public Sensor.SensorConfig CustomConfigs
		{
			get;
			set;
		}

		[DataMember]
		public int ProductType
		{
			get;
			set;
		}

		/// <summary>
		/// Leaves every property at its type default, for example Guid.Empty for
		/// CurrentCalibrationInUse and null for the strings.
		/// </summary>
		public FenveRiaSensorConfiguration()
		{
		}

		/// <summary>
		/// Copies by name. Each public property declared on SensorConfiguration is looked up
		/// case-insensitively on the source instance and on this object. A long going into an int
		/// property is narrowed with Convert.ToInt32, which throws OverflowException outside the
		/// int range and is not caught here. A string going into a Guid property is parsed, and an
		/// unparsable string leaves the Guid unchanged. Any other pair is assigned as is, so the
		/// source and target types must already match.
		/// </summary>
		public FenveRiaSensorConfiguration(SensorConfiguration sensorConfiguration)
		{
			PropertyInfo[] properties = typeof(SensorConfiguration).GetProperties();
			for (int i = 0; i < properties.Length; i++)
			{
				PropertyInfo propertyInfo = properties[i];
				try
				{
					object value = sensorConfiguration.GetType().GetProperty(propertyInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase).GetValue(sensorConfiguration, null);
					// The target's GetValue(this).GetType() is evaluated only for long values. If
					// the target currently holds null, as a fresh string property does, it throws
					// NullReferenceException and the catch below runs instead.
					if ((value != null && value.GetType() == typeof(long)) && GetType().GetProperty(propertyInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase).GetValue(this).GetType() == typeof(int))
					{
						GetType().GetProperty(propertyInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase).SetValue(this, Convert.ToInt32(value), null);
					}
					else if ((value != null && value.GetType() == typeof(string)) && GetType().GetProperty(propertyInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase).GetValue(this) != null && GetType().GetProperty(propertyInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase).GetValue(this).GetType() == typeof(Guid))
					{
						// Testing the runtime type of the target's current value works because a
						// Guid property always returns a boxed, non-null value.
						Guid parsedGuid;
						if (Guid.TryParse(value.ToString(), out parsedGuid))
						{
							GetType().GetProperty(propertyInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase).SetValue(this, parsedGuid, null);
						}
					}
					else
					{
						// This also covers a null source value. Through reflection, null stores
						// null in a reference-type property and the type's default, such as 0, in
						// a value-type one.
						GetType().GetProperty(propertyInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase).SetValue(this, value, null);
					}
				}
				catch (NullReferenceException)
				{
					// Reached when a property lookup returned null, or when a type test above
					// dereferenced a null value. The target is reset to null, or to its default
					// for value types.
					GetType().GetProperty(propertyInfo.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase).SetValue(this, null, null);
				}
			}
		}

		/// <summary>
		/// Snapshots the Sensor into a SensorConfiguration, then copies that as the constructor above.
		/// </summary>
		public FenveRiaSensorConfiguration(Sensor SensorToSerialize) : this(new SensorConfiguration(SensorToSerialize))
		{
		}

		/// <summary>
		/// True for the three configurations IsModeRestricted accepts plus the eleven IsMultiMode
		/// accepts, so this equals IsModeRestricted() || IsMultiMode(). Keep the three lists in
		/// step when adding a configuration.
		/// </summary>
		public bool IsHS0102()
		{
			switch (CustomConfigs)
			{
				case Sensor.SensorConfig.BrixOnlyMasterFuture:
				case Sensor.SensorConfig.BrixOnlyArmorFuture:
				case Sensor.SensorConfig.Blade:
				case Sensor.SensorConfig.MixerBladeFuture:
				case Sensor.SensorConfig.GaugeMasterFuture:
				case Sensor.SensorConfig.ArmorFuture:
				case Sensor.SensorConfig.BladeFuture:
				case Sensor.SensorConfig.BrixOnlyBladeFuture:
				case Sensor.SensorConfig.POS_SC2:
				case Sensor.SensorConfig.POS:
				case Sensor.SensorConfig.POS_MB2:
				case Sensor.SensorConfig.AggregateTrack:
				case Sensor.SensorConfig.BladeFuture2:
				case Sensor.SensorConfig.ArmorSR2:
					return true;
			}
			return false;
		}

		/// <summary>
		/// True only for the six configurations listed. None of them is in the IsHS0102 set, so at
		/// most one of the two methods returns true.
		/// </summary>
		public bool IsHS0089()
		{
			switch (CustomConfigs)
			{
				case Sensor.SensorConfig.SlurryLineExternal:
				case Sensor.SensorConfig.GaugeMaster2:
				case Sensor.SensorConfig.BrixOnlyArmor:
				case Sensor.SensorConfig.MixerBlade2:
				case Sensor.SensorConfig.Armor2:
				case Sensor.SensorConfig.GaugeMasterLite:
					return true;
			}
			return false;
		}

		/// <summary>
		/// Accepts exactly the three BrixOnly...Future configurations. The static overload below
		/// holds the same list for callers with only a SensorConfig value, and the two must change
		/// together.
		/// </summary>
		public bool IsModeRestricted()
		{
			if (CustomConfigs != Sensor.SensorConfig.BrixOnlyMasterFuture && CustomConfigs != Sensor.SensorConfig.BrixOnlyArmorFuture && CustomConfigs != Sensor.SensorConfig.BrixOnlyBladeFuture)
			{
				return false;
			}
			return true;
		}

		public static bool IsModeRestricted(Sensor.SensorConfig ConfigurationType)
		{
			if (ConfigurationType != Sensor.SensorConfig.BrixOnlyMasterFuture && ConfigurationType != Sensor.SensorConfig.BrixOnlyArmorFuture && ConfigurationType != Sensor.SensorConfig.BrixOnlyBladeFuture)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same eleven configurations as the static overload below. No mode-restricted
		/// configuration is included.
		/// </summary>
		public bool IsMultiMode()
		{
			switch (CustomConfigs)
			{
				case Sensor.SensorConfig.Blade:
				case Sensor.SensorConfig.MixerBladeFuture:
				case Sensor.SensorConfig.GaugeMasterFuture:
				case Sensor.SensorConfig.ArmorFuture:
				case Sensor.SensorConfig.BladeFuture:
				case Sensor.SensorConfig.POS_SC2:
				case Sensor.SensorConfig.POS:
				case Sensor.SensorConfig.POS_MB2:
				case Sensor.SensorConfig.AggregateTrack:
				case Sensor.SensorConfig.BladeFuture2:
				case Sensor.SensorConfig.ArmorSR2:
					return true;
				default:
					return false;
			}
		}

		public static bool IsMultiMode(Sensor.SensorConfig ConfigurationType)
		{
			switch (ConfigurationType)
			{
				case Sensor.SensorConfig.Blade:
				case Sensor.SensorConfig.MixerBladeFuture:
				case Sensor.SensorConfig.GaugeMasterFuture:
				case Sensor.SensorConfig.ArmorFuture:
				case Sensor.SensorConfig.BladeFuture:
				case Sensor.SensorConfig.POS_SC2:
				case Sensor.SensorConfig.POS:
				case Sensor.SensorConfig.POS_MB2:
				case Sensor.SensorConfig.AggregateTrack:
				case Sensor.SensorConfig.BladeFuture2:
				case Sensor.SensorConfig.ArmorSR2:
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Differs from IsModeRestricted: it accepts BrixOnlyMaster and BrixOnlyArmor rather than
		/// their Future variants, and only BrixOnlyBladeFuture is in both sets. The static overload
		/// repeats this list.
		/// </summary>
		public bool IsBrixOnly()
		{
			if (CustomConfigs != Sensor.SensorConfig.BrixOnlyMaster && CustomConfigs != Sensor.SensorConfig.BrixOnlyArmor && CustomConfigs != Sensor.SensorConfig.BrixOnlyBladeFuture)
			{
				return false;
			}
			return true;
		}

		public static bool IsBrixOnly(Sensor.SensorConfig ConfigurationType)
		{
			if (ConfigurationType != Sensor.SensorConfig.BrixOnlyMaster && ConfigurationType != Sensor.SensorConfig.BrixOnlyArmor && ConfigurationType != Sensor.SensorConfig.BrixOnlyBladeFuture)
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// This is an inverted test, so any configuration not listed has a second analogue output.
		/// BrixOnlyMaster lacks one only when FirmwareVersion contains HS0048. Because &amp;&amp;
		/// and || short-circuit, FirmwareVersion is read only for that configuration, and it must
		/// be non-null then or Contains throws.
		/// </summary>
		public bool HasAnalogueOutput2()
		{
			if ((CustomConfigs == Sensor.SensorConfig.GaugeMaster || CustomConfigs == Sensor.SensorConfig.MixerBlade || CustomConfigs == Sensor.SensorConfig.Armor || CustomConfigs == Sensor.SensorConfig.SlurryLine || CustomConfigs == Sensor.SensorConfig.VelocityAndSolids || (CustomConfigs == Sensor.SensorConfig.BrixOnlyMaster && FirmwareVersion.Contains("HS0048"))))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Same inverted pattern: only GaugeMaster, MixerBlade and SlurryLine report no IO2. Armor
		/// and VelocityAndSolids still return true here even though they have no output 2.
		/// </summary>
		public bool HasIO2()
		{
			if ((CustomConfigs == Sensor.SensorConfig.GaugeMaster || CustomConfigs == Sensor.SensorConfig.MixerBlade || CustomConfigs == Sensor.SensorConfig.SlurryLine))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Reads the second space-separated token, skips its leading non-digits and adds each
		/// dot-separated part at a shrinking scale. For "X v2.15", part "2" sets exponent 1 and
		/// divisor 1^1 = 1, giving 2, and the divisor then resets to 10. Part "15" sets exponent 2
		/// and divisor 10^2 = 100, adding 0.15 for 2.15. Because each part's length sets its scale,
		/// "2.05" gives 2.05 rather than 2.5.
		/// </summary>
		public double GetFirmwareVersionNumber()
		{
			double result = 0.0;
			try
			{
				string[] tokens = FirmwareVersion.Split(new char[]
				{
					' '
				});
				// With fewer than two tokens the result stays 0.0. A double space yields an empty
				// second token, which ends up as 99.0.
				if (tokens.Length > 1)
				{
					int i;
					for (i = 0; i < tokens[1].Length; i++)
					{
						if (char.IsDigit(tokens[1][i]))
						{
							break;
						}
					}

					// i equals the token length when the token holds no digit, as in "vX", and
					// that case returns 99.0.
					if (i < tokens[1].Length)
					{
						string[] versionParts = tokens[1].Substring(i).Split(new char[]
						{
							'.'
						});
						double divisor = 1.0;
						double exponent = 0.0;
						foreach (string part in versionParts)
						{
							double partValue;
							// A part that does not parse adds nothing and leaves the exponent
							// unchanged.
							if (double.TryParse(part, out partValue))
							{
								exponent += part.Length;
								// The divisor compounds. With a third part "4", exponent becomes 3 and
								// the divisor becomes 100^3, so that part adds only 4e-6.
								divisor = Math.Pow(divisor, exponent);
								result += partValue / divisor;
								// Only the first parsed part sees a divisor of 1, since 1 to any
								// power is 1. After the reset the divisor is at least 10, so every
								// later part lands after the decimal point.
								if (divisor == 1.0)
								{
									exponent = 0.0;
									divisor = 10.0;
								}
							}
						}
					}
					else
					{
						result = 99.0;
					}
				}
				return result;
			}
			catch
			{
				// Any exception, such as a null FirmwareVersion, gives 99.99. That keeps it apart
				// from the 99.0 no-digit case and the 0.0 single-token case.
				return 99.99;
			}
		}

		/// <summary>
		/// Writes one XML document under the root DalvevioSensorBackup, containing FileInformation,
		/// ConfigurationData, CalibrationData, EventLogData and DiagnosticsData in that order.
		/// calPoints may be null. Events and diagData are dereferenced without a check and must be
		/// non-null. The writer is flushed and closed when the using block ends.
		/// </summary>
		public void WriteBackupToFile(string fileName, DiagnosticsData diagData, int runtime, List<CalibrationRecord> calPoints, List<EventLogEventEntry> Events)
		{
			using (XmlWriter xmlWriter = XmlWriter.Create(fileName))
			{
				// Falls back to an empty string when there is no entry assembly or no version, so
				// the header comment still renders.
				string version = Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? "";
				xmlWriter.WriteStartDocument(true);
				xmlWriter.WriteStartElement("DalvevioSensorBackup");
				xmlWriter.WriteStartElement("FileInformation");
				// Every number below is written with ToString() in the current culture, so this
				// separator tells a reader how to parse them.
				xmlWriter.WriteElementString("DecimalSeperator", System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator);
				xmlWriter.WriteEndElement();
				xmlWriter.WriteStartElement("ConfigurationData");
				// These comments are a readable header only. The name, ID, address and firmware
				// they show are also written as elements by the property loop below.
				xmlWriter.WriteComment(Environment.NewLine + "#===========================================#" + Environment.NewLine);
				xmlWriter.WriteComment("        Hydro-Net: HS0113 v" + version + Environment.NewLine);
				xmlWriter.WriteComment("#===========================================#" + Environment.NewLine);
				xmlWriter.WriteComment(Environment.NewLine ?? "");
				// Uses the current culture's short date and time pattern.
				xmlWriter.WriteComment(DateTime.Now.ToString("g") + Environment.NewLine);
				xmlWriter.WriteComment(Environment.NewLine ?? "");
				xmlWriter.WriteComment("Name:" + SensorName + Environment.NewLine);
				xmlWriter.WriteComment("Sensor:" + ID + Environment.NewLine);
				xmlWriter.WriteComment("Address:" + SensorAddress.ToString() + Environment.NewLine);
				xmlWriter.WriteComment("Firmware " + FirmwareVersion + Environment.NewLine);
				// Writes every public property of this class as an element named after it,
				// including CustomConfigs, which has no DataMember. A null value makes ToString()
				// throw, and the catch turns that into an empty element instead of aborting the
				// backup.
				PropertyInfo[] properties = typeof(FenveRiaSensorConfiguration).GetProperties();
				foreach (PropertyInfo propertyInfo in properties)
				{
					try
					{
						object propertyValue = GetType().GetProperty(propertyInfo.Name).GetValue(this, null);
						xmlWriter.WriteElementString(propertyInfo.Name, propertyValue.ToString());
					}
					catch
					{
						xmlWriter.WriteElementString(propertyInfo.Name, string.Empty);
					}
				}
				xmlWriter.WriteEndElement();
				xmlWriter.WriteStartElement("CalibrationData");
				// Points are numbered Point0, Point1 and so on in list order. A null list still
				// leaves an empty CalibrationData element.
				if (calPoints != null)
				{
					int pointIndex = 0;
					foreach (CalibrationRecord calibrationRecord in calPoints)
					{
						xmlWriter.WriteStartElement("Point" + pointIndex.ToString());
						xmlWriter.WriteElementString("SampleTime", calibrationRecord.SampleTime.ToString());
						xmlWriter.WriteElementString("ModeF", calibrationRecord.ModeF.ToString());
						xmlWriter.WriteElementString("ModeA", calibrationRecord.ModeA.ToString());
						xmlWriter.WriteElementString("ModeV", calibrationRecord.ModeV.ToString());
						xmlWriter.WriteElementString("ModeE", calibrationRecord.ModeE.ToString());
						xmlWriter.WriteElementString("ModeI", calibrationRecord.ModeI.ToString());
						xmlWriter.WriteElementString("Moisture", calibrationRecord.Moisture.ToString());
						xmlWriter.WriteElementString("Include", calibrationRecord.Include.ToString());
						xmlWriter.WriteElementString("Note", calibrationRecord.Note.ToString());
						xmlWriter.WriteEndElement();
						pointIndex++;
					}
				}
				xmlWriter.WriteEndElement();
				xmlWriter.WriteStartElement("EventLogData");
				int recordIndex = 0;
				// Unlike calPoints, Events has no null check, so a null list throws
				// NullReferenceException here.
				foreach (EventLogEventEntry item in Events)
				{
					xmlWriter.WriteStartElement("Record" + recordIndex.ToString());
					xmlWriter.WriteElementString("MinutesRun", item.MinutesRun.ToString());
					xmlWriter.WriteStartElement("EventDescription");
					// A missing EventDescription is written as all twelve flags False, so every
					// record has the same child elements.
					if (item.EventDescription == null)
					{
						xmlWriter.WriteElementString("DataInvalid", "False");
						xmlWriter.WriteElementString("Unreliable", "False");
						xmlWriter.WriteElementString("Offscale", "False");
						xmlWriter.WriteElementString("SensorTooHot", "False");
						xmlWriter.WriteElementString("SensorTooCold", "False");
						xmlWriter.WriteElementString("AutoTrackStatus", "False");
						xmlWriter.WriteElementString("MaterialTemperatureTooHot", "False");
						xmlWriter.WriteElementString("MaterialTemperatureTooCold", "False");
						xmlWriter.WriteElementString("CalibrationOutOfRange", "False");
						xmlWriter.WriteElementString("FrequencyOrAmplitudeOutOfRange", "False");
						xmlWriter.WriteElementString("InternalSupplyVoltageOutOfTolerance", "False");
						xmlWriter.WriteElementString("RFRecalibrationError", "False");
					}
					else
					{
						xmlWriter.WriteElementString("DataInvalid", item.EventDescription.DataInvalid.ToString());
						xmlWriter.WriteElementString("Unreliable", item.EventDescription.Unreliable.ToString());
						xmlWriter.WriteElementString("Offscale", item.EventDescription.Offscale.ToString());
						xmlWriter.WriteElementString("SensorTooHot", item.EventDescription.SensorTooHot.ToString());
						xmlWriter.WriteElementString("SensorTooCold", item.EventDescription.SensorTooCold.ToString());
						xmlWriter.WriteElementString("AutoTrackStatus", item.EventDescription.AutoTrackStatus.ToString());
						xmlWriter.WriteElementString("MaterialTemperatureTooHot", item.EventDescription.MaterialTemperatureTooHot.ToString());
						xmlWriter.WriteElementString("MaterialTemperatureTooCold", item.EventDescription.MaterialTemperatureTooCold.ToString());
						xmlWriter.WriteElementString("CalibrationOutOfRange", item.EventDescription.CalibrationOutOfRange.ToString());
						xmlWriter.WriteElementString("FrequencyOrAmplitudeOutOfRange", item.EventDescription.FrequencyOrAmplitudeOutOfRange.ToString());
						xmlWriter.WriteElementString("InternalSupplyVoltageOutOfTolerance", item.EventDescription.InternalSupplyVoltageOutOfTolerance.ToString());
						xmlWriter.WriteElementString("RFRecalibrationError", item.EventDescription.RFRecalibrationError.ToString());
					}
					xmlWriter.WriteEndElement();
					xmlWriter.WriteElementString("CorruptCount", item.CorruptCount.ToString());
					xmlWriter.WriteElementString("FlashWrites", item.FlashWrites.ToString());
					xmlWriter.WriteElementString("ResetCount", item.ResetCount.ToString());
					// Written as its integer value, not its name.
					xmlWriter.WriteElementString("ResestCause", Convert.ToInt32(item.ResestCause).ToString());
					xmlWriter.WriteEndElement();
					recordIndex++;
				}
				xmlWriter.WriteEndElement();
				xmlWriter.WriteStartElement("DiagnosticsData");
				xmlWriter.WriteElementString("MinimumTemperature", diagData.MinimumTemperature.ToString());
				xmlWriter.WriteElementString("MaximumTemperature", diagData.MaximumTemperature.ToString());
				// runtime comes from the caller, not from diagData.
				xmlWriter.WriteElementString("RunTime", runtime.ToString());
				PropertyInfo[] diagnosticsProperties = typeof(DiagnosticsData).GetProperties();
				foreach (PropertyInfo diagnosticsProperty in diagnosticsProperties)
				{
					// ResonatorGraphData is enumerated into Point0, Point1 and so on, each with X
					// and Y children, instead of a single ToString() value.
					if (diagnosticsProperty.Name == "ResonatorGraphData")
					{
						xmlWriter.WriteStartElement("ResonatorGraphData");
						int graphPointIndex = 0;
						foreach (DataPoint graphPoint in diagData.ResonatorGraphData)
						{
							xmlWriter.WriteStartElement("Point" + graphPointIndex.ToString());
							xmlWriter.WriteElementString("X", graphPoint.X.ToString());
							xmlWriter.WriteElementString("Y", graphPoint.Y.ToString());
							graphPointIndex++;
							xmlWriter.WriteEndElement();
						}
						xmlWriter.WriteEndElement();
					}
					else
					{
						try
						{
							// As in ConfigurationData, a null value becomes an empty element
							// rather than an exception.
							object propertyValue = diagData.GetType().GetProperty(diagnosticsProperty.Name).GetValue(diagData, null);
							xmlWriter.WriteElementString(diagnosticsProperty.Name, propertyValue.ToString());
						}
						catch
						{
							xmlWriter.WriteElementString(diagnosticsProperty.Name, string.Empty);
						}
					}
				}
				xmlWriter.WriteEndElement();
				// Closes the root DalvevioSensorBackup element. This must stay after
				// DiagnosticsData is closed.
				xmlWriter.WriteFullEndElement();
				xmlWriter.WriteEndDocument();
			}
		}

		public override string ToString()
		{
			// Address 5 with name Bin1 gives "5:Bin1", and a null SensorName gives "5:".
			return this.SensorAddress.ToString() + ":" + this.SensorName;
		}
	}
}
