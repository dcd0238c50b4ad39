/*
 * Builds a single penalty event definition and copies its Base64 JSON to the clipboard. Generate
 * reads the goal count, checks the player and goalkeeper ids against the player properties master
 * list, and shows the result in red or green. Only when every check passes does it serialize an
 * EventChallengePenaltyDataDefinition.
 */
namespace telvenia.tools.eventchallengs {
using UnityEngine.UI;

using UnityEngine;

public class PanelPenaltyEventData : MonoBehaviour {
		//==================================
		public InputField inpPlayer;
		public InputField inpGoalkeeper;
		public InputField inpGoals;
		public Text txtError;

	    public Button btnGenerate;

		public EventChallengesPanelsSwap eventChallengesPanelsSwap;

		//==================================

		#region monobehaviour

		void Start()
		{
			btnGenerate.onClick.AddListener(Generate);
			txtError.gameObject.SetActive(false);
		}

		#endregion

		public void GoBack()
		{
			eventChallengesPanelsSwap.ShowPanel("PnlHome");
		}

		/// <summary>
		/// Empty goals default to 5, and non-numeric text makes int.Parse throw before any message
		/// is shown. The goalkeeper id is required and the player id may be empty, but any id given
		/// must exist. If both checks fail, the player message shows, as it is written last.
		/// </summary>
		public void Generate()
		{
			txtError.gameObject.SetActive(false);
			txtError.text = "Success!";
			bool isValid = true;

			string goals = !string.IsNullOrEmpty(inpGoals.text) ? inpGoals.text : "5";
			int goalAmount = int.Parse(goals);

			string goalkeeper = inpGoalkeeper.text;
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

			string player = inpPlayer.text;
			if (!string.IsNullOrEmpty(player) && MasterList<PlayerPropertiesMasterList, PlayerPropertiesEntry>.Instance.GetEntryById(player) == null)
			{
				txtError.text = "Player id no válido";
				isValid = false;
			}

			txtError.color = !isValid ? Color.red : Color.green;
			txtError.gameObject.SetActive(true);

			if (isValid)
			{
				EventChallengePenaltyDataDefinition dataDefinition = new EventChallengePenaltyDataDefinition {playerId = player, goalkeeperId = goalkeeper, complete = goalAmount};
				string str = JsonUtility.ToJson(dataDefinition);
				// The encoded text is copied to the system clipboard.
				string encoded64 = StringUtil.EncodeTo64(str);
				GUIUtility.systemCopyBuffer = encoded64;
			}
		}
	}
}
