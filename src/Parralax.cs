/*
 * Scrolls the renderer's main texture sideways to make a moving background layer. distance grows
 * without limit; at speed 0.2 the offset reaches one full repeat after 5 seconds.
 */
using UnityEngine;

public class Parralax : MonoBehaviour
{
    [Range(0f, 0.5f)]
    public float speed = 0.2f;
    Material mat;
    float distance;
    void Start()
    {
        mat = this.GetComponent<Renderer>().material;
    }

    // Update is called once per frame
    void Update()
    {
        distance += Time.deltaTime * speed;
        mat.SetTextureOffset("_MainTex", Vector2.right * distance);
    }
}
