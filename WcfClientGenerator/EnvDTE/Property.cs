/*
 * COM interface for a single named setting, matched across assemblies by Guid and TypeIdentifier;
 * Value is the default member.
 */
namespace EnvDTE
{
    
    
    [System.Runtime.InteropServices.GuidAttribute("7B988E06-2581-485E-9322-04881E0600D0")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Reflection.DefaultMemberAttribute("Value")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface Property
    {
        
        /// <summary>
        /// Both accessors use dispatch id 0 and marshal through a VARIANT, so reads return a boxed
        /// value and writes accept any boxed value as object.
        /// </summary>
        object Value
        {
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(0)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
    }
}
