// Stand-in for the HeavisideCreations framework's base behaviour and service locator.
using System;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

namespace HeavisideCreations
{
    public class MonoBehaviourEx : MonoBehaviour
    {
        public CancellationToken CancellationTokenOnDestroy => destroyCancellationToken;
    }

    public static class ServiceLocator
    {
        private static readonly Dictionary<Type, object> s_Services = new Dictionary<Type, object>();

        public static void Register<T>(T service) => s_Services[typeof(T)] = service;

        public static T Resolve<T>() => (T)s_Services[typeof(T)];
    }
}
