using UnityEngine;

// Slider de volume (musica ou efeitos): guarda o valor escolhido e o aplica aos sons ligados a ele
public class script_sliderVolume : MonoBehaviour {
	public string chavePreferencia = "VolumeMusica";
	public AudioSource[] sons = new AudioSource[0];

	public void OnSliderChange() {
		float volume = GetComponent<UISlider>().value;
		PlayerPrefs.SetFloat(chavePreferencia, volume);
		foreach (AudioSource som in sons) {
			som.volume = volume;
			if (som.GetComponent<script_volumeOriginal>()) {
				som.GetComponent<script_volumeOriginal>().volume = volume;
			}
		}
	}
}
