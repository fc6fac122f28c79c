/*
 * Returns the serialized card animator for a person index; an index outside the array throws
 * IndexOutOfRangeException.
 */
using UnityEngine;

namespace Fensalix.BoardGame.Animals.View
{
    internal sealed class CardAnimatorCollection : MonoBehaviour, ICardAnimatorCollection
    {
        [SerializeField] private CardAnimator[] m_CardAnimators = default;

        public ICardAnimator GetCardAnimator(int personIndex)
        {
            return m_CardAnimators[personIndex];
        }
    }
}
