using System;
using System.Threading;
using CloudServer;
using UnityEngine;
using Xunit;

public class CloudTests
{
    static void Boot()
    {
        GameObject go = new GameObject("ClientMain");
        go.AddComponent<ClientMain>();
        PlayerLoop.Step(300);
    }

    /// <summary>Runs frames until the request answers (the HTTP work happens off the frame loop).</summary>
    static int Wait(ref int result)
    {
        for (int i = 0; i < 2000 && result == int.MinValue; i++)
        {
            PlayerLoop.Step();
            Thread.Sleep(2);
        }
        return result;
    }

    [Fact]
    public void AccountSaveAndLoadGoThroughTheStandInServer()
    {
        int port = 20000 + new System.Random().Next(20000);
        using (CloudService server = new CloudService(port))
        {
            server.Start();
            Boot();
            CDNData.CloudServer = "http://127.0.0.1:" + port;
            LoginManager login = SingletonObject<LoginManager>.GetInst();
            ForverData forver = SingletonObject<AvatarDataManager>.GetInst().ForverData;

            int result = int.MinValue;
            login.RegistAccount("tester01", "secret1", r => result = r);
            Assert.Equal(0, Wait(ref result));

            result = int.MinValue;
            login.RegistAccount("tester01", "secret1", r => result = r);
            Assert.Equal(-1, Wait(ref result));

            result = int.MinValue;
            login.Login("tester01", "wrongpw", r => result = r);
            Assert.Equal(-2, Wait(ref result));

            result = int.MinValue;
            login.Login("nobody01", "secret1", r => result = r);
            Assert.Equal(-1, Wait(ref result));

            result = int.MinValue;
            login.Login("tester01", "secret1", r => result = r);
            Assert.Equal(0, Wait(ref result));
            Assert.Equal(server.GetAccount("tester01").Uuid, forver.CloundUUID);
            Assert.True(ClientMain.GetInst().NetTime > new DateTime(2020, 1, 1));

            result = int.MinValue;
            login.DownLoad("tester01", "secret1", p => { }, r => result = r);
            Assert.Equal(-2, Wait(ref result));

            int diamonds = forver.Diamond;
            result = int.MinValue;
            CCloundManager.Upload(p => { }, r => result = r);
            Assert.Equal(0, Wait(ref result));
            Assert.NotNull(server.GetAccount("tester01").Data);

            SingletonObject<AvatarDataManager>.GetInst().AddDiamond(500, false);
            Assert.Equal(diamonds + 500, forver.Diamond);

            result = int.MinValue;
            login.DownLoad("tester01", "secret1", p => { }, r => result = r);
            Assert.Equal(0, Wait(ref result));
            Assert.Equal(diamonds, SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond);
        }
    }

    [Fact]
    public void TimeComesFromTheStandInServer()
    {
        int port = 20000 + new System.Random().Next(20000);
        using (CloudService server = new CloudService(port))
        {
            server.Clock = () => 1700000000;
            server.Start();
            Boot();
            CDNData.CloudServer = "http://127.0.0.1:" + port;

            bool done = false;
            MyNetTime.GetNetTime(() => done = true);
            for (int i = 0; i < 2000 && !done; i++)
            {
                PlayerLoop.Step();
                Thread.Sleep(2);
            }
            Assert.True(done);
            Assert.Equal(new DateTime(1970, 1, 1).AddSeconds(1700000000).AddHours(8), ClientMain.GetInst().NetTime);
        }
    }
}
