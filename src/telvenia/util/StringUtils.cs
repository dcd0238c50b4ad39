namespace telvenia.util
{
    public static class StringUtils
    {
        /// <summary>
        /// The number made of the digits in s ("Ball_012" gives 12); 0 when there are none.
        /// </summary>
        public static int GetNumbers(string s)
        {
            int n = 0;
            if (s == null)
                return 0;
            foreach (char c in s)
            {
                if (c >= '0' && c <= '9')
                    n = n * 10 + (c - '0');
            }
            return n;
        }
    }
}
