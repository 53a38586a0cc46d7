using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

public class GMCommandTests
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

    static void Click(string name)
    {
        GameObject go = null;
        foreach (GameObject root in PlayerLoop.Roots())
        {
            GameObject found = FindActive(root.transform, name);
            if (found != null) go = found;
        }
        Assert.True(go != null && UICamera.Click(go), "not clickable: " + name);
        PlayerLoop.Step();
    }

    static string AssetsFolder([CallerFilePath] string source = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "assets"));
    }

    /// <summary>Forgets every game singleton, so a boot in this process starts from nothing.</summary>
    static void ResetSingletons()
    {
        foreach (System.Type t in typeof(ClientMain).Assembly.GetTypes())
        {
            if (t.IsAbstract || t.IsGenericTypeDefinition || t.GetConstructor(System.Type.EmptyTypes) == null)
                continue;
            System.Type[] holders = { typeof(SingletonObject<>), typeof(SingletonBehaviour<>) };
            foreach (System.Type h in holders)
            {
                System.Type closed;
                try { closed = h.MakeGenericType(t); }
                catch (System.ArgumentException) { continue; }
                foreach (System.Reflection.FieldInfo f in closed.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic))
                    f.SetValue(null, null);
            }
        }
    }

    /// <summary>What the Player's `type GMCommand TEXT` and `click Send` do: the command goes through GMCommand's OnGUI.</summary>
    static void Send(string command)
    {
        Assert.True(GUI.Type("GMCommand", command), "no GM text field");
        PlayerLoop.Step();
        Assert.True(GUI.Click("Send"), "no GM send button");
        PlayerLoop.Step();
    }

    [Fact]
    public void TypedCommandsReachTheGameAndMissingArgumentsChangeNothing()
    {
        PlayerLoop.Reset();
        ResetSingletons();
        string data = Path.Combine(Path.GetTempPath(), "gm-test-" + Path.GetRandomFileName());
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        Application.dataPath = AssetsFolder();

        GameObject go = new GameObject("ClientMain");
        go.AddComponent<ClientMain>();
        PlayerLoop.Step(300);
        Click("(Button)begin");
        PlayerLoop.Step(10);
        Click("(Button)ok");
        PlayerLoop.Step(30);
        Assert.Equal(eGameState.Home, ClientMain.GetInst().GetCurrentState());

        // The panel is closed until its toggle is clicked.
        Assert.False(GUI.Type("GMCommand", "/gold 1000"));
        Assert.True(GUI.Click("GM"));
        PlayerLoop.Step();

        ItemManager items = SingletonObject<ItemManager>.GetInst();
        ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;
        int potions = items.GetItemNum(41000001);
        int gold = forver.Gold;

        Send("/item 41000001 5");
        Assert.Equal(potions + 5, items.GetItemNum(41000001));

        Send("/gold 1000");
        Assert.Equal(gold + 1000, forver.Gold);

        Send("/gold");
        Assert.Equal(gold + 1000, forver.Gold);
    }
}
