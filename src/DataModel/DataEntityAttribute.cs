using System;

namespace Melmedex.Core.DataModel
{
    /// <summary>
    /// Marks a class as an entity of the program's data model.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class DataEntityAttribute : Attribute
    {
    }
}
