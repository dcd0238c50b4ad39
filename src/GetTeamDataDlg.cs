/// <summary>
/// Callback with a success flag and the requested team's data.
/// </summary>
public delegate void GetTeamDataDlg(bool res, TeamData teamData);
