/*
 * Registers itself with the ServiceLocator when woken and finds props by child name, returning
 * component T from that child; a missing name leaves Find with null, so GetComponent throws.
 */
using HeavisideCreations;
using UnityEngine;

namespace Fensalix.Prop
{
    internal sealed class PropCollection : MonoBehaviour, IPropCollection
    {
        private void Awake()
        {
            ServiceLocator.Register<IPropCollection>(this);
        }

        public T GetProp<T>(string name)
        {
            return transform.Find(name).GetComponent<T>();
        }
    }
}
