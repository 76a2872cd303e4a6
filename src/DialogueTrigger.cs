/*
 * Starts its dialogue on the first player contact, then waits for the manager to report the
 * conversation over before destroying itself.
 */
using UnityEngine;

public class DialogueTrigger : MonoBehaviour
{
    public Dialogue dialogue;
    private bool dialogueStarted = false;

    public void TriggerDialogue()
    {
        // Guards against starting the same dialogue twice on repeated contacts.
        if (!dialogueStarted)
        {
            dialogueStarted = true;
            FindObjectOfType<DialogueManager>().StartDialogue(dialogue);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player")) 
        {
            TriggerDialogue();
            StartCoroutine(DestroyAfterDialogue()); 
        }
    }

    private System.Collections.IEnumerator DestroyAfterDialogue()
    {
        // Polls once per frame, using whichever DialogueManager FindObjectOfType returns.
        while (FindObjectOfType<DialogueManager>().IsDialogueActive())
        {
            yield return null;
        }
        Destroy(gameObject);
    }
}
