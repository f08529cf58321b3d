/*
 * Serializable model of one method: its name, overload name, return type and ordered parameter
 * list. Two getters render that list, one as signature text and one as call arguments.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Dralemex.Code.Model
{
    [Serializable]
    public class Method
    {
        public Method()
        {
            Parameters = new List<Parameter>();
        }

        public string Name { get; set; }

        public string OverloadedName { get; set; }

        public string ReturnType { get; set; }

        public List<Parameter> Parameters { get; set; }

        public String ParametersAsString
        {
            get
            {
                StringBuilder builder = new StringBuilder(String.Empty);
                // Puts ", " after every entry except the last. For parameters (int id, string
                // name) it yields "int id, string name", and an empty list yields an empty string.
                // Parameters must not be null.
                for (int index = 0; index < Parameters.Count; index++)
                    if (index == Parameters.Count - 1)
                        builder.AppendFormat("{0} {1}", Parameters[index].Type, Parameters[index].Name);
                    else
                        builder.AppendFormat("{0} {1}, ", Parameters[index].Type, Parameters[index].Name);

                return builder.ToString();
            }
        }

        public String Arguments
        {
            get
            {
                StringBuilder builder = new StringBuilder(String.Empty);
                // Joins the same way as ParametersAsString but uses names only, so the example
                // above gives "id, name".
                for (int index = 0; index < Parameters.Count; index++)
                    if (index == Parameters.Count - 1)
                        builder.AppendFormat("{0}", Parameters[index].Name);
                    else
                        builder.AppendFormat("{0}, ", Parameters[index].Name);

                return builder.ToString();
            }
        }
    }
}
