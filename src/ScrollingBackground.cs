/*
 * A component whose Start and Update are both empty, so it has no runtime effect.
 */
using UnityEngine;

public class ScrollingBackground : MonoBehaviour
{
    void Start()
    {
    }

    void Update()
    {

    }
}
