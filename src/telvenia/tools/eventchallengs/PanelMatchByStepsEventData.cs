/*
 * Builds the Base64 text for a match event tier made of steps, and reads such text back into the
 * editor. Each step is held twice: as an EventMilestoneMatch in milestones and as a row spawned
 * from prefabDataStep under contents, kept in milestoneObjs at the same index. Add validates the
 * step fields and appends both copies. Clicking a row calls EditMilestone, which fills the fields
 * and remembers the row so Save can write changes into both copies. Generate packs the tier fields
 * and the steps into an EventTierMatchDataDefinition, serializes it with JsonUtility and writes
 * the encoded text out; Load reverses that and rebuilds both lists.
 */
namespace telvenia.tools.eventchallengs {
using System.Collections.Generic;

using System;

using UnityEngine.UI;

using UnityEngine;

public class PanelMatchByStepsEventData : MonoBehaviour {
		//==================================
		public InputField inpData;
		public InputField inpStartLevel;
		public InputField inpEndLevel;
		public InputField inpScore;
		public InputField inpEnergies;
		public InputField inpRecoverTime;
		public InputField inpOpportunities;
		public InputField inpEventIdLock;
		public Toggle tglMainTier;

		public InputField inpTeamA;
		public InputField inpTeamB;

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

		//==================================
		IList<EventMilestoneMatch> milestones;
		/// <summary>
		/// The row last picked through EditMilestone. SaveData does nothing until one is set, and
		/// it is kept after saving, so later saves go to the same step.
		/// </summary>
		MatchMilestoneEditorData editingMilestone;
		/// <summary>
		/// Spawned row objects, in the same order as milestones; LoadData destroys all of them
		/// before rebuilding.
		/// </summary>
		IList<GameObject> milestoneObjs;

		#region monobehaviour

		/// <summary>
		/// Wires the four buttons, hides the message and creates the empty lists, so the lists
		/// exist before any button handler runs. Dropdown indices are later cast straight to
		/// LocationType and PrizeItemType, which matches these option lists when the enum values
		/// run 0, 1, 2 and so on.
		/// </summary>
		void Start()
		{
			btnGenerate.onClick.AddListener(Generate);
			btnAdd.onClick.AddListener(AddMilestone);
			btnLoad.onClick.AddListener(LoadData);
			btnSave.onClick.AddListener(SaveData);
			txtError.gameObject.SetActive(false);

			milestones = new List<EventMilestoneMatch>();
			milestoneObjs = new List<GameObject>();

			drpLocations.ClearOptions();
			drpLocations.AddOptions(new List<string>(Enum.GetNames(typeof(LocationType))));
			drpLocations.value = 0;
			drpRewards.ClearOptions();
			drpRewards.AddOptions(new List<string>(Enum.GetNames(typeof(PrizeItemType))));
			drpRewards.value = 0;
		}

		void Update()
		{
			
		}

		#endregion

		/// <summary>
		/// Returns to the home panel; Start wires no button to it.
		/// </summary>
		public void GoBack()
		{
			eventChallengesPanelsSwap.ShowPanel("PnlHome");
		}

		public void LoadData()
		{
			//if load
			if (!string.IsNullOrEmpty(inpData.text))
			{
				// LoadFromB64 returns null only for empty text, which the guard above already
				// rules out; bad Base64 or JSON fails inside the decode or parse, before the old
				// steps are cleared.
				var dataDefinition = LoadFromB64<EventTierMatchDataDefinition>(inpData.text);
				milestones.Clear();
				if(milestoneObjs.Count > 0)
				{
					for (int i = 0; i < milestoneObjs.Count;++i)
					{
						// Each row is detached from contents and destroyed at once rather than at
						// the end of the frame, so the rows built below never sit in contents
						// beside the old ones.
						milestoneObjs[i].transform.parent = null;
						DestroyImmediate(milestoneObjs[i]);
					}
				}
				milestoneObjs.Clear();

				// The loaded values are written back into the tier fields, which Generate reads
				// again, so loading and then generating carries these settings over.
				inpStartLevel.text = dataDefinition.startDifficultyLevel.ToString();
				inpEndLevel.text = dataDefinition.endDifficultyLevel.ToString();
				inpScore.text = dataDefinition.score.ToString();
				inpEnergies.text = dataDefinition.energies.ToString();
				inpRecoverTime.text = dataDefinition.energyRecoverTime.ToString();
				inpOpportunities.text = dataDefinition.oportunitiesPerEnergy.ToString();
				inpEventIdLock.text = dataDefinition.requirement;
				tglMainTier.isOn = dataDefinition.isMainTier;

				// i2 gives each row its position in milestones, which UpdateMilestone later uses
				// as the index of the step to change.
				int i2 = 0;
				int completeGlobal = 0;
				foreach (var step in dataDefinition.steps)
				{
					// Enums are handed to the row as ints so they line up with the dropdown
					// indices that EditMilestone sets; a fresh EventMilestoneMatch is built for
					// the list from the same step values.
					var milestonrEditorData = Instantiate(prefabDataStep);
					milestonrEditorData.GetComponent<MatchMilestoneEditorData>().Initialize(i2, EditMilestone, step.teamA, step.teamB, (int)step.locationId, (int)step.rewardType, step.rewardAmount, step.complete);
					milestonrEditorData.transform.parent = contents;

					EventMilestoneMatch milestone = new EventMilestoneMatch { teamA = step.teamA, teamB = step.teamB, locationId = step.locationId, rewardType = step.rewardType, rewardAmount = step.rewardAmount, complete = step.complete };
					milestones.Add(milestone);
					milestoneObjs.Add(milestonrEditorData);

					completeGlobal += step.complete;
					i2++;
				}
				dataDefinition.complete = completeGlobal;
			}
		}

