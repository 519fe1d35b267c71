using Cat.CatCulling;
using UnityEngine;

/// <summary>
/// Moves its object around its starting position on a sine: amplitude times sin of 2*PI*frequency
/// times the time it has run. The time only runs while the component is enabled.
/// </summary>
public class SineBehaviour : CullableMonobehaviour
{
    [SerializeField] private Vector3 amplitude = new Vector3(0f, 0.25f, 0f);
    [SerializeField] private float frequency = 0.5f;

    private float _time;
    private bool _stopped;
    private bool _hasStartPosition;
    private Vector3 _startPosition;

    /// <summary>
    /// The local position when first needed, taken as the centre of the movement.
    /// </summary>
    private Vector3 StartPosition
    {
        get
        {
            if (!_hasStartPosition)
            {
                _startPosition = transform.localPosition;
                _hasStartPosition = true;
            }
            return _startPosition;
        }
    }

    private void Update()
    {
        if (_stopped)
        {
            return;
        }

        _time += Time.deltaTime;
        ApplyPosition();
    }

    public float GetTime()
    {
        return _time;
    }

    public void SetTime(float time)
    {
        _time = time;
        ApplyPosition();
    }

    public void GotoStartingPos()
    {
        _time = 0f;
        _stopped = false;
        transform.localPosition = StartPosition;
    }

    /// <summary>
    /// Holds the object where it is; culling re-enabling the component does not restart it.
    /// </summary>
    public void StopMovement()
    {
        _stopped = true;
    }

    private void ApplyPosition()
    {
        transform.localPosition = StartPosition + amplitude * Mathf.Sin(2f * Mathf.PI * frequency * _time);
    }
}
