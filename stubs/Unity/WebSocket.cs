// Stands in for the WebGL socket plug-in (a browser WebSocket behind a JavaScript library). Off the web there is no
// browser: Connect ends at once with an error and nothing is sent or received.
using System;
using System.Collections;

public class WebSocket
{
    readonly Uri _url;

    public WebSocket(Uri url)
    {
        _url = url;
    }

    public string error { get; private set; }

    public IEnumerator Connect()
    {
        error = "WebSocket to " + _url + ": no browser socket in this player";
        yield break;
    }

    public void Send(byte[] buffer) { }

    public byte[] Recv() { return null; }

    public void Close() { }
}
