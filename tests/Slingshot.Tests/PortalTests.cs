/*
 * Drives the running portal over HTTP on local port 8088, checking the menu page, the login
 * redirect and the AsApplied list. xUnit makes a new instance for each test, so each test starts
 * with an empty cookie container that then carries its login across requests.
 */
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Slingshot.Tests
{
    // Over HTTP against the portal as scripts/portal.sh starts it.
    public class PortalTests
    {
        private readonly CookieContainer cookies = new CookieContainer();

        private HttpWebResponse Get(string path, string form = null)
        {
            var request = (HttpWebRequest)WebRequest.Create("http://127.0.0.1:8088" + path);
            // Redirects are not followed, so a test can see the 302 and its Location.
            request.AllowAutoRedirect = false;
            request.CookieContainer = cookies;
            if (form != null)
            {
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                using (var writer = new StreamWriter(request.GetRequestStream()))
                    writer.Write(form);
            }
            // GetResponse throws a WebException for error statuses such as 404 or 500; a 302 comes
            // back as a normal response.
            return (HttpWebResponse)request.GetResponse();
        }

        private static string Body(HttpWebResponse response)
        {
            using (var reader = new StreamReader(response.GetResponseStream()))
                return reader.ReadToEnd();
        }

        [Fact]
        public void SiteRootShowsTheMenu()
        {
            using (HttpWebResponse response = Get("/"))
            {
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                string body = Body(response);
                Assert.Equal(4, Regex.Matches(body, "MANAGE").Count);
                Assert.Equal(24, Regex.Matches(body, "Status of Device Created Files").Count);
            }
        }

        [Fact]
        public void AnonymousAsAppliedGoesToTheLoginUrl()
        {
            using (HttpWebResponse response = Get("/AsApplied/Index"))
            {
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                // The login URL carries the page asked for as ReturnUrl.
                Assert.StartsWith("/Account/Logon?ReturnUrl=", response.Headers["Location"]);
            }
        }

        [Fact]
        public void LogonSignsInOnlyWithThePasswordAndAsAppliedListsTheTransfers()
        {
            // A plain GET of the logon page and a wrong password must both leave AsApplied
            // redirecting.
            foreach (string form in new[] { null, "userName=DemoUser&password=wrong" })
            {
                // Closed because it is never read, so its connection is released for the next
                // request.
                Get("/Account/Logon", form).Close();
                using (HttpWebResponse response = Get("/AsApplied/Index"))
                    Assert.Equal(HttpStatusCode.Found, response.StatusCode);
            }
            using (HttpWebResponse response = Get("/Account/Logon", "userName=DemoUser&password=slingshot"))
            {
                Assert.Equal(HttpStatusCode.Found, response.StatusCode);
                Assert.Equal("/AsApplied/Index", response.Headers["Location"]);
            }
            using (HttpWebResponse response = Get("/AsApplied/Index"))
            {
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                // Each row: a two-digit day, a three-letter word, a bar, any text up to the cell's
                // end, then the fixed device, file name and status cells.
                string row = @"<td>\d\d \w{3} \| [^<]+</td><td>Dummy device</td><td>Dummy filename</td><td>Completed</td>";
                Assert.Equal(10, Regex.Matches(Body(response), row).Count);
            }
        }
    }
}
