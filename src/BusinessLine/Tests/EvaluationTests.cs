/*
 * Builds relative evaluation scales from lists of intervals and checks the scores that
 * GetMatchingScore returns for sample inputs. Each interval pairs a left and a right boundary with
 * a score that is either fixed or interpolated between a from value and a to value. The first test
 * covers a four-interval price scale, including values that sit on a boundary shared by two
 * intervals. The second covers a gap between intervals and an open-ended interval whose score is
 * interpolated, and expects both to throw.
 */
using System.Transactions;
using AlneDex.Entities.Marketplace.TenderingSupport;
using Fenlalio.CommonLibrary.Entities;
using NUnit.Framework;

namespace AlneDex.BusinessLine.Tests
{
    [TestFixture]
    public class EvaluationTests
    {

        /// <summary>
        /// Checks scoring below, inside, on and above each interval of a price scale whose adjacent
        /// intervals share inclusive boundaries at 100, 200 and 300.
        /// </summary>
        [Test]
        public void EvaluationScaleInputTypePrice()
        {
            // Scores run 10 for anything up to 100, then 100 falling to 10 across 100–200 and
            // again across 200–300, then 20 from 300 upward.
            var priceEvaluation = new RelativeEvaluationScale
            {
                Name = "Price Scale",
                InputType = ScaleInputTypeEnum.Price,
                Description = "Price Scale",
                DefinitionType = ScaleDefinitionTypeEnum.Interval,
                Intervals =
                    new EntityList<EvaluationScaleInterval>
                    {
                        new EvaluationScaleInterval()
                        {
                            // With no left end, this interval takes every value up to 100,
                            // negative prices included.
                            LeftBoundary = new EvaluationScaleIntervalBoundary()
                            {
                                DefinitionType = BoundaryDefinitionTypeEnum.Unbounded
                            },
                            RightBoundary = new EvaluationScaleIntervalBoundary()
                            {
                                DefinitionType = BoundaryDefinitionTypeEnum.Inclusive,
                                FixedValueNumeric = 100
                            },
                            MatchingScore = new EvaluationScaleIntervalScore()
                            {
                                DefinitionType = ScoreDefinitionTypeEnum.Fixed,
                                FromValueNumeric = 10
                            }
                        },
                                new EvaluationScaleInterval()
                        {
                            LeftBoundary = new EvaluationScaleIntervalBoundary()
                            {
                                DefinitionType = BoundaryDefinitionTypeEnum.Inclusive,
                                FixedValueNumeric = 100
                            },
                            RightBoundary = new EvaluationScaleIntervalBoundary()
                            {
                                DefinitionType = BoundaryDefinitionTypeEnum.Inclusive,
                                FixedValueNumeric = 200
                            },
                            MatchingScore = new EvaluationScaleIntervalScore()
                            {
                                DefinitionType = ScoreDefinitionTypeEnum.Interpolated,
                                FromValueNumeric = 100,
                                ToValueNumeric = 10
                            }
                        },
                                new EvaluationScaleInterval()
                        {
                            LeftBoundary = new EvaluationScaleIntervalBoundary()
                            {
                                DefinitionType = BoundaryDefinitionTypeEnum.Inclusive,
                                FixedValueNumeric = 200
                            },
                            RightBoundary = new EvaluationScaleIntervalBoundary()
                            {
                                DefinitionType = BoundaryDefinitionTypeEnum.Inclusive,
                                FixedValueNumeric = 300
                            },
                            MatchingScore = new EvaluationScaleIntervalScore()
                            {
                                DefinitionType = ScoreDefinitionTypeEnum.Interpolated,
                                FromValueNumeric = 100,
                                ToValueNumeric = 10
                            }
                        },
                        new EvaluationScaleInterval()
                        {
                            LeftBoundary = new EvaluationScaleIntervalBoundary()
                            {
                                DefinitionType = BoundaryDefinitionTypeEnum.Inclusive,
                                FixedValueNumeric = 300
                            },
                            RightBoundary = new EvaluationScaleIntervalBoundary()
                            {
                                DefinitionType = BoundaryDefinitionTypeEnum.Infinite
                            },
                            MatchingScore = new EvaluationScaleIntervalScore()
                            {
                                DefinitionType = ScoreDefinitionTypeEnum.Fixed,
                                FromValueNumeric = 20
                            }
                        },
                    }
            };

            // Both -10 and 0 land in the unbounded first interval, so both get its fixed score of
            // 10.
            Assert.AreEqual(priceEvaluation.GetMatchingScore(null, -10m), 10m);
            Assert.AreEqual(priceEvaluation.GetMatchingScore(null, 0m), 10m);
            // 100 is inclusive on both sides of the first two intervals; this guards against the
            // first interval's fixed 10 being used for it.
            Assert.AreNotEqual(priceEvaluation.GetMatchingScore(null, 100m), 10m);
            // At a shared boundary the test expects the interval that starts there to win, so 100
            // gets the second interval's from value, 100.
            Assert.AreEqual(priceEvaluation.GetMatchingScore(null, 100m), 100m);
            // 150 is halfway through 100–200, so the score is halfway from 100 to 10: 100 + (10 −
            // 100) × 0.5 = 55.
            Assert.AreEqual(priceEvaluation.GetMatchingScore(null, 150m), 55m);
            // 200 ends the second interval (score 10) and starts the third (score 100); the
            // expected 100 again favours the interval that starts there.
            Assert.AreEqual(priceEvaluation.GetMatchingScore(null, 200m), 100m);
            // 300 is shared with the open last interval, whose fixed 20 is expected rather than
            // the third interval's closing 10.
            Assert.AreEqual(priceEvaluation.GetMatchingScore(null, 300m), 20m);
            Assert.AreEqual(priceEvaluation.GetMatchingScore(null, 301m), 20m);
        }

