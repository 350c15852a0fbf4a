using System;
using SensorCommunicationCore.Contracts;

namespace Dalvevio.Math.Regressions
{
    /// <summary>
    /// Moisture conversions in percent; a weight difference of zero in a denominator gives infinity
    /// or NaN rather than an exception.
    /// </summary>
    public static class MoistureCalculator
    {

        public static double calculateDryWeightMoisture(double dryWeight, double wetWeight, double bowlWeight = 0.0)
        {
            double moisturePercent = 0.0;
            // Dry-basis: water over dry mass, e.g. wet 110 and dry 100 gives 10%.
            moisturePercent = ((wetWeight - dryWeight) / (dryWeight - bowlWeight)) * 100.0;
            return moisturePercent;
        }

        public static double calculateWetWeightMoisture(double dryWeight , double wetWeight , double bowlWeight = 0.0)
        {
            double moisturePercent = 0.0;
            // Wet-basis: water over wet mass, e.g. wet 110 and dry 100 gives 9.09%.
            moisturePercent = ((wetWeight - dryWeight) / (wetWeight - bowlWeight)) * 100.0;
            return moisturePercent;
        }

        public static double calculateMaterialDryWeight(double materialWetWeight, double moisturePercent)
        {
            double dryWeight = 0.0;
            // Inverse of the dry-basis moisture, e.g. wet 110 at 10% gives 100.
            dryWeight = materialWetWeight * 100.0 / (100.0 + moisturePercent);
            return dryWeight;
        }

        public static double calculateWaterContent(double materialWetWeight, double moisturePercentage)
        {
            double waterContent = 0.0;
            waterContent = materialWetWeight - (calculateMaterialDryWeight(materialWetWeight, moisturePercentage));
            return waterContent;
        }

        public static double calculateBatchWeight(double requiredDryweight, double moisturePercentage)
        {
            double batchWeight = 0.0;
            // Wet weight needed for a dry target, e.g. 100 at 10% gives 110.
            batchWeight = requiredDryweight * (1.0 + (moisturePercentage / 100.0));
            return batchWeight;
        }

    }
}
