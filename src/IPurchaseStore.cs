/*
 * Store actions for buying lives, removing forced ads, infinite lives and watching videos.
 */
using UnityEngine;

public interface IPurchaseStore
{
	void SimpleBuyLifes(int lives);
	void RemoveForcedAds(int lives);

	void TemporaryInifnityLife();
	void InfinityLife();

	void WatchVideo();
}
