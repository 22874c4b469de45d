// Stand-in for the leaderboard service (none is reached): prints what it is asked.
using UnityEngine;

public class PlayServices
{
	public static void ShowLeaderboard()
	{
		Debug.Log("PlayServices: leaderboard shown");
	}
}
