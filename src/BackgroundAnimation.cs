/*
 * Runs a one-minute day–night loop. Each frame it reads a looping clock and picks at most one
 * phase window. Within that window it tints the sky and ground sprites, moves the sun or moon
 * vertically, fades clouds or stars and switches their objects on or off. Start must run first: it
 * finds the tagged objects, records their start positions, hides clouds, moon and stars, and
 * builds the palette. Update then works from the clock and the objects' current state. Sun and
 * moon heights build up frame by frame, and each rise is sized to cancel its matching descent.
 */
using UnityEngine;

public class BackgroundAnimation : MonoBehaviour
{
    SpriteRenderer spriteRendererSky;
    SpriteRenderer spriteRendererGround;
    SpriteRenderer spriteRendererSun;
    SpriteRenderer spriteRendererClouds;
    SpriteRenderer spriteRendererStars;
    /// <summary>
    /// Units per second. The sun climbs from 22 to 24.9 (2.9 s × 1.4 ≈ 4.06) and sinks from 43 to
    /// 44.9 and again from 55 to 56 (also 2.9 s in all), so it ends near its start height. The moon
    /// covers 5.2 units up (0 to 4) and 5.2 down (14 to 18).
    /// </summary>
    float speedSunSet = 1.4f, speedMoonRise = 1.3f;
    float scrollSpeed = 0.5f;
    float tileSizeX = 12;
    GameObject gameObjectSun;
    Vector3 startSunPosition;
    GameObject gameObjectMoon;
    Vector3 startMoonPosition;
    GameObject gameObjectClouds;
    Vector3 startCloudsPosition;
    GameObject gameObjectStars;
    float deltaTimeStarsTurnOn = 0.5f;
    float nextStarsTimeTurnOn;
    /// <summary>
    /// Phase bounds in seconds on the 0–60 clock. Every test uses strict &gt; and &lt;, so in the
    /// main chain nothing happens on a frame that lands exactly on a bound or in a gap such as
    /// 24.9–28, 32–43 or 47–55.
    /// </summary>
    float sunRisePreStartTime = 14, sunRiseStartTime = 18, sunRiseStopTime = 22, sunRisePostStopTime = 24.9f;
    float arrivalCloudsStartTime = 28, arrivalCloudsStopTime = 32, sunSetStartTime = 43, 
    sunSetStopTime = 44.9f, sunSetPostStopTime = 47, nightPreStartTime = 55, nightStartTime = 56, nightStopTime = 60, nightPostStopTime = 4;
    Color daySkyColor;
    Color dayGroundColor;
    Color eveningSkyColor;
    Color eveningGroundColor;
    Color nightSkyColor;
    Color nightGroundColor;
    float nextTimeUpdate;

    void Awake()
    {
        Application.targetFrameRate = 60;
    }

    // Start is called before the first frame update
    void Start()
    {
        spriteRendererSky = GameObject.FindWithTag("Sky").GetComponent<SpriteRenderer>();
        spriteRendererGround = GameObject.FindWithTag("Ground").GetComponent<SpriteRenderer>();
        gameObjectSun = GameObject.FindWithTag("Sun");
        gameObjectClouds = GameObject.FindWithTag("Clouds");
        gameObjectMoon = GameObject.FindWithTag("Moon");
        gameObjectStars = GameObject.FindWithTag("Stars");
        spriteRendererSun = gameObjectSun.GetComponent<SpriteRenderer>();
        spriteRendererClouds = gameObjectClouds.GetComponent<SpriteRenderer>();
        spriteRendererStars = gameObjectStars.GetComponent<SpriteRenderer>();
        startSunPosition = gameObjectSun.transform.position;
        startCloudsPosition = gameObjectClouds.transform.position;
        startMoonPosition = gameObjectMoon.transform.position;
        gameObjectClouds.SetActive(false);
        gameObjectMoon.SetActive(false);
        gameObjectStars.SetActive(false);

        daySkyColor = new Color(0.8627451f, 1, 1, 1);

        eveningSkyColor = new Color(1, 0.5254902f, 0.45882353f, 1);

        nightSkyColor = new Color(0.09411765f, 0.20392157f, 0.49019608f, 1);

        dayGroundColor = new Color(1, 1, 0.9607843f, 1);

        eveningGroundColor = new Color(1, 0.5647059f, 0.7254902f, 1);

        nightGroundColor = new Color(0.11372549f, 0.1254902f, 0.68235296f, 1);
    }

