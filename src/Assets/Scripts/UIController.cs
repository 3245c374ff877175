/*
 * Shows the remaining revives, spawns the player prefab and returns to the home scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIController : MonoBehaviour
{
    Playerstat player;
   public GameObject slime_Perfab;
    public Text myRevivetime;
    public string home;
    GameM gameM;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Playerstat>();
        gameM = FindObjectOfType<GameM>();
        // Scenes without a GameM show nothing here.
        if (gameM != null)
        {
            myRevivetime.text = "" + player.Rtime;
        }
    }


    public void CheckRtime()
    {
        // Revivetime can drop below zero after game over, so negative counts show as 0.
        if (gameM.Revivetime <= 0)
        {
            myRevivetime.text = "0";
        }
        else
        {

            myRevivetime.text = "" + gameM.Revivetime;
        }
    }

    public void InstantiatePlayer()
    {
        Instantiate(slime_Perfab);
    }

    public void Restart()
    {
        SceneManager.LoadScene(home);
    }
}
