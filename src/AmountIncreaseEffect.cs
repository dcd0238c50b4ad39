/*
 * Counts an integer shown by the sibling LordUITextMeshPro from a start value to an end value over
 * a time that grows with their difference. StartEffect sets the range, Update steps it on unscaled
 * time, and each step goes through the virtual UpdateValue so subclasses can change how the number
 * is written.
 */
using UnityEngine;

[RequireComponent(typeof(LordUITextMeshPro))]
public class AmountIncreaseEffect : MonoBehaviour
{
    public float effectTimeMin;
    public float effectTimeMax = 0.6f;

    protected LordUITextMeshPro text;
    private float currentTime;
    private float currentEffectTime;
    private int fromValue;
    private int toValue;
    private bool counting;

    protected int currentValue;

    public bool Counting
    {
        get
        {
            return counting;
        }
    }

    public int CurrentValue
    {
        get
        {
            return currentValue;
        }
    }

    protected virtual void Awake()
    {
        text = GetComponent<LordUITextMeshPro>();
    }

    public void StartEffect(int fromValue, int toValue)
    {
        this.fromValue = fromValue;
        this.currentValue = fromValue;
        this.toValue = toValue;
        // InverseLerp clamps to 0..1, so a rise of 1 or less takes effectTimeMin and 12 or more
        // takes effectTimeMax. A rise of 6 gives 5/11, about 0.27 s with min 0 and max 0.6.
        float normalizedRange = Mathf.InverseLerp(1, 12, toValue - fromValue);
        currentEffectTime = Mathf.Lerp(effectTimeMin, effectTimeMax, normalizedRange);
        counting = true;
        currentTime = 0f;
    }

    void Update()
    {
        if (!counting)
            return;
        currentTime += Time.unscaledDeltaTime;
        // Lerp clamps its factor, so the shown value never passes toValue even when the time runs
        // over.
        UpdateValue((int)(Mathf.Lerp(fromValue, toValue, currentTime / currentEffectTime)));
        if (currentTime >= currentEffectTime)
        {
            counting = false;
            // The int cast truncates, so the exact target is written once the time is up.
            UpdateValue(toValue);
        }
    }

    public virtual void UpdateValue(int value)
    {
        currentValue = value;
        text.SetTags(currentValue);
    }
}
