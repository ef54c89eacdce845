/*
 * Checks the per-site address lookups in Request and how MainApp plays, shows or just opens what
 * they return. Every lookup goes to a local server that serves a folder holding one empty
 * clip.flv. One static initializer starts that server, and every test in the class shares it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Requester.Link;
using Xunit;
using static SubtitlesReader_VideoPlayer.Tests.Program;

namespace SubtitlesReader_VideoPlayer.Tests
{
    /// <summary>
    /// Against the video-site replacement on a free loopback port, serving a folder with clip.flv.
    /// </summary>
    public class GoVideoTests
    {
        /// <summary>
        /// A static field initializer runs once, before the class is first used, so the server
        /// starts a single time for all tests.
        /// </summary>
        static readonly string Root = StartSites();

        static string StartSites()
        {
            string folder = Path.Combine(Dir, "videos");
            Directory.CreateDirectory(folder);
            // An empty file is enough for the server to have something to serve under this name.
            File.WriteAllText(Path.Combine(folder, "clip.flv"), "");
            // Listening on port 0 makes the system choose a free loopback port. The listener is
            // then stopped so that the server can bind the same port.
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            new VideoSites.Server(port, folder).Start();
            return "http://127.0.0.1:" + port + "/";
        }

        [Theory]
        [InlineData("youtube/watch?v=clip", "http://www.youtube.com/get_video.php?video_id=clip&t=636c6970&.flv", "clip.flv")]
        [InlineData("dailymotion/video/clip", "http://www.dailymotion.com/get/14/320x240/flv/clip.flv?key=636c6970&.flv", "clip.flv")]
        [InlineData("google/videoplay?docid=clip", "http://vp.video.google.com/videodownload?docid=clip&sigh=636c6970&thumbnailUrl&.flv", "clip.flv")]
        [InlineData("veoh/watch/clip", "http://ex-cache.veoh.com/cache/clip.flv?ct=636c6970&.mp4", "dl")]
        public void EachSiteGivesTheVideoAddressAndTitle(string page, string address, string title)
        {
            Request request = new Request();
            // The Request method is picked by the first path segment: "youtube/watch?v=clip"
            // splits to "youtube", so request.youtube(Root + page) runs by reflection.
            object result = typeof(Request).GetMethod(page.Split('/')[0]).Invoke(request, new object[] { Root + page });
            // The result is expected to be a two-element sequence: the video address, then the
            // title. The last case shows that a title can be "dl" instead of the file name.
            Assert.Equal(new[] { address, title }, result);
        }

        [Fact]
        public void AYoutubeLinkWithoutVAndAnUnknownIdThrow()
        {
            Request request = new Request();
            // A watch link with no "v=" part throws ArgumentOutOfRangeException from the lookup
            // itself.
            Assert.Throws<ArgumentOutOfRangeException>(() => request.youtube(Root + "youtube/clip"));
            // For an id the server does not know, the WebException carries the server's 404
            // response.
            WebException e = Assert.Throws<WebException>(() => request.google(Root + "google/videoplay?docid=other"));
            Assert.Equal(HttpStatusCode.NotFound, ((HttpWebResponse)e.Response).StatusCode);
        }

        [Fact]
        public void GoVideoShowsTheTitleAndPlaysTheVideoFromALinkArgumentOrTheBox()
        {
            // The link is passed as a start argument, so loading the form starts the lookup and
            // playback.
            MainApp main = Start(0, Root + "youtube/watch?v=clip");
            try
            {
                PlayList pl = Get<PlayList>(main, "pl");
                Assert.True(Until(() => pl.vp.Visible, 5000));
                // The title found by the lookup becomes the text of tslDownload and is joined into
                // the player's caption.
                Assert.Equal("clip.flv", Get<ToolStripLabel>(main, "tslDownload").Text);
                Assert.Equal("clip.flv - VideoPlayer", pl.vp.Text);
                // Made on the UI thread even though Load started the worker: its movie ends and
                // the list plays on.
                VideoPlayer first = pl.vp;
                Assert.False(first.InvokeRequired);
                // When the first movie ends, a different player instance must appear and become
                // visible.
                Assert.True(Until(() => pl.vp != first && pl.vp.Visible, 6000));
                // A link typed into tscb and confirmed with tsb goes through the same lookup. Its
                // address becomes the Value of the selected list item.
                Get<ToolStripComboBox>(main, "tscb").Text = Root + "veoh/watch/clip";
                Get<ToolStripButton>(main, "tsb").PerformClick();
                Assert.True(Until(() => pl.vp.Text == "dl - VideoPlayer", 5000));
                Assert.Equal("http://ex-cache.veoh.com/cache/clip.flv?ct=636c6970&.mp4", ((Item)pl.listbox.SelectedItem).Value);
                Assert.True(pl.vp.Playing);
            }
            finally { Stop(main); }
        }

        [Fact]
        public void JustDownloadOpensTheVideoAndCountsThenTheDonatePageFrom30()
        {
            // Start(28) seeds the counter at 28. The first click only opens the video (29). The
            // click that reaches 30 also opens the donate page.
            MainApp main = Start(28);
            try
            {
                string video = "http://www.dailymotion.com/get/14/320x240/flv/clip.flv?key=636c6970&.flv";
                Get<ToolStripComboBox>(main, "tscb").Text = Root + "dailymotion/video/clip";
                ToolStripButton just = Get<ToolStripButton>(main, "tsbJustDownload");
                just.PerformClick();
                Assert.True(Opened(video));
                Assert.Equal(29, Counter);
                just.PerformClick();
                Assert.True(Opened(video, "http://support.example/donate.html"));
                Assert.Equal(30, Counter);
                // This button only opens the address: the player is never shown.
                Assert.False(Get<PlayList>(main, "pl").vp.Visible);
            }
            finally { Stop(main); }
        }
    }
}
