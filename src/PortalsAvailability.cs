/*
 * Acts as a level portal. At start it shows its particle only if its level is available. On
 * contact it loads that level's scene and records its count and type in GameMaster, using the same
 * scene names as EndBlock.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PortalsAvailability : MonoBehaviour
{
    public GameObject particle;
    public char levelType;
    public int level;
    int i;
    // Use this for initialization
    void Start()
    {
        // This runs only at start, so a level made available while the scene is loaded does not
        // show until the scene is reloaded.
        if (check(level, GameMaster.availableLevels, levelType))
        {
            particle.SetActive(true);
        }
        else
        {
            particle.SetActive(false);
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnCollisionStay(Collision stay)
    {
        // A portal with any other type does nothing on contact.
        switch (levelType)
        {
            case 'N':
                if (check(level, GameMaster.availableLevels, 'N'))
                {
                    GameMaster.levelCount = level;
                    GameMaster.levelType = 'N';
                    SceneManager.LoadScene("0"+level);
                }
                break;
            case 'G':
                if (check(level, GameMaster.availableLevels, 'G'))
                {
                    GameMaster.levelCount = level;
                    GameMaster.levelType = 'G';
                    SceneManager.LoadScene("0" + level + "G");
                }
                break;
        }
    }
    /// <summary>
    /// Normal levels index the array directly and gravity levels are offset by easyLevelAmount, so
    /// gravity level 2 reads index 10; any other type logs a message and returns false.
    /// </summary>
    public bool check(int lev, bool[] levels, char levType)
    {
        if (levType == 'N')
        {
            return levels[lev];
        }else if (levType == 'G')
        {
            return levels[lev + GameMaster.easyLevelAmount];
        }else
        {
            Debug.Log(" PortalsAvailability.check() isn't working properly. it didn't display either the type N or G.");
        }
        return false;
    }

}
