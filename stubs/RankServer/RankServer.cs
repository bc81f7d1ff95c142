// Stand-in for the game's rank server: listens on 127.0.0.1 at the port given (default 18080, the port that
// the game's settings name), keeps each posted score ({"data": {"name", "hero", "score"}}), prints it, and
// answers every request with the scores held, highest first, as JSON.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class RankServer
{
    readonly HttpListener m_Listener = new HttpListener();
    readonly List<JObject> m_Scores = new List<JObject>();

    public RankServer(int port)
    {
        m_Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
    }

    static void Main(string[] args)
    {
        RankServer server = new RankServer(args.Length > 0 ? int.Parse(args[0]) : 18080);
        Console.WriteLine("rank server on 127.0.0.1:" + (args.Length > 0 ? args[0] : "18080"));
        server.Run();
    }

    /// <summary>Answers requests until the process ends.</summary>
    public void Run()
    {
        m_Listener.Start();
        while (true)
        {
            HttpListenerContext context = m_Listener.GetContext();
            if (context.Request.HttpMethod == "POST")
            {
                JObject score = (JObject)JObject.Parse(new StreamReader(context.Request.InputStream).ReadToEnd())["data"];
                lock (m_Scores)
                {
                    m_Scores.Add(score);
                }
                Console.WriteLine("score " + score.ToString(Formatting.None));
            }
            byte[] answer;
            lock (m_Scores)
            {
                answer = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(m_Scores.OrderByDescending(s => (int)s["score"])));
            }
            context.Response.ContentType = "application/json";
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }
    }
}
