// Stand-in for the InternetReachabilityVerifier plugin: the status is what the host set with
// SetOnline (the host's part); nothing is sent over the network.
using UnityEngine;

public class InternetReachabilityVerifier : MonoBehaviour
{
	public enum Status
	{
		Offline,
		PendingVerification,
		Error,
		Mismatch,
		NetVerified,
	}

	static bool online = true;

	public static void SetOnline(bool value) { online = value; }

	public Status status { get { return online ? Status.NetVerified : Status.Offline; } }
}
