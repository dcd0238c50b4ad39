/*
 * Maps a team side and one of six field slots to a position on the XZ plane. Team2 positions are
 * mirrored through the origin, and attacking adds attackOfs, which is also mirrored for Team2.
 */
using UnityEngine;

public static class PlayerPositionHelper
{
	private const float XL = 5f;
	private const float XM = 0.0f;
	private const float ZD = 2.0f;
	private const float ZF = 7.0f;
	private static readonly Vector3 attackOfs = new Vector3(5f,0,0);
	//
	//	Position definition
	//
	private static readonly Vector3 Pos_LD = new Vector3 (XL, 0.0f, ZD);
	private static readonly Vector3 Pos_MD = new Vector3 (XM, 0.0f, ZD);
	private static readonly Vector3 Pos_RD = new Vector3 (-XL, 0.0f, ZD);
	private static readonly Vector3 Pos_LF = new Vector3 (XL, 0.0f, ZF);
	private static readonly Vector3 Pos_MF = new Vector3 (XM, 0.0f, ZF);
	private static readonly Vector3 Pos_RF = new Vector3 (-XL, 0.0f, ZF);

	public static Vector3 GetPosition(TeamSide ts, FieldPosition ppt, bool attacking = true)
	{
		// A FieldPosition outside the six cases keeps this zero vector before the side and attack
		// adjustments.
		Vector3 result = Vector3.zero;

		switch (ppt)
		{
		case FieldPosition.LD:
			result = Pos_LD;
			break;
		case FieldPosition.MD:
			result = Pos_MD;
			break;
		case FieldPosition.RD:
			result = Pos_RD;
			break;
		case FieldPosition.LF:
			result = Pos_LF;
			break;
		case FieldPosition.MF:
			result = Pos_MF;
			break;
		case FieldPosition.RF:
			result = Pos_RF;
			break;
		}

		// Example: LF for Team2 while attacking is (5,0,7) mirrored to (-5,0,-7), plus (-5,0,0),
		// giving (-10,0,-7). Team1 gets (10,0,7).
		if (ts == TeamSide.Team2)
		{
			result = new Vector3 (result.x * -1.0f, result.y, result.z * -1.0f);
		}
		// team A change sides => attacking side change
		return result + ((!attacking) ? Vector3.zero : ((ts == TeamSide.Team2) ? new Vector3 (attackOfs.x * -1.0f, attackOfs.y, attackOfs.z * -1.0f) : attackOfs));
	}
}
