/*
 * COM interface for a build configuration that exposes only its property collection.
 */
namespace EnvDTE
{
    
    
    [System.Runtime.InteropServices.GuidAttribute("90813589-FE21-4AA4-A2E5-053FD274E980")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface Configuration
    {
        
        /// <summary>
        /// Read through dispatch id 7 and returned as a COM interface pointer.
        /// </summary>
        EnvDTE.Properties Properties
        {
            [System.Runtime.InteropServices.DispIdAttribute(7)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
        }
    }
}
