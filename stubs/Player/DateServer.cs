// Stand-in for the game's date server: answers the settings' server-date URL on loopback with this machine's date.
using System;
using System.Net;
using System.Text;
using System.Threading;

public static class DateServer
{
    static HttpListener s_listener;

    // Started by the player; a second player on this machine finds the port taken and uses the first one's server.
    public static void Start()
    {
        if (s_listener != null)
        {
            return;
        }
        Uri url = new Uri(Global.ServerDateUrl);
        HttpListener listener = new HttpListener();
        listener.Prefixes.Add(url.GetLeftPart(UriPartial.Authority) + "/");
        try
        {
            listener.Start();
        }
        catch (HttpListenerException)
        {
            return;
        }
        s_listener = listener;
        Thread thread = new Thread(() =>
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                byte[] body = Encoding.UTF8.GetBytes(DateTimeOffset.Now.ToUnixTimeSeconds().ToString());
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });
        thread.IsBackground = true;
        thread.Start();
    }
}
