/*
 * Implementers receive the other Collider2D when a trigger event reaches them.
 */
using UnityEngine;

public interface ITriggerable
{
	void OnTrigger (Collider2D other);
}
