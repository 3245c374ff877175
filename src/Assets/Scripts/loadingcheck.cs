using UnityEngine;
using UnityEngine.UI;

public class loadingcheck : MonoBehaviour
{
    Playerstat ps;
    public Text money;
    public Text Rtime;

    // Start is called before the first frame update
    void Start()
    {
        ps = FindObjectOfType<Playerstat>();
        // Re-reads the save file. Update then copies the values to the texts every frame.
        ps.check();
    }

    // Update is called once per frame
    void Update()
    {
        money.text = ps.Money + "";
        Rtime.text = ps.Rtime + "";
    }
}
