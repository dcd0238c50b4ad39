/// <summary>
/// A change of progress of one mission or challenge, for the progress popup.
/// </summary>
public class NotificationData
{
    public NotificationType notificationType;
    public string missionId;
    public MissionType missionType;
    public int previousProgress;
    public int missionProgress;
    public int missionComplete;
    public string missionParam2;
    public int missionParam3;
}
