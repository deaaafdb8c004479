/*
 * Combines a drop shadow with an outline: first a copy offset by shadowEffectDistance in
 * shadowEffectColor, then eight outline copies in effectColor, four diagonal ones scaled by
 * outlineDiagonalMultiplication and four straight ones at full effectDistance. Each ApplyShadow
 * call works on the block the previous call appended, so the unshifted graphic stays last and
 * draws over every copy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


[AddComponentMenu("UI/Effects/Outline-Shadow")]
public class Outshadow : Shadow
{
    /// <summary>
    /// Kept apart from the base Shadow colour and distance, which here drive the outline instead.
    /// </summary>
    [SerializeField]
    private Color m_ShadowEffectColor = new Color(0f, 0f, 0f, 0.5f);

    [SerializeField]
    private Vector2 m_ShadowEffectDistance = new Vector2(1f, -1f);

    /// <summary>
    /// Scales only the diagonal offsets; with the default 0.5 and an effectDistance of (2, 2),
    /// diagonals sit at (±1, ±1) while straight copies sit at (±2, 0) and (0, ±2).
    /// </summary>
    [SerializeField]
    private float m_OutlineDiagonalMultiplication = 0.5f;


    public Outshadow()
    { }

    public Color shadowEffectColor
    {
        get { return m_ShadowEffectColor; }
        set { m_ShadowEffectColor = value; }
    }

    public Vector2 shadowEffectDistance
    {
        get
        {
            return m_ShadowEffectDistance;
        }
        private set
        {
            m_ShadowEffectDistance = value;
        }
    }

    public float outlineDiagonalMultiplication
    {
        get
        {
            return m_OutlineDiagonalMultiplication;
        }
        private set
        {
            m_OutlineDiagonalMultiplication = value;
        }
    }

    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;

        int original = 0;
        int outline = verts.Count;


        // Drawn first, so the shadow lies beneath every outline copy.
        ApplyShadow(verts, shadowEffectColor, original, verts.Count, shadowEffectDistance.x, shadowEffectDistance.y);


        original = outline;
        outline = verts.Count;

        ApplyShadow(verts, effectColor, original, verts.Count,  effectDistance.x * outlineDiagonalMultiplication,  effectDistance.y * outlineDiagonalMultiplication);
        
        original = outline;
        outline = verts.Count;
        ApplyShadow(verts, effectColor, original, verts.Count,  effectDistance.x * outlineDiagonalMultiplication, -effectDistance.y * outlineDiagonalMultiplication);

        original = outline;
        outline = verts.Count;
        ApplyShadow(verts, effectColor, original, verts.Count, -effectDistance.x * outlineDiagonalMultiplication,  effectDistance.y * outlineDiagonalMultiplication);

        original = outline;
        outline = verts.Count;
        ApplyShadow(verts, effectColor, original, verts.Count, -effectDistance.x * outlineDiagonalMultiplication, -effectDistance.y * outlineDiagonalMultiplication);

        original = outline;
        outline = verts.Count;
        ApplyShadow(verts, effectColor, original, verts.Count, effectDistance.x, 0);

        original = outline;
        outline = verts.Count;
        ApplyShadow(verts, effectColor, original, verts.Count, -effectDistance.x, 0);


        original = outline;
        outline = verts.Count;
        ApplyShadow(verts, effectColor, original, verts.Count, 0, effectDistance.y);

        original = outline;
        // outline is not advanced here because no later call reads it.
        ApplyShadow(verts, effectColor, original, verts.Count, 0, -effectDistance.y);
    }
}
