/*
 * Builds a single-match event definition from two team ids and copies its Base64 JSON to the
 * clipboard. Generate checks the ids against the team master list and shows a red or green
 * message. Only when every check passes does it serialize an EventChallengeMatchDataDefinition.
 */
namespace telvenia.tools.eventchallengs {
using UnityEngine.UI;

using UnityEngine;

public class PanelMatchEventData : MonoBehaviour {
		//==================================
		public InputField inpUserTeam;
		public InputField inpRivalTeam;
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
		/// The rival id is required and the user team may be empty, but any id given must exist in
		/// TeamMasterList. goals holds the rival id and goalkeeper the user team id. If both checks
		/// fail, the user team message is the one shown, because it is written last.
		/// </summary>
		public void Generate()
		{
			txtError.gameObject.SetActive(false);
			txtError.text = "Success!";
			bool isValid = true;

			string goals = inpRivalTeam.text;
			if (string.IsNullOrEmpty(goals))
			{
				txtError.text = "Rival team id no válido";
				isValid = false;
			}
			else if (!string.IsNullOrEmpty(goals) && MasterList<TeamMasterList, TeamEntry>.Instance.GetEntryById(goals) == null)
			{
				txtError.text = "Rival team id no válido";
				isValid = false;
			}

			string goalkeeper = inpUserTeam.text;
			if (!string.IsNullOrEmpty(goalkeeper) && MasterList<TeamMasterList, TeamEntry>.Instance.GetEntryById(goalkeeper) == null)
			{
				txtError.text = "User team id no válido";
				isValid = false;
			}

			txtError.color = !isValid ? Color.red : Color.green;
			txtError.gameObject.SetActive(true);

			if (isValid)
			{
				EventChallengeMatchDataDefinition dataDefinition = new EventChallengeMatchDataDefinition {teamUser = goalkeeper, teamRival = goals};
				string str = JsonUtility.ToJson(dataDefinition);
				// The encoded text is copied to the system clipboard.
				string encoded64 = StringUtil.EncodeTo64(str);
				GUIUtility.systemCopyBuffer = encoded64;
			}
		}
	}
}
