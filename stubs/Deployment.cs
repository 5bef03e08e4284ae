// Stand-in for Silverlight's System.Windows.Deployment, which no served package has. Serializer
// reads Deployment.Current.Parts to find the assemblies whose ISerializable types get type ids;
// here Parts lists the .dll files in the application's base folder, in name order, so the ids
// agree between two runs of the same program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Windows
{
    public class Deployment
    {
        public static Deployment Current { get; } = new Deployment();

        public IEnumerable<AssemblyPart> Parts
        {
            get
            {
                return Directory.GetFiles(AppContext.BaseDirectory, "*.dll")
                                .Select(Path.GetFileName)
                                .OrderBy(name => name, StringComparer.Ordinal)
                                .Select(name => new AssemblyPart { Source = name });
            }
        }
    }

    public class AssemblyPart
    {
        public string Source { get; set; }
    }
}
