/*
 * Maps a seed value from one Brix curve to another. It finds the unscaled input at which the
 * current coefficients first exceed the seed, then evaluates the new coefficients at that input.
 */
using System;

namespace Dalvevio.Math.Regressions
{
    public static class SeedPointCalculator
    {
        //Calculates the seed point for the BRIX model since it is non linear

        public static double CalculateSeedPoint(double CurrentSeedPoint, CalibrationCoefficients CurrentCoefficients, CalibrationCoefficients NewCoefficients)
        {
            double CurrentUnscaledValue = 0.0;

            //Apply offset transformation to new coefficents
            for (double i = 100.0; i >= 0.0; i -= 0.0001)
            {
                var currentModelValue = UnscaledToBrix(i, CurrentCoefficients);
                if (currentModelValue > CurrentSeedPoint)
                {
                    CurrentUnscaledValue = i;
                    break;
                }
            }
            return UnscaledToBrix(CurrentUnscaledValue, NewCoefficients);
        }

        public static double UnscaledToBrix(double UnscaledValue, CalibrationCoefficients Coefficients)
        {
            return Coefficients.ACoeff - Coefficients.BCoeff * System.Math.Exp(Coefficients.CCoeff * UnscaledValue) / 100000 + Coefficients.DCoeff * UnscaledValue * UnscaledValue / 1000;
        }
    }
}
