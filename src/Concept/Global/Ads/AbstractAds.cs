namespace Brarorix.Concept.Global.Ads
{
    /// <summary>
    /// Общий класс для рекламы
    /// </summary>
    class AbstractAds
    {
        /// <summary>
        /// Максимальное количество неудачным попыток показа, после чего реклама считается неудачной 
        /// </summary>
        public const int MaxFail = 3;

        /// <summary>
        /// Per-instance counter; each ad unit tracks its own failures.
        /// </summary>
        private int failCount;

        /// <summary>
        /// Увеличивает количество неудачных попыток на 1
        /// </summary>
        protected void IncreaseFailCount()
        {
            // Called on each load failure; there is no upper bound, so the count keeps growing
            // past MaxFail.
            failCount++;
        }

        /// <summary>
        /// Сбрасывает значение количества неудачных попыток
        /// </summary>
        protected void ResetFailCount()
        {
            // Any successful load clears the count, so only consecutive failures are counted.
            failCount = 0;
        }

        /// <summary>
        /// Указывает, является ли реклама неудачной, т.е. количество неудачных попыток выше <seealso cref="MaxFail"/>
        /// </summary>
        /// <returns>
        ///   <c>true</c> если количество неудачных попыток больше или равно <seealso cref="MaxFail"/>; в противном случае <c>false</c>.
        /// </returns>
        public bool IsFailed()
        {
            // With MaxFail at 3, the third consecutive failed load makes this true.
            return failCount >= MaxFail;
        }
    }
}
