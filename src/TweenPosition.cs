/*
 * Slides the local position linearly from where it is to endPos (forward) or startPos (back) over
 * duration seconds, one step per frame. Each play takes a new id from playCount, so starting
 * another play stops any older one at its next frame.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class TweenPosition : MonoBehaviour
{
	public Vector3 startPos;
	public Vector3 endPos;
	public float duration = 0.3f;
	public bool hasPlayed;

	private int playCount;

	public IEnumerator Play(bool forward)
	{
		hasPlayed = forward;
		int playId = ++playCount;
		Vector3 from = transform.localPosition;
		Vector3 to = forward ? endPos : startPos;
		float time = 0;
		while (time < duration)
		{
			time += Time.deltaTime;
			if (!this || playId != playCount)
				yield break;
			transform.localPosition = Vector3.Lerp(from, to, Mathf.Clamp01(time / duration));
			yield return null;
		}
		if (this && playId == playCount)
			transform.localPosition = to;
	}
}
