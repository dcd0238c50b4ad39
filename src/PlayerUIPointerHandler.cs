using UnityEngine;
using UnityEngine.EventSystems;

// This class is used to activated particular collider to notify playerUIcamera to enable and disable rotation
public class PlayerUIPointerHandler : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerUpHandler, IPointerExitHandler {

		/// <summary>
		/// Fetched once at Start, so a camera singleton created later is not picked up.
		/// </summary>
		PlayerUICamera playerUICamera;

		void Start () {
			playerUICamera = MonoBehaviorSingleton<PlayerUICamera>.Instance;
		}

		/// <summary>
		/// Rotation is allowed while the pointer is over or pressed on this collider, and stops on
		/// release or exit.
		/// </summary>
		public void OnPointerDown(PointerEventData data)
		{
				playerUICamera.EnableRotation();
		}

		public void OnPointerEnter(PointerEventData data)
		{
				playerUICamera.EnableRotation();
		}

		public void OnPointerUp(PointerEventData data)
		{
				playerUICamera.DisableRotation();
		}

		public void OnPointerExit(PointerEventData data)
		{
				playerUICamera.DisableRotation();
		}
}
