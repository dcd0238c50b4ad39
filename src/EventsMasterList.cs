public class EventsMasterList : MasterList<EventsMasterList, EventsEntry>
{
    public EventsMasterList() : base("events") { }
}
