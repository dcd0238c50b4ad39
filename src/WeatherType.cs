/*
 * Weather options, with Random as the 0 default.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Serialization;

public enum WeatherType
{
    Random,
    Sunny,
    Clouds,
    Rain,
    Snow,
    FireEmber
}
