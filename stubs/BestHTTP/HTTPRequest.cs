// Stand-in for Best HTTP (BestHTTP; the Unity plugin is not here): the request members src calls, sent with HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace BestHTTP
{
    public enum HTTPMethods { Get, Post }

    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

    public class HTTPResponse
    {
        public int StatusCode { get; internal set; }
        public bool IsSuccess => (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304;
        public byte[] Data { get; internal set; }
        public string DataAsText => Data == null ? null : Encoding.UTF8.GetString(Data);
    }

    public class HTTPRequest
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();

        public Uri Uri { get; }
        public HTTPMethods MethodType { get; }
        public OnRequestFinishedDelegate Callback { get; set; }
        public byte[] RawData { get; set; }
        /// <summary>
        /// Never read in this stub, so the 60-second client timeout covers every request; in
        /// BestHTTP it decides whether the timeout applies to streaming requests.
        /// </summary>
        public bool EnableTimoutForStreaming { get; set; }
        public object Tag { get; set; }

        public HTTPRequest(Uri uri, HTTPMethods methodType, OnRequestFinishedDelegate callback)
        {
            Uri = uri;
            MethodType = methodType;
            Callback = callback;
        }

        public void SetHeader(string name, string value)
        {
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        // Sends synchronously: the request is made and the callback has run when Send() returns.
        // A connection error or timeout calls back with a null response, as BestHTTP does.
        public HTTPRequest Send()
        {
            HTTPResponse response = null;
            // Other exceptions than the three caught below leave Send without calling back, unlike
            // BestHTTP, which reports failures through the callback.
            try
            {
                var message = new HttpRequestMessage(MethodType == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get, Uri);
                if (RawData != null || MethodType == HTTPMethods.Post)
                    message.Content = new ByteArrayContent(RawData ?? Array.Empty<byte>());
                foreach (var h in headers)
                    if (!message.Headers.TryAddWithoutValidation(h.Key, h.Value))
                        message.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);

                using (HttpResponseMessage reply = client.Send(message))
                using (var body = new MemoryStream())
                {
                    reply.Content.ReadAsStream().CopyTo(body);
                    response = new HTTPResponse { StatusCode = (int)reply.StatusCode, Data = body.ToArray() };
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is OperationCanceledException || e is IOException)
            {
                response = null;
            }
            Callback?.Invoke(this, response);
            return this;
        }
    }
}