        /// <summary>
        /// Checks that a value in a gap between intervals, and a value in an open interval with an
        /// interpolated score, raise different exceptions.
        /// </summary>
        [Test]
        public void EvaluationScaleWithoutAMatchOrAnOpenInterpolation()
        {
            var scale = new RelativeEvaluationScale { Name = "Gap", Intervals = new EntityList<EvaluationScaleInterval>() };
            // Each pair gives the left and right ends; a null right end makes that side Infinite,
            // so the intervals are [0, 10] and [20, ∞) with a gap between them.
            foreach (var ends in new[] { new decimal?[] { 0, 10 }, new decimal?[] { 20, null } })
            {
                scale.Intervals.Add(new EvaluationScaleInterval
                {
                    LeftBoundary = new EvaluationScaleIntervalBoundary { DefinitionType = BoundaryDefinitionTypeEnum.Inclusive, FixedValueNumeric = ends[0] },
                    RightBoundary = new EvaluationScaleIntervalBoundary { DefinitionType = ends[1] == null ? BoundaryDefinitionTypeEnum.Infinite : BoundaryDefinitionTypeEnum.Inclusive, FixedValueNumeric = ends[1] },
                    MatchingScore = new EvaluationScaleIntervalScore { DefinitionType = ScoreDefinitionTypeEnum.Interpolated, FromValueNumeric = 10, ToValueNumeric = 20 }
                });
            }
            // 5 is halfway through [0, 10], so the score is halfway from 10 to 20, which is 15.
            Assert.AreEqual(15m, scale.GetMatchingScore(null, 5m));
            // 15 lies between 10 and 20, where no interval matches, and the test expects
            // ArgumentOutOfRangeException.
            Assert.Throws<System.ArgumentOutOfRangeException>(() => scale.GetMatchingScore(null, 15m));
            // 25 falls in [20, ∞), whose right end is null, so there is nothing to interpolate
            // toward and the test expects InvalidOperationException.
            Assert.Throws<System.InvalidOperationException>(() => scale.GetMatchingScore(null, 25m));
        }

    }
}
