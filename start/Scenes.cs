using UnityEngine;

/// <summary>
/// What each scene holds, registered with the engine stand-in. A scene is the prefab description
/// Resources/Scenes/&lt;name&gt;: its children, in order, are the scene's root objects.
/// StarterScene is loaded first (or the editor scene the start names); SceneLoader adds Stadium1 (the manager) or Stadium1 and MatchScene
/// (a match) beside it.
/// </summary>
public static class Scenes
{
    public static readonly string[] Names = { "StarterScene", "Stadium1", "MatchScene", "PlayerEditor", "TeamEditor" };

    public static void Register()
    {
        foreach (string name in Names)
        {
            string scene = name;
            EngineHost.RegisterScene(scene, () => Build(scene));
        }
        // The players' animator controller: its kick and tackle states raise the kick and tackle events as they end.
        Animator.RegisterStateBehaviour("kick", ScriptableObject.CreateInstance<PlayerKickNow>());
        Animator.RegisterStateBehaviour("penaltyKick", ScriptableObject.CreateInstance<PlayerKickNow>());
        Animator.RegisterStateBehaviour("tackle", ScriptableObject.CreateInstance<PlayerTackleNow>());
        // The booster pack's opening clip (its animator's default state) opens the pack, then leaves.
        Animator.RegisterAnimationEvent("", 0.5f, "OpenEvent");
        Animator.RegisterAnimationEvent("", 1f, "ExitEvent");
    }

    static void Build(string scene)
    {
        GameObject holder = Object.Instantiate(Resources.Load<GameObject>("Scenes/" + scene));
        while (holder.transform.childCount > 0)
        {
            Transform root = holder.transform.GetChild(0);
            root.SetParent(null, false);
            // Camera.main is the camera tagged MainCamera, and the editors' model is tagged Player, which a description cannot say.
            if (root.name == "Main Camera" || root.name == "GameCamera")
                root.tag = "MainCamera";
            else if (root.name == "Player")
                root.tag = "Player";
            // The match camera (its virtual cameras move nothing here) looks down on the pitch from
            // behind Team1's goal, screen up toward the goal Team1 attacks (-z), as in the game.
            if (root.name == "GameCamera")
                root.SetPositionAndRotation(new Vector3(0f, 40f, 23f), Quaternion.Euler(60f, 180f, 0f));
        }
        Object.Destroy(holder);
    }
}
