/*
 * Fits y = A − B·e^(C·x)/100000 + D·x²/1000 to calibration points with a bounded coordinate search
 * and stores the result in the inherited coefficient properties. The other methods evaluate or
 * score whatever coefficients are stored when they are called. CalculateBestFitCoefficients leaves
 * BestFitError as a root-sum-square per point, while GetBestFitTotalError overwrites it with an R²
 * value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SensorCommunicationCore.Contracts;


namespace Dalvevio.Math.Regressions
{
    public class BRIXRegressionCalculator : RegressionCalculator
    {
        #region Properties - Public

        /// <summary>
        /// Number of back-and-forth sweeps over the four coefficients the search makes; 100 unless
        /// changed before fitting.
        /// </summary>
        public int Loops { get; set; }
        private const int NumCoeffs = 4;

        #endregion Properties - Public

        #region Constructors - Public

        /// <summary>
        /// The defaults equal the search seed; at x = 50 they give about 101 − 0.0074 − 6.25 ≈
        /// 94.74.
        /// </summary>
        public BRIXRegressionCalculator(double coeffA = 101.0, double coeffB = 0.15, double coeffC = 0.17, double coeffD = -2.5)
            : base(coeffA, coeffB, coeffC, coeffD)
        {
            this.Loops = 100;
        }

        #endregion Constructors - Public

        #region Methods - Public

        /// <summary>
        /// With two or fewer points the stored coefficients are left untouched and only the curve
        /// is regenerated.
        /// </summary>
        public override List<DataPoint> CalculateBestFitCoefficients(List<DataPoint> dataPointsToFit, CalibrationRuleSet RuleSet = CalibrationRuleSet.NoRules)
        {
            if (dataPointsToFit.Count > 2)
            {
                // ASeed is the point being moved, ASeed2 holds each coefficient's restart value,
                // and ABest holds the lowest-error point. ABest starts at zero, so the stored
                // coefficients become zero if no sum of squares falls below 9999999.
                double[] ASeed = new double[NumCoeffs];
                double[] ASeed2 = new double[NumCoeffs];
                double[] AMin = new double[NumCoeffs];
                double[] AMax = new double[NumCoeffs];
                double[] AStep = new double[NumCoeffs];
                double[] ABest = new double[NumCoeffs];
                ASeed[0] = 101.0; ASeed[1] = 0.15; ASeed[2] = 0.17; ASeed[3] = -2.5;
                ASeed2[0] = 101.0; ASeed2[1] = 0.15; ASeed2[2] = 0.17; ASeed2[3] = -2.5;
                AMin[0] = 97.0; AMin[1] = 0.1; AMin[2] = 0.1; AMin[3] = -10.0;
                AMax[0] = 105.0; AMax[1] = 10.0; AMax[2] = 0.5; AMax[3] = 0.0;

                // Every coefficient starts with a step of (105 − 97)/10000 = 0.0008.
                int j = 0; while (j < NumCoeffs) { AStep[j] = (AMax[0] - AMin[0]) / 10000; j++; }
                int Direction = 1;
                int Loop = 0, Coeff = 0, CoeffStep = 1;
                double ErrorMin = 9999999.0;
                double Error = 9999999.0;
                double ErrorLast;
                // Each iteration moves one coefficient, clamped to its [AMin, AMax]. A rise in
                // error reverses direction. The second rise records that coefficient's best value
                // as its restart value, may shrink its step, and passes on to the next
                // coefficient. The order runs 0,1,2,3 then 3,2,1,0, and each turn at an end counts
                // as one loop.
                while (Loop < this.Loops)
                {
                    ASeed[Coeff] = ASeed[Coeff] + Direction * AStep[Coeff];
                    if (ASeed[Coeff] < AMin[Coeff]) ASeed[Coeff] = AMin[Coeff];
                    if (ASeed[Coeff] > AMax[Coeff]) ASeed[Coeff] = AMax[Coeff];

                    // The comparison is with the previous trial, not the best, so a direction is
                    // followed only while each step improves on the last.
                    ErrorLast = Error;
                    Error = 0.0;

                    foreach (DataPoint dp in dataPointsToFit)
                    {
                        double modelValue = ASeed[0] - ASeed[1] * System.Math.Exp(ASeed[2] * dp.X) / 100000.0 + ASeed[3] * dp.X * dp.X / 1000.0;
                        Error = Error + System.Math.Pow(dp.Y - modelValue, 2);
                    }
                    if (Error < ErrorLast)
                    {
                        if (Error < ErrorMin)
                        {
                            ErrorMin = Error; ABest[0] = ASeed[0]; ABest[1] = ASeed[1]; ABest[2] = ASeed[2];
                            ABest[3] = ASeed[3];
                        }
                    }
                    else
                    {
                        Direction = -Direction;
                        if (Direction > 0)
                        { ASeed2[Coeff] = ABest[Coeff]; if (AStep[Coeff] > (AMax[Coeff] - AMin[Coeff]) / 10000.0) AStep[Coeff] = AStep[Coeff] * 0.8; Coeff = Coeff + CoeffStep; if ((Coeff >= NumCoeffs) || (Coeff < 0)) { Loop += 1; CoeffStep = -CoeffStep; if (Coeff >= NumCoeffs) Coeff = NumCoeffs - 1; if (Coeff < 0) Coeff = 0; } }
                        // Restarts the current, possibly new, coefficient from its stored restart
                        // value.
                        ASeed[Coeff] = ASeed2[Coeff];
                    }
                }
                // Finished Loop - Assign Values Here
                this.CoeffA = ABest[0];
                this.CoeffB = ABest[1];
                this.CoeffC = ABest[2];
                this.CoeffD = ABest[3];
                // Square root of the best sum of squares, divided by the point count: a sum of 4
                // over 4 points gives 0.5.
                this.BestFitError = System.Math.Sqrt(ErrorMin) / dataPointsToFit.Count;
            }
            return this.GetBestFitPoints();
        }

        /// <summary>
        /// Samples the stored curve at x = 0 to 99 with empty labels.
        /// </summary>
        public override List<DataPoint> GetBestFitPoints()
        {
            List<DataPoint> DataPoints = new List<DataPoint>();

            // Create data points based on the regression line
            for (int x = 0; x < 100; x++)
            {
                double brix = this.CoeffA - this.CoeffB * System.Math.Exp(this.CoeffC * x) / 100000 + this.CoeffD * x * x / 1000;
                DataPoints.Add(new DataPoint(x, brix, ""));
            }

            return DataPoints;
        }

        /// <summary>
        /// Evaluates the stored curve at each input X in order; the input Y is discarded.
        /// </summary>
        public override List<DataPoint> GetBestFitPoints(List<DataPoint> points)
        {
            List<DataPoint> DataPoints = new List<DataPoint>();

            // Create data points based on the regression line
            int pointCount=0;
            while (pointCount < points.Count)
            {                
                double brix = this.CoeffA - this.CoeffB * System.Math.Exp(this.CoeffC * points[pointCount].X) / 100000 + this.CoeffD * points[pointCount].X * points[pointCount].X / 1000;
                DataPoints.Add(new DataPoint(points[pointCount].X, brix, ""));
                pointCount++;
            }

            return DataPoints;
        }

        /// <summary>
        /// Returns 1 − SSE/SST around the mean of Y; SSE 2 and SST 10 give 0.8. An empty list also
        /// scores 0.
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

            foreach (DataPoint dp in dataPointsToCheck)
            {
                double modelValue = this.CoeffA - this.CoeffB * System.Math.Exp(this.CoeffC*dataPointsToCheck[pointCount].X) / 100000 + this.CoeffD * dataPointsToCheck[pointCount].X * dataPointsToCheck[pointCount].X / 1000;
                sumOfErrorSquares = sumOfErrorSquares + ((dataPointsToCheck[pointCount].Y - modelValue) * (dataPointsToCheck[pointCount].Y - modelValue));
                varianceFromAverage = varianceFromAverage + System.Math.Pow((dataPointsToCheck[pointCount].Y - averageValue), 2);
                pointCount += 1;
            }
            try
            {
                // Double division does not throw, so SST 0 (all Y equal) is scored 0 here rather
                // than left to give NaN or infinity.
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
