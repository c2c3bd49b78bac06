// Stand-in for Unity's Animator and ParticleSystem: no animation or particles, only the state
// (parameters, triggers until reset, last state played or reached by a trigger's transition in the
// controller the scene gives; playing or not).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string stateName;

        internal AnimatorStateInfo(string stateName)
        {
            this.stateName = stateName;
        }

        public bool IsName(string name)
        {
            return stateName != null && stateName == name;
        }
    }

    // The animator controller asset, in its plainest form: the state each trigger leads to.
    public class RuntimeAnimatorController : Object
    {
        public Dictionary<string, string> transitions = new Dictionary<string, string>();
    }

    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController _runtimeAnimatorController;
        private readonly Dictionary<string, bool> boolsAndTriggers = new Dictionary<string, bool>();
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        private string lastStatePlayed;

        public float speed { get; set; } = 1f;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _runtimeAnimatorController; }
            set { _runtimeAnimatorController = value; }
        }

        public void SetTrigger(string name)
        {
            boolsAndTriggers[name] = true;
            if (_runtimeAnimatorController != null && _runtimeAnimatorController.transitions.TryGetValue(name, out string state))
            {
                lastStatePlayed = state;
            }
        }

        public void ResetTrigger(string name)
        {
            boolsAndTriggers[name] = false;
        }

        public bool GetBool(string name)
        {
            bool value;
            boolsAndTriggers.TryGetValue(name, out value);
            return value;
        }

        /// <summary>
        /// Any name is kept, unlike Unity, which warns when the controller has no such parameter.
        /// </summary>
        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            floats.TryGetValue(name, out value);
            return value;
        }

        /// <summary>
        /// The state counts as current at once and layer and normalizedTime are ignored; Unity
        /// applies Play only at the animator's next update.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            lastStatePlayed = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(lastStatePlayed);
        }
    }

    public class ParticleSystem : Component
    {
        private bool playing;

        public bool isPlaying
        {
            get { return playing; }
        }

        public void Play()
        {
            playing = true;
        }

        public void Stop()
        {
            playing = false;
        }

        /// <summary>
        /// Emits nothing, unlike Unity, which emits count particles at once.
        /// </summary>
        public void Emit(int count)
        {
        }
    }
}
