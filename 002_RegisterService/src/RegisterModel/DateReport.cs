/*
 * Pairs a date with a count; the register report gives one per day.
 */
using System;

namespace RegisterModel
{
    public class DateReport
    {
        public DateTime Date { get; set; }
        public int Count { get; set; }
    }
}
