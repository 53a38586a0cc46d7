using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
    /// <summary>A restart: the frame loop and the save cache go, the save file stays.</summary>
    static ForverData Restart(string data)
    {
        string key = LoginInit.EncryptionKey;
        int key1 = LoginInit.GameGuardkey1;
        int key2 = LoginInit.GameGuardkey2;
        TestHarness.Fresh();
        Application.persistentDataPath = data;
        LoginInit.EncryptionKey = key;
        LoginInit.GameGuardkey1 = key1;
        LoginInit.GameGuardkey2 = key2;
        return SingletonObject<AvatarDataManager>.GetInst().ForverData;
    }

    [Fact]
    public void CheckedDiamondsReadBackAndATamperedCountResetsToZero()
    {
        string data = TestHarness.Fresh();
        LoginInit.EncryptionKey = "3f2a9c1d";
        LoginInit.GameGuardkey1 = 40213;
        LoginInit.GameGuardkey2 = 918273;

        SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond = 250;
        Assert.Equal(250, Restart(data).Diamond);

        ObscuredPrefs.SetInt(LoginInit.EncryptionKey + GameDataString.GAMEDATA_FORVERDATA_DIAMOND, 99999);
        Assert.Equal(0, Restart(data).Diamond);
    }
}
