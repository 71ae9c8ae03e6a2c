/*
 * Provides an inverted UI mask. ReverseMask lets raycasts through only outside its rect.
 * ReverseMaskedImage uses a NotEqual stencil test, so it draws only where the stencil differs from
 * the value written by its enclosing masks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;


public class ReverseMask : UnityEngine.UI.Mask
    {
        public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            // A disabled mask blocks nothing.
            if (!this.isActiveAndEnabled) return true;
            return !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }

public class ReverseMaskedImage : Image
    {
        public override Material GetModifiedMaterial(Material baseMaterial)
        {
            Material toUse = baseMaterial;
            if (m_ShouldRecalculateStencil)
            {
                Transform rootCanvas = MaskUtilities.FindRootSortOverrideCanvas(transform);
                // Stencil depth is recomputed only when flagged. Unmaskable images get depth 0 and
                // keep baseMaterial.
                m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, rootCanvas) : 0;
                m_ShouldRecalculateStencil = false;
            }
            Mask maskComponent = GetComponent<Mask>();
            if (m_StencilValue > 0)
            {
                if (maskComponent == null || !maskComponent.IsActive())
                {
                    // The reference and read mask are both (1 << depth) - 1, so depth 2 gives 3.
                    // The previous pooled material is released before the new one is kept.
                    Material maskMat = StencilMaterial.Add(toUse, (1 << m_StencilValue) - 1, StencilOp.Keep, CompareFunction.NotEqual, ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
                    StencilMaterial.Remove(m_MaskMaterial);
                    m_MaskMaterial = maskMat;
                    toUse = m_MaskMaterial;
                }
            }
            return toUse;
        }
    }
