using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class StartTests
{
    static GameObject FindActive(Transform t, string name)
    {
        if (!t.gameObject.activeInHierarchy) return null;
        if (t.name == name) return t.gameObject;
        for (int i = 0; i < t.childCount; i++)
        {
            GameObject found = FindActive(t.GetChild(i), name);
            if (found != null) return found;
        }
        return null;
    }

    static GameObject FindActive(string name)
    {
        foreach (GameObject root in PlayerLoop.Roots())
        {
            GameObject found = FindActive(root.transform, name);
            if (found != null) return found;
        }
        return null;
    }

    static string AssetsFolder([CallerFilePath] string source = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "assets"));
    }

    [Fact]
    public void MainMenuOpensAfterTheSplash()
    {
        PlayerLoop.Reset();
        string data = Path.Combine(Path.GetTempPath(), "start-test-" + Path.GetRandomFileName());
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        Application.dataPath = AssetsFolder();

        GameObject go = new GameObject("ClientMain");
        go.AddComponent<ClientMain>();

        PlayerLoop.Step(30);
        Assert.NotNull(FindActive("panel_ui_splash"));
        Assert.Null(FindActive("(Button)begin"));

        PlayerLoop.Step(270);
        Assert.Equal(eGameState.Login, ClientMain.GetInst().GetCurrentState());
        Assert.Null(FindActive("panel_ui_splash"));
        Assert.NotNull(FindActive("panel_ui_loading"));
        Assert.NotNull(FindActive("(Button)begin"));
        Assert.NotNull(FindActive("(Button)set"));
        Assert.NotNull(FindActive("(Button)clound"));
    }
}
