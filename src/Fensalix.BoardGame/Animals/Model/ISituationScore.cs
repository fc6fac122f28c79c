/*
 * Board-score models: SituationScore holds a read-only list of per-player scores, and PlayerScore
 * holds one point total; both are set once in their constructors.
 */
using System.Collections.Generic;

namespace Fensalix.BoardGame.Animals.Model
{
    /// <summary>
    /// 盤面のスコア。
    /// </summary>
    public interface ISituationScore
    {
        /// <summary>
        /// プレイヤーごとのスコア。
        /// </summary>
        IReadOnlyList<IPlayerScore> PlayerScoreList { get; }
    }

    /// <summary>
    /// プレイヤーのスコア。
    /// </summary>
    public interface IPlayerScore
    {
        /// <summary>
        /// 点数。
        /// </summary>
        int Point { get; }
    }

    public sealed class SituationScore : ISituationScore
    {
        public SituationScore(IReadOnlyList<IPlayerScore> playerScoreList)
        {
            // The list is kept by reference, not copied, so later changes to the list passed in
            // show through PlayerScoreList.
            PlayerScoreList = playerScoreList;
        }

        public IReadOnlyList<IPlayerScore> PlayerScoreList { get; }
    }

    public sealed class PlayerScore : IPlayerScore
    {
        public PlayerScore(int point)
        {
            Point = point;
        }

        public int Point { get; }
    }
}
