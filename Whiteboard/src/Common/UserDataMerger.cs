using System;
using System.Collections;

namespace Whiteboard.Common
{
    /// <summary>
    /// Puts together the data that clients send in chunks (_|_CLIENTSEND_START=size, chunks headed
    /// by CLDAT, _|_CLIENTSEND_END), one buffer for each sending user.
    /// </summary>
    public class UserDataMerger
    {
        private class UserData
        {
            public byte[] Data;
            public int Filled;
        }

        private Hashtable m_Users = Hashtable.Synchronized(new Hashtable());

        public UserDataMerger()
        {
        }

        private static object Key(object user)
        {
            return user == null ? string.Empty : user.ToString();
        }

        /// <summary>
        /// Starts a buffer of the announced size for the user, replacing one not finished.
        /// </summary>
        public void CreateUserDataArray(object user, int length)
        {
            UserData userData = new UserData();
            userData.Data = new byte[length];
            this.m_Users[Key(user)] = userData;
        }

        /// <summary>
        /// True while a buffer for the user is open.
        /// </summary>
        public bool CheckUserData(object user)
        {
            return this.m_Users.ContainsKey(Key(user));
        }

        /// <summary>
        /// True when the data starts with the chunk header of client data.
        /// </summary>
        public bool IsUserDataSplit(Array data)
        {
            int len = Utility.GetHeaderLength(Constants.CLDAT);
            if(data.Length < len)
                return false;
            for(int i = 0; i < len; ++i)
            {
                byte expected = i < Constants.CLDAT.Length ? Constants.CLDAT[i] : Constants.WBDELIM[i - Constants.CLDAT.Length];
                if(!object.Equals(data.GetValue(i), expected))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Appends the chunk (without its header) to the user's buffer. True when the buffer is full.
        /// </summary>
        public bool AddChunk(object user, Array chunk)
        {
            UserData userData = (UserData)this.m_Users[Key(user)];
            int header = Utility.GetHeaderLength(Constants.CLDAT);
            int length = chunk.Length - header;
            Array.Copy(chunk, header, userData.Data, userData.Filled, length);
            userData.Filled += length;
            return userData.Filled == userData.Data.Length;
        }

        public byte[] GetUserDataArray(object user)
        {
            UserData userData = (UserData)this.m_Users[Key(user)];
            return userData == null ? null : userData.Data;
        }

        public void RemoveUserData(object user)
        {
            this.m_Users.Remove(Key(user));
        }

        public void Clear()
        {
            this.m_Users.Clear();
        }
    }
}
