/*
 * Caches one Material per shader name: Get builds it on the first request and returns the same
 * instance afterwards, and Dispose destroys every cached material and empties the cache.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                // Nothing is cached on failure, so a later call looks the shader up again.
                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));

                material = new Material(shader);
                // The name keeps only the part after the last slash, e.g. "Hidden/Post FX/Bloom"
                // gives "PostFX - Bloom"; without a slash LastIndexOf returns -1 and the whole
                // name is used.
                material.name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1));

                // DontSave keeps the material out of saved scenes and out of unused-asset
                // unloading, so it lives until destroyed, as Dispose does.
                material.hideFlags = HideFlags.DontSave;

                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            foreach (var mat in m_Materials.Values)
                GraphicsUtils.Destroy(mat);

            // Clearing lets the factory be used again after Dispose.
            m_Materials.Clear();
        }
    }
}
