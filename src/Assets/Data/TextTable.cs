namespace DataTable
{
    // Named keys of the text table (Resources/Data/Text.txt) used through DataTable.TextTable.ID.
    public class TextTable
    {
        public enum ID
        {
            UISHOP_HALF_OFF,
        }
    }
}
