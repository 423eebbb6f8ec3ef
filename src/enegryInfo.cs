/*
 * Hides its object two seconds of scaled time after each time it is enabled.
 */
using UnityEngine;

public class enegryInfo : MonoBehaviour
{
    private float t;

    private void OnEnable()
    {
        t = 2;
    }

    private void Update()
    {
        t -= Time.deltaTime;
        if (t <= 0)
        {
            gameObject.SetActive(false);
        }
    }
}
