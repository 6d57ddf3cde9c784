using System;
using DdeNet.Server;

/// <summary>
/// The conversation that DdeSessionServer's Connected and Disconnected events report.
/// </summary>
public sealed class DdeConversationArgs : EventArgs
{
    private readonly DdeConversation conversation;

    public DdeConversationArgs(DdeConversation conversation)
    {
        this.conversation = conversation;
    }

    public DdeConversation GetConversation() => conversation;
}
