/*
 * Animates a looping one-minute day–night cycle by selecting, each frame, the phase window the
 * level clock falls in. Inside that window it tints sky and ground, moves the sun or moon, fades
 * clouds or stars and toggles them. Start must run first: it locates the tagged objects, hides
 * clouds, moon and stars, and stores start positions and palette colors. The cloud drift and star
 * twinkle run beside the phase chain. Vertical motion accumulates from each frame's position, so
 * matching rise and descent times keep the sun and moon returning to their start heights.
 */
using UnityEngine;

public class BackgroundAnimationForest : MonoBehaviour
{
    SpriteRenderer spriteRendererSky;
    SpriteRenderer spriteRendererGround;
    SpriteRenderer spriteRendererSun;
    SpriteRenderer spriteRendererClouds;
    SpriteRenderer spriteRendererStars;
    /// <summary>
    /// Units per second. The sun climbs from 22 to 24.9 (2.9 × 1.5 = 4.35) and sinks from 43 to
    /// 44.9 (2.85) and from 55 to 56 (1.5), also 4.35 in all. The moon moves 5.2 each way.
    /// </summary>
    float speedSunSet = 1.5f, speedMoonRise = 1.3f;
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
    /// Bounds on the 0–60 clock with strict comparisons; exact bounds and gaps such as 24.9–28,
    /// 32–43 and 47–55 match no phase branch.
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
        // A new level starts at 26 because of the offset. Repeat wraps the clock to [0, 60), so 50
        // s after load reads 16, in the pre-dawn fade.
        float timeLevel = Mathf.Repeat(Time.timeSinceLevelLoad + 26, 60);
        // The moon descends and the star alpha falls from 1 to 0 over 14–18, reaching 0.5 at 16.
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

            // Sky and ground go from night to white; the day palette is only reached in the 28–32
            // window.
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
            // The day tints and the cloud fade-in share one factor, so at 29 they are a quarter of
            // the way through.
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
            // Over 43–44.9 the colors turn to evening, the clouds fade out, the sun sinks and its
            // alpha drops to 0.5; at 43.95 the sun is at 0.75.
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
            // Clouds are switched off only once the sunset fade has left them invisible.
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
            // Night colors take over while the sun is deactivated and restored to full alpha
            // before its next rise at 22.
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

            // Assigned every dusk frame so the next twinkle run starts from 4.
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
        
        // Runs beside the chain. Repeat(timeLevel × 0.5, 12) gives 3 at 30, so the clouds drift
        // from about 2 to 10.45 units right between 28 and 44.9.
        if (timeLevel > arrivalCloudsStartTime && timeLevel < sunSetStopTime)
        {
            float x = Mathf.Repeat(timeLevel * scrollSpeed, tileSizeX);
            gameObjectClouds.transform.position = startCloudsPosition + Vector3.right * x;
        }
        
        // From 4 to 14 the stars toggle between their alpha and 1 minus it every time the
        // threshold passes, and the threshold then moves 0.5 s forward. Only one flip can happen
        // per frame.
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
