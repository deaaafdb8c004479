/*
 * Plays the spider animation endlessly: it waits a random 1 to 3 seconds, plays the animation,
 * waits out the clip's length, then stops it.
 */
using UnityEngine;
using System.Collections;

public class SpiderHandler : MonoBehaviour {
	public Animation spiderAnimation;

	// Use this for initialization
	void Start () {
		StartCoroutine(AnimateSpider());
	}

	IEnumerator AnimateSpider () {
		bool animate = true;

		while (animate) {
			yield return new WaitForSeconds(Random.Range(1f,3f));
			spiderAnimation.Play();
			yield return new WaitForSeconds(spiderAnimation.clip.length);
			spiderAnimation.Stop();
		}
	}
}
