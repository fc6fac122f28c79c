/*
 * Contract for one leader-skill icon that can be highlighted and disposed.
 */
using Fensalix.BoardGame.Animals.Model;
using System;
namespace Fensalix.BoardGame.Animals.View
{
    internal interface ILeaderSkillView : IDisposable
    {
        void SetIsSelected(bool isSelected);
    }
}
