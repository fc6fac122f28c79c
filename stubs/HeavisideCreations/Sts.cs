// Stand-in for HeavisideCreations.Sts: view models that expose arguments, and sinks that receive them.
using System.Collections.Generic;
using UnityEngine;

namespace HeavisideCreations.Sts
{
    public interface IViewModel
    {
        IReadOnlyDictionary<string, object> ExposeArgs();
    }

    public sealed class ViewModel : IViewModel
    {
        private readonly IReadOnlyDictionary<string, object> m_Args;

        public ViewModel(IReadOnlyDictionary<string, object> args)
        {
            m_Args = args;
        }

        public IReadOnlyDictionary<string, object> ExposeArgs() => m_Args;
    }

    public interface ISink
    {
        void ReceiveArgs(IReadOnlyDictionary<string, object> args);
    }

    /// <summary>
    /// Keeps what it received last.
    /// </summary>
    public sealed class Sink : MonoBehaviour, ISink
    {
        public IReadOnlyDictionary<string, object> ReceivedArgs { get; private set; }

        public void ReceiveArgs(IReadOnlyDictionary<string, object> args) => ReceivedArgs = args;
    }
}
