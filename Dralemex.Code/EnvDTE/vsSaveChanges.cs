namespace EnvDTE
{
    
    
    /// <summary>
    /// Enum of the automation model; its values must match those of EnvDTE so they are equivalent
    /// across assemblies.
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("AAE3FAE8-8AFC-11D2-ADEE-00C04F7971C3")]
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
