/*
 * Spawns the level content at the world origin when the scene starts: the free-play prefab in free
 * play, otherwise the entry of the police or the other level array indexed by
 * Constants.currentLevel. An index outside the chosen array spawns nothing.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour
{

    public Transform[] levelsArray;
    public Transform[] levelsArrayPolice;
    public Transform freePlayMode;
    public Transform HUD;

    // Use this for initialization
    void Start()
    {
        Time.timeScale = 1;
        if (Constants.Free_Play_Mode)
        {
            Instantiate(freePlayMode, new Vector3(0, 0, 0), Quaternion.identity);
        }
        else if (Constants.currentLevel >= 0 && Constants.currentLevel < (Constants.Police_Mode ? levelsArrayPolice : levelsArray).Length)
        {
            if (Constants.Police_Mode)
            {
                Instantiate(levelsArrayPolice[Constants.currentLevel], new Vector3(0, 0, 0), Quaternion.identity);
            }
            else
            {
                Instantiate(levelsArray[Constants.currentLevel], new Vector3(0, 0, 0), Quaternion.identity);

            }

        }
    }
}
