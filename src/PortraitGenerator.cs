/*
 * Captures player portraits from the portrait camera's render texture, one model at a time, in two
 * modes. In EDITOR mode it walks the appearance master list, skips ids marked taken and writes
 * each capture as a PNG under Resources/PlayerPortraits. Otherwise GeneratePortraitForPlayer
 * queues ids, and each capture becomes a Sprite kept in memory. Showing a model starts a timer;
 * LateUpdate waits for it, reads the pixels, makes the background transparent and moves on. At the
 * end, Finish sets Finished and switches back to the UI camera.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class PortraitGenerator : MonoBehaviorSingleton<PortraitGenerator>
{
    public const string PORTRAIT_PREFIX = "portrait_";
    public const string PORTRAIT_GK_PREFIX = "portrait_gk_";

    const string PORTRAIT_EDITOR_PATH = "/Resources/PlayerPortraits/";
    const string PORTRAIT_ASSETS_PATH = "Assets/Resources/PlayerPortraits/";
    const string PORTRAIT_EXTENSION = ".png";
    /// <summary>
    /// Seconds of unscaled time that LateUpdate waits before the first capture of a run and before
    /// each later one.
    /// </summary>
    const float FIRST_PICTURE_TIME = 1.3f;
    const float PICTURE_TIME = 0.3f;
    const int PORTRAIT_WIDTH = 200;
    const int PORTRAIT_HEIGHT = 200;

    public PortraitGeneratorMode generatorMode;
    RenderTexture renderTexture;
    PlayerUICamera playerUICamera;
    List<PlayerAppearanceEntry> players;
    /// <summary>
    /// Index of the model being captured: into players in EDITOR mode, into runTimePortraitsList
    /// otherwise.
    /// </summary>
    int currentPlayer = 0;
    CounterTimer pictureTimer;
    bool finishedLoading = false;
    bool takingPictures = false;
    bool jobDone = false;

    /// <summary>
    /// In EDITOR mode, records whether each id already has a portrait; NextPlayer skips ids marked
    /// true.
    /// </summary>
    Dictionary<string, bool> portraitTakenDict = new Dictionary<string, bool>();
    Dictionary<string, Sprite> runTimePortraitsDict = new Dictionary<string, Sprite>();
    /// <summary>
    /// Runtime ids in the order they were requested; currentPlayer indexes into this list.
    /// </summary>
    List<string> runTimePortraitsList = new List<string>();

    public bool Finished
    {
        get
        {
            return jobDone;
        }
    }

    public Button cmdCreateAll;
    public Button cmdCreateOne;

    protected override void Initialize()
    {
        playerUICamera = MonoBehaviorSingleton<PlayerUICamera>.Instance;
        renderTexture = playerUICamera.GetPortraitRenderTexture();
        finishedLoading = false;
        takingPictures = false;

        // The EDITOR path reads the master list asynchronously and only enables the buttons in
        // OnMasterListRead; finishedLoading is set later by the start methods.
        if (generatorMode == PortraitGeneratorMode.EDITOR)
        {
            MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.ReadMasterList(
                new Dictionary<string, MasterListVersionData>(),
                false,
                OnMasterListRead);
        }
        else
        {
            finishedLoading = true;
        }
    }

    public void StartCreateAll()
    {
        LoadAndGeneratePortraits();
    }

    /// <summary>
    /// Captures Entries[0] only. Its taken flag comes from whether the PNG file exists, but the
    /// model is shown either way. After the capture, NextPlayer moves currentPlayer from 0 to 1,
    /// which equals players.Count, so Finish runs.
    /// </summary>
    public void StartCreateOne()
    {
        playerUICamera.ActivateCamera(CreationMode.FOR_PORTRAIT);
        finishedLoading = true;
        players = new List<PlayerAppearanceEntry>();
        players.Add(MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.Entries[0]);
        int i = 0;
        currentPlayer = 0;
        Debug.LogFormat("Create player {0}", players[i].Id);
        portraitTakenDict.Add(players[i].Id, File.Exists(Application.dataPath + PORTRAIT_EDITOR_PATH +
            PORTRAIT_PREFIX + players[i].Id + PORTRAIT_EXTENSION));
        pictureTimer = new CounterTimer(FIRST_PICTURE_TIME);
        takingPictures = true;
        PlayerAppearance mpPlayerDef = MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.GetPlayerAppearanceDefinitionFromId(players[i].Id);
        playerUICamera.CreateAndShowPlayer(mpPlayerDef, null, CreationMode.FOR_PORTRAIT);
    }

    void OnMasterListRead(bool res)
    {
        // Enables both buttons whatever res holds.
        cmdCreateAll.enabled = true;
        cmdCreateOne.enabled = true;
    }

    public void LoadAndGeneratePortraits()
    {
        playerUICamera.ActivateCamera(CreationMode.FOR_PORTRAIT);
        finishedLoading = true;

        // Ids not yet in portraitTakenDict are added as not taken; ids already there keep their
        // flag.
        players = MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.Entries;
        for (int i = 0; i < players.Count; ++i)
        {
            if (!portraitTakenDict.ContainsKey(players[i].Id))
            {
                portraitTakenDict.Add(players[i].Id, false);
            }
        }

        pictureTimer = new CounterTimer(FIRST_PICTURE_TIME);
        takingPictures = true;

        // Starts at -1 because NextPlayer increments before it reads, so the first index checked
        // is 0.
        currentPlayer = -1;
        NextPlayer();
    }
    /// <summary>
    /// Advances past every id marked taken. With entries a, b and c and only a taken, currentPlayer
    /// goes from 0 to 1 and b is shown. If all are taken, it reaches players.Count and Finish runs.
    /// </summary>
    void NextPlayer()
    {
        string playerId = string.Empty;
        currentPlayer++;
        while (currentPlayer < players.Count)
        {
            playerId = players[currentPlayer].Id;
            // If player already taken, continue
            if (portraitTakenDict[playerId])
            {
                currentPlayer++;
            }
            else
            {
                break;
            }
        }

        if (currentPlayer >= players.Count)
        {
            Finish();
        }
        else
        {
            PlayerAppearance mpPlayerDef = MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.GetPlayerAppearanceDefinitionFromId(playerId);
            playerUICamera.CreateAndShowPlayer(mpPlayerDef, null, CreationMode.FOR_PORTRAIT);
        }
    }

    void Finish()
    {
        takingPictures = false;
        jobDone = true;
        playerUICamera.ActivateCamera(CreationMode.FOR_UI);
    }

    /// <summary>
    /// Returns the sprite if it was already made. Otherwise it queues the id and returns null, so
    /// callers have to ask again after Finished turns true. A capture run starts here only when
    /// none is in progress; ids queued during a run are reached as currentPlayer walks the list.
    /// </summary>
    public Sprite GeneratePortraitForPlayer(string playerId)
    {
        if (runTimePortraitsDict.ContainsKey(playerId))
        {
            return runTimePortraitsDict[playerId];
        }

        runTimePortraitsList.Add(playerId);
        // First time enters
        if (!takingPictures)
        {
            jobDone = false;
            playerUICamera.ActivateCamera(CreationMode.FOR_PORTRAIT);
            currentPlayer = 0;
            pictureTimer = new CounterTimer(FIRST_PICTURE_TIME);
            takingPictures = true;
            PlayerAppearance mpPlayerDef = MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.GetPlayerAppearanceDefinitionFromId(playerId);
            playerUICamera.CreateAndShowPlayer(mpPlayerDef, null, CreationMode.FOR_PORTRAIT);
        }
        return null;
    }

    void LateUpdate()
    {
        if (!finishedLoading || !takingPictures)
        {
            return;
        }

        // Using unscaled delta keeps the wait running while Time.timeScale is 0.
        pictureTimer.Update(Time.unscaledDeltaTime);
        if (!pictureTimer.Finished)
        {
            return;
        }

        // Swaps the portrait texture in as the active one so that ReadPixels reads from it; the
        // previous texture is restored in each branch below.
        RenderTexture savedRenderTexture = RenderTexture.active;
        RenderTexture.active = renderTexture;
        Texture2D portrait = new Texture2D(PORTRAIT_WIDTH, PORTRAIT_HEIGHT, TextureFormat.ARGB32, false);
        portrait.ReadPixels(new Rect(0, 0, PORTRAIT_WIDTH, PORTRAIT_HEIGHT), 0, 0);
        Color clear = Color.cyan;
        // The loops start at i = 0, j = 0, so pixel 0, 0 is read first and becomes the background
        // colour. Every pixel exactly equal to it, including that one, becomes fully transparent.
        for (int i = 0; i < portrait.width; ++i)
        {
            for (int j = 0; j < portrait.height; ++j)
            {
                // 0,0 is render texture clear color
                if (i == 0 && j == 0)
                {
                    clear = portrait.GetPixel(i, j);
                }
                if (portrait.GetPixel(i, j) == clear)
                {
                    portrait.SetPixel(i, j, new Color(0, 0, 0, 0));
                }
            }
        }
        portrait.Apply();

        if (generatorMode == PortraitGeneratorMode.EDITOR)
        {
            // The file is named portrait_ plus the id, for example portrait_42.png for id 42,
            // under the project's Assets folder.
            byte[] bytes = portrait.EncodeToPNG();
            RenderTexture.active = savedRenderTexture;
            File.WriteAllBytes(Application.dataPath + PORTRAIT_EDITOR_PATH +
                PORTRAIT_PREFIX + players[currentPlayer].Id + PORTRAIT_EXTENSION, bytes);
            UpdateAsset(PORTRAIT_ASSETS_PATH + PORTRAIT_PREFIX + players[currentPlayer].Id + PORTRAIT_EXTENSION);
            if (currentPlayer >= players.Count)
            {
                Finish();
            }
            else
            {
                pictureTimer.Reset(PICTURE_TIME);
                NextPlayer();
            }
        }
        else
        {
            // Sprites are keyed by the queued id; an id that already has a sprite keeps its first
            // one, and this capture isn't stored.
            if (!runTimePortraitsDict.ContainsKey(runTimePortraitsList[currentPlayer]))
            {
                Sprite playerPortrait = Sprite.Create(portrait, new Rect(0.0f, 0.0f, portrait.width, portrait.height), new Vector2(0.5f, 0.5f));
                runTimePortraitsDict.Add(runTimePortraitsList[currentPlayer], playerPortrait);
            }
            RenderTexture.active = savedRenderTexture;
            currentPlayer++;
            if (currentPlayer >= runTimePortraitsList.Count)
            {
                Finish();
            }
            else
            {
                PlayerAppearance mpPlayerDef = MasterList<PlayerAppearanceMasterList, PlayerAppearanceEntry>.Instance.GetPlayerAppearanceDefinitionFromId(runTimePortraitsList[currentPlayer]);
                playerUICamera.CreateAndShowPlayer(mpPlayerDef, null, CreationMode.FOR_PORTRAIT);
                pictureTimer.Reset(PICTURE_TIME);
            }
        }
    }

    /// <summary>
    /// Uses the dictionary indexer, so it throws KeyNotFoundException for an id whose portrait
    /// hasn't been made yet.
    /// </summary>
    public Sprite GetPlayerPortraitSprite(string playerId)
    {
        return runTimePortraitsDict[playerId];
    }

    void UpdateAsset(string path)
    {
    }

    /// <summary>
    /// Reads a 147 by 44 strip from the portrait render texture and stores it as the team's shirt
    /// texture, or as the goalkeeper's when isGoalKeeper is true. The strip starts at y 212 in the
    /// Windows editor and at y 0 on other platforms.
    /// </summary>
    public void UpdateShirtTexture1(bool isGoalKeeper = false)
    {
        RenderTexture restoreRender = RenderTexture.active;
        renderTexture = playerUICamera.GetPortraitRenderTexture();
        RenderTexture.active = renderTexture;
        Texture2D teamTexture = new Texture2D(147, 44, TextureFormat.ARGB32, false);
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            teamTexture.ReadPixels(new Rect(0, 212, 147, 44), 0, 0);
        }
        else
        {
            teamTexture.ReadPixels(new Rect(0, 0, 147, 44), 0, 0);
        }
        // Makes fixed runs transparent in the top three rows (columns 55 to 87, 55 to 82 and 61 to
        // 78, from the top down), then the whole bottom row, before Apply uploads the change.
        for (int i = 55; i < 88; ++i)
        {
            teamTexture.SetPixel(i, teamTexture.height - 1, new Color(0, 0, 0, 0));
        }
        for (int i = 55; i < 83; ++i)
        {
            teamTexture.SetPixel(i, teamTexture.height - 2, new Color(0, 0, 0, 0));
        }
        for (int i = 61; i < 79; ++i)
        {
            teamTexture.SetPixel(i, teamTexture.height - 3, new Color(0, 0, 0, 0));
        }
        for (int i = 0; i < teamTexture.width; ++i)
        {
            teamTexture.SetPixel(i, 0, new Color(0, 0, 0, 0));
        }
        teamTexture.Apply();
        if (!isGoalKeeper)
        {
            UserDataManager.Instance.SetTeamShirtTexture(teamTexture);
        }
        else
        {
            UserDataManager.Instance.SetTeamGoalKeeperShirtTexture(teamTexture);
        }
        RenderTexture.active = restoreRender;
    }
}
