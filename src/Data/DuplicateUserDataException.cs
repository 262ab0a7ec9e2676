using System;

namespace ValreNex.Security.UserManager.Data
{
    /// <summary>
    /// Thrown when a saved user or group name is already held by another id.
    /// </summary>
    public class DuplicateUserDataException : Exception
    {
        public DuplicateUserDataException(string message, string userDataValue) : base(message)
        {
            m_UserDataValue = userDataValue;
        }

        /// <summary> The name that is held twice. </summary>
        public string UserDataValue
        {
            get
            {
                return m_UserDataValue;
            }
        }

        private string m_UserDataValue;
    }
}
