// Stand-in for HeavisideCreations.Graphics: animation playback, locators and their binders, and the camera.
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Threading;
using Cysharp.Threading.Tasks;
using HeavisideCreations.Graphics.Locator;
using HeavisideCreations.Time;
using UnityEngine;

namespace HeavisideCreations.Graphics
{
    public static class AnimatorExtensions
    {
        /// <summary>
        /// Seconds a state plays at speed 1: the stand-in animator has no clips.
        /// </summary>
        private const float c_StateLength = 0.1f;

        /// <summary>
        /// Sets the trigger, enters the state, and completes when the state has played; a paused animator (speed 0) does not finish.
        /// </summary>
        public static UniTask PlayAnimation(this Animator animator, string trigger, string stateName, CancellationToken cancellationToken)
        {
            animator.SetTrigger(trigger);
            animator.Play(stateName ?? trigger);
            return TimerFactory.Run(c_StateLength, () => animator.speed, cancellationToken);
        }
    }
}

namespace HeavisideCreations.Graphics.Locator
{
    public interface ILocator
    {
        Vector3 WorldPosition { get; }
        Quaternion WorldRotation { get; }
        ILocatorBinder Binder { get; }

        /// <summary>
        /// Holds the binder; disposing the result lets it go, and UnBind disposes the bind disposable.
        /// </summary>
        IDisposable Bind(ILocatorBinder binder, IDisposable bindDisposable);
        void UnBind();
    }

    public interface ILocatorBinder
    {
        /// <summary>
        /// Attaches to the locator and stands at its pose.
        /// </summary>
        void Bind(ILocator locator);
        void UnBind();

        /// <summary>
        /// Takes the locator's pose once.
        /// </summary>
        void Match(ILocator locator);
    }

    public interface ILocatorBinderCollection
    {
        bool TryGetLocatorBinder(string id, out ILocatorBinder locatorBinder);
    }

    public static class LocatorFactory
    {
        public static ILocator Create(Transform transform) => new TransformLocator(transform);
    }

    internal sealed class TransformLocator : ILocator
    {
        private readonly Transform m_Transform;
        private IDisposable m_BindDisposable;

        public TransformLocator(Transform transform)
        {
            m_Transform = transform;
        }

        public Vector3 WorldPosition => m_Transform.position;
        public Quaternion WorldRotation => m_Transform.rotation;
        public ILocatorBinder Binder { get; private set; }

        public IDisposable Bind(ILocatorBinder binder, IDisposable bindDisposable)
        {
            UnBind();
            Binder = binder;
            m_BindDisposable = bindDisposable;
            return Disposable.Create(() =>
            {
                if (Binder == binder)
                {
                    Binder = null;
                    m_BindDisposable = null;
                }
            });
        }

        public void UnBind()
        {
            var bindDisposable = m_BindDisposable;
            Binder = null;
            m_BindDisposable = null;
            bindDisposable?.Dispose();
        }
    }

    /// <summary>
    /// Binds a transform, such as a card prop, to locators.
    /// </summary>
    public sealed class TransformLocatorBinder : ILocatorBinder
    {
        private readonly Transform m_Transform;
        private IDisposable m_Binding;

        public TransformLocatorBinder(Transform transform)
        {
            m_Transform = transform;
        }

        public void Bind(ILocator locator)
        {
            UnBind();
            m_Binding = locator.Bind(this, Disposable.Create(() => m_Binding = null));
            Match(locator);
        }

        public void UnBind()
        {
            m_Binding?.Dispose();
            m_Binding = null;
        }

        public void Match(ILocator locator)
        {
            m_Transform.position = locator.WorldPosition;
            m_Transform.rotation = locator.WorldRotation;
        }
    }

    /// <summary>
    /// The hand's locators: each binder that the collection holds under a locator's name is bound to that locator.
    /// </summary>
    public sealed class HumanLocatorController : MonoBehaviour
    {
        [SerializeField] private Transform[] m_Locators = default;

        private readonly List<ILocatorBinder> m_BoundBinders = new List<ILocatorBinder>();
        private ILocatorBinderCollection m_LocatorBinderCollection;

        public ILocatorBinderCollection LocatorBinderCollection
        {
            get => m_LocatorBinderCollection;
            set
            {
                m_BoundBinders.ForEach(binder => binder.UnBind());
                m_BoundBinders.Clear();
                m_LocatorBinderCollection = value;
                foreach (var locator in m_Locators)
                {
                    if (value != null && value.TryGetLocatorBinder(locator.name, out var binder))
                    {
                        binder.Bind(LocatorFactory.Create(locator));
                        m_BoundBinders.Add(binder);
                    }
                }
            }
        }
    }
}

namespace HeavisideCreations.Graphics.Camera
{
    public interface ICamera
    {
        UniTask ChangeFov(float fov, float duration);
        UniTask ChangePosition(Vector3 position, float duration);
        UniTask ChangeRotation(Quaternion rotation, float duration);
    }

    /// <summary>
    /// Moves a camera and its transform to the target over the duration, at once for 0.
    /// </summary>
    public sealed class CameraController : MonoBehaviour, ICamera
    {
        [SerializeField] private UnityEngine.Camera m_Camera = default;

        public UniTask ChangeFov(float fov, float duration)
        {
            float from = m_Camera.fieldOfView;
            return Change(duration, t => m_Camera.fieldOfView = from + (fov - from) * t);
        }

        public UniTask ChangePosition(Vector3 position, float duration)
        {
            var from = m_Camera.transform.position;
            return Change(duration, t => m_Camera.transform.position = Vector3.Lerp(from, position, t));
        }

        public UniTask ChangeRotation(Quaternion rotation, float duration)
        {
            var from = m_Camera.transform.rotation;
            return Change(duration, t => m_Camera.transform.rotation = Quaternion.Lerp(from, rotation, t));
        }

        private UniTask m_LastChange;

        /// <summary>
        /// Each change ends no earlier than those begun before it, as changes begun in one frame end in one frame.
        /// </summary>
        private UniTask Change(float duration, Action<float> apply)
        {
            m_LastChange = After(m_LastChange, TimerFactory.Run(duration, () => 1f, destroyCancellationToken, apply));
            return m_LastChange;
        }

        private static async UniTask After(UniTask before, UniTask change)
        {
            await change;
            await before;
        }
    }
}
