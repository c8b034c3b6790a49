// Replacement for the HOTween tweening library (outside code that can't be had here): To moves a
// named numeric field or property of its target to a value over the given seconds, one step a frame.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    public class HOTween : MonoBehaviour
    {
        private static HOTween runner;

        /// <summary>
        /// Unlike HOTween, whose To returns a Tweener and also tweens vectors, colors and other
        /// types, this stub returns nothing and tweens numbers only, because the end value goes
        /// through Convert.ToSingle.
        /// </summary>
        public static void To(object target, float duration, string property, object endValue)
        {
            if (runner == null)
                runner = new GameObject("HOTween").AddComponent<HOTween>();
            runner.StartCoroutine(Run(target, duration, property, Convert.ToSingle(endValue)));
        }

        private static IEnumerator Run(object target, float duration, string property, float end)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            FieldInfo field = target.GetType().GetField(property, flags);
            PropertyInfo prop = target.GetType().GetProperty(property, flags);
            Func<float> get = () => Convert.ToSingle(field != null ? field.GetValue(target) : prop.GetValue(target, null));
            Action<float> set = v =>
            {
                Type type = field != null ? field.FieldType : prop.PropertyType;
                if (field != null)
                    field.SetValue(target, Convert.ChangeType(v, type));
                else
                    prop.SetValue(target, Convert.ChangeType(v, type), null);
            };
            float start = get();
            float elapsed = 0f;
            while (elapsed < duration)
            {
                yield return null;
                if (target is UnityEngine.Object && !(UnityEngine.Object)target)
                    yield break;
                elapsed += Time.deltaTime;
                set(elapsed >= duration ? end : start + (end - start) * elapsed / duration);
            }
        }
    }
}
