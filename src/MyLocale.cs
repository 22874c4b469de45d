/*
 * Supplies fixed English strings through read-only properties, reached by other scripts through
 * instance, which is set in Awake.
 */
using UnityEngine;

/// <summary>
/// The game's texts, in English.
/// </summary>
public class MyLocale : MonoBehaviour {

	public static MyLocale instance = null;

	void Awake() {
		instance = this;
	}

	public string Settings { get { return "Settings"; } }
	public string Tutorial { get { return "Tutorial"; } }
	public string Tutorial_01 { get { return "Hold the right side to turn the level right"; } }
	public string Tutorial_02 { get { return "Hold the left side to turn the level left"; } }
	/// <summary>
	/// GameManager shows this tip in the first tutorial popup and in the tutorial's lost popup.
	/// </summary>
	public string TipBrickOrder { get { return "Tip: turn the level so the ball reaches every brick"; } }
	public string NoThanks { get { return "No, thanks"; } }
	public string OutOfMoves { get { return "Out of moves"; } }
	public string BallLost { get { return "Ball lost"; } }
	public string BallDestroyed { get { return "Ball destroyed"; } }
	public string Congratulations { get { return "Congratulations!"; } }
	/// <summary>
	/// GameManager uses this text both in the tutorial's opening popup and in the revive offer.
	/// </summary>
	public string BreakAllTheBricks { get { return "Break all the bricks"; } }
	/// <summary>
	/// Shown in both won popups, the tutorial one and the level one.
	/// </summary>
	public string AllBricksDestroyed { get { return "All bricks destroyed"; } }
	public string CollectFreeLives { get { return "Collect free lives"; } }
	public string Play { get { return "Play"; } }
	public string Continue { get { return "Continue"; } }
	/// <summary>
	/// The retry label of the tutorial's lost popup.
	/// </summary>
	public string TryAgain { get { return "Try again"; } }
	public string Succes { get { return "Success"; } }
	public string AdsRemoved { get { return "Ads removed"; } }
	public string TransactionFailed { get { return "Transaction failed"; } }
	public string TryAgainLater { get { return "Please try again later"; } }
}
