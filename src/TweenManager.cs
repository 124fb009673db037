/*
 * Builds iTween option tables and starts tweens: each method copies its arguments into a Hashtable
 * under iTween's key names and hands it to the matching iTween call. Every table sets
 * ignoretimescale to true, so tweens keep running when the time scale changes. Move, scale and
 * rotate requests pick their iTween function from a MoveTween switch, and fades pick theirs from a
 * FadeTween switch. A completion callback is registered only when a callback target object is
 * passed.
 */
using System.Collections;
using UnityEngine;

public class TweenManager
{
    /// <summary>
    /// Tweens a single number from from to to over time seconds; iTween sends the method named by
    /// OnUpdateMethod to target on each step with the current float, so target needs a matching
    /// method.
    /// </summary>
    public void ValueTo(GameObject target, float from, float to, float time, string OnUpdateMethod = "OnUpdate")
    {
        Hashtable values = new Hashtable();
        values.Add("from", from);
        values.Add("to", to);
        values.Add("time", time);
        values.Add("ignoretimescale", true);
        values.Add("onupdate", OnUpdateMethod);
        iTween.ValueTo(target, values);
    }

    /// <summary>
    /// Works like the float overload, but the update method receives the interpolated Vector3.
    /// </summary>
    public void ValueTo(GameObject target, Vector3 from, Vector3 to, float time, string OnUpdateMethod = "OnUpdate")
    {
        Hashtable values = new Hashtable();
        values.Add("from", from);
        values.Add("to", to);
        values.Add("time", time);
        values.Add("ignoretimescale", true);
        values.Add("onupdate", OnUpdateMethod);
        iTween.ValueTo(target, values);
    }

    /// <summary>
    /// x, y and z are always sent, so with the defaults MakeTween(MoveTween.ScaleTo, obj) scales
    /// obj to (1, 1, 1) over 1 second with linear easing.
    /// </summary>
    public void MakeTween(MoveTween tweenType, GameObject objToTween, float customX = 1, float customY = 1, float customZ = 1, float customTime = 1,
    iTween.EaseType easeType = iTween.EaseType.linear, bool isLocal = false,
    string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, float customTweenDelay = 0, string customTweenName = "")
    {
        Hashtable values = new Hashtable();
        values.Add("x", customX);
        values.Add("y", customY);
        values.Add("z", customZ);
        values.Add("time", customTime);
        values.Add("ignoretimescale", true);
        values.Add("delay", customTweenDelay);
        values.Add("name", customTweenName);
        values.Add("easetype", easeType);
        values.Add("islocal", isLocal);
        // Without a target object, OnCompleteMethod is dropped and no callback fires.
        if (onCompleteTarget != null)
        {
            values.Add("oncompletetarget", onCompleteTarget);
            values.Add("oncomplete", OnCompleteMethod);
        }

        switch (tweenType)
        {
            case MoveTween.MoveTo:
                iTween.MoveTo(objToTween, values);
                break;
            case MoveTween.ScaleTo:
                iTween.ScaleTo(objToTween, values);
                break;
            case MoveTween.MoveFrom:
                iTween.MoveFrom(objToTween, values);
                break;
            case MoveTween.ScaleFrom:
                iTween.ScaleFrom(objToTween, values);
                break;
            case MoveTween.RotateTo:
                iTween.RotateTo(objToTween, values);
                break;
            case MoveTween.RotateFrom:
                iTween.RotateFrom(objToTween, values);
                break;
            case MoveTween.RotateBy:
                iTween.RotateBy(objToTween, values);
                break;
            // An unlisted MoveTween value still starts a MoveTo with the same options before the
            // error is logged.
            default:
                iTween.MoveTo(objToTween, values);
                Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
                break;
        }
    }

    /// <summary>
    /// This generic variant can also pass a callback argument of type T, and it can drive the tween
    /// by speed instead of duration.
    /// </summary>
    public void MakeTween<T>(MoveTween tweenType, GameObject objToTween, float customX = 1, float customY = 1, float customZ = 1, bool useTime = true, float customTime = 1,
    iTween.EaseType easeType = iTween.EaseType.linear, bool isLocal = false,
    string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, T onCompletePrams = default(T), float customTweenDelay = 0, string customTweenName = "")
    {
        Hashtable values = new Hashtable();
        values.Add("x", customX);
        values.Add("y", customY);
        values.Add("z", customZ);
        if (useTime)
        {
            values.Add("time", customTime);
        }
        else
        {
            // When useTime is false, customTime is sent as speed, so iTween works out the duration
            // from the distance instead of taking the value as seconds.
            values.Add("speed", customTime);
        }
        values.Add("ignoretimescale", true);
        values.Add("delay", customTweenDelay);
        values.Add("name", customTweenName);
        values.Add("easetype", easeType);
        values.Add("islocal", isLocal);
        if (onCompleteTarget != null)
        {
            values.Add("oncompletetarget", onCompleteTarget);
            values.Add("oncomplete", OnCompleteMethod);
            // Only null references are skipped: a value type T such as int is boxed and is never
            // null, so its default 0 is still sent as the callback argument.
            if (onCompletePrams != null)
            {
                values.Add("oncompleteparams", onCompletePrams);
            }
        }
        switch (tweenType)
        {
            case MoveTween.MoveTo:
                iTween.MoveTo(objToTween, values);
                break;
            case MoveTween.ScaleTo:
                iTween.ScaleTo(objToTween, values);
                break;
            case MoveTween.MoveFrom:
                iTween.MoveFrom(objToTween, values);
                break;
            case MoveTween.ScaleFrom:
                iTween.ScaleFrom(objToTween, values);
                break;
            case MoveTween.RotateTo:
                iTween.RotateTo(objToTween, values);
                break;
            case MoveTween.RotateFrom:
                iTween.RotateFrom(objToTween, values);
                break;
            case MoveTween.RotateBy:
                iTween.RotateBy(objToTween, values);
                break;
            default:
                iTween.MoveTo(objToTween, values);
                Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
                break;
        }
    }

    /// <summary>
    /// Fades obj's alpha to or from customAlpha; no x, y, z or islocal keys are sent.
    /// </summary>
    public void MakeTween(FadeTween tweenType, GameObject objToTween, float customAlpha = 1, float customTime = 1,
    iTween.EaseType easeType = iTween.EaseType.linear, string OnCompleteMethod = "OnCompleteTween", GameObject onCompleteTarget = null, float customTweenDelay = 0, string customTweenName = "")
    {
        Hashtable values = new Hashtable();
        values.Add("alpha", customAlpha);
        values.Add("time", customTime);
        values.Add("ignoretimescale", true);
        values.Add("delay", customTweenDelay);
        values.Add("name", customTweenName);
        values.Add("easetype", easeType);
        if (onCompleteTarget != null)
        {
            values.Add("oncompletetarget", onCompleteTarget);
            values.Add("oncomplete", OnCompleteMethod);
        }

        switch (tweenType)
        {
            case FadeTween.FadeTo:
                iTween.FadeTo(objToTween, values);
                break;
            case FadeTween.FadeFrom:
                iTween.FadeFrom(objToTween, values);
                break;
            // Unlike the MoveTween overloads, an unknown fade type starts no tween and only logs.
            default:
                Debug.LogError("tweenType " + tweenType.ToString() + " does not exist");
                break;
        }
    }

    /// <summary>
    /// This is the default callback name used by the MakeTween overloads, and it only writes a log
    /// line.
    /// </summary>
    public void OnCompleteTween()
    {
        Debug.Log("Tween Complete");
    }
}
