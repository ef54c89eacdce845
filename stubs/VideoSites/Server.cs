// Stand-in for the four video sites that Requester.Link.Request reads: a small HTTP server on
// 127.0.0.1 serving, for each video file in one folder, a page of each site in the form that the
// site's method reads. The id is the file's name without extension and the title its name; the
// video address parts are computed from the id. An unknown id gets 404.
// Usage: mono VideoSites.exe PORT FOLDER, then e.g. http://127.0.0.1:PORT/youtube/watch?v=ID
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
namespace VideoSites
{
    public class Server
    {
        private HttpListener listener = new HttpListener();
        private string folder;
        public Server(int port, string folder)
        {
            this.folder = folder;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
        }
        static void Main(string[] args)
        {
            Console.WriteLine("Serving the videos of " + args[1] + " on http://127.0.0.1:" + args[0] + "/");
            new Server(int.Parse(args[0]), args[1]).Serve();
        }
        public void Start()
        {
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }
        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string page = Page(context.Request.Url);
                byte[] body = Encoding.UTF8.GetBytes(page ?? "Not found");
                context.Response.StatusCode = page == null ? 404 : 200;
                context.Response.ContentType = "text/html; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }
        /// <summary>
        /// The site is the address's first folder; the id is its v= or docid= value, or else its
        /// last part, e.g. /youtube/watch?v=ID, /dailymotion/video/ID, /google/videoplay?docid=ID,
        /// /veoh/watch/ID.
        /// </summary>
        private string Page(Uri url)
        {
            string[] parts = url.AbsolutePath.Split('/');
            Match query = Regex.Match(url.Query, "[?&](v|docid)=([^&]*)");
            string id = Uri.UnescapeDataString(query.Success ? query.Groups[2].Value : parts[parts.Length - 1]);
            string[] files = id == "" ? new string[0] : Directory.GetFiles(folder, id + ".*");
            if (files.Length == 0) return null;
            string title = Path.GetFileName(files[0]);
            string key = BitConverter.ToString(Encoding.UTF8.GetBytes(id)).Replace("-", "").ToLower();
            string code = Uri.EscapeDataString(id);
            switch (parts[1])
            {
                case "youtube":
                    return "<html><head>\n<meta name=\"title\" content=\"" + title + "\">\n</head><body><script>\n"
                        + "var fullscreenUrl = '/watch_fullscreen?video_id=" + code + "&l=60&t=" + key + "&sk=1';\n</script></body></html>";
                case "dailymotion":
                    return "<html><body>\n<h1 class=\"nav with_uptitle\">" + title + "</h1>\n"
                        + "<param name=\"flashvars\" value=\"url=http%3A%2F%2Fwww.dailymotion.com%2Fget%2F14%2F320x240%2Fflv%2F" + code + ".flv%3Fkey%3D" + key + "%40%40spark\" />\n</body></html>";
                case "google":
                    return "<html><body>\n<div class=\"title\" title=\"" + title + "\">" + title + "</div>\n"
                        + "<embed src=\"/googleplayer.swf?&videoUrl=http%3A%2F%2Fvp.video.google.com%2Fvideodownload%3Fdocid%3D" + code + "%26sigh%3D" + key
                        + "&thumbnailUrl=http%3A%2F%2Fvp.video.google.com%2Fthumbnail%3Fdocid%3D" + code + "\" />\n</body></html>";
                case "veoh":
                    return "<html><body>\n<embed src=\"/veohplayer.swf\" flashvars=\"videoUrl=http://ex-cache.veoh.com/cache/" + code + ".flv?ct=" + key + "&amp;version=3\" />\n</body></html>";
            }
            return null;
        }
    }
}
