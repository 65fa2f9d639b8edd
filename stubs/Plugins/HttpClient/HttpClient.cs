// Stand-in for CI.HttpClient's HttpClient, StringContent, HttpResponseMessage and UploadStatusMessage.
// Real HTTP through System.Net.Http; the callbacks run on the frame loop through HttpDispatcher.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading.Tasks;
using CI.HttpClient.Core;
using Net = System.Net.Http;

namespace CI.HttpClient
{
    public class HttpClient
    {
        static readonly Net.HttpClient net = new Net.HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        // Sent with every request.
        public IDictionary<string, string> Headers { get; } = new Dictionary<string, string>();

        readonly HttpDispatcher dispatcher = HttpDispatcher.Instance;

        // The whole response is read before responseCallback runs, whichever completion option is given.
        public void Post(Uri uri, IHttpContent content, HttpCompletionOption completionOption,
            Action<HttpResponseMessage> responseCallback, Action<UploadStatusMessage> uploadStatusCallback)
        {
            var request = new Net.HttpRequestMessage(Net.HttpMethod.Post, uri);
            foreach (var h in Headers) request.Headers.TryAddWithoutValidation(h.Key, h.Value);
            var body = new Net.StreamContent(content.ReadAsStream());
            body.Headers.TryAddWithoutValidation("Content-Type", content.GetContentType());
            foreach (var h in content.Headers) body.Headers.TryAddWithoutValidation(h.Key, h.Value);
            request.Content = body;
            long length = content.GetContentLength();
            dispatcher.Track(Send(request, length, responseCallback, uploadStatusCallback));
        }

        async Task Send(Net.HttpRequestMessage request, long length,
            Action<HttpResponseMessage> responseCallback, Action<UploadStatusMessage> uploadStatusCallback)
        {
            var message = new HttpResponseMessage();
            try
            {
                using Net.HttpResponseMessage response = await net.SendAsync(request);
                if (uploadStatusCallback != null)
                    dispatcher.Enqueue(() => uploadStatusCallback(new UploadStatusMessage(length)));
                message.body = await response.Content.ReadAsByteArrayAsync();
            }
            catch (Exception e)
            {
                dispatcher.Enqueue(() => UnityEngine.Debug.LogError("HttpClient " + request.RequestUri + ": " + e.Message));
            }
            if (responseCallback != null) dispatcher.Enqueue(() => responseCallback(message));
        }
    }

    public class HttpResponseMessage
    {
        internal byte[] body = Array.Empty<byte>();

        public string ReadAsString()
        {
            return Encoding.UTF8.GetString(body);
        }
    }

    public class UploadStatusMessage
    {
        public long ContentLength { get; }
        public long TotalContentUploaded { get; }

        internal UploadStatusMessage(long length)
        {
            ContentLength = TotalContentUploaded = length;
        }
    }

    public class StringContent : IHttpContent
    {
        readonly byte[] bytes;

        public StringContent(string content)
        {
            bytes = Encoding.UTF8.GetBytes(content);
        }

        public ContentReadAction ContentReadAction => ContentReadAction.Single;
        public IDictionary<string, string> Headers { get; } = new Dictionary<string, string>();
        public long GetContentLength() => bytes.Length;
        public string GetContentType() => "text/plain; charset=utf-8";
        public Stream ReadAsStream() => new MemoryStream(bytes);
    }
}
