/*
 * COM automation collection of documents that can be enumerated or indexed through Item.
 */
namespace EnvDTE
{
    [System.Runtime.InteropServices.GuidAttribute("9E2CF3EA-140F-413E-BD4B-7D46740CD2F4")]
    [System.Reflection.DefaultMemberAttribute("Item")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface Documents : System.Collections.IEnumerable
    {
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EnvDTE.Document Item([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object index);
    }
}
