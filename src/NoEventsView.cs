/*
 * Switches a panel between a no-events layout and an upcoming-event layout that shows the event's
 * localized title and a countdown to its start.
 */
using UnityEngine;

public class NoEventsView : MonoBehaviour {
	public LordUILayout layout;

	public LordUITextMeshPro txtDescription;
	public LordUITextMeshPro txtTimer;

	void Start() {
	}

	void Update() {
	}

	public void ShowNoEvents() {
		layout.LoadFromLayout("NoEventAvailable");
		txtDescription.text = LordUILocalization.Instance.GetText("Events", "NoEvents", "BAD TEXT");
	}

	public void ShowSoonEvents(EventsEntry eventEntry) {
		layout.LoadFromLayout("NoEventsYet");

		string eventTitle = LordUILocalization.Instance.GetText("Events", eventEntry.Id + "MainTierTitle", "Event Title");
		txtDescription.text = string.Format(LordUILocalization.Instance.GetText("Events", "SoonEvents", "BAD TEXT"), eventTitle);

		// Takes the absolute difference, so a start 90 seconds ahead or 90 seconds behind both
		// give 90.
		int secondsToOpen = (int)Mathf.Abs((float)(DateTimeManager.Instance.GetLocalDateTime() - eventEntry.startDateTime).TotalSeconds);
		txtTimer.text = DateUtil.FormatTimeHMSCountdown(secondsToOpen);
	}
}
