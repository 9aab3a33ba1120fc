// Stand-in for Unity's engine: Transform and RectTransform.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		[SerializeField] Vector3 _localPosition = Vector3.zero;
		[SerializeField] Quaternion _localRotation = Quaternion.identity;
		[SerializeField] Vector3 _localScale = Vector3.one;
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		/// <summary>
		/// Read-only in this stub; Unity's parent can also be assigned.
		/// </summary>
		public Transform parent => _parent;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		public Vector3 localPosition { get => _localPosition; set => _localPosition = value; }
		public Quaternion localRotation { get => _localRotation; set => _localRotation = value; }
		public Vector3 localScale { get => _localScale; set => _localScale = value; }

		internal virtual Vector3 Origin => _localPosition;

		public Vector3 position
		{
			get => _parent == null ? Origin : _parent.TransformPoint(Origin);
			set => _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
		}

		public Quaternion rotation
		{
			get => _parent == null ? _localRotation : _parent.rotation * _localRotation;
			set => _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 local = Origin + _localRotation * Vector3.Scale(_localScale, point);
			return _parent == null ? local : _parent.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			if (_parent != null)
				point = _parent.InverseTransformPoint(point);
			Vector3 local = Quaternion.Inverse(_localRotation) * (point - Origin);
			return new Vector3(local.x / _localScale.x, local.y / _localScale.y, local.z / _localScale.z);
		}

		public void SetParent(Transform parent) => SetParent(parent, true);

		/// <summary>
		/// With worldPositionStays, only world position and rotation are kept here; Unity also
		/// adjusts local scale so world scale stays.
		/// </summary>
		public void SetParent(Transform parent, bool worldPositionStays)
		{
			bool wasActive = gameObject.activeInHierarchy;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			_parent?.children.Remove(this);
			_parent = parent;
			_parent?.children.Add(this);
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
			}
			gameObject.ActiveChanged(wasActive);
		}
	}

	/// <summary>
	/// Offsets are derived from the anchored position, size delta and pivot; the rect's size comes
	/// from the parent RectTransform's rect, or zero at the top. The pivot sits at the anchored
	/// position from the anchors' reference point in the parent's rect.
	/// </summary>
	public class RectTransform : Transform
	{
		public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition;
		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Vector2 offsetMin
		{
			get => anchoredPosition - Vector2.Scale(sizeDelta, pivot);
			set
			{
				Vector2 change = value - offsetMin;
				sizeDelta -= change;
				anchoredPosition += Vector2.Scale(change, Vector2.one - pivot);
			}
		}

		public Vector2 offsetMax
		{
			get => anchoredPosition + Vector2.Scale(sizeDelta, Vector2.one - pivot);
			set
			{
				Vector2 change = value - offsetMax;
				sizeDelta += change;
				anchoredPosition += Vector2.Scale(change, pivot);
			}
		}

		Rect ParentRect => parent is RectTransform rt ? rt.rect : new Rect(0, 0, 0, 0);

		public Rect rect
		{
			get
			{
				Vector2 size = Vector2.Scale(ParentRect.size, anchorMax - anchorMin) + sizeDelta;
				return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
			}
		}

		internal override Vector3 Origin
		{
			get
			{
				Rect parentRect = ParentRect;
				Vector2 anchor = anchorMin + Vector2.Scale(anchorMax - anchorMin, pivot);
				Vector2 origin = parentRect.position + Vector2.Scale(parentRect.size, anchor) + anchoredPosition;
				return new Vector3(origin.x, origin.y, localPosition.z);
			}
		}

		/// <summary>
		/// Fills bottom-left, top-left, top-right, bottom-right.
		/// </summary>
		public void GetWorldCorners(Vector3[] corners)
		{
			// An array that is null or shorter than four throws here, while Unity logs an error
			// and returns without filling it.
			Rect own = rect;
			corners[0] = TransformPoint(own.position);
			corners[1] = TransformPoint(new Vector2(own.x, own.yMax));
			corners[2] = TransformPoint(new Vector2(own.xMax, own.yMax));
			corners[3] = TransformPoint(new Vector2(own.xMax, own.y));
		}
	}
}
