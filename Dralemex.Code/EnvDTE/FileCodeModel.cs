namespace EnvDTE
{
    using System;
    using System.Runtime.InteropServices;
    /// <summary>The FileCodeModel interface models a source code file.</summary>
    [ComImport]
    [Guid("ed1a3f99-4477-11d3-89bf-00c04f688dde")]
    public interface FileCodeModel
    {
        /// <summary>Gets the collection of all top-level code model elements defined within the code file.</summary>
        CodeElements CodeElements { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(4)]get; }

    } // interface FileCodeModel
}
