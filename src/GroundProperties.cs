/*
 * Gives each block its behaviour from inspector flags. Start colours the block by type. While
 * something touches it, OnCollisionStay sets shared static flags that PlayerControl, GameMenu and
 * EndBlock read: jump allowed, speed boost, info display, gravity and reversed controls. A killer
 * block restarts the level instead. OnCollisionExit clears most of these flags, releases falling
 * blocks along Y and dims the light. Update destroys blocks that drop to -10 and swings transport
 * blocks between their two end points.
 */
using System;
using UnityEngine;

public class GroundProperties : MonoBehaviour
{
    Light pointLight;
    public Renderer rend;
    Rigidbody rb;
    ParticleSystem gravityParticle;
    ParticleSystem tempParticle;

    public GameObject gravEndBlock;

    /* The mechanism to enable/disable the jump button based on different
     types of blocks.
         */
    public static bool canJump;
    public static bool isSpeedUp;
    public static bool gravityOn = true;

    /* Various block types */
    public bool fall;
    public bool speedUp;
    public bool jumpAllowed;
    public bool transportBlock;
    public bool infoBlock;
    public bool gravityBlock;
    public bool gravityEndBlock;
    public bool reverseBlock;
    public bool killerBlock;

    /* End points of the moving block */
    public int posX1, posY1, posZ1;
    public int posX2, posY2, posZ2;
    public float transportBlockSpeed = 2.5f;

    /* Info Text displaying String */
    public string infoText;
    public static bool displayInfo;

    Color[] colors;
    public bool lighter = true;

    // Use this for initialization
    void Start()
    {
        // Each block needs a child Light and a child ParticleSystem; the light starts dark and
        // emission starts off.
        pointLight = GetComponentInChildren<Light>();
        pointLight.intensity = 0;
        tempParticle = GetComponentInChildren<ParticleSystem>();
        var gravityEmission = tempParticle.emission;
        gravityEmission.enabled = false;

        // An end block uses its own particle, while a gravity block uses the particle under
        // gravEndBlock, so both switch the same effect on and off.
        if (gravityEndBlock)
        {
            gravityParticle = GetComponentInChildren<ParticleSystem>();
            gravityEmission = gravityParticle.emission;
        }
        if (gravityBlock)
        {
            gravityParticle = gravEndBlock.GetComponentInChildren<ParticleSystem>();
            gravityEmission = gravityParticle.emission;
        }

        rb = GetComponent<Rigidbody>();
        rend = GetComponent<Renderer>();
        rend.enabled = true;

        colors = new Color[8];

        colors[0] = Color.green;
        colors[1] = Color.blue;
        colors[2] = Color.cyan;
        colors[3] = Color.red;
        colors[4] = Color.magenta;
        colors[5] = Color.yellow;
        colors[6] = new Vector4(1f, 0.6f, 1f, 1f);
        colors[7] = new Vector4(1f, 2.5f, 1f, 1.4f);

        // The flags are checked in order, so when several are set the last match decides the
        // colour and killerBlock overrides all.
        if (fall)
        {
            rend.material.color = colors[0];
        }
        if (infoBlock)
        {
            rend.material.color = colors[1];
        }
        if (jumpAllowed)
        {
            rend.material.color = colors[2];
        }
        if (gravityBlock || gravityEndBlock)
        {
            rend.material.color = colors[3];
        }
        if (speedUp)
        {
            rend.material.color = colors[4];
        }
        if (transportBlock)
        {
            rend.material.color = colors[5];
        }
        if (reverseBlock)
        {
            rend.material.color = colors[6];
        }
        if (killerBlock)
        {
            rend.material.color = colors[7];
        }
    }
    void OnCollisionEnter(Collision enter)
    {
    }
    void OnCollisionStay(Collision stay)
    {
        if (jumpAllowed)
        {
            canJump = true;
        }
        if (lighter)
        {
            pointLight.intensity = 1;
        }
        if (speedUp)
        {
            isSpeedUp = true;
        }
        if (infoBlock)
        {
            displayInfo = true;
            GameMenu.SetInfoText(infoText);
        }
        // Touching any block without infoBlock hides the info panel, so stepping onto a plain
        // block clears it.
        if (!infoBlock)
        {
            displayInfo = false;
        }
        if (gravityBlock)
        {
            gravityOn = false;
            var gravityEmission = gravityParticle.emission;
            gravityEmission.enabled = true;
        }
        // Leaving a gravity block does not restore gravity; it stays off until an end block is
        // touched.
        if (gravityEndBlock)
        {
            gravityOn = true;
            var gravityEmission = gravityParticle.emission;
            gravityEmission.enabled = false;
        }
        if (reverseBlock)
        {
            PlayerControl.reversed = true;
        }
        if (killerBlock)
        {
            DeathCheck.RestartLevel();
        }
    }
    void OnCollisionExit(Collision exit)
    {
        if (fall)
        {
            // The complement sets every constraint except FreezePositionY, so after the body
            // leaves, the block keeps its X, Z and rotation but drops along Y.
            rb.constraints = ~RigidbodyConstraints.FreezePositionY;

        }
        if (lighter)
        {
            pointLight.intensity = 0;
        }
        if (speedUp)
        {
            isSpeedUp = false;
        }
        if (jumpAllowed)
        {
            canJump = false;
        }
        if (infoBlock)
        {
            displayInfo = false;
        }
        if (reverseBlock)
        {
            PlayerControl.reversed = false;
        }
    }
    void Update()
    {
        // Falling blocks that were released on exit are removed here once they reach -10.
        if (rb.transform.position.y <= -10)
        {
            Destroy(this.gameObject);
        }
        if (transportBlock)
        {
            Vector3 pos1 = new Vector3(posX1, posY1, posZ1);
            Vector3 pos2 = new Vector3(posX2, posY2, posZ2);
            // (sin(speed·t)+1)/2 runs from 0 to 1 and back, so the block swings between the two
            // points; at speed 2.5 one full cycle takes about 2.5 seconds.
            transform.position = Vector3.Lerp(pos1, pos2, (Mathf.Sin(transportBlockSpeed * Time.time) + 1f) / 2.0f);
        }
    }
}
