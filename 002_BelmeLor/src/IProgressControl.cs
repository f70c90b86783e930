using System;

namespace BelmeLor
{
    /// <summary>
    /// A progress list of named items, with the total percentage and whether the user cancelled.
    /// </summary>
    public interface IProgressControl
    {
        bool Cancelled { get; }
        int Progress { get; }
        bool InsertItem(String name);
        void UpdateItem(String itemname, int completed);
        void FinishItem(String itemname, bool success, string result);
    }
}
