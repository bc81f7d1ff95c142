/*
 * Posts a score to the rank server over HTTP and hands the reply text to one of two callbacks.
 * Exceptions thrown while sending or reading become a fail call carrying the exception's message.
 */
using System;
using System.Net.Http;
using System.Text;
using Newtonsoft.Json;
using WELRINOR;

public partial class Game
{
    public static class C_Network
    {
        /// <summary>
        /// One client is shared by every request, as HttpClient is meant to be reused rather than
        /// made per call.
        /// </summary>
        static readonly HttpClient m_Client = new HttpClient();

        /// <summary>Posts the score as JSON to the rank server of C_SetData; success gets the answer, fail the error.</summary>
        public static async void RequestPost(UpRankData data, Action<string> success, Action<string> fail)
        {
            try
            {
                StringContent content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
                // RequestPost is async void, so its caller goes on at once; results arrive only
                // through the callbacks.
                HttpResponseMessage answer = await m_Client.PostAsync(C_SetData.RankUrl, content);
                string text = await answer.Content.ReadAsStringAsync();
                if (answer.IsSuccessStatusCode)
                {
                    success(text);
                }
                else
                {
                    // A non-success reply reports its numeric status code, a space, then the body
                    // text.
                    fail((int)answer.StatusCode + " " + text);
                }
            }
            catch (Exception e)
            {
                fail(e.Message);
            }
        }
    }
}
