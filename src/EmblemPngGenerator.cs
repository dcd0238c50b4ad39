using Com.TelviNo.ZyggyRunner;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ZyggyRunner.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

public class EmblemPngGenerator : MonoBehaviorSingleton<EmblemPngGenerator>
{
    const float TEXTURE_TIME = 1.0f;
    const float SAVING_TIME = 0.5f;
    const string EMBLEM_EDITOR_PATH = "/Art/GameIcons/Emblems/";
    const string EMBLEM_ASSETS_PATH = "Assets/Art/GameIcons/Emblems/";
    const string FILE_EXTENSION = ".png";

    CounterTimer timer;
    int currentIndex;

    List<string> emblemIds = new List<string>();

    PngGeneratorStates currentState;
    enum PngGeneratorStates
    {
        NONE,
        GENERATING_TEXTURE,
        SAVING_PNG
    }

    #region Event cycle
    protected override void Initialize()
    {
        timer = new CounterTimer(TEXTURE_TIME);
        currentState = PngGeneratorStates.NONE;
    }
    #endregion

    public void LoadPngs()
    {
        BlackLord.Instance.GetEmblemList(OnGetEmblemListRes);
    }
    void OnGetEmblemListRes(bool res, EmblemDefShortList emblemDefList)
    {
        for (int i = 0; i < emblemDefList.plist.Count; i++)
        {
            emblemIds.Add(emblemDefList.plist[i].eid);
        }

        StartGeneratingPngs();
    }

    void StartGeneratingPngs()
    {

        currentIndex = 0;

        if (emblemIds.Count == 0)
        {
            Finish();
            return;
        }

        LoadEmblem();
    }

    void LoadEmblem()
    {
        while (File.Exists(UnityEngine.Application.dataPath + EMBLEM_EDITOR_PATH + emblemIds[currentIndex] + FILE_EXTENSION))
        {
            currentIndex++;

            if (currentIndex >= emblemIds.Count)
            {
                //No more emblems to generate
                Finish();
                return;
            }
        }

        timer.Reset(TEXTURE_TIME);
        currentState = PngGeneratorStates.GENERATING_TEXTURE;

        EmblemEditor.Instance.LoadEmblem(emblemIds[currentIndex]);
    }

    private void LateUpdate()
    {
        switch (currentState)
        {
            case PngGeneratorStates.NONE:
                break;

            case PngGeneratorStates.GENERATING_TEXTURE:
                timer.Update(Time.unscaledDeltaTime);
                if (timer.Finished)
                {
                    timer.Reset(SAVING_TIME);
                    currentState = PngGeneratorStates.SAVING_PNG;
                    SavePng();
                }
                break;

            case PngGeneratorStates.SAVING_PNG:
                timer.Update(Time.unscaledDeltaTime);
                if (timer.Finished)
                {
                    currentIndex++;
                    if (currentIndex >= emblemIds.Count)
                    {
                        Finish();
                    }
                    else
                    {
                        LoadEmblem();
                    }
                }
                break;
        }
    }

    void Finish()
    {
        currentState = PngGeneratorStates.NONE;
    }

    void SavePng()
    {
        RenderTexture curRT = RenderTexture.active;

        Texture2D texture = EmblemEditor.Instance.GenerateTexture();
        byte[] bytes = texture.EncodeToPNG();

        RenderTexture.active = curRT;

        File.WriteAllBytes(UnityEngine.Application.dataPath + EMBLEM_EDITOR_PATH + emblemIds[currentIndex] + FILE_EXTENSION, bytes);

        UpdateAsset(EMBLEM_ASSETS_PATH + emblemIds[currentIndex] + FILE_EXTENSION);
    }

    void UpdateAsset(string path)
    {
#if UNITY_EDITOR
                AssetDatabase.ImportAsset(path);      
                Texture2D tex = AssetDatabase.LoadAssetAtPath<Texture2D>(path);

                //save optarams
                TextureImporter textureImporter = AssetImporter.GetAtPath(path) as TextureImporter;

                textureImporter.alphaSource = TextureImporterAlphaSource.FromInput;
                textureImporter.alphaIsTransparency = true;
                textureImporter.isReadable = true;

                //setting for android
                TextureImporterPlatformSettings settingsAndroid = new TextureImporterPlatformSettings();
                settingsAndroid.name = "Android";
                settingsAndroid.textureCompression = TextureImporterCompression.Compressed;
                settingsAndroid.format = TextureImporterFormat.ETC2_RGBA8;
                settingsAndroid.maxTextureSize = tex.width;
                settingsAndroid.overridden = true;

                //setting for iphone
                TextureImporterPlatformSettings settingsIphone = new TextureImporterPlatformSettings();
                settingsIphone.name = "iPhone";
                settingsIphone.textureCompression = TextureImporterCompression.Compressed;
                settingsIphone.format = TextureImporterFormat.ASTC_8x8;
                settingsIphone.maxTextureSize = tex.width;
                settingsIphone.overridden = true;

                textureImporter.SetPlatformTextureSettings(settingsIphone);
                textureImporter.SetPlatformTextureSettings(settingsAndroid);

                AssetDatabase.ImportAsset(path);
#endif
    }
}
