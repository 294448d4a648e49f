/*
 * Builds string keys from the current local time in TimeFormat, followed by a zero-padded random
 * number below SeedCount. With the defaults, a key is 17 time digits plus 4 random digits.
 */
namespace QUAVADOR.DotNetUtils.Data
{
    #region

    using System;

    #endregion

    /// <summary>
    ///     时间key
    /// </summary>
    public class TimeKeyBuilder
    {
        public TimeKeyBuilder()
        {
            this.TimeFormat = "yyyyMMddHHmmssfff";
            this.SeedCount = 10000;
        }

        public TimeKeyBuilder(string timeFormat, int sendCount)
        {
            // Rejected because Random.Next with an upper bound below 1 would be out of range.
            if (sendCount < 1)
            {
                throw new ArgumentException(string.Format("{0}不能小于1", "sendCount"));
            }
            this.TimeFormat = timeFormat;
            this.SeedCount = sendCount;
        }

        /// <summary>
        ///     时间格式
        /// </summary>
        public string TimeFormat { get; private set; }

        /// <summary>
        ///     随机数的个数
        /// </summary>
        public int SeedCount { get; private set; }

        /// <summary>
        ///     生成Key
        /// </summary>
        /// <returns></returns>
        public virtual string CreateKey()
        {
            string time = DateTime.Now.ToString(this.TimeFormat);

            // Seeding from a new Guid's hash keeps builders created within the same clock tick
            // from producing the same sequence.
            var randomcreater = new Random(Guid.NewGuid().GetHashCode());
            // Next's upper bound is exclusive, so with SeedCount 10000 the number is between 1 and
            // 9999. It is padded to GetDigit(9999) = 4 digits, so 42 becomes "0042".
            string randomCode = randomcreater.Next(1, this.SeedCount).ToString().PadLeft(this.GetDigit(this.SeedCount - 1), '0');
            return string.Format("{0}{1}", time, randomCode);
        }

        private int GetDigit(int inputValue)
        {
            inputValue = Math.Abs(inputValue);
            int count = 0;
            while (inputValue > 0)
            {
                inputValue = inputValue/10;
                count++;
            }
            // Zero gives no loop passes, so the minimum of 1 makes SeedCount 1 pad to a single
            // digit.
            return Math.Max(count, 1);
        }
    }
}
