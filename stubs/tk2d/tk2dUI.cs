// Stand-in for the 2D Toolkit text mesh, camera, sprite animator, progress bar and UI button (tk2dUIItem).
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
}

public class tk2dCamera : MonoBehaviour { }

public class tk2dSpriteAnimator : MonoBehaviour
{
	/// Name of the clip playing, none after Stop.
	public string clipName;
	public void Play(string name) { clipName = name; }
	public void Stop() { clipName = null; }
}

public class tk2dUIProgressBar : MonoBehaviour
{
	public Transform clippedSpriteBar;
	float value;

	/// Progress 0..1; shows it by clipping the bar's tk2dClippedSprite to that width.
	public float Value
	{
		get => value;
		set
		{
			this.value = Mathf.Clamp01(value);
			var clipped = clippedSpriteBar != null ? clippedSpriteBar.GetComponent<tk2dClippedSprite>() : null;
			if (clipped != null) clipped.ClipRect = new Rect(0, 0, this.value, 1);
		}
	}
}

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";
	public bool isPressed { get; private set; }

	/// Whether a touch can reach it: its object is active in the hierarchy and has an enabled collider.
	public bool CanPress
	{
		get
		{
			if (!this || !gameObject.activeInHierarchy) return false;
			var c = gameObject.collider;
			return c != null && c.enabled;
		}
	}

	/// Host side: touch down. Sends the down message; false (and nothing sent) when it can't be touched.
	public bool Press()
	{
		if (!CanPress) return false;
		isPressed = true;
		Send(SendMessageOnDownMethodName);
		return true;
	}

	/// Host side: touch up after a successful Press. Sends the up message, then the click message, each only while it can still be touched.
	public void Release()
	{
		if (!isPressed) return;
		isPressed = false;
		if (CanPress) Send(SendMessageOnUpMethodName);
		if (CanPress) Send(SendMessageOnClickMethodName);
	}

	void Send(string method)
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(method)) sendMessageTarget.SendMessage(method, this);
	}
}
