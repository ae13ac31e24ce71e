/*
 * Fades the attached sprite from opaque white to transparent by lowering alpha 0.02 per physics
 * step, so the fade takes 50 fixed steps.
 */
using UnityEngine;

public class PerfectSpriteManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }

    void FixedUpdate()
    {
        if (GetComponent<SpriteRenderer>().color.a > 0)
        {
            float curA = GetComponent<SpriteRenderer>().color.a;
            curA -= 0.02f;
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, curA);
        }

    }
}
