using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LooksTests
{
    [Fact]
    public void KitColoursAndPatternReachTheShirtTexture()
    {
        TestSupport.FreshStart();

        // The body atlas is white; shirt patterns mark the first colour in red and the second in
        // green. Pattern 0 is all first colour, pattern 2 is split in halves.
        TestSupport.Paint("PlayerParts/Characters/Textures/Player", 512, 256, (x, y) => Color.white);
        TestSupport.Paint("PlayerParts/Shirts/Textures/Shirt01", 32, 32, (x, y) => new Color(1, 0, 0, 1));
        TestSupport.Paint("PlayerParts/Shirts/Textures/Shirt03", 32, 32, (x, y) => x < 16 ? new Color(1, 0, 0, 1) : new Color(0, 1, 0, 1));

        TeamData team = new TeamData();
        team.shirtPattern = 2;
        team.shirtColor1 = ColorEx.ConvertFromColor(Color.blue);
        team.shirtColor2 = ColorEx.ConvertFromColor(new Color(1, 1, 0));

        Texture2D shirt = PlayerFactory.Instance.CreateTeamPlayerShirt(team);

        // The shirt sits at (39, 116) of the atlas.
        TestSupport.AssertColor(Color.blue, shirt.GetPixel(39 + 4, 116 + 4));
        TestSupport.AssertColor(new Color(1, 1, 0), shirt.GetPixel(39 + 20, 116 + 4));
        TestSupport.AssertColor(Color.white, shirt.GetPixel(5, 5));

        Assert.Equal(6, ShirtPatternManager.Instance.GetMaxPlayerShirtPatternsCount());
    }

    [Fact]
    public void APortraitIsGeneratedForAPlayerOfTheRoster()
    {
        TestSupport.FreshStart();
        UserDataManager.Instance.InitUser(null);

        string appearanceId = MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById("striker_01").appearanceId;

        // The UI camera rig of the starter scene: a UI camera, a portrait camera rendering into a
        // texture, and the parent the shown player is placed under.
        GameObject rig = new GameObject("PlayerUICamera");
        rig.SetActive(false);
        PlayerUICamera uiCamera = rig.AddComponent<PlayerUICamera>();
        uiCamera.cameraUI = new GameObject("CameraUI", typeof(Camera));
        uiCamera.cameraPortrait = new GameObject("CameraPortrait", typeof(Camera));
        uiCamera.cameraPortrait.GetComponent<Camera>().targetTexture = new RenderTexture(200, 200, 24);
        uiCamera.playerUIParent = new GameObject("PlayerUIParent").transform;
        uiCamera.playerInfoRotator = new GameObject("Rotator").AddComponent<PlayerInfoRotator>();
        rig.SetActive(true);

        GameObject generatorGO = new GameObject("PortraitGenerator");
        generatorGO.SetActive(false);
        PortraitGenerator generator = generatorGO.AddComponent<PortraitGenerator>();
        generator.generatorMode = PortraitGeneratorMode.FOR_GAME;
        generatorGO.SetActive(true);

        // A player card asks for the portrait; it is taken over the next frames.
        GameObject card = new GameObject("Card");
        card.SetActive(false);
        BasicPortrait portrait = card.AddComponent<BasicPortrait>();
        portrait.portraitImage = new GameObject("Portrait").AddComponent<Image>();
        portrait.nameText = new GameObject("Name").AddComponent<LordUITextMeshPro>();
        portrait.qualityLayout = new GameObject("Quality").AddComponent<LordUILayout>();
        card.SetActive(true);
        portrait.Init(new PlayerDataProps("striker_01", appearanceId));

        Assert.Null(portrait.portraitImage.sprite);
        Assert.NotNull(uiCamera.playerUIParent.GetComponentInChildren<SkinnedMeshRenderer>());

        EngineHost.RunFrames(60);

        Assert.True(generator.Finished);
        Sprite sprite = generator.GetPlayerPortraitSprite(appearanceId);
        Assert.Equal(200, sprite.texture.width);
        Assert.Equal(200, sprite.texture.height);
        Assert.Same(sprite, portrait.portraitImage.sprite);
        Assert.Equal("striker_01", portrait.PlayerId);
    }
}
