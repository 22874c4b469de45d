/// <summary>
/// Crumbles on the first hit and breaks on the second.
/// </summary>
public class BrickStrongBreakable : Brick {

	public static event BrickHandler onBrickCrumble;

	bool crumbled;

	protected override void Hit() {
		if (crumbled) {
			Break ();
			return;
		}

		crumbled = true;
		if (onBrickCrumble != null)
			onBrickCrumble (true, this);
	}
}
