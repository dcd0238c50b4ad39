/// <summary>
/// A LordUIScreen with a GUIName string and empty overrides of all three init hooks.
/// </summary>
public class SolleviaTopBarScreen : LordUIScreen
{
	public static string GUIName = "SOLLEVIA_TopBarScreen";

	protected override void InitCommon()
	{
	}

	protected override void InitGameMode()
	{
	}

	protected override void InitUIFlowMode()
	{
	}
}
