using System;
using System.Collections.Generic;
using System.Linq;
using Dalvevio.Math.Regressions;
using SensorCommunicationCore.Contracts;
using Xunit;

namespace Tests
{
    public class RegressionTests
    {
        private static List<DataPoint> Points(params double[] xy)
        {
            var points = new List<DataPoint>();
            for (int i = 0; i < xy.Length; i += 2)
                points.Add(new DataPoint(xy[i], xy[i + 1], ""));
            return points;
        }

        // (10,0) (20,2.5) (30,3.5) (40,6): n=4, Sx=100, Sy=12, Sxx=3000, Sxy=395, den=4*3000-100^2=2000
        // B=(4*395-100*12)/2000=0.19, C=(12*3000-100*395)/2000=-1.75; x-intercept 9.2, spread 6 and 30: rules pass.
        // Fit 0.15, 2.05, 3.95, 5.85; residuals -0.15, 0.45, -0.45, 0.15; SSE=0.45; mean 3, SST=9+0.25+0.25+9=18.5
        // BestFitError = 1 - 0.45/18.5 = 0.975676
        private static readonly double[] GoodSand = { 10, 0, 20, 2.5, 30, 3.5, 40, 6 };

        [Fact]
        public void LinearFitPassingTheRulesClearsAnEarlierFailure()
        {
            var calc = new LinearRegressionCalculator();
            calc.CalculateBestFitCoefficients(Points(20, 5), CalibrationRuleSet.Sand_0_2);
            Assert.Equal(CalibrationRuleError.TOO_LITTLE_SPREAD_AVERAGE_SLOPE_USED, calc.CalibrationRuleFailure);

            var curve = calc.CalculateBestFitCoefficients(Points(GoodSand), CalibrationRuleSet.Sand_0_2);

            Assert.Equal(CalibrationRuleError.NONE, calc.CalibrationRuleFailure);
            Assert.Equal(0.19, calc.CoeffB, 9);
            Assert.Equal(-1.75, calc.CoeffC, 9);
            Assert.Equal(1 - 0.45 / 18.5, calc.BestFitError, 9);
            // Curve x = 0..99; at 50: 50*0.19 - 1.75 = 7.75
            Assert.Equal(100, curve.Count);
            Assert.Equal(7.75, curve[50].Y, 9);
        }

        // One point (20,5): each rule set puts a line of its default slope through it, C = 5 - 20*slope.
        // NoRules keeps the least-squares result, which for one X is undefined (den 0): B = C = 0.
        [Theory]
        [InlineData(CalibrationRuleSet.Sand_0_2, 0.15, 2.0)]
        [InlineData(CalibrationRuleSet.Sand_0_4, 0.18, 1.4)]
        [InlineData(CalibrationRuleSet.Gravel_4_8, 0.25, 0.0)]
        [InlineData(CalibrationRuleSet.Stone_8_16, 0.30, -1.0)]
        [InlineData(CalibrationRuleSet.Stone_16_22, 0.35, -2.0)]
        public void TooFewPointsUseTheRuleSetsDefaultSlope(CalibrationRuleSet rules, double slope, double intercept)
        {
            var calc = new LinearRegressionCalculator();
            calc.CalculateBestFitCoefficients(Points(20, 5), rules);

            Assert.Equal(CalibrationRuleError.TOO_LITTLE_SPREAD_AVERAGE_SLOPE_USED, calc.CalibrationRuleFailure);
            Assert.Equal(slope, calc.CoeffB, 9);
            Assert.Equal(intercept, calc.CoeffC, 9);
        }

        [Fact]
        public void NoPointsOrNoRulesLeaveTheBareFit()
        {
            var calc = new LinearRegressionCalculator();
            calc.CalculateBestFitCoefficients(Points(20, 5), CalibrationRuleSet.NoRules);
            Assert.Equal(CalibrationRuleError.NONE, calc.CalibrationRuleFailure);
            Assert.Equal(0.0, calc.CoeffB);
            Assert.Equal(0.0, calc.CoeffC);

            calc.CalculateBestFitCoefficients(new List<DataPoint>(), CalibrationRuleSet.Sand_0_2);
            Assert.Equal(CalibrationRuleError.NONE, calc.CalibrationRuleFailure);
            Assert.Equal(0.0, calc.CoeffB);
            Assert.Equal(0.0, calc.BestFitError);
        }

