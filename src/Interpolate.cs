/// <summary>
/// Quintic easing from start to start + distance over duration, in whole units (LevelInfo moves
/// its panel by whole points).
/// </summary>
public class Interpolate {

	public static int EaseOutQuint(float start, float distance, float elapsedTime, float duration) {
		float t = Progress (elapsedTime, duration) - 1;
		return (int)(distance * (t * t * t * t * t + 1) + start);
	}

	public static int EaseInQuint(float start, float distance, float elapsedTime, float duration) {
		float t = Progress (elapsedTime, duration);
		return (int)(distance * t * t * t * t * t + start);
	}

	static float Progress(float elapsedTime, float duration) {
		return (elapsedTime > duration) ? 1.0f : elapsedTime / duration;
	}
}
