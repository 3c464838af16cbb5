using UnityEngine;
using Xunit;

public class MathTests
{
	private static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
	{
		Assert.True((expected - actual).magnitude < tolerance, "expected " + expected.ToString("F4") + " got " + actual.ToString("F4"));
	}

	[Fact]
	public void RotationsFollowTheEngineAxesAndEulerOrder()
	{
		Near(Vector3.right, Quaternion.Euler(0f, 90f, 0f) * Vector3.forward);
		Near(Vector3.down, Quaternion.Euler(90f, 0f, 0f) * Vector3.forward);
		// z, then x, then y: x turns forward down, and y leaves down alone.
		Near(Vector3.down, Quaternion.Euler(90f, 90f, 0f) * Vector3.forward);
		Near(new Vector3(30f, 45f, 60f), Quaternion.Euler(30f, 45f, 60f).eulerAngles);
		Near(new Vector3(350f, 10f, 0f), Quaternion.Euler(-10f, 370f, 0f).eulerAngles);
		Vector3 dir = new Vector3(1f, 2f, -3f).normalized;
		Quaternion look = Quaternion.LookRotation(dir);
		Near(dir, look * Vector3.forward);
		Assert.True(Vector3.Dot(look * Vector3.up, Vector3.up) > 0f);
		Assert.Equal(90f, Quaternion.Angle(Quaternion.identity, Quaternion.AngleAxis(90f, Vector3.up)), 2);
		Matrix4x4 m = Matrix4x4.TRS(new Vector3(1f, 2f, 3f), look, Vector3.one * 2f);
		Near(new Vector3(1f, 2f, 3f) + dir * 2f, m.MultiplyPoint(Vector3.forward));
		Near(new Vector3(-4f, 5f, 6f), m.inverse.MultiplyPoint(m.MultiplyPoint(new Vector3(-4f, 5f, 6f))));
	}

	[Fact]
	public void CameraProjectsToTheScreenAndBack()
	{
		GameObject go = new GameObject("MathTests camera");
		Camera cam = go.AddComponent<Camera>();
		cam.targetTexture = new RenderTexture(800, 600, 0);
		go.transform.position = new Vector3(0f, 0f, -10f);
		Near(new Vector3(400f, 300f, 10f), cam.WorldToScreenPoint(Vector3.zero));
		// With a 90 degree vertical view, a point as far up as it is ahead lies on the top edge.
		cam.fieldOfView = 90f;
		Near(new Vector3(400f, 600f, 10f), cam.WorldToScreenPoint(new Vector3(0f, 10f, 0f)));
		go.transform.rotation = Quaternion.Euler(10f, 30f, 0f);
		Vector3 p = new Vector3(1f, 2f, 5f);
		Near(p, cam.ScreenToWorldPoint(cam.WorldToScreenPoint(p)));
		Vector3 viewport = cam.WorldToViewportPoint(p);
		Ray ray = cam.ViewportPointToRay(viewport);
		Near((p - ray.origin).normalized, ray.direction);
		cam.orthographic = true;
		cam.orthographicSize = 5f;
		go.transform.rotation = Quaternion.identity;
		cam.rect = new Rect(0.5f, 0f, 0.5f, 1f);
		// The right half of 800x600 is 400x600: aspect 2/3, so 5 up is the top edge and 5*2/3 right is the right edge.
		Near(new Vector3(800f, 600f, 10f), cam.WorldToScreenPoint(new Vector3(10f / 3f, 5f, 0f)));
		Near(new Vector3(10f / 3f, 5f, 0f), cam.ScreenToWorldPoint(new Vector3(800f, 600f, 10f)));
		Object.DestroyImmediate(go);
	}

