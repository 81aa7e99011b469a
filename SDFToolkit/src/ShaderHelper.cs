/*
 * Caches shader property IDs for _Percent and _BufferPercent lookups.
 */
using UnityEngine;

public static class ShaderHelper
{
    public static int PropPercent = Shader.PropertyToID("_Percent");
    public static int PropBufferPercent = Shader.PropertyToID("_BufferPercent");
}
