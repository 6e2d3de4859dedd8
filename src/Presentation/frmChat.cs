/*
 * Runs a LAN chat window over UDP broadcast, where each packet is a Unicode string whose first one
 * or two characters select its kind and the rest holds fixed-width digits and text. StartChating
 * binds port 5000 and starts three background threads: waitForPackets dispatches packets,
 * SendIHere broadcasts a keep-alive every 20 seconds, and CheckOnlines redraws the user list every
 * minute. All three share one cUserOnline, whose per-peer counts are compared with packet numbers.
 * On a mismatch the receiver asks for a resend, and the sender replays its stored Messages.
 */
using System;
using System.Configuration;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using EOffice.Business;

namespace EOffice.Presentation
{
    public partial class frmChat : Form
    {
        //Variables
        private const int PORT = 4000;

        /// <summary>
        /// OpenPrivateRoom adds 1 to this and uses it as the room number, then adds 2 more.
        /// Incoming keep-alives raise it to any larger number a peer reports, and receivers parse
        /// it as two digits.
        /// </summary>
        private int privateroomnumber = 10;

        /// <summary>
        /// Counts local public messages and is the index of the next Messages slot. Starting at 100
        /// makes it three digits, the width receivers read at characters 1 to 3 of S and M packets.
        /// </summary>
        private int MessageNumber = 100;

        /// <summary>
        /// This field and the two below are passed unchanged to every WriteMessage call, so all
        /// lines share one color and font style.
        /// </summary>
        private int MessageColor = 5;

        private int FontTypeNum = 0;

        private int BItype = 0;

        private frmPrivateChat privateroom;

        /// <summary>
        /// Sized from the initial privateroomnumber, so it has 10 slots.
        /// </summary>
        private frmPrivateChat[] privates;

        private Thread threadudp = null;
        private Thread thrCheckOnline = null;
        private Thread thrKeepAlive = null;

        private string sLocalUser;

        /// <summary>
        /// Comes from the application settings, and a missing key leaves it null.
        /// </summary>
        private string BroadcastAddress = ConfigurationManager.AppSettings["BroadcastAddress"];

        /// <summary>
        /// Holds sent public messages by sequence number, so a peer that falls behind can be sent
        /// them again through SendMessageBefore.
        /// </summary>
        private string[] Messages;

        private UdpClient UdpClient = null;

        /// <summary>
        /// Shared by the receive, keep-alive and list threads, and created in StartChating.
        /// </summary>
        private cUserOnline UserOnline;

        /// <summary>
        /// Each Receive overwrites this with the sender's address and port.
        /// </summary>
        private IPEndPoint ReceivePort;
        private IPAddress IPLocalHost;
        private IPEndPoint IPLocalEndPoint;

