/*
 * Extends the DDE server so that the system and control topics are always accepted, while other
 * topics are left to the base class. Connected and Disconnected are raised around each
 * conversation. Execute commands on any topic except control go to CommandRouter.Execute. Poke,
 * request and advise are passed to the base class unchanged. Every override writes a trace line
 * through Logger.WriteLog only when _Debug is true. Strings are converted with the code page set
 * in the constructor.
 */
using System;
using System.Text;
using DdeNet.Server;

internal sealed class DdeSessionServer : DdeServer
{
	/// <summary>
	/// These are public delegate fields rather than events, so outside code can replace or invoke
	/// them directly. The null-conditional invoke below skips them when nothing is attached.
	/// </summary>
	public EventHandler<DdeConversationArgs> Connected;
	public EventHandler<DdeConversationArgs> Disconnected;

	#region 构造函数(Construction)

	internal DdeSessionServer(string service) : base(service)
	{
		// Sets code page 1250 as the context's text encoding, so strings passed to clients are
		// converted with that code page.
		Context.Encoding = Encoding.GetEncoding(1250);
	}

	#endregion // 构造函数(Construction)

	#region 事件及事件处理(Events)

	protected override bool OnBeforeConnect(string topic)
	{
		// Each override builds its trace line only under this flag, so the string concatenation
		// costs nothing when it is off.
		if (_Debug)
			Logger.WriteLog(CacheDecoder.LookupString(1405715334).PadRight(16) + CacheDecoder.LookupString(1405715434) + Service
				+ CacheDecoder.LookupString(1405715451) + topic + CacheDecoder.LookupString(1405706470), null);

		// The system and control topics are accepted without asking the base class. Any other
		// topic gets whatever the base OnBeforeConnect decides.
		if (topic == DdeConstants.SystemTopic)
		{
			return true;
		}

		if (topic == DdeConstants.ControlTopic)
		{
			return true;
		}

		return base.OnBeforeConnect(topic);

	}

	protected override void OnAfterConnect(DdeConversation conversation)
	{
		if (_Debug)
			Logger.WriteLog(CacheDecoder.LookupString(1405715403).PadRight(16) + CacheDecoder.LookupString(1405715434) + conversation.Service
				+ CacheDecoder.LookupString(1405715451) + conversation.Topic + CacheDecoder.LookupString(1405715246) + conversation.Handle.ToString(), null);
		// Raised only after the connection is made, with the conversation wrapped so handlers can
		// read its service, topic and handle.
		Connected?.Invoke(this, new DdeConversationArgs(conversation));
	}

	protected override void OnDisconnect(DdeConversation conversation)
	{
		if (_Debug)
			Logger.WriteLog(CacheDecoder.LookupString(1405715262).PadRight(16) + CacheDecoder.LookupString(1405715434) + conversation.Service
				+ CacheDecoder.LookupString(1405715451) + conversation.Topic + CacheDecoder.LookupString(1405715246) + conversation.Handle.ToString(), null);
		Disconnected?.Invoke(this, new DdeConversationArgs(conversation));
	}

	protected override bool OnStartAdvise(DdeConversation conversation, string item, int format)
	{
		if (_Debug)
			Logger.WriteLog(CacheDecoder.LookupString(1405715207).PadRight(16) + CacheDecoder.LookupString(1405715434) + conversation.Service
				+ CacheDecoder.LookupString(1405715451) + conversation.Topic + CacheDecoder.LookupString(1405715246) + conversation.Handle.ToString()
				+ CacheDecoder.LookupString(1405715305) + item + CacheDecoder.LookupString(1405715327) + format.ToString(), null);

		return base.OnStartAdvise(conversation, item, format);
	}

	protected override void OnStopAdvise(DdeConversation conversation, string item)
	{
		if (_Debug)
			Logger.WriteLog(CacheDecoder.LookupString(1405715279).PadRight(16) + CacheDecoder.LookupString(1405715434) + conversation.Service
				+ CacheDecoder.LookupString(1405715451) + conversation.Topic + CacheDecoder.LookupString(1405715246) + conversation.Handle.ToString()
				+ CacheDecoder.LookupString(1405715305) + item + CacheDecoder.LookupString(1405706470), null);
	}

	protected override ExecuteResult OnExecute(DdeConversation conversation, string data)
	{
		// A command on the control topic is reported as processed without logging and without
		// running it. CommandRouter never sees it.
		if (conversation.Topic == DdeConstants.ControlTopic)
			return ExecuteResult.Processed;
		if (_Debug)
			Logger.WriteLog(CacheDecoder.LookupString(1405715280).PadRight(16) + CacheDecoder.LookupString(1405715434) + conversation.Service
				+ CacheDecoder.LookupString(1405715451) + conversation.Topic + CacheDecoder.LookupString(1405715246) + conversation.Handle.ToString()
				+ CacheDecoder.LookupString(1405715134) + data + CacheDecoder.LookupString(1405706470), null);
		// The raw command text goes to CommandRouter, and its boolean picks Processed or
		// NotProcessed, so the client learns whether the command was handled.
		if (CommandRouter.Execute(data))
			return ExecuteResult.Processed;
		return ExecuteResult.NotProcessed;
	}

	protected override PokeResult OnPoke(DdeConversation conversation, string item, byte[] data, int format)
	{
		if (_Debug)
			Logger.WriteLog(CacheDecoder.LookupString(1405715087).PadRight(16) + CacheDecoder.LookupString(1405715434) + conversation.Service
				+ CacheDecoder.LookupString(1405715451) + conversation.Topic + CacheDecoder.LookupString(1405715246) + conversation.Handle.ToString()
				+ CacheDecoder.LookupString(1405715305) + item + CacheDecoder.LookupString(1405715098) + data.Length.ToString()
				+ CacheDecoder.LookupString(1405715176) + format.ToString(), null);
		// Nothing is written or stored here apart from the trace. The data length in that trace is
		// read only when _Debug is set.
		return base.OnPoke(conversation, item, data, format);
	}

	protected override RequestResult OnRequest(DdeConversation conversation, string item, int format)
	{
		if (_Debug)
			Logger.WriteLog(CacheDecoder.LookupString(1405715199).PadRight(16) + CacheDecoder.LookupString(1405715434) + conversation.Service
				+ CacheDecoder.LookupString(1405715451) + conversation.Topic + CacheDecoder.LookupString(1405715246) + conversation.Handle.ToString()
				+ CacheDecoder.LookupString(1405715305) + item + CacheDecoder.LookupString(1405715327) + format.ToString(), null);

		// The base result is returned unchanged; the local variable only holds it.
		var result = base.OnRequest(conversation, item, format);
		return result;
	}

	/// <summary>
	/// This callback receives a topic rather than a conversation, so its trace uses the server's
	/// own Service name and has no handle.
	/// </summary>
	protected override byte[] OnAdvise(string topic, string item, int format)
	{
		if (_Debug)
			Logger.WriteLog(CacheDecoder.LookupString(1405715141).PadRight(16) + CacheDecoder.LookupString(1405715434) + Service
				+ CacheDecoder.LookupString(1405715451) + topic + CacheDecoder.LookupString(1405715154) + item
				+ CacheDecoder.LookupString(1405715327) + format.ToString(), null);

		return base.OnAdvise(topic, item, format);
	}

	#endregion // 事件处理(Events)

	#region 私有成员(Fields)
	/// <summary>
	/// Starts false, and nothing in this class sets it, so trace lines appear only if it is
	/// changed.
	/// </summary>
	private bool _Debug = false;
	#endregion // 私有成员(Fields)
}
