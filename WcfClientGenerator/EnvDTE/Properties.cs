/*
 * Enumerable COM collection of Property objects, embedded for type equivalence through
 * TypeIdentifier; Item is the default member.
 */
namespace EnvDTE
{
    
    
    [System.Runtime.InteropServices.GuidAttribute("4CC8CCF5-A926-4646-B17F-B4940CAED472")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Reflection.DefaultMemberAttribute("Item")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface Properties : System.Collections.IEnumerable
    {
        
        /// <summary>
        /// Dispatch id 0 makes this the default member; the index is marshalled as a VARIANT, so
        /// any boxed value is passed as object.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        EnvDTE.Property Item(
                    [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object index);
    }
}
