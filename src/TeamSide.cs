/*
 * The two sides, aliased widely (Home, LEFT, BOTTOM equal Team1; Away, TOP equal Team2), and a
 * completion callback.
 */
using ParadoxNotion;
using ParadoxNotion.Serialization;
using UnityEngine;

public delegate void TeamActionFinished();

public enum TeamSide
{
    Team1,
    Team2,
    Home = Team1, HOME = Team1, HomeTeam = Team1, Player1 = Team1, LEFT = Team1, BOTTOM = Team1,
    Away = Team2, TOP = Team2
}