    // Update is called once per frame
    void Update()
    {
        // Offsets the level clock by 26 s and wraps it into [0, 60). A fresh level starts at 26
        // with the sun up, and 40 s after load gives 6, inside the star twinkle.
        float timeLevel = Mathf.Repeat(Time.timeSinceLevelLoad + 26, 60);
        // Pre-dawn: the moon sinks and the stars fade, so at 16 their alpha is 1 − 2/4 = 0.5.
        if (timeLevel > sunRisePreStartTime && timeLevel < sunRiseStartTime)
        {
            gameObjectMoon.transform.position = new Vector3(startMoonPosition.x, gameObjectMoon.transform.position.y - Time.deltaTime * speedMoonRise,
            startMoonPosition.z);
            spriteRendererStars.color = new Color(1, 1, 1, 1 - (timeLevel - sunRisePreStartTime) / (sunRiseStartTime -
                sunRisePreStartTime));
        }
        else if (timeLevel > sunRiseStartTime && timeLevel < sunRiseStopTime)
        {
            // The activeSelf checks keep SetActive from being called every frame. At 20 the sky
            // and ground sit halfway between the night colors and plain white.
            if (gameObjectMoon.activeSelf)
            {
                gameObjectMoon.SetActive(false);
            }

            if (gameObjectStars.activeSelf)
            {
                gameObjectStars.SetActive(false);
            }

            spriteRendererSky.color = Color.Lerp(nightSkyColor, new Color(1, 1, 1, 1),
                (timeLevel - sunRiseStartTime) / (sunRiseStopTime - sunRiseStartTime));
            spriteRendererGround.color = Color.Lerp(nightGroundColor, new Color(1, 1, 1, 1),
                (timeLevel - sunRiseStartTime) / (sunRiseStopTime - sunRiseStartTime));
        }
        else if (timeLevel > sunRiseStopTime && timeLevel < sunRisePostStopTime)
        {
            if (!gameObjectSun.activeSelf)
            {
                gameObjectSun.SetActive(true);
            }

            gameObjectSun.transform.position = new Vector3(startSunPosition.x, gameObjectSun.transform.position.y + Time.deltaTime * speedSunSet,
            startSunPosition.z);
        }
        else if (timeLevel > arrivalCloudsStartTime && timeLevel < arrivalCloudsStopTime)
        {
            // Sky and ground move from the white left by sunrise to the day palette while the
            // clouds fade in; at 30 all three blends are at 0.5.
            spriteRendererGround.color = Color.Lerp(new Color(1, 1, 1, 1), dayGroundColor,
                (timeLevel - arrivalCloudsStartTime) / (arrivalCloudsStopTime - arrivalCloudsStartTime));
            spriteRendererSky.color = Color.Lerp(new Color(1, 1, 1, 1), daySkyColor,
                (timeLevel - arrivalCloudsStartTime) / (arrivalCloudsStopTime - arrivalCloudsStartTime));

            if (!gameObjectClouds.activeSelf)
            {
                gameObjectClouds.SetActive(true);
            }
            spriteRendererClouds.color = Color.Lerp(new Color(1, 1, 1, 0), new Color(1, 1, 1, 1),
                (timeLevel - arrivalCloudsStartTime) / (arrivalCloudsStopTime - arrivalCloudsStartTime));

        }
        else if (timeLevel > sunSetStartTime && timeLevel < sunSetStopTime)
        {
            // All five blends share one factor, so at 43.95 the colors are halfway to evening, the
            // clouds are at alpha 0.5 and the sun is at 0.75.
            spriteRendererGround.color = Color.Lerp(dayGroundColor, eveningGroundColor, (timeLevel - sunSetStartTime) / (sunSetStopTime -
                sunSetStartTime));
            spriteRendererSky.color = Color.Lerp(daySkyColor, eveningSkyColor, (timeLevel - sunSetStartTime) / (sunSetStopTime -
                sunSetStartTime));
            spriteRendererClouds.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0), (timeLevel - sunSetStartTime) /
                (sunSetStopTime - sunSetStartTime));
            gameObjectSun.transform.position = new Vector3(startSunPosition.x, gameObjectSun.transform.position.y -
                Time.deltaTime * speedSunSet, startSunPosition.z);
            spriteRendererSun.color = Color.Lerp(new Color(1, 1, 1, 1), new Color(1, 1, 1, 0.5f), (timeLevel - sunSetStartTime) /
                (sunSetStopTime - sunSetStartTime));
        }
        else if (timeLevel > sunSetStopTime && timeLevel < sunSetPostStopTime)
        {
            if (gameObjectClouds.activeSelf)
            {
                gameObjectClouds.SetActive(false);
            }
        }
        else if (timeLevel > nightPreStartTime && timeLevel < nightStartTime)
        {
            gameObjectSun.transform.position = new Vector3(startSunPosition.x, gameObjectSun.transform.position.y -
                Time.deltaTime * speedSunSet, startSunPosition.z);
        }
        else if (timeLevel > nightStartTime && timeLevel < nightStopTime)
        {
            // The sun is hidden and its alpha reset to 1, so it is opaque again when it reappears
            // at 22.
            spriteRendererGround.color = Color.Lerp(eveningGroundColor, nightGroundColor, (timeLevel - nightStartTime) /
                (nightStopTime - nightStartTime));
            spriteRendererSky.color = Color.Lerp(eveningSkyColor, nightSkyColor, (timeLevel - nightStartTime) / (nightStopTime
                - nightStartTime));
            
            if (gameObjectSun.activeSelf)
            {
                gameObjectSun.SetActive(false);
            }
            if (spriteRendererSun.color.a != 1)
            {
                spriteRendererSun.color = new Color(1, 1, 1, 1);
            }

            // Set on every dusk frame so that the twinkle threshold is 4 when the clock wraps.
            nextStarsTimeTurnOn = nightPostStopTime;
        }
        else if (timeLevel > nightStopTime % 60 && timeLevel < nightPostStopTime)
        {
            if (!gameObjectMoon.activeSelf)
            {
                gameObjectMoon.SetActive(true);
            }

            gameObjectMoon.transform.position = new Vector3(startMoonPosition.x, gameObjectMoon.transform.position.y +
            Time.deltaTime * speedMoonRise, startMoonPosition.z);

            if (!gameObjectStars.activeSelf)
            {
                gameObjectStars.SetActive(true);
            }
            spriteRendererStars.color = new Color(1, 1, 1, timeLevel / nightPostStopTime);
        }
        
        // Runs outside the phase chain. x = Repeat(timeLevel × 0.5, 12), so 30 gives 15 mod 12 =
        // 3, and from 28 to 44.9 the clouds slide right from about 2 to 10.45 units.
        if (timeLevel > arrivalCloudsStartTime && timeLevel < sunSetStopTime)
        {
            float x = Mathf.Repeat(timeLevel * scrollSpeed, tileSizeX);
            gameObjectClouds.transform.position = startCloudsPosition + Vector3.right * x;
        }
        
        // From 4 to 14, each time the threshold is passed the star alpha flips to 1 minus itself
        // and the threshold moves 0.5 s on. Alpha is near 1 at 4, so the stars blink about every
        // half second, with at most one flip per frame.
        if (timeLevel > nightPostStopTime && timeLevel < sunRisePreStartTime)
        {
            if (timeLevel > nextStarsTimeTurnOn)
            {
                spriteRendererStars.color = new Color(1, 1, 1, 1 - spriteRendererStars.color.a);
                nextStarsTimeTurnOn += deltaTimeStarsTurnOn;
            }
        }
    }
}
