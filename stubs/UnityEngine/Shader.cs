// Stand-in for the Unity engine: shaders are only names; the source they were made from is kept.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public class Shader : Object
    {
        private static readonly Dictionary<string, Shader> loaded_ = new Dictionary<string, Shader>();

        public string source_;

        private Shader(string name, string source)
        {
            this.name = name;
            source_ = source;
        }

        /// <summary>Finds a shader that was compiled before (by Material(string)); null otherwise.</summary>
        public static Shader Find(string name)
        {
            Shader shader;
            lock (loaded_)
            {
                return loaded_.TryGetValue(name, out shader) ? shader : null;
            }
        }

        internal static Shader Compile(string source)
        {
            Match m = Regex.Match(source, "Shader\\s*\"([^\"]*)\"");
            Shader shader = new Shader(m.Success ? m.Groups[1].Value : "", source);
            lock (loaded_)
            {
                loaded_[shader.name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        public Shader shader;
        public Texture mainTexture;
        public readonly Dictionary<string, object> properties_ = new Dictionary<string, object>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            foreach (var kv in source.properties_)
            {
                properties_[kv.Key] = kv.Value;
            }
        }

        /// <summary>Compiles ShaderLab source into a shader, as old Unity versions did.</summary>
        public Material(string shaderSource)
        {
            shader = Shader.Compile(shaderSource);
        }

        public bool SetPass(int pass)
        {
            // In this stub SetPass only checks for a shader and a live material and ignores the
            // pass number, whereas Unity also activates that pass for rendering.
            return shader != null && !destroyed_;
        }

        public void SetFloat(string name, float value) { properties_[name] = value; }
        public void SetInt(string name, int value) { properties_[name] = value; }
        public void SetColor(string name, Color value) { properties_[name] = value; }
        public void SetVector(string name, Vector4 value) { properties_[name] = value; }
        public void SetMatrix(string name, Matrix4x4 value) { properties_[name] = value; }
        public void SetTexture(string name, Texture value) { properties_[name] = value; }
        public void SetBuffer(string name, ComputeBuffer value) { properties_[name] = value; }
    }

    public class ComputeBuffer
    {
    }
}
