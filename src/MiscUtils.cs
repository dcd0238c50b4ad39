/*
 * AutoRotator spins its object about the local Z axis, and ColorPaletteManager loads an indexed
 * color palette from a JSON resource and converts between indexes and colors.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System;

public class AutoRotator : MonoBehaviour
{
    public float speed = 500.0f;

    private float accumAngle = 0.0f;
	void Update () 
    {
        // speed is in degrees per second, so the default 500 turns the object 500 degrees each
        // second while the stored angle keeps growing in magnitude.
        accumAngle -= Time.deltaTime * speed;
        transform.localRotation = Quaternion.Euler(0.0f, 0.0f, accumAngle);
	}
}

public class ColorPaletteManager : MonoBehaviorSingleton<ColorPaletteManager>
{
    private const string COLORS_JSON_PATH = "Emblems/Config/colors";

    private Color[] patternColors;

    public Color[] PatternColors { get { return patternColors; } }

    private System.Collections.Hashtable colorsHashTable;

    protected override void Initialize()
    {
        TextAsset config = Resources.Load<TextAsset>(COLORS_JSON_PATH);
        colorsHashTable = (System.Collections.Hashtable)MiniJSONParser.jsonDecode(config.text);

        if (colorsHashTable == null)
        {
            FrameLord.LogError("Emblems/Config/colors does not exists or can't be decoded as a json");
        }

        patternColors = new Color[colorsHashTable.Count];

        // Entries are read by key "color0" up to "color" plus the count minus one, each a hex
        // string that gets "#" prefixed before parsing.
        for (int i = 0; i < colorsHashTable.Count; i++)
        {
            Color tmpColor = new Color();
            string tmpString = MiniJSONUtils.GetString(colorsHashTable, "color"+i, "");
            ColorUtility.TryParseHtmlString("#"+tmpString, out tmpColor);
            patternColors[i] = tmpColor;
        }
    }

    public Color GetColorFromIdx(int colorIdx)
    {
        return patternColors[colorIdx];
    }

    public int GetIndexFromColor(Color color)
    {
        for (int i = 0; i < patternColors.Length; i++)
        {
            if(patternColors[i] == color)
            {
                return i;
            }

        }
        // No match returns 0, the same result as a match at index 0.
        return 0;
    }

    public Color GetColorRandom()
    {
        return patternColors[UnityEngine.Random.Range(0, patternColors.Length)];
    }
}
