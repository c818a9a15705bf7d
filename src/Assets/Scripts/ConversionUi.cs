/*
 * Binds one slider to the global audio volume and another to the camera's mouse sensitivity,
 * loading current values at Start and pushing each later slider change back.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConversionUi : MonoBehaviour
{
    public Slider _mainSlider; 
    public Slider _sliderSensibiliter; 
    private GestAudio _audio;
    public MouvementCamera _cam;

    void Start()
    {
        _audio = GestAudio.instance;
        // Values are loaded before the listeners are added, so this initial assignment triggers no
        // write-back.
        _mainSlider.value = _audio.volumeGlobal;
        // The slider holds sensitivity divided by 500, so 250 shows as 0.5 and ChangerSensibiliter
        // multiplies back.
        _sliderSensibiliter.value = _cam.sensibiliteSouris / 500;
        _mainSlider.onValueChanged.AddListener((v) => {
            ChangerSonUi();
        });
        _sliderSensibiliter.onValueChanged.AddListener((v) => {
            ChangerSensibiliter();
        });
    }
    private void ChangerSonUi()
    {
        _audio.ChangerVolumeGlobal(_mainSlider.value);
    }
    private void ChangerSensibiliter()
    {
        _cam.sensibiliteSouris =_sliderSensibiliter.value * 500;
    }

}
