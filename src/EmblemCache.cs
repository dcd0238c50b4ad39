/*
 * Caches emblem textures by id, holding full-size textures in one dictionary and 28x28 copies in
 * another. A batch walks a list of ids one at a time. GenerateEmblemsIfNecessary starts at index
 * 0, and GenerateEmblemIfNecessary renders one emblem through EmblemGenerator's callback.
 * GenerateNextEmblem then advances currentIdx until the list runs out, calls the done callback and
 * sets emblemsGenerated back to true. That flag serves as a busy marker, and a new batch is
 * refused while it is false. User and custom emblems bypass the batch: they overwrite their
 * entries and dispatch an emblem-changed event.
 */
using UnityEngine;
using System.Collections.Generic;

public class EmblemCache : MonoBehaviorSingleton<EmblemCache>
{
    /// <summary>
    /// Fallback emblem definition for user and custom emblems whose JSON is empty. It is stored
    /// encoded and passed through StringUtil.DecodeFrom64 before use.
    /// </summary>
    public const string DefaultEmblem = @"eyJlaWQiOiIiLCJzaGFwZUVudHJ5SWQiOiJzaGFwZTgiLCJzaGFwZUNvbG9yIjowLCJzaGFwZVBvc1giOjAuMCwic2hhcGVQb3NZIjowLjAsInNoYXBlU2NhbGUiOjAuOTk5MjUwOTQ4NDI5MTA3Nywic2hhcGVSb3RhdGlvbiI6MC4wLCJzaGFwZVNpbGJpbmdJbmRleCI6MCwicGF0dGVybkVudHJ5SWQiOiJwYXR0ZXJuMTEiLCJwYXR0ZXJuQ29sb3IxIjoxNjc3NzIxNSwicGF0dGVybkNvbG9yMiI6MTY3MTE2ODAsInBhdHRlcm5Qb3NYIjowLjAsInBhdHRlcm5Qb3NZIjo4LjAsInBhdHRlcm5TY2FsZSI6MC44OTk5OTk5NzYxNTgxNDIxLCJwYXR0ZXJuUm90YXRpb24iOjAuMCwibGFiZWxzIjpbXSwiZGVjb3MiOltdfQ==";
    /// <summary>
    /// Full-size textures keyed by emblem id, user id or custom id. A null value marks an id with
    /// no definition, and because the key then exists, later batches skip it.
    /// </summary>
    private Dictionary<string, Texture2D> teamsEmblemTextureDict = new Dictionary<string, Texture2D>();
    private Dictionary<string, Texture2D> teamsSmallEmblemTextureDict = new Dictionary<string, Texture2D>();
    /// <summary>
    /// Index into emblemIds (and emblemsJson) of the emblem currently being generated.
    /// </summary>
    private int currentIdx = 0;

    /// <summary>
    /// False while a batch is running. Start sets it true so the first batch can begin.
    /// </summary>
    private bool emblemsGenerated = false;
    private List<string> emblemIds;
    private List<string> emblemsJson;
    private EmblemsGenerationDone generationDone = null;

    private void Start()
    {
        emblemsGenerated = true;
    }

    /// <summary>
    /// Ids already present are not regenerated and advance the batch at once. When no JSON is
    /// supplied, the definition is looked up in the emblem catalog.
    /// </summary>
    private void GenerateEmblemIfNecessary(string emblemId, string emblemJson = null, bool generateSmallVersion = true)
    {
        if (!teamsEmblemTextureDict.ContainsKey(emblemId))
        {
            if (string.IsNullOrEmpty(emblemJson))
            {
                EmblemEntry ee = MasterList<EmblemsMasterList, EmblemEntry>.Instance.GetEntryById(emblemId);
                if (ee != null && !string.IsNullOrEmpty(ee.emblemJsonB64))
                {
                    emblemJson = StringUtil.DecodeFrom64(ee.emblemJsonB64);
                }
            }

            if (!string.IsNullOrEmpty(emblemJson))
            {
                EmblemGenerator.Instance.GenerateEmblemByJSON(emblemJson, (res, fullEmblem) =>
                {
                    if (res)
                    {
                        // Only a successful result is cached. On failure the key stays absent, so
                        // a later batch will try it again.
                        teamsEmblemTextureDict.Add(emblemId, fullEmblem);
                        if (generateSmallVersion)
                        {
                            GenerateSmallEmblem(emblemId, fullEmblem);
                        }
                    }
                    // The next step is scheduled by name through MonoBehaviour.Invoke with zero
                    // delay instead of being called inside the generator's callback.
                    Invoke("GenerateNextEmblem", 0);
                });
            }
            else
            {
                Debug.LogWarningFormat("The catalog has no base64 definition for emblem id: {0}", emblemId);
                teamsEmblemTextureDict.Add(emblemId, null);
                GenerateNextEmblem();
            }
        }
        else
        {
            GenerateNextEmblem();
        }
    }

