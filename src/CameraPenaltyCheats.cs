/*
 * Starts the assigned camera in the team one penalty view and, while cheats are on, lets the A and
 * S keys switch between the team one and team two penalty views.
 */
using UnityEngine;

public class CameraPenaltyCheats : MonoBehaviour
{
    public GameCamera gameCamera;

    private void Start()
    {
        gameCamera.cameraMode = GameCameraMode.PenaltyTeam1;
        gameCamera.SetToCurrent();
    }

    private void Update()
    {
        if (Cheats.IsCheatsOn())
        {
            // A is checked first, so it wins if both keys go down in the same frame.
            if (Input.GetKeyDown(KeyCode.A))
            {
                gameCamera.cameraMode = GameCameraMode.PenaltyTeam1;
                gameCamera.SetToCurrent();
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                gameCamera.cameraMode = GameCameraMode.PenaltyTeam2;
                gameCamera.SetToCurrent();
            }
        }
    }
}
