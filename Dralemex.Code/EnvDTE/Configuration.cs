namespace EnvDTE
{
    using System;
    using System.Runtime.InteropServices;
    /// <summary>The Configuration interface represents a build configuration; that is, a named collection of settings for build tools, properties, and options.</summary>
    [ComImport]
    [Guid("90813589-fe21-4aa4-a2e5-053fd274e980")]
    public interface Configuration
    {
        /// <summary>Gets the collection of all properties available for a Configuration object.</summary>
        Properties Properties { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(7)]get; }

    } // interface Configuration
}
