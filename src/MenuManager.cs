/*
 * Runs the main menu. Each button shows its own canvas and hides the main one, return shows only
 * the main menu, and play starts the game in the hub. The first time credits open, it spawns
 * twenty kaczka and twenty pajonk instances at random positions with a random push.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public Canvas mainMenu;
    public Canvas achievements;
    public Canvas credits;
    public Canvas changelog;
    public Button creditsButton;
    public Button achievementsButton;
    public Button changelogButton;
    public Button playButton;
    public Button quitButton;
    public GameObject kaczka;
    public GameObject pajonk;

    private Vector3 pos;
    private Quaternion rot;
    private Rigidbody rb;

    private bool spawned;
    private GameObject[] potworki;


    void Start()
    {
        mainMenu.enabled = true;
        achievements.enabled = false;
        credits.enabled = false;
        changelog.enabled = false;
        // Forty slots: indices 0 to 19 hold kaczka instances and 20 to 39 hold pajonk instances.
        potworki = new GameObject[40];
    }
    public void MGCredits()
    {
        credits.enabled = true;
        mainMenu.enabled = false;
        // spawned prevents a second batch on later visits; the first batch stays in the scene.
        if (!spawned)
        {
            spawned = true;
            for (int i = 0; i < 20; i++)
            {
                // Random.value lies between 0 and 1, so positions fall inside a 100-unit cube
                // starting at the origin.
                pos = new Vector3(UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value * 100);
                rot = new Quaternion(UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value);
                potworki[i] = Instantiate(kaczka, pos, rot);
                // Each prefab must carry a Rigidbody for the push to apply.
                rb = potworki[i].GetComponent<Rigidbody>();
                rb.AddForce(UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value * 100);
            }
            for (int i = 20; i < 40; i++)
            {
                pos = new Vector3(UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value * 100);
                rot = new Quaternion(UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value);
                potworki[i] = Instantiate(pajonk, pos, rot);
                rb = potworki[i].GetComponent<Rigidbody>();
                rb.AddForce(UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value * 100,
                                         UnityEngine.Random.value * 100);
            }
        }

    }
    public void MGAchievements()
    {
        achievements.enabled = true;
        mainMenu.enabled = false;
    }
    public void MGChangeLog()
    {
        changelog.enabled = true;
        mainMenu.enabled = false;
    }
    public void MGMainMenuReturn()
    {
        changelog.enabled = false;
        credits.enabled = false;
        achievements.enabled = false;
        mainMenu.enabled = true;
    }
    public void MGPlay()
    {
        // Play does nothing until a positive speed has been set through
        // GameMaster.AdjustPlayerSpeed, because staticPlayerSpeed starts at zero.
        if (PlayerControl.staticPlayerSpeed > 0)
        {
            // Resets the level count and sets countTheLevel, which lets GameMenu show its HUD and
            // pause menu.
            GameMaster.levelCount = 0;
            GameMenu.countTheLevel = true;
            SceneManager.LoadScene("00");
            SceneManager.UnloadSceneAsync("_Menu");
        }
    }
    public void MGQuit()
    {
        Application.Quit();
    }
}
