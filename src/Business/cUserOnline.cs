using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace EOffice.Business
{
    class cUserOnline
    {
        //declare evndelete
        public event EventHandler evnNotifyDelete;

        private Thread thrDeleteActivity;
        private string sLocalUser;

        /// <summary>
        /// Only the first counter slots are in use; the array always keeps spare slots beyond them.
        /// </summary>
        private cUser[] OnlineUserArray;//array list of cUser
        ArrayList ouarraylist = new ArrayList();

        private int counter = 0;
        // Constructor
        public cUserOnline(IPEndPoint localipendpoint, string localusername)
        {
            sLocalUser = localusername;
            // Two slots are enough for the first add, which then resizes to counter + 5.
            OnlineUserArray = new cUser[2];

            // start new thread
            thrDeleteActivity = new Thread(DeleteActivity);
            thrDeleteActivity.IsBackground = true;
            thrDeleteActivity.Start();
        }

        public int GetMessageNumber(int i)
        {
            return OnlineUserArray[i].GetCMessageNumber();
        }


        /**************************************
         *  Xử lý việc thêm một người dùng mới 
         ***************************************/
        public void AddNewUser(IPEndPoint newuser, string username, string NumberMessage)
        {

            // A known name and endpoint pair, or the local user's own name, is not added again; a
            // known user only has its activity reset to 1.
            if (CheckNew(newuser, username))
            {
                //Thêm một người chơi mới
                OnlineUserArray[counter++] = new cUser(newuser, username, Convert.ToInt32(NumberMessage));
                // After the first add counter is 1 and the array has 6 slots, so index counter
                // always refers to a free slot.
                Array.Resize(ref OnlineUserArray, counter + 5);
            }
            else OnlineUserArray[CheckNewNum(newuser, username)].setActivity(1); // makes activity 1 in CheckOnlines
        }

        // kiem tra co phai user moi
        public bool CheckNew(IPEndPoint newuser, string username)
        {
            bool isNew = true; //  no
            for (int i = 0; i < counter; i++)
                if ((OnlineUserArray[i].getUserName().Equals(username)
                    && OnlineUserArray[i].getUserIp().Equals(newuser)) || sLocalUser.Equals(username))
                    isNew = false; // yes
            return isNew;
        }

        public int CheckWithIp(IPEndPoint ip)  // return number with ip 
        {
            // Returns the last match, or 0 when nothing matches, so an unknown endpoint resolves
            // to entry 0.
            int index = 0;
            for (int i = 0; i < counter; i++)
                if (OnlineUserArray[i].getUserIp().Equals(ip))
                    index = i;
            return index;
        }
        public int CheckWithName(string name)  // return number with name
        {
            int index = 0;
            for (int i = 0; i < counter; i++)
                if (OnlineUserArray[i].getUserName().Equals(name))
                    index = i;
            return index;
        }
        public string FindUserName(IPEndPoint ip) // return name of user with this Ip
        {
            return OnlineUserArray[CheckWithIp(ip)].getUserName();
        }
        public IPEndPoint FindUserIp(string name)  // return ipendpoint with this username
        {
            return OnlineUserArray[CheckWithName(name)].getUserIp();
        }

        public int CheckNewNum(IPEndPoint newuser, string username) // return number with ip and name
        {
            int index = 0;
            for (int i = 0; i < counter; i++)
                if (OnlineUserArray[i].getUserName().Equals(username) && OnlineUserArray[i].getUserIp().Equals(newuser))
                    index = i;
            return index;
        }

        public int CheckNewNum(IPEndPoint newuser) // return number with ip
        {
            int index = 0;
            // Entry 0 is never matched here; 0 is still returned when no other entry matches.
            for (int i = 1; i < counter; i++)
                if (OnlineUserArray[i].getUserIp().Equals(newuser))
                    index = i;
            return index;
        }

        // event
        protected void OnNotifyDelete(string mes)
        {
            // Called from DeleteUser, which runs on the DeleteActivity background thread, so
            // handlers run off the UI thread.
            if (evnNotifyDelete != null)
                evnNotifyDelete(this, new NotifyDeleteEventArgs(mes));
        }



        // Kiểm tra số tin nhắn đã nhận đươc
        public int GetNumberOfMessage(int m)
        {
            return OnlineUserArray[m].GetCMessageNumber();
        }
        public void SetMessageNumber(int m)
        {
            OnlineUserArray[m].SetCMessageNumber();
        }

        //Kiểm tra trạng thái hoạt động
        public int GetPassive(int i)
        {
            return OnlineUserArray[i].GetPassive();
        }

        //Xóa tất cả trạng thái hoạt động thường xuyên, và tim người hoạt động || huy
        public void DeleteActivity()
        {
            // Each cycle waits 20 s, clears activity, and waits 20 s more before DeleteUser. Only
            // users heard from in that second window stay at 1.
            while (true)
            {
                Thread.Sleep(20000);
                // Starts at 1, so entry 0 is never cleared or removed by the sweep.
                for (int i = 1; i < counter; i++)
                    //  set as passive
                    OnlineUserArray[i].setActivity(0);
                // for making other
                Thread.Sleep(20000);
                DeleteUser();
            }

        }

        // make user active
        public void MakeActive(int i)
        {
            OnlineUserArray[i].setActivity(1);
            OnlineUserArray[i].MakeActive();

        }
        // Delete user old 1 minute after
        public void DeleteUser()
        {
            for (int i = 1; i < counter; i++)
                if (OnlineUserArray[i].getActivity() == 0)
                {
                    if (OnlineUserArray[i].GetPassive() == 0)
                    {
                        // delete this user if it passes 40 s
                        string deletedName = OnlineUserArray[i].getUserName();
                        DeleteUserPermanently(deletedName, OnlineUserArray[i].getUserIp());
                        OnNotifyDelete(deletedName);
                    }
                    // else activate in 40 seconds
                    else OnlineUserArray[i].MakePassive();
                }
        }

        // get number of users
        public int GetCount()
        {
            return counter;
        }

        public cUser[] GetOnlineUser()
        {
            // Returns the live array, including spare slots; callers must stop at GetCount().
            return OnlineUserArray;
        }

        public bool CheckNumberOfMessage(string number, IPEndPoint ip)
        {
            // Only the last two digits are compared, so 123 matches 23 and 100 matches 0.
            if (OnlineUserArray[CheckWithIp(ip)].GetCMessageNumber() % 100 == Convert.ToInt32(number) % 100) return true;
            else return false;
        }

        public void DeleteUserPermanently(string username, IPEndPoint ip)
        {
            for (int i = 1; i < counter; i++)
                if (OnlineUserArray[i].getUserName().Equals(username) && OnlineUserArray[i].getUserIp().Equals(ip))
                {
                    // Swaps the match with the last used slot and shrinks counter, so the list
                    // order is not kept.
                    cUser temp = OnlineUserArray[counter - 1];
                    OnlineUserArray[counter - 1] = OnlineUserArray[i];
                    OnlineUserArray[i] = temp;
                    counter--;
                    Array.Resize(ref OnlineUserArray, counter + 5);
                }
        }
    }
}
