using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Resources;

namespace DorriRel
{
    /// <summary>
    /// Reads a type's resources from that type's own assembly only, never from satellite
    /// assemblies: every culture gets the neutral resources embedded beside the type.
    /// </summary>
    internal class SingleAssemblyComponentResourceManager : ComponentResourceManager
    {
        private readonly Type _contextType;
        private ResourceSet _resourceSet;

        public SingleAssemblyComponentResourceManager(Type t)
            : base(t)
        {
            _contextType = t;
        }

        protected override ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            if (_resourceSet == null && createIfNotExists)
            {
                Stream stream = _contextType.Assembly.GetManifestResourceStream(_contextType, _contextType.Name + ".resources");
                if (stream != null)
                {
                    _resourceSet = new ResourceSet(stream);
                }
            }
            return _resourceSet;
        }
    }
}
