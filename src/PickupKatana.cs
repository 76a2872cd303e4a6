/*
 * Holds whether the player owns the katana in a static flag that other scripts read, such as
 * KatanaSwing before it allows a swing. In any scene except Level 1 the katana is granted at
 * Start; in Level 1 the player picks it up with Submit while inside its trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class PickupKatana : MonoBehaviour
{
    public static bool hasKatana = false;
    private bool isInRange = false;
    private Animator playerAnimator;

    public ChangeObjective changeObjective; // Reference to the ChangeObjective script

    void Start() {
        // A Player-tagged object must exist when Start runs, because its Animator receives the
        // Pickup trigger.
        playerAnimator = GameObject.FindWithTag("Player").GetComponent<Animator>();
          if (SceneManager.GetActiveScene().name == "Level 1")
        {
            hasKatana = false;
        }
        else
        {
            hasKatana = true;
        }
        
          if (hasKatana == true)
        {
            // Pickup hides this object and sets the objective text, so in those scenes the pickup
            // never appears.
            Pickup();

        }
        
    }

    void Update()
    {
        if (isInRange && Input.GetButtonDown("Submit"))
        {
            Pickup();
        }
    }

    void Pickup()
    {
        hasKatana = true;

        // Play pickup animation
         playerAnimator.SetTrigger("Pickup");

        // Disable katana visual or deactivate the object
        gameObject.SetActive(false);

        Debug.Log("Player picked up the katana!");
        changeObjective.setText("Explore...");

    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isInRange = true;
            Debug.Log("Player is near the katana. Press F to pick it up.");
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            isInRange = false;
            Debug.Log("Player left the katana's range.");
        }
    }
}
