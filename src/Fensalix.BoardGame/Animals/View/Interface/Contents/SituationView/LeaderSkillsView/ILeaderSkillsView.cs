using System.Collections.Generic;
using Fensalix.BoardGame.Animals.Model;

namespace Fensalix.BoardGame.Animals.View
{
    /// <summary>
    /// リーダースキルビュー。
    /// </summary>
    public interface ILeaderSkillsView
    {
        /// <summary>
        /// リーダースキル候補を設定します。
        /// </summary>
        /// <param name="selectableLeaderSkills">リーダースキルの候補。</param>
        void SetSelectableLeaderSkills(IReadOnlyList<ILeaderSkillMaster> selectableLeaderSkills);
        /// <summary>
        /// 注目しているリーダースキルの添え字を設定します。
        /// </summary>
        /// <param name="index">添え字。</param>
        void SetLeaderSkillFocusingIndex(int index);
        /// <summary>
        /// リーダースキルを設定します。
        /// </summary>
        /// <param name="playerIndex">プレイヤーの添え字。</param>
        /// <param name="leaderSkill">リーダースキル。</param>
        void SetLeaderSkill(int playerIndex, ILeaderSkillMaster leaderSkill);
    }
}
