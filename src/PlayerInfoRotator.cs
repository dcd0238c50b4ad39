/*
 * Lets the user turn this object about its vertical axis by dragging with the left mouse button.
 * This happens only after EnableRotation and while the editor screen is not active.
 */
using UnityEngine;

public class PlayerInfoRotator : MonoBehaviour
{
	float mouseStartX;
	float startRotYAngle;
	bool rotationEnabled;

	public void ResetRotation()
	{
		transform.localRotation = Quaternion.Euler(0, 180, 0);
	}

	void Update()
	{
		if (!rotationEnabled)
			return;

		if (MonoBehaviorSingleton<LordUIManager>.Instance.IsActive(EditorScreen.GUIName))
			return;

		if (Input.GetMouseButtonDown(0))
		{
			mouseStartX = Input.mousePosition.x;
			startRotYAngle = transform.localRotation.eulerAngles.y;
		}

		if (Input.GetMouseButton(0))
		{
			// Dragging left raises the angle: a drag starting at 180 and moving 40 pixels left
			// gives 220 degrees.
			float dif = mouseStartX - Input.mousePosition.x;
			this.transform.localRotation = Quaternion.Euler(0, startRotYAngle + dif, 0);
		}       
	}

	public void EnableRotation()
	{
		rotationEnabled = true;
	}

	public void DisableRotation()
	{
		rotationEnabled = false;
	}
}
