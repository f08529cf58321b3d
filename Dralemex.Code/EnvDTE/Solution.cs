namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    /// <summary>The Solution interface represents all projects and solution-wide properties in the environment.</summary>
    [ComImport]
    [Guid("26f6cc4b-7a48-4e4d-8af5-9e960232e05f")]
    [DefaultMember("Item")]
    public interface Solution
    {
        /// <summary>Gets the collection of the projects in the solution, solution folders included.</summary>
        Projects Projects { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(4)]get; }

    } // interface Solution
}
