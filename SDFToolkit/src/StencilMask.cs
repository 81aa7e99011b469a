/*
 * Runs in the editor as well as in play mode; on Awake, if no material is assigned, builds one
 * from maskShader and sets it as the renderer's shared material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class StencilMask : MonoBehaviour
{
    [Range(1f, 255f)]
    public int maskValue;
    public Shader maskShader;

    [SerializeField]
    private MeshRenderer rnder;
    [SerializeField]
    private Material rnderMat;

    private int shpropMaskValue = Shader.PropertyToID("_RefValue");
    private int shpropCompValue = Shader.PropertyToID("_CompValue");

    private void Awake()
    {
        if (rnderMat == null)
        {
            rnderMat = new Material(maskShader);
            rnder.sharedMaterial = rnderMat;
        }
    }
}
