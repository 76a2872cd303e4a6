/*
 * Shows the current objective in a TextMeshPro label that other scripts rewrite through setText.
 * With level3 set, it switches to nextObjectiveText once all three activation points are on.
 */
using UnityEngine;
using TMPro;

public class ChangeObjective : MonoBehaviour
{

    public TextMeshProUGUI objectiveText; 
    public bool level1;
    public bool level2;
    public bool level3;

    public string nextObjectiveText;

    void Start()
    {
        // Falls back to a label on the same object when none is assigned in the Inspector.
        if (objectiveText == null)
        {
            objectiveText = GetComponent<TextMeshProUGUI>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Runs every frame while the condition holds, so it keeps rewriting the label over any
        // text set by other scripts in the meantime.
        if(level3 == true && ActivationManager.isPointActivated("1") == true && ActivationManager.isPointActivated("2") == true && ActivationManager.isPointActivated("3") == true)
        {
            setText(nextObjectiveText);
        }
    }

    public void setText(string text)
    {
        objectiveText.text = text;
    }
}
