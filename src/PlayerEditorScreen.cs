/*
 * Callback type that reports a validation outcome as a bool and a string.
 */
using UnityEngine;

public delegate void ValidateRes(bool res, string str);
