// Part of the Unity engine stand-in: UnityEngine.UI vertex effects (UIVertex, BaseVertexEffect, Shadow).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public struct UIVertex
	{
		public Vector3 position;
		public Color32 color;
	}

	public abstract class BaseVertexEffect : UIBehaviour
	{
		protected BaseVertexEffect()
		{
		}

		public abstract void ModifyVertices(List<UIVertex> verts);
	}

	public class Shadow : BaseVertexEffect
	{
		protected Shadow()
		{
		}

		public Color effectColor { get; set; } = new Color(0f, 0f, 0f, 0.5f);
		public Vector2 effectDistance { get; set; } = new Vector2(1f, -1f);

		// Appends a copy of verts[start..end) and moves the originals by (x, y) in the effect colour (times the
		// graphic's alpha), so the offset copies lie under the appended ones.
		protected void ApplyShadow(List<UIVertex> verts, Color32 color, int start, int end, float x, float y)
		{
			for (int i = start; i < end; i++)
			{
				UIVertex vt = verts[i];
				verts.Add(vt);

				vt.position = new Vector3(vt.position.x + x, vt.position.y + y, vt.position.z);
				Color32 newColor = color;
				newColor.a = (byte)(newColor.a * verts[i].color.a / 255);
				vt.color = newColor;
				verts[i] = vt;
			}
		}

		public override void ModifyVertices(List<UIVertex> verts)
		{
			if (!IsActive())
				return;
			ApplyShadow(verts, effectColor, 0, verts.Count, effectDistance.x, effectDistance.y);
		}
	}
}
