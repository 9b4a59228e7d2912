/*
 * Loops a one-minute day–night cycle over the tagged sky, ground, sun, moon, cloud and star
 * objects. Start must run first to find them, hide clouds, moon and stars, and store start
 * positions and palette colors. After that, Update maps the level clock to one phase window per
 * frame and blends colors, moves bodies or toggles objects inside it. The cloud scroll and star
 * twinkle are checked separately on every frame. Sun and moon heights build up from the previous
 * frame, so rise and descent durations times speed must stay equal.
 */
using UnityEngine;

public class BackgroundAnimationFarm : MonoBehaviour
{
    SpriteRenderer spriteRendererSky;
    SpriteRenderer spriteRendererGround;
    SpriteRenderer spriteRendererSun;
    SpriteRenderer spriteRendererClouds;
    SpriteRenderer spriteRendererStars;
    /// <summary>
    /// Units per second. The sun climbs from 22 to 26 (4 s × 1.3 = 5.2) and sinks from 43 to 46
    /// (3.9) and from 55 to 56 (1.3), which balances at 5.2. The moon also moves 5.2 each way.
    /// </summary>
    float speedSunSet = 1.3f, speedMoonRise = 1.3f;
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
    /// Bounds on the 0–60 clock, compared strictly. A frame exactly on a bound, or in a gap such as
    /// 26–28, 32–43 or 47–55, leaves the main chain idle.
    /// </summary>
    float sunRisePreStartTime = 14, sunRiseStartTime = 18, sunRiseStopTime = 22, sunRisePostStopTime = 26;
    float arrivalCloudsStartTime = 28, arrivalCloudsStopTime = 32, sunSetStartTime = 43,
    sunSetStopTime = 46, sunSetPostStopTime = 47, nightPreStartTime = 55, nightStartTime = 56, nightStopTime = 60,
    nightPostStopTime = 4;
    Color daySkyColor;
    Color dayGroundColor;
    Color eveningSkyColor;
    Color eveningGroundColor;
    Color nightSkyColor;
    Color nightGroundColor;
    float nextTimeUpdate;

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
        // The 26 s offset makes a new level open at 26, right after the sun has finished rising;
        // Repeat keeps the value in [0, 60).
        float timeLevel = Mathf.Repeat(Time.timeSinceLevelLoad + 26, 60);
        // Pre-dawn: the moon sinks while the stars fade linearly; at 17 their alpha is 1 − 3/4 =
        // 0.25.
        if (timeLevel > sunRisePreStartTime && timeLevel < sunRiseStartTime)
        {
            gameObjectMoon.transform.position = new Vector3(startMoonPosition.x, gameObjectMoon.transform.position.y - Time.deltaTime * speedMoonRise,
            startMoonPosition.z);
            spriteRendererStars.color = new Color(1, 1, 1, 1 - (timeLevel - sunRisePreStartTime) / (sunRiseStartTime -
                sunRisePreStartTime));
        }
        else if (timeLevel > sunRiseStartTime && timeLevel < sunRiseStopTime)
        {
            if (gameObjectMoon.activeSelf)
            {
                gameObjectMoon.SetActive(false);
            }

            if (gameObjectStars.activeSelf)
            {
                gameObjectStars.SetActive(false);
            }

            // Night colors blend toward plain white, reaching the midpoint at 20; the day palette
            // is applied later, from 28 to 32.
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
            // Clouds are switched on before being faded in from alpha 0. At 31 the factor is 0.75
            // for the clouds, sky and ground alike.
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
            // This sunset runs 3 s (43 to 46), so at 44.5 the colors are halfway to evening, the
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
            // Clouds are turned off only after their fade to alpha 0 has finished at 46.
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
            // Evening blends to night while the sun is hidden and made opaque again, ready for 22.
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

            // Reset every dusk frame so the twinkle always begins from 4 after the wrap.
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
        
        // Independent of the chain. The offset is Repeat(timeLevel × 0.5, 12), so 40 gives 20 mod
        // 12 = 8, and across 28–46 the clouds drift from 2 to 11 units right of their start.
        if (timeLevel > arrivalCloudsStartTime && timeLevel < sunSetStopTime)
        {
            float x = Mathf.Repeat(timeLevel * scrollSpeed, tileSizeX);
            gameObjectClouds.transform.position = startCloudsPosition + Vector3.right * x;
        }
        
        // From 4 to 14 the star alpha toggles between its value and 1 minus it each time the
        // threshold is passed. The threshold then moves 0.5 s on, so the stars blink until the
        // fade at 14.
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
