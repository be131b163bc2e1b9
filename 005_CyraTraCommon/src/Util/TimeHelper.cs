namespace CyraTra.Common.Util
{
    public static class TimeHelper
    {
        /// <summary>
        /// Both files exist and their write times differ by less than 3 seconds either way.
        /// </summary>
        public static bool IsFileLastWriteTimeDiffLessThan3Seconds(string? path1, string? path2)
        {
            if (!System.IO.File.Exists(path1) || !System.IO.File.Exists(path2))
            {
                return false;
            }
            return (System.IO.File.GetLastWriteTime(path1) - System.IO.File.GetLastWriteTime(path2)).Duration().TotalSeconds < 3;
        }
    }
}
