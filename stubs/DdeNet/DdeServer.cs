// Stand-in for DdeNet.Server (a DDE server library, not served here): a DDE service that answers
// client conversations. DDE is Windows messaging; this stand-in keeps the service's state and the
// overridable answers with the library's defaults, with the members the program calls only.
using System;
using System.Text;

namespace DdeNet.Server
{
    /// <summary>Settings shared by the conversations of a server.</summary>
    public sealed class DdeContext
    {
        public Encoding Encoding { get; set; } = Encoding.ASCII;
    }

    /// <summary>One conversation between a client and the server on a topic.</summary>
    public sealed class DdeConversation
    {
        public DdeConversation(string service, string topic, IntPtr handle)
        {
            Service = service;
            Topic = topic;
            Handle = handle;
        }

        public string Service { get; }
        public string Topic { get; }
        public IntPtr Handle { get; }
    }

    /// <summary>A DDE service: a subclass answers connects, executes, pokes, requests and advises.</summary>
    public abstract class DdeServer : IDisposable
    {
        /// <summary>Answer to an execute.</summary>
        public struct ExecuteResult
        {
            private readonly int code;
            private ExecuteResult(int code) { this.code = code; }
            public static readonly ExecuteResult Processed = new ExecuteResult(1);
            public static readonly ExecuteResult NotProcessed = new ExecuteResult(0);
            public override bool Equals(object o) => o is ExecuteResult r && r.code == code;
            public override int GetHashCode() => code;
            public static bool operator ==(ExecuteResult a, ExecuteResult b) => a.code == b.code;
            public static bool operator !=(ExecuteResult a, ExecuteResult b) => a.code != b.code;
        }

        /// <summary>Answer to a poke.</summary>
        public struct PokeResult
        {
            private readonly int code;
            private PokeResult(int code) { this.code = code; }
            public static readonly PokeResult Processed = new PokeResult(1);
            public static readonly PokeResult NotProcessed = new PokeResult(0);
            public override bool Equals(object o) => o is PokeResult r && r.code == code;
            public override int GetHashCode() => code;
            public static bool operator ==(PokeResult a, PokeResult b) => a.code == b.code;
            public static bool operator !=(PokeResult a, PokeResult b) => a.code != b.code;
        }

        /// <summary>Answer to a request: the data, or NotProcessed.</summary>
        public struct RequestResult
        {
            public RequestResult(byte[] data) { Data = data; }
            public byte[] Data { get; }
            public static readonly RequestResult NotProcessed = new RequestResult(null);
        }

        protected DdeServer(string service)
        {
            Service = service;
            Context = new DdeContext();
        }

        public string Service { get; }
        public DdeContext Context { get; }
        public bool IsRegistered { get; private set; }

        public virtual void Register() => IsRegistered = true;
        public virtual void Unregister() => IsRegistered = false;
        public void Dispose() => Unregister();

        protected virtual bool OnBeforeConnect(string topic) => true;
        protected virtual void OnAfterConnect(DdeConversation conversation) { }
        protected virtual void OnDisconnect(DdeConversation conversation) { }
        protected virtual bool OnStartAdvise(DdeConversation conversation, string item, int format) => true;
        protected virtual void OnStopAdvise(DdeConversation conversation, string item) { }
        protected virtual ExecuteResult OnExecute(DdeConversation conversation, string command) => ExecuteResult.NotProcessed;
        protected virtual PokeResult OnPoke(DdeConversation conversation, string item, byte[] data, int format) => PokeResult.NotProcessed;
        protected virtual RequestResult OnRequest(DdeConversation conversation, string item, int format) => RequestResult.NotProcessed;
        protected virtual byte[] OnAdvise(string topic, string item, int format) => null;
    }
}
