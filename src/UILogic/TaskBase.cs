/*
 * Runs a parameterless delegate and turns its outcome into state instead of an exception. When the
 * delegate returns, FinishedAsExpected becomes true; any exception is caught, kept in
 * ThrownException and not rethrown. Callers read both properties after Run; before it they are
 * false and null.
 */
using System;

namespace ValreNex.Classification.UILogic
{
    /// <summary>
    /// One piece of work, run once, that records whether it finished or what it threw.
    /// </summary>
    public class TaskBase
    {
        #region Delegates

        public delegate void TaskMethod();

        #endregion

        #region Constructors

        public TaskBase(TaskMethod method)
        {
            m_Method = method;
        }

        #endregion

        #region Public Properties

        public bool FinishedAsExpected
        {
            get
            {
                return m_FinishedAsExpected;
            }
        }

        public Exception ThrownException
        {
            get
            {
                return m_ThrownException;
            }
        }

        #endregion

        #region Public Methods

        public void Run()
        {
            try
            {
                m_Method();
                // Set only after the method returns, so an exception leaves it false.
                m_FinishedAsExpected = true;
            }
            catch (Exception ex)
            {
                // Every exception type is caught here, so Run itself never throws from the
                // delegate.
                m_ThrownException = ex;
                m_FinishedAsExpected = false;
            }
        }

        #endregion

        #region Data

        private TaskMethod m_Method;
        private bool m_FinishedAsExpected = false;
        private Exception m_ThrownException = null;

        #endregion
    }
}
