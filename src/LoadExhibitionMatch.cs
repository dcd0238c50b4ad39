/*
 * Clears the tutorial final match setting before the exhibition button's transition runs.
 */
using UnityEngine;

public class LoadExhibitionMatch : MonoBehaviour 
{
    public LordUIButton exibitionButton;

    void Start ()
    {
        exibitionButton.BeforeTransitionCallback = SetExhibitionMatch;
    }

    void SetExhibitionMatch()
    {
        StartMatchInfo.SetTutorialFinalMatch(null);
    }
}
