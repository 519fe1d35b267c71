/*
 * A note that is visible only once at least dvdprereq DVDs have been collected.
 */
using UnityEngine;

public class NotesGoldenBehaviour : NotesBehaviour
{
    public ushort dvdprereq;
}
