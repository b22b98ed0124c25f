/*
 * When a body rests on this block with gravity on, it adds the scene score to the game score,
 * raises the level count, and loads the next scene of the current type. It also marks that level
 * as available in GameMaster.availableLevels. Past the last level of a type it resets the count,
 * switches the type to 'H' and loads the hub "00".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EndBlock : MonoBehaviour
{
    bool finished;

    // Use this for initialization
    void Start()
    {

    }
    void OnCollisionStay(Collision col)
    {
        // Ignored while gravity is off, so a level can only be finished after gravity is restored.
        // The load takes effect later, so the level is finished once only.
        if (GroundProperties.gravityOn == true && !finished)
        {
            finished = true;
            ScoreAddit.SceneToGameScore(ScoreAddit.sceneScore);
            ScoreAddit.sceneScore = 0;

            // The count is raised before the scene name is built, so finishing normal level 2
            // loads "03".
            GameMaster.levelCount++;
            PlayerControl.reversed = false;

            // A type other than N or G matches no case, so the score is added and the block is
            // marked finished but no scene loads.
            switch (GameMaster.levelType)
            {
                case 'N':
                    if (GameMaster.levelCount <= GameMaster.easyLevelAmount)
                    {
                        SceneManager.LoadScene("0" + GameMaster.levelCount);
                        // Marks the level that was just loaded as available, so its portal in the
                        // hub shows as open.
                        SetLevelToTrue(GameMaster.levelCount, 'N');
                    }
                    else
                    {
                        GameMaster.levelCount = 0;
                        GameMaster.levelType = 'H';
                        SceneManager.LoadScene("00");
                    }
                    break;
                case 'G':
                    if (GameMaster.levelCount <= GameMaster.gravityLevelAmount)
                    {
                        SceneManager.LoadScene("0" + GameMaster.levelCount + "G");
                        SetLevelToTrue(GameMaster.levelCount, 'G');
                    }
                    else
                    {
                        GameMaster.levelCount = 0;
                        GameMaster.levelType = 'H';
                        SceneManager.LoadScene("00");
                    }
                    break;
            }

        }
    }
    void OnCollisionExit(Collision exit)
    {
    }
    /// <summary>
    /// Gravity levels sit after normal ones in the shared array: with easyLevelAmount 8, gravity
    /// level 1 uses index 9.
    /// </summary>
    public static void SetLevelToTrue(int level, char levelType)
    {
        switch (levelType)
        {
            case 'N':
                GameMaster.availableLevels[level] = true;
                break;
            case 'G':
                GameMaster.availableLevels[level + GameMaster.easyLevelAmount] = true;
                break;
        }

    }
}
