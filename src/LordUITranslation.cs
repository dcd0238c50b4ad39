/// <summary>
/// One translated text entry, read from XML attributes, with a scale that defaults to 1.
/// </summary>
[System.Serializable]
public class LordUITranslation
{
    [System.Xml.Serialization.XmlAttribute("id")]
    public string Id;
    [System.Xml.Serialization.XmlAttribute("text")]
    public string Text;
    [System.Xml.Serialization.XmlAttribute("scale")]
    public float Scale = 1;
}
