/*
 * Lets the player cycle the control scheme through swipes, virtual buttons and gamepad. It stores
 * the choice in user data and updates the button sprite and the on-screen virtual buttons to
 * match.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchInputType : MonoBehaviour
{
	public InputType inputType;
    public Image buttonImage;
    public Sprite hand;
    public Sprite buttons;
	public Sprite gamepad;

	void Start ()
	{
        // Starts from the saved preference so the icon and the virtual buttons match it from the
        // first frame.
        inputType = Singleton<UserDataManager>.Instance.UserData.preferredInputType;
		SetInputType(inputType);
	}

	/// <summary>
	/// Cycles Swipes → VirtualButtons → Gamepad → Swipes; any value other than the first two moves
	/// to Swipes.
	/// </summary>
	public void SwitchInput()
	{
		if (inputType == InputType.Swipes)
        {
			SetInputType(InputType.VirtualButtons);
		}
        else if (inputType == InputType.VirtualButtons)
        {
			SetInputType(InputType.Gamepad);
		}
        else
        {
			SetInputType(InputType.Swipes);
		}
	}

	void SetInputType(InputType it)
	{
		inputType = it;
        // The choice is written into user data on every change, including the first call from
        // Start.
        Singleton<UserDataManager>.Instance.UserData.preferredInputType = it;

		// Virtual buttons are enabled only for the VirtualButtons scheme; swipes and gamepad both
		// turn them off.
		if (inputType == InputType.Swipes)
        {
            buttonImage.sprite = hand;
			MonoBehaviorSingleton<VirtualButtons>.Instance.DisableButtons();
		}
        else if (inputType == InputType.VirtualButtons)
        {
            buttonImage.sprite = buttons;
			MonoBehaviorSingleton<VirtualButtons>.Instance.EnableButtons();
		}
        else
        {
			buttonImage.sprite = gamepad;
			MonoBehaviorSingleton<VirtualButtons>.Instance.DisableButtons();
		}
	}
}