    /// <summary>
    /// Example with three ids: the batch starts at index 0, successive calls move currentIdx to 1
    /// and 2, and at 3 the check fails and the completion branch runs.
    /// </summary>
    private void GenerateNextEmblem()
    {
        currentIdx++;
        if (currentIdx < emblemIds.Count)
        {
            if (emblemsJson != null)
            {
                GenerateEmblemIfNecessary(emblemIds[currentIdx], emblemsJson[currentIdx]);
            }
            else
            {
                GenerateEmblemIfNecessary(emblemIds[currentIdx]);
            }
        }
        else
        {
            // generationDone runs before emblemsGenerated is set to true, so a new batch started
            // from inside that callback is refused.
            if (generationDone != null)
                generationDone.Invoke();
            currentIdx = 0;
            emblemsGenerated = true;
        }
    }

    /// <summary>
    /// The lists are kept by reference and read during later steps. With an empty list nothing
    /// starts, emblemsGenerated stays true, and generationDone is not called.
    /// </summary>
    public void GenerateEmblemsIfNecessary(List<string> emblemIds, List<string> emblemsJson = null, bool generateSmallVersion = true, EmblemsGenerationDone generationDone = null)
    {
        if (!emblemsGenerated)
        {
            Debug.LogError("Cannot start a new pregeneration of emblems because I am still working on a previous call");
            return;
        }

        this.generationDone = generationDone;

        this.emblemIds = emblemIds;
        this.emblemsJson = emblemsJson;


        currentIdx = 0;
        if (currentIdx < emblemIds.Count)
        {
            emblemsGenerated = false;
            string emblemId = emblemIds[currentIdx];
            string emblemJson = null;

            // When emblemsJson is shorter than emblemIds, the JSON stays null and the definition
            // comes from the catalog.
            if (emblemsJson != null && currentIdx < emblemsJson.Count)
            {
                emblemJson = emblemsJson[currentIdx];
            }
            
            GenerateEmblemIfNecessary(emblemId, emblemJson, generateSmallVersion);
        }
    }

    public bool EmblemsWereGenerated()
    {
        return emblemsGenerated;
    }

    /// <summary>
    /// Returns null for a null id, an unknown id, or an id cached without a definition.
    /// </summary>
    public Texture2D GetEmblemTexture(string emblemId)
    {
        if (emblemId != null && teamsEmblemTextureDict.ContainsKey(emblemId))
        {
            return teamsEmblemTextureDict[emblemId];
        }

        return null;
    }

    /// <summary>
    /// Uses the user's stored emblem JSON. If it is empty, the default is decoded and written back
    /// into the user data. The result is keyed by the user id as a string, and the event and
    /// generationDone fire whether or not generation succeeded.
    /// </summary>
    public void GenerateUserEmblem(bool generateSmallVersion = true, UserEmblemGenerationDone generationDone = null)
    {
        UserDataManager userDataManager = UserDataManager.Instance;

        string targetEmblemJson = userDataManager.UserData.emblemDataJson;
        if (string.IsNullOrEmpty(targetEmblemJson))
        {
            targetEmblemJson = StringUtil.DecodeFrom64(DefaultEmblem);
            userDataManager.UserData.emblemDataJson = targetEmblemJson;
        }

        EmblemGenerator.Instance.GenerateEmblemByJSON(targetEmblemJson, (res, fullEmblem) =>
        {
            if (res)
            {
                string userId = UserDataManager.Instance.UserData.userId.ToString();
                if (teamsEmblemTextureDict.ContainsKey(userId))
                {
                    teamsEmblemTextureDict[userId] = fullEmblem;
                }
                else
                {
                    teamsEmblemTextureDict.Add(userId, fullEmblem);
                }

                if (generateSmallVersion)
                {
                    GenerateSmallEmblem(userId, fullEmblem);
                }
            }

            GameEventDispatcher.Instance.Dispatch(this, EvnPlayerEmblemChanged.notifier);

            if (generationDone != null)
            {
                generationDone(res, fullEmblem);
            }
        });
    }

