/*
 * Checks that diamonds survive a restart through the game's checked save. It also checks that a
 * key deleted and then set again before GameDataManager.Update keeps its new value. Finally, a
 * count written straight into ObscuredPrefs without the game's check reads back as zero. The login
 * keys are set first because saving and checking use them.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

public class SaveDataTests
{
    [Fact]
    public void CheckedDiamondsReadBackAndATamperedCountResetsToZero()
    {
        LoginInit.EncryptionKey = "3f2a9c1d";
        LoginInit.GameGuardkey1 = 40213;
        LoginInit.GameGuardkey2 = 918273;

        TestHarness.Forver.Diamond = 250;
        TestHarness.Restart();
        Assert.Equal(250, TestHarness.Forver.Diamond);

        // A key saved again before its queued delete runs keeps the new value.
        GameDataManager.DeleteKey(GameDataString.GAMEDATA_FORVERDATA_DIAMOND);
        TestHarness.Forver.Diamond = 300;
        GameDataManager.Update();
        TestHarness.Restart();
        Assert.Equal(300, TestHarness.Forver.Diamond);

        // The key is the encryption key followed by the diamond key name, the same key the reads
        // above use.
        ObscuredPrefs.SetInt(LoginInit.EncryptionKey + GameDataString.GAMEDATA_FORVERDATA_DIAMOND, 99999);
        TestHarness.Restart();
        Assert.Equal(0, TestHarness.Forver.Diamond);
    }
}
