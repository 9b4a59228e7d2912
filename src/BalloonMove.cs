/*
 * Lifts its balloon by moveSpeed units a second. The game controllers set moveSpeed each time they
 * send the balloon up.
 */
using UnityEngine;

public class BalloonMove : MonoBehaviour
{
    public float moveSpeed;

    void Update()
    {
        transform.position += Vector3.up * moveSpeed * Time.deltaTime;
    }
}
