/*
 * Converts dates to the Umm al-Qura calendar as text.
 */
using System;
using System.Globalization;

namespace BLL.Workflow.Helper
{
    public static class DateUtilities
    {
        /// <summary>
        /// The Umm al-Qura date as yyyy/MM/dd.
        /// </summary>
        public static string ConvertDateToHijri(DateTime date)
        {
            var calendar = new UmAlQuraCalendar();
            // Month and day are zero-padded, so a month of 3 and a day of 7 come out as 03 and 07.
            return string.Format("{0:0000}/{1:00}/{2:00}", calendar.GetYear(date), calendar.GetMonth(date), calendar.GetDayOfMonth(date));
        }
    }
}
