/*
 * Restarts the level when the object reaches maxFallDistance or below, or maxFloatDistance or
 * above. RestartLevel resets the scene score, gravity and reversed controls, then reloads the
 * current level scene from GameMaster's level type and count, falling back to the hub scene "00".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathCheck : MonoBehaviour
{
    public float maxFallDistance = -12;
    public float maxFloatDistance = 30;
    

    void Update()
    {
        float height = transform.position.y;
        // Both bounds are inclusive, so with the defaults a height of exactly -12 or 30 already
        // triggers a restart.
        if (maxFallDistance >= height || maxFloatDistance <= height)
        {
            RestartLevel();
        }
    }


    public static void RestartLevel()
    {
        ScoreAddit.sceneScore = 0;
        GroundProperties.gravityOn = true;
        PlayerControl.reversed = false;

        switch (GameMaster.levelType)
        {
            case 'N':
                // Normal level 3 reloads scene "03"; a count past easyLevelAmount resets the count
                // to zero and loads "00".
                if (GameMaster.levelCount <= GameMaster.easyLevelAmount)
                {
                    SceneManager.LoadScene("0" + GameMaster.levelCount);
                }
                else
                {
                    GameMaster.levelCount = 0;
                    SceneManager.LoadScene("00");
                }
                break;
            case 'G':
                if (GameMaster.levelCount <= GameMaster.gravityLevelAmount)
                {
                    // Gravity scene names end in G, so gravity level 2 is "02G".
                    SceneManager.LoadScene("0" + GameMaster.levelCount + "G");
                }
                else
                {
                    GameMaster.levelCount = 0;
                    SceneManager.LoadScene("00");
                }
                break;
            default:
                SceneManager.LoadScene("00");
                break;
        }
    }
}
