namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    /// <summary>The Property interface represents a single property and provides access to its name, value, and other characteristics.</summary>
    [ComImport]
    [Guid("7b988e06-2581-485e-9322-04881e0600d0")]
    [DefaultMember("Value")]
    public interface Property
    {
        /// <summary>Specifies, or sets, the value of the item.</summary>
        object Value { [return: MarshalAs(UnmanagedType.Struct)]
[DispId(0)]get; [param: In]
[param: MarshalAs(UnmanagedType.Struct)]
[DispId(0)]set; }

        /// <summary>The name of the property.</summary>
        string Name { [return: MarshalAs(UnmanagedType.BStr)]
[DispId(40)]get; }

    } // interface Property
}
