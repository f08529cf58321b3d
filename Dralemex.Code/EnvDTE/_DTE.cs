namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    /// <summary>The _DTE interface is the top-level object of the automation model; DTE2 extends it.</summary>
    [ComImport]
    [Guid("04a72314-32e9-48e2-9b87-a63603454f3e")]
    [DefaultMember("Name")]
    public interface _DTE
    {
        /// <summary>Gets the collection of open documents in the environment.</summary>
        Documents Documents { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(220)]get; }

        /// <summary>Gets the collection of the environment's commands.</summary>
        Commands Commands { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(230)]get; }

    } // interface _DTE
}
