/// <summary>
/// Settings by name; each row's Value also reaches GameConstants.
/// </summary>
public class GameConstantsMasterList : MasterList<GameConstantsMasterList, GameConstantsEntry>
{
    public GameConstantsMasterList() : base("gameConstants") { }

    protected override void OnInit()
    {
        for (int i = 0; i < entries.Count; i++)
        {
            GameConstants.SetValue(entries[i].Id, entries[i].Value);
        }
    }
}
