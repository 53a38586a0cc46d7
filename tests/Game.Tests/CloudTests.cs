/*
 * Runs the game against a local CloudService and checks the cloud account flow. The first test
 * drives the cloud screen through register, a refused and then a good login, upload and download,
 * and confirms each step by the message-box text that AnswerMessage waits for. The second test
 * calls LoginManager directly and reads the result codes its callbacks pass back. Each test owns
 * its server through a using block, and it boots the game and calls AskTime with that server
 * before any request.
 */
using CloudServer;
using UnityEngine;
using Xunit;

public class CloudTests
{
    /// <summary>Runs frames until the message box shows that text and has opened, then clicks its OK.</summary>
    static void AnswerMessage(int textId)
    {
        TestHarness.WaitFor(() => TestHarness.Text("(Label)msg_text") == Common.GetText(textId));
        PlayerLoop.Step(15);
        TestHarness.Click("(Button)msg_ok");
        PlayerLoop.Step(15);
    }

    [Fact]
    public void CloudScreenRegistersLogsInUploadsAndDownloadsTheSave()
    {
        using (CloudService server = TestHarness.StartServer())
        {
            TestHarness.Boot();
            TestHarness.AskTime(server);

            TestHarness.Click("(Button)clound");
            TestHarness.Click("(Button)registclound");
            TestHarness.Type("(Input)username", "tester01");
            TestHarness.Type("(Input)password", "secret*1");
            TestHarness.Type("(Input)repeatpassword", "secret*1");
            TestHarness.Click("(Button)regist");
            AnswerMessage(6600026);

            TestHarness.Click("(Button)loginclound");
            TestHarness.Type("(Input)login_username", "tester01");
            TestHarness.Type("(Input)login_password", "wrongpw");
            TestHarness.Click("(Button)login");
            // A wrong password is refused with message 6600038. The fields are reused, so only the
            // password is retyped for the good login.
            AnswerMessage(6600038);
            TestHarness.Type("(Input)login_password", "secret*1");
            TestHarness.Click("(Button)login");
            TestHarness.WaitFor(() => TestHarness.FindActive("(Button)upload") != null);

            // This is the count the upload saves. The GM command then raises it by 500, and the
            // download must bring back this value, which shows the save came back from the server.
            int diamonds = TestHarness.Forver.Diamond;
            TestHarness.Click("(Button)upload");
            AnswerMessage(6600020);
            AnswerMessage(6600022);
            // The screen logs in again on its own; its answer shows the upload countdown.
            TestHarness.WaitFor(() => !string.IsNullOrEmpty(TestHarness.Text("(Label)lastuptime")));

            TestHarness.OpenGM();
            TestHarness.SendGM("/diamond " + (diamonds + 500));
            Assert.Equal(diamonds + 500, TestHarness.Forver.Diamond);

            TestHarness.Click("(Button)download");
            AnswerMessage(6600021);
            AnswerMessage(6600023);
            Assert.Equal(diamonds, TestHarness.Forver.Diamond);
            // A '*' in a saved text comes back whole.
            Assert.Equal("secret*1", TestHarness.Forver.CloundPassword);
        }
    }

    [Fact]
    public void CloudRefusalsComeBackAsTheCodesTheScreenShows()
    {
        using (CloudService server = TestHarness.StartServer())
        {
            TestHarness.Boot();
            TestHarness.AskTime(server);
            LoginManager login = SingletonObject<LoginManager>.GetInst();

            // int.MinValue matches none of the codes the callbacks are expected to pass, so each
            // WaitFor passes only once an answer has arrived. Waiting for a code different from
            // the last one needs no reset.
            int result = int.MinValue;
            login.RegistAccount("tester01", "secret1", r => result = r);
            TestHarness.WaitFor(() => result == 0);
            login.RegistAccount("tester01", "secret1", r => result = r);
            TestHarness.WaitFor(() => result == -1);

            result = int.MinValue;
            login.Login("nobody01", "secret1", r => result = r);
            TestHarness.WaitFor(() => result == -1);
            login.DownLoad("tester01", "secret1", p => { }, r => result = r);
            TestHarness.WaitFor(() => result == -2);

            // With the server gone the request fails, and the screen still hears of it.
            server.Dispose();
            // A request to the stopped server reports -1 to its callback, the same code an unknown
            // account gets.
            result = int.MinValue;
            login.Login("tester01", "secret1", r => result = r);
            TestHarness.WaitFor(() => result == -1);
        }
    }
}
