/*
 * A one-to-one chat window over UDP. PrivateRoomOpen must run before anything is typed: it binds a
 * local socket to port 5000 plus the room number, points sends at the same port on the other
 * user's address, and starts a background receive loop. Text travels as UTF-16 (Encoding.Unicode)
 * without the sender's name; each side adds the name when it displays a line. Closing the form
 * closes the socket, which ends the receive loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace EOffice.Presentation
{
    public partial class frmPrivateChat : Form
    {
        /// <summary>
        /// Stays null until PrivateRoomOpen runs.
        /// </summary>
        private UdpClient UdpClient = null;
        private IPEndPoint OtherUser;
        private string sLocalUser;
        private string sOtherUser;

        public frmPrivateChat()
        {
            InitializeComponent();
        }

        // Mo phong rieng: ca hai phia dung cong 5000 + so phong
        public void PrivateRoomOpen(int roomnumber, IPEndPoint otheruser, string localuser, string otherusername)
        {
            sLocalUser = localuser;
            sOtherUser = otherusername;
            // Only the address of otheruser is used and its port is replaced; for room 20, both
            // sides send and listen on 5020.
            OtherUser = new IPEndPoint(otheruser.Address, 5000 + roomnumber);
            Text = otherusername;
            UdpClient = new UdpClient(5000 + roomnumber);

            Thread thrReceive = new Thread(waitForPackets);
            // A background thread does not keep the process alive after the last form closes.
            thrReceive.IsBackground = true;
            thrReceive.Start();
        }

        // Nhan tin nhan cua nguoi kia
        private void waitForPackets()
        {
            // Receive overwrites this with each datagram's source, and any sender on the port is
            // accepted.
            IPEndPoint sender = new IPEndPoint(IPAddress.Any, 0);
            try
            {
                while (true)
                {
                    string mes = Encoding.Unicode.GetString(UdpClient.Receive(ref sender));
                    // The loop runs off the UI thread, so the append is posted to the form rather
                    // than done directly.
                    BeginInvoke(new Action<string>(WriteMessage), sOtherUser + ": " + mes);
                }
            }
            catch
            {
                // phong da dong
            }
        }

        private void WriteMessage(string message)
        {
            richTextBox1.AppendText(message + Environment.NewLine);
        }

        // Gui tin nhan bang phim Enter
        private void textBox1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter) return;
            e.SuppressKeyPress = true;
            if (textBox1.Text.Length == 0) return;
            // The local echo is written directly because key events already run on the UI thread.
            WriteMessage(sLocalUser + ": " + textBox1.Text);
            byte[] ba = Encoding.Unicode.GetBytes(textBox1.Text);
            UdpClient.Send(ba, ba.Length, OtherUser);
            textBox1.Clear();
        }

        private void frmPrivateChat_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Closing the socket makes the blocked Receive throw, and the empty catch turns that
            // into the end of the receive thread.
            UdpClient.Close();
        }
    }
}
