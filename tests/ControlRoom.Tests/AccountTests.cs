/*
 * Drives the hub's Account, News and Help pages against a local WordPress site and checks what the
 * hub shows, logs and unlocks. Each test that needs the site starts it as a child process. Site
 * finds a free port, starts the server on it and waits for its first output line before any
 * request is made. Each test then opens a HubRun on that URL through Site.Hub. Logging in goes
 * through the Username and Password fields and the Log In button, and whether the Tools tab is
 * shown tells if the paid areas are unlocked. Disposing a site kills its process, which the last
 * test uses to get a URL with nothing listening.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using LanleVik;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ControlRoom.Tests
{
    /// <summary>Account, news and help against the WordPress stand-in (stubs/WordPress), started beside the tests.</summary>
    public class AccountTests
    {
        /// <summary>The stand-in site as its own process on a free port; Dispose stops it.</summary>
        sealed class Site : IDisposable
        {
            public readonly string Url;
            readonly Process process;

            public Site()
            {
                // Binding to port 0 lets the OS pick a free port, and the listener is stopped at
                // once so the child process can bind that same port.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Url = "http://127.0.0.1:" + port + "/";
                // The server is run as WordPress.dll from the test assembly's folder, with the
                // port as its only argument.
                process = Process.Start(new ProcessStartInfo("dotnet", "WordPress.dll " + port)
                    { WorkingDirectory = AppContext.BaseDirectory, RedirectStandardOutput = true });
                // The first output line must say the server is listening, and reading it blocks
                // until then, so no test request races the start.
                Assert.Contains("listening", process.StandardOutput.ReadLine());
                // The rest of the output is drained without awaiting, so a full output pipe can't
                // stall the child process.
                process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
            }

            /// <summary>The hub on this site, its window on the page.</summary>
            public HubRun Hub(string page)
            {
                var hub = new HubRun(configure: s => s.WordPressUrl = Url);
                hub.Open(page);
                return hub;
            }

            public void Dispose()
            {
                // WaitForExit after Kill makes sure the process is gone before Dispose returns.
                process.Kill();
                process.WaitForExit();
            }
        }

        static void Click(string name, Component under) => under.GetComponentsInChildren<Button>(true).First(b => b.name == name).onClick.Invoke();
        /// <summary>
        /// The Tools tab's GameObject is active only when the paid areas are unlocked, so its
        /// activeSelf serves as the lock test.
        /// </summary>
        static bool Unlocked(HubRun hub) => hub.Scene.Main.transform.Find("Tabs/Tools Tab").gameObject.activeSelf;
        static InputField Input(HubRun hub, string name) => hub.Scene.Login.GetComponentsInChildren<InputField>(true).First(f => f.name == name);
        static Text Label(HubRun hub, string name) => hub.Scene.Login.GetComponentsInChildren<Text>(true).First(t => t.name == name);

        static void LogIn(HubRun hub, string user, string password)
        {
            Input(hub, "Username").text = user;
            Input(hub, "Password").text = password;
            Click("Log In", hub.Scene.Login);
        }

        [Fact]
        public void ListedUserLogsInUnpaidSeesTheAccountAndLogsOut()
        {
            using var site = new Site();
            using var hub = site.Hub("Account");
            Assert.False(Unlocked(hub));
            LogIn(hub, "listener", "mixdown-42");
            Assert.True(hub.Until(() => GameFileManager.loggedIn));
            // subPanels[1] is the logged-in view and subPanels[0] the login form, and just one of
            // them should show.
            Assert.True(hub.Scene.Login.subPanels[1].activeSelf);
            Assert.False(hub.Scene.Login.subPanels[0].activeSelf);
            Assert.Equal("listener@example.com", Label(hub, "Email").text);
            Assert.Equal("Free Sample Pack", Label(hub, "ProductText(Clone)").text);
            Click("Buy ControlRoom", hub.Scene.Login);
            // Buy opens the product page under the site's own URL, seen here only through the
            // logged OpenURL line.
            Assert.True(hub.Logged("OpenURL: " + site.Url + "product/controlroom/"));
            // Logging in without a purchase leaves the paid tabs hidden.
            Assert.False(Unlocked(hub));

            Click("Log Out", hub.Scene.Login);
            // Log out is checked without running frames: the login flag, the stored email and the
            // password field must already be cleared.
            Assert.False(GameFileManager.loggedIn);
            Assert.Null(GameFileManager.gameData.playerInfo.email);
            Assert.Equal("", Input(hub, "Password").text);
            Assert.True(hub.Scene.Login.subPanels[0].activeSelf);
            Assert.False(Unlocked(hub));

            // a later login lists only its own products, also after a log out of an account with several
            LogIn(hub, "producer", "bounce-77");
            Assert.True(hub.Until(() => GameFileManager.loggedIn));
            Click("Log Out", hub.Scene.Login);
            LogIn(hub, "producer", "bounce-77");
            Assert.True(hub.Until(() => GameFileManager.loggedIn));
            // The frames give the product rows time to appear, and the exact two-item list then
            // shows that no rows were kept from the earlier logins.
            hub.Frames(0.1);
            Assert.Equal(new[] { "Drum Kit", "Reverb Pack" },
                hub.Scene.Login.GetComponentsInChildren<Text>(true).Where(t => t.name == "ProductText(Clone)").Select(t => t.text));
        }

        [Fact]
        public void NewsShowsOneScrubbedItemPerPostAndOpensItsLink()
        {
            using var site = new Site();
            using var hub = site.Hub("News");
            // The posts.json the server serves is read here with comments skipped, so the test
            // knows how many posts exist.
            var posts = JsonDocument.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", "posts.json")),
                new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip }).RootElement;
            Transform list = hub.Scene.News.listParent;
            // There must be more than three posts, otherwise a list of three would not show that
            // the page size is applied.
            Assert.True(posts.GetArrayLength() > 3);
            Assert.True(hub.Until(() => list.childCount == 3)); // the hub asks for three posts a page
            // Further frames let the images load and would reveal any extra item that arrives
            // late.
            hub.Frames(0.3);
            var items = list.GetComponentsInChildren<WidgetNewsLink>();
            Assert.Equal(3, items.Length);
            Assert.All(items, i => Assert.NotNull(i.featuredImg.texture));
            // The excerpts are compared as exact plain text, so any markup in the site's excerpts
            // must be stripped.
            Assert.Contains(items, i => i.excerptText.text == "Place Dolby Atmos objects around you in VR.");
            Assert.Contains(items, i => i.excerptText.text == "The hub now talks to Ableton Live over LiveOSC.");

            // Single fails if no item, or more than one, carries this link.
            WidgetNewsLink atmos = items.Single(i => i.linkUrl == site.Url + "atmos-spheres/");
            atmos.GetComponent<Button>().onClick.Invoke();
            Assert.True(hub.Logged("OpenURL: " + site.Url + "atmos-spheres/"));
        }

        [Fact]
        public void HelpLinksOpenTheirPages()
        {
            // No site is started, because the help buttons only build URLs from the base address
            // and fetch nothing from it.
            using var hub = new HubRun(configure: s => s.WordPressUrl = "http://127.0.0.1:9/");
            hub.Open("Help");
            Click("User Manual", hub.Scene.Help);
            Click("Support", hub.Scene.Help);
            Assert.True(hub.Logged("OpenURL: http://127.0.0.1:9/manual/"));
            Assert.True(hub.Logged("OpenURL: http://127.0.0.1:9/support/"));
        }

        [Fact]
        public void WrongPasswordShowsTheSiteMessageAndKeepsTheAreasLocked()
        {
            using var site = new Site();
            using var hub = site.Hub("Account");
            LogIn(hub, "listener", "wrong");
            // The test waits for any message text and then trims it, so whitespace around the
            // site's message doesn't break the comparison.
            Assert.True(hub.Until(() => Label(hub, "Message").text != ""));
            Assert.Equal("Invalid username or password.", Label(hub, "Message").text.Trim());
            // A failed login must leave no stored email and keep the login form shown.
            Assert.Null(GameFileManager.gameData.playerInfo.email);
            Assert.True(hub.Scene.Login.subPanels[0].activeSelf);
            Assert.False(Unlocked(hub));

            LogIn(hub, "composer", "träumerei-3"); // a password with a letter beyond ASCII
            Assert.True(hub.Until(() => Label(hub, "Email").text == "composer@example.com"));
            Click("Log Out", hub.Scene.Login);
        }

        [Fact]
        public void WithTheSiteStoppedTheNewsRequestFailsAndTheHubRunsOn()
        {
            string url;
            // Disposing the site at once kills its process, which leaves a URL with nothing
            // listening on it.
            using (var site = new Site())
                url = site.Url;
            using var hub = new HubRun(configure: s => s.WordPressUrl = url);
            hub.Open("News");
            // The connection error is logged first, and the frames after it give the hub time to
            // handle the failed request.
            Assert.True(hub.Until(() => hub.Logged("Cannot connect to destination host")));
            hub.Frames(0.3);
            // The failed response is also reported as a JSON parse error, yet no list item is
            // built and the News page stays enabled.
            Assert.Contains(hub.Log, line => line.Contains("JSON parse error"));
            Assert.Equal(0, hub.Scene.News.listParent.childCount);
            Assert.True(hub.Scene.News.isActiveAndEnabled);
        }
    }
}
