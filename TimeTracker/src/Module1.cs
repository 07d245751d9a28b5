namespace TimeTracker
{
    public static class Module1
    {
        /// <summary>
        /// Liefert 1, wenn das Zeichen eine Ziffer ist, sonst 0 (wie isdigit in C).
        /// </summary>
        public static int isdigit(char c)
        {
            return char.IsDigit(c) ? 1 : 0;
        }
    }
}