    /// <summary>
    /// Same as GenerateUserEmblem, but the result is stored under the caller's id and user data is
    /// left untouched.
    /// </summary>
    public void GenerateCustomEmblem(string id, string json, bool generateSmallVersion = true, UserEmblemGenerationDone generationDone = null)
    {
        string targetEmblemJson;
        if (string.IsNullOrEmpty(json))
        {
            targetEmblemJson = StringUtil.DecodeFrom64(DefaultEmblem);
        }
        else
        {
            targetEmblemJson = json;
        }

        EmblemGenerator.Instance.GenerateEmblemByJSON(targetEmblemJson, (res, fullEmblem) =>
        {
            if (res)
            {
                if (teamsEmblemTextureDict.ContainsKey(id))
                {
                    teamsEmblemTextureDict[id] = fullEmblem;
                }
                else
                {
                    teamsEmblemTextureDict.Add(id, fullEmblem);
                }

                if (generateSmallVersion)
                {
                    GenerateSmallEmblem(id, fullEmblem);
                }
            }

            GameEventDispatcher.Instance.Dispatch(this, EvnPlayerEmblemChanged.notifier);

            if (generationDone != null)
            {
                generationDone(res, fullEmblem);
            }
        });
    }

    /// <summary>
    /// Destroys the cached textures and removes both the small and the full-size entries for the
    /// id. An empty id is only logged.
    /// </summary>
    public void RemoveEmblemFromCache(string id)
    {
        Debug.Log("Clearing Cache for " + id);

        if (string.IsNullOrEmpty(id))
        {
            Debug.LogWarning("Emblem Cache | Team Id Null");
            return;
        }

        if (teamsSmallEmblemTextureDict.ContainsKey(id))
        {
            Texture2D tex = teamsSmallEmblemTextureDict[id];
            Destroy(tex);
            teamsSmallEmblemTextureDict.Remove(id);
        }
        if (teamsEmblemTextureDict.ContainsKey(id))
        {

            Texture2D tex = teamsEmblemTextureDict[id];
            Destroy(tex);
            teamsEmblemTextureDict.Remove(id);
        }
    }

    /// <summary>
    /// Falls back to the full-size texture when no small copy exists.
    /// </summary>
    public Texture2D GetSmallEmblemTexture(string emblemId)
    {
        if (teamsSmallEmblemTextureDict.ContainsKey(emblemId))
        {
            return teamsSmallEmblemTextureDict[emblemId];
        }
        else
        {
            if (teamsEmblemTextureDict.ContainsKey(emblemId))
            {
                
                return teamsEmblemTextureDict[emblemId];
            }
        }

        return null;
    }

    private void GenerateSmallEmblem(string emblemId, Texture2D emblemTex)
    {
        // The raw data is copied into a new texture of the same size and format, without mipmaps,
        // so scaling to 28x28 leaves the cached full-size texture unchanged.
        Texture2D t = new Texture2D(emblemTex.width, emblemTex.height, emblemTex.format, false);
        t.LoadRawTextureData(emblemTex.GetRawTextureData());
        TextureScale.Bilinear(t, 28, 28);
        t.Apply();

        if (teamsSmallEmblemTextureDict == null)
        {
            teamsSmallEmblemTextureDict = new Dictionary<string, Texture2D>();
        }

        if(teamsSmallEmblemTextureDict.ContainsKey(emblemId))
            teamsSmallEmblemTextureDict[emblemId] = t;
        else
            teamsSmallEmblemTextureDict.Add(emblemId, t);
    } 

    /// <summary>
    /// Collects the rival teams of the tournament at the user's currentTournamentPlayedIndex.
    /// Emblems that are pregenerated, have no encoded JSON or have no catalog entry are left out,
    /// and the rest are passed to a batch with catalog lookup.
    /// </summary>
    public void GenerateTournamentEmblems()
    {
        List<string> rivalIds = MasterList<TournamentsTeamsMasterList, TournamentsTeamsEntry>.Instance.GetRivals(MasterList<TournamentMasterList, TournamentEntry>.Instance.Entries[UserDataManager.Instance.UserData.currentTournamentPlayedIndex].Id);
        List<string> emblemIds = new List<string>();

        for (int i = 0; i < rivalIds.Count; i++)
        {
            TeamData teamData = MasterList<TeamMasterList, TeamEntry>.Instance.GetTeamData(rivalIds[i]);
            EmblemEntry emblemEntry = MasterList<EmblemsMasterList, EmblemEntry>.Instance.GetEntryById(teamData.emblemId);

            if (emblemEntry != null && !emblemEntry.emblemPregenerated && !string.IsNullOrEmpty(emblemEntry.emblemJsonB64))
            {
                emblemIds.Add(teamData.emblemId);
            }
        }

        GenerateEmblemsIfNecessary(emblemIds);
    }
}
