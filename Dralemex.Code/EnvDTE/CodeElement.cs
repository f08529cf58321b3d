namespace EnvDTE
{
    using System;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Collections;
    /// <summary>The CodeElement interface describes the model element interfaces that together comprise the Automation model for code.</summary>
    [ComImport]
    [Guid("0cfbc2b6-0d4e-11d3-8997-00c04f688dde")]
    [DefaultMember("Name")]
    public interface CodeElement
    {
        /// <summary>The name of the element.</summary>
        string Name { [return: MarshalAs(UnmanagedType.BStr)]
[DispId(0)]get; [param: MarshalAs(UnmanagedType.BStr)]
[DispId(0)]set; }

        /// <summary>Gets a vsCMElement showing what kind of code element this CodeElement represents.</summary>
        vsCMElement Kind { [DispId(5)]get; }

        /// <summary>Returns a collection of the child elements of the CodeElement object, these being the CodeElement objects whose parent property is this.</summary>
        CodeElements Children { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(8)]get; }
    }

    /// <summary>The CodeElements interface represents the collection of code model elements contained in the parent collection object.</summary>
    [ComImport]
    [Guid("0cfbc2b5-0d4e-11d3-8997-00c04f688dde")]
    [DefaultMember("Item")]
    public interface CodeElements : IEnumerable
    {
        /// <summary>The number of members in the collection.</summary>
        Int32 Count { [DispId(3)]get; }

        /// <summary>The standard enumerator method, implemented according to COM specifications.</summary>
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        /// <summary>Gets a collection member by its index or Name, such as in "var myMemberName = myCollection.Item("myMember")".</summary>
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        CodeElement Item([MarshalAs(UnmanagedType.Struct)] object index);

    } // interface CodeElements

    /// <summary>The CodeFunction interface indicates that the CodeElement being returned by the Parent of the parent CodeElement (cast to CodeFunction) is a function.</summary>
    [ComImport]
    [Guid("0cfbc2b9-0d4e-11d3-8997-00c04f688dde")]
    [DefaultMember("Name")]
    public interface CodeFunction
    {
        /// <summary>The name of the function.</summary>
        string Name { [return: MarshalAs(UnmanagedType.BStr)]
[DispId(0)]get; [param: MarshalAs(UnmanagedType.BStr)]
[DispId(0)]set; }

        /// <summary>Gets, or sets, the CodeType for a code element.</summary>
        CodeTypeRef Type { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(35)]get; [param: MarshalAs(UnmanagedType.Interface)]
[DispId(35)]set; }

        /// <summary>Gets a collection of all parameters of the function, including any return type.</summary>
        CodeElements Parameters { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(36)]get; }

        /// <summary>Gets the collection of all attributes directly applied to the code element.</summary>
        CodeElements Attributes { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(43)]get; }
    }

    /// <summary>The CodeParameter interface indicates that the CodeElement being returned by the Parent of the parent CodeElement (cast to CodeParameter) is a parameter of a CodeFunction.</summary>
    [ComImport]
    [Guid("0cfbc2bd-0d4e-11d3-8997-00c04f688dde")]
    [DefaultMember("Name")]
    public interface CodeParameter
    {
        /// <summary>The name of the parameter.</summary>
        string Name { [return: MarshalAs(UnmanagedType.BStr)]
[DispId(0)]get; [param: MarshalAs(UnmanagedType.BStr)]
[DispId(0)]set; }

        /// <summary>Gets, or sets, the CodeType for a parameter.</summary>
        CodeTypeRef Type { [return: MarshalAs(UnmanagedType.Interface)]
[DispId(32)]get; [param: MarshalAs(UnmanagedType.Interface)]
[DispId(32)]set; }
    }

    /// <summary>The CodeTypeRef interface specifies the variable type of a code element such as a property or function.</summary>
    [ComImport]
    [Guid("0cfbc2bc-0d4e-11d3-8997-00c04f688dde")]
    public interface CodeTypeRef
    {
        /// <summary>Gets the type of data for the specified object as a string.</summary>
        string AsString { [return: MarshalAs(UnmanagedType.BStr)]
[DispId(6)]get; }

    } // interface CodeTypeRef
}
