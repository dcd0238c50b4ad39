/*
 * Server date callback; DateTime is a value type, so never null.
 */
using System;

public delegate void GetServerDateRes(bool res, DateTime serverDate);
