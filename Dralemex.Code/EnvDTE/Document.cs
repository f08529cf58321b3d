/*
 * COM automation interface for an editor document that exposes only closing it, matched to the
 * existing COM type by its Guid.
 */
namespace EnvDTE
{
    [System.Runtime.InteropServices.GuidAttribute("63EB5C39-CA8F-498E-9A66-6DD4A27AC95B")]
    [System.Reflection.DefaultMemberAttribute("Name")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface Document
    {
        
        /// <summary>
        /// Called through dispatch id 123; when Save is omitted, vsSaveChangesPrompt is passed.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(123)]
        void Close([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OptionalAttribute()] [System.Runtime.InteropServices.DefaultParameterValueAttribute(EnvDTE.vsSaveChanges.vsSaveChangesPrompt)] EnvDTE.vsSaveChanges Save);
    }
}