        //Mã ham
        public frmChat()
        {
            InitializeComponent();
            // Gets 115 slots, MessageNumber plus 15, so indices from 100 up exist before the first
            // send. Slots below 100 stay null.
            Messages = new string[MessageNumber + 15];
            privates = new frmPrivateChat[privateroomnumber];
            //Lấy IP mạng cục bộ
            IPHostEntry ipEntry = Dns.GetHostEntry(Dns.GetHostName());

            // The loop overwrites the field on each pass, so the last address in the resolver's
            // list becomes the local address.
            foreach (IPAddress tempAddress in ipEntry.AddressList)
            {
                this.IPLocalHost = tempAddress;
            }
            // PORT is used only here; the socket itself binds and broadcasts on port 5000.
            IPLocalEndPoint = new IPEndPoint(IPLocalHost, PORT);
            ReceivePort = new IPEndPoint(IPAddress.Any, 0);
        }
        //Kiểm tra gói tin gửi về
        public void waitForPackets()
        {
            while (true)
            {
                try
                {
                    // Blocks until a datagram arrives.
                    byte[] receiveBytes = UdpClient.Receive(ref ReceivePort);
                    // Copies the endpoint so that newUser is not the same object that is passed by
                    // ref to the next Receive.
                    IPEndPoint newUser = new IPEndPoint(ReceivePort.Address, ReceivePort.Port);

                    // new user comes in:

                    if (Encoding.Unicode.GetString(receiveBytes)[0] == 'S')
                    {
                        // A keep-alive holds S, a three-digit message count, a two-digit room
                        // number, then the name. For example, S10010PC1 gives count 100, room 10
                        // and name PC1.
                        int roomNumber = Convert.ToInt32(Encoding.Unicode.GetString(receiveBytes).Substring(4, 2));
                        // When the peer's room number is larger, this peer takes it, so the next
                        // room it opens is numbered above it.
                        if (roomNumber > privateroomnumber)
                            privateroomnumber = roomNumber;
                        // An unknown name and endpoint pair is added with the reported count. A
                        // known pair is only marked active, and its stored count is left as it
                        // was.
                        UserOnline.AddNewUser(newUser, Encoding.Unicode.GetString(receiveBytes).Substring(6),
                            Encoding.Unicode.GetString(receiveBytes).Substring(1, 3));

                        // Counts are compared modulo 100. When they differ, the peer is sent RA
                        // with the stored count, asking it to resend from there.
                        if (!UserOnline.CheckNumberOfMessage(Encoding.Unicode.GetString(receiveBytes).Substring(1, 3), newUser))
                        {
                            SendMessageNumber(newUser,
                                UserOnline.GetNumberOfMessage(UserOnline.CheckNewNum(newUser)));
                        }

                        //Update list of online users
                        Onlines();
                    }

                    /* the case user  types the message in public chatbox */
                    if (Encoding.Unicode.GetString(receiveBytes)[0] == 'M')
                    {
                        //if my name equals user's name, I will not update my chatbox
                        if (UserOnline.FindUserName(newUser).Equals(sLocalUser))
                        {
                        }
                        else
                        {
                            //resend the messages from the first to the message number that I received
                            if (UserOnline.CheckNumberOfMessage(Encoding.Unicode.GetString(receiveBytes).Substring(1, 3), newUser))
                            {
                                // A match means the packet number equals the stored count modulo
                                // 100. For example, stored 101 against M101:hi compares 1 with 1,
                                // the count rises to 102, and name:hi is shown because
                                // Substring(4) keeps the colon.
                                UserOnline.SetMessageNumber(UserOnline.CheckWithIp(newUser));
                                publicroom.WriteMessage(
                                    UserOnline.FindUserName(newUser) + Encoding.Unicode.GetString(receiveBytes).Substring(4),
                                    MessageColor, FontTypeNum, BItype);
                            }
                            else
                            {
                                // Here the counts differ. For example, stored 100 against M101
                                // compares 0 with 1, so RA100 is sent.
                                SendMessageNumber(newUser,
                                    UserOnline.GetNumberOfMessage(UserOnline.CheckNewNum(newUser)));
                            }
                        }
                        //make this user active
                        UserOnline.MakeActive(UserOnline.CheckWithIp(newUser));
                        // MakeActive has just set the sender's activity and passive flags to 1, so
                        // this redraw lists it.
                        Onlines();
                    }
                    //Private message response from public chat
                    if (Encoding.Unicode.GetString(receiveBytes)[0] == 'R')
                    {
                        // RR carries a resent message, which is the stored M packet without its M.
                        // Substring(5) skips RR and three digits, so RR101:hi shows name:hi.
                        if (Encoding.Unicode.GetString(receiveBytes)[1] == 'R')
                        {
                            //if my name equlas user's name, I will not update my chatbox
                            if (!sLocalUser.Equals(UserOnline.FindUserName(newUser)))
                            {
                                // Each resent message raises the stored count by one, and later
                                // packet numbers are compared against that count.
                                UserOnline.SetMessageNumber(UserOnline.CheckWithIp(newUser));
                                publicroom.WriteMessage(
                                    UserOnline.FindUserName(newUser) + Encoding.Unicode.GetString(receiveBytes).Substring(5),
                                    MessageColor, FontTypeNum, BItype); //write updated messages to Activities
                            }
                        }
                        // RA asks this peer to resend its stored messages, starting at the
                        // three-digit index that follows.
                        if (Encoding.Unicode.GetString(receiveBytes)[1] == 'A')
                        {
                            SendMessageBefore(newUser,
                                Convert.ToInt32(Encoding.Unicode.GetString(receiveBytes).Substring(2, 3)));
                        }
                    }
                    // open new private room
                    if (Encoding.Unicode.GetString(receiveBytes)[0] == 'P')
                    {
                        // PE packets are dropped by going straight to the next Receive.
                        if (Encoding.Unicode.GetString(receiveBytes)[1] == 'E')
                        {
                            continue;
                        }
                        if (Encoding.Unicode.GetString(receiveBytes)[1] == 'O')
                        {
                            // PO plus a two-digit room number opens the peer's room. Invoke moves
                            // the form creation onto the UI thread because this loop runs in the
                            // background.
                            Invoke(new Action(() => OpenPrivateForm(Convert.ToInt32(Encoding.Unicode.GetString(receiveBytes).Substring(2, 2)),
                                newUser))); //private chat room
                        }
                    }
                    //Exit and delete the user
                    if (Encoding.Unicode.GetString(receiveBytes)[0] == 'E')
                    {
                        //State: users display
                        string exitedUser = UserOnline.FindUserName(newUser);
                        // Removes the matching name and endpoint entry, then announces the exit
                        // and redraws the list.
                        UserOnline.DeleteUserPermanently(exitedUser, newUser);
                        publicroom.WriteMessage(exitedUser + "đã thoát", MessageColor, FontTypeNum, BItype);
                        Onlines();
                    }
                }
                catch (ThreadAbortException)
                {
                    // The runtime rethrows ThreadAbortException at the end of this catch, so the
                    // loop ends after the socket is closed.
                    UdpClient.Close();
                    threadudp.Abort();
                }
                catch
                {
                    // gói tin lỗi: bỏ qua và nhận tiếp
                }
            }
        }
        //Lay danh sách user online
        public void Onlines()
        {
            // Only the first count slots of the array hold users.
            int count = UserOnline.GetCount();
            cUser[] onlineUsers = UserOnline.GetOnlineUser();

            publicroom.DeleteTextBox3();
            for (int i = 0; i < count; i++)
            {
                // cUserOnline clears the passive flag on a sweep that finds a user inactive. It
                // removes that user if the next such sweep also finds it inactive.
                if (onlineUsers[i].GetPassive() == 1)
                {
                    publicroom.WriteTextBoxOnlineUser(onlineUsers[i].getUserName());
                }
            }
        }
        //Mở phòng chat riêng khi có người yêu cầu và gán tham số
        public void OpenPrivateForm(int privateroomnumber, IPEndPoint newuser) //open private window
        {
            // Uses the room number the peer chose, not this peer's counter.
            privateroom = new frmPrivateChat();
            privateroom.PrivateRoomOpen(privateroomnumber, newuser, sLocalUser, UserOnline.FindUserName(newuser));
            privateroom.Show();
        }
        //Kiểm tra user online
        public void CheckOnlines()
        {
            while (true)
            {
                try
                {
                    // Every 60 seconds the list is redrawn, this time filtered by the activity
                    // flag instead of the passive flag that Onlines uses.
                    Thread.Sleep(60000);

                    int count = UserOnline.GetCount();
                    cUser[] onlineUsers = UserOnline.GetOnlineUser();

                    publicroom.DeleteTextBox3();
                    for (int i = 0; i < count; i++)
                    {
                        if (onlineUsers[i].getActivity() == 1)
                        {
                            publicroom.WriteTextBoxOnlineUser(onlineUsers[i].getUserName());
                        }
                    }
                }
                catch
                {
                    // Any failure aborts this thread and ends the loop.
                    thrCheckOnline.Abort();
                }
            }
        }
        //Gửi số tin nhắn đã nhận được
        public void SendMessageNumber(IPEndPoint ip, int number)
        {
            try
            {
                // For example, RA100 makes the peer resend from index 100.
                byte[] ba = Encoding.Unicode.GetBytes("RA" + number.ToString());
                UdpClient.Send(ba, ba.Length, ip);

            }
            catch (Exception ea)
            {
                MessageBox.Show(ea.ToString());
            }
        }
        //Gửi lại các tin nhắn cho người nhận
        public void SendMessageBefore(IPEndPoint ipendpoint, int start)
        {
            string[] sent = Messages;
            int first = Math.Max(start, 0);
            // The bounds keep indices inside the array. For example, start 100 with MessageNumber
            // 103 resends slots 100 to 102.
            int last = Math.Min(MessageNumber, sent.Length);
            for (int i = first; i < last; i++)
            {
                // Slots that were never filled, such as those below 100, are skipped.
                if (sent[i] != null)
                    PNSendMessage(ipendpoint, sent[i]);
            }
        }
        //Gửi tin nhắn
        public void SendMessageUdp(string mes)
        {
            try
            {
                publicroom.WriteMessage(sLocalUser + ": " + mes, MessageColor, FontTypeNum, BItype);
                //Xử lý việc gửi tin nhắn
                Messages[MessageNumber++] = "M" + MessageNumber + ":" + mes;//message added

                // The store used the old number as the index and the incremented number in the
                // text, so 100 gives Messages[100] = M101:hi. Resizing keeps slots ahead of the
                // next index.
                Array.Resize(ref Messages, MessageNumber + 10); // keep messages
                // The broadcast text is identical to the stored slot, so a replay through
                // PNSendMessage carries the same number.
                byte[] ba = Encoding.Unicode.GetBytes("M" + MessageNumber + ":" + mes);
                // Port 5000 is the port every peer binds in StartChating.
                UdpClient.Send(ba, ba.Length, BroadcastAddress, 5000);

            }
            catch
            {
                // Any failure while storing or broadcasting ends up in this one message box.
                MessageBox.Show("You are not part of LAN");

            }
        }
        public void PNSendMessage(IPEndPoint ip, string message)
        {
            try
            {
                // Drops the stored message's leading M and prefixes RR, so M101:hi becomes
                // RR101:hi.
                byte[] ba = Encoding.Unicode.GetBytes("RR" + message.Substring(1));
                UdpClient.Send(ba, ba.Length, ip);

            }
            catch (Exception ea)
            {
                MessageBox.Show(ea.ToString());
            }
        }

