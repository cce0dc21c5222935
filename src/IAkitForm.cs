using System;

namespace Tekla.Technology.Akit
{
    /// <summary>
    /// A form made known to form scripting by its group and name.
    /// </summary>
    public interface IAkitForm
    {
        string GroupName { get; }

        string FormName { get; }

        IntPtr FormHandle { get; }
    }
}
