/*
 * Builds the Base64 text for a penalty event tier made of steps, and reads such text back into the
 * editor. Each step is held as an EventMilestonePenalty in milestones and as a row spawned from
 * prefabDataStep under contents, kept in milestoneObjs at the same index. Add validates player and
 * goalkeeper ids and appends both copies. A clicked row calls EditMilestone, which fills the
 * fields so Save can overwrite that step. Generate serializes the tier fields and steps as an
 * EventTierPenaltyDataDefinition into the data field, and Load rebuilds both lists from that text.
 */
namespace telvenia.tools.eventchallengs {
using System.Collections.Generic;

using System;

using UnityEngine.UI;

using UnityEngine;

public class PanelPenaltyByStepsEventData : MonoBehaviour {
		//==================================
		public InputField inpData;
		public InputField inpStartLevel;
		public InputField inpEndLevel;
		public InputField inpEnergies;
		public InputField inpRecoverTime;
		public InputField inpOpportunities;
		public InputField inpEventIdLock;
		public Toggle tglMainTier;

		public InputField inpPlayerId;
		public InputField inpGoalkeeperId;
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
		IList<EventMilestonePenalty> milestones;
		/// <summary>
		/// The row last picked through EditMilestone. SaveData ignores clicks until one is set, and
		/// it stays set after saving.
		/// </summary>
		MilestoneEditorData editingMilestone;
		/// <summary>
		/// Spawned row objects in the same order as milestones, so a row's index also finds its
		/// step.
		/// </summary>
		IList<GameObject> milestoneObjs;

		#region monobehaviour

		/// <summary>
		/// Wires the buttons and creates the lists before any handler can run. The dropdowns list
		/// the enum names, and later code casts the selected index straight to LocationType or
		/// PrizeItemType, which fits when the enum values run 0, 1, 2 and so on.
		/// </summary>
		void Start()
		{
			btnGenerate.onClick.AddListener(Generate);
			btnAdd.onClick.AddListener(AddMilestone);
			btnLoad.onClick.AddListener(LoadData);
			btnSave.onClick.AddListener(SaveData);
			txtError.gameObject.SetActive(false);

			milestones = new List<EventMilestonePenalty>();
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

		public void GoBack()
		{
			eventChallengesPanelsSwap.ShowPanel("PnlHome");
		}

		public void LoadData()
		{
			//if load
			if (!string.IsNullOrEmpty(inpData.text))
			{
				// An empty data field skips loading entirely. Bad Base64 or JSON throws here,
				// before the existing steps are cleared, so the current steps stay in place.
				var dataDefinition = LoadFromB64<EventTierPenaltyDataDefinition>(inpData.text);
				milestones.Clear();
				if(milestoneObjs.Count > 0)
				{
					for (int i = 0; i < milestoneObjs.Count;++i)
					{
						// Rows are detached and destroyed immediately, so contents holds only the
						// rows rebuilt below.
						milestoneObjs[i].transform.parent = null;
						DestroyImmediate(milestoneObjs[i]);
					}
				}
				milestoneObjs.Clear();

				// Loaded values go back into the tier fields that Generate reads, so loading and
				// then generating carries the goalkeeper levels, energy settings and requirement
				// over.
				inpStartLevel.text = dataDefinition.goalkeeperLevelStart.ToString();
				inpEndLevel.text = dataDefinition.goalkeeperLevelEnd.ToString();
				inpEnergies.text = dataDefinition.energies.ToString();
				inpRecoverTime.text = dataDefinition.energyRecoverTime.ToString();
				inpOpportunities.text = dataDefinition.oportunitiesPerEnergy.ToString();
				inpEventIdLock.text = dataDefinition.requirement;
				tglMainTier.isOn = dataDefinition.isMainTier;

				// i2 is each step's position in milestones, which the row later reports back as
				// milestoneId.
				int i2 = 0;
				int completeGlobal = 0;
				foreach (var step in dataDefinition.steps)
				{
					var milestonrEditorData = Instantiate(prefabDataStep);
					milestonrEditorData.GetComponent<MilestoneEditorData>().Initialize(i2, EditMilestone, step.playerId, step.goalkeeperId, (int)step.locationId, (int)step.rewardType, step.rewardAmount, step.complete);
					milestonrEditorData.transform.parent = contents;

					EventMilestonePenalty milestone = new EventMilestonePenalty { playerId = step.playerId, goalkeeperId = step.goalkeeperId, locationId = step.locationId, rewardType = step.rewardType, rewardAmount = step.rewardAmount, complete = step.complete };
					milestones.Add(milestone);
					milestoneObjs.Add(milestonrEditorData);

					completeGlobal += step.complete;
					i2++;
				}
				dataDefinition.complete = completeGlobal;
			}
		}

		/// <summary>
		/// Bound to the Save button; it writes the current fields into the picked step only when a
		/// row has been picked.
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
		/// Decodes the Base64 text and lets JsonUtility.FromJson fill a new E; empty text returns
		/// null.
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
		/// Appends a new step when no row is given, or updates the given row and its list entry.
		/// The goalkeeper id is required and the player id may be empty, but each id given must
		/// exist in the player properties master list. When both fail, the player message shows,
		/// since it is written last.
		/// </summary>
		public void UpdateMilestone(MilestoneEditorData milestoneEditorData = null)
		{
			txtError.gameObject.SetActive(false);
			txtError.text = "Success!";
			bool isValid = true;

			var goalkeeper = inpGoalkeeperId.text;
			if (string.IsNullOrEmpty(goalkeeper))
			{
				txtError.text = "Goalkeeper id no válido";
				isValid = false;
			}
			else if (!string.IsNullOrEmpty(goalkeeper) && MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(goalkeeper) == null)
			{
				txtError.text = "Goalkeeper id no válido";
				isValid = false;
			}

			var player = inpPlayerId.text;
			if (!string.IsNullOrEmpty(player) && MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(player) == null)
			{
				txtError.text = "Player id no válido";
				isValid = false;
			}

			int locationId = drpLocations.value;
            string location = System.Enum.GetName(typeof(LocationType), locationId);
			int rewardId = drpRewards.value;
            string reward = Enum.GetName(typeof(PrizeItemType), rewardId);
			// Empty reward amount defaults to "1" and is kept as text; empty goals default to 5.
			// Non-numeric goals make int.Parse throw while the message is still hidden.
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

					// milestones.Count read before Add is the new step's index, so the row and its
					// list entry share a position.
					milestonrEditorData.GetComponent<MilestoneEditorData>().Initialize(milestones.Count, EditMilestone, player, goalkeeper, locationId, rewardId, rewardAmount, goalAmount);
					milestonrEditorData.transform.parent = contents;

					EventMilestonePenalty milestone = new EventMilestonePenalty { playerId = player, goalkeeperId = goalkeeper, locationId =(LocationType)locationId, rewardType = (PrizeItemType)rewardId, rewardAmount = rewardAmount, complete = goalAmount };
					milestones.Add(milestone);
					milestoneObjs.Add(milestonrEditorData);
				}
				else
				{
					// milestoneId indexes milestones directly, so it must equal the position the
					// row was given at Initialize.
					milestoneEditorData.Refresh(player, goalkeeper, locationId, rewardId, rewardAmount, goalAmount);

					milestones[milestoneEditorData.milestoneId].playerId = player;
					milestones[milestoneEditorData.milestoneId].goalkeeperId = goalkeeper;
					milestones[milestoneEditorData.milestoneId].locationId = (LocationType)locationId;
					milestones[milestoneEditorData.milestoneId].rewardType = (PrizeItemType)rewardId;
					milestones[milestoneEditorData.milestoneId].rewardAmount = rewardAmount;
					milestones[milestoneEditorData.milestoneId].complete = goalAmount;
				}
			}
		}

