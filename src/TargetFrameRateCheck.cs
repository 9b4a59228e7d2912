/*
 * Shows the frame rate, 1 / Time.deltaTime truncated to an int, at screen centre and in the log on
 * each OnGUI call; 0.0167 s shows 59.
 */
using UnityEngine;

public class TargetFrameRateCheck : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnGUI()
    {
        GUIStyle m_style = new GUIStyle();
        m_style.fontSize = 25;
        int w = Screen.width, h = Screen.height;
        GUI.Label(new Rect(w / 2, h / 2, w, h), ((int)(1.0f / Time.deltaTime)).ToString(), m_style);

        Debug.Log((int)(1.0f / Time.deltaTime));
    }
}
