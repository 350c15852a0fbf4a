/*
 * Converts between wet weight, dry weight and moisture percent. All but calculateWetWeightMoisture
 * work on a dry basis. Wet 110 and dry 100 give 10% dry basis and about 9.09% wet basis;
 * calculateMaterialDryWeight(110, 10) returns 100, and calculateBatchWeight(100, 10) returns 110.
 */
using System;
using SensorCommunicationCore.Contracts;

namespace Dalvevio.Math.Regressions
{
    public static class MoistureCalculator
    {

        /// <summary>
        /// Bowl weight cancels in the difference and is taken off the denominator only.
        /// </summary>
        public static double calculateDryWeightMoisture(double dryWeight, double wetWeight, double bowlWeight = 0.0)
        {
            return ((wetWeight - dryWeight) / (dryWeight - bowlWeight)) * 100.0;
        }

        public static double calculateWetWeightMoisture(double dryWeight , double wetWeight , double bowlWeight = 0.0)
        {
            return ((wetWeight - dryWeight) / (wetWeight - bowlWeight)) * 100.0;
        }

        public static double calculateMaterialDryWeight(double materialWetWeight, double moisturePercent)
        {
            return materialWetWeight * 100.0 / (100.0 + moisturePercent);
        }

        public static double calculateWaterContent(double materialWetWeight, double moisturePercentage)
        {
            return materialWetWeight - (calculateMaterialDryWeight(materialWetWeight, moisturePercentage));
        }

        public static double calculateBatchWeight(double requiredDryweight, double moisturePercentage)
        {
            return requiredDryweight * (1.0 + (moisturePercentage / 100.0));
        }

    }
}
