// A plain stand-in for DOTween: Text.DOFade moves the text's alpha over game time.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions46
    {
        /// <summary>
        /// Returns nothing here, while DOTween's DOFade returns the tween.
        /// </summary>
        public static void DOFade(this Text target, float endValue, float duration)
        {
            target.StartCoroutine(Fade(target, endValue, duration));
        }

        private static IEnumerator Fade(Text target, float endValue, float duration)
        {
            float startValue = target.color.a;
            for (float elapsed = 0; elapsed < duration;)
            {
                yield return null;
                elapsed += Time.deltaTime;
                Color color = target.color;
                color.a = startValue + (endValue - startValue) * Math.Min(1, elapsed / duration);
                target.color = color;
            }
        }
    }
}