        // Y range 2 (< 3): slope clamped to the sand bound, C = mean(y - B*x).
        // (10,1)(15,3): slope 0.4 -> 0.2857, C = ((1-2.857) + (3-4.2855))/2 = -1.57125
        // (10,1)(30,3): slope 0.1 -> 0.1515, C = ((1-1.515) + (3-4.545))/2 = -1.03
        [Theory]
        [InlineData(15.0, CalibrationRuleError.TOO_LITTLE_SPREAD_COARSE_SAND_SLOPE, 0.2857, -1.57125)]
        [InlineData(30.0, CalibrationRuleError.TOO_LITTLE_SPREAD_FINE_SAND_SLOPE, 0.1515, -1.03)]
        public void TooLittleSpreadClampsTheSlope(double secondX, CalibrationRuleError failure, double slope, double intercept)
        {
            var calc = new LinearRegressionCalculator();
            calc.CalculateBestFitCoefficients(Points(10, 1, secondX, 3), CalibrationRuleSet.Sand_0_4);

            Assert.Equal(failure, calc.CalibrationRuleFailure);
            Assert.Equal(slope, calc.CoeffB, 9);
            Assert.Equal(intercept, calc.CoeffC, 9);
        }

        // (10,0)(20,30): fit y = 3x - 30, slope > 2 -> B = 2, C kept at -30.
        // Error on the clamped line: fit -10, 10; SSE = 10^2 + 20^2 = 500; SST = 2*15^2 = 450; 1 - 500/450 = -1/9
        // (0,1)(100,4): slope 0.03 < 0.06 -> B = 0.06, C kept at 1; fit 1, 7: SSE = 9, SST = 4.5, 1 - 2 = -1
        [Theory]
        [InlineData(10.0, 0.0, 20.0, 30.0, 2.0, -30.0, -1.0 / 9)]
        [InlineData(0.0, 1.0, 100.0, 4.0, 0.06, 1.0, -1.0)]
        public void GradientOutOfBoundsIsClamped(double x1, double y1, double x2, double y2, double slope, double intercept, double error)
        {
            var calc = new LinearRegressionCalculator();
            calc.CalculateBestFitCoefficients(Points(x1, y1, x2, y2), CalibrationRuleSet.Stone_8_16);

            Assert.Equal(CalibrationRuleError.GRADIENT_OUT_OF_BOUNDS, calc.CalibrationRuleFailure);
            Assert.Equal(slope, calc.CoeffB, 9);
            Assert.Equal(intercept, calc.CoeffC, 9);
            Assert.Equal(error, calc.BestFitError, 9);
        }

        // Line turned about the mean point until it crosses y = 0 at the bound.
        // (10,2)(30,6): y = 0.2x, x-intercept 0 < 5: C = 4/(1 - 20/5) = -4/3, B = (4 + 4/3)/20 = 4/15
        // (60,1)(80,5): y = 0.2x - 11, x-intercept 55 > 50: C = 3/(1 - 70/50) = -7.5, B = (3 + 7.5)/70 = 0.15
        [Theory]
        [InlineData(10.0, 2.0, 30.0, 6.0, 4.0 / 15, -4.0 / 3)]
        [InlineData(60.0, 1.0, 80.0, 5.0, 0.15, -7.5)]
        public void InterceptOutOfBoundsMovesTheCrossing(double x1, double y1, double x2, double y2, double slope, double intercept)
        {
            var calc = new LinearRegressionCalculator();
            calc.CalculateBestFitCoefficients(Points(x1, y1, x2, y2), CalibrationRuleSet.Gravel_4_8);

            Assert.Equal(CalibrationRuleError.INTERCEPT_OUT_OF_BOUNDS, calc.CalibrationRuleFailure);
            Assert.Equal(slope, calc.CoeffB, 9);
            Assert.Equal(intercept, calc.CoeffC, 9);
        }

        // y = 2x^2 - 3x + 1 at x = 1..4 gives 0, 3, 10, 21: exact fit, SSE 0, BestFitError 1.
        // Curve x = 0..100; at 10: 200 - 30 + 1 = 171.
        [Fact]
        public void QuadraticFitRecoversTheParabola()
        {
            var calc = new QuadraticRegressionCalculator();
            var curve = calc.CalculateBestFitCoefficients(Points(1, 0, 2, 3, 3, 10, 4, 21));

            Assert.Equal(2.0, calc.CoeffA, 9);
            Assert.Equal(-3.0, calc.CoeffB, 9);
            Assert.Equal(1.0, calc.CoeffC, 9);
            Assert.Equal(1.0, calc.BestFitError, 9);
            Assert.Equal(101, curve.Count);
            Assert.Equal(171.0, curve[10].Y, 6);
        }

