// Stand-in for Unity's sprites, audio and Animator. There is no renderer and no sound device:
// a SpriteRenderer only holds what it would draw, and Play/Stop only switch isPlaying. The
// Animator runs states that the host describes (AnimatorState); that data stands in for Unity's
// animator controller assets.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite(string name) => this.name = name;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public bool flipX;
        internal bool wasVisible;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>A call made by name on the animator's object when the state's time passes <c>time</c>.</summary>
    public class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>Host data for one animator state; the first state of an Animator is entered at its first step.</summary>
    public class AnimatorState
    {
        public string name;
        public float length = 1;
        public bool loop;
        /// <summary>A bool parameter; the state is entered when it turns true.</summary>
        public string enterWhen;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(float length) => this.length = length;

        public float length { get; }
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }

    public class Animator : Behaviour
    {
        public float speed = 1;
        public List<AnimatorState> states = new List<AnimatorState>();
        List<string> trueBools = new List<string>();
        AnimatorState current;
        float stateTime;

        public void SetBool(string name, bool value)
        {
            trueBools.Remove(name);
            if (value)
                trueBools.Add(name);
        }

        public bool GetBool(string name) => trueBools.Contains(name);

        internal void Step(float deltaTime)
        {
            var next = states.FirstOrDefault(s => s.enterWhen != null && GetBool(s.enterWhen) && s != current);
            if (current == null)
                next ??= states.FirstOrDefault();
            if (next != null)
            {
                current = next;
                stateTime = 0;
                foreach (var b in next.behaviours)
                    Engine.Guard(() => b.OnStateEnter(this, new AnimatorStateInfo(next.length), 0));
            }
            if (current == null || !gameObject)
                return;
            float before = stateTime;
            stateTime += deltaTime * speed;
            foreach (var e in current.events)
                if (current.loop
                    ? System.Math.Floor((stateTime - e.time) / current.length) > System.Math.Floor((before - e.time) / current.length)
                    : before < e.time && e.time <= stateTime)
                    Engine.SendToObject(gameObject, e.functionName);
        }
    }
}
