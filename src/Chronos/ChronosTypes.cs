/*
 * Shared Chronos types: clock modes and blending, time states, timeline modes, severities,
 * forward/backward delegates, and recorder, rigidbody and component timeline contracts.
 */
using UnityEngine;

namespace Chronos
{
    public enum AreaClockMode
    {
        Instant,
        PointToEdge,
        DistanceFromEntry
    }

    public delegate void BackwardAction();

    /// <summary>
    /// Pairs with ForwardFunc&lt;T&gt;: that delegate returns a T, and this one takes a T of the
    /// same type.
    /// </summary>
    public delegate void BackwardFunc<T>(T transfer);

    public enum ClockBlend
    {
        Multiplicative,
        Additive
    }

    public delegate void ForwardAction();

    public delegate T ForwardFunc<T>();

    /// <summary>
    /// Adds a typed component to the non-generic IComponentTimeline, limited to Unity Component
    /// types.
    /// </summary>
    public interface IComponentTimeline<T> : IComponentTimeline where T : Component
    {
        T component { get; }
    }

    public interface IRecorder
    {
        void Reset();
        int EstimateMemoryUsage();
    }

    public interface IRigidbodyTimeline
    {
        float mass { get; set; }
        float drag { get; set; }
        float angularDrag { get; set; }
    }

    public enum Severity
    {
        Ignore,
        Warn,
        Error
    }

    public enum TimeState
    {
        Accelerated,
        Normal,
        Slowed,
        Paused,
        Reversed
    }

    public enum TimelineMode
    {
        Local,
        Global
    }
}
