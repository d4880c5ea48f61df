// Stand-in for the tween library (Go, GoTween, GoTweenConfig, GoEaseType and the Transform
// extensions), written from the game's calls: a tween moves a Transform's position,
// localPosition, rotation or scale to its target over its duration, frame by frame in scaled time,
// on the named ease curve.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only the eases the game uses. The library's own enum has many more, such as the elastic and
/// bounce curves.
/// </summary>
public enum GoEaseType { Linear, SineIn, SineOut, SineInOut, QuadIn, QuadInOut, BackOut }

/// <summary>
/// Only property tweens and an ease. The library's config also offers delays, loops and completion
/// callbacks, which this one lacks.
/// </summary>
public class GoTweenConfig
{
    // Each property reads its start value when the tween begins and returns what sets it.
    internal readonly List<Func<Transform, Action<float>>> properties = new List<Func<Transform, Action<float>>>();
    internal GoEaseType easeType = GoEaseType.Linear;

    GoTweenConfig Add(Func<Transform, Action<float>> property)
    {
        properties.Add(property);
        return this;
    }

    public GoTweenConfig position(Vector3 endValue, bool isRelative = false)
    {
        return Add(t =>
        {
            Vector3 from = t.position, to = isRelative ? from + endValue : endValue;
            return e => t.position = from + (to - from) * e;
        });
    }

    public GoTweenConfig localPosition(Vector3 endValue, bool isRelative = false)
    {
        return Add(t =>
        {
            Vector3 from = t.localPosition, to = isRelative ? from + endValue : endValue;
            return e => t.localPosition = from + (to - from) * e;
        });
    }

    public GoTweenConfig rotation(Vector3 endValue)
    {
        return Add(t =>
        {
            Quaternion from = t.rotation, to = Quaternion.Euler(endValue);
            return e => t.rotation = Quaternion.Lerp(from, to, e);
        });
    }

    public GoTweenConfig scale(Vector3 endValue)
    {
        return Add(t =>
        {
            Vector3 from = t.localScale;
            return e => t.localScale = from + (endValue - from) * e;
        });
    }

    public GoTweenConfig scale(float endValue, bool isRelative)
    {
        return Add(t =>
        {
            Vector3 from = t.localScale, to = isRelative ? from + Vector3.one * endValue : Vector3.one * endValue;
            return e => t.localScale = from + (to - from) * e;
        });
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        this.easeType = easeType;
        return this;
    }
}

public class GoTween
{
    internal readonly Transform target;
    readonly float duration;
    readonly GoEaseType easeType;
    readonly List<Action<float>> setters = new List<Action<float>>();
    float elapsed;
    public bool isComplete { get; private set; }

    internal GoTween(Transform target, float duration, GoTweenConfig config)
    {
        this.target = target;
        this.duration = duration;
        easeType = config.easeType;
        foreach (Func<Transform, Action<float>> property in config.properties)
            setters.Add(property(target));
    }

    // Ends when the tween completes or is killed.
    public IEnumerator waitForCompletion()
    {
        while (!isComplete)
            yield return null;
    }

    internal void Kill()
    {
        isComplete = true;
    }

    internal void Update(float deltaTime)
    {
        elapsed += deltaTime;
        float t = duration > 0 ? Mathf.Clamp01(elapsed / duration) : 1;
        float eased = Ease(t);
        foreach (Action<float> set in setters)
            set(eased);
        isComplete = t >= 1;
    }

    float Ease(float t)
    {
        switch (easeType)
        {
            case GoEaseType.SineIn: return 1 - MathF.Cos(t * MathF.PI / 2);
            case GoEaseType.SineOut: return MathF.Sin(t * MathF.PI / 2);
            case GoEaseType.SineInOut: return (1 - MathF.Cos(t * MathF.PI)) / 2;
            case GoEaseType.QuadIn: return t * t;
            case GoEaseType.QuadInOut: return t < 0.5f ? 2 * t * t : 1 - (2 - 2 * t) * (2 - 2 * t) / 2;
            case GoEaseType.BackOut:
                float s = 1.70158f, u = t - 1;
                return 1 + (s + 1) * u * u * u + s * u * u;
            default: return t;
        }
    }
}

// Runs the tweens each frame, on an object kept across scene loads.
public class Go : MonoBehaviour
{
    static Go runner;
    readonly List<GoTween> tweens = new List<GoTween>();

    public static GoTween to(Transform target, float duration, GoTweenConfig config)
    {
        if (runner == null)
        {
            GameObject g = new GameObject("Go");
            DontDestroyOnLoad(g);
            runner = g.AddComponent<Go>();
        }
        GoTween tween = new GoTween(target, duration, config);
        runner.tweens.Add(tween);
        return tween;
    }

    public static void killAllTweensWithTarget(object target)
    {
        if (runner == null)
            return;
        foreach (GoTween tween in runner.tweens)
            if (ReferenceEquals(tween.target, target))
                tween.Kill();
        runner.tweens.RemoveAll(tween => tween.isComplete);
    }

    void Update()
    {
        foreach (GoTween tween in tweens.ToArray())
        {
            if (tween.target == null)
                tween.Kill();
            else if (!tween.isComplete)
                tween.Update(Time.deltaTime);
        }
        tweens.RemoveAll(tween => tween.isComplete);
    }
}

public static class GoTransformExtensions
{
    public static GoTween rotationTo(this Transform self, float duration, Vector3 endValue)
    {
        return Go.to(self, duration, new GoTweenConfig().rotation(endValue));
    }

    public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue)
    {
        return Go.to(self, duration, new GoTweenConfig().localPosition(endValue));
    }

    public static GoTween scaleTo(this Transform self, float duration, float endValue)
    {
        return Go.to(self, duration, new GoTweenConfig().scale(endValue, false));
    }
}
