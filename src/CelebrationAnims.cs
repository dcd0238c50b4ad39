/// <summary>
/// The celebration animations by animator variation: 0-4 teammates running to the scorer, 10-14
/// the scorer's (10 and 12 are slides that carry on moving), 20-25 static ones.
/// </summary>
public static class CelebrationAnims
{
    public static CelebrationAnimInfo GetAnimInfo(int idx)
    {
        CelebrationAnimInfo info = new CelebrationAnimInfo();
        info.idx = idx;
        info.runAnimation = idx < 20;
        info.loop = idx >= 20;
        if (idx == 10 || idx == 12)
        {
            info.celebrationWithMovement = true;
            info.celebrationWithMovementHasFriction = true;
            info.movCelebrationLen = 1.2f;
            info.movCelebrationSpeed = 8f;
        }
        return info;
    }
}
