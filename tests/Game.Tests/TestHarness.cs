using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Threading;
using CloudServer;
using UnityEngine;
using Xunit;

/// <summary>Helpers of the tests: a fresh game before each test (GameReset), a restart, finding, reading, clicking and typing, waiting, the GM box, the way home, the time server.</summary>
public static class TestHarness
{
    static string AssetsFolder([CallerFilePath] string source = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(source), "..", "..", "assets"));
    }

    /// <summary>
    /// A fresh process state: the frame loop reset, no game singletons, every game static as at start,
    /// the repo's assets/, and save data in a new temp folder (returned).
    /// </summary>
    public static string Fresh()
    {
        PlayerLoop.Reset();
        Application.dataPath = AssetsFolder();
        GameResetAttribute.ResetSingletons();
        ResetStatics();
        string data = Path.Combine(Path.GetTempPath(), "game-test-" + Path.GetRandomFileName());
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        return data;
    }

    /// <summary>A restart: the frame loop, the game's state and the save cache go; the save folder and its keys stay.</summary>
    public static void Restart()
    {
        string data = Application.persistentDataPath;
        string key = LoginInit.EncryptionKey;
        int key1 = LoginInit.GameGuardkey1;
        int key2 = LoginInit.GameGuardkey2;
        Fresh();
        Application.persistentDataPath = data;
        LoginInit.EncryptionKey = key;
        LoginInit.GameGuardkey1 = key1;
        LoginInit.GameGuardkey2 = key2;
    }

    /// <summary>
    /// Puts the static fields of the game's own types back to their first values: defaults, then the
    /// type's initializer runs again (called directly; reflection would not rerun it). Types with a
    /// readonly static are left alone. This resets the current scene, the save cache and keys, the
    /// tables, the cloud state...
    /// </summary>
    static void ResetStatics()
    {
        BindingFlags all = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        foreach (Type t in typeof(ClientMain).Assembly.GetTypes())
        {
            if (t.ContainsGenericParameters)
                continue;
            FieldInfo[] fields = t.GetFields(all);
            if (Array.Exists(fields, f => f.IsInitOnly))
                continue;
            foreach (FieldInfo f in fields)
            {
                if (!f.IsLiteral)
                    f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
            if (t.TypeInitializer != null)
            {
                DynamicMethod rerun = new DynamicMethod("rerun", null, System.Type.EmptyTypes, t.Module, true);
                ILGenerator il = rerun.GetILGenerator();
                il.Emit(OpCodes.Call, t.TypeInitializer);
                il.Emit(OpCodes.Ret);
                ((Action)rerun.CreateDelegate(typeof(Action)))();
            }
        }
    }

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

    /// <summary>The last active GameObject of that name in the scene (the panel opened last wins).</summary>
    public static GameObject FindActive(string name)
    {
        GameObject result = null;
        foreach (GameObject root in PlayerLoop.Roots())
        {
            GameObject found = FindActive(root.transform, name);
            if (found != null) result = found;
        }
        return result;
    }

    static void FindAllActive(Transform t, string name, List<GameObject> found)
    {
        if (!t.gameObject.activeInHierarchy) return;
        if (t.name == name) found.Add(t.gameObject);
        for (int i = 0; i < t.childCount; i++)
            FindAllActive(t.GetChild(i), name, found);
    }

    /// <summary>Every active GameObject of that name, in hierarchy order.</summary>
    public static List<GameObject> FindAllActive(string name)
    {
        List<GameObject> found = new List<GameObject>();
        foreach (GameObject root in PlayerLoop.Roots())
            FindAllActive(root.transform, name, found);
        return found;
    }

    /// <summary>
    /// A click on the active GameObject of that name, as NGUI's camera delivers it, then a frame; on an object
    /// no UI camera listens to (a town npc), the Player's tap as a phone delivers it.
    /// </summary>
    public static void Click(string name)
    {
        Click(FindActive(name), name);
    }

    /// <summary>A click on the index-th (from 0, in hierarchy order) active GameObject of that name, then a frame.</summary>
    public static void Click(string name, int index)
    {
        List<GameObject> found = FindAllActive(name);
        Click(index < found.Count ? found[index] : null, name + "#" + (index + 1));
    }

    static void Click(GameObject go, string name)
    {
        Assert.True(go != null, "no active " + name);
        if (!UICamera.CanReceive(go) && UICamera.FindCameraForLayer(go.layer) == null)
        {
            Assert.True(Player.Program.Tap(go), "not on screen: " + name);
            return;
        }
        Assert.True(UICamera.Click(go), "not clickable: " + name);
        PlayerLoop.Step();
    }

    /// <summary>A tap on a town npc: the hero walks there and the npc's screen (panel) opens.</summary>
    public static void Visit(string npc, string panel)
    {
        Click(npc);
        WaitFor(() => FindActive(panel) != null);
        PlayerLoop.Step(10);
    }

    /// <summary>A click on the first active GameObject of that name inside the active one named within, then a frame.</summary>
    public static void Click(string within, string name)
    {
        GameObject parent = FindActive(within);
        Click(parent != null ? FindActive(parent.transform, name) : null, name + " in " + within);
    }

    /// <summary>The text of the active label of that name (the panel opened last wins), or null.</summary>
    public static string Text(string name)
    {
        GameObject go = FindActive(name);
        UILabel label = go != null ? go.GetComponent<UILabel>() : null;
        return label != null ? label.text : null;
    }

    /// <summary>The child `name` of the panel's list row whose label `label` reads `text`.</summary>
    public static GameObject InRow(string panel, string label, string text, string name)
    {
        foreach (UILabel found in FindActive(panel).GetComponentsInChildren<UILabel>())
        {
            if (found.name == label && found.text == text)
                return found.transform.parent.Find(name).gameObject;
        }
        return null;
    }

    /// <summary>The text of the first label of that name in the panel.</summary>
    public static string TextIn(string panel, string name)
    {
        foreach (UILabel label in FindActive(panel).GetComponentsInChildren<UILabel>())
        {
            if (label.name == name)
                return label.text;
        }
        return null;
    }

    /// <summary>What the Player's `type NAME TEXT` does to the active input of that name (its value), then a frame.</summary>
    public static void Type(string name, string text)
    {
        GameObject go = FindActive(name);
        Assert.True(go != null, "no active " + name);
        go.GetComponent<UIInput>().value = text;
        PlayerLoop.Step();
    }

    /// <summary>Runs up to that many frames until the panel is open (a fight's end, a loading); whether it opened.</summary>
    public static bool StepUntil(string panel, int frames)
    {
        for (int i = 0; i < frames && FindActive(panel) == null; i++)
            PlayerLoop.Step();
        return FindActive(panel) != null;
    }

    /// <summary>Runs frames until the condition holds (HTTP answers come off the frame loop); asserts it does.</summary>
    public static void WaitFor(Func<bool> done)
    {
        for (int i = 0; i < 3000 && !done(); i++)
        {
            PlayerLoop.Step();
            Thread.Sleep(1);
        }
        Assert.True(done());
    }

    /// <summary>The hero being played (its save data).</summary>
    public static AvatarData Hero
    {
        get { return SingletonObject<AvatarDataManager>.GetInst().MyAvatarData; }
    }

    /// <summary>The save data every hero shares (gold, diamonds...).</summary>
    public static ForverData Forver
    {
        get { return SingletonObject<AvatarDataManager>.GetInst().ForverData; }
    }

    /// <summary>The Player's `click GM`: the GM command box opens.</summary>
    public static void OpenGM()
    {
        Assert.True(GUI.Click("GM"), "no GM button");
        PlayerLoop.Step();
    }

    /// <summary>
    /// Boots ClientMain as the Player does: the splash plays, then the main menu shows. The save is a
    /// returning one that has finished the new player's guide, unless guide is asked.
    /// </summary>
    public static void Boot(bool guide = false)
    {
        new GameObject("ClientMain").AddComponent<ClientMain>();
        PlayerLoop.Step(300);
        if (!guide)
        {
            SingletonObject<AvatarDataManager>.GetInst().ForverData.IsGuideFished = 1;
        }
    }

    /// <summary>From the main menu through hero select's enter (the hero last chosen): the home town.</summary>
    public static void EnterFromMenu()
    {
        Click("(Button)begin");
        PlayerLoop.Step(10);
        Click("(Button)ok");
        PlayerLoop.Step(30);
    }

    /// <summary>Boots ClientMain as the Player does, then hero select's enter: the home town.</summary>
    public static void EnterHome(bool guide = false)
    {
        Boot(guide);
        EnterFromMenu();
    }

    /// <summary>A stand-in cloud and time server on a free port, started; its clock answers the seconds given (else the real time).</summary>
    public static CloudService StartServer(Func<long> clock = null)
    {
        CloudService server = new CloudService(20000 + new System.Random().Next(12000));
        if (clock != null)
        {
            server.Clock = clock;
        }
        server.Start();
        return server;
    }

    /// <summary>
    /// The game asks the time of that server (a request still open to the cdndata one is dropped)
    /// and runs frames until the answer is in.
    /// </summary>
    public static void AskTime(CloudService server)
    {
        HttpMgr.GetInstance().Clear();
        CDNData.CloudServer = server.Prefix;
        MyNetTime.GetNetTime(null);
        WaitFor(() => ClientMain.GetInst().NetTime.Ticks > 0);
    }

    /// <summary>EnterHome, then the GM box opens and sends each command in turn.</summary>
    public static void EnterHome(string gmCommand, params string[] more)
    {
        EnterHome();
        OpenGM();
        SendGM(gmCommand);
        foreach (string command in more)
            SendGM(command);
    }

    /// <summary>What the Player's `type GMCommand TEXT` and `click Send` do: the command goes through GMCommand's OnGUI.</summary>
    public static void SendGM(string command)
    {
        Assert.True(GUI.Type("GMCommand", command), "no GM text field");
        PlayerLoop.Step();
        Assert.True(GUI.Click("Send"), "no GM send button");
        PlayerLoop.Step();
    }
}
