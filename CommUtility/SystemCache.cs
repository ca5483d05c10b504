/*
 * Holds two process-wide integers, a progress position and an active-request count, each read and
 * written under its own lock object, so access to one never waits on the other.
 */
namespace CommUtility
{
    /// <summary>
    /// 系统常量缓存
    /// </summary>
    public sealed class SystemCache
    {
        #region 进度条缓存
        /// <summary>
        /// 进度条进度
        /// </summary>
        private static int g_processPosition = 0;

        /// <summary>
        /// 进度条进度锁
        /// </summary>
        private static object m_objProcessPosLock = new object();



        /// <summary>
        /// 读取进度
        /// </summary>
        /// <returns>返回继续条进度</returns>
        public static int ReadProcessBarPos()
        {
            lock (m_objProcessPosLock)
            {
                return g_processPosition;
            }
        }



        /// <summary>
        /// 写入进度
        /// </summary>
        /// <param name="posInt">传入的进度</param>
        public static void WriteProcessPos(int posInt)
        {
            lock (m_objProcessPosLock)
            {
                // Any int is stored exactly as given; no range such as 0–100 is enforced here.
                g_processPosition = posInt;
            }
        }
        #endregion 进度条缓存末尾

        #region 请求计数
        /// <summary>
        /// 请求数量
        /// </summary>
        private static int g_activeCount = 0;

        /// <summary>
        /// 请求数量锁
        /// </summary>
        private static object m_activeCountLock = new object();



        /// <summary>
        /// 读取计数
        /// </summary>
        /// <returns>计数</returns>
        public static int ReadActiveCount()
        {
            lock (m_activeCountLock)
            {
                return g_activeCount;
            }
        }



        /// <summary>
        /// 写入计数
        /// </summary>
        /// <param name="writeActive">传入的计数</param>
        public static void WriteActiveCount(int writeActive)
        {
            lock (m_activeCountLock)
            {
                // The count is replaced, not added to. A caller that reads with ReadActiveCount
                // and then writes a changed count takes the lock twice, so another thread's write
                // can fall between the two calls.
                g_activeCount = writeActive;
            }
        }
        #endregion 请求计数末尾
    }
}
