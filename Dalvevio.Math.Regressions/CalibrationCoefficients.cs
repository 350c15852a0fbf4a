/*
 * Plain holder for the four coefficients SeedPointCalculator uses in its A − B·e^(C·x)/100000 +
 * D·x²/1000 formula.
 */
using System;

namespace Dalvevio.Math.Regressions
{
    public class CalibrationCoefficients
    {
        #region Properties - Public

        public double ACoeff { get; set; }
        public double BCoeff { get; set; }
        public double CCoeff { get; set; }
        public double DCoeff { get; set; }

        #endregion Properties - Public
    }
}
