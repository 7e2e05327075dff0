// Stand-in for the analytics service: logs each event.
using UnityEngine;

public class IvyCloud
{
	private static IvyCloud _instance;
	public static IvyCloud Instance => _instance ??= new IvyCloud();

	public void Statistics(string category, string label, string eventName) => Debug.Log("IvyCloud.Statistics " + eventName);
}
