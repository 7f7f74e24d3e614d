// Stand-in for AnBSoft's EZ GUI: sprites, texts, buttons, the scroll list and colour fades, with only what the game calls.
// Nothing is drawn; a tap that the host sends to a control reaches the game's delegates through OnInput.
using System.Collections.Generic;
using UnityEngine;

public struct POINTER_INFO {
	public enum INPUT_EVENT { NO_CHANGE, PRESS, DRAG, RELEASE, RELEASE_OFF, TAP }
	public INPUT_EVENT evt;
	public IUIObject targetObj;
	public Vector3 origPos, devicePos;
}
public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public interface IUIObject {
	object Data { get; set; }
}

public class UIManager : MonoBehaviour {
	public enum RAY_ACTIVE_STATE { Inactive, Momentary, Constant }
	static UIManager manager;
	public RAY_ACTIVE_STATE RayActive;
	public static UIManager instance { get { return manager ? manager : manager = new GameObject("UIManager").AddComponent<UIManager>(); } }
}

[RequireComponent(typeof(MeshRenderer))]
public class SpriteRoot : MonoBehaviour {
	public Color color = Color.white;
	protected bool m_hidden;
	public virtual void SetColor(Color c) { color = c; }
	public virtual void Hide(bool tf) {
		m_hidden = tf;
		if (renderer) renderer.enabled = !tf;
	}
	public bool IsHidden() { return m_hidden; }
}

public class SpriteBase : SpriteRoot {
	public delegate void AnimCompleteDelegate(SpriteBase sprite);
	AnimCompleteDelegate animCompleteDelegate;
	bool animating;
	public void SetAnimCompleteDelegate(AnimCompleteDelegate del) { animCompleteDelegate = del; }
	// The animation has no frames here: it ends on the next frame.
	public void PlayAnim(int index) { animating = true; }
	protected virtual void Update() {
		if (!animating) return;
		animating = false;
		if (animCompleteDelegate != null) animCompleteDelegate(this);
	}
}

public class PackedSprite : SpriteBase {}

public class UIButton : SpriteBase, IUIObject {
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke = "";
	public POINTER_INFO.INPUT_EVENT whenToInvoke = POINTER_INFO.INPUT_EVENT.TAP;
	public bool repeat;
	public CONTROL_STATE controlState;
	protected bool deleted, m_controlIsEnabled = true;
	EZInputDelegate inputDelegate;
	public object Data { get; set; }
	public bool controlIsEnabled { get { return m_controlIsEnabled; } set { m_controlIsEnabled = value; } }
	public void SetInputDelegate(EZInputDelegate del) { inputDelegate = del; }
	public void AddInputDelegate(EZInputDelegate del) { inputDelegate += del; }

	// A disabled or hidden control ignores input; otherwise the delegates hear it, and the chosen event invokes the method.
	public virtual void OnInput(ref POINTER_INFO ptr) {
		// Unlike EZ GUI's UIButton, this stub never moves controlState through its pressed and
		// normal states on input.
		if (deleted || !m_controlIsEnabled || IsHidden()) return;
		if (ptr.targetObj == null) ptr.targetObj = this;
		if (inputDelegate != null) inputDelegate(ref ptr);
		if (ptr.evt != whenToInvoke) return;
		if (scriptWithMethodToInvoke && methodToInvoke.Length > 0) scriptWithMethodToInvoke.SendMessage(methodToInvoke, this, SendMessageOptions.DontRequireReceiver);
	}
	protected virtual void OnDestroy() { deleted = true; }
}

public class UIButton3D : UIButton {}

public class UIScrollList : UIButton {
	float scrollPosition;
	/// <summary>
	/// This stub only stores the clamped value. EZ GUI's UIScrollList also moves its items to that
	/// position.
	/// </summary>
	public float ScrollPosition { get { return scrollPosition; } set { scrollPosition = Mathf.Clamp01(value); } }
}

[RequireComponent(typeof(MeshRenderer))]
public class SpriteText : MonoBehaviour {
	public string text = "";
	public Color color = Color.white;
	public float characterSize = 1;
	bool hidden;
	public string Text { get { return text; } set { text = value; } }
	public Color Color { get { return color; } set { color = value; } }
	public void SetCharacterSize(float size) { characterSize = size; }
	public int GetDisplayLineCount() { return text.Split('\n').Length; }
	public void Hide(bool tf) {
		hidden = tf;
		if (renderer) renderer.enabled = !tf;
	}
	public bool IsHidden() { return hidden; }
}

public class EZAnimation {
	public enum ANIM_MODE { By, To, FromTo }
	public delegate void CompletionDelegate(EZAnimation anim);
	public delegate float Interpolator(float time, float start, float delta, float duration);
	public static float sinusInOut(float time, float start, float delta, float duration) { return -delta / 2 * (Mathf.Cos(Mathf.PI * time / duration) - 1) + start; }
	public static float cubicOut(float time, float start, float delta, float duration) { time = time / duration - 1; return delta * (time * time * time + 1) + start; }
}

// Fades a sprite's colour on real time, so that a fade ends while the game is paused.
public class FadeSprite : EZAnimation {
	SpriteRoot sprite;
	Color begin, dest;
	Interpolator interp;
	float duration, startAt;
	CompletionDelegate startDel, endDel;
	bool started;

	public static FadeSprite Do(SpriteRoot sprt, ANIM_MODE mode, Color begin, Color dest, Interpolator interp, float dur, float delay, CompletionDelegate startDel, CompletionDelegate del) {
		if (mode != ANIM_MODE.FromTo) begin = sprt.color;
		if (mode == ANIM_MODE.By) dest = new Color(begin.r + dest.r, begin.g + dest.g, begin.b + dest.b, begin.a + dest.a);
		FadeSprite f = new FadeSprite { sprite = sprt, begin = begin, dest = dest, interp = interp, duration = dur, startAt = Time.realtimeSinceStartup + delay, startDel = startDel, endDel = del };
		EZAnimator.Add(f);
		return f;
	}

	internal bool Step() {
		float t = Time.realtimeSinceStartup - startAt;
		if (t < 0) return false;
		if (!started) {
			started = true;
			if (startDel != null) startDel(this);
		}
		if (!sprite) return true;
		if (t >= duration) {
			sprite.SetColor(dest);
			if (endDel != null) endDel(this);
			return true;
		}
		sprite.SetColor(new Color(interp(t, begin.r, dest.r - begin.r, duration), interp(t, begin.g, dest.g - begin.g, duration),
			interp(t, begin.b, dest.b - begin.b, duration), interp(t, begin.a, dest.a - begin.a, duration)));
		return false;
	}
}

// Runs the fades each frame; it belongs to the scene, so a level load ends what is running.
public class EZAnimator : MonoBehaviour {
	static EZAnimator animator;
	List<FadeSprite> running = new List<FadeSprite>();
	internal static void Add(FadeSprite f) {
		if (!animator) animator = new GameObject("EZAnimator").AddComponent<EZAnimator>();
		animator.running.Add(f);
	}
	void Update() {
		foreach (FadeSprite f in running.ToArray()) if (f.Step()) running.Remove(f);
	}
}
