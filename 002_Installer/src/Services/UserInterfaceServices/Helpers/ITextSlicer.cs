/*
 * Declares splitting a string into pieces at a given list of index positions.
 */
using System.Collections.Generic;

namespace Installer.Services.UserInterfaceServices.Helpers
{
    public interface ITextSlicer
    {
        IList<string> SliceAtGivenIndexes(string textToSlice, IList<int> slicingPositions);
    }
}
