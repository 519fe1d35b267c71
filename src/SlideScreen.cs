/*
 * Slide sequence data with a parent, slides, a finish event and the current index.
 */
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public struct SlideScreen
{
	public GameObject slidesParent;
	public GameObject[] slides;
	public UnityEvent OnSlidesFinished;
	public int currSlide;
}
