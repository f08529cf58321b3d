/*
 * Extends _DTE through an embedded COM interface declared for type equivalence.
 */
namespace EnvDTE80
{
    
    
    [System.Runtime.InteropServices.GuidAttribute("2EE1E9FA-0AFE-4348-A89F-ED9CB45C99CF")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Reflection.DefaultMemberAttribute("Name")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface DTE2 : EnvDTE._DTE
    {
        
        /// <summary>
        /// new marks this as hiding any same-named inherited member, so Documents is read through
        /// dispatch id 220.
        /// </summary>
        new EnvDTE.Documents Documents
        {
            [System.Runtime.InteropServices.DispIdAttribute(220)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }
}
