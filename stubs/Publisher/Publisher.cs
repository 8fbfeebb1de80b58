// Stand-ins for the publisher's SDK hooks: TalkingData's ad-event calls (logged), the CY receiver's banner switch, and the native "other app's music" check.
using UnityEngine;

public static class TalkingDataGA
{
	public static void DoCallAD(string adName) { Debug.Log("[talkingdata] DoCallAD(" + adName + ")"); }
	public static void DoCallAD_Jili() { Debug.Log("[talkingdata] DoCallAD_Jili()"); }
}

public static class CYReceiver
{
	// set by the publisher's native side when it wants its banner; there is none here
	public static bool b_useBanner = false;
}

public static class UtilityPlugin
{
	// no other app plays music on this device
	public static bool IsMusicPlaying() { return false; }
}
