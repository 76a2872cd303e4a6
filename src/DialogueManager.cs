/*
 * Runs one conversation at a time. StartDialogue queues a Dialogue's sentences and opens the box
 * through the animator, and each sentence is typed out one character at a time. The next sentence
 * follows on Fire1, or after autoAdvanceTime once typing has finished. EndDialogue closes the box
 * and clears the active flag that DialogueTrigger polls.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Collections;

public class DialogueManager : MonoBehaviour
{
    public TMP_Text nameText;
    public TMP_Text dialogueText;
    public Animator dialogueAnimator;
    public float typingSpeed = 0.05f; 
    public float autoAdvanceTime = 2f; 

    private Queue<string> sentences;
    private bool isTyping = false;
    private Coroutine autoAdvanceCoroutine;
    private bool isDialogueActive = false; 

    void Start()
    {
        sentences = new Queue<string>();
    }

    private void Update()
    {
        // Input only advances the dialogue while a conversation is open.
        if (Input.GetButtonDown("Fire1") && isDialogueActive)
        {
            DisplayNextSentence();
        }
    }

    public void StartDialogue(Dialogue dialogue)
    {
        isDialogueActive = true; 
        dialogueAnimator.SetBool("IsOpen", true);
        nameText.text = dialogue.npcName;

        // Clearing drops sentences left over from an interrupted conversation.
        sentences.Clear();
        foreach (string sentence in dialogue.sentences)
        {
            sentences.Enqueue(sentence);
        }

        DisplayNextSentence();
    }

    public void DisplayNextSentence()
    {
        if (sentences.Count == 0)
        {
            EndDialogue();
            return;
        }

        string sentence = sentences.Dequeue();
        // Stops the previous sentence's typing and its auto-advance timer, both started on this
        // component, so only one sentence types at a time.
        StopAllCoroutines();
        StartCoroutine(TypeSentence(sentence));

        if (autoAdvanceCoroutine != null)
        {
            StopCoroutine(autoAdvanceCoroutine);
        }
        // The timer restarts with each sentence, so a manual advance resets the countdown.
        autoAdvanceCoroutine = StartCoroutine(AutoAdvanceSentence());
        
    }

    IEnumerator TypeSentence(string sentence)
    {
        isTyping = true;
        dialogueText.text = "";

        // Each letter waits typingSpeed, so a 20-character sentence takes about 1 second at 0.05.
        foreach (char letter in sentence.ToCharArray())
        {
            dialogueText.text += letter;
            yield return new WaitForSeconds(typingSpeed);
        }
        isTyping = false;
    }

    IEnumerator AutoAdvanceSentence()
    {
        yield return new WaitForSeconds(autoAdvanceTime);

        // If the sentence is still typing when the wait ends, waits another full period instead of
        // cutting it short.
        if(!isTyping)
        {
            DisplayNextSentence();
        }
        else
        {
            StartCoroutine(AutoAdvanceSentence());
        }
    }

    public void EndDialogue()
    {
        isDialogueActive = false;
        dialogueAnimator.SetBool("IsOpen", false);

        if (autoAdvanceCoroutine != null)
        {
            StopCoroutine(autoAdvanceCoroutine);
        }
    }

    public bool IsDialogueActive()
    {
        return isDialogueActive;
    }
}
