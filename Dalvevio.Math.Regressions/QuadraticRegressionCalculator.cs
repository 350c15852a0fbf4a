/*
 * Fits y = A·x² + B·x + C by least squares, solving the three normal equations in closed form from
 * power sums of X. CalculateBestFitCoefficients zeroes the coefficients, stores the solution and
 * samples the curve over x = 0 to 100. For non-empty input, it then stores the R² of the curve via
 * GetBestFitTotalError. CoeffD and the rule set are not used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SensorCommunicationCore.Contracts;

namespace Dalvevio.Math.Regressions
{
    public class QuadraticRegressionCalculator : RegressionCalculator
    {
        public QuadraticRegressionCalculator(double coeffA = 0.0, double coeffB = 0.2586, double coeffC = -4.0, double coeffD = 0.0)
            : base(coeffA, coeffB, coeffC, coeffD)
        {
        }

        /// <summary>
        /// Here CoeffA is the x² term, CoeffB the linear term and CoeffC the constant, unlike the
        /// linear calculator.
        /// </summary>
        public override List<DataPoint> CalculateBestFitCoefficients(List<DataPoint> dataPointsToFit, CalibrationRuleSet RuleSet = CalibrationRuleSet.NoRules)
        {
            this.CoeffB = 0.0;
            this.CoeffC = 0.0;
            this.CoeffA = 0.0;

            //Calculate best fit coefficients
            double sumX4 = 0;
            double sumX3 = 0;
            double sumX2 = 0;
            double sumX = 0;
            double sumY = 0;
            double sumX2Y = 0;
            double sumXY = 0;
            double n = 0;

            // The elimination below divides by ΣX², ΣX³, ΣX⁴ and differences of their ratios. If
            // every X is 0, for example, these ratios become NaN or infinite.
            sumX4 = dataPointsToFit.Sum(summing => System.Math.Pow(summing.X, 4));
            sumX3 = dataPointsToFit.Sum(summing => System.Math.Pow(summing.X, 3));
            sumX2 = dataPointsToFit.Sum(summing => System.Math.Pow(summing.X, 2));
            sumX = dataPointsToFit.Sum(summing => summing.X);
            n = dataPointsToFit.Count();
            sumX2Y = dataPointsToFit.Sum(summing => System.Math.Pow(summing.X, 2) * summing.Y);
            sumXY = dataPointsToFit.Sum(summing => summing.X * summing.Y);
            sumY = dataPointsToFit.Sum(summing => summing.Y);

            // C comes from eliminating A and B between the normal equations, each divided through
            // by a power sum. B then follows from C, and A from B and C.
            this.CoeffC = ((((sumY / sumX2) - (sumX2Y / sumX4)) / ((sumX / sumX2) - (sumX3 / sumX4))) - (((sumXY / sumX3) - (sumX2Y / sumX4)) / ((sumX2 / sumX3) - (sumX3 / sumX4)))) / (((sumX2 / sumX4) - (sumX / sumX3)) / ((sumX2 / sumX3) - (sumX3 / sumX4)) - ((sumX2 / sumX4) - (n / sumX2)) / ((sumX / sumX2) - (sumX3 / sumX4)));
            this.CoeffB = ((sumY / sumX2) - (n / sumX2) * this.CoeffC - (sumX2Y / sumX4) + (sumX2 / sumX4) * this.CoeffC) / ((sumX / sumX2) - (sumX3 / sumX4));
            this.CoeffA = (sumX2Y / sumX4) - (sumX3 / sumX4) * this.CoeffB - (sumX2 / sumX4) * this.CoeffC;
            // A NaN in any coefficient zeroes all three, so the sampled curve is flat at 0.
            if (double.IsNaN(this.CoeffA) || double.IsNaN(this.CoeffB) || double.IsNaN(this.CoeffC))
            {
                this.CoeffA = 0.0;
                this.CoeffB = 0.0;
                this.CoeffC = 0.0;
            }

            List<DataPoint> bestFitPoints = this.GetBestFitPoints();
            if (dataPointsToFit.Count > 0)
                this.BestFitError = this.GetBestFitTotalError(dataPointsToFit);

            return bestFitPoints;
        }

        public override List<DataPoint> GetBestFitPoints()
        {
            List<DataPoint> DataPoints = new List<DataPoint>();

            // Create data points based on the regression line
            int Count = 0;
            // 101 samples, x = 0 through 100 inclusive, one more than the linear and Brix
            // calculators produce.
            while (Count < 101)
            {
                DataPoints.Add(new DataPoint(Count, this.CoeffC + (this.CoeffB * Count) + (this.CoeffA * Count * Count), ""));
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
                double x = points[pointCount].X;
                DataPoints.Add(new DataPoint(x, this.CoeffC + (this.CoeffB * x) + (this.CoeffA * x * x), ""));
                pointCount++;
            }

            return DataPoints;
        }

        /// <summary>
        /// Average throws on an empty list, so at least one point is required;
        /// CalculateBestFitCoefficients checks this before calling.
        /// </summary>
        public override double GetBestFitTotalError(List<DataPoint> dataPoints)
        {
            double sumOfErrorSquares = 0;
            double varianceFromAverage = 0;
            int pointCount = 0;
            double averageValue;
            averageValue = dataPoints.Average(r => r.Y);
            double modelValue;
            while (pointCount < dataPoints.Count)
            {
                modelValue = this.CoeffC + (this.CoeffB * dataPoints[pointCount].X) + (this.CoeffA * dataPoints[pointCount].X * dataPoints[pointCount].X);
                sumOfErrorSquares = sumOfErrorSquares + ((dataPoints[pointCount].Y - modelValue) * (dataPoints[pointCount].Y - modelValue));
                varianceFromAverage = varianceFromAverage + ((dataPoints[pointCount].Y - averageValue) * (dataPoints[pointCount].Y - averageValue));
                pointCount += 1;
            }
            try
            {
                // 1 − SSE/SST; for example SSE 1 and SST 4 give 0.75.
                this.BestFitError = 1 - (sumOfErrorSquares / varianceFromAverage);
            }
            catch
            {
                this.BestFitError = 0.0;
            }
            // Zero variance gives NaN (0/0) or infinity instead of an exception, so it is mapped to
            // 0 here.
            if (double.IsNaN(this.BestFitError) || varianceFromAverage == 0)
                this.BestFitError = 0.0;

            return this.BestFitError;
        }
    }
}
