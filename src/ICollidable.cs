using UnityEngine;

/// <summary>
/// Collidable interface in charge enter events and exit events.
/// </summary>
public interface ICollidable
{
	/// <summary>
	/// Pair of callbacks for a collider entering and leaving.
	/// </summary>
	void OnEnter (Collider2D other);

	void OnExit (Collider2D other);
}
