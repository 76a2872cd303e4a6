/*
 * At start, lines up the direct children in hierarchy order, each tileWidth apart along x or y:
 * with tileWidth 1.5 the third child sits at 3.
 */
using UnityEngine;

public class AutoAlignSprites : MonoBehaviour
{
    public float tileWidth = 1f;
    public bool alignHorizontally = true;

    void Start()
    {
        AlignTiles();
    }

    void AlignTiles()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            Vector3 position = alignHorizontally? new Vector3(i * tileWidth, 0, 0): new Vector3(0, i * tileWidth, 0);
            child.localPosition = position;
            i++;
        }
    }
}
