namespace VALRADOR.Dalterex.DalterexDataViewer
{
    /// <summary>
    /// This class provides static access to colors used by the data viewer.
    /// </summary>
    public static class DataViewerColors
    {
        public static System.Drawing.Color DarkBackground
        {
            get { return System.Drawing.Color.FromArgb(117, 113, 101); }
        }
    }
}
