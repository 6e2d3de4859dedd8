/*
 * End-to-end tests of the chat window. Each test drives a shown frmChat through its private fields
 * and handlers by reflection, while a loopback UdpClient plays the other user by sending packets
 * to the window's port and reading its replies. Parallel runs are disabled because every test
 * binds the same window port. The test thread owns the form, so work that the window posts with
 * BeginInvoke only runs while WaitFor pumps messages.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EOffice.Business;
using EOffice.Presentation;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EOffice.Tests
{
    // A real frmChat on UDP 5000; the other user ("peer") is a UdpClient on 127.0.0.1.
    public class ChatWindowTests : IDisposable
    {
        private readonly frmChat chat = new frmChat();
        /// <summary>
        /// Port 0 lets the system choose a free port for the peer.
        /// </summary>
        private readonly UdpClient peer = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
        private readonly string host = Dns.GetHostName();

        public ChatWindowTests()
        {
            // With this timeout, PeerReceives throws after 10 s with no reply instead of blocking
            // the test forever.
            peer.Client.ReceiveTimeout = 10000;
            chat.Show();
            // the local user's own first keep-alive comes first
            WaitFor(() => OnlineUsers.Contains(host));
        }

        public void Dispose()
        {
            chat.Close();
            peer.Close();
        }

        private static T Get<T>(object o, string name)
        {
            // Fields are looked up by exact name on the runtime type, so renaming a private field
            // in the window breaks these tests.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static void Raise(Control control, string method, EventArgs e)
        {
            // Calling the protected On* method fires the event, so the designer-wired handlers run
            // as they would for real input.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(control, new object[] { e });
        }

        private static void WaitFor(Func<bool> condition, int timeout = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                // The check runs before each pump, so a test fails as soon as the timeout has
                // elapsed; the default is 10 s.
                Assert.True(watch.ElapsedMilliseconds < timeout, "timed out");
                // Pumping runs the queued BeginInvoke calls; without it the list and log would
                // never change on this thread.
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        private ctrPublicRoom PublicRoom => Get<ctrPublicRoom>(chat, "publicroom");
        private string OnlineUsers => Get<TextBox>(PublicRoom, "textBox3").Text;
        private string ChatText => Get<RichTextBox>(PublicRoom, "richTextBox1").Text;

        private void PeerSends(string packet, int port = 5000)
        {
            // UTF-16, the same encoding frmPrivateChat uses for its text.
            byte[] ba = Encoding.Unicode.GetBytes(packet);
            peer.Send(ba, ba.Length, new IPEndPoint(IPAddress.Loopback, port));
        }

        private string PeerReceives()
        {
            IPEndPoint from = null;
            return Encoding.Unicode.GetString(peer.Receive(ref from));
        }

        private void PeerComesOnline()
        {
            // Returns only once the name shows in the online list, so later steps can rely on the
            // window knowing the peer.
            PeerSends("S10010peer");
            WaitFor(() => OnlineUsers.Contains("peer"));
        }

        private void Enter(string text)
        {
            TextBox input = Get<TextBox>(PublicRoom, "textBox1");
            input.Text = text;
            // This goes through textBox1_KeyDown, so the message leaves as NotifyEnter, just as if
            // typed.
            Raise(input, "OnKeyDown", new KeyEventArgs(Keys.Enter));
        }

        [Fact]
        public void StartLogsIn()
        {
            Assert.Equal("Đã đăng nhập", Get<ToolStripStatusLabel>(chat, "toolStripStatusLabel").Text);
        }

        [Fact]
        public void KeepAliveListsOtherUser()
        {
            // The short packet comes first; the peer still being listed afterwards shows that the
            // receive loop survived it.
            PeerSends("S"); // too short: skipped, the window keeps receiving
            PeerComesOnline();
            Assert.Contains(host, OnlineUsers);

            // with no keep-alive of its own to redraw the list, the check a minute on lists each user once
            Get<Thread>(chat, "thrKeepAlive").Abort();
            WaitFor(() => !OnlineUsers.Contains("peer") || OnlineUsers.IndexOf(host) != OnlineUsers.LastIndexOf(host), 70000);
            Assert.Equal(OnlineUsers.IndexOf(host), OnlineUsers.LastIndexOf(host));
        }

        [Fact]
        public void SentMessageIsShownAndResent()
        {
            // An empty entry must send nothing, so the only message stored is "xin chao".
            Enter("");
            Enter("xin chao");
            WaitFor(() => ChatText.Contains(host + ": xin chao"));
            PeerSends("RA100");
            // The test expects the window to answer a request from the peer by resending its own
            // message in this form.
            Assert.Equal("RR101:xin chao", PeerReceives());
        }

        [Fact]
        public void ReceivedMessageIsAskedForAndShown()
        {
            PeerComesOnline();
            PeerSends("M101:hi");
            // The window must ask for the message's text before it shows anything, and it shows
            // the text only when the reply arrives.
            Assert.Equal("RA100", PeerReceives());
            PeerSends("RR101:hi");
            WaitFor(() => ChatText.Contains("peer:hi"));
        }

        [Fact]
        public void PrivateRoomOpensOnBothSides()
        {
            PeerComesOnline();
            TextBox online = Get<TextBox>(PublicRoom, "textBox3");
            // Selecting exactly the 4 letters of "peer" makes the double-click handler see that
            // name.
            online.Select(online.Text.IndexOf("peer"), 4);
            Raise(online, "OnDoubleClick", EventArgs.Empty);
            string open = PeerReceives();
            Assert.StartsWith("PO", open);
            frmPrivateChat mine = Get<frmPrivateChat>(chat, "privateroom");
            // The reply carries the room number after "PO", and the private window listens on 5000
            // plus that number; "PO7" would mean port 5007.
            PeerSends("hello", 5000 + int.Parse(open.Substring(2)));
            WaitFor(() => Get<RichTextBox>(mine, "richTextBox1").Text.Contains("peer: hello"));
            mine.Close();

            // Here the peer opens the room instead, and the window must create a new private
            // window bound to 5020.
            PeerSends("PO20");
            WaitFor(() => Get<frmPrivateChat>(chat, "privateroom") != mine);
            frmPrivateChat theirs = Get<frmPrivateChat>(chat, "privateroom");
            PeerSends("hi there", 5020);
            WaitFor(() => Get<RichTextBox>(theirs, "richTextBox1").Text.Contains("peer: hi there"));
            theirs.Close();
        }

        [Fact]
        public void ExitRemovesUserAndClosingEndsThreads()
        {
            PeerComesOnline();
            // The room-exit packet comes first, so the later checks show that the public room
            // still handles the E packet.
            PeerSends("PE"); // a private room's exit does not stop the public room
            PeerSends("E");
            WaitFor(() => ChatText.Contains("peerđã thoát") && !OnlineUsers.Contains("peer"));
            // The thread is read before Close so the test can watch it finish afterwards.
            Thread checkOnline = Get<Thread>(chat, "thrCheckOnline");
            chat.Close();
            WaitFor(() => !checkOnline.IsAlive);
        }

        [Fact]
        public void SilentUserIsDropped()
        {
            PeerComesOnline();
            cUserOnline users = Get<cUserOnline>(chat, "UserOnline");
            for (int round = 0; round < 2; round++)
            {
                // Index 0 is the local user, so only the other users are silenced. Two rounds are
                // needed because the first round only makes a user passive, as UserOnlineTests
                // shows.
                for (int i = 1; i < users.GetCount(); i++)
                    users.GetOnlineUser()[i].setActivity(0);
                users.DeleteUser();
            }
            // The list is pruned directly, so this call makes the window show the drop message and
            // refresh the online list.
            chat.Onlines();
            WaitFor(() => ChatText.Contains("peer ngừng kết nối") && !OnlineUsers.Contains("peer"));
        }
    }
}
