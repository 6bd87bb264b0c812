// Stand-in for UnityEngine: Animator and VFX.VisualEffect, keeping the values set on them (cloned per entity copy).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : ICloneable
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetFloat(string name, float value) => parameters[name] = value;

        // A trigger is a bool parameter that is set.
        public void SetTrigger(string name) => parameters[name] = true;

        /// <summary>
        /// A trigger set here stays true for GetBool until SetBool clears it, unlike Unity, which
        /// resets a trigger once a transition uses it.
        /// </summary>
        public bool GetBool(string name) => parameters.TryGetValue(name, out object value) && (bool)value;
        public float GetFloat(string name) => parameters.TryGetValue(name, out object value) ? (float)value : 0f;

        public object Clone() => new Animator { parameters = new Dictionary<string, object>(parameters) };
    }
}

namespace UnityEngine.VFX
{
    public class VisualEffect : ICloneable
    {
        Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();

        public void SetVector4(string name, Vector4 value) => vectors[name] = value;
        public Vector4 GetVector4(string name) => vectors.TryGetValue(name, out Vector4 value) ? value : default;

        public object Clone() => new VisualEffect { vectors = new Dictionary<string, Vector4>(vectors) };
    }
}
