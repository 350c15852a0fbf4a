/*
 * Defines the contract shared by the calibration curve fitters: four coefficients and an error
 * score held as public properties, a fit method that stores them, and methods that evaluate or
 * score the stored curve. What each coefficient means comes from each subclass's model formula.
 * What BestFitError holds depends on which method last wrote it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SensorCommunicationCore.Contracts;

namespace Dalvevio.Math.Regressions
{
    /// <summary>
    /// Outcome codes that LinearRegressionCalculator sets when a material rule set overrides its
    /// fit.
    /// </summary>
    public enum CalibrationRuleError
    {
        NONE,
        NO_DATAPOINTS,
        NOT_ENOUGH_DATAPOINTS,
        TOO_LITTLE_SPREAD_AVERAGE_SLOPE_USED,
        TOO_LITTLE_SPREAD_COARSE_SAND_SLOPE,
        TOO_LITTLE_SPREAD_FINE_SAND_SLOPE,
        GRADIENT_OUT_OF_BOUNDS,
        INTERCEPT_OUT_OF_BOUNDS
    }

    /// <summary>
    /// Rule sets for the linear fit; each value other than NoRules supplies a default slope. The
    /// other calculators accept the parameter without using it.
    /// </summary>
    public enum CalibrationRuleSet
    {
        NoRules,

        Sand_0_2,
        Sand_0_4,
        Gravel_4_8,
        Stone_8_16,
        Stone_16_22
    }

    public abstract class RegressionCalculator
    {

        #region Properties - Public

        public double BestFitError { get; set; }
        public double CoeffA { get; set; }
        public double CoeffB { get; set; }
        public double CoeffC { get; set; }
        public double CoeffD { get; set; }

        #endregion Properties - Public

        #region Constructors - Public

        public RegressionCalculator(double coeffA = 0.0, double coeffB = 0.0, double coeffC = 0.0, double coeffD = 0.0)
        {
            this.CoeffA = coeffA;
            this.CoeffB = coeffB;
            this.CoeffC = coeffC;
            this.CoeffD = coeffD;
        }

        #endregion Constructors - Public

        #region Methods - Public

        // This function calculates the best fit coefficents of a sample of data, which can be recalled with the properties.
        // Returns a list of data points from 0,0 to 100,100 per percent.
        public abstract List<DataPoint> CalculateBestFitCoefficients(List<DataPoint> dataPointsToFit, CalibrationRuleSet RuleSet);
        public abstract List<DataPoint> GetBestFitPoints();
        public abstract List<DataPoint> GetBestFitPoints(List<DataPoint> points);
        public abstract double GetBestFitTotalError(List<DataPoint> dataPointsToCheck);

        #endregion Methods - Public
    }
}
