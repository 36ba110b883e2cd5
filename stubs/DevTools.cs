// Part of the CefSharp stand-in: one WebSocket to Chromium's DevTools endpoint. Messages are sent
// in call order from a thread of their own; answers complete the calls' tasks from the reading
// thread, and events are raised in order from a third thread, so that neither the UI thread nor
// an event handler is ever needed for a call to complete.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace CefSharp
{
    internal class DevTools
    {
        private readonly ClientWebSocket socket = new ClientWebSocket();
        private readonly ConcurrentDictionary<int, TaskCompletionSource<JObject>> pending = new ConcurrentDictionary<int, TaskCompletionSource<JObject>>();
        private readonly BlockingCollection<string> outbox = new BlockingCollection<string>();
        private readonly BlockingCollection<JObject> events = new BlockingCollection<JObject>();
        private int lastId;

        /// <summary>Method, parameters and session of each event.</summary>
        public event Action<string, JObject, string> EventReceived;

        public DevTools(string endpoint)
        {
            Task.Run(() => socket.ConnectAsync(new Uri(endpoint), CancellationToken.None)).Wait();
            Start(Write);
            Start(Read);
            Start(Dispatch);
        }

        private static void Start(ThreadStart loop)
        {
            new Thread(loop) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Sends a command, to the session when one is given, else to the browser.
        /// </summary>
        public Task<JObject> Call(string method, JObject parameters, string sessionId)
        {
            int id = Interlocked.Increment(ref lastId);
            TaskCompletionSource<JObject> answer = new TaskCompletionSource<JObject>(TaskCreationOptions.RunContinuationsAsynchronously);
            pending[id] = answer;
            JObject message = new JObject { ["id"] = id, ["method"] = method, ["params"] = parameters ?? new JObject() };
            if (sessionId != null)
            {
                message["sessionId"] = sessionId;
            }
            outbox.Add(message.ToString(Formatting.None));
            return answer.Task;
        }

        private void Write()
        {
            foreach (string message in outbox.GetConsumingEnumerable())
            {
                socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(message)), WebSocketMessageType.Text, true, CancellationToken.None).Wait();
            }
        }

        private void Read()
        {
            byte[] buffer = new byte[1 << 16];
            MemoryStream message = new MemoryStream();
            try
            {
                while (true)
                {
                    WebSocketReceiveResult received = socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None).Result;
                    if (received.MessageType == WebSocketMessageType.Close)
                    {
                        break;
                    }
                    message.Write(buffer, 0, received.Count);
                    if (!received.EndOfMessage)
                    {
                        continue;
                    }
                    JObject json = JObject.Parse(Encoding.UTF8.GetString(message.ToArray()));
                    message.SetLength(0);
                    TaskCompletionSource<JObject> answer;
                    if (json["id"] == null)
                    {
                        events.Add(json);
                    }
                    else if (pending.TryRemove((int)json["id"], out answer))
                    {
                        if (json["error"] != null)
                        {
                            answer.SetException(new InvalidOperationException((string)json["error"]["message"]));
                        }
                        else
                        {
                            answer.SetResult((JObject)json["result"]);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            foreach (TaskCompletionSource<JObject> answer in pending.Values)
            {
                answer.TrySetException(new IOException("The DevTools connection closed"));
            }
        }

        private void Dispatch()
        {
            foreach (JObject json in events.GetConsumingEnumerable())
            {
                try
                {
                    EventReceived?.Invoke((string)json["method"], (JObject)json["params"], (string)json["sessionId"]);
                }
                catch (Exception)
                {
                    // A failing handler must not stop the events that follow.
                }
            }
        }
    }
}
