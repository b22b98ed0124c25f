/*
 * Survives scene loads and holds the shared level progress: the availability table, the current
 * level count and type, and the level totals for each type. Each LateUpdate it records the active
 * scene and moves the referenced object into it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameMaster : MonoBehaviour

{
    static public string sceneName;
    public Scene scene;
    public Texture bgTexture;
    public Texture bgTextureSlim;
    public Texture textureColors;
    public GameObject go;

    private int score;
    public static bool[] availableLevels;
    int i;
    public static int levelCount;
    public static char levelType;
    private bool reset = true;
    public static int easyLevelAmount = 8;
    public static int gravityLevelAmount = 5;

    // Use this for initialization
    void Start()
    {
        if (reset)
        {
            // Sized for every normal and gravity level plus index 0, so with 8 and 5 the array has
            // 14 entries.
            availableLevels = new bool[easyLevelAmount + gravityLevelAmount + 1];
            while (i < availableLevels.Length)
            {
                availableLevels[i] = false;
                i++;
            }
            reset = false;
        }
        // Level 1 of each type is made available on every Start, even when the table is not
        // rebuilt.
        EndBlock.SetLevelToTrue(1, 'N');
        EndBlock.SetLevelToTrue(1, 'G');
    }
    void Awake()
    {
        DontDestroyOnLoad(this);
    }
    void LateUpdate()
    {
        scene = SceneManager.GetActiveScene();
        sceneName = SceneManager.GetActiveScene().name;

        // Keeps go in whichever scene is active, including the one just loaded.
        SceneManager.MoveGameObjectToScene(go, scene);
    }
    public void AdjustPlayerSpeed(string newPlayerSpeed)
    {
        // int.Parse throws on text that is not a whole number, such as an empty field, and the
        // speed stays as it was.
        PlayerControl.staticPlayerSpeed = int.Parse(newPlayerSpeed);
    }

}
