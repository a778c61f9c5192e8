/*
 * Shows the current quality level index and steps it up or down, saving each change under
 * "quality".
 */
using UnityEngine;
using UnityEngine.UI;
public class SettingsPanel : MonoBehaviour {
	public Text quality;
	void Start () {
		if(quality) quality.text = QualitySettings.GetQualityLevel().ToString();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void QualityNext(){
		QualitySettings.IncreaseLevel();
		SetQuality();
	}
	public void QualityPrev(){
		QualitySettings.DecreaseLevel();
		SetQuality();
	}
	public void SetQuality()
	{
		// Saved immediately so the chosen level is kept even if the app quits abruptly.
		PlayerPrefs.SetInt("quality",QualitySettings.GetQualityLevel());
		PlayerPrefs.Save();
		
		if(quality) quality.text = QualitySettings.GetQualityLevel().ToString();
	}
}
