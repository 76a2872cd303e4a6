/*
 * Keeps static activation counts shared by every script, so points report here while listeners,
 * the objective and the door poll without holding references. Only the names "1", "2" and "3" are
 * tracked per point; any other name still raises activatedCount but is never reported as
 * activated.
 */
using UnityEngine;

public class ActivationManager : MonoBehaviour
{

    /// <summary>
    /// Counts every call, including repeats and unknown names, so it can exceed three.
    /// </summary>
    public static int activatedCount = 0;
    private static int firstPoint = 0;
    private static int secondPoint = 0;
    private static int thirdPoint = 0;

    public static void IncrementActivatedCount(string pointName)
    {
        activatedCount++;
        Debug.Log("Activated Points: " + activatedCount);
        if(pointName == "1")
        {
            firstPoint++;
        }
        else if(pointName == "2")
        {
            secondPoint++;
        }
        else if(pointName == "3")
        {
            thirdPoint++;
        }
    }

    public static bool isPointActivated(string pointName)
    {
        if(pointName == "1")
        {
            return firstPoint > 0;
        }
        else if(pointName == "2")
        {
            return secondPoint > 0;
        }
        else if(pointName == "3")
        {
            return thirdPoint > 0;
        }
        return false;
    }

    public static bool isEverythingActivated()
    {
        return firstPoint > 0 && secondPoint > 0 && thirdPoint > 0;
    }

}
