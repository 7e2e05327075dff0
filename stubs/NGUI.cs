// Stand-in for the NGUI UI kit: callbacks, labels, buttons and tweeners. Nothing animates here:
// a forward play ends at once with its object shown, a reverse one with it hidden.
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
	public delegate void Callback();

	private readonly Callback callback;

	public EventDelegate(Callback callback)
	{
		this.callback = callback;
	}

	public static void Add(List<EventDelegate> list, Callback callback)
	{
		list.Add(new EventDelegate(callback));
	}

	public static void Execute(List<EventDelegate> list)
	{
		foreach (EventDelegate eventDelegate in list.ToArray())
		{
			eventDelegate.callback();
		}
	}
}

public class UILabel : MonoBehaviour
{
	public string text;
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	private void OnClick()
	{
		EventDelegate.Execute(onClick);
	}
}

public class UITweener : MonoBehaviour
{
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	public void PlayForward() => Play(true);
	public void PlayReverse() => Play(false);
	public void ResetToBeginning() => gameObject.SetActive(false);

	private void Play(bool forward)
	{
		gameObject.SetActive(forward);
		EventDelegate.Execute(onFinished);
	}
}
