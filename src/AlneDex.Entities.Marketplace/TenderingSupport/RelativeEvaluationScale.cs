using System;
using Fenlalio.CommonLibrary.Entities;

namespace AlneDex.Entities.Marketplace.TenderingSupport
{
    /// <summary>
    /// What a scale scores.
    /// </summary>
    public enum ScaleInputTypeEnum
    {
        Price
    }

    /// <summary>
    /// How a scale is defined.
    /// </summary>
    public enum ScaleDefinitionTypeEnum
    {
        Interval
    }

    /// <summary>
    /// An interval's end: Unbounded (open to the left), Inclusive (at FixedValueNumeric, which
    /// belongs to the interval) or Infinite (open to the right).
    /// </summary>
    public enum BoundaryDefinitionTypeEnum
    {
        Unbounded,
        Inclusive,
        Infinite
    }

    /// <summary>
    /// How an interval scores: Fixed gives FromValueNumeric; Interpolated goes in a straight
    /// line from FromValueNumeric at the left end to ToValueNumeric at the right end.
    /// </summary>
    public enum ScoreDefinitionTypeEnum
    {
        Fixed,
        Interpolated
    }

    /// <summary>
    /// A scale that scores a value by the interval it falls in.
    /// </summary>
    public class RelativeEvaluationScale : BaseEntity
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public ScaleInputTypeEnum InputType { get; set; }

        public ScaleDefinitionTypeEnum DefinitionType { get; set; }

        public EntityList<EvaluationScaleInterval> Intervals { get; set; } = new EntityList<EvaluationScaleInterval>();

        /// <summary>
        /// The score of the value: where intervals share a boundary, the later interval in the
        /// list scores it. The interval rule reads only the value, not the evaluated entity.
        /// </summary>
        public decimal GetMatchingScore(BaseEntity evaluatedEntity, decimal value)
        {
            for (int index = Intervals.Count - 1; index >= 0; index--)
            {
                EvaluationScaleInterval interval = Intervals[index];
                if (interval.LeftBoundary.Admits(value, false) && interval.RightBoundary.Admits(value, true))
                {
                    return interval.Score(value);
                }
            }
            throw new ArgumentOutOfRangeException("value", value, "No interval of the scale " + Name + " holds the value.");
        }
    }

    /// <summary>
    /// One interval of a scale and its score.
    /// </summary>
    public class EvaluationScaleInterval : BaseEntity
    {
        public EvaluationScaleIntervalBoundary LeftBoundary { get; set; }

        public EvaluationScaleIntervalBoundary RightBoundary { get; set; }

        public EvaluationScaleIntervalScore MatchingScore { get; set; }

        internal decimal Score(decimal value)
        {
            if (MatchingScore.DefinitionType == ScoreDefinitionTypeEnum.Fixed)
            {
                return MatchingScore.FromValueNumeric.Value;
            }
            if (LeftBoundary.DefinitionType != BoundaryDefinitionTypeEnum.Inclusive || RightBoundary.DefinitionType != BoundaryDefinitionTypeEnum.Inclusive)
            {
                throw new InvalidOperationException("An interpolated score needs an interval closed at both ends.");
            }
            decimal left = LeftBoundary.FixedValueNumeric.Value;
            decimal right = RightBoundary.FixedValueNumeric.Value;
            decimal from = MatchingScore.FromValueNumeric.Value;
            return from + (MatchingScore.ToValueNumeric.Value - from) * (value - left) / (right - left);
        }
    }

    /// <summary>
    /// One end of an interval.
    /// </summary>
    public class EvaluationScaleIntervalBoundary : BaseEntity
    {
        public BoundaryDefinitionTypeEnum DefinitionType { get; set; }

        public decimal? FixedValueNumeric { get; set; }

        internal bool Admits(decimal value, bool isRightEnd)
        {
            if (DefinitionType != BoundaryDefinitionTypeEnum.Inclusive)
            {
                return true;
            }
            return isRightEnd ? value <= FixedValueNumeric.Value : value >= FixedValueNumeric.Value;
        }
    }

    /// <summary>
    /// The score of an interval.
    /// </summary>
    public class EvaluationScaleIntervalScore : BaseEntity
    {
        public ScoreDefinitionTypeEnum DefinitionType { get; set; }

        public decimal? FromValueNumeric { get; set; }

        public decimal? ToValueNumeric { get; set; }
    }
}
