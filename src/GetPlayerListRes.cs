/*
 * Callback with a success flag and a list of short player definitions.
 */
using System.Collections.Generic;

public delegate void GetPlayerListRes(bool res, List<PlayerDefShort> playerList);