		/// <summary>
		/// Bound to the Save button. With no row picked yet nothing happens; otherwise the current
		/// field values replace the picked step.
		/// </summary>
		void SaveData()
		{
			//click en pintar y cambiar en la data
			if(editingMilestone != null)
			{
				UpdateMilestone(editingMilestone);
			}
		}

		/// <summary>
		/// Decodes with StringUtil.DecodeFrom64, then JsonUtility.FromJson builds an E from the
		/// JSON text; E must derive from EventChallengeBaseDataDefinition and have a parameterless
		/// constructor.
		/// </summary>
		E LoadFromB64<E>(string base64) where E : EventChallengeBaseDataDefinition, new()
		{
			if (!string.IsNullOrEmpty(base64))
			{
				var decoded64 = StringUtil.DecodeFrom64(base64);
				var data = JsonUtility.FromJson<E>(decoded64);
				return data;
			}
			return null;
		}

		/// <summary>
		/// Validates the step fields, then appends a new step when called with no row (from Add) or
		/// overwrites the given row and its milestones entry (from Save). Team B is required and
		/// team A may be empty, but any id given must exist in the team master list. When several
		/// checks fail, the last message wins: an empty team B together with an unknown team A
		/// shows the team A message.
		/// </summary>
		public void UpdateMilestone(MatchMilestoneEditorData milestoneEditorData = null)
		{
			// The message is hidden and reset first so it always reflects this attempt; it is
			// shown again after validation.
			txtError.gameObject.SetActive(false);
			txtError.text = "Success!";
			bool isValid = true;

			var teamB = inpTeamB.text;
			if (string.IsNullOrEmpty(teamB))
			{
				txtError.text = "Team Rival id no válido";
				isValid = false;
			}
			else if (!string.IsNullOrEmpty(teamB) && MasterList<TeamMasterList, TeamEntry>.Instance.GetEntryById(teamB) == null)
			{
				txtError.text = "Team Rival id no válido";
				isValid = false;
			}

			var teamA = inpTeamA.text;
			if (!string.IsNullOrEmpty(teamA) && MasterList<TeamMasterList, TeamEntry>.Instance.GetEntryById(teamA) == null)
			{
				txtError.text = "Team Player no válido";
				isValid = false;
			}

			int scorePerGoal = !string.IsNullOrEmpty(inpScore.text) ? int.Parse(inpScore.text) : 10;

			int locationId = drpLocations.value;
            string location = System.Enum.GetName(typeof(LocationType), locationId);
			int rewardId = drpRewards.value;
            string reward = Enum.GetName(typeof(PrizeItemType), rewardId);
			// An empty reward amount defaults to "1" and stays text; empty goals default to 5.
			// Non-numeric goals make int.Parse throw here, while the message is still hidden.
			string rewardAmount = !string.IsNullOrEmpty(inpRewardAmount.text) ? inpRewardAmount.text : "1";
			string goals = !string.IsNullOrEmpty(inpGoals.text) ? inpGoals.text : "5";
			int goalAmount = int.Parse(goals);

			txtError.color = !isValid ? Color.red : Color.green;
			txtError.gameObject.SetActive(true);

			if (isValid)
			{
				if(milestoneEditorData == null)
				{
					var milestonrEditorData = Instantiate(prefabDataStep);

					// milestones.Count taken before Add is the new step's index: with two steps
					// already, the new row gets 2.
					milestonrEditorData.GetComponent<MatchMilestoneEditorData>().Initialize(milestones.Count, EditMilestone, teamA, teamB, locationId, rewardId, rewardAmount, goalAmount);
					milestonrEditorData.transform.parent = contents;

					EventMilestoneMatch milestone = new EventMilestoneMatch { teamA = teamA, teamB=teamB, locationId =(LocationType)locationId, rewardType = (PrizeItemType)rewardId, rewardAmount = rewardAmount, complete = goalAmount };
					milestones.Add(milestone);
					milestoneObjs.Add(milestonrEditorData);
				}
				else
				{
					// milestoneId is used as the index into milestones, so it must equal the
					// position the row was given at Initialize.
					milestoneEditorData.Refresh(teamA, teamB, locationId, rewardId, rewardAmount, goalAmount);

					milestones[milestoneEditorData.milestoneId].teamA = teamA;
					milestones[milestoneEditorData.milestoneId].teamB = teamB;
					milestones[milestoneEditorData.milestoneId].locationId = (LocationType)locationId;
					milestones[milestoneEditorData.milestoneId].rewardType = (PrizeItemType)rewardId;
					milestones[milestoneEditorData.milestoneId].rewardAmount = rewardAmount;
					milestones[milestoneEditorData.milestoneId].complete = goalAmount;
				}
			}
		}

