using System.Threading;
using CloudServer;
using UnityEngine;
using Xunit;

public class CloudTests
{
    /// <summary>
    /// Boots the game; its first time request (to the cdndata server, which may be a stand-in left
    /// running on this machine) is cancelled so that only the test's server answers.
    /// </summary>
    static void Boot()
    {
        GameObject go = new GameObject("ClientMain");
        go.AddComponent<ClientMain>();
        PlayerLoop.Step();
        HttpMgr.GetInstance().Clear();
        PlayerLoop.Step(299);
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

    /// <summary>Runs frames until the message box shows that text and has opened, then clicks its OK.</summary>
    static void AnswerMessage(int textId)
    {
        TestHarness.WaitFor(() => TestHarness.Text("(Label)msg_text") == Common.GetText(textId));
        Assert.Equal(Common.GetText(textId), TestHarness.Text("(Label)msg_text"));
        PlayerLoop.Step(15);
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(15);
    }

    [Fact]
    public void CloudScreenRegistersLogsInUploadsAndDownloadsTheSave()
    {
        using (CloudService server = TestHarness.StartServer())
        {
            Boot();
            CDNData.CloudServer = server.Prefix;

            TestHarness.Click("(Button)clound");
            TestHarness.Click("(Button)registclound");
            TestHarness.Type("(Input)username", "tester01");
            TestHarness.Type("(Input)password", "secret1");
            TestHarness.Type("(Input)repeatpassword", "secret1");
            TestHarness.Click("(Button)regist");
            AnswerMessage(6600026);

            TestHarness.Click("(Button)loginclound");
            TestHarness.Type("(Input)login_username", "tester01");
            TestHarness.Type("(Input)login_password", "wrongpw");
            TestHarness.Click("(Button)login");
            AnswerMessage(6600038);
            TestHarness.Type("(Input)login_password", "secret1");
            TestHarness.Click("(Button)login");
            TestHarness.WaitFor(() => TestHarness.FindActive("(Button)upload") != null);

            int diamonds = SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond;
            TestHarness.Click("(Button)upload");
            AnswerMessage(6600020);
            AnswerMessage(6600022);
            // The screen logs in again on its own; its answer shows the upload countdown.
            TestHarness.WaitFor(() => !string.IsNullOrEmpty(TestHarness.Text("(Label)lastuptime")));

            TestHarness.OpenGM();
            TestHarness.SendGM("/diamond " + (diamonds + 500));
            Assert.Equal(diamonds + 500, SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond);

            TestHarness.Click("(Button)download");
            AnswerMessage(6600021);
            AnswerMessage(6600023);
            Assert.Equal(diamonds, SingletonObject<AvatarDataManager>.GetInst().ForverData.Diamond);
        }
    }

    [Fact]
    public void CloudRefusalsComeBackAsTheCodesTheScreenShows()
    {
        using (CloudService server = TestHarness.StartServer())
        {
            Boot();
            CDNData.CloudServer = server.Prefix;
            LoginManager login = SingletonObject<LoginManager>.GetInst();

            int result = int.MinValue;
            login.RegistAccount("tester01", "secret1", r => result = r);
            Assert.Equal(0, Wait(ref result));

            result = int.MinValue;
            login.RegistAccount("tester01", "secret1", r => result = r);
            Assert.Equal(-1, Wait(ref result));

            result = int.MinValue;
            login.Login("nobody01", "secret1", r => result = r);
            Assert.Equal(-1, Wait(ref result));

            result = int.MinValue;
            login.DownLoad("tester01", "secret1", p => { }, r => result = r);
            Assert.Equal(-2, Wait(ref result));
        }
    }
}
