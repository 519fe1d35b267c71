using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns the slider's value into a volume whenever the slider moves.
/// </summary>
public abstract class BaseVolumeSliderHandler : MonoBehaviour
{
    [SerializeField] protected Slider mainSlider;

    protected float volume;

    /// <summary>
    /// Listens from Start on, so the stored value put into the slider in Awake is not written back.
    /// </summary>
    protected void Start()
    {
        mainSlider.onValueChanged.AddListener(delegate { ValueChangeCheck(); });
    }

    public virtual void ValueChangeCheck()
    {
        volume = mainSlider.value;
    }
}