        // Data on A=100, B=0.15, C=0.17, D=-2.5 at x = 0,10..60, e.g. x=60: 100 - 0.15*e^10.2/1e5 - 2.5*3.6
        // = 100 - 0.0403548 - 9 = 90.959645. The search starts at 101, 0.15, 0.17, -2.5, so only A must move:
        // 1/0.0008 = 1250 steps down to 100; the error left is ~0 and the curve goes through the data.
        [Fact]
        public void BrixFitFindsTheGeneratingCurve()
        {
            Func<double, double> model = x => 100 - 0.15 * Math.Exp(0.17 * x) / 100000 - 2.5 * x * x / 1000;
            var data = new[] { 0.0, 10, 20, 30, 40, 50, 60 }.Select(x => new DataPoint(x, model(x), "")).ToList();
            Assert.Equal(90.959645, data[6].Y, 6);

            var calc = new BRIXRegressionCalculator();
            var curve = calc.CalculateBestFitCoefficients(data);

            Assert.Equal(100.0, calc.CoeffA, 6);
            Assert.Equal(0.15, calc.CoeffB, 6);
            Assert.Equal(0.17, calc.CoeffC, 6);
            Assert.Equal(-2.5, calc.CoeffD, 6);
            Assert.True(calc.BestFitError < 1e-6);
            Assert.Equal(100, curve.Count);
            Assert.Equal(data[3].Y, curve[30].Y, 6);
        }

        [Fact]
        public void BestFitPointsEvaluateTheModelAtEachX()
        {
            // Linear GoodSand fit B=0.19, C=-1.75 with an offset D=0.5 subtracted: x=10 -> 1.9-1.75-0.5 = -0.35
            var linear = new LinearRegressionCalculator();
            linear.CalculateBestFitCoefficients(Points(GoodSand));
            // Relative errors (y - fit)/fit: -0.15/0.15 = -1, 0.45/2.05, -0.45/3.95, 0.15/5.85
            var errors = linear.GetBestFitPointErrors(Points(GoodSand));
            Assert.Equal(new[] { -1, 0.45 / 2.05, -0.45 / 3.95, 0.15 / 5.85 }, errors.ToArray(), new Near());
            linear.CoeffD = 0.5;
            var linearPoints = linear.GetBestFitPoints(Points(10, 0, 40, 0));
            Assert.Equal(new[] { 10.0, 40.0 }, linearPoints.Select(p => p.X));
            Assert.Equal(new[] { -0.35, 5.35 }, linearPoints.Select(p => p.Y).ToArray(), new Near());

            // Quadratic 2x^2 - 3x + 1 at x=5: 50 - 15 + 1 = 36; at x=10: 171
            var quadratic = new QuadraticRegressionCalculator(2, -3, 1);
            var quadraticPoints = quadratic.GetBestFitPoints(Points(5, 0, 10, 0));
            Assert.Equal(new[] { 5.0, 10.0 }, quadraticPoints.Select(p => p.X));
            Assert.Equal(new[] { 36.0, 171.0 }, quadraticPoints.Select(p => p.Y).ToArray(), new Near());

            // BRIX 100 - 100000*e^0/1e5 - 1*x^2/1000 at x=50: 100 - 1 - 2.5 = 96.5
            var brix = new BRIXRegressionCalculator(100, 100000, 0, -1);
            var brixPoints = brix.GetBestFitPoints(Points(50, 0));
            Assert.Equal(50.0, brixPoints[0].X);
            Assert.Equal(96.5, brixPoints[0].Y, 9);
        }

        [Fact]
        public void MoistureConversions()
        {
            // Bowl 20, wet 130, dry 120: water 10; dry basis 10/(120-20) = 10 %, wet basis 10/(130-20) = 9.0909 %
            Assert.Equal(10.0, MoistureCalculator.calculateDryWeightMoisture(120, 130, 20), 9);
            Assert.Equal(100.0 / 11, MoistureCalculator.calculateWetWeightMoisture(120, 130, 20), 9);
            // 110 wet at 10 % dry basis: 110*100/110 = 100 dry, 10 water; 100 dry at 10 % needs 110 wet
            Assert.Equal(100.0, MoistureCalculator.calculateMaterialDryWeight(110, 10), 9);
            Assert.Equal(10.0, MoistureCalculator.calculateWaterContent(110, 10), 9);
            Assert.Equal(110.0, MoistureCalculator.calculateBatchWeight(100, 10), 9);
        }

        // Current curve 101 - 100000*e^0/1e5 - x^2/1000 = 100 - x^2/1000 reads 97.5 at x = 50;
        // the new curve 80 - 2*50^2/1000 = 75 there.
        [Fact]
        public void SeedPointMovesToTheNewCurve()
        {
            var current = new CalibrationCoefficients { ACoeff = 101, BCoeff = 100000, CCoeff = 0, DCoeff = -1 };
            var updated = new CalibrationCoefficients { ACoeff = 80, BCoeff = 0, CCoeff = 0, DCoeff = -2 };

            Assert.Equal(75.0, SeedPointCalculator.CalculateSeedPoint(97.5, current, updated), 3);
        }

        private class Near : IEqualityComparer<double>
        {
            public bool Equals(double a, double b) => Math.Abs(a - b) < 1e-9;
            public int GetHashCode(double d) => 0;
        }
    }
}
