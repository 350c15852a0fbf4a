/*
 * Fits a straight line y = B·x + C by least squares and rounds B and C to three decimals. When a
 * material rule set is given, ApplyAggregateRules then overrides them. The rules check the spread
 * and slope of the data in a fixed order and may substitute a default slope, clamp the slope, or
 * rebuild the line through the data mean. CalibrationRuleFailure names the rule that fired and is
 * reset to NONE on each fit. After the rules, the line is sampled and BestFitError is set to its
 * R² against the input points.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SensorCommunicationCore.Contracts;

namespace Dalvevio.Math.Regressions
{
    public class LinearRegressionCalculator : RegressionCalculator
    {
        #region Properties - Public

        /// <summary>
        /// Outcome of the last rule check; NONE when no rule fired or no rule set was applied.
        /// </summary>
        public CalibrationRuleError CalibrationRuleFailure { get; set; }

        #endregion Properties - Public

        #region Constructors - Public

        public LinearRegressionCalculator(double coeffA = 0.0, double coeffB = 0.2586, double coeffC = -4.0, double coeffD = 0.0)
            : base(coeffA, coeffB, coeffC, coeffD)
        {
            CalibrationRuleFailure = CalibrationRuleError.NONE;
        }

        #endregion Constructors - Public

        #region Methods - Private

        /// <summary>
        /// Only the first matching branch applies. Returns false when a default slope was
        /// substituted, the slope clamped or the line rebuilt; the moderate-spread branch, which
        /// refits only C, leaves it true.
        /// </summary>
        private bool ApplyAggregateRules(double slope, double intercept, List<DataPoint> dataPoints, double defaultSlope)
        {
            var yRange = dataPoints.Max(point => point.Y) - dataPoints.Min(point => point.Y);
            var xRange = dataPoints.Max(point => point.X) - dataPoints.Min(point => point.X);
            var averageOfData = dataPoints.Average(p => p.Y);
            var averageOfDryweight = dataPoints.Average(p => p.X);
            var rulePassed = true;

            if (dataPoints.Count < 1)
            {
                CalibrationRuleFailure = CalibrationRuleError.NOT_ENOUGH_DATAPOINTS;

                //Reset the calibration coeffs here as they are inccorectly calculated
                // and were inflating the last running average values
                this.CoeffA = 0.0;
                this.CoeffB = 0.0;
                this.CoeffC = 0.0;
            }
            else if (dataPoints.Count == 1 || yRange < 1 || xRange < 2)
            {
                CalibrationRuleFailure = CalibrationRuleError.TOO_LITTLE_SPREAD_AVERAGE_SLOPE_USED;
                //If there is not much range of material then keep the last wetweight and use a typical slope
                this.CoeffB = defaultSlope;
                this.CoeffC = dataPoints[0].Y - (this.CoeffB * dataPoints[0].X);
                rulePassed = false;
            }
            else if (yRange < 3 || xRange < 6)//If there is too little variation adjust slope/intecept to match tightest bound
            {
                if (slope > 0.2857)
                {
                    this.CoeffB = 0.2857;
                    CalibrationRuleFailure = CalibrationRuleError.TOO_LITTLE_SPREAD_COARSE_SAND_SLOPE;
                }
                else if (slope < 0.1515)
                {
                    this.CoeffB = 0.1515;
                    CalibrationRuleFailure = CalibrationRuleError.TOO_LITTLE_SPREAD_FINE_SAND_SLOPE;
                }
                this.CoeffC = 0.0;
                foreach (DataPoint dp in dataPoints)
                {
                    this.CoeffC = this.CoeffC + (dp.Y - (this.CoeffB * dp.X));
                }
                this.CoeffC = this.CoeffC / dataPoints.Count;
            }
            else if (slope > 2.0 || slope < 0.06)//Check the gradient is within regonable bounds
            {
                if (slope < 0.06) this.CoeffB = 0.06;
                if (slope > 2.0) this.CoeffB = 2.0;
                CalibrationRuleFailure = CalibrationRuleError.GRADIENT_OUT_OF_BOUNDS;
                rulePassed = false;
            }
            else if (-(this.CoeffC / this.CoeffB) < 5.0 || -(this.CoeffC / this.CoeffB) > 50.0)  //Adjust the gradient and intercept to ensure DW measured average still hits DWAverage.
            {
                double denominator = -(this.CoeffC / this.CoeffB) < 5.0 ? 1 - (averageOfDryweight / 5.0) : 1 - (averageOfDryweight / 50.0);

                // A zero denominator (mean X exactly 5 or 50) sets C to 0, so B becomes mean Y
                // divided by mean X.
                this.CoeffC = denominator != 0 ? averageOfData / denominator : 0;
                this.CoeffB = (averageOfData - this.CoeffC) / averageOfDryweight;
                CalibrationRuleFailure = CalibrationRuleError.INTERCEPT_OUT_OF_BOUNDS;
                rulePassed = false;
            }

            return rulePassed;
        }

        #endregion Methods - Private

        #region Methods - Public

        public override List<DataPoint> CalculateBestFitCoefficients(List<DataPoint> dataPointsToFit, CalibrationRuleSet RuleSet = CalibrationRuleSet.NoRules)
        {
            CalibrationRuleFailure = CalibrationRuleError.NONE;
            try
            {
                double sumXY = 0;
                double sumX2 = 0;
                double sumX = 0;
                double sumY = 0;
                double denominator = 0;

                var n = dataPointsToFit.Count();
                sumXY = dataPointsToFit.Sum(r => r.X * r.Y);
                sumX2 = dataPointsToFit.Sum(r => System.Math.Pow(r.X, 2));
                sumX = dataPointsToFit.Sum(r => r.X);
                sumY = dataPointsToFit.Sum(r => r.Y);
                // Normal-equation denominator n·ΣX² − (ΣX)²; it is zero when there are no points
                // or every X is equal.
                denominator = (n * sumX2) - (sumX * sumX);
                if (denominator != 0)
                {
                    this.CoeffB = (((dataPointsToFit.Count * sumXY) - (sumX * sumY)) / denominator);
                    // Rounds half up to three decimals, for example 0.25864 becomes 0.259.
                    this.CoeffB = System.Math.Floor((1000 * this.CoeffB) + 0.5) / 1000;
                    this.CoeffC = ((sumY * sumX2) - (sumX * sumXY)) / denominator;
                    this.CoeffC = System.Math.Floor((1000 * this.CoeffC) + 0.5) / 1000;
                }
                else
                {
                    //Set flags to no best fit scenario. These will be overwritten by included rules if neccessary
                    this.CoeffB = 0.0;
                    this.CoeffC = 0.0;
                }
            }
            catch
            {
                //Set defaults here if fails - should not fail now
                this.CoeffB = -99.0;
                this.CoeffC = -99.0;
            }

            //Overwrite the coefficients as per the rules
            if (dataPointsToFit.Count() > 0)
            {
                switch (RuleSet)
                {
                    case CalibrationRuleSet.Sand_0_2:
                        ApplyAggregateRules(this.CoeffB, this.CoeffC, dataPointsToFit, 0.15);
                        break;
                    case CalibrationRuleSet.Sand_0_4:
                        ApplyAggregateRules(this.CoeffB, this.CoeffC, dataPointsToFit, 0.18);
                        break;
                    case CalibrationRuleSet.Gravel_4_8:
                        ApplyAggregateRules(this.CoeffB, this.CoeffC, dataPointsToFit, 0.25);
                        break;
                    case CalibrationRuleSet.Stone_8_16:
                        ApplyAggregateRules(this.CoeffB, this.CoeffC, dataPointsToFit, 0.30);
                        break;
                    case CalibrationRuleSet.Stone_16_22:
                        ApplyAggregateRules(this.CoeffB, this.CoeffC, dataPointsToFit, 0.35);
                        break;
                }
            }

            List<DataPoint> bestFitPoints = this.GetBestFitPoints();
            // Writes again the same R² value that GetBestFitTotalError has already stored.
            this.BestFitError = GetBestFitTotalError(dataPointsToFit);
            return bestFitPoints;
        }

        /// <summary>
        /// Samples x = 0 to 99. Subtracting CoeffD shifts the drawn line, while the error methods
        /// use B·x + C only.
        /// </summary>
        public override List<DataPoint> GetBestFitPoints()
        {
            List<DataPoint> DataPoints = new List<DataPoint>();

            // Create data points based on the regression line
            int Count = 0;
            while (Count < 100)
            {
                DataPoints.Add(new DataPoint(Count, (Count * this.CoeffB) + this.CoeffC - this.CoeffD, ""));
                Count++;
            }

            return DataPoints;
        }

        public override List<DataPoint> GetBestFitPoints(List<DataPoint> points)
        {
            List<DataPoint> DataPoints = new List<DataPoint>();

            // Create data points based on the regression line
            int pointCount = 0;
            while (pointCount < points.Count)
            {
                var value = points[pointCount].X * this.CoeffB + this.CoeffC - this.CoeffD;
                DataPoints.Add(new DataPoint(points[pointCount].X, value, ""));
                pointCount++;
            }

            return DataPoints;
        }

        /// <summary>
        /// Relative error per point, (measured − fitted)/fitted; fitted 5 and measured 5.5 give
        /// 0.1. A fitted value of 0 yields infinity or NaN rather than an exception.
        /// </summary>
        public List<double> GetBestFitPointErrors(List<DataPoint> data)
        {
            int count = 0;
            var ErrorDataPoints = new List<double>();
            foreach (var d in data)
            {
                var fitValue = this.CoeffC + (this.CoeffB * data[count].X);
                var measured = data[count].Y;
                ErrorDataPoints.Add((measured - fitValue) / fitValue);
                ++count;
            }

            return ErrorDataPoints;
        }

        /// <summary>
        /// R² as 1 − SSE/SST, with 0 for an empty list or when every Y is equal.
        /// </summary>
        public override double GetBestFitTotalError(List<DataPoint> dataPointsToCheck)
        {
            double sumOfErrorSquares = 0;
            double varianceFromAverage = 0;
            int pointCount = 0;
            double averageValue;

            if(dataPointsToCheck.Count > 0)
            {
                averageValue = dataPointsToCheck.Average(r => r.Y);
            }
            else
            {
                averageValue = 0.0;
            }

            double modelValue;
            foreach (DataPoint dp in dataPointsToCheck)
            {
                modelValue = this.CoeffC + (this.CoeffB * dataPointsToCheck[pointCount].X);
                sumOfErrorSquares = sumOfErrorSquares + ((dataPointsToCheck[pointCount].Y - modelValue) * (dataPointsToCheck[pointCount].Y - modelValue));
                varianceFromAverage = varianceFromAverage + System.Math.Pow((dataPointsToCheck[pointCount].Y - averageValue), 2);
                pointCount += 1;
            }

            try
            {
                if (dataPointsToCheck.Count == 0 || varianceFromAverage == 0)
                {
                    this.BestFitError = 0.0;
                }
                else
                {
                    this.BestFitError = (1 - (sumOfErrorSquares / varianceFromAverage));
                }
            }
            catch
            {
                this.BestFitError = 0.0;
            }

            return BestFitError;
        }

        #endregion Methods - Public
    }
}
