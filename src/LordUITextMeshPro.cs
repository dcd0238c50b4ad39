using TMPro;

/// <summary>
/// A text whose authored text is a template: SetTags fills its {0}, {1}... with the tags. A
/// template without tags shows the tags one after another.
/// </summary>
public class LordUITextMeshPro : TextMeshProUGUI
{
    string template;

    public void SetTags(params object[] tags)
    {
        if (template == null)
            template = text ?? string.Empty;
        if (template.Contains("{0"))
            text = string.Format(template, tags);
        else
            text = string.Join(" ", tags);
    }
}
