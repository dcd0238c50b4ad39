/*
 * Shows the team's emblem and its label while EmblemGenerator builds it, keeping loadingGO visible
 * until the generator's callback runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamEditorEmblemSection : MonoBehaviour
{
    public Text currentEmblemText;
    public RawImage currentEmblemTexture;
    public GameObject loadingGO;

    private void Start()
    {
        loadingGO.SetActive(false);
    }

    /// <summary>
    /// Generates the emblem from an id; on success the team stores the generator's current
    /// definition JSON in emblemId, not the id itself.
    /// </summary>
    public void SetEmblem(string emblemId)
    {
        currentEmblemText.text = emblemId;
        EmblemGenerator.Instance.GenerateEmblemById(emblemId, OnEmblemGenerated);
        loadingGO.SetActive(true);
    }

    void OnEmblemGenerated(bool res, Texture2D fullEmblem)
    {
        loadingGO.SetActive(false);
        // A failed generation leaves the team's emblem as it was.
        if (!res)
            return;

        currentEmblemTexture.texture = fullEmblem;

        TeamEditorManager.currentTeam.emblemId = EmblemGenerator.Instance.GetCurrentDefinitionJson();
    }

    void OnEmblemLoaded(bool res, Texture2D fullEmblem)
    {
        loadingGO.SetActive(false);

        currentEmblemTexture.texture = fullEmblem;

        currentEmblemText.text = EmblemGenerator.Instance.GetCurrentEmblemId();
    }
    /// <summary>
    /// Builds the emblem from JSON; the callback shows the texture and labels it with the
    /// generator's current id, whatever res reports.
    /// </summary>
    public void LoadEmblem(string emblemJson)
    {
        loadingGO.SetActive(true);
        EmblemGenerator.Instance.GenerateEmblemByJSON(emblemJson, OnEmblemLoaded);
    }
}
