// Part of the Unity engine stand-in: Transform hierarchy and RectTransform (plain local values; world values composed through the parents).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPositionValue = Vector3.zero;
		Quaternion localRotationValue = Quaternion.identity;
		Vector3 localScaleValue = Vector3.one;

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
			Vector3 oldPosition = old.localPosition;
			localPosition = oldPosition;
			localRotationValue = old.localRotationValue;
			localScaleValue = old.localScaleValue;
		}

		int IndexOf(Transform child)
		{
			for (int i = 0; i < children.Count; i++)
			{
				if (ReferenceEquals(children[i], child))
					return i;
			}
			return -1;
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
			return children[index];
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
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

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			if (parentValue != null)
				SetSiblingIndex(parentValue.children.Count - 1);
		}

		void SetSiblingIndex(int index)
		{
			if (parentValue == null)
				return;
			List<Transform> siblings = parentValue.children;
			siblings.RemoveAt(parentValue.IndexOf(this));
			siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}

		// Values

		public virtual Vector3 localPosition
		{
			get { return localPositionValue; }
			set { localPositionValue = value; }
		}

		public Quaternion localRotation
		{
			get { return localRotationValue; }
			set { localRotationValue = value; }
		}

		public Vector3 localScale
		{
			get { return localScaleValue; }
			set { localScaleValue = value; }
		}

		public Vector3 localEulerAngles
		{
			get { return localRotationValue.eulerAngles; }
			set { localRotationValue = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return parentValue == null ? localPosition : parentValue.TransformPoint(localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? localRotationValue : parentValue.rotation * localRotationValue; }
			set { localRotationValue = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		internal Vector3 lossyScale
		{
			get { return parentValue == null ? localScaleValue : Multiply(parentValue.lossyScale, localScaleValue); }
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
			localRotationValue = localRotationValue * Quaternion.Euler(eulerAngles);
		}

		internal void CopyValuesFrom(Transform source)
		{
			localPositionValue = source.localPositionValue;
			localRotationValue = source.localRotationValue;
			localScaleValue = source.localScaleValue;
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
		Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
		Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
		Vector2 pivotValue = new Vector2(0.5f, 0.5f);
		Vector2 sizeDeltaValue = new Vector2(100f, 100f);
		Vector2 anchoredPositionValue = new Vector2(0f, 0f);
		float z;

		internal RectTransform()
		{
		}

		public Vector2 anchorMin
		{
			get { return anchorMinValue; }
			set { anchorMinValue = value; }
		}

		public Vector2 anchorMax
		{
			get { return anchorMaxValue; }
			set { anchorMaxValue = value; }
		}

		public Vector2 pivot
		{
			get { return pivotValue; }
			set { pivotValue = value; }
		}

		public Vector2 sizeDelta
		{
			get { return sizeDeltaValue; }
			set { sizeDeltaValue = value; }
		}

		public Vector2 anchoredPosition
		{
			get { return anchoredPositionValue; }
			set { anchoredPositionValue = value; }
		}

		public Vector2 offsetMin
		{
			get
			{
				return new Vector2(anchoredPositionValue.x - sizeDeltaValue.x * pivotValue.x,
					anchoredPositionValue.y - sizeDeltaValue.y * pivotValue.y);
			}
			set
			{
				Vector2 current = offsetMin;
				float dx = value.x - current.x;
				float dy = value.y - current.y;
				sizeDeltaValue = new Vector2(sizeDeltaValue.x - dx, sizeDeltaValue.y - dy);
				anchoredPositionValue = new Vector2(anchoredPositionValue.x + dx * (1f - pivotValue.x),
					anchoredPositionValue.y + dy * (1f - pivotValue.y));
			}
		}

		public Vector2 offsetMax
		{
			get
			{
				return new Vector2(anchoredPositionValue.x + sizeDeltaValue.x * (1f - pivotValue.x),
					anchoredPositionValue.y + sizeDeltaValue.y * (1f - pivotValue.y));
			}
			set
			{
				Vector2 current = offsetMax;
				float dx = value.x - current.x;
				float dy = value.y - current.y;
				sizeDeltaValue = new Vector2(sizeDeltaValue.x + dx, sizeDeltaValue.y + dy);
				anchoredPositionValue = new Vector2(anchoredPositionValue.x + dx * pivotValue.x,
					anchoredPositionValue.y + dy * pivotValue.y);
			}
		}

		// The rectangle in local space: its size grows with the parent's rectangle between the anchors.
		public Rect rect
		{
			get
			{
				Vector2 size = Size();
				return new Rect(-pivotValue.x * size.x, -pivotValue.y * size.y, size.x, size.y);
			}
		}

		Vector2 Size()
		{
			RectTransform parentRect = parent as RectTransform;
			float width = sizeDeltaValue.x;
			float height = sizeDeltaValue.y;
			if (parentRect != null)
			{
				Rect p = parentRect.rect;
				width += (anchorMaxValue.x - anchorMinValue.x) * p.width;
				height += (anchorMaxValue.y - anchorMinValue.y) * p.height;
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
			float ax = anchorMinValue.x + (anchorMaxValue.x - anchorMinValue.x) * pivotValue.x;
			float ay = anchorMinValue.y + (anchorMaxValue.y - anchorMinValue.y) * pivotValue.y;
			return new Vector2(p.x + ax * p.width, p.y + ay * p.height);
		}

		public override Vector3 localPosition
		{
			get
			{
				Vector2 reference = AnchorReference();
				return new Vector3(reference.x + anchoredPositionValue.x, reference.y + anchoredPositionValue.y, z);
			}
			set
			{
				Vector2 reference = AnchorReference();
				anchoredPositionValue = new Vector2(value.x - reference.x, value.y - reference.y);
				z = value.z;
			}
		}

		internal void CopyRectFrom(RectTransform source)
		{
			anchorMinValue = source.anchorMinValue;
			anchorMaxValue = source.anchorMaxValue;
			pivotValue = source.pivotValue;
			sizeDeltaValue = source.sizeDeltaValue;
			anchoredPositionValue = source.anchoredPositionValue;
			z = source.z;
		}
	}
}