	[Fact]
	public void RaysHitTheNearestColliderOnTheMaskedLayers()
	{
		const int front = 29;
		const int back = 30;
		Vector3 at = new Vector3(500f, 0f, 0f);
		GameObject camObject = new GameObject("MathTests ray camera");
		Camera cam = camObject.AddComponent<Camera>();
		cam.targetTexture = new RenderTexture(640, 480, 0);
		camObject.transform.position = at + new Vector3(0f, 0f, -10f);
		GameObject near = new GameObject("near");
		near.layer = front;
		near.transform.position = at;
		near.transform.rotation = Quaternion.Euler(0f, 45f, 0f);
		near.AddComponent<BoxCollider>();
		GameObject far = new GameObject("far");
		far.layer = back;
		far.transform.position = at + new Vector3(0f, 0f, 5f);
		SphereCollider sphere = far.AddComponent<SphereCollider>();
		sphere.radius = 2f;
		Ray ray = cam.ScreenPointToRay(new Vector3(320f, 240f, 0f));
		int both = (1 << front) | (1 << back);

		RaycastHit hit;
		Assert.True(Physics.Raycast(ray, out hit, Mathf.Infinity, both));
		Assert.Same(near.transform, hit.transform);
		// The box is turned 45 degrees, so the ray meets its edge half a diagonal before the centre.
		Assert.Equal(10f - Mathf.Sqrt(0.5f) - cam.nearClipPlane, hit.distance, 3);
		Assert.True(Physics.Raycast(ray, out hit, Mathf.Infinity, 1 << back));
		Assert.Same(far.transform, hit.transform);
		Near(at + new Vector3(0f, 0f, 3f), hit.point);
		Near(Vector3.back, hit.normal);
		Assert.False(Physics.Raycast(ray, out hit, 5f, 1 << back));
		RaycastHit[] all = Physics.RaycastAll(ray, Mathf.Infinity, both);
		Assert.Equal(2, all.Length);
		Assert.Same(near.transform, all[0].transform);
		near.GetComponent<Collider>().enabled = false;
		Assert.Single(Physics.RaycastAll(ray, Mathf.Infinity, both));
		// A line starting inside the sphere does not hit it.
		Assert.False(Physics.Linecast(at + new Vector3(0f, 0f, 4f), at + new Vector3(0f, 0f, 9f), out hit, both));
		Object.DestroyImmediate(camObject);
		Object.DestroyImmediate(near);
		Object.DestroyImmediate(far);
	}

	[Fact]
	public void CurvesInterpolateWithTheKeysTangentsAndHoldOutside()
	{
		AnimationCurve flat = new AnimationCurve();
		flat.AddKey(new Keyframe(1f, 1f));
		flat.AddKey(new Keyframe(0f, 0f));
		Assert.Equal(-1, flat.AddKey(new Keyframe(1f, 5f)));
		Assert.Equal(0.15625f, flat.Evaluate(0.25f), 4);
		Assert.Equal(0f, flat.Evaluate(-3f));
		Assert.Equal(1f, flat.Evaluate(3f));
		Assert.Equal(0.25f, AnimationCurve.Linear(0f, 0f, 2f, 2f).Evaluate(0.25f), 4);
		AnimationCurve steep = new AnimationCurve(new Keyframe(0f, 0f, 2f, 2f), new Keyframe(1f, 1f, 0f, 0f));
		// h10(0.5) = 0.125 times the out tangent 2, plus h01(0.5) = 0.5.
		Assert.Equal(0.75f, steep.Evaluate(0.5f), 4);
	}

	[Fact]
	public void CharacterControllerStopsOnTheFloor()
	{
		Vector3 at = new Vector3(-500f, 0f, 0f);
		GameObject floor = new GameObject("MathTests floor");
		floor.transform.position = at;
		floor.AddComponent<BoxCollider>().size = new Vector3(10f, 1f, 10f);
		GameObject body = new GameObject("MathTests body");
		body.transform.position = at + new Vector3(0f, 3f, 0f);
		CharacterController controller = body.AddComponent<CharacterController>();
		Assert.Equal(CollisionFlags.None, controller.Move(new Vector3(1f, -0.5f, 0f)));
		Near(at + new Vector3(1f, 2.5f, 0f), body.transform.position);
		Assert.Equal(CollisionFlags.Below, controller.Move(new Vector3(0f, -5f, 0f)));
		Near(at + new Vector3(1f, 1.5f, 0f), body.transform.position, 0.01f);
		Object.DestroyImmediate(floor);
		Object.DestroyImmediate(body);
	}
}
