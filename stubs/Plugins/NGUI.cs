// Stand-in for NGUI (the UI library the game's interface is built with): only the widgets,
// panels, root, slider, springs and tweens the scripts use. Nothing is drawn; the values are kept.
// Clicks reach the scripts as the OnClick message, which the host sends.
using System.Collections.Generic;
using UnityEngine;

// Base of everything NGUI draws.
public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;

	// NGUI rebuilds the widget's geometry on the next draw; nothing is drawn here.
	public void MarkAsChanged()
	{
	}
}

public class UILabel : UIWidget
{
	public string text = "";
	public UIFont font = UIFont.plain;
	public UIFont.SymbolStyle symbolStyle = UIFont.SymbolStyle.None;
}

// A plain font, not a component here: every glyph is as wide as half a line.
public class UIFont
{
	public enum SymbolStyle { None, Uncolored, Colored }

	public static readonly UIFont plain = new UIFont();

	const float glyphWidth = 0.5f;

	// Size of the printed text in lines (NGUI 2 units: the label's scale is the line height):
	// the longest line's characters times the glyph width, by the number of lines.
	public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
	{
		if (string.IsNullOrEmpty(text)) return new Vector2(0f, 0f);
		string[] lines = text.Split('\n');
		int longest = 0;
		foreach (string line in lines)
		{
			if (line.Length > longest) longest = line.Length;
		}
		return new Vector2(longest * glyphWidth, lines.Length);
	}
}

public class UISprite : UIWidget
{
	public string spriteName;
	public UIAtlas atlas;

	// The atlas's sprite of that name; null when there is none.
	public UIAtlas.Sprite sprite
	{
		get { return atlas != null ? atlas.GetSprite(spriteName) : null; }
	}
}

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
		public Rect outer;
		public Rect inner;
	}

	public List<Sprite> spriteList = new List<Sprite>();

	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		foreach (Sprite s in spriteList)
		{
			if (s.name == name) return s;
		}
		return null;
	}
}

public class UIPanel : MonoBehaviour
{
	// The enabled widgets this panel draws: on its object and active objects under it, down to
	// objects that have a panel of their own.
	public List<UIWidget> widgets
	{
		get
		{
			List<UIWidget> list = new List<UIWidget>();
			Collect(transform, list);
			return list;
		}
	}

	static void Collect(Transform t, List<UIWidget> list)
	{
		UIWidget w = t.GetComponent<UIWidget>();
		if (w != null && w.enabled) list.Add(w);
		foreach (Transform child in t)
		{
			if (!child.gameObject.activeSelf) continue;
			if (child.GetComponent<UIPanel>() != null) continue;
			Collect(child, list);
		}
	}
}

// The UI's root, scaled to a fixed virtual height.
public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;

	public int activeHeight
	{
		get { return manualHeight; }
	}
}

public class UISlider : MonoBehaviour
{
	public float rawValue = 1f;

	public float sliderValue
	{
		get { return rawValue; }
		set { rawValue = value < 0f ? 0f : (value > 1f ? 1f : value); }
	}
}

// Moves its object's local position toward target each frame while enabled; once there it
// calls onFinished (if set) and disables itself.
public class SpringPosition : MonoBehaviour
{
	public delegate void OnFinished(SpringPosition spring);

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	float threshold;

	void OnEnable()
	{
		threshold = 0f;
	}

	void Update()
	{
		Vector3 pos = transform.localPosition;
		if (threshold == 0f) threshold = (target - pos).magnitude * 0.001f;

		// NGUI's spring: one small step toward the target per millisecond.
		float delta = Time.deltaTime > 1f ? 1f : Time.deltaTime;
		int ms = (int)System.Math.Round(delta * 1000f);
		float step = 0.001f * strength;
		for (int i = 0; i < ms; i++) pos = pos + (target - pos) * step;
		transform.localPosition = pos;

		if ((target - pos).magnitude <= threshold)
		{
			transform.localPosition = target;
			if (onFinished != null) onFinished(this);
			enabled = false;
		}
	}
}

// Springs a scroll panel into place. The scripts only hold a reference to it.
public class SpringPanel : MonoBehaviour
{
}

// Tweens the alpha of the widget on its object from `from` to `to` over `duration` seconds
// while enabled: once (then disables itself), looping, or back and forth.
public class TweenAlpha : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public float from = 1f;
	public float to = 1f;
	public float duration = 1f;
	public Style style = Style.Once;

	float factor;
	float direction = 1f;

	void Update()
	{
		factor += (duration > 0f ? Time.deltaTime / duration : 1f) * direction;
		bool finished = false;
		if (style == Style.Loop)
		{
			if (factor > 1f) factor -= (float)System.Math.Floor(factor);
		}
		else if (style == Style.PingPong)
		{
			if (factor > 1f) { factor = 2f - factor; direction = -1f; }
			else if (factor < 0f) { factor = -factor; direction = 1f; }
		}
		else if (factor >= 1f)
		{
			factor = 1f;
			finished = true;
		}

		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null) widget.alpha = from + (to - from) * factor;
		if (finished) enabled = false;
	}
}
