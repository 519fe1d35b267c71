using UnityEngine;

/// <summary>
/// Follows the player along x on the main camera and moves the orthographic size towards the
/// size set, over frames.
/// </summary>
public class CameraController : MonoBehaviour
{
    private const float OrthoSizeChangeTime = 0.5f;

    /// <summary>
    /// Where the player sits relative to the camera centre; the camera follows at player x minus
    /// this offset.
    /// </summary>
    public Vector2 cameraOffset;

    private Camera _camera;
    private float _defaultOrthoSize;
    private float _targetOrthoSize;
    private float _orthoSizeSpeed;
    private Vector2 _pan;
    private bool _haltX;

    /// <summary>
    /// Fetched on first use, since the UI reads the camera rect before this Awake may have run.
    /// </summary>
    public Camera Camera
    {
        get
        {
            if (_camera == null)
            {
                _camera = GetComponent<Camera>();
            }
            return _camera;
        }
    }

    /// <summary>
    /// Holds the camera's x where it is until the player walks.
    /// </summary>
    public bool HaltX
    {
        set { _haltX = value; }
    }

    public CameraStateData cameraStateData
    {
        get
        {
            return new CameraStateData
            {
                position = (SerializableV2)transform.position,
                orthoSize = Camera.orthographicSize
            };
        }
        set
        {
            Vector3 position = (Vector3)value.position;
            position.z = transform.position.z;
            transform.position = position;

            // A state saved without a size (orthoSize 0) keeps the current size.
            if (value.orthoSize > 0f)
            {
                Camera.orthographicSize = value.orthoSize;
                _targetOrthoSize = value.orthoSize;
            }
        }
    }

    private void Awake()
    {
        _defaultOrthoSize = Camera.orthographicSize;
        _targetOrthoSize = _defaultOrthoSize;
    }

    private void Update()
    {
        if (Camera.orthographicSize != _targetOrthoSize)
        {
            Camera.orthographicSize = Mathf.MoveTowards(Camera.orthographicSize, _targetOrthoSize, _orthoSizeSpeed * Time.deltaTime);
        }

        PlayerController player = Singleton<GameManager>.instance.PlayerController;
        if (_haltX && player.normalizedHorizontalSpeed != 0f)
        {
            _haltX = false;
        }

        if (!_haltX)
        {
            Vector3 position = transform.position;
            position.x = player._transform.position.x - cameraOffset.x + _pan.x;
            transform.position = position;
        }
    }

    public void CenterCamera(Vector3 center)
    {
        Vector3 position = transform.position;
        position.x = center.x + _pan.x;
        position.y = center.y + _pan.y;
        transform.position = position;
    }

    /// <summary>
    /// Shifts the view by pan until ExitCameraPanner.
    /// </summary>
    public void EnterCameraPanner(Vector2 pan)
    {
        ExitCameraPanner();
        _pan = pan;
        transform.position += (Vector3)_pan;
    }

    public void ExitCameraPanner()
    {
        transform.position -= (Vector3)_pan;
        _pan = Vector2.zero;
    }

    public float GetCameraOrthoSize()
    {
        return Camera.orthographicSize;
    }

    /// <summary>
    /// The size reaches the new value after OrthoSizeChangeTime seconds, whatever the distance.
    /// </summary>
    public void SetCameraOrthoSize(float orthoSize)
    {
        _targetOrthoSize = orthoSize;
        _orthoSizeSpeed = Mathf.Abs(orthoSize - Camera.orthographicSize) / OrthoSizeChangeTime;
    }

    /// <summary>
    /// Drops the x halt and the offset and snaps back to the starting size; the position stays.
    /// </summary>
    public void ResetCamera()
    {
        _haltX = false;
        cameraOffset = Vector2.zero;
        Camera.orthographicSize = _defaultOrthoSize;
        _targetOrthoSize = _defaultOrthoSize;
    }
}
