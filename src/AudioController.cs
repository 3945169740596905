/*
 * Plays and pauses audio sources chosen by SourceType, and ties the sound source to input: moving
 * starts it and releasing pauses it. The volume and clip setters use the same source selection.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    [SerializeField] private AudioSource[] source;

    private void OnEnable()
    {
        InputManager.OnInputMoved += PlaySound;
        InputManager.OnInputRelease += PauseSound;
    }

    private void OnDisable()
    {
        InputManager.OnInputMoved -= PlaySound;
        InputManager.OnInputRelease -= PauseSound;
    }

    /// <summary>
    /// The volume is an int, so callers set whole values; AudioUI passes 0 to mute and 1 for full
    /// volume.
    /// </summary>
    public void SetVolume(SourceType sourceIndex, int value)
    {
        selectSource(sourceIndex).volume = value;
    }

    public void SetClip(SourceType sourceIndex, AudioClip clip)
    {
        selectSource(sourceIndex).clip = clip;
    }

    public void PlayAudio(SourceType sourceIndex = SourceType.Music)
    {
        AudioSource _source = selectSource(sourceIndex);

        // The isPlaying check stops repeated move events from calling Play again while the source
        // is already playing.
        if (!_source.isPlaying)
        {
            _source.Play();
            Debug.Log("Playing");
        }

        Debug.Log("PlayAudio");
    }

    public void PauseAudio(SourceType sourceIndex = SourceType.Music)
    {
        AudioSource _source = selectSource(sourceIndex);

        if (_source.isPlaying)
        {
            _source.Pause();
            Debug.Log("Paused");
        }

        Debug.Log("PauseAudio");
    }

    private void PlaySound() => PlayAudio(SourceType.Sound);

    private void PauseSound() => PauseAudio(SourceType.Sound);

    /// <summary>
    /// When there is more than one source, the enum's integer value is the array index. With
    /// exactly one source, every type maps to source[0].
    /// </summary>
    private AudioSource selectSource(SourceType sourceIndex) =>
            source.Length > 1 ? source[(int)sourceIndex] : source[0];
}
