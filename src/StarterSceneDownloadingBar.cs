/*
 * Shows catalog download progress. Setting the total resets the count and shows the bar, and each
 * finished catalog raises the fill, so 3 of 4 gives 0.75.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarterSceneDownloadingBar : MonoBehaviorSingleton<StarterSceneDownloadingBar> {
	public Image imgFrame;
	public Image imgBar;

	private int numOfDownloadedCatalogs = 0;
	private int totalNumOfCatalogs = 0;

	public void SetTotalNumberOfCatalogsToDownload (int total) {
		this.numOfDownloadedCatalogs = 0;
		this.totalNumOfCatalogs = total;
		imgBar.gameObject.SetActive (true);
		imgFrame.gameObject.SetActive (true);
	}

	public void UpdateNumberOfDownloadedCatalogs () {
		this.numOfDownloadedCatalogs++;
		imgBar.fillAmount = (float) numOfDownloadedCatalogs / totalNumOfCatalogs;
	}
}
