// Stands in for the engine's UnityEngine.UI.StencilMaterial: makes a copy of a material with stencil settings.
using UnityEngine.Rendering;

namespace UnityEngine.UI
{
    /// <summary>
    /// Empty here; the UI package releases Add's shared copy and destroys it once unused.
    /// </summary>
    public static class StencilMaterial
    {
        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction, ColorWriteMask colorWriteMask, int readMask, int writeMask)
        {
            if (baseMat == null)
            {
                return null;
            }
            Material m = new Material(baseMat.shader);
            m.CopyPropertiesFromMaterial(baseMat);
            m.SetInt("_Stencil", stencilID);
            m.SetInt("_StencilOp", (int)operation);
            m.SetInt("_StencilComp", (int)compareFunction);
            m.SetInt("_StencilReadMask", readMask);
            m.SetInt("_StencilWriteMask", writeMask);
            m.SetInt("_ColorMask", (int)colorWriteMask);
            return m;
        }

        public static void Remove(Material customMat)
        {
        }
    }
}
