namespace EnvDTE
{
    
    
    /// <summary>
    /// Embedded enum; the TypeIdentifier scope and name must match EnvDTE so values are equivalent
    /// across assemblies.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("AAE3FAE8-8AFC-11D2-ADEE-00C04F7971C3")]
    [System.Runtime.InteropServices.TypeIdentifierAttribute("80cc9f66-e7d8-4ddd-85b6-d9e6cd0e93e2", "EnvDTE.vsSaveChanges")]
    public enum vsSaveChanges
    {

        /// <summary>
        /// The numbers are passed straight to the host and must not change.
        /// </summary>
        vsSaveChangesYes = 1,

        vsSaveChangesNo = 2,

        vsSaveChangesPrompt = 3,
    }
}