        /* Gửi thông điệp mở phòng riêng */
        public void PRoomOpenMessage(IPEndPoint ip, string message)
        {
            try
            {
                // Sends the text unchanged; OpenPrivateRoom passes PO plus a room number.
                byte[] ba = Encoding.Unicode.GetBytes(message);
                UdpClient.Send(ba, ba.Length, ip);
            }
            catch (Exception ea)
            {
                MessageBox.Show(ea.ToString());
            }
        }

        /* Gửi thông điệp thoát khỏi phòng */
        public void SendMessageExit()
        {
            // A lone E is enough because receivers find the name from the sender's endpoint.
            byte[] ba = Encoding.Unicode.GetBytes("E");
            UdpClient.Send(ba, ba.Length, BroadcastAddress, 5000);
        }
        //Gửi Keep alive message 
        private void SendIHere()
        {
            while (true)
            {
                // The parts are joined with no separators, so receivers rely on three count digits
                // followed by two room digits. For example, 100, 10 and PC1 give S10010PC1.
                string message = "S" + MessageNumber.ToString() + privateroomnumber.ToString() + sLocalUser;//send online message, 20s

                try
                {
                    byte[] ba = Encoding.Unicode.GetBytes(message);
                    UdpClient.Send(ba, ba.Length, BroadcastAddress, 5000);
                }
                catch (Exception ea)
                {
                    MessageBox.Show(ea.Message, "Kết nối mạng chưa có! ");
                }

                // cUserOnline clears activity flags and checks them 20 seconds later. A keep-alive
                // arriving in between keeps this user from being made passive or deleted.
                Thread.Sleep(20000); // keep alive
            }
        }
        private void publicroom_NotifyDaddy(object sender, EventArgs e)
        {
            // Text from publicroom is broadcast as a public message.
            string m = (e as NotifyDaddyEventArgs).Message;
            SendMessageUdp(m);
        }

