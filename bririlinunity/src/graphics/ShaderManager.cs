/*
 * Keeps one lazily created shared cache of shaders by name, asking Shader.Find only on a miss and
 * caching only non-null results, so a shader that is not found is searched for again on every
 * call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace bririlin.unity.graphics
{
    public class ShaderManager
    {
        private static ShaderManager instance_;
        private Dictionary<string, Shader> shaders_ = new Dictionary<string, Shader>();

        protected ShaderManager()
        {
        }
        public static ShaderManager GetInstance()
        {
            if (instance_ == null)
            {
                instance_ = new ShaderManager();
            }

            return instance_;
        }

        public Shader Find(string name)
        {
            Shader s = null;

            if (shaders_.TryGetValue(name, out s))
            {
                return s;
            }

            s = Shader.Find(name);

            if (s != null)
            {
                Regist(s);
            }

            return s;
        }

        public void Regist(Shader shader)
        {
            // Keyed by the shader's own name rather than the lookup string, and a later shader
            // with the same name replaces the earlier one.
            shaders_[shader.name] = shader;
        }
    }
}
