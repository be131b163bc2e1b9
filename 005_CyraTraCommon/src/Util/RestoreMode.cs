namespace CyraTra.Common.Util
{
    /// <summary>
    /// How a restore treats a file that already stands at its destination (the request's Mode):
    /// 0 asks the user, 1 keeps both under a numbered name, 2 overwrites, 3 skips.
    /// </summary>
    public static class RestoreMode
    {
        public const int Ask = 0;
        public const int OverwriteOld = 1;
        public const int Overwrite = 2;
        public const int Skip = 3;
    }
}
