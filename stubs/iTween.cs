// Replacement for the iTween tween library: not iTween, a small tween written for the calls the game makes.
// Each tween is a component on its object that moves, turns, scales, fades or shakes it each frame of game time
// and ends on its target (linearly where no easetype is given); a new tween of the same kind on an object
// replaces the running one.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
	public enum EaseType { easeOutCubic, easeInOutCubic, easeOutCirc, easeInOutBack, easeInBounce, easeOutElastic }

	string kind;
	float time = 1, elapsed;
	EaseType? ease;
	Vector3 from, to;
	List<Component> faded;
	List<float> alphas;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		var t = Launch(target, "move", args);
		t.from = target.transform.position;
		t.to = new Vector3(Get(args, "x", t.from.x), Get(args, "y", t.from.y), t.from.z);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		var t = Launch(target, "rotate", args);
		t.from.z = target.transform.rotation.zAngle;
		t.to.z = Get(args, "z", t.from.z);
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		var t = Launch(target, "scale", args);
		t.from = target.transform.localScale;
		t.to = new Vector3(Get(args, "x", t.from.x), Get(args, "y", t.from.y), t.from.z);
	}

	// Fades the Text and SpriteRenderer colours of the object and its children.
	public static void FadeTo(GameObject target, Hashtable args)
	{
		var t = Launch(target, "fade", args);
		t.faded = target.Tree().SelectMany(o => o.components).Where(c => c is Text || c is SpriteRenderer).ToList();
		t.alphas = t.faded.Select(c => c is Text ? ((Text)c).color.a : ((SpriteRenderer)c).color.a).ToList();
		t.to.x = Get(args, "alpha", 0);
	}

	// Shakes the scale by up to x and y, less and less, and leaves it where it started.
	public static void ShakeScale(GameObject target, Hashtable args)
	{
		var t = Launch(target, "shake", args);
		t.from = target.transform.localScale;
		t.to = new Vector3(Get(args, "x", 0), Get(args, "y", 0), 0);
	}

	public static void Stop(GameObject target)
	{
		target.components.RemoveAll(c => c is iTween);
	}

	static iTween Launch(GameObject target, string kind, Hashtable args)
	{
		target.components.RemoveAll(c => c is iTween && ((iTween)c).kind == kind);
		var t = target.AddComponent<iTween>();
		t.kind = kind;
		t.time = Get(args, "time", 1);
		if (args.ContainsKey("easetype")) t.ease = (EaseType)args["easetype"];
		return t;
	}

	static float Get(Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey(key) ? System.Convert.ToSingle(args[key]) : otherwise;
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		float p = time <= 0 ? 1 : System.Math.Min(1f, elapsed / time), e = Ease(ease, p);
		var tr = transform;
		switch (kind) {
			case "move": tr.position = new Vector3(Lerp(from.x, to.x, e), Lerp(from.y, to.y, e), from.z); break;
			case "rotate": tr.rotation = Quaternion.Euler(0, 0, Lerp(from.z, to.z, e)); break;
			case "scale": tr.localScale = new Vector3(Lerp(from.x, to.x, e), Lerp(from.y, to.y, e), from.z); break;
			case "shake":
				float left = 1 - p;
				tr.localScale = new Vector3(from.x + to.x * left * Random.Range(-1f, 1f), from.y + to.y * left * Random.Range(-1f, 1f), from.z);
				break;
			case "fade":
				for (int i = 0; i < faded.Count; i++) {
					float a = Lerp(alphas[i], to.x, e);
					var text = faded[i] as Text;
					if (text != null) text.color = new Color(text.color.r, text.color.g, text.color.b, a);
					var sprite = faded[i] as SpriteRenderer;
					if (sprite != null) sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, a);
				}
				break;
		}
		if (p >= 1) gameObject.components.Remove(this);
	}

	static float Lerp(float a, float b, float e) { return e == 1 ? b : a + (b - a) * e; }

	static float Ease(EaseType? type, float p)
	{
		const float back = 1.70158f * 1.525f;
		switch (type) {
			case EaseType.easeOutCubic: return 1 - Cube(1 - p);
			case EaseType.easeInOutCubic: return p < 0.5f ? 4 * p * p * p : 1 - Cube(2 - 2 * p) / 2;
			case EaseType.easeOutCirc: return (float)System.Math.Sqrt(1 - (p - 1) * (p - 1));
			case EaseType.easeInOutBack:
				return p < 0.5f ? 2 * p * 2 * p * ((back + 1) * 2 * p - back) / 2 : ((2 * p - 2) * (2 * p - 2) * ((back + 1) * (2 * p - 2) + back) + 2) / 2;
			case EaseType.easeInBounce: return 1 - BounceOut(1 - p);
			case EaseType.easeOutElastic:
				return p <= 0 || p >= 1 ? p : (float)(System.Math.Pow(2, -10 * p) * System.Math.Sin((p * 10 - 0.75) * 2 * System.Math.PI / 3) + 1);
		}
		return p;
	}

	static float Cube(float x) { return x * x * x; }

	static float BounceOut(float x)
	{
		const float n = 7.5625f, d = 2.75f;
		if (x < 1 / d) return n * x * x;
		if (x < 2 / d) { x -= 1.5f / d; return n * x * x + 0.75f; }
		if (x < 2.5f / d) { x -= 2.25f / d; return n * x * x + 0.9375f; }
		x -= 2.625f / d;
		return n * x * x + 0.984375f;
	}
}
