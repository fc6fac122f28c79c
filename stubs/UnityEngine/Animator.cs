// Stand-in for UnityEngine's Animator with no controller asset: it keeps its parameters, and Play enters a state at once.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Animator : Behaviour
    {
        private readonly Dictionary<string, object> m_Parameters = new Dictionary<string, object>();
        private readonly List<StateMachineBehaviour> m_Behaviours = new List<StateMachineBehaviour>();

        public float speed { get; set; } = 1f;

        public bool keepAnimatorControllerStateOnDisable { get; set; }

        public void SetFloat(string name, float value) => m_Parameters[name] = value;

        public void SetInteger(string name, int value) => m_Parameters[name] = value;

        public void SetBool(string name, bool value) => m_Parameters[name] = value;

        public void SetTrigger(string name) => m_Parameters[name] = true;

        public float GetFloat(string name) => Get<float>(name);

        public int GetInteger(string name) => Get<int>(name);

        /// <summary>
        /// Also tells whether a trigger is set: with no controller, nothing consumes it.
        /// </summary>
        public bool GetBool(string name) => Get<bool>(name);

        private T Get<T>(string name) => m_Parameters.TryGetValue(name, out var value) ? (T)value : default;

        public T GetBehaviour<T>() where T : StateMachineBehaviour => m_Behaviours.OfType<T>().FirstOrDefault();

        /// <summary>
        /// Stand-in member: attaches a behaviour to the states, as the missing controller asset would.
        /// </summary>
        public void AddBehaviour(StateMachineBehaviour behaviour) => m_Behaviours.Add(behaviour);

        public void Play(string stateName)
        {
            var stateInfo = new AnimatorStateInfo(stateName);
            foreach (var behaviour in m_Behaviours)
            {
                behaviour.OnStateEnter(this, stateInfo, 0);
            }
        }
    }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public readonly struct AnimatorStateInfo
    {
        private readonly string m_Name;

        internal AnimatorStateInfo(string name)
        {
            m_Name = name;
        }

        public bool IsName(string name) => m_Name == name;
    }
}
