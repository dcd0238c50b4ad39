/// <summary>
/// Dialogs catalog loaded under "dialogs", with only the base class's lookups.
/// </summary>
public class DialogsMasterList : MasterList<DialogsMasterList, DialogsEntry>
{
    public DialogsMasterList() : base("dialogs") { }
}
