/*
 * Helpers that start an alpha tween after presetting one field: each gets the object's TweenAlpha
 * through UITweener.Begin, sets from or delay on it, then hands off to TweenAlpha.Begin for the
 * target alpha.
 */
using UnityEngine;

public class TweenAlpha2 : TweenAlpha
{
    public static TweenAlpha Begin (GameObject go, float duration, float fromAlpha, float toAlpha)
	{
		TweenAlpha tweenAlpha = UITweener.Begin<TweenAlpha>(go, duration);
		tweenAlpha.from = fromAlpha;
		return TweenAlpha.Begin(go, duration, toAlpha);
    }
	public static TweenAlpha BeginDelay (GameObject go, float duration, float to, float delay)
	{
		TweenAlpha tweenAlpha = UITweener.Begin<TweenAlpha>(go, duration);
        tweenAlpha.delay = delay;
        return TweenAlpha.Begin(go, duration, to);
    }
}
