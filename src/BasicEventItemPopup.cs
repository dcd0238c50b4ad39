/// <summary>
/// Popup with an event's title and description.
/// </summary>
public class BasicEventItemPopup : LordUIMsgBox
{
    public void ShowEventEntry(EventChallengeBase eventChallenge)
    {
        if (eventChallenge == null)
            return;
        string title;
        string subtitle;
        MonoBehaviorSingleton<EventChallengeManager>.Instance.GetEventChallengeTexts(eventChallenge.entry, out title, out subtitle);
        Setup(subtitle, title, null);
    }
}
