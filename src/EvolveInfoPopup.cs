/// <summary>
/// Explains what evolving a player of each quality needs; the layout shown is the quality the
/// player evolves from.
/// </summary>
public class EvolveInfoPopup : LordUIMsgBox
{
    public LordUILayout evolveLayout;

    public void EvolveFromOneStar()
    {
        evolveLayout.LoadFromLayout("OneStar");
    }

    public void EvolveFromTwoStars()
    {
        evolveLayout.LoadFromLayout("TwoStars");
    }

    public void EvolveFromThreeStars()
    {
        evolveLayout.LoadFromLayout("ThreeStars");
    }

    public void EvolveFromFourStars()
    {
        evolveLayout.LoadFromLayout("FourStars");
    }
}
