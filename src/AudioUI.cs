/*
 * Toggle handlers for the music and sound buttons. Each one swaps its button icon, flips its flag
 * and sends the new state to the AudioController as volume 1 or 0.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class AudioUI : MonoBehaviour
{
    public Image[] images;
    public IconReplacer[] sprites;
    [SerializeField] private AudioController ac;

    #region Private Variables
    private bool musicVol = true;
    private bool soundVol = true;
    #endregion

    public void MusicVolume()
    {
        // The icon comes from the state before the flip: if music was on, the Off icon is shown
        // and the volume becomes 0.
        images[0].sprite = musicVol ? sprites[0].Off : sprites[0].On;

        musicVol = !musicVol;

        SetVolume(SourceType.Music, System.Convert.ToInt32(musicVol));
    }

    public void SoundVolume()
    {
        images[1].sprite = soundVol ? sprites[1].Off : sprites[1].On;

        soundVol = !soundVol;

        SetVolume(SourceType.Sound, System.Convert.ToInt32(soundVol));
    }

    private void SetVolume(SourceType sourceType, int volumeState)
    {
        ac.SetVolume(sourceType, volumeState);
    }
}
