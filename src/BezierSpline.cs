using UnityEngine;

/// <summary>
/// A path of cubic Bezier curves joined end to end, in the object's local space: points holds the
/// first point and then three more for each curve. t runs from 0 to 1 over the whole path.
/// </summary>
public class BezierSpline : MonoBehaviour
{
	public Vector3[] points = { new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(3, 0, 0), new Vector3(4, 0, 0) };

	private int CurveCount
	{
		get { return (points.Length - 1) / 3; }
	}

	public Vector3 GetPoint(float t)
	{
		int i = Curve(ref t);
		return transform.TransformPoint(Point(points[i], points[i + 1], points[i + 2], points[i + 3], t));
	}

	// The rate of change of GetPoint at t, in world space.
	public Vector3 GetVelocity(float t)
	{
		int i = Curve(ref t);
		return transform.TransformPoint(Derivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
	}

	// The first point index of the curve that holds t, with t turned into that curve's own 0 to 1.
	private int Curve(ref float t)
	{
		if (t >= 1f)
		{
			t = 1f;
			return points.Length - 4;
		}
		t = Mathf.Clamp01(t) * CurveCount;
		int curve = (int)t;
		t -= curve;
		return curve * 3;
	}

	private static Vector3 Point(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float u = 1f - t;
		return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
	}

	private static Vector3 Derivative(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
	{
		float u = 1f - t;
		return 3f * u * u * (p1 - p0) + 6f * u * t * (p2 - p1) + 3f * t * t * (p3 - p2);
	}
}
