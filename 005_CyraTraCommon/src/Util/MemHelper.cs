namespace CyraTra.Common.Util
{
    public static class MemHelper
    {
        /// <summary>
        /// 大量のリストを解放した後にメモリを回収する
        /// </summary>
        public static void GarbageCollection()
        {
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
