/*
 * Checks that Rate opens the store link only when a request to the rate URL gets a response, and
 * logs an error otherwise.
 */
using System.Net;
using System.Net.Sockets;
using Xunit;

public class RateTests : World
{
    static string LocalUrl()
    {
        // Binding to port 0 lets the system pick a free port; the listener is stopped at once, so
        // nothing listens on the returned URL until a server is started on it.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return "http://127.0.0.1:" + port + "/";
    }

    [Fact]
    public void RateOpensTheStoreOnlyWhenItAnswers()
    {
        string old = GlobalVariables.rateUrlANDROID, url = LocalUrl();
        using var server = new HttpListener();
        server.Prefixes.Add(url);
        server.Start();
        // Answers the first request by closing its response, which is enough for the Rate click to
        // open the URL.
        server.GetContextAsync().ContinueWith(t => t.Result.Response.Close());
        try
        {
            Start();
            GlobalVariables.rateUrlANDROID = url;
            Do("click Canvas/MainMenu/RateBtn");
            Assert.Contains("OpenURL: " + url, Output);
            int seen = Output.Length;
            // A fresh free port with no server gives an error and no OpenURL, checked only in
            // output written after the first click.
            GlobalVariables.rateUrlANDROID = LocalUrl();
            Do("click Canvas/MainMenu/RateBtn");
            Assert.Contains("WWW Error", Output.Substring(seen));
            Assert.DoesNotContain("OpenURL", Output.Substring(seen));
        }
        finally { GlobalVariables.rateUrlANDROID = old; }
    }
}
