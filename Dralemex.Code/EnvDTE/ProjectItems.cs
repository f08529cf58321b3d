namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Collections;
    /// <summary>The ProjectItems interface manipulates a collection of ProjectItem objects, each of which represents a project item such as a file located within the project.</summary>
    [ComImport]
    [Guid("8e2f1269-185e-43c7-8899-950ad2769ccf")]
    [DefaultMember("Item")]
    public interface ProjectItems : IEnumerable
    {
        /// <summary>The number of items in the collection.</summary>
        Int32 Count { [DispId(10)]get; }

        /// <summary>Returns an enumerator that can iterate through a collection, according to the standard COM specifications.</summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        /// <summary>Gets a member of the ProjectItems collection, either by its index or by its Name, such as in var myMemberName = myCollection.Item("myMember").</summary>
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ProjectItem Item([In, MarshalAs(UnmanagedType.Struct)] object index);

        /// <summary>Adds an item from an existing file to the collection, using a FileName as the path to the file.</summary>
        [DispId(202)]
        [return: MarshalAs(UnmanagedType.Interface)]
        ProjectItem AddFromFile([In, MarshalAs(UnmanagedType.BStr)] string FileName);

    } // interface ProjectItems
}
