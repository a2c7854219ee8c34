using System;
using System.IO;
using Melmedex.Study.Core.PartManagement.Contracts.Enums;

namespace Melmedex.Study.Core.PartManagement.Logic
{
    /// <summary>
    /// Knows the CAD plug-ins and the source types of their files.
    /// </summary>
    public class PlugInManager
    {
        /// <summary>
        /// The source type of a CAD file, told by its extension; Unknown for another one.
        /// </summary>
        public CADSourceType GetSourceType(string fileName)
        {
            switch (Path.GetExtension(fileName).ToLowerInvariant())
            {
                case ".txt":
                    return CADSourceType.Text;
                case ".stp":
                case ".step":
                    return CADSourceType.Step;
                case ".igs":
                case ".iges":
                    return CADSourceType.Iges;
                default:
                    return CADSourceType.Unknown;
            }
        }
    }
}
