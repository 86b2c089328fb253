// Stand-in for NGUI's UIPlayTween: plays the tweens of a target forward or back.
using System.Collections.Generic;
using AnimationOrTween;
using UnityEngine;

public partial class UIPlayTween : MonoBehaviour
{
    public static UIPlayTween current;

    public GameObject tweenTarget;
    public int tweenGroup = 0;
    public Direction playDirection = Direction.Forward;
    public bool resetOnPlay = false;
    public bool resetIfDisabled = false;
    public EnableCondition ifDisabledOnPlay = EnableCondition.DoNothing;
    public DisableCondition disableWhenFinished = DisableCondition.DoNotDisable;
    public bool includeChildren = false;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    int mActive;

    public void Play(bool forward)
    {
        mActive = 0;
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        if (!NGUITools.GetActive(go))
        {
            if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) return;
            NGUITools.SetActive(go, true);
        }
        UITweener[] tweens = includeChildren ? go.GetComponentsInChildren<UITweener>() : go.GetComponents<UITweener>();
        if (tweens.Length == 0)
        {
            if (disableWhenFinished != DisableCondition.DoNotDisable) NGUITools.SetActive(go, false);
            return;
        }
        if (playDirection == Direction.Reverse) forward = !forward;
        foreach (UITweener tw in tweens)
        {
            if (tw.tweenGroup != tweenGroup) continue;
            if (!NGUITools.GetActive(tw.gameObject))
            {
                if (ifDisabledOnPlay != EnableCondition.EnableThenPlay) continue;
                NGUITools.SetActive(tw.gameObject, true);
            }
            ++mActive;
            if (playDirection == Direction.Toggle) { EventDelegate.Add(tw.onFinished, OnFinished, true); tw.Toggle(); }
            else
            {
                if (resetOnPlay || (resetIfDisabled && !tw.enabled)) { tw.Play(forward); tw.ResetToBeginning(); }
                EventDelegate.Add(tw.onFinished, OnFinished, true);
                tw.Play(forward);
            }
        }
    }

    void OnFinished()
    {
        if (--mActive != 0 || current != null) return;
        current = this;
        GameObject go = tweenTarget != null ? tweenTarget : gameObject;
        UITweener tw = UITweener.current;
        if (tw != null && disableWhenFinished != DisableCondition.DoNotDisable &&
            (int)tw.direction == (int)disableWhenFinished) NGUITools.SetActive(go, false);
        EventDelegate.Execute(onFinished);
        current = null;
    }
}
