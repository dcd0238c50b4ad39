/*
 * Callback with a success flag and a list of emblem definitions.
 */
using System.Collections.Generic;

public delegate void GetAllEmblemsRes(bool res, List<EmblemDataDefinition> emblemDataList);
