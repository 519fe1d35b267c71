/*
 * Drives a note placed in the scene. When the player stands nearly still inside its trigger, it
 * opens the note's dialog, swaps to the read sprite, stops the bobbing, and records the note as
 * read. Leaving the trigger closes the dialog. loadRead gives a note restored from saved data the
 * read look, without playing the sound or counting the note as shown.
 */
using UnityEngine;

public class NotesBehaviour : MonoBehaviour
{
    public int index;
    public bool wasRead;
    public Sprite notesReadSprt;

    [SerializeField] private AudioClip showNoteClip = default;
    [SerializeField] private GameObject glow = default;

    protected bool _isPlayerInBounds;
    private bool showingHud;

    protected SineBehaviour _sineTween;
    protected SpriteRenderer _spriteRenderer;

    // Start is called before the first frame update
    protected void Start()
    {
        _sineTween = GetComponent<SineBehaviour>();
        _spriteRenderer = GetComponent<SpriteRenderer>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            _isPlayerInBounds = true;
        }
    }

    /// <summary>
    /// Setting the bounds flag here as well as in OnTriggerEnter2D keeps it true while the player
    /// stays inside.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        //I dont know why, but sometimes the player stops in the Stay2D, so I force isPlayerInBounds to true 
        if (collision.CompareTag("Player"))
        {
            _isPlayerInBounds = true;
            // showingHud makes the dialog open only once per visit. The velocity check waits until
            // the player has almost stopped, with a speed magnitude below 0.01.
            if (!showingHud && GameManager.instance.PlayerController._velocity.magnitude < 0.01f)
            {
                ShowNote();
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            _isPlayerInBounds = false;

            GameManager.instance.UIManager.HideDialog();
            // Clearing the flag lets the note show again on the next visit.
            showingHud = false;
        }
    }

    private void ShowNote()
    {
        showingHud = true;

        GameManager.instance.UIManager.ShowDialog(index);

        if (_sineTween != null)
            _sineTween.StopMovement();
        if (_spriteRenderer != null)
            _spriteRenderer.sprite = notesReadSprt;

        // The sound and glow appear only on the first reading, but every later visit still counts
        // toward NotesShown and saves the note again.
        if (!wasRead)
        {
            SoundManager.instance.PlayAndDestroy(showNoteClip);
            if (glow)
                glow.SetActive(true);
        }

        wasRead = true;
        InteractionsManager.instance.PseudoSaveNote(index);
        GameManager.instance.NotesShown++;
    }

    public void loadRead()
    {
        wasRead = true;

        if (glow)
            glow.SetActive(true);
        // GetComponent is called again because this can run before Start has cached the
        // components.
        if (_sineTween == null)
            _sineTween = GetComponent<SineBehaviour>();
        // The sine component is destroyed outright here, while ShowNote only stops its movement.
        if (_sineTween != null)
            Destroy(_sineTween);
        _sineTween = null;
        if (_spriteRenderer == null)
            _spriteRenderer = GetComponent<SpriteRenderer>();
        if (_spriteRenderer != null)
            _spriteRenderer.sprite = notesReadSprt;
    }
}
