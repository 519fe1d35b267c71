using DG.Tweening;
using UnityEngine;

/// <summary>
/// Moves its object up and down around its starting position with a looping DOTween.
/// </summary>
public class SineTween : MonoBehaviour
{
    [SerializeField] private float amplitude = 0.25f;
    [SerializeField] private float duration = 1f;

    private bool _hasStartPosition;
    private Vector3 _startPosition;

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

    public void GotoStartingPos()
    {
        transform.DOKill(false);
        transform.localPosition = StartPosition;
    }

    /// <summary>
    /// Starts the loop from the starting position: up by amplitude and back, forever.
    /// </summary>
    public void DoTween()
    {
        transform.DOKill(false);
        transform.DOLocalMoveY(StartPosition.y + amplitude, duration).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }
}
