namespace Renlenor.Packaging
{
    /// <summary>
    /// One row of the package viewer's general information: a caption, its value and the row type
    /// ("Header" or "Text"), with an optional tooltip for the value.
    /// </summary>
    public class GridDisplayItem
    {
        #region members

        public readonly string Col1Text;
        public readonly string Col2Text;
        public readonly string Col2TipText;
        public readonly string Type;

        #endregion

        public GridDisplayItem(string col1Text, string col2Text, string type)
            : this(col1Text, col2Text, type, null)
        {
        }

        public GridDisplayItem(string col1Text, string col2Text, string type, string col2TipText)
        {
            Col1Text = col1Text;
            Col2Text = col2Text;
            Type = type;
            Col2TipText = col2TipText;
        }
    }
}
