/*
 * When the player enters this trigger, it shows each golden note whose DVD requirement is met.
 * When the player leaves, it hides them all.
 */
using System.Linq;
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class NotesGoldenController : MonoBehaviour
{
    NotesGoldenBehaviour[] goldenNotes;

    void OnTriggerEnter2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
            if (goldenNotes == null)
            {
                // The search runs only on the first entry, so golden notes created afterwards are
                // never picked up.
                goldenNotes = FindObjectsOfType<NotesGoldenBehaviour>();
            }
            CheckIfShouldShowGoldenNotes();

        }
    }

    void OnTriggerExit2D(Collider2D coll)
    {
        if (coll.CompareTag("Player"))
        {
            goldenNotes.ToList().ForEach(n => n.gameObject.SetActive(false));
        }
    }

    void CheckIfShouldShowGoldenNotes()
    {
        foreach (var n in goldenNotes)
        {
            // For example, with 3 DVDs collected, a note with dvdprereq 3 shows and one with
            // dvdprereq 4 stays hidden.
            n.gameObject.SetActive(GameManager.instance.DvdsCollected >= n.dvdprereq);
        }
    }
}
