/* EnvDTE80.CodeAttributeArgument */
namespace EnvDTE80
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using EnvDTE;

    /// <summary>
    /// The CodeAttributeArgument interface represents a single argument of a code attribute.
    /// </summary>
    [Guid("80F4779B-835D-4873-8356-2F34A759A514")]
    [DefaultMember("Name")]
    [ComImport]
    public interface CodeAttributeArgument
    {
        /// <summary>
        /// Gets or sets the value of the code attribute argument.
        /// </summary>
        string Value
        {
            // Both accessors share DispId 200, so late-bound callers reach one property; the value
            // crosses COM as a BSTR, and changing either attribute breaks marshalling.
            [DispId(200)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;

            [DispId(200)]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }
}
