// Stand-in for DOTween: the one tween the scripts use, Image.DOFillAmount, run as an engine coroutine on
// scaled time.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public class Tween
    {
        bool done;
        Action onComplete;

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>A coroutine that yields this waits until the tween ends.</summary>
        public IEnumerator WaitForCompletion()
        {
            while (!done)
                yield return null;
        }

        internal IEnumerator Play(Action<float> set, float from, float to, float duration)
        {
            for (float elapsed = 0; elapsed < duration;)
            {
                yield return null;
                elapsed += Time.deltaTime;
                set(from + (to - from) * Math.Min(1, elapsed / duration));
            }
            done = true;
            onComplete?.Invoke();
        }
    }

    public static class TweenExtensions
    {
        public static Tween DOFillAmount(this Image target, float endValue, float duration)
        {
            var tween = new Tween();
            Engine.StartRoutine(tween.Play(value => target.fillAmount = value, target.fillAmount, endValue, duration));
            return tween;
        }
    }
}
