using System.Net;

namespace EOffice.Business
{
    class cUser
    {
        private IPEndPoint IPUser;
        private string username;

        /// <summary>
        /// 1 while the user is heard from; cUserOnline clears it to 0 on each 40-second sweep and
        /// any received packet sets it back to 1.
        /// </summary>
        private int ActivateNum;
        private int CMessageNum;
        /// <summary>
        /// Counts messages received in a private room only; nothing resets it.
        /// </summary>
        private int PMessageNum; // so tin nhan da nhan duoc cua tung nguoi rieng rẽ

        /// <summary>
        /// 1 means the user appears in the online list. The first sweep that finds activity 0 sets
        /// it to 0, and the next such sweep removes the user.
        /// </summary>
        private int PassiveNum = 1;
        private int PrivateRoomState = 0;
        /// <summary>
        /// m is the three-digit message count parsed from the user's 'S' packet, so public counts
        /// start there, not at 0.
        /// </summary>
        public cUser(IPEndPoint ip, string username, int m)
        {
            IPUser = ip; // IP of this user
            this.username = username; // name of this user
            ActivateNum = 1; // online
            CMessageNum = m; // number of CM
        }

        public void setUserIp(IPEndPoint user)
        {
            IPUser = user; // set used nendpoint
        }

        public int GetPrivateRoomState()
        {
            return PrivateRoomState; // private room state
        }

        public void OpenPrivateRoom(int i)
        {
            PrivateRoomState = 1; // open private room
        }

        public void setUserName(string username)
        {
            this.username = username; //  set user name
        }

        public void setActivity(int activate)
        {
            ActivateNum = activate; // set activity number
        }

        public IPEndPoint getUserIp()
        {
            return IPUser; // return IP endpoint of this user
        }

        public string getUserName()
        {
            return username; // return name of this user
        }
        public int getActivity()
        {
            return ActivateNum; // return state of this value
        }
        public int GetCMessageNumber()
        {
            return CMessageNum; // return CM
        }
        public void SetPMessageNumber()
        {
            PMessageNum++; //so tn trong PR
        }
        public void Color()
        {

        }

        public int GetPMessageNumber()
        {
            return PMessageNum; // return so tin nhan
        }
        public void SetCMessageNumber()
        {
            CMessageNum++; // incease nhe
        }
        public IPAddress getIpAdress()
        {
            return IPUser.Address; // lay dia chi
        }

        // Make Passive
        public void MakePassive()
        {
            PassiveNum = 0; //make passive get
        }
        
        // check status 
        public int GetPassive()
        {
            return PassiveNum; //  so ON
        }
        //make active
        public void MakeActive()
        {
            PassiveNum = 1;
        }
    }
}
