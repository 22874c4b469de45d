// Stand-in for the ad mediation SDK (none is reached): prints what it is asked.
using UnityEngine;

namespace Heyzap
{
	public class HeyzapAds
	{
		public static void ShowMediationTestSuite()
		{
			Debug.Log("Heyzap: mediation test suite shown");
		}
	}
}
