namespace DalbeLia.Model
{
    /// <summary>
    /// A name and a number, e.g. a data table and its row count.
    /// </summary>
    public class StringInt
    {
        public StringInt()
        {
        }

        public StringInt(string stringValue, int intValue)
        {
            StringValue = stringValue;
            IntValue = intValue;
        }

        public string StringValue { get; set; } = string.Empty;
        public int IntValue { get; set; }
    }
}
