// Stand-in for the Unity engine: Animator and Animation as plain state; the host sets the current state.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name) => stateName != null && (stateName == name || stateName.EndsWith("." + name));
    }

    public class Animator : Behaviour
    {
        public string stateName = "";
        public bool inTransition;
        public List<string> triggers = new List<string>();
        Dictionary<string, float> floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetTrigger(string name) { triggers.Add(name); }
        /// <summary>
        /// layerIndex is ignored here; Unity keeps a state for each layer.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo { stateName = stateName };
        public bool IsInTransition(int layerIndex) => inTransition;

        internal override void OnCloned()
        {
            floats = new Dictionary<string, float>(floats);
        }
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Does nothing here; Unity's Stop halts every playing animation.
        /// </summary>
        public void Stop() { }
    }
}
