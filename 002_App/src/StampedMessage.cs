/*
 * Pairs a message with its DateTime; GetMessageText returns the same string as GetMessage.
 */
using System;

internal sealed class StampedMessage
{
    private DateTime timestamp;

    private string message;

    public StampedMessage()
    {
    }

    public DateTime GetTimestamp()
    {
        return timestamp;
    }

    public void SetTimestamp(DateTime value)
    {
        timestamp = value;
    }

    public string GetMessage()
    {
        return message;
    }

    public void SetMessage(string value)
    {
        message = value;
    }

    public string GetMessageText()
    {
        return GetMessage();
    }

    public string ToLogLine()
    {
        // The looked-up format takes the message as argument 0 and the timestamp as argument 1.
        return string.Format(CacheDecoder.LookupString(1405744328), GetMessage(), GetTimestamp());
    }
}
