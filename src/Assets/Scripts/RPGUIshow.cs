/*
 * Shows the Playerstat's Money in a Text, once at Start and again on each textUpdate call.
 */
using UnityEngine;
using UnityEngine.UI;

public class RPGUIshow : MonoBehaviour
{
    Playerstat player;
    public Text money;

    void Start()
    {
        player = FindObjectOfType<Playerstat>();
        textUpdate();
    }

    public void textUpdate()
    {
        money.text = player.Money + "";
    }
}