        private void publicroom_NotifyPrivate(object sender, EventArgs e)
        {
            // Opens a room with the named user.
            string Otherusername = (e as NotifyPrivateEventArgs).name;
            OpenPrivateRoom(Otherusername);
        }
        private void privates_NotifyPrivateSend(object sender, EventArgs e)
        {
            string Privates = (e as NotifyPrivateSendEventArgs).Message;
            // Only shows the text.
            MessageBox.Show(Privates);
        }

        private void UserOnline_NotifyDelete(object sender, EventArgs e)
        {
            // Tra ve thong bao
            string name = (e as NotifyDeleteEventArgs).Message;
            // Raised when a cUserOnline sweep removes a peer that stopped sending.
            publicroom.WriteMessage(name + " ngừng kết nối ", MessageColor, FontTypeNum, BItype);
        }

        private void publicroom_NotifyEnter(object sender, EventArgs e)
        {
            string mes = (e as NotifyEnterEventArgs).Message;
            SendMessageUdp(mes);// send the starting message
        }

        //Mở phòng riêng
        public void OpenPrivateRoom(string name)
        {
            privateroom = new frmPrivateChat();
            // The counter is incremented before use, so 10 gives room 11, and the peer is sent
            // PO11. Adding 2 afterwards leaves 13.
            privateroom.PrivateRoomOpen(privateroomnumber += 1, UserOnline.FindUserIp(name), sLocalUser,name);
            PRoomOpenMessage(UserOnline.FindUserIp(name), "PO" + privateroomnumber.ToString());
            privateroomnumber += 2;
            privateroom.Show();
        }
        //Bắt đầu và thiết lập phòng chat
        private void StartChating(string username)
        {
            // Set before the threads start, since SendIHere and the receive loop read it.
            sLocalUser = username;

            try
            {
                //udpClient
                UdpClient = new UdpClient(5000);

                // change buttons and labels
                toolStripStatusLabel.BackColor = Color.Green;
                toolStripStatusLabel.Text = "Đã đăng nhập";

                //Create and set up each event from childrens controls
                publicroom.NotifyDaddy += new EventHandler(publicroom_NotifyDaddy);
                publicroom.NotifyEnter += new EventHandler(publicroom_NotifyEnter);
                publicroom.NotifyPrivate += new EventHandler(publicroom_NotifyPrivate);

                //Create UserOnline
                UserOnline = new cUserOnline(IPLocalEndPoint, sLocalUser);
                // UserOnline must exist before the threads below start, because all three read it.
                UserOnline.evnNotifyDelete += new EventHandler(UserOnline_NotifyDelete);

                //Create a thread
                threadudp = new Thread(waitForPackets); // for public
                thrKeepAlive = new Thread(SendIHere);
                thrCheckOnline = new Thread(CheckOnlines);
                threadudp.IsBackground = true;
                thrKeepAlive.IsBackground = true;
                thrCheckOnline.IsBackground = true;

                // The threads start only after the socket, handlers and UserOnline are in place.
                threadudp.Start();
                thrKeepAlive.Start();
                thrCheckOnline.Start();
            }
            catch
            {
                // Reports any setup failure, such as port 5000 already being bound, and skips the
                // remaining steps.
                MessageBox.Show("Không thể tạo phòng chat");
            }
        }

        /*************************************************** 
         * Xử lý việc đóng phòng chat và tắt buồng chat chính
         ***************************************************/
        private void mainwindow_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {

                // The exit packet goes out while the socket is still open, so peers drop this user
                // at once instead of waiting for their sweeps.
                SendMessageExit();
                // Failures during shutdown are swallowed so the form still closes.
                threadudp.Abort();
                thrKeepAlive.Abort();
                thrCheckOnline.Abort();
                UdpClient.Close();

            }
            catch
            {

            }

        }

        /**************************************
         * Xử lý việc mở phòng chat và tạo luồng
         **************************************/
        private void mainwindow_Load(object sender, EventArgs e)
        {
            // The host name serves as the chat user name.
            StartChating(Dns.GetHostName());
        }
    }
}
