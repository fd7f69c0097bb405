/*
 * Shows the player's health each frame by sliding a bar image sideways, recoloring it and printing
 * the rounded value, all read from DonePlayerHealth.health.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour {

    private float cachedY;
    private float minXValue;
    private float maxXValue;

    public float maxHealth;
    public float coolDown;

    private float currenthealth;
    private bool onCoolDown;

    public RectTransform healthTransform;
    public Text healthText;

    public Image visualHealth;

    public GameObject player;

    void Start()
    {
        cachedY = healthTransform.position.y;
        maxXValue = healthTransform.position.x;
        // Full health keeps the starting x; zero health moves the bar left by width minus
        // width/3.5, so a 350-wide bar slides 250.
        minXValue = healthTransform.position.x - (healthTransform.rect.width - healthTransform.rect.width/3.5f);

        currenthealth = maxHealth;
    }

    void Update()
    {
        currenthealth = player.GetComponent<DonePlayerHealth>().health;
        HandleHealth();

    }

    void HandleHealth()
    {
        if (currenthealth > 0)
        {
            healthText.text = "" + Mathf.RoundToInt(currenthealth);
        }

        else
        {
            healthText.text = "0";
        }

        float newXValue = MapValues(currenthealth, 0, maxHealth, minXValue, maxXValue);

        healthTransform.position = new Vector3(newXValue, cachedY);

        //health bar colours
        if (currenthealth > maxHealth/2)
        {
            // Above half health, red fades from 200 at half to 0 at full while green stays 200; at
            // 75 of 100, red is 100.
            visualHealth.color = new Color32((byte)MapValues(currenthealth, maxHealth / 2, maxHealth, 200, 0), 200, 0, 190);
        }

        else
        {
            // At or below half, red is 255 and green rises from 0 at empty to 200 at half;
            // negative health counts as 0 here.
            visualHealth.color = new Color32(255, (byte)MapValues(Mathf.Max(currenthealth, 0), 0, maxHealth / 2, 0, 200), 0,190);
        }


    }

    private float MapValues(float x, float inMin, float inMax, float outMin, float outMax)
    {
        // Linear remap; inMin equal to inMax divides by zero, so maxHealth must be nonzero.
        return (x - inMin) * (outMax - outMin) / (inMax - inMin) + outMin;
    }

}
