// Stand-in for the HOTween library, not the library: tweens of a float property, played by a component
// that the engine stand-in updates every frame.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween {
    public static class HOTween {
        private static List<Tweener> _tweens = new List<Tweener>();
        private static TweenRunner _runner;

        public static Tweener To (object target, float duration, TweenParms parms) {
            if ( _runner == null )
                _runner = new GameObject("HOTween").AddComponent<TweenRunner>();
            Tweener tweener = new Tweener(target, duration, parms);
            _tweens.Add(tweener);
            return tweener;
        }

        internal static void Advance (float deltaTime) {
            foreach ( Tweener tweener in _tweens.ToArray() )
                tweener.Advance(deltaTime);
            _tweens.RemoveAll(t => t._finished);
        }
    }

    internal class TweenRunner : MonoBehaviour {
        private void Update () { HOTween.Advance(Time.deltaTime); }
    }

    public class TweenParms {
        internal string _property;
        internal float _endValue;
        internal System.Action _onComplete;

        /// <summary>
        /// Id and AutoKill ignore their argument here, so a tween cannot be found by id and is
        /// always dropped once finished. In HOTween, an id names the tween, and AutoKill false
        /// keeps it after completion.
        /// </summary>
        public TweenParms Id (string id) { return this; }
        public TweenParms AutoKill (bool autoKill) { return this; }
        public TweenParms Prop (string property, float endValue) {
            _property = property;
            _endValue = endValue;
            return this;
        }
        public TweenParms OnComplete (System.Action onComplete) {
            _onComplete = onComplete;
            return this;
        }
    }

    public class Tweener {
        private object _target;
        private PropertyInfo _property;
        private float _startValue, _duration, _elapsed;
        private TweenParms _parms;
        internal bool _finished;

        internal Tweener (object target, float duration, TweenParms parms) {
            _target = target;
            _duration = duration;
            _parms = parms;
            _property = target.GetType().GetProperty(parms._property);
            _startValue = (float)_property.GetValue(target);
        }

        internal void Advance (float deltaTime) {
            _elapsed += deltaTime;
            if ( _elapsed >= _duration )
                Complete();
            else
                _property.SetValue(_target, Mathf.Lerp(_startValue, _parms._endValue, _elapsed / _duration));
        }

        /// <summary>
        /// Jumps to the end value and calls OnComplete; a finished tween does nothing.
        /// </summary>
        public void Complete () {
            if ( _finished )
                return;
            _finished = true;
            _property.SetValue(_target, _parms._endValue);
            if ( _parms._onComplete != null )
                _parms._onComplete();
        }
    }
}
