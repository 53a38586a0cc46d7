using System.IO;
using UnityEngine;
using Xunit;

public class HomeTests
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
        GameObject result = null;
        foreach (GameObject root in PlayerLoop.Roots())
        {
            GameObject found = FindActive(root.transform, name);
            if (found != null) result = found;
        }
        return result;
    }

    static void Click(string name)
    {
        GameObject go = FindActive(name);
        Assert.True(go != null, "no active " + name);
        Assert.True(UICamera.Click(go), "not clickable: " + name);
        PlayerLoop.Step();
    }

    static void EnterHome()
    {
        PlayerLoop.Reset();
        string data = Path.Combine(Path.GetTempPath(), "home-test-" + Path.GetRandomFileName());
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;

        GameObject go = new GameObject("ClientMain");
        go.AddComponent<ClientMain>();
        PlayerLoop.Step(300);
        Click("(Button)begin");
        PlayerLoop.Step(10);
        Click("(Button)ok");
        PlayerLoop.Step(30);
    }

    [Fact]
    public void EnterFromHeroSelectShowsTheHomeHub()
    {
        EnterHome();

        Assert.Equal(eGameState.Home, ClientMain.GetInst().GetCurrentState());
        Assert.NotNull(FindActive("panel_ui_home"));
        Assert.NotNull(FindActive("(Button)pause"));
        AvatarData avatar = SingletonObject<AvatarDataManager>.GetInst().MyAvatarData;
        Assert.Equal(avatar.Level.ToString(), FindActive("(Label)level").GetComponent<UILabel>().text);
        // The town's npcs stand where their rows put them.
        Assert.NotNull(SingletonObject<CHomeNpc>.GetInst().GetNpcTrans(1019));
        Assert.NotNull(FindActive("1019"));
    }

    [Fact]
    public void TownNpcOpensItsMenuAndTheMenuOpensTheShop()
    {
        EnterHome();

        // A tap on the npc walks the player there; on arrival its menu opens.
        Click("1019");
        PlayerLoop.Step(60);
        Assert.NotNull(FindActive("panel_ui_snowmain"));

        Click("(Button)select");
        PlayerLoop.Step(10);
        Assert.NotNull(FindActive("panel_ui_shop"));
    }

    [Fact]
    public void PauseExitReturnsToTheMainMenu()
    {
        EnterHome();

        Click("(Button)pause");
        PlayerLoop.Step(10);
        Assert.NotNull(FindActive("panel_ui_pause"));

        Click("(Button)09exit");
        PlayerLoop.Step(10);
        Assert.Equal(eGameState.Login, ClientMain.GetInst().GetCurrentState());
        Assert.NotNull(FindActive("(Button)begin"));
    }

    [Fact]
    public void CameraLockKeepsOtherOwnersOut()
    {
        CCamera camera = new CCamera();
        object key = new object();
        camera.Lock(key);
        camera.SetCameraEffect(6001u, null, null);
        Assert.Null(camera.GetExistEffect(eCAMERATYPE.CAMERA_TYPE_SPECIAL_DESRIBE));
        camera.SetCameraEffect(6001u, key, null);
        Assert.NotNull(camera.GetExistEffect(eCAMERATYPE.CAMERA_TYPE_SPECIAL_DESRIBE));
        camera.Unlock();
        Assert.False(camera.IsLock);
    }
}
