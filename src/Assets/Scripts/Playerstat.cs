/*
 * Keeps the player's money, revive count and highest stage in SBplayer.json under the persistent
 * data path, using SimpleJSON. check runs on Awake and either loads the file or writes defaults of
 * 0 money, 3 revives and stage 0. CoinSave and StageSave write the whole file straight away.
 */
using UnityEngine;
using System.IO;
using SimpleJSON;

public class Playerstat : MonoBehaviour
{
    public float Money;
    public float Rtime;
    public float StageCount;

    void Awake()
    {
        check();
    }

    public void Save()
    {
        JSONObject save_file = new JSONObject();
        save_file.Add("Rtime", Rtime);
        save_file.Add("Money", Money);
        save_file.Add("StageCount", StageCount);
        string file_path = Application.persistentDataPath + "/SBplayer.json";
        File.WriteAllText(file_path, save_file.ToString());
    }

    public void Load()
    {
        string file_path = Application.persistentDataPath + "/SBplayer.json";
        // File.ReadAllText throws if the file is missing; check creates it on Awake.
        string body = File.ReadAllText(file_path);
        JSONNode data = JSON.Parse(body);

        Money = (float)data["Money"];
        Rtime = (float)data["Rtime"];
        StageCount = (float)data["StageCount"];
    }


    public void StageSave(float Nowstage)
    {
        // Progress only goes up; for example, StageCount 4 with Nowstage 2 leaves it at 4 and
        // skips the write.
        if (Nowstage > StageCount)
        {
            StageCount = Nowstage;
            Save();
        }
        
    }
    public void CoinSave(float Coin)
    {
        Money += Coin;
        Save();
    }

    public void check()
    {
        Debug.Log("checked");
        string file_path = Application.persistentDataPath + "/SBplayer.json";

        if (File.Exists(file_path))
        {
            string body = File.ReadAllText(file_path);
            JSONNode data = JSON.Parse(body);
            

                Money = (float)data["Money"];
                Rtime = (float)data["Rtime"];
                StageCount = (float)data["StageCount"];
                Debug.Log("Load" + data.ToString());


        }
        else
        {
            JSONObject save_file = new JSONObject();
                Money = 0;
                Rtime = 3;
                StageCount = 0;
                save_file.Add("Money", Money);
                save_file.Add("Rtime", Rtime);
                save_file.Add("StageCount", StageCount);
                File.WriteAllText(file_path, save_file.ToString());
                Debug.Log("Create" + save_file.ToString());
        }
    }


}
