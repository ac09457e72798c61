using UnityEngine;

/// <summary>
/// Material swaps are edits to shared assets, so they affect every renderer using these materials,
/// not one instance.
/// </summary>
public class ShaderSwitcher : MonoBehaviour
{
    public Material[] material;
    public Shader[] shaderStandalone;
    public Shader[] shaderMobile;
    public Material[] autoMaterial;
    public Shader[] from;
    public Shader[] to;

    public void Start()
    {
        for (int j = 0; j < autoMaterial.Length; j++)
        {
            // Inner loop keeps scanning after a match, so a later from entry can remap a shader an
            // earlier pair produced.
            for (int i = 0; i < from.Length; i++)
            {
                if (autoMaterial[j].shader == from[i])
                {
                    autoMaterial[j].shader = to[i];
                }
            }
        }

        for (int i = 0; i < material.Length; i++)
        {
            // Pairs by index with the build's shader set, which must be at least as long as
            // material or this throws.
#if UNITY_STANDALONE
            material[i].shader = shaderStandalone[i];
#else
            material[i].shader = shaderMobile[i];
#endif
        }
    }
}
