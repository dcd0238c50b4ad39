/// <summary>
/// One fall animation: its animator variation, how far and how fast the player is pushed, whether
/// it ends on the floor, and its lengths in seconds.
/// </summary>
public class FallDownAnimInfo
{
    public int varNum;
    public float fallDistance;
    public float fallDownForce;
    public bool goToFloor;
    public float fallDownAnimLen;
    public float standUpAnimLen;

    public FallDownAnimInfo(int varNum, float fallDistance, float fallDownForce, bool goToFloor, float fallDownAnimLen, float standUpAnimLen)
    {
        this.varNum = varNum;
        this.fallDistance = fallDistance;
        this.fallDownForce = fallDownForce;
        this.goToFloor = goToFloor;
        this.fallDownAnimLen = fallDownAnimLen;
        this.standUpAnimLen = standUpAnimLen;
    }
}
