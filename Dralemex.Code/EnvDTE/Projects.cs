namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Collections;
    /// <summary>The Projects interface represents a collection of Project objects in the Solution</summary>
    [ComImport]
    [Guid("e3ec0add-31b3-461f-8303-8a5e6931257a")]
    [DefaultMember("Item")]
    public interface Projects : IEnumerable
    {
        /// <summary>Retrieves an indexed reference into a collection.</summary>
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Project Item([In, MarshalAs(UnmanagedType.Struct)] object index);

        /// <summary>The number of items in the collection.</summary>
        Int32 Count { [DispId(10)]get; }

    } // interface Projects
}
