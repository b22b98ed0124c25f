/*
 * Acts as a collectible: any collider entering its trigger adds one to the scene score and
 * destroys it. SceneToGameScore adds a finished scene's score to the total.
 */
using UnityEngine;

public class ScoreAddit : MonoBehaviour
{
    public Collider col;
    public static int gameScore;
    public static int sceneScore;
    // Use this for initialization
    void Start()
    {
        col = GetComponent<Collider>();
    }

    void OnTriggerEnter(Collider col)
    {
        // Any collider counts, not only the player.
        sceneScore++;
        Destroy(this.gameObject);
    }
    public static void SceneToGameScore(int sceneScoreValue)
    {
        gameScore += sceneScoreValue;
    }
}
