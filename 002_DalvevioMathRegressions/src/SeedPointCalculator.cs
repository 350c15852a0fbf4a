using System;

namespace Dalvevio.Math.Regressions
{
    public static class SeedPointCalculator
    {
        //Calculates the seed point for the BRIX model since it is non linear

        public static double CalculateSeedPoint(double CurrentSeedPoint, CalibrationCoefficients CurrentCoefficients, CalibrationCoefficients NewCoefficients)
        {
            double CurrentScaledVal = 0.0;

            //Apply offset transformation to new coefficents
            for (double i = 100.0; i >= 0.0; i -= 0.0001)
            {
                var newModelValue = UnscaledToBrix(i, CurrentCoefficients);
                if (newModelValue > CurrentSeedPoint)
                {
                    CurrentScaledVal = i;
                    break;
                }
            }
            return UnscaledToBrix(CurrentScaledVal, NewCoefficients);
        }

        /// <summary>
        /// Same BRIX model formula as BRIXRegressionCalculator.
        /// </summary>
        public static double UnscaledToBrix(double UnscaledValue, CalibrationCoefficients Coefficents)
        {
            return Coefficents.ACoeff - Coefficents.BCoeff * System.Math.Exp(Coefficents.CCoeff * UnscaledValue) / 100000 + Coefficents.DCoeff * UnscaledValue * UnscaledValue / 1000;
        }
    }
}
