// Part of the Unity engine stand-in: Transform hierarchy and RectTransform (plain local values; world values composed through the parents).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionValue = Vector3.zero;

		internal Transform()
		{
		}

		internal void TakeOver(Transform old)
		{
			parentValue = old.parentValue;
			if (parentValue != null)
				parentValue.children[parentValue.IndexOf(old)] = this;
			children.AddRange(old.children);
			foreach (Transform child in children)
				child.parentValue = this;
			old.children.Clear();
			old.parentValue = null;
			localPosition = old.localPosition;
			localRotation = old.localRotation;
			localScale = old.localScale;
		}

		int IndexOf(Transform child)
		{
			return children.FindIndex(c => ReferenceEquals(c, child));
		}

		// Hierarchy

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value, true); }
		}

		internal Transform root
		{
			get
			{
				Transform t = this;
				while (t.parentValue != null)
					t = t.parentValue;
				return t;
			}
		}

		public int childCount
		{
			get { return children.Count; }
		}

		public Transform GetChild(int index)
		{
			// An index out of range throws the list's ArgumentOutOfRangeException here, unlike
			// Unity, which throws its own out-of-bounds exception.
			return children[index];
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, parentValue))
				return;
			GameObject go = gameObject;
			bool wasActive = go.activeInHierarchy;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			if (parentValue != null)
				parentValue.children.RemoveAt(parentValue.IndexOf(this));
			parentValue = parent;
			if (parent != null)
				parent.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				localScale = parent == null ? worldScale : Divide(worldScale, parent.lossyScale);
			}
			if (!go.template && wasActive != go.activeInHierarchy)
				Engine.ActiveChanged(go, !wasActive);
		}

		internal void DetachFromParent()
		{
			if (parentValue != null)
				parentValue.children.RemoveAt(parentValue.IndexOf(this));
			parentValue = null;
		}

		// A direct child of that name.
		public Transform Find(string name)
		{
			// A name containing '/' is compared whole with each child's name, unlike Unity, where
			// Find follows such a path down through the hierarchy.
			foreach (Transform child in children)
			{
				if (child.name == name)
					return child;
			}
			return null;
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		void SetSiblingIndex(int index)
		{
			// A root transform keeps its place here, unlike Unity, which reorders it among the
			// scene's root objects.
			if (parentValue == null)
				return;
			List<Transform> siblings = parentValue.children;
			siblings.RemoveAt(parentValue.IndexOf(this));
			siblings.Insert(Math.Min(index, siblings.Count), this);
		}

		// Values

		public virtual Vector3 localPosition
		{
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Quaternion localRotation { get; set; } = Quaternion.identity;

		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotation : parentValue.rotation * localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		internal Vector3 lossyScale
		{
			get { return parentValue == null ? localScale : Multiply(parentValue.lossyScale, localScale); }
		}

		public Vector3 forward
		{
			get { return rotation * new Vector3(0f, 0f, 1f); }
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + rotation * Multiply(lossyScale, point);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			return Divide(Quaternion.Inverse(rotation) * (point - position), lossyScale);
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles);
		}

		internal void CopyValuesFrom(Transform source)
		{
			localPositionValue = source.localPositionValue;
			localRotation = source.localRotation;
			localScale = source.localScale;
		}

		static Vector3 Multiply(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}

	public sealed class RectTransform : Transform
	{
		float z;

		internal RectTransform()
		{
		}

		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 anchoredPosition { get; set; }

		public Vector2 offsetMin
		{
			get
			{
				return new Vector2(anchoredPosition.x - sizeDelta.x * pivot.x,
					anchoredPosition.y - sizeDelta.y * pivot.y);
			}
			set
			{
				Vector2 current = offsetMin;
				float dx = value.x - current.x;
				float dy = value.y - current.y;
				sizeDelta = new Vector2(sizeDelta.x - dx, sizeDelta.y - dy);
				anchoredPosition = new Vector2(anchoredPosition.x + dx * (1f - pivot.x),
					anchoredPosition.y + dy * (1f - pivot.y));
			}
		}

		public Vector2 offsetMax
		{
			get
			{
				return new Vector2(anchoredPosition.x + sizeDelta.x * (1f - pivot.x),
					anchoredPosition.y + sizeDelta.y * (1f - pivot.y));
			}
			set
			{
				Vector2 current = offsetMax;
				float dx = value.x - current.x;
				float dy = value.y - current.y;
				sizeDelta = new Vector2(sizeDelta.x + dx, sizeDelta.y + dy);
				anchoredPosition = new Vector2(anchoredPosition.x + dx * pivot.x,
					anchoredPosition.y + dy * pivot.y);
			}
		}

		// The rectangle in local space: its size grows with the parent's rectangle between the anchors.
		public Rect rect
		{
			get
			{
				Vector2 size = Size();
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}

		Vector2 Size()
		{
			RectTransform parentRect = parent as RectTransform;
			float width = sizeDelta.x;
			float height = sizeDelta.y;
			if (parentRect != null)
			{
				Rect p = parentRect.rect;
				width += (anchorMax.x - anchorMin.x) * p.width;
				height += (anchorMax.y - anchorMin.y) * p.height;
			}
			return new Vector2(width, height);
		}

		// The point in the parent's space that anchoredPosition is measured from.
		Vector2 AnchorReference()
		{
			RectTransform parentRect = parent as RectTransform;
			if (parentRect == null)
				return new Vector2(0f, 0f);
			Rect p = parentRect.rect;
			float ax = anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x;
			float ay = anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y;
			return new Vector2(p.x + ax * p.width, p.y + ay * p.height);
		}

		public override Vector3 localPosition
		{
			get
			{
				Vector2 reference = AnchorReference();
				return new Vector3(reference.x + anchoredPosition.x, reference.y + anchoredPosition.y, z);
			}
			set
			{
				Vector2 reference = AnchorReference();
				anchoredPosition = new Vector2(value.x - reference.x, value.y - reference.y);
				z = value.z;
			}
		}

		internal void CopyRectFrom(RectTransform source)
		{
			anchorMin = source.anchorMin;
			anchorMax = source.anchorMax;
			pivot = source.pivot;
			sizeDelta = source.sizeDelta;
			anchoredPosition = source.anchoredPosition;
			z = source.z;
		}
	}
}
