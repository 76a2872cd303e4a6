/*
 * Replaces the objective text when the player enters this trigger, then destroys its own object so
 * the change happens only once.
 */
using UnityEngine;

public class changeObjectiveOnTrigger : MonoBehaviour
{

    public ChangeObjective changeObjective;
    public string text;

    void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log(other.gameObject.tag);
        if (other.gameObject.tag == "Player")
        {
            changeObjective.setText(text);
            Destroy(gameObject);
        }
    }
}
