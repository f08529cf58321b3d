namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Collections;
    /// <summary>The Properties interface represents a collection of Property objects, each of which represents properties for a project item.</summary>
    [ComImport]
    [Guid("4cc8ccf5-a926-4646-b17f-b4940caed472")]
    [DefaultMember("Item")]
    public interface Properties : IEnumerable
    {
        /// <summary>Gets a collection member by its index or Name, such as in "var memberName = myCollection.Item("member")".</summary>
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Property Item([In, MarshalAs(UnmanagedType.Struct)] object index);

        /// <summary>The number of members in the collection.</summary>
        Int32 Count { [DispId(40)]get; }

        /// <summary>The standard enumerator method, implemented according to COM specifications.</summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

    } // interface Properties
}
