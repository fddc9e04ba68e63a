/*
 * Drives the game through a test host from a fresh start, checking what the first start saves and
 * plays, that a second start reloads that save, and that pause and quit write changed values. It
 * also checks what the time check, page fetch, ads and gift video log. Scenes, sounds and ad
 * events are asserted through printed log lines, often by their order inside one Printed()
 * capture. The time and page tests run loopback UDP and HTTP servers so the game's network code
 * talks to a local peer.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void FirstStartSavesTheFirstRunAndPlaysTheStoryOnToTheMap()
    {
        Host.Start();
        Assert.Equal(28, Directory.GetFiles(SaveDir).Length);
        Assert.Equal(1000, ES2.Load<int>("_playerGold"));
        Assert.Equal(new[] { -1, -1, -1 }, ES2.LoadArray<int>("_levelPet"));
        Assert.Contains("[facebook] event Run 1", Printed());

        // The wait of 3 checks the story effect mid-play, and the further 7 lets the story run on
        // through loading to the map.
        Run("tap MenuController.Show", "wait 3");
        Assert.Contains(Engine.SceneObjects(true), g => g.name == "EffectStory(Clone)");
        Run("wait 7");
        string s = Printed();
        Assert.Contains("[scene] Story", s);
        Assert.True(s.IndexOf("[sound] Op1") < s.IndexOf("[sound] Op4"));
        Assert.True(s.IndexOf("[scene] Loading") < s.IndexOf("[scene] SelectMap"));
        Assert.True(GameVarriables.isStory);
    }

    [Fact]
    public void SecondStartLoadsTheSaveAndSkipsTheStory()
    {
        Host.Start();
        Run("tap MenuController.Show", "wait 10");
        GameVarriables._playerGold = 4321;
        GameVarriables._gameLevelUnlock = 5;
        Engine.Quit();

        // FreshState then Host.Start acts as a relaunch, so the values set above must have reached
        // disk through Quit.
        FreshState();
        Host.Start();
        Assert.Equal(4321, GameVarriables._playerGold);
        Assert.Equal(5, GameVarriables._gameLevelUnlock);
        // Discards the startup output so the next capture holds only what the tap produced.
        Printed();
        Run("tap MenuController.Show", "wait 2");
        string s = Printed();
        Assert.DoesNotContain("[scene] Story", s);
        Assert.Contains("[scene] SelectMap", s);
    }

    [Fact]
    public void PauseAndQuitSaveWhatChangedInPlay()
    {
        Host.Start();
        GameVarriables._diamondTotal = 777;
        GameVarriables.arrQuestStatus[1, 2] = true;
        GameVarriables._levelSkillPet[2, 1] = 3;
        // Pausing with false leaves the stored diamonds at 100, the value from the first start;
        // only the true call writes the changes.
        Engine.ApplicationPause(false);
        Assert.Equal(100, ES2.Load<int>("_diamondTotal"));

        Engine.ApplicationPause(true);
        Assert.Equal(777, ES2.Load<int>("_diamondTotal"));
        Assert.True(ES2.Load2DArray<bool>("arrQuestStatus")[1, 2]);
        Assert.Equal(3, ES2.Load2DArray<int>("_levelSkillPet")[2, 1]);

        GameVarriables._playerExp = 55;
        Engine.Quit();
        Assert.Equal(55, ES2.Load<int>("_playerExp"));
    }

    [Fact]
    public void TheConnectionCheckLogsTheNetworkAndTheServersTime()
    {
        // Binding port 0 lets the system pick a free port, which the game is then pointed at.
        using var server = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        NetworkTime._host = "127.0.0.1";
        NetworkTime._port = ((IPEndPoint)server.Client.LocalEndPoint).Port;
        server.Client.ReceiveTimeout = 5000;

        // No answer from the time server: the failure is logged and the game goes on.
        NetworkTime._timeout = 300;
        Host.Start();
        string s = Printed();
        Assert.Contains("Khong co mang", s);
        Assert.Contains("Exception: SocketException", s);
        Run("tap MenuController.Show", "wait 1");
        Assert.Contains("[scene] Story", Printed());

        var time = new DateTime(2026, 3, 4, 5, 6, 7, DateTimeKind.Utc);
        Task answer = Task.Run(() =>
        {
            IPEndPoint from = null;
            // The first datagram read is the request left unanswered by the startup check, still
            // queued on this socket; the second comes from GetNetworkTime below.
            server.Receive(ref from);
            server.Receive(ref from);
            byte[] reply = new byte[48];
            uint seconds = (uint)(time - new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
            // Writes the seconds since 1900 big-endian into bytes 40 to 43, the NTP transmit time:
            // at i = 0 the shift of 24 puts the top byte at offset 40.
            for (int i = 0; i < 4; i++) reply[40 + i] = (byte)(seconds >> (24 - 8 * i));
            server.Send(reply, reply.Length, from);
        });
        // A longer timeout gives the reply task time to answer before the call gives up.
        NetworkTime._timeout = 3000;
        DateTime local = time.ToLocalTime();
        Assert.Equal(local, NetworkTime.GetNetworkTime());
        answer.Wait();
    }

    [Fact]
    public void PageFetchKeepsEightyCharactersAndFailsEmpty()
    {
        var port = new TcpListener(IPAddress.Loopback, 0);
        port.Start();
        // The listener only finds a free port and is stopped so HttpListener can claim it.
        string prefix = "http://127.0.0.1:" + ((IPEndPoint)port.LocalEndpoint).Port + "/";
        port.Stop();
        using var listener = new HttpListener();
        listener.Prefixes.Add(prefix);
        listener.Start();
        Task serve = Task.Run(() =>
        {
            for (int i = 0; i < 2; i++)
            {
                HttpListenerContext ctx = listener.GetContext();
                // The 404 reply still carries the body, so an empty result shows failure status is
                // not read as a page.
                ctx.Response.StatusCode = ctx.Request.Url.AbsolutePath == "/page" ? 200 : 404;
                byte[] body = System.Text.Encoding.ASCII.GetBytes(new string('x', 70) + "schema.org/WebPage" + new string('y', 50));
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
        });
        string page = CheckMyConnection.GetHtmlFromUri(prefix + "page");
        // 70 x's plus "schema.org" make 80 characters, cutting the marker before "/WebPage".
        Assert.Equal(new string('x', 70) + "schema.org", page);
        Assert.Equal("", CheckMyConnection.GetHtmlFromUri(prefix + "missing"));
        serve.Wait();
    }

    [Fact]
    public void AdsStartFetchAndShowFullScreen()
    {
        Host.Start();
        string s = Printed();
        // The ads start is expected before the rewarded video is fetched.
        Assert.True(s.IndexOf("[ad] ads started") < s.IndexOf("[ad] rewarded video fetched"));
        Run("tap AdsController.LoadAdFull", "tap AdsController.ShowAdsFull");
        s = Printed();
        Assert.True(s.IndexOf("[ad] full-screen ad fetched") < s.IndexOf("[ad] full-screen ad shown"));
    }

    [Fact]
    public void GiftVideoLogsItsLine()
    {
        Host.Start();
        Printed();
        Run("tap GiftVideo.OnMouseDownGift");
        // Trim keeps only the one logged line for the comparison.
        Assert.Equal("á", Printed().Trim());
    }
}