		/// <summary>
		/// Reads the tier fields, with defaults for empty ones: start level 1, end level 30, score
		/// 10, energies 4, recover time 3600, opportunities 5 and no requirement. A non-numeric
		/// entry makes int.Parse throw before any message is shown. Nothing is built while the step
		/// list is empty.
		/// </summary>
		public void Generate()
		{
			txtError.gameObject.SetActive(false);
			txtError.text = "Success!";
			bool isValid = true;

			string start = !string.IsNullOrEmpty(inpStartLevel.text) ? inpStartLevel.text : "1";
			int startAmount = int.Parse(start);
			string end = !string.IsNullOrEmpty(inpEndLevel.text) ? inpEndLevel.text : "30";
			int endAmount = int.Parse(end);

			int scorePerGoal = !string.IsNullOrEmpty(inpScore.text) ? int.Parse(inpScore.text) : 10;

			string energies = !string.IsNullOrEmpty(inpEnergies.text) ? inpEnergies.text : "4";
			int energyAmount = int.Parse(energies);
			string recover = !string.IsNullOrEmpty(inpRecoverTime.text) ? inpRecoverTime.text : "3600";
			int recoverAmount = int.Parse(recover);
			string opportunity = !string.IsNullOrEmpty(inpOpportunities.text) ? inpOpportunities.text : "5";
			int opportunitiesAmount = int.Parse(opportunity);
			string lockEvent = !string.IsNullOrEmpty(inpEventIdLock.text) ? inpEventIdLock.text : string.Empty;
			bool tierMain = tglMainTier.isOn;

			if (milestones.Count == 0)
			{
				isValid = false;
				txtError.text = "Steps are missing!";
			}

			txtError.color = !isValid ? Color.red : Color.green;
			txtError.gameObject.SetActive(true);

			if (isValid)
			{
				EventTierMatchDataDefinition dataDefinition = new EventTierMatchDataDefinition {startDifficultyLevel = startAmount, endDifficultyLevel = endAmount, score=scorePerGoal,
				energies = energyAmount, energyRecoverTime = recoverAmount, oportunitiesPerEnergy = opportunitiesAmount, requirement = lockEvent, isMainTier = tierMain};
				
				// complete is the sum of every step's goal count; steps of 5, 3 and 7 give 15.
				int completeGlobal = 0;
				//bucle de steps
				dataDefinition.steps = new EventMilestoneMatch[milestones.Count];
				int count = 0;
				foreach (var step in milestones)
				{
					dataDefinition.steps[count] = milestones[count];
					completeGlobal += dataDefinition.steps[count].complete;
					count++;
				}

				dataDefinition.complete = completeGlobal;
	
				string str = JsonUtility.ToJson(dataDefinition);
				// The encoded text is written to inpData, where LoadData reads it back.
				string encoded64 = StringUtil.EncodeTo64(str);
				inpData.text = encoded64;
			}
		}

		/// <summary>
		/// Passes no row, so a new step is appended even while a row is picked for editing.
		/// </summary>
		void AddMilestone()
		{
			UpdateMilestone();
		}

		/// <summary>
		/// Handed to every row at Initialize. It copies the row's values into the step fields, sets
		/// the dropdowns by index and records the row for SaveData; nothing changes in the data
		/// until Save or Add is clicked.
		/// </summary>
		void EditMilestone(MatchMilestoneEditorData data)
		{
			inpTeamA.text = data.teamA;
			inpTeamB.text = data.teamB;
			drpLocations.value = data.locationId;
			drpRewards.value = data.rewardId;
			inpRewardAmount.text = data.rewardAmount;
			inpGoals.text = data.complete.ToString();
			//set value to data to edit
			editingMilestone = data;
		}
	}
}
