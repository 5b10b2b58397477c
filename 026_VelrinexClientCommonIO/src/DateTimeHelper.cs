namespace Velrinex.Client.Common.IO
{
    using System;
    using Velrinex.Client.Common.IO.Utility;
    using Velrinex.Client.Common.PluginAttribute;

    /// <summary>
    /// DateTimeHelper
    /// </summary>
    /// <seealso cref="IDateTimeHelper" />
    [UsedByPlugins]
    public class DateTimeHelper : IDateTimeHelper
    {
        /// <summary>
        /// The date time
        /// </summary>
        private DateTime dateTime;
        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeHelper"/> class.
        /// </summary>
        public DateTimeHelper() => this.dateTime = DateTime.Now;

        /// <summary>
        /// Initializes a new instance of the <see cref="DateTimeHelper" /> class.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        public DateTimeHelper(DateTime dateTime) => this.dateTime = dateTime;

        /// <summary>
        /// Creates the instance.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <returns></returns>
        public IDateTimeHelper CreateInstance(DateTime dateTime) => new DateTimeHelper(dateTime);

        /// <summary>
        /// To the short date string.
        /// </summary>
        /// <returns></returns>
        public string ToShortDateString() => this.dateTime.ToShortDateString();

        /// <summary>
        /// To the short time string.
        /// </summary>
        /// <returns></returns>
        public string ToShortTimeString() => this.dateTime.ToShortTimeString();
    }
}
