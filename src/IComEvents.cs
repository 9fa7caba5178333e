using System.Runtime.InteropServices;

namespace Wpc
{
    /// <summary>
    /// Event source interface that Core names for COM clients; Core raises no events, so it has no
    /// members.
    /// </summary>
    [GuidAttribute("5B0E6C7D-2F41-4D8A-9C3E-7A1B8F2D6E94")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IComEvents
    {
    }

}
