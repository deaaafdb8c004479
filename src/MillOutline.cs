/*
 * Outlines UI graphics with eight copies of the vertices in effectColor, four diagonal and four
 * straight, each offset by effectDistance; ApplyShadow turns its range into the shifted copy and
 * appends the unshifted vertices, so the original graphic always ends up last and draws on top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Mill Outline")]
public class MillOutline : Shadow
{
    protected MillOutline()
    { }

    public override void ModifyVertices(List<UIVertex> verts)
    {
        if (!IsActive())
            return;
        
        int original = 0;
        int outline = verts.Count;

        ApplyShadow(verts, effectColor, original, verts.Count, effectDistance.x, effectDistance.y);

        // Each call must work on the block the previous call appended, which holds the unshifted
        // vertices; for a 4-vertex quad the ranges go 0 to 4, 4 to 8, 8 to 12, ending with 36
        // vertices, nine blocks.
        original = outline;
        outline = verts.Count;
        ApplyShadow(verts, effectColor, original, verts.Count, effectDistance.x, -effectDistance.y);

        original = outline;
        outline = verts.Count;
        ApplyShadow(verts, effectColor, original, verts.Count, -effectDistance.x, effectDistance.y);

        original = outline;
        outline = verts.Count;
        ApplyShadow(verts, effectColor, original, verts.Count, -effectDistance.x, -effectDistance.y);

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
        outline = verts.Count;
        ApplyShadow(verts, effectColor, original, verts.Count, 0, -effectDistance.y);
    }
}