		/// <summary>
		/// Defaults apply to empty fields: goalkeeper level start 1 and end 30, energies 4, recover
		/// time 3600, opportunities 5 and no requirement. Non-numeric text makes int.Parse throw
		/// before any message appears. With no steps the message turns red and nothing is written.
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
				EventTierPenaltyDataDefinition dataDefinition = new EventTierPenaltyDataDefinition {goalkeeperLevelStart = startAmount, goalkeeperLevelEnd = endAmount, 
				energies = energyAmount, energyRecoverTime = recoverAmount, oportunitiesPerEnergy = opportunitiesAmount, requirement = lockEvent, isMainTier = tierMain};
				
				// complete totals the goal counts of every step; for steps of 5 and 5 it is 10.
				int completeGlobal = 0;
				//bucle de steps
				dataDefinition.steps = new EventMilestonePenalty[milestones.Count];
				int count = 0;
				foreach (var step in milestones)
				{
					dataDefinition.steps[count] = milestones[count];
					completeGlobal += dataDefinition.steps[count].complete;
					count++;
				}

				dataDefinition.complete = completeGlobal;
	
				string str = JsonUtility.ToJson(dataDefinition);
				// The encoded text is written to the data field.
				string encoded64 = StringUtil.EncodeTo64(str);
				inpData.text = encoded64;
			}
		}

		/// <summary>
		/// Always appends, because no row is passed, even while a row is picked for editing.
		/// </summary>
		void AddMilestone()
		{
			UpdateMilestone();
		}

		/// <summary>
		/// Given to every row at Initialize; it loads the row's values into the fields, sets the
		/// dropdowns by index and records the row for SaveData.
		/// </summary>
		void EditMilestone(MilestoneEditorData data)
		{
			inpPlayerId.text = data.playerId;
			inpGoalkeeperId.text = data.goalkeeperId;
			drpLocations.value = data.locationId;
			drpRewards.value = data.rewardId;
			inpRewardAmount.text = data.rewardAmount;
			inpGoals.text = data.complete.ToString();
			//set value to data to edit
			editingMilestone = data;
		}
	}
}
