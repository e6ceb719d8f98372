using System;
using System.Collections;

namespace Renlenor.Packaging
{
    /// <summary>
    /// Orders the package viewer's tree nodes by the column in ColIndex.
    /// </summary>
    public class CompareItem : IComparer
    {
        public static int ColIndex;

        public int Compare(object x, object y)
        {
            throw new NotImplementedException();
        }
    }
}
