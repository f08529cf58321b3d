/*
 * Type and name pair that Method joins into signature and argument text.
 */
using System;

namespace Dralemex.Code.Model
{
    [Serializable]
    public class Parameter
    {
        public string Type { get; set; }

        public string Name { get; set; }
    }
}
