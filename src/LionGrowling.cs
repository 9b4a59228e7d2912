/*
 * Plays a growl when a single touch begins on this object's 2D collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LionGrowling : MonoBehaviour {

    Collider2D lionShape;
    public AudioSource lionGrowling;

    void Start()
    {
        lionShape = GetComponent<Collider2D>();
    }

    void Update()
    {
        if (Input.touchCount == 1)
        {
            foreach (Touch touch in Input.touches)
            {
                if (touch.phase == TouchPhase.Began)
                {
                    // The touch is converted to world space; it counts only if
                    // Physics2D.OverlapPoint returns this object's collider, so where colliders
                    // overlap, another collider may be returned instead.
                    if (lionShape == Physics2D.OverlapPoint(new Vector2(Camera.main.ScreenToWorldPoint(touch.position).x, Camera.main.ScreenToWorldPoint(touch.position).y)))
                    {
                        StartCoroutine(Growl());
                        
                    }   
                }
            }
        }
    }

    public IEnumerator Growl()
    {
        lionGrowling.Play();
        yield return null;
    }
}
