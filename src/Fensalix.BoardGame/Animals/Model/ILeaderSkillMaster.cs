/*
 * An empty interface for leader-skill masters and a class with no members that implements it.
 */
namespace Fensalix.BoardGame.Animals.Model
{
    /// <summary>
    /// リーダースキルのマスター。
    /// </summary>
    public interface ILeaderSkillMaster
    {
    }

    public sealed class LeaderSkillMaster : ILeaderSkillMaster
    {
    }
}
