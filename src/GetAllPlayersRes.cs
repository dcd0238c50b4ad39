/*
 * Callback with a success flag and a list of player appearances.
 */
using System.Collections.Generic;

public delegate void GetAllPlayersRes(bool res, List<PlayerAppearance> playerDataList);
