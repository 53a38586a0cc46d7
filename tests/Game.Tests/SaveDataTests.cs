using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
    static ForverData Restart()
    {
        TestHarness.Restart();
        return SingletonObject<AvatarDataManager>.GetInst().ForverData;
    }

    [Fact]
    public void CheckedDiamondsReadBackAndATamperedCountResetsToZero()
    {
        LoginInit.EncryptionKey = "3f2a9c1d";
        LoginInit.GameGuardkey1 = 40213;
        LoginInit.GameGuardkey2 = 918273;

        SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond = 250;
        Assert.Equal(250, Restart().Diamond);

        ObscuredPrefs.SetInt(LoginInit.EncryptionKey + GameDataString.GAMEDATA_FORVERDATA_DIAMOND, 99999);
        Assert.Equal(0, Restart().Diamond);
    }
}
