/*
 * Tally for one option of a form field: value, display name and count.
 */
namespace RegisterModel
{
    public class FieldStatistics
    {
        public string Value { get; set; }
        public string Name { get; set; }
        public int Count { get; set; }
    }
}
