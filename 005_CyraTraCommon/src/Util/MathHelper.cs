namespace CyraTra.Common.Util
{
    public static class MathHelper
    {
        /// <summary>
        /// 10進数の桁数 (0 は1桁、符号は数えない)
        /// </summary>
        public static int GetDigitCount(int value)
        {
            return Math.Abs((long)value).ToString().Length;
        }
    }
}
