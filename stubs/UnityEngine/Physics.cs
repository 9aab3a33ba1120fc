// Stand-in for Unity's engine: colliders, rigidbodies and the overlap query.
using System.Linq;

namespace UnityEngine
{
	public enum QueryTriggerInteraction
	{
		UseGlobal,
		Ignore,
		Collide
	}

	/// <summary>
	/// A plain component: the overlap query takes its object's position.
	/// </summary>
	public class Collider : Component
	{
	}

	/// <summary>
	/// Each frame's Rigidbody step moves the transform by velocity × deltaTime, then zeroes the
	/// velocity.
	/// </summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public static class Physics
	{
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask, QueryTriggerInteraction queryTriggerInteraction)
			=> Object.FindObjectsOfType<Collider>()
				.Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && (c.transform.position - position).magnitude <= radius)
				.ToArray();
	}
}
