// Small working replacement of the iTween tweening library, written for this project: MoveTo and
// RotateTo carry an object's position / rotation to the target over the given seconds of game
// time, frame by frame, evenly; each angle turns the short way round.
using UnityEngine;

public class iTween : MonoBehaviour {
	bool rotate;
	Vector3 from, to;
	float time, elapsed;

	public static void MoveTo(GameObject target, Vector3 position, float time) {
		Add(target, false, target.transform.position, position, time);
	}

	public static void RotateTo(GameObject target, Vector3 eulerAngles, float time) {
		Add(target, true, target.transform.eulerAngles, eulerAngles, time);
	}

	static void Add(GameObject target, bool rotate, Vector3 from, Vector3 to, float time) {
		iTween tween = target.AddComponent<iTween>();
		tween.rotate = rotate;
		tween.from = from;
		tween.to = to;
		tween.time = time;
	}

	public void Update() {
		elapsed += Time.deltaTime;
		float t = Mathf.Clamp(elapsed / time, 0, 1);
		if (rotate)
			transform.eulerAngles = new Vector3(Turn(from.x, to.x, t), Turn(from.y, to.y, t), Turn(from.z, to.z, t));
		else
			transform.position = from + (to - from) * t;
		if (t >= 1) Destroy(this);
	}

	static float Turn(float from, float to, float t) {
		return from + (((to - from) % 360 + 540) % 360 - 180) * t;
	}
}
