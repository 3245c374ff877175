using System.IO;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

// The engine's state is static: the tests run one at a time, all in this class.
public class Jobs
{
    readonly string folder = Directory.CreateTempSubdirectory().FullName;

    public Jobs()
    {
        Application.persistentDataPath = folder;
    }

    JsonNode Saved() => JsonNode.Parse(File.ReadAllText(folder + "/SBplayer.json"));

    [Fact]
    public void ProfileIsCreatedSavedAndReadBack()
    {
        var player = new GameObject("Playerstat").AddComponent<Playerstat>();
        Assert.Equal(0f, (float)Saved()["Money"]);
        Assert.Equal(3f, (float)Saved()["Rtime"]);
        Assert.Equal(0f, (float)Saved()["StageCount"]);

        player.CoinSave(5f);
        player.StageSave(2f);
        player.StageSave(1f);
        Assert.Equal(2f, (float)Saved()["StageCount"]);

        var later = new GameObject("Playerstat").AddComponent<Playerstat>();
        Assert.Equal((5f, 3f, 2f), (later.Money, later.Rtime, later.StageCount));
        later.Money = 0f;
        later.Load();
        Assert.Equal(5f, later.Money);
    }
}
