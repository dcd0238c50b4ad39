/*
 * Editor panel that builds a list of shoot-on-targets steps and the tier settings around them, and
 * converts the whole tier to and from a Base64-encoded JSON string in inpData. Start wires the
 * buttons and fills the two dropdowns with enum names. Adding validates the step inputs and
 * appends both a row object and a model entry. Clicking a row copies its values into the inputs
 * and marks it as the row SaveData will overwrite. Generate serializes the model list with the
 * tier fields, and LoadData rebuilds the rows and the model from such a string.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace telvenia.tools.eventchallengs
{
    public class PanelShootOnTargetsByStepsEventData : MonoBehaviour
    {
        #region UI
        public InputField inpData;
        public InputField inpDifficulty;
        public InputField inpMinScore;
        public InputField inpMaxScore;
        public InputField inpEnergies;
        public InputField inpRecoverTime;
        public InputField inpOpportunities;
        public InputField inpEventIdLock;
        public Toggle tglMainTier;
        public InputField inpPlayerId;
        public Dropdown drpLocations;
        public Dropdown drpRewards;
        public InputField inpRewardAmount;
        public InputField inpGoals;
        public Transform contents;
        public Text txtError;
        public GameObject prefabDataStep;
        public Button btnGenerate;
        public Button btnAdd;
        public Button btnLoad;
        public Button btnSave;
        public EventChallengesPanelsSwap eventChallengesPanelsSwap;
        #endregion
        #region Private properties
        /// <summary>
        /// A row's milestoneId is used as the index into this list, so entries must stay in the
        /// order their rows were created.
        /// </summary>
        IList<EventMilestoneKickToTargets> milestones;

        /// <summary>
        /// Row last picked through EditMilestone; SaveData writes the inputs back into it, and it
        /// stays set after saving.
        /// </summary>
        ShootOnTargetsMilestoneEditorData editingMilestone;

        /// <summary>
        /// Row objects created by LoadData, which the next LoadData destroys.
        /// </summary>
        IList<GameObject> milestoneObjs;
        #endregion

        #region Unity methods
        void Start()
        {
            btnGenerate.onClick.AddListener(Generate);
            btnAdd.onClick.AddListener(AddMilestone);
            btnLoad.onClick.AddListener(LoadData);
            btnSave.onClick.AddListener(SaveData);

            txtError.gameObject.SetActive(false);

            milestones = new List<EventMilestoneKickToTargets>();
            milestoneObjs = new List<GameObject>();

            drpLocations.ClearOptions();
            // Options follow Enum.GetNames order, and the chosen index is later cast straight to
            // LocationType, so option position and enum value are treated as the same number.
            drpLocations.AddOptions(new List<string>(Enum.GetNames(typeof(LocationType))));
            drpLocations.value = 0;

            drpRewards.ClearOptions();
            // Same for rewards: the chosen index is later cast to PrizeItemType.
            drpRewards.AddOptions(new List<string>(Enum.GetNames(typeof(PrizeItemType))));
            drpRewards.value = 0;
        }

        void Update()
        {
        }

        #endregion

        #region Public methods
        public void GoBack()
        {
            eventChallengesPanelsSwap.ShowPanel("PnlHome");
        }

        public void LoadData()
        {
            // An empty field leaves the current steps and settings untouched.
            if (!string.IsNullOrEmpty(inpData.text))
            {
                // Base64 that won't decode, or JSON of another shape, throws here before the old
                // steps are cleared.
                EventTierKickToTargetsDataDefinition eventDefinition = LoadFromB64<EventTierKickToTargetsDataDefinition>(inpData.text);
                milestones.Clear();
                if (milestoneObjs.Count > 0)
                {
                    for (int i = 0; i < milestoneObjs.Count; i++)
                    {
                        // Each old row is detached from contents and destroyed at once, before the
                        // new rows are created.
                        milestoneObjs[i].transform.parent = null;
                        DestroyImmediate(milestoneObjs[i]);
                    }
                }

                milestoneObjs.Clear();

                // Tier settings are written back as text so Generate can parse them again.
                inpDifficulty.text = eventDefinition.difficulty.ToString();
                inpMinScore.text = eventDefinition.minScore.ToString();
                inpMaxScore.text = eventDefinition.maxScore.ToString();
                inpEnergies.text = eventDefinition.energies.ToString();
                inpRecoverTime.text = eventDefinition.energyRecoverTime.ToString();
                inpOpportunities.text = eventDefinition.oportunitiesPerEnergy.ToString();
                inpEventIdLock.text = eventDefinition.requirement;
                tglMainTier.isOn = eventDefinition.isMainTier;

                int index = 0;
                int totalCount = 0;
                foreach (EventMilestoneKickToTargets milestone in eventDefinition.steps)
                {
                    GameObject milestoneObj = Instantiate(prefabDataStep);
                    // Each row gets its position in the loaded list as milestoneId, matching the
                    // index of the copy added to milestones below.
                    milestoneObj.GetComponent<ShootOnTargetsMilestoneEditorData>().Initialize(index, EditMilestone, milestone.playerId, (int)milestone.locationId, (int)milestone.rewardType, milestone.rewardAmount, milestone.complete);
                    milestoneObj.transform.parent = contents;
                    // A fresh copy is stored rather than the loaded object, so later edits change
                    // only this panel's list.
                    EventMilestoneKickToTargets temp = new EventMilestoneKickToTargets()
                    {
                        playerId = milestone.playerId,
                        locationId = milestone.locationId,
                        rewardType = milestone.rewardType,
                        rewardAmount = milestone.rewardAmount,
                        complete = milestone.complete
                    };
                    milestones.Add(temp);

                    milestoneObjs.Add(milestoneObj);

                    totalCount += milestone.complete;
                    index++;
                }

                eventDefinition.complete = totalCount;
            }
        }

        private void SaveData()
        {
            // Does nothing until a row has been clicked; after that, each save overwrites that
            // same row.
            if (editingMilestone != null)
            {
                UpdateMilestone(editingMilestone);
            }
        }

        /// <summary>
        /// Decodes the Base64 into text and parses it as JSON into E; an empty string gives null
        /// instead.
        /// </summary>
        private E LoadFromB64<E>(string base64) where E : EventChallengeBaseDataDefinition, new()
        {
            //Existing data
            if (!string.IsNullOrEmpty(base64))
            {
                string decodedText = StringUtil.DecodeFrom64(base64);
                return JsonUtility.FromJson<E>(decodedText);
            }

            return null;
        }

        public void UpdateMilestone(ShootOnTargetsMilestoneEditorData milestoneEditorData = null)
        {
            //Reset error
            txtError.gameObject.SetActive(false);
            txtError.text = "Success!";
            bool validData = true;

            //Player Id
            string playerId = inpPlayerId.text;
            // An empty player id is accepted; a non-empty one must be found in the player master
            // list, otherwise the step is rejected with a red message.
            if (!string.IsNullOrEmpty(playerId) && MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(playerId) == null)
            {
                txtError.text = "Player id no válido";
                validData = false;
            }

            //Locations
            int locationId = drpLocations.value;
            string locationType = Enum.GetName(typeof(LocationType), locationId);
            //Reward
            int rewardId = drpRewards.value;
            string rewardType = Enum.GetName(typeof(PrizeItemType), rewardId);
            // Empty amount and goals fields fall back to 1 and 5; goals must parse as an int, or
            // int.Parse throws before any message is shown.
            string rewardAmount = !string.IsNullOrEmpty(inpRewardAmount.text) ? inpRewardAmount.text : "1";
            string goals = !string.IsNullOrEmpty(inpGoals.text) ? inpGoals.text : "5";
            int goalsCount = int.Parse(goals);

            // The message stays hidden until here: it shows green "Success!" when the data is
            // valid and red with the error otherwise.
            txtError.color = validData ? Color.green : Color.red;
            txtError.gameObject.SetActive(true);
            if (validData)
            {
                // No row given means a new step whose milestoneId is the current count; for
                // example, the fourth step gets 3, which is the index it lands at after the Add
                // below.
                if (milestoneEditorData == null)
                {
                    GameObject milestoneObj = Instantiate(prefabDataStep);
                    milestoneObj.GetComponent<ShootOnTargetsMilestoneEditorData>().Initialize(milestones.Count, EditMilestone, playerId, locationId, rewardId, rewardAmount, goalsCount);
                    milestoneObj.transform.parent = contents;
                    EventMilestoneKickToTargets temp = new EventMilestoneKickToTargets()
                    {
                        playerId = playerId,
                        locationId = (LocationType)locationId,
                        rewardType = (PrizeItemType)rewardId,
                        rewardAmount = rewardAmount,
                        complete = goalsCount
                    };
                    milestones.Add(temp);
                }
                else
                {
                    // An existing row is relabeled, and its model entry at milestoneId is
                    // overwritten field by field.
                    milestoneEditorData.Refresh(playerId, locationId, rewardId, rewardAmount, goalsCount);
                    milestones[milestoneEditorData.milestoneId].playerId = playerId;
                    milestones[milestoneEditorData.milestoneId].locationId = (LocationType)locationId;
                    milestones[milestoneEditorData.milestoneId].rewardType = (PrizeItemType)rewardId;
                    milestones[milestoneEditorData.milestoneId].rewardAmount = rewardAmount;
                    milestones[milestoneEditorData.milestoneId].complete = goalsCount;
                }
            }
        }


        public void Generate()
        {
            //Reset error
            txtError.gameObject.SetActive(false);
            txtError.text = "Success!";
            bool validData = true;
            // Each tier field falls back to a default when empty: difficulty 1, scores 1, energies
            // 4, recovery 3600, opportunities 5 and no requirement; non-numeric text makes
            // int.Parse throw.
            string difficultyText = !string.IsNullOrEmpty(inpDifficulty.text) ? inpDifficulty.text : "1";
            int difficultyId = int.Parse(difficultyText);
            // Maps 2 to 6 onto the harder difficulties; 1 and any other number, such as 0 or 7,
            // stay Easy.
            MiniGameDifficulty difficultyType = MiniGameDifficulty.Easy;
            if (difficultyId == 2)
            {
                difficultyType = MiniGameDifficulty.NotSoEasy;
            }
            else if (difficultyId == 3)
            {
                difficultyType = MiniGameDifficulty.Medium;
            }
            else if (difficultyId == 4)
            {
                difficultyType = MiniGameDifficulty.Hard;
            }
            else if (difficultyId == 5)
            {
                difficultyType = MiniGameDifficulty.SuperHard;
            }
            else if (difficultyId == 6)
            {
                difficultyType = MiniGameDifficulty.Nightmare;
            }
            string minScoreText = !string.IsNullOrEmpty(inpMinScore.text) ? inpMinScore.text : "1";
            int minScore = int.Parse(minScoreText);
            string maxScoreText = !string.IsNullOrEmpty(inpMaxScore.text) ? inpMaxScore.text : "1";
            int maxScore = int.Parse(maxScoreText);
            string energiesText = !string.IsNullOrEmpty(inpEnergies.text) ? inpEnergies.text : "4";
            int energies = int.Parse(energiesText);
            string rTimeText = !string.IsNullOrEmpty(inpRecoverTime.text) ? inpRecoverTime.text : "3600";
            int rTime = int.Parse(rTimeText);
            string oppText = !string.IsNullOrEmpty(inpOpportunities.text) ? inpOpportunities.text : "5";
            int opportunities = int.Parse(oppText);
            string requirementText = !string.IsNullOrEmpty(inpEventIdLock.text) ? inpEventIdLock.text : string.Empty;
            bool isMain = tglMainTier.isOn;

            //If data is not valid, show it!
            if (milestones.Count == 0)
            {
                // An empty step list is the only input that blocks generation; the tier values are
                // not range-checked.
                validData = false;
                txtError.text = "Steps are missing!";
            }

            txtError.color = validData ? Color.green : Color.red;
            txtError.gameObject.SetActive(true);

            if (validData)
            {
                EventTierKickToTargetsDataDefinition jsonToEncode = new EventTierKickToTargetsDataDefinition()
                {
                    difficulty = difficultyType,
                    minScore = minScore,
                    maxScore = maxScore,
                    energies = energies,
                    energyRecoverTime = rTime,
                    oportunitiesPerEnergy = opportunities,
                    requirement = requirementText,
                    isMainTier = isMain,
                };
                int totalComplete = 0;
                // Steps keep list order, and the array holds the same objects as milestones, not
                // copies.
                jsonToEncode.steps = new EventMilestoneKickToTargets[milestones.Count];
                int i = 0;
                foreach (EventMilestoneKickToTargets milestone in milestones)
                {
                    jsonToEncode.steps[i] = milestones[i];
                    // The tier's complete is the sum of all step goals; for example, steps of 5, 5
                    // and 10 goals give 20.
                    totalComplete += jsonToEncode.steps[i].complete;
                    i++;
                }


                jsonToEncode.complete = totalComplete;

                string json = JsonUtility.ToJson(jsonToEncode);
                // The JSON is Base64-encoded into inpData, the same field LoadData reads, so a
                // generated string can be loaded back.
                string encoded = StringUtil.EncodeTo64(json);
                inpData.text = encoded;
            }
        }

        void AddMilestone()
        {
            // Passing no row makes UpdateMilestone append a new step.
            UpdateMilestone();
        }

        void EditMilestone(ShootOnTargetsMilestoneEditorData data)
        {
            // Copies the row's stored values into the inputs so they can be changed and written
            // back through SaveData.
            inpPlayerId.text = data.playerId;
            drpLocations.value = data.locationId;
            drpRewards.value = data.rewardId;
            inpRewardAmount.text = data.rewardAmount;
            inpGoals.text = data.complete.ToString();
            editingMilestone = data;
        }
        #endregion
    }
}
