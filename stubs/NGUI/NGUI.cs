// Stand-in for NGUI's widgets: UIPanel, UISprite, UILabel, UIButton, the tweeners and NGUITools. Nothing is drawn;
// the host prints active labels and sprites.
using UnityEngine;

public class UIPanel : MonoBehaviour { }

public class UIWidget : MonoBehaviour { }

public class UISprite : UIWidget { public string spriteName = string.Empty; }

public class UILabel : UIWidget { public string text = string.Empty; }

/// <summary>NGUI sends OnClick to a touched widget's object; the host's send command does the same.</summary>
public class UIButton : MonoBehaviour { }

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }
	public Style style = Style.Once;
	public float duration = 1f;
	protected float elapsed;

	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T tween = go.GetComponent<T>();
		if (tween == null) tween = go.AddComponent<T>();
		tween.duration = duration;
		tween.elapsed = 0f;
		tween.enabled = true;
		return tween;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration <= 0f ? 1f : elapsed / duration;
		if (style == Style.Loop) t -= Mathf.FloorToInt(t);
		else if (style == Style.PingPong) { t %= 2f; if (t > 1f) t = 2f - t; }
		else if (t >= 1f) { t = 1f; enabled = false; }
		Sample(t);
	}

	protected abstract void Sample(float factor);
}

/// <summary>Turns its object from one local rotation to another.</summary>
public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float factor) { transform.localRotation = Quaternion.Lerp(Quaternion.Euler(from), Quaternion.Euler(to), factor); }
}

public static class NGUITools
{
	/// <summary>A random whole number from min to max, both included.</summary>
	public static int RandomRange(int min, int max) { return min == max ? min : Random.Range(min, max + 1); }
}
